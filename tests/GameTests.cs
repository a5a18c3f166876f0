/*
 * Checks the game's start, flight, obstacles, ground, scoring, game over and reload behaviour by
 * driving Host.Frame one step at a time. Engine state lives in statics, so the constructor clears
 * saved scores, the clock and the button, rebuilds the scene and runs one frame so Awake and Start
 * are done. Helpers tap for one frame, play until game over, or park the player so the spawner
 * frees one obstacle to follow.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameTests
{
    GameManager manager => GameManager.instance;
    Transform player => Host.All<Player>()[0].transform;
    Rigidbody2D body => Host.All<Rigidbody2D>()[0];

    /// <summary>
    /// Xunit builds a new instance per test, so these resets keep one test's best score, clock or
    /// held button from leaking into the next.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        Time.realtimeSinceStartup = 0;
        Input.buttonHeld = false;
        SceneManager.buildSettings = [Host.BuildScene];
        SceneManager.LoadScene(0);
        Host.Frame();
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Host.Frame();
    }

    /// <summary>
    /// Releases the button after one frame, since the stub's GetMouseButton reports it held for as
    /// long as buttonHeld stays set.
    /// </summary>
    static void Tap()
    {
        Input.buttonHeld = true;
        Host.Frame();
        Input.buttonHeld = false;
    }

    /// <summary>
    /// The 200-frame cap (4 s) keeps a game that never ends from hanging the test.
    /// </summary>
    void Die()
    {
        Tap();
        for (int i = 0; i < 200 && !manager.gameOver; i++)
            Host.Frame();
    }

    /// <summary>
    /// A kinematic body stays put in the stub, and at x -100 the player is left of every obstacle,
    /// so Host reports no contact while frames run; Single then requires exactly one moving
    /// obstacle.
    /// </summary>
    Pilon Release()
    {
        Tap();
        body.isKinematic = true;
        player.position = new Vector3(-100, 0, 0);
        for (int i = 0; i < 200 && !Host.All<Pilon>().Any(o => o.canMove); i++)
            Host.Frame();
        return Host.All<Pilon>().Single(o => o.canMove);
    }

    [Fact]
    public void StartScreenWaitsForTap()
    {
        Frames(10);
        Assert.True(manager.gamePaused);
        Assert.True(body.isKinematic);
        Assert.Equal(0, player.position.y);
        Assert.True(manager.startingPanel.activeSelf);
        Assert.False(manager.scoreText.gameObject.activeSelf);
        Assert.False(manager.gameOverPanel.activeSelf);

        Tap();
        Assert.False(manager.gamePaused);
        Assert.False(manager.startingPanel.activeSelf);
        Assert.True(manager.scoreText.gameObject.activeSelf);
    }

    [Fact]
    public void FlapLiftsAndTiltsUpThenFallsNoseDown()
    {
        Tap();
        Frames(20);
        float fallen = player.position.y;
        Input.buttonHeld = true;
        Host.Frame();
        // Expects (200 - 9.81) * 0.02 = 3.804, so the downward speed built over the 20 falling
        // frames must be gone when the flap's force is applied.
        Assert.Equal((Host.All<Player>()[0].upForce - 9.81f) * Time.fixedDeltaTime, body.velocity.y, 3);
        Frames(49);
        float lifted = player.position.y;
        Assert.True(lifted > fallen + 2);
        // A 15 degree turn about z has z = sin(7.5°) ≈ 0.131.
        Assert.Equal(Quaternion.Euler(0, 0, 15).z, player.rotation.z);

        Input.buttonHeld = false;
        for (int i = 0; i < 80; i++)
        {
            Host.Frame();
            Assert.InRange(body.velocity.y, -3.2f, 6f);
            Assert.Equal(0, body.velocity.x);
        }
        Assert.True(player.position.y < lifted);
        Assert.False(manager.gameOver);
        // With angle = 2 * asin(z), z from -0.73 to -0.68 means about -94 to -86 degrees, nose
        // down.
        Assert.InRange(player.rotation.z, -0.73f, -0.68f);
    }

    [Fact]
    public void SpawnerReleasesPooledObstaclesInTurn()
    {
        var spawner = Host.All<Spawner>()[0];
        var pool = Host.All<Pilon>();
        // The prefab is off the live list, so All finds only the spawner's clones.
        Assert.Equal(spawner.obstacleAmount, pool.Length);
        Assert.All(pool, o => Assert.Same(spawner.transform, o.transform.parent));

        Assert.Same(pool[0], Release());
        Assert.InRange(pool[0].transform.position.y, spawner.minMaxSpawnPositionY.x, spawner.minMaxSpawnPositionY.y);
        Frames(127);
        Assert.True(pool[1].canMove);
        Frames(254);
        Assert.Equal(spawner.transform.position.x, pool[0].transform.position.x, 1);
    }

    [Fact]
    public void ObstacleMovesOnlyWhilePlaying()
    {
        var obstacle = Release();
        float x = obstacle.transform.position.x;
        Frames(10);
        // Speed 2 for 10 frames of 0.02 s is 0.4 to the left.
        Assert.Equal(x - obstacle.speed * 0.2f, obstacle.transform.position.x, 3);

        manager.GameOver();
        x = obstacle.transform.position.x;
        Frames(10);
        Assert.Equal(x, obstacle.transform.position.x);
    }

    [Fact]
    public void GroundScrollsWhilePlayingAndResetsAfterGameOver()
    {
        var ground = Host.All<Renderer>()[0].material;
        Tap();
        Frames(49);
        Assert.Equal(0.5f, ground.mainTextureOffset.x, 3);
        Die();
        Host.Frame();
        Assert.Equal(0, ground.mainTextureOffset.x);
    }

    [Fact]
    public void GroundTileLeftOfItsLengthJumpsTwoLengthsAhead()
    {
        var tile = Host.All<FloorRepeat>()[0].transform;
        // With tiles 6 long, x -6.5 is past -6, so the tile is expected to move 12 to 5.5.
        tile.position = new Vector3(-6.5f, tile.position.y, 0);
        Host.Frame();
        Assert.Equal(5.5f, tile.position.x);
    }

    [Fact]
    public void PassingAnObstacleWithinItsGapScores()
    {
        var obstacle = Release();
        // One unit above the obstacle's centre is inside gapHalfHeight 1.5, so crossing x -1 sends
        // a trigger, not a collision; at 0.04 per frame the 4.5 from x 3.5 takes about 113 of the
        // 150 frames.
        player.position = new Vector3(-1, obstacle.transform.position.y + 1, 0);
        Frames(150);
        Assert.False(manager.gameOver);
        Assert.Equal("1", manager.scoreText.text);
    }

    [Fact]
    public void ContactEndsTheGame()
    {
        var animator = Host.All<Animator>()[0];
        Die();
        Assert.True(manager.gamePaused);
        Assert.True(manager.gameOverPanel.activeSelf);
        Assert.Equal("0", manager.scoreTextOnGameOverPanel.text);
        Assert.False(manager.scoreText.enabled);
        Assert.False(animator.enabled);
        Assert.Equal(Vector2.zero, body.velocity);
        Assert.Equal(RigidbodyConstraints2D.FreezeRotation, body.constraints);

        Tap();
        Assert.True(manager.gamePaused);
    }

    [Fact]
    public void BestScoreKeepsTheHighest()
    {
        Die();
        Assert.Equal("0", manager.bestScoreText.text);
        foreach (var (scored, best) in new[] { (2, "2"), (1, "2") })
        {
            manager.ReloadLevel();
            Host.Frame();
            for (int i = 0; i < scored; i++)
                manager.Score();
            Die();
            Assert.Equal(best, manager.bestScoreText.text);
        }
    }

    [Fact]
    public void ReloadBuildsANewSceneShowingTheStartOnlyEarly()
    {
        var first = manager;
        manager.ReloadLevel();
        Host.Frame();
        // The stub's == treats the destroyed old manager as null, because LoadScene marked every
        // old object destroyed.
        Assert.True(first == null);
        Assert.NotSame(first, manager);
        Assert.True(manager.startingPanel.activeSelf);

        Time.realtimeSinceStartup = 11;
        manager.ReloadLevel();
        Host.Frame();
        Assert.False(manager.startingPanel.activeSelf);
    }

    [Fact]
    public void SecondGameManagerDestroysItself()
    {
        var second = new GameObject("Second").AddComponent<GameManager>();
        Host.Frame();
        Assert.True(second == null);
    }

    [Fact]
    public void CameraHalfWidthFollowsAspect()
    {
        // Expected 5 * 1080 / 1920 = 2.8125.
        Assert.Equal(2.81f, Host.All<CameraScr>()[0].GetScreenHalfWidth(), 2);
    }
}

// Plays the engine's part: builds the scene that the editor would hold, runs frames, presses the button and reports contacts.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host
{
    /// <summary>
    /// Ground tiles are centred at groundTop - 0.5 with height 1, so their top is -4; an obstacle
    /// passed within gapHalfHeight of its centre counts as going through the gap.
    /// </summary>
    public const float gapHalfHeight = 1.5f, groundTop = -4f;

    public static void BuildScene()
    {
        Screen.width = 1080;
        Screen.height = 1920;
        Camera.main = new GameObject("Main Camera").AddComponent<Camera>();
        Camera.main.orthographicSize = 5;
        Camera.main.gameObject.AddComponent<CameraScr>();

        var player = new GameObject("Player");
        player.transform.position = new Vector3(-1, 0, 0);
        var manager = new GameObject("GameManager").AddComponent<GameManager>();
        manager.player = player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        player.AddComponent<Player>().upForce = 200;
        manager.startingPanel = new GameObject("StartingPanel");
        manager.gameOverPanel = new GameObject("GameOverPanel");
        manager.scoreText = Text("Score");
        manager.scoreTextOnGameOverPanel = Text("GameOverScore");
        manager.bestScoreText = Text("BestScore");

        for (int i = 0; i < 2; i++)
        {
            var tile = new GameObject("Ground");
            tile.transform.position = new Vector3(i * 6, groundTop - 0.5f, 0);
            tile.AddComponent<Renderer>();
            tile.AddComponent<BoxCollider2D>().size = new Vector2(6, 1);
            tile.AddComponent<Floor>();
            tile.AddComponent<FloorRepeat>();
        }

        var obstacle = new GameObject("Obstacle");
        obstacle.AddComponent<Pilon>().speed = 2;
        // Out of the live list, the prefab gets no frame calls and All never finds it; only its
        // clones play.
        GameObject.live.Remove(obstacle);
        var spawner = new GameObject("Spawner").AddComponent<Spawner>();
        spawner.transform.position = new Vector3(3.5f, 0, 0);
        spawner.obstaclePrefab = obstacle;
        spawner.obstacleAmount = 3;
        spawner.minMaxSpawnPositionY = new Vector2(-1.5f, 2.5f);
    }

    static TextMeshProUGUI Text(string name) => new GameObject(name).AddComponent<TextMeshProUGUI>();

    public static T[] All<T>() where T : Component
    {
        return GameObject.live.Select(g => g.GetComponent<T>()).Where(c => c != null).ToArray();
    }

    /// <summary>
    /// Stands in for collision detection by comparing positions before and after one frame, so a
    /// message fires only on the frame an obstacle crosses the player's x or the player drops below
    /// groundTop.
    /// </summary>
    public static void Frame()
    {
        var player = All<Player>()[0];
        var obstacles = All<Pilon>();
        var passed = obstacles.Select(o => o.transform.position.x >= player.transform.position.x).ToArray();
        bool aboveGround = player.transform.position.y >= groundTop;
        PlayerLoop.Frame();
        var at = player.transform.position;
        // Example: an obstacle at y 0.5 passing a player at y 1.2 differs by 0.7 < 1.5, giving
        // OnTriggerEnter2D; at y 2.9 the gap is 1.7, giving OnCollisionEnter2D.
        for (int i = 0; i < obstacles.Length; i++)
            if (passed[i] && obstacles[i].transform.position.x < at.x)
                player.gameObject.SendMessage(Math.Abs(obstacles[i].transform.position.y - at.y) < gapHalfHeight ? "OnTriggerEnter2D" : "OnCollisionEnter2D", null);
        if (aboveGround && at.y < groundTop)
            player.gameObject.SendMessage("OnCollisionEnter2D", null);
    }

    public static void Main()
    {
        // A fixed seed makes every Random.Range draw repeat from run to run.
        UnityEngine.Random.InitState(5);
        SceneManager.buildSettings = [BuildScene];
        SceneManager.LoadScene(0);
        for (int game = 1; game <= 2; game++)
        {
            var manager = All<GameManager>()[0];
            // One frame without the button runs Awake and Start before the start state is printed.
            Frame();
            Console.WriteLine($"Game {game} at {Time.realtimeSinceStartup:F1} s: starting panel {manager.startingPanel.activeSelf}, score shown {manager.scoreText.gameObject.activeSelf}, half width {All<CameraScr>()[0].GetScreenHalfWidth():F2}");
            var player = All<Player>()[0].transform;
            Input.buttonHeld = true;
            // 5000 frames cap a game at 100 s of 0.02 s frames.
            for (int frame = 1; !manager.gameOver && frame < 5000; frame++)
            {
                Frame();
                // Game 1 holds the button whenever the player is below y 0, keeping it near there;
                // game 2 lets go after the first frame and falls.
                Input.buttonHeld = game == 1 && player.position.y < 0;
                // Every 50 frames is one second; the angle is 2 * asin(z) in degrees, valid for a
                // turn about z only, so a 15° tilt gives z 0.131 and back 15.
                if (frame % 50 == 0)
                    Console.WriteLine($"  {frame / 50} s: paused {manager.gamePaused}, score {manager.scoreText.text}, y {player.position.y:F2}, angle {MathF.Asin(player.rotation.z) * 360 / MathF.PI:F0}, ground {All<Renderer>()[0].material.mainTextureOffset.x:F2}, moving {All<Pilon>().Count(o => o.canMove)}");
            }
            Console.WriteLine($"Game over panel {manager.gameOverPanel.activeSelf}, score {manager.scoreTextOnGameOverPanel.text}, best {manager.bestScoreText.text}");
            Input.buttonHeld = false;
            // Game 2 runs on the scene that ReloadLevel rebuilds, which is why the manager and
            // player are looked up anew each game.
            if (game == 1)
                GameManager.instance.ReloadLevel();
        }
    }
}

/*
 * Holds shared game state in one static instance whose gamePaused and gameOver flags other scripts
 * poll each frame. A scene starts paused, with the player body kinematic, until the first mouse
 * press. GameOver pauses again, shows the final score and keeps the best score in PlayerPrefs, and
 * ReloadLevel restarts by reloading the active scene.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public Rigidbody2D player;

    public bool gamePaused;
    public bool gameOver;

    public GameObject startingPanel, gameOverPanel;

    public TextMeshProUGUI scoreText, scoreTextOnGameOverPanel, bestScoreText;
    int score;
    int maxScore;
    const string BEST = "Best";
    const string SHOWMAIN = "ShowMain";

    float scrollingSpeed = 10f;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            // A later copy destroys its own GameObject, so instance keeps pointing at the first
            // one.
            Destroy(gameObject);
        }
    }

    void Start()
    {
        player = player.GetComponent<Rigidbody2D>();

        scoreText = scoreText.GetComponent<TextMeshProUGUI>();
        scoreTextOnGameOverPanel = scoreTextOnGameOverPanel.GetComponent<TextMeshProUGUI>();
        bestScoreText = bestScoreText.GetComponent<TextMeshProUGUI>();


        gameOver = false;

        Paused();
        ShowGameOverPanel(false);
        scoreText.gameObject.SetActive(false);

        // Realtime keeps counting across scene reloads, so the intro panel appears only when the
        // scene loads within 10 seconds of app start.
        if (Time.realtimeSinceStartup < 10f)
        {
            startingPanel.SetActive(true);
        }
        else
        {
            startingPanel.SetActive(false);
        }

    }

    void Update()
    {
        if (gamePaused && !gameOver)
        {
            // This runs only before a run begins: after GameOver, the gameOver flag blocks it, so
            // clicks cannot resume play.
            if (Input.GetMouseButton(0))
            {
                UnPaused();
                startingPanel.SetActive(false);
                scoreText.gameObject.SetActive(true);
            }
        }

    }

    public void Score()
    {
        score++;

        if (score > maxScore)
        {
            maxScore = score;
        }

        scoreText.text = score.ToString();
    }

    public void Paused()
    {
        gamePaused = true;
        // Kinematic stops gravity and forces acting on the player while paused.
        player.isKinematic = true;
    }

    public void UnPaused()
    {
        gamePaused = false;
        player.isKinematic = false;
    }

    public void GameOver()
    {
        Paused();
        gameOver = true;
        scoreText.enabled = false;
        UpdateGameOverPanel();
    }
    void UpdateGameOverPanel()
    {
        ShowGameOverPanel(true);
        scoreTextOnGameOverPanel.text = score.ToString();
        // Replaces the in-run maxScore with the stored best.
        maxScore = BestScoreCheck();
        bestScoreText.text = maxScore.ToString();
    }

    /// <summary>
    /// Saves score under the Best key when no value exists or when score beats the stored one, then
    /// returns the stored value; for example, stored 7 and score 5 returns 7.
    /// </summary>
    int BestScoreCheck()
    {
        if (PlayerPrefs.HasKey(BEST))
        {
            if (PlayerPrefs.GetInt(BEST) < score)
            {
                PlayerPrefs.SetInt(BEST, score);
            }

        }
        else
        {
            PlayerPrefs.SetInt(BEST, score);
        }

        return PlayerPrefs.GetInt(BEST);
    }

    void ShowGameOverPanel(bool onOff)
    {
        gameOverPanel.SetActive(onOff);
    }

    public void ReloadLevel()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public float ScrollingSpd()
    {
        return scrollingSpeed;
    }

}

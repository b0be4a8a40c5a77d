/*
 * Holds the game's shared state in static fields and one scene-wide Instance used by the ball,
 * hoop and miss scripts. startGame spawns the first ball, and each thrown ball then calls
 * spawnBall for the next. Update copies score and lives into the UI, keeps the best score saved
 * under "score", and shows the game-over menu once gameOver is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    public GameObject ball;
    public static bool gameOver;
    public static bool startMenu;
    public GameObject GameOverMenu;
    public GameObject StartMenu;
    public Text Score;
    public Text BestScore;
    public Text HighScore;
    public Text GameOverScore;
    public static int score;
    private int highScore;
    public Text LifeLeft;
    public static int LivesLeft;
    public Transform Ballspawnpoint;

    void Awake()
    {
        // The first instance wins; any later one destroys its own object, so Instance keeps
        // pointing at the original.
        if(Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Static fields survive the scene reload done by restartGame, so they are reset here.
        score = 0;
        LivesLeft = 5;
        startMenu = true;
        gameOver = false;
        StartMenu.SetActive(true);
        GameOverMenu.SetActive(false);
        BestScore.text = "Best Score: " + PlayerPrefs.GetInt("score");
        Score.enabled = true;
        LifeLeft.enabled = false;
  
    }

    // Update is called once per frame
    void Update()
    {
        // During play highScore follows score, so the saved best rises with each basket once the
        // score catches up with it.
        if (PlayerPrefs.GetInt("score") <= highScore)
        {
            PlayerPrefs.SetInt("score", highScore);
            BestScore.text = "Best Score: " + PlayerPrefs.GetInt("score");
        }
        if (gameOver != true && startMenu != true)
        {
            highScore = score;
            Score.text = "" + score;
            LifeLeft.text = "" + LivesLeft;
        }
        if (gameOver == true)
        {
           if(score > PlayerPrefs.GetInt("score"))
            {
                PlayerPrefs.SetInt("score", highScore);
            }
            GameOverMenu.SetActive(true);
            GameOverScore.text = "Your Score : " + score;
            HighScore.text = "High Score : " + PlayerPrefs.GetInt("score");
 


        }
    }

    public void spawnBall()
    {
        // After gameOver no ball is created, which stops the chain of balls spawning one another.
        if (gameOver != true)
        {
            Instantiate(ball, Ballspawnpoint.position, Ballspawnpoint.rotation);
        }
    }
    public void startGame()
    {
        score = 0;
        LivesLeft = 5;
        gameOver = false;
        GameOverMenu.SetActive(false);
        StartMenu.SetActive(false);
        startMenu = false;

        Score.enabled = true;
        BestScore.enabled = true;
        LifeLeft.enabled = true;

        spawnBall();
    }
    public void restartGame()
    {
        Scene currentScene = SceneManager.GetActiveScene();
        SceneManager.LoadScene(currentScene.name);
    }

    public void quitGame()
    {
        Application.Quit();
    }

    public void quitGamefromGame()
    {
        // gameOver makes any live ball destroy itself, and the next Update shows the game-over
        // menu along with the start menu.
        gameOver = true;
        StartMenu.SetActive(true);
        startMenu = true;
    }

    public void ClearSaveGame()
    {
        PlayerPrefs.DeleteAll();
    }
}

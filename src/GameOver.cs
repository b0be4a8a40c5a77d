/*
 * Handles a missed throw. When a Player-tagged ball hits this object, it vibrates the device,
 * removes the ball, takes a life and shows "Try Again!" for one second.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class GameOver : MonoBehaviour
{
    public Text ShowHideText;
    private static float resetTimer = 1f;
    private float countDownTime;
    private bool showText;
    // Start is called before the first frame update
    void Start()
    {
        showText = false;
        countDownTime = resetTimer;
        ShowHideText.enabled = false;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            showText = true;
            Handheld.Vibrate();
            Destroy(collision.gameObject);
            GameManager.LivesLeft--;
            // Lives start at 5, so the fifth miss brings them to zero and ends the game.
            if (GameManager.LivesLeft == 0)
            {
            GameManager.gameOver = true;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (showText == true)
        {
            ShowHideText.enabled = true;
            ShowHideText.text = "Try Again!";
            // This runs only while the text shows, and the block below rearms it after one second.
            countDownTime -= Time.deltaTime;

        }

        if (countDownTime <= 0)
        {
            showText = false;
            ShowHideText.enabled = false;
            countDownTime = resetTimer;
        }
    }
}

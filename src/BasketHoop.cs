/*
 * Scores a basket when a Player-tagged ball enters this trigger. It removes the ball half a second
 * later, plays the sound, adds one to the shared score and shows "Great!" for one second. Each
 * frame it also switches the hoop animation on once the score reaches five.
 */
using UnityEngine;
using UnityEngine.UI;

public class BasketHoop : MonoBehaviour
{
    public Text ShowHideText;
    private static float resetTimer = 1f;
    private float countDownTime;
    private bool showText;
    public Animator HoopAnim;
    public AudioSource Basket;
    static int AnimStartScore = 5;

    // Start is called before the first frame update
    void Start()
    {
        showText = false;
        countDownTime = resetTimer;
        ShowHideText.enabled = false;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            Destroy(other.gameObject, 0.5f);
            showText = true;
            Basket.Play();
            GameManager.score++;
        }
    }


    // Update is called once per frame
    void Update()
    {
        if (showText == true)
        {
            ShowHideText.enabled = true;
            ShowHideText.text = "Great!";
            // The countdown runs only while the text shows; when it reaches zero the block below
            // hides the text and rearms the timer.
            countDownTime -= Time.deltaTime;

        }

        if (countDownTime <= 0)
        {
            showText = false;
            ShowHideText.enabled = false;
            countDownTime = resetTimer;
        }

        if(GameManager.score >= AnimStartScore)
        {
            HoopAnim.SetBool("HoopAnimStart", true);
        }
        else
        {
            HoopAnim.SetBool("HoopAnimStart", false);
        }
    }
}

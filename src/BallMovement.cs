using System.Collections;
using UnityEngine;

public class BallMovement : MonoBehaviour
{
    // Forces of one throw, whatever the frame rate: the strength of one 60 fps frame.
    private static float throwForceInXandY = 80f / 60;
    private static float throwForceInZ = 2350f / 60;

    public AudioSource BallSound;

    private Vector2 startPos;
    private Vector2 endPos;
    private Vector2 direction;
    private float touchTimeStart;
    private float touchTimeFinish;
    private float timeinterval;
    private bool fingerDown;

    Rigidbody rb;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.gameOver)
        {
            // Every live ball removes itself once the game ends, so no ball is left in play behind
            // the menu.
            Destroy(gameObject);
        }
        if(Input.touchCount > 0)
            if(Input.GetTouch(0).phase == TouchPhase.Began)
            {
                Ray r = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                if (Physics.Raycast(r, out RaycastHit hit))
                {
                    // Only a touch that begins on the ball itself (tagged "Player") arms the
                    // throw.
                    if (hit.collider.CompareTag("Player"))
                    {
                        fingerDown = true;
                        touchTimeStart = Time.time;
                        startPos = Input.GetTouch(0).position;
                    }

                }

            }

        if(Input.touchCount > 0)
            if (fingerDown && Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                fingerDown = false;
                touchTimeFinish = Time.time;
                timeinterval = touchTimeFinish - touchTimeStart;
                endPos = Input.GetTouch(0).position;
                // Start minus end, so the force below negates it to push the ball the way the
                // finger moved.
                direction = startPos - endPos;

                if (!fingerDown)
                {
                    rb.isKinematic = false;
                    // Force scales inversely with swipe duration, so a faster flick throws
                    // farther; e.g. a 0.25 s swipe gives 2350/60/0.25 = 157. A zero interval would
                    // divide by zero.
                    rb.AddForce(-direction.x * throwForceInXandY, -direction.y * throwForceInXandY, throwForceInZ / timeinterval);
                    BallSound.Play();
                    // Run by the GameManager, so the next ball comes even if this one is gone first.
                    GameManager.Instance.StartCoroutine(newBall());
                    // Cleans up a ball that neither scores nor hits a miss collider.
                    Destroy(gameObject, 10f);
                }
            }



    }

    /// <summary>
    /// Spawns the next ball 0.8 s after a throw, then removes only this script so the thrown ball
    /// keeps flying but ignores further touches.
    /// </summary>
    IEnumerator newBall()
    {
        yield return new WaitForSeconds(0.8f);
        GameManager.Instance.spawnBall();
        Destroy(this);
    }
}

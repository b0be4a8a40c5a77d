using UnityEngine;

public class BasketBoard : MonoBehaviour
{
    public AudioSource basketBoardAudio;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Plays the board sound on every ball contact, including rebounds.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            basketBoardAudio.Play();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

/*
 * A falling ball in a catch game. wantedBall decides whether it belongs in the box (found by tag
 * "box7.4") or on "Pod". A wanted ball entering the box is reported to BoxController and the
 * parent BallsSpown, then destroyed. A wrong ball in the box, or a wanted ball reaching "Pod",
 * calls Mistake. An unwanted ball reaching "Pod" is pushed aside and removed after 3.5 seconds.
 */
using UnityEngine;
using UnityEngine.Events;

public class BallFalling : MonoBehaviour
{
    /// <summary>
    /// Static; every instance's Start sets it to 0.08.
    /// </summary>
    public static float speed;
    public bool wantedBall;
    bool firstCorrect;
    GameObject box;

    public UnityEvent onRightBall;
    public UnityEvent onGameOver;
    public UnityEvent onBallBounce;

    bool once;

    GameObject zvezdica;
    
    void Start()
    {   
        speed = 0.08f;
        // Needs an object tagged "box7.4" carrying a BoxController.
        box = GameObject.FindGameObjectWithTag("box7.4");
        if (wantedBall && !firstCorrect)
        {
            firstCorrect = true;
        }
    }
    

    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.name.Equals("Pod"))
        {
            onBallBounce.Invoke();
            // once limits this sound to one play per unwanted ball.
            if (!wantedBall && !once)
            {
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.LOPTA);
                once = true;
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name.Equals("wooden-box"))
        {
            if (wantedBall)
            {
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.LOPTA_KUTIJA);
                onRightBall.Invoke();
                // Reads collected before BallCollected increments it, so the first caught ball
                // shows ballsInside[0]. BallCollected may also reset collected and deactivate the
                // spawner, so it must come after.
                box.GetComponent<BoxController>().ShowBallInside(BallsSpown.collected);
                transform.parent.GetComponent<BallsSpown>().BallCollected();
                Destroy(gameObject);
                
            }
            else
            {
                onGameOver.Invoke();
                Mistake();
            }
        }
        else if(other.gameObject.name.Equals("Pod"))
        {
            if (wantedBall)
            {
                Mistake();
                
            }
            else
            {
                // Shows the first child, if any, while on "Pod"; OnTriggerExit destroys it when
                // the ball leaves.
                if (transform.childCount > 0)
                transform.GetChild(0).gameObject.SetActive(true);

                GetComponent<Rigidbody>().AddForce(50.0f, 0.0f, -50.0f);

                // Setting maskInteraction to None draws the sprite regardless of any sprite mask.
                GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.None;

                Destroy(gameObject, 3.5f);
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name.Equals("Pod"))
        {
            if (!wantedBall && transform.childCount > 0)
            Destroy(transform.GetChild(0).gameObject);
        }
    }

    /// <summary>
    /// Empties and resets the box, and restarts the parent spawner. Resetting the box sets its
    /// ended flag, which stops dragging.
    /// </summary>
    void Mistake()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.LOPTA_GRESKA);
        box.GetComponent<BoxController>().RemoveBallsInside();
        box.GetComponent<BoxController>().ResetPosition();
        transform.parent.GetComponent<BallsSpown>().Restart();
    }

}

/*
 * Fills a progress bar while the ball stays inside a horizontal zone and drains it when the ball
 * leaves, five times faster beyond the outer red bounds. When the mask reaches
 * progressFullPosition, the ball's Accelerometer is turned off, its X position is frozen and
 * onFullProgress is raised. On the next frame the progress sound is swapped once for the
 * achievement sound.
 */
using UnityEngine;
using UnityEngine.Events;

public class PointBallEnter : MonoBehaviour
{
    public UnityEvent onFullProgress;
    public GameObject ball;
    public GameObject progressBarMask;
    public float progressFullPosition;
    public float progressFullTime;
    public float leftLocalX, rightLocalX, leftRedLocalX, rightRedLocalX;
    private float progressPerSecound;
    private float maskStartPosition;
    private bool once;
    private bool done;
    private bool enter;
    // Start is called before the first frame update
    void Start()
    {
        // Sets the rate that fills the bar from the mask's starting height in progressFullTime
        // seconds. For example, a start of 0, a full position of 2 and a time of 4 give 0.5 units
        // per second.
        progressPerSecound = (progressFullPosition - progressBarMask.transform.localPosition.y) / progressFullTime;
        maskStartPosition = progressBarMask.transform.localPosition.y;
        enter = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (!done)
        {
            // Both bounds are exclusive, so a ball exactly on leftLocalX or rightLocalX counts as
            // outside.
            if (ball.transform.localPosition.x > leftLocalX && ball.transform.localPosition.x < rightLocalX)
            {
                // The progress sound starts once per entry into the zone. Leaving the zone resets
                // the flag only while the bar is above its start.
                if (enter)
                {
                    SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PROGRES_BAR);
                    enter = false;
                }
                progressBarMask.transform.localPosition = new Vector3(progressBarMask.transform.localPosition.x, progressBarMask.transform.localPosition.y + Time.deltaTime * progressPerSecound, progressBarMask.transform.localPosition.z);
                if (progressBarMask.transform.localPosition.y >= progressFullPosition)
                {
                    ball.GetComponent<Accelerometer>().enabled = false;
                    ball.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionX;
                    done = true;
                    onFullProgress.Invoke();
                }
            }
            else
            {
                // Beyond the red bounds the bar drains at five times the fill rate, for example
                // 2.5 units per second with the rate above.
                if ((ball.transform.localPosition.x < leftRedLocalX || ball.transform.localPosition.x > rightRedLocalX) && progressBarMask.transform.localPosition.y > maskStartPosition)
                {
                    enter = true;
                    SoundsController.soundsController.StopSound(SoundsController.SOUND_IDS.PROGRES_BAR);
                    progressBarMask.transform.localPosition = new Vector3(progressBarMask.transform.localPosition.x, progressBarMask.transform.localPosition.y - Time.deltaTime * progressPerSecound * 5f, progressBarMask.transform.localPosition.z);
                }
                else
                {
                    // Between the zone and the red bounds the bar drains at the fill rate.
                    // Draining stops once the mask is no longer above its start, so it can end up
                    // to one frame's step below it.
                    if (progressBarMask.transform.localPosition.y > maskStartPosition)
                    {
                        enter = true;
                        SoundsController.soundsController.StopSound(SoundsController.SOUND_IDS.PROGRES_BAR);
                        progressBarMask.transform.localPosition = new Vector3(progressBarMask.transform.localPosition.x, progressBarMask.transform.localPosition.y - Time.deltaTime * progressPerSecound, progressBarMask.transform.localPosition.z);
                    }
                }
            }
        }
        else if (!once)
        {
            SoundsController.soundsController.StopSound(SoundsController.SOUND_IDS.PROGRES_BAR);
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
            once = true;
        }
    }
}

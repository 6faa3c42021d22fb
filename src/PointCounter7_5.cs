/*
 * Runs the timer and score for a ball-throwing level. It clones the balls group and counts down 7
 * seconds once the static count is set by Ball7_5.Pressed, showing whole seconds on an
 * eight-segment display. The Level finishes when the static currentPoints, raised by
 * callParentBall on each score, reaches points. On timeout, the group is replaced with a fresh
 * copy, the score and timer reset, and counting waits for the next press. SetFirstBall and
 * ResumeAfterHint enter and leave a hint by switching persistent listeners on the first ball.
 */
using UnityEngine;
using UnityEngine.Events;

public class PointCounter7_5 : MonoBehaviour {

    public UnityEvent onTimerEnd;

    public int points;

    public float secounds;

    public static int currentPoints;

    public TextMesh timer;

    public GameObject balls;

    public GameObject displayNumber;

    public GameObject firstBall;

    public static System.DateTime startTime;
    public static System.DateTime endTime;

    public static bool count;

    /// <summary>
    /// Seconds remaining, starting at 7.
    /// </summary>
    public float time;

    /// <summary>
    /// Ensures the countdown sound starts once per run.
    /// </summary>
    bool soundPlaying;

    GameObject ballsInstance;

    // Use this for initialization
    void Start () {
        currentPoints = 0;
        soundPlaying = false;
        displayNumber.GetComponent<DisplayNumber8Segments>().SetNumber(7);
        time = 7;
        count = false;
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.KOS_LOPTA_POCETAK);
        ballsInstance = Instantiate(balls, transform);
        ballsInstance.SetActive(true);
        // The hint code relies on child 0 of the clone being the first ball.
        firstBall = ballsInstance.transform.GetChild(0).gameObject;

    }

    // Update is called once per frame
    void Update () {
        // All timing and scoring is skipped while Time.timeScale is zero.
        if (Time.timeScale != 0.0f)
        {
            // Checked before the timer, so a score reached in the same frame wins over a timeout.
            // For example, with points 3, the third basket finishes the level.
            if (points <= currentPoints)
            {
                SoundsController.soundsController.StopSound(SoundsController.SOUND_IDS.COUNT_DOWN);
                ballsInstance.SetActive(false);
                Invoke("delay", 0.2f);
                GetComponent<Level>().FinishLevel();
                currentPoints = 0;
                count = false;
            }

            if (count)
            {
                time -= Time.deltaTime;

                if (time > 0)
                {
                    // The cast truncates, so 6.4 shows 6. The countdown sound starts once time
                    // drops below 4.
                    displayNumber.GetComponent<DisplayNumber8Segments>().SetNumber((int)time);
                    if (((int)time) == 3 && !soundPlaying)
                    {
                        soundPlaying = true;
                        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.COUNT_DOWN);
                    }
                }
                else
                {
                    // On timeout, the old group is destroyed and a fresh clone takes its place,
                    // with score, timer and display reset. count stays false until the next press.
                    SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.LOPTA_GRESKA);
                    onTimerEnd.Invoke();
                    Destroy(ballsInstance);
                    currentPoints = 0;

                    soundPlaying = false;

                    displayNumber.GetComponent<DisplayNumber8Segments>().SetNumber(7);
                    count = false;
                    ballsInstance = Instantiate(balls, transform);
                    ballsInstance.SetActive(true);
                    firstBall = ballsInstance.transform.GetChild(0).gameObject;
                    time = 7;
                    SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.KOS_LOPTA_POCETAK);
                }
            }
        }

    }

    void delay()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
    }

    /// <summary>
    /// Prepares the hint. It stops the timer and clones fresh balls. It sets persistent listener 0
    /// of the first ball's child callParentBall.onPoint to RuntimeOnly. It enables only the first
    /// ball's ObjectClickEvents and turns off listener 1 of that ball's onPressedEvent.
    /// </summary>
    public void SetFirstBall()
    {
        count = false;
        onTimerEnd.Invoke();
        Destroy(ballsInstance);
        currentPoints = 0;
        time = 7;
        ballsInstance = Instantiate(balls, transform);
        ballsInstance.SetActive(true);
        firstBall = ballsInstance.transform.GetChild(0).gameObject;
        firstBall.transform.GetChild(0).GetComponent<callParentBall>().onPoint.SetPersistentListenerState(0, UnityEngine.Events.UnityEventCallState.RuntimeOnly);
        for (int i = 0; i < ballsInstance.transform.childCount; i++) { if (i != 0) ballsInstance.transform.GetChild(i).GetComponent<ObjectClickEvents>().DisableAll(); else ballsInstance.transform.GetChild(i).GetComponent<ObjectClickEvents>().EnableAll(); }
        soundPlaying = false;
        displayNumber.GetComponent<DisplayNumber8Segments>().SetNumber(7);
        firstBall.GetComponent<ObjectClickEvents>().onPressedEvent.SetPersistentListenerState(1, UnityEngine.Events.UnityEventCallState.Off);
    }

    /// <summary>
    /// Leaves the hint. It turns listener 0 of the first ball's onPoint off, enables every ball,
    /// and restarts a 7-second countdown immediately.
    /// </summary>
    public void ResumeAfterHint()
    {
        firstBall.transform.GetChild(0).GetComponent<callParentBall>().onPoint.SetPersistentListenerState(0, UnityEngine.Events.UnityEventCallState.Off);
        onTimerEnd.Invoke();

        soundPlaying = false;
        displayNumber.GetComponent<DisplayNumber8Segments>().SetNumber(7);
        for (int i = 0; i < ballsInstance.transform.childCount; i++) { ballsInstance.transform.GetChild(i).GetComponent<ObjectClickEvents>().EnableAll();  }
        time = 7;
        count = true;
    }

    public void ActivateAllBalls(bool b)
    {
        // Sets the static TouchController.interactable.
        TouchController.interactable = b;      
    }

}

/*
 * Shows a helper pointer, plus an arrow the first time ever, after the player has been idle in a
 * level for a while. Update adds to timePass only while the door is closed and a hint component
 * exists and is not playing; once timePass reaches startArrowAfter with no touch, it schedules
 * Delay, which retries every 2 s until its checks pass. After the pointer is shown, the next touch
 * hides everything, resets timePass and starts counting again toward startArrowAfter, which Delay
 * has replaced with arrowEvery. Level code sets the thresholds through StartCountingTimeForHelp,
 * and ContinueCounting resumes counting with 5 s taken off.
 */
using UnityEngine;

public class ArrowToHelp : MonoBehaviour
{
    public float startArrowAfter;
    public float arrowEvery;
    public GameObject arrow;
    public GameObject pointer;

    public static ArrowToHelp instance;
    /// <summary>
    /// Sets the static instance from the constructor, so the most recently constructed component is
    /// the one other code reaches.
    /// </summary>
    public ArrowToHelp()
    {
        instance = this;
    }

    public float timePass;
    public bool startTimer;

    bool listenClick;

    int arrowPref;

    /// <summary>
    /// Re-enabling restarts counting only if the first threshold has not been reached yet.
    /// </summary>
    private void OnEnable()
    {
        if (timePass < startArrowAfter)
        {
            startTimer = true;
            listenClick = false;
        }
    }
    private void Update()
    {
        if (startTimer)
        {
            // If HintWihtAssetLIST is missing or playing, the HintWithAssets branch is tried; if
            // neither hint component exists, timePass stays frozen.
            if (!Level.doorOpened && HintWihtAssetLIST.instance != null && !HintWihtAssetLIST.instance.playHint)
            {
                if (HintWihtAssetLIST.instance != null && !HintWihtAssetLIST.instance.playHint)
                {
                    timePass += Time.deltaTime;
                }
            }
            else if(!Level.doorOpened && HintWithAssets.instance != null && !HintWithAssets.instance.playHint)
            {
                if(HintWithAssets.instance != null)
                {
                    timePass += Time.deltaTime;
                }
                
            }
            
            // Clearing startTimer makes sure Delay is scheduled only once.
            // BackgroundController.instance must be non-null by this point.
            if(startArrowAfter <= timePass && !Level.doorOpened && BackgroundController.instance.opened == null && Input.touchCount == 0)
            {
                startTimer = false;
                Invoke("Delay", 1.2f);
            }
        }
        else
        {
            if (listenClick && Input.touchCount != 0)
            {
                pointer.SetActive(false);
                arrow.SetActive(false);
                startTimer = true;
                listenClick = false;
                timePass = 0;
            }
        }
        if (Input.touchCount != 0)
        {
            pointer.SetActive(false);
            arrow.SetActive(false);
        }
        if (Level.doorOpened)
        {
            pointer.SetActive(false);
        }
    }
    void Delay()
    {
        // Besides the hint and touch checks, Delay also requires timePass > 20. Example:
        // tezinaNivoa 2 gives startArrowAfter 26, so after 26 s idle plus 1.2 s the pointer
        // appears. If a check fails, Delay re-invokes itself after 2 s until it succeeds or
        // CancelInvoke runs.
        if (Input.touchCount == 0 && (HintWithAssets.instance == null ? (HintWihtAssetLIST.instance == null || !HintWihtAssetLIST.instance.playHint) : (!HintWithAssets.instance.playHint && !HintWithAssets.instance.tutorial && !HintWithAssets.instance.allDone)) && !Level.doorOpened && timePass > 20)
        {
            pointer.SetActive(true);
            // The "arrow" pref is a one-time flag: the arrow is shown only while the pref is 0,
            // and then 1 is stored.
            arrowPref = PlayerPrefs.GetInt("arrow");
            if (arrowPref == 0)
            {
                arrow.SetActive(true);
                arrowPref = 1;
                PlayerPrefs.SetInt("arrow", arrowPref);
            }
            arrow.transform.GetChild(2).gameObject.SetActive(true);
            startTimer = false;
            listenClick = true;
            // Later reminders wait arrowEvery instead, which StartCountingTimeForHelp sets to
            // twice the first threshold.
            startArrowAfter = arrowEvery;
        }
        else
        {
            Invoke("Delay", 2);
        }
        
    }
    public void StartCountingTimeForHelp(bool b, int tezinaNivoa)
    {
        timePass = 0;

        pointer.SetActive(false);
        arrow.SetActive(false);

        CancelInvoke();

        // Difficulty 0 leaves the thresholds and flags as they were. Example: tezinaNivoa 5 gives
        // startArrowAfter 35 and arrowEvery 70.
        if (tezinaNivoa != 0)
        {
            startArrowAfter = tezinaNivoa * 3 + 20;
            arrowEvery = startArrowAfter * 2;
            startTimer = b;
            listenClick = b;
        }
    }
    public void ContinueCounting(bool b, int tezinaNivoa)
    {
        // Gives back 5 s of idle time, clamped so it never goes below 0.
        timePass -= 5;
        if(timePass < 0)
        {
            timePass = 0;
        }

        pointer.SetActive(false);
        arrow.SetActive(false);

        CancelInvoke();

       
        if (tezinaNivoa != 0)
        {
            startTimer = b;
            listenClick = b;
        }
    }
    public void RestartTimeForHelp()
    {
        timePass = 0;
    }
}

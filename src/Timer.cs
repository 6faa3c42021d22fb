/*
 * Counts down to the next free spin, storing Unix-second timestamps under the PlayerPrefsX keys
 * timeStart and timeEnd so the wait carries over between sessions. Start reads the saved end and
 * shows either the spin button or moreRewards with a countdown. Update moves timeStart forward one
 * second at a time and switches back to spin when it reaches timeEnd. StartCounting, which
 * SpinWheel calls when a spin ends, sets a new end hoursBetweenSpins ahead, and pausing schedules
 * a notification through CommunicationController.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    public static int FREE_SPIN_NOTIFICATION_ID = 1000;
    public static int FREE_SPIN_NOT_COLLECTED_NOTIFICATION_ID = 999;
    public static string FREE_SPIN_NOTIFICATION_TEXT = "Free Spin Available";
    public Text timeLeftText, timeLeftYouWin;
    public GameObject spin;
    public GameObject moreRewards;
    public GameObject notification;
    public double hoursBetweenSpins;

    public static string freeSpinText, spinerFailTxt, spinerFailTxt2, freeSpinText3;

    private long timeEnd;
    private long timeStart;
    private TimeSpan timeLeft;
    private bool showTimeLeft;

    public static bool timerStarted = false;

    int time = 0;
    void Awake()
    {
        timerStarted = true;
    }

    private float secounds;

    DateTime epochStart;

    void Start()
    {
        epochStart = new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        timeStart = (long)(DateTime.UtcNow - epochStart).TotalSeconds;
        PlayerPrefsX.SetLong("timeStart", timeStart);
        // A stored 0, such as one written by ResetTimePrefs, leaves timeEnd at 0, so timeLeft is
        // hugely negative and the spin is offered.
        if (!PlayerPrefsX.GetLong("timeEnd").Equals(0))
        {
            timeEnd = PlayerPrefsX.GetLong("timeEnd");
        }
        timeLeft = TimeSpan.FromSeconds(timeEnd - timeStart);
        // The spin is also offered when the saved end lies exactly hoursBetweenSpins ahead of now.
        if (timeLeft.TotalHours <= 0 || timeLeft.TotalHours == hoursBetweenSpins)
        {
            spin.SetActive(true);
            moreRewards.SetActive(false);
            showTimeLeft = false;
        }
        else
        {
            spin.SetActive(false);
            moreRewards.SetActive(true);
            showTimeLeft = true;
            if (PlayerPrefs.GetInt("notifSpin") == 1)
            {
                notification.GetComponent<NotifHelper>().SetShowBool(false);
            }
            else
            {
                notification.GetComponent<NotifHelper>().SetShowBool(true);
            }
        }
    }

    public string timeCounter;

    // Update is called once per frame
    void Update()
    {
        // Formats the previous frame's timeLeft. Hours is only the hours part, so 1 h 5 min 3 s
        // shows 1:05:03, while a 25 h wait would show 1:00:00.
        timeCounter = timeLeft.Hours + ":" + string.Format("{0:00}", timeLeft.Minutes) + ":" + string.Format("{0:00}", timeLeft.Seconds);       
        timeLeftText.text = LanguageControllerNew.ReplaceConstChars(freeSpinText, timeCounter);
        timeLeft = TimeSpan.FromSeconds(timeEnd - timeStart);
        if (showTimeLeft)
        {
            secounds += Time.deltaTime;
            // Each full second of frame time moves timeStart forward by one and saves it; the
            // clock is not read again.
            if (secounds > 1)
            {
                time++;
                secounds -= 1;
                timeStart++;
                PlayerPrefsX.SetLong("timeStart", timeStart);
                if (timeStart >= timeEnd)
                {
                    spin.SetActive(true);
                    spin.GetComponentInChildren<Button>().interactable = true;
                    moreRewards.SetActive(false);
                    showTimeLeft = false;
                }
            }
        }
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            if (showTimeLeft)
            {
                int timeOnLock = (int)timeLeft.TotalSeconds;
                // Notifications are scheduled at least 60 seconds out, so with 30 seconds left the
                // notification is scheduled at 60.
                timeOnLock = timeOnLock < 60 ? 60 : timeOnLock;
                string notifText = "";
                CommunicationController.communicationController.SqueduleNotif(FREE_SPIN_NOTIFICATION_ID, notifText, timeOnLock);
            }
            else
            {
                // When the spin is already available, the uncollected-spin reminder is scheduled
                // with zero delay.
                CommunicationController.communicationController.SqueduleNotif(FREE_SPIN_NOT_COLLECTED_NOTIFICATION_ID, FREE_SPIN_NOTIFICATION_TEXT, 0);
            }
        }
        else
        {
            // The seconds counted in frames are already in timeStart; time spent paused is not counted.
            time = 0;
            PlayerPrefsX.SetLong("timeStart", timeStart);
            if (timeStart >= timeEnd)
            {
                spin.SetActive(true);
                moreRewards.SetActive(false);
                showTimeLeft = false;
            }
        }
    }

    public void StartCounting()
    {
        // Depends on epochStart from Start, so Start must have run first. With hoursBetweenSpins
        // of 4, the new end is timeStart + 14400.
        timeStart = (long)(DateTime.UtcNow - epochStart).TotalSeconds;
        PlayerPrefsX.SetLong("timeStart", timeStart);
        timeEnd = NewEndTime();
        spin.SetActive(false);
        moreRewards.SetActive(true);
        notification.GetComponent<NotifHelper>().SetShowBool(false);
        showTimeLeft = true;
        PlayerPrefs.SetInt("notifSpin", 1);
    }

    public long NewEndTime()
    {
        long timeEnd = timeStart + (long)TimeSpan.FromHours(hoursBetweenSpins).TotalSeconds;
        PlayerPrefsX.SetLong("timeEnd", timeEnd);
        return timeEnd;
    }

    public void ResetTimePrefs()
    {
        // Zeroes both stored timestamps. The fields of a running Timer are untouched, and the next
        // Start offers the spin.
        PlayerPrefsX.SetLong("timeStart", 0);
        PlayerPrefsX.SetLong("timeEnd", 0);
    }
}

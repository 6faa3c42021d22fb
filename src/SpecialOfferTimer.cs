/*
 * Runs a timed coin offer kept in PlayerPrefs. current_offer holds 0 (none), 1 (coin promo) or 2
 * (double coins), and specialOfferStart and specialOfferEnd hold Unix-second times. Start restores
 * the end time and reapplies the stored offer to both CoinHelpers. Update advances a local start
 * time by frame time and calls NoPromo once it reaches the end, and the two StartCounting methods
 * begin a new window of hoursBetweenSpins hours. On pause, a reminder is scheduled for shortly
 * before expiry.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SpecialOfferTimer : MonoBehaviour
{
    public static SpecialOfferTimer instance;


    /// <summary>
    /// Length of one offer window in hours; Start also treats a remaining time exactly equal to
    /// this as no offer.
    /// </summary>
    public double hoursBetweenSpins;

    public static string specialOfferString;
    public static string specialOfferString2;

    public Text[] specialOfferTimerText;

    public CoinHelper coinHelperStart;
    public CoinHelper coinHelperLevel;


    long timeEnd;
    long timeStart;
    TimeSpan timeLeft;
    public bool showTimeLeft;

    float secounds;
    DateTime epochStart;
    private int time;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        Debug.Log("current_offer" + PlayerPrefs.GetInt("current_offer"));



        epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        // Now, in whole seconds since the Unix epoch in UTC.
        timeStart = (long)(System.DateTime.UtcNow - epochStart).TotalSeconds;
        PlayerPrefsX.SetLong("specialOfferStart", timeStart);

        // A stored end of 0 means none was saved. timeEnd then stays 0, the remaining time is
        // negative, and the offer is cleared below.
        if (!PlayerPrefsX.GetLong("specialOfferEnd").Equals(0))
            timeEnd = PlayerPrefsX.GetLong("specialOfferEnd");

        timeLeft = TimeSpan.FromSeconds(timeEnd - timeStart);

        // Example: with hoursBetweenSpins 24 and a stored end 3600 s after now, TotalHours is 1,
        // so the countdown resumes.
        if (timeLeft.TotalHours <= 0 || timeLeft.TotalHours == hoursBetweenSpins)
        {
            showTimeLeft = false;
            NoPromo();
            Debug.Log("current_offer" + PlayerPrefs.GetInt("current_offer"));
        }
        else
            showTimeLeft = true;

        // Runs after the check above, so an expired offer, already set to 0 by NoPromo, reapplies
        // nothing.
        if (PlayerPrefs.GetInt("current_offer") == 1)
        {
            coinHelperStart.ActivatePromo();
            coinHelperLevel.ActivatePromo();
            Debug.Log("current_offer" + PlayerPrefs.GetInt("current_offer"));
        }
        else if (PlayerPrefs.GetInt("current_offer") == 2)
        {
            coinHelperStart.DoubleCoinsPromo();
            coinHelperLevel.DoubleCoinsPromo();
            Debug.Log("current_offer" + PlayerPrefs.GetInt("current_offer"));
        }
    }

    void Update()
    {
        // Only the Hours component is shown, so a remaining time over a day drops the days. The
        // text is built before timeLeft is recomputed, so it shows last frame's value.
        var timeText = string.Format("{0:00}", timeLeft.Hours) + ":" + string.Format("{0:00}", timeLeft.Minutes) + ":" + string.Format("{0:00}", timeLeft.Seconds);

        foreach (Text item in specialOfferTimerText)
        {
            item.text = timeText;

        }

        SpecialOffer.instance.SetTimerText(timeText);

        timeLeft = TimeSpan.FromSeconds(timeEnd - timeStart);

        if (showTimeLeft)
        {
            // A gap of 2 s or more is added as rounded whole seconds and the remainder discarded
            // (2.6 s adds 3). Otherwise each full second advances timeStart by one and keeps the
            // fraction (1.3 s adds 1 and leaves 0.3).
            secounds += Time.unscaledDeltaTime;

            if (secounds >= 2)
            {

                time += Mathf.RoundToInt(secounds);
                timeStart += Mathf.RoundToInt(secounds);

                PlayerPrefsX.SetLong("specialOfferStart", timeStart);

                secounds = 0;

                // timeStart advances from frame time, not the clock, so the end is reached after
                // that much running time.
                if (timeStart >= timeEnd)
                {

                    showTimeLeft = false;
                    NoPromo();
                }
            }
            else if (secounds >= 1)
            {

                time++;
                secounds--;
                timeStart++;

                PlayerPrefsX.SetLong("specialOfferStart", timeStart);

                if (timeStart >= timeEnd)
                {

                    showTimeLeft = false;
                    NoPromo();

                }
            }
        }
    }


    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            ZakaziNotifikaciju();
        }
    }

    /// <summary>
    /// epochStart is set only in Start, so this needs Start to have run first.
    /// </summary>
    public void StartCounting()
    {
        // check if event still active
        if (!showTimeLeft)
        {
            
            // START COIN PROMO
            PlayerPrefs.SetInt("current_offer", 1);
            Debug.Log("current_offer" + PlayerPrefs.GetInt("current_offer"));
            secounds = 0;

            timeStart = (long)(System.DateTime.UtcNow - epochStart).TotalSeconds;
            PlayerPrefsX.SetLong("specialOfferStart", timeStart);

            timeEnd = NewEndTime();

            showTimeLeft = true;

            coinHelperStart.ActivatePromo();
            coinHelperLevel.ActivatePromo();

        }

    }

    /// <summary>
    /// Unlike StartCounting, this restarts the window even while one is running.
    /// </summary>
    public void StartCountingDoubleCoinsOffer()
    {
        //START DOUBLE COIN PROMO
        PlayerPrefs.SetInt("current_offer", 2);
        Debug.Log("current_offer" + PlayerPrefs.GetInt("current_offer"));

        secounds = 0;

        timeStart = (long)(System.DateTime.UtcNow - epochStart).TotalSeconds;
        PlayerPrefsX.SetLong("specialOfferStart", timeStart);

        timeEnd = NewEndTime();

        showTimeLeft = true;

        coinHelperStart.DoubleCoinsPromo();
        coinHelperLevel.DoubleCoinsPromo();
    }

    private void NoPromo()
    {
        PlayerPrefs.SetInt("current_offer", 0);
        coinHelperStart.NoPromo();
        coinHelperLevel.NoPromo();
    }

    /// <summary>
    /// Example: hoursBetweenSpins 24 gives timeStart + 86400. The end is saved so Start can restore
    /// it.
    /// </summary>
    public long NewEndTime()
    {
        long endTime = timeStart + (long)TimeSpan.FromHours(hoursBetweenSpins).TotalSeconds;
        PlayerPrefsX.SetLong("specialOfferEnd", endTime);

        return endTime;
    }

    /// <summary>
    /// Zeroed times make the next Start treat the offer as expired.
    /// </summary>
    public void ResetTimePrefs()
    {
        PlayerPrefsX.SetLong("specialOfferStart", 0);
        PlayerPrefsX.SetLong("specialOfferEnd", 0);

    }

    private void ZakaziNotifikaciju()
    {

        // Only while an offer is active and the user is flagged as a spender. Example: 3600 s left
        // schedules notification 1008 for 2700 s, and nothing is scheduled when 15 minutes or less
        // remain.
        if (PlayerPrefs.GetInt("current_offer") != 0)
        {
            if (CommunicationController.user_spender)
            {
                int timeForNot = (int)timeLeft.TotalSeconds - 900; // 900s  = 15 min pre isteka

                if (timeForNot <= 0)
                    return;

                Debug.Log("+++ SPECIAL OFFER timeForNotif = " + timeForNot);

                var text = "text";
                CommunicationController.communicationController.SqueduleNotif(1008, text, timeForNot);
            }
        }
    }


}

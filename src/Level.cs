/*
 * Runs one playable level. Start, or a later call to Test, stores the room in static state, starts
 * ambient sounds for that room, resets hint and zoom flags, saves the last played index and
 * derives a rate at which points drain. Update counts elapsed time while the level UI is visible.
 * Once maxTime has passed it drains points until they would fall below 51, then pins them at 50
 * and stops timing. FinishLevel runs once per opening of the door: it fires onFinishLevel and
 * starts a coroutine that opens the door, changes the music and shows the next-level button.
 * ToYouWinScreen then shows the points or well-done screen and saves progress only when no score
 * is stored yet.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Level : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the most recently awakened Level is the one other classes reach.
    /// </summary>
    public static Level instance;

    /// <summary>
    /// Compared by exact string in Start, Test and CheckMusic, so a misspelt room gets no ambient
    /// sounds and no music fade.
    /// </summary>
    public string room;
    /// <summary>
    /// Used to look up the saved index through UzmiIndexPoID. Ids below 4 get a fixed 1000 points
    /// and no percentage, ids above 124 skip the percentage, and the database key is built from id
    /// + 1.
    /// </summary>
    public int id;
    /// <summary>
    /// Passed to ArrowToHelp whenever the timer starts or continues; the inspector limits it to
    /// 0..10.
    /// </summary>
    [Range(0, 10)] public int tezina;

    public GameObject door;
    /// <summary>
    /// These three screens are copied from LevelController in Start and Test and stay null until
    /// one of them runs.
    /// </summary>
    private GameObject youWinScreen;
    private GameObject pointsScreen;
    private GameObject wellDoneScreen;
    public GameObject toNextLvl;
    /// <summary>
    /// Seconds FinishLevelSynchorization waits after the ad check before playing the door
    /// animation.
    /// </summary>
    public float enebleToNextLvlAfter;


    /// <summary>
    /// Invoked at most once per opening of the door, because FinishLevel returns early while
    /// doorOpened is true. Persistent listeners are switched on or off by their index through
    /// ActivateListenerOnFinish and DeactivateListenerOnFinish.
    /// </summary>
    public UnityEvent onFinishLevel;

    /// <summary>
    /// Starting score from the inspector. It also sets pointsPerSecound at start, then drains after
    /// maxTime and is never lowered below 50.
    /// </summary>
    public float points;
    /// <summary>
    /// Seconds of play before points start to drain.
    /// </summary>
    public float maxTime;
    /// <summary>
    /// Overwritten with 600 in Start and Test, so the inspector value never reaches the rate
    /// calculation.
    /// </summary>
    public float zeroPointsTime;
    /// <summary>
    /// Set to 30 at start; FinishLevel offers double this as the video reward.
    /// </summary>
    int coins;


    /// <summary>
    /// Static so it is shared across levels. It blocks repeated FinishLevel calls, and Update reads
    /// it every frame to toggle the skip button.
    /// </summary>
    public static bool doorOpened;
    public static string roomString;
    public static string pointsText;

    /// <summary>
    /// Holds the last value passed to StartTimer or ContinueTimer.
    /// </summary>
    bool startTimer;
    /// <summary>
    /// While true, Update stops adding time. It is set by TimerFinish and FinishLevel, and cleared
    /// whenever the timer is started or continued with true.
    /// </summary>
    bool finished = false;

    /// <summary>
    /// Uses real time, so a timeScale of zero does not hold back the metronome.
    /// </summary>
    IEnumerator MetronomDelay2()
    {
        yield return new WaitForSecondsRealtime(0.4f);
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.MUSIC_ART_METRONOME);
    }

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Repeats most of Start's setup but skips the font, the star reset, StartTimer and the music
    /// clip copy, so timing resumes only if finished is already false or the timer is started
    /// elsewhere.
    /// </summary>
    public void Test()
    {
        TouchController.interactable = true;
        roomString = room;


        if (room.Equals("Muzicko"))
        {
            StartCoroutine(MetronomDelay2());
        }
        if (room.Equals("Hemija"))
        {
            if(name.Equals("61(Clone)"))
            {
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.GORIONIK);
            }
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.HEMIJA_POTION_BOILING);
        }
        if(room.Equals("Informatika"))
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.INFORMATIKA_MOUSE_CLICK);
        }
        if (room.Equals("Fizicko"))
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.GYM_ROPE);
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.GYM_RINGS);
            // Sets the exposed mixer parameter "reverb" to 0 in the gym and to -80 in every other
            // room, the bottom of the mixer's decibel range.
            SoundsController.soundsController.mixer.SetFloat("reverb", 0);
        }
        else
        {
            SoundsController.soundsController.mixer.SetFloat("reverb", -80);
        }
        // Slot 83 starts only if it is not already playing, so reinitialising a level does not
        // restart the loop.
        if (room.Equals("Basta")
            && name.Equals("22(Clone)"))
        {  if (SoundsController.soundsController.GameSounds[83].Clip.isPlaying == false)
            {
                SoundsController.soundsController.GameSounds[83].Clip.Play();
            }
        }

        if (room.Equals("Kantina")
            && name.Equals("91(Clone)"))
        {
            if (SoundsController.soundsController.GameSounds[83].Clip.isPlaying == false)
            {
                SoundsController.soundsController.GameSounds[83].Clip.Play();
            }
        }


        if (room.Equals("Podrum")
            && name.Equals("104(Clone)"))
        {
            if (SoundsController.soundsController.GameSounds[83].Clip.isPlaying == false)
            {
                SoundsController.soundsController.GameSounds[83].Clip.Play();
            }
        }

        if (room.Equals("Podrum")
            && name.Equals("107(Clone)"))
        {
            if (SoundsController.soundsController.GameSounds[160].Clip.isPlaying == false)
            {
                SoundsController.soundsController.GameSounds[160].Clip.Play();
            }
        }
        if (room.Equals("Podrum"))
        {
            if (SoundsController.soundsController.GameSounds[175].Clip.isPlaying == false)
            {
                SoundsController.soundsController.GameSounds[175].Clip.Play();
            }
        }
        if (room.Equals("Garaza"))
        {
            if (SoundsController.soundsController.GameSounds[175].Clip.isPlaying == false)
            {
                SoundsController.soundsController.GameSounds[175].Clip.Play();
            }
        }
        if (room.Equals("Kantina")
            && name.Equals("27(Clone)"))
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.FLIES_1);
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.FLIES_2);
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.FLIES_3);
        }

        // The help arrow is optional here; its countdown restarts only when one exists.
        if (ArrowToHelp.instance != null)
        {
            ArrowToHelp.instance.RestartTimeForHelp();
        }

        zeroPointsTime = 600;
        LevelController.hintUsed = false;
        askUsUsed = false;

        // Coins and the delayed start check run only while the level UI is shown. The coin label
        // is found by child position (child 5, then child 1), so reordering that hierarchy breaks
        // the lookup.
        if (LevelController.instance.LevelUI.activeInHierarchy)
        {
            PlayerPrefsController.instance.LoadCoins(LevelController.instance.LevelUI.transform.GetChild(5).transform.GetChild(1).gameObject.GetComponent<Text>());
            // CancelInvoke drops every pending Invoke on this component, including the "delay" and
            // "EnableZoom" calls, not only this one.
            CancelInvoke();
            // This and other Invoke calls use method names as strings, so renaming
            // CheckingLvlStarted, delay or EnableZoom breaks them silently.
            Invoke("CheckingLvlStarted", 1.5f);
        }

        // Zoom is allowed exactly when the level UI is visible.
        TouchController.zoomEnabled = LevelController.instance.LevelUI.activeInHierarchy ? true : false;

        doorOpened = false;
        levelCamera = GetComponentInChildren<Camera>();
        youWinScreen = LevelController.instance.youWinScreen;
        pointsScreen = LevelController.instance.pointsScreen;
        wellDoneScreen = LevelController.instance.wellDoneScreen;
        coins = 30;

        LevelController.instance.useHintBtn.interactable = true;
        LevelController.instance.useSkipBtn.interactable = true;

        // The level's position in the schedule, not its id, is what gets saved under "lastPlayed".
        int indexP = RasporedNivoa.instance.UzmiIndexPoID(LevelController.currentLevelID);
        PlayerPrefs.SetInt("lastPlayed", indexP);
        timePass = 0;
        doorAnimator = door.GetComponent<Animator>();
        // Example: points 1000 and maxTime 60 give 1000 / (600 - 60) ≈ 1.85 points per second.
        // maxTime must stay below 600 to get a positive, finite rate.
        pointsPerSecound = points / (zeroPointsTime - maxTime);
        TouchController.instance.enabled = true;
        AssetItemMouseController.counter = 0;
    }


   
    /// <summary>
    /// Does the same setup as Test, and also sets the room font, clears the star count, starts the
    /// timer and syncs the music loop.
    /// </summary>
    private void Start()
    {
        FontController.instance.SetFontForRoom();
        TouchController.interactable = true;
        roomString = room;
        YouWinHelper.brojZvezdica = 0;

        if (room.Equals("Muzicko"))
        {
            StartCoroutine(MetronomDelay2());
        }
        if (room.Equals("Podrum")
            && name.Equals("104(Clone)"))
        {
            if (SoundsController.soundsController.GameSounds[83].Clip.isPlaying == false)
            {
                SoundsController.soundsController.GameSounds[83].Clip.Play();
            }
        }
        if (room.Equals("Hemija"))
        {
            if (name.Equals("61(Clone)"))
            {
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.GORIONIK);
            }
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.HEMIJA_POTION_BOILING);
        }
        if (room.Equals("Informatika"))
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.INFORMATIKA_MOUSE_CLICK);
        }
        if (room.Equals("Fizicko"))
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.GYM_ROPE);
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.GYM_RINGS);
            SoundsController.soundsController.mixer.SetFloat("reverb", 0);
        }
        else
        {
            SoundsController.soundsController.mixer.SetFloat("reverb", -80);
        }
        if (room.Equals("Podrum"))
        {
            if (SoundsController.soundsController.GameSounds[175].Clip.isPlaying == false)
            {
                SoundsController.soundsController.GameSounds[175].Clip.Play();
            }
        }
        if (room.Equals("Garaza"))
        {
            if (SoundsController.soundsController.GameSounds[175].Clip.isPlaying == false)
            {
                SoundsController.soundsController.GameSounds[175].Clip.Play();
            }
        }
        if (room.Equals("Kantina")
            && name.Equals("91(Clone)"))
        {
            if (SoundsController.soundsController.GameSounds[83].Clip.isPlaying == false)
            {
                SoundsController.soundsController.GameSounds[83].Clip.Play();
            }
        }
        if (room.Equals("Basta")
            && name.Equals("22(Clone)"))
        {
            if (SoundsController.soundsController.GameSounds[83].Clip.isPlaying == false)
            {
                SoundsController.soundsController.GameSounds[83].Clip.Play();
            }
        }
        if (room.Equals("Kantina")
            && name.Equals("27(Clone)"))
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.FLIES_1);
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.FLIES_2);
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.FLIES_3);
        }

        if (ArrowToHelp.instance != null)
        {
            ArrowToHelp.instance.RestartTimeForHelp();
        }

        zeroPointsTime = 600;
        LevelController.hintUsed = false;
        askUsUsed = false;

        if (LevelController.instance.LevelUI.activeInHierarchy)
        {
            PlayerPrefsController.instance.LoadCoins(LevelController.instance.LevelUI.transform.GetChild(5).transform.GetChild(1).gameObject.GetComponent<Text>());
            CancelInvoke();
            Invoke("CheckingLvlStarted", 1.5f);
        }

        TouchController.zoomEnabled = LevelController.instance.LevelUI.activeInHierarchy ? true : false;

        doorOpened = false;
        levelCamera = GetComponentInChildren<Camera>();
        youWinScreen = LevelController.instance.youWinScreen;
        pointsScreen = LevelController.instance.pointsScreen;
        wellDoneScreen = LevelController.instance.wellDoneScreen;
        coins = 30;

        LevelController.instance.useHintBtn.interactable = true;
        LevelController.instance.useSkipBtn.interactable = true;

        int indexP = RasporedNivoa.instance.UzmiIndexPoID(LevelController.currentLevelID);
        PlayerPrefs.SetInt("lastPlayed", indexP);
        timePass = 0;
        doorAnimator = door.GetComponent<Animator>();
        pointsPerSecound = points / (zeroPointsTime - maxTime);
        TouchController.instance.enabled = true;
        AssetItemMouseController.counter = 0;
        // Passing true clears finished, which lets Update start counting from timePass = 0.
        StartTimer(true);

        // Copies the first room's loop clip from the second music controller into the first before
        // the background music check.
        MusicController._instance.room[0].musicLoop.clip = MusicController._instanceTwo.room[0].musicLoop.clip;
        LevelController.instance.CheckBackgroundMusic();
    }



    /// <summary>
    /// Waits in scaled time, unlike MetronomDelay2, so a paused timeScale holds the sound back.
    /// </summary>
    IEnumerator delay(float delay, SoundsController.SOUND_IDS sound)
    {
        yield return new WaitForSeconds(delay);
        SoundsController.soundsController.PlaySound(sound);
    }

    /// <summary>
    /// Drops any pending Invoke calls and schedules the started-check again 1.5 s later.
    /// </summary>
    public void CheckLvlStarted()
    {
        CancelInvoke();
        Invoke("CheckingLvlStarted", 1.5f);
    }

    bool lvlStarted;
    /// <summary>
    /// Runs once per level: it sets lvlStarted and clears the static restarted flag, but only if
    /// the level UI is visible when the timer fires.
    /// </summary>
    void CheckingLvlStarted()
    {
        if (lvlStarted == false && LevelController.instance.LevelUI.activeInHierarchy)
        {
            lvlStarted = true;
            restarted = false;
        }
    }

    /// <summary>
    /// Fade time in seconds that CheckMusic passes to PlayMusicFadeOut.
    /// </summary>
    float soundDelay = 2;

    /// <summary>
    /// Seconds counted by Update while the level is unfinished and its UI is visible; reset to 0 in
    /// Start and Test.
    /// </summary>
    public float timePass;
    public static bool restarted;
    private bool anim;
    private Animator doorAnimator;
    private List<Collider> colliders;
    private GameObject winScreen;
    /// <summary>
    /// Static and set to the first Camera among this level's children, so each newly started level
    /// replaces it.
    /// </summary>
    public static Camera levelCamera;
    private float pointsPerSecound;
    public static bool askUsUsed;

    private void Update()
    {
        if (!finished && LevelController.instance.LevelUI.activeInHierarchy)
        {
            timePass += Time.deltaTime;
            if (timePass > maxTime)
            {
                // With the 1.85 per second example, 1000 points drain for about 513 s before
                // dropping below 51. TimerFinish then sets them to exactly 50 and stops the count.
                if (points < 51)
                {
                    points = TimerFinish();
                }
                else
                {
                    points -= pointsPerSecound * Time.deltaTime;
                }
            }
        }

        // Runs every frame: the skip button is disabled while the door is open and enabled
        // otherwise, whenever a HintWithAssets instance exists.
        if(doorOpened)
        {
            if (HintWithAssets.instance != null)
                HintWithAssets.instance.SetSkipBtnInteractive(false);
        }
        else
        {
            if (HintWithAssets.instance != null)
                HintWithAssets.instance.SetSkipBtnInteractive(true);
        }
    }

    float TimerFinish()
    {
        finished = true;
        return 50;
    }

    /// <summary>
    /// Passing false sets finished and pauses Update's counting. ArrowToHelp.instance is used
    /// without a null check here, so it must exist before this call.
    /// </summary>
    public void StartTimer(bool b)
    {
        startTimer = b;
        finished = !b;
        ArrowToHelp.instance.StartCountingTimeForHelp(b, tezina);
    }
    /// <summary>
    /// Changes the same flags as StartTimer, but tells the help arrow to continue its count instead
    /// of restarting it.
    /// </summary>
    public void ContinueTimer(bool b)
    {
        startTimer = b;
        finished = !b;
        ArrowToHelp.instance.ContinueCounting(b, tezina);
    }
    public void AddCoins(int index)
    {
        PlayerPrefsController.instance.CoinsPlus(index);
    }

    public void TutorialEnd()
    {
        LevelController.instance.TutorialEnd();
    }

    public void End()
    {
       LevelController.instance.CheckLastLevel();
    }

    /// <summary>
    /// Guarded by the static doorOpened flag, so a second call before the next level resets it does
    /// nothing.
    /// </summary>
    public void FinishLevel()
    {
        if(doorOpened)
        {
            return;
        }
        doorOpened = true;
        finished = true;
        // Example: with coins at 30, the video reward offers 60.
        YouWinScreenVideoReward.coinsWon = coins * 2;
        onFinishLevel.Invoke();
        // A pointer at the end re-enables the hint button, while playHint disables it. The
        // playHint checks run later, so they win when both are set.
        if(GetComponent<HintWithAssets>() != null && GetComponent<HintWithAssets>().pointerAtEnd)
            HintWithAssets.useHintBtn.interactable = true;
        if (GetComponent<HintWihtAssetLIST>() != null && GetComponent<HintWihtAssetLIST>().pointerAtEnd)
            HintWihtAssetLIST.useHintBtn.interactable = true;
        if (GetComponent<HintWithAssets>() != null && GetComponent<HintWithAssets>().playHint)
        {
            HintWithAssets.useHintBtn.interactable = false;
        }
        if (GetComponent<HintWihtAssetLIST>() != null && GetComponent<HintWihtAssetLIST>().playHint)
        {
            HintWihtAssetLIST.useHintBtn.interactable = false;
        }
        TouchController.instance.ZoomOutAndDisableZoom();
        TouchController.instance.ZoomOutAndDisableZoom(0.75f);

        if (HintWithAssets.instance != null)
            HintWithAssets.instance.SetDoneExceptLast();

        StartCoroutine(FinishLevelSynchorization());

        // Only ids 124 and below get a local percentage.
        if (id <= 124)
            CalculateLocalPercentage();
    }

    /// <summary>
    /// Runs in order: ad check, a wait of enebleToNextLvlAfter, the door animation and music fade,
    /// a door sound, then the next-level button after 0.3 s and the ending melody 0.4 s after that.
    /// </summary>
    IEnumerator FinishLevelSynchorization()
    {
        YouWinHelper.instance.CheckAd();
        yield return new WaitForSeconds(enebleToNextLvlAfter);
        doorAnimator.Play("openDoor");
        CheckMusic();
        // The integer Random.Range excludes its upper bound, so rand is 0 or 1, and each door
        // sound has an even chance outside the gym.
        int rand = Random.Range(0, 2);
        if (room.Equals("Fizicko"))
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.DOOR_OPEN_FIZICKO);
        }
        else if (rand == 1)
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.DOOR_OPENED_1);
        }
        else
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.DOOR_OPENED_2);

        }
        yield return new WaitForSeconds(0.3f);
        toNextLvl.SetActive(true);
        yield return new WaitForSeconds(0.4f);
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.MELODY_ENDING);

     }

    /// <summary>
    /// Chooses a screen based on whether the saved points for this level's index are negative. Only
    /// in that case are points shown and saved.
    /// </summary>
    public void ToYouWinScreen()
    {
        int p = RasporedNivoa.instance.UzmiIndexPoID(id);
        // Sends analytics events for finishing index p and starting index p + 1.
        EventPush.PushEvent("Success_Lv" + p);
        EventPush.PushEvent("Start_Lv" + (p +1));
        if (PlayerPrefsX.GetIntArray("points")[p] < 0)
        {
            if (id < 4)
            {
                points = 1000;
            }

            // The cast truncates: 734.8 points is shown as "734".
            LevelController.pointsWon = ((int)points).ToString();
            LevelController.instance.SetText();
            wellDoneScreen.SetActive(false);
            pointsScreen.SetActive(true);
        
            if (PlayerPrefsController.instance != null)
            {
                p = RasporedNivoa.instance.UzmiIndexPoID(id);
                // Looks up the index and stored points again right before saving, so progress is
                // written only while the slot still holds a negative value.
                if(PlayerPrefsX.GetIntArray("points")[p] < 0)
                { 
                    PlayerPrefsController.instance.UpdatePointsAndProgress(id, points, coins);
                }
            }
        }
        else
        {
            wellDoneScreen.SetActive(true);
            pointsScreen.SetActive(false);
        }
        TouchController.instance.enabled = false;
        youWinScreen.SetActive(true);
        LevelController.instance.SetPosition();

        if(HintWithAssets.instance != null)
            HintWithAssets.instance.SetStepDone(HintWithAssets.instance.steps.Length - 1);

        // Starts polling every 0.02 s for an object tagged "pointerKlik". delay hides the first
        // one it finds and keeps retrying until one appears.
        Invoke("delay", 0.02f);
    }
    void delay()
    {
        if(GameObject.FindGameObjectWithTag("pointerKlik") != null)
        {
            GameObject.FindGameObjectWithTag("pointerKlik").SetActive(false);
        }
        else
        {
            Invoke("delay", 0.02f);
        }
    }
    public void GoToNextLvl()
    {
        LevelController.instance.LevelUI.GetComponent<OnStart>().onEnable.Invoke();
        Camera.main.GetComponent<LevelController>().nextLevel();
    }
    /// <summary>
    /// Records only colliders that are currently enabled, so colliders that were already off stay
    /// off afterwards. Destroyed colliders are skipped when re-enabling.
    /// </summary>
    public IEnumerator DisableTouchFor(float secounds)
    {
        colliders = new List<Collider>();

        foreach (Collider c in transform.GetComponentsInChildren<Collider>())
        {
            if (c.enabled == true)
            {
                colliders.Add(c);
                c.enabled = false;
            }
        }
        yield return new WaitForSeconds(secounds);
        foreach (Collider c in colliders)
        {
            if (c != null)
            {
                c.enabled = true;
            }
        }
    }
    /// <summary>
    /// Replaces the stored list each time, so two calls in a row make EnableTouch restore only the
    /// colliders still enabled at the second call.
    /// </summary>
    public void DisableTouch()
    {
        colliders = new List<Collider>();

        foreach (Collider c in transform.GetComponentsInChildren<Collider>())
        {
            if (c.enabled == true)
            {
                colliders.Add(c);
                c.enabled = false;
            }
        }

    }
    /// <summary>
    /// Needs a prior DisableTouch or DisableTouchFor, because colliders is null until one of them
    /// fills it.
    /// </summary>
    public void EnableTouch()
    {

        foreach (Collider c in colliders)
        {
            if (c != null)
            {
                c.enabled = true;
            }
        }

    }

    /// <summary>
    /// The index counts persistent listeners in inspector order; RuntimeOnly lets that listener
    /// fire in play mode.
    /// </summary>
    public void ActivateListenerOnFinish(int index)
    {
        onFinishLevel.SetPersistentListenerState(index, UnityEventCallState.RuntimeOnly);
    }
    public void DeactivateListenerOnFinish(int index)
    {
        onFinishLevel.SetPersistentListenerState(index, UnityEventCallState.Off);
    }

    public void SetZoom(bool b)
    {
        TouchController.instance.SetZoomEnabled(b);
    }

    public void SetZoomTrueDelay(float delay)
    {
        Invoke("EnableZoom", delay);
    }

    void EnableZoom()
    {
        TouchController.instance.SetZoomEnabled(true);
    }

    /// <summary>
    /// Each listed room fades to the Universal music over soundDelay seconds (2 by default). An
    /// unlisted room leaves the music playing unchanged.
    /// </summary>
    void CheckMusic()
    {
        switch (room)
        {
            case "Matematika":
                MusicController._instance.PlayMusicFadeOut(MusicController.Room.Universal, soundDelay);
                break;

            case "Geografija":
                MusicController._instance.PlayMusicFadeOut(MusicController.Room.Universal, soundDelay);
                break;

            case "Informatika":
                MusicController._instance.PlayMusicFadeOut(MusicController.Room.Universal, soundDelay);
                break;

            case "Hemija":
                MusicController._instance.PlayMusicFadeOut(MusicController.Room.Universal, soundDelay);
                break;

            case "Likovno":
                MusicController._instance.PlayMusicFadeOut(MusicController.Room.Universal, soundDelay);
                break;

            case "Fizicko":
                MusicController._instance.PlayMusicFadeOut(MusicController.Room.Universal, soundDelay);
                break;

            case "Basta":
                MusicController._instance.PlayMusicFadeOut(MusicController.Room.Universal, soundDelay);
                break;

            case "Biologija":
                MusicController._instance.PlayMusicFadeOut(MusicController.Room.Universal, soundDelay);
                break;

            case "Istorija":
                MusicController._instance.PlayMusicFadeOut(MusicController.Room.Universal, soundDelay);
                break;

            case "Muzicko":
                MusicController._instance.PlayMusicFadeOut(MusicController.Room.Universal, soundDelay);
                break;

            case "Kantina":
                MusicController._instance.PlayMusicFadeOut(MusicController.Room.Universal, soundDelay);
                break;

            case "Podrum":
                MusicController._instance.PlayMusicFadeOut(MusicController.Room.Universal, soundDelay);
                break;
            case "Biblioteka":
                MusicController._instance.PlayMusicFadeOut(MusicController.Room.Universal, soundDelay);
                break;
            case "Ambulanta":
                MusicController._instance.PlayMusicFadeOut(MusicController.Room.Universal, soundDelay);
                break;
            case "BotanickaBasta":
                MusicController._instance.PlayMusicFadeOut(MusicController.Room.Universal, soundDelay);
                break;
            case "Garaza":
                MusicController._instance.PlayMusicFadeOut(MusicController.Room.Universal, soundDelay);
                break;
        }
    }

    public void StopAllSoundsIgnore()
    {
        SoundsController.soundsController.StopAllSoundsIgnore();
    }

    /// <summary>
    /// Adds up the band values from the database for level_(id + 1), credits full bands below the
    /// points plus half of the band that contains them, and converts this into a clamped percentage
    /// stored in LevelController.percentText.
    /// </summary>
    public void CalculateLocalPercentage()
    {
        Debug.Log("CalculateLocalPercentage");
        float totalP = 75;
        int earnedP = 0;
        string level = "" + "level_" + (id + 1);
        Debug.Log((id + 1).ToString());
        // The maximum is the sum of all seven bands from 0 up to 1000.
        int maxLevelPoints = Database.instance.GetDatabase(level, "400-0") +
                            Database.instance.GetDatabase(level, "500-400") +
                            Database.instance.GetDatabase(level, "600-500") +
                            Database.instance.GetDatabase(level, "700-600") +
                            Database.instance.GetDatabase(level, "800-700") +
                            Database.instance.GetDatabase(level, "900-800") +
                            Database.instance.GetDatabase(level, "1000-900");
        // Ids below 4 return here after the database reads, leaving percentText unchanged.
        if (id < 4)
        {
            Debug.Log("No need for percentage");
            return;
        }
        // Bands are inclusive at their top: exactly 400 points counts as half of the first band,
        // not all of it.
        if (points <= 400)
        {
            earnedP = Database.instance.GetDatabase(level, "400-0") / 2;
        }
        else if (points <= 500)
        {
            earnedP = Database.instance.GetDatabase(level, "400-0");
            earnedP += Database.instance.GetDatabase(level, "500-400") / 2;
        }
        else if (points <= 600)
        {
            earnedP = Database.instance.GetDatabase(level, "400-0");
            earnedP += Database.instance.GetDatabase(level, "500-400");
            earnedP += Database.instance.GetDatabase(level, "600-500") / 2;
        }
        else if (points <= 700)
        {
            earnedP = Database.instance.GetDatabase(level, "400-0");
            earnedP += Database.instance.GetDatabase(level, "500-400");
            earnedP += Database.instance.GetDatabase(level, "600-500");
            earnedP += Database.instance.GetDatabase(level, "700-600") / 2;
        }
        else if (points <= 800)
        {
            earnedP = Database.instance.GetDatabase(level, "400-0");
            earnedP += Database.instance.GetDatabase(level, "500-400");
            earnedP += Database.instance.GetDatabase(level, "600-500");
            earnedP += Database.instance.GetDatabase(level, "700-600");
            earnedP += Database.instance.GetDatabase(level, "800-700") / 2;
        }
        else if (points <= 900)
        {
            earnedP = Database.instance.GetDatabase(level, "400-0");
            earnedP += Database.instance.GetDatabase(level, "500-400");
            earnedP += Database.instance.GetDatabase(level, "600-500");
            earnedP += Database.instance.GetDatabase(level, "700-600");
            earnedP += Database.instance.GetDatabase(level, "800-700");
            earnedP += Database.instance.GetDatabase(level, "900-800") / 2;
        }
        else
        {
            earnedP = Database.instance.GetDatabase(level, "400-0");
            earnedP += Database.instance.GetDatabase(level, "500-400");
            earnedP += Database.instance.GetDatabase(level, "600-500");
            earnedP += Database.instance.GetDatabase(level, "700-600");
            earnedP += Database.instance.GetDatabase(level, "800-700");
            earnedP += Database.instance.GetDatabase(level, "900-800");
            earnedP += Database.instance.GetDatabase(level, "1000-900") / 2;
        }
        // Example with every band at 10 (max 70): 650 points earn 35, which is 50%, giving 50 and
        // kept. 550 points earn 25, which is 36%, giving 64, above 50 and stored as -1. 1000
        // points earn 65, which is 93%, giving 7.
        totalP = Mathf.Round(earnedP * 100f / maxLevelPoints);
        totalP = 100 - totalP;
        if (totalP > 50)
        {
            totalP = -1;
        }
        else if (totalP < 5)
        {
            totalP = 5;
        }
        Debug.Log(">>>>>>>>>level_" + (id + 1) + " percent: " + totalP);
        // Stored as text for LevelController, so -1 arrives as the string "-1".
        LevelController.percentText = totalP.ToString();
    }
}

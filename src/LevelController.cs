/*
 * Runs one playable level at a time. It loads level prefabs from Resources by numeric name,
 * parents them under parentForlRooms, destroys the previous instance and restarts that level's
 * timer. RasporedNivoa converts between level IDs and play-order positions, and the static
 * currentLevelID is shared with other scripts. Most transitions swap levels at once.
 * DestroyCurrentNextDeactiveLvl and InstantiateNextLvl instead split a transition in two: the
 * first preloads nextLvlInstance and the second promotes it. Hint, skip and win-screen methods
 * switch persistent UnityEvent listeners and PlayerPrefs counters, and most transitions end by
 * checking the background music.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts can reach this controller only after it has awoken; if
    /// several exist, the last Awake wins.
    /// </summary>
    public static LevelController instance;
    public float musicFadeOutDelay = 1;
    /// <summary>
    /// Passed as the third argument of every PlayMusicForCurrentRoom call in both music checks,
    /// except the Informatika case of CheckBackgroundMusicNoDelay, which passes 0.
    /// </summary>
    public float musicFadeInDelay;
    /// <summary>
    /// Every level instance created here is reparented under this transform.
    /// </summary>
    public Transform parentForlRooms;
    public Button useHintBtn = null;
    public Button useSkipBtn = null;
    public Button YouWinButton = null;

    /// <summary>
    /// Filled by SetText. SetPosition moves three children of this field's parent by child index,
    /// so the child order of that parent is part of the layout.
    /// </summary>
    public Text percentTextField = null;

    /// <summary>
    /// Must carry an OnStart component, because its onDisable persistent listeners are switched on
    /// and off by CheckLastLevel, CheckLastLevelReturn, TutorialReturn and TutorialEnd.
    /// </summary>
    public GameObject youWinScreen = null;
    public GameObject winPoints = null;
    public GameObject pointsScreen = null;
    public GameObject wellDoneScreen = null;

    public GameObject LevelUI = null;
    public GameObject LevelUIDialogs = null;
    public GameObject MainCanvas = null;
    /// <summary>
    /// Rewritten every frame by Update from currentLevelID.
    /// </summary>
    public GameObject levelText;

    /// <summary>
    /// Its Button onClick listeners are addressed by slot (0, 1 and 3), so their order in the
    /// inspector is part of the contract with the win-screen methods.
    /// </summary>
    public GameObject continueWinScreenBtn;

    public Camera TouchCamera;

    /// <summary>
    /// Static and shared with other scripts. Update shows it plus one, and RasporedNivoa maps it to
    /// a play-order position.
    /// </summary>
    public static int currentLevelID;
    /// <summary>
    /// The live level. StartTimer, CheckBackgroundMusic and most other methods dereference it
    /// without a null check, so a level must be loaded before they run.
    /// </summary>
    GameObject currentLvlInstance;
    /// <summary>
    /// Filled by Instantianting, promoted to currentLvlInstance by Destroing, then cleared.
    /// </summary>
    GameObject nextLvlInstance;
    string current;
    public GameObject SelectStatePrefab;
    /// <summary>
    /// Set true by UseHint after a charged hint; nothing here resets it.
    /// </summary>
    public static bool hintUsed;
    /// <summary>
    /// Substituted into the percentText1 template by SetText. The value "-1" hides the field and
    /// makes SetPosition choose the default layout; percentText3 is the prefix shown before the
    /// level number.
    /// </summary>
    public static string percentText;
    public static string percentText1;
    public static string percentText3;
    public static string pointsWon;



    /// <summary>
    /// Builds the label from percentText3, the one-based play-order position of currentLevelID, and
    /// percentText1 with its placeholders replaced by percentText. Example: position index 4 gives
    /// "… 5: …" in the default branch and "… :5 …" in the Arabic branch, where the colon comes
    /// before the number.
    /// </summary>
    public void SetText()
    {
        int index = RasporedNivoa.instance.UzmiIndexPoID(currentLevelID);
        // i18n
        if (PlayerPrefs.GetString("language").Equals("arabic"))
        {
            // An empty value or one made of only one or two spaces is replaced with "37", and the
            // replacement is written back into the static field. A null value is left as it is.
            percentText = (percentText == "" || percentText == string.Empty || percentText == " " || percentText == "  ") ? "37" : percentText;
            percentTextField.text = percentText3 + " :" + (index + 1) + " " + LanguageControllerNew.ReplaceConstChars(percentText1, percentText);
        }
        else
        {
            percentText = (percentText == "" || percentText == string.Empty || percentText == " " || percentText == "  ") ? "37" : percentText;
            percentTextField.text = percentText3 + " " + (index + 1) + ": " + LanguageControllerNew.ReplaceConstChars(percentText1, percentText);
        }

        // Hidden only for the exact string "-1"; blank values were already replaced above, so they
        // still show.
        percentTextField.enabled = (percentText != "-1");
    }

    /// <summary>
    /// Uses the progress layout only when percentText is non-null, not "-1", and currentLevelID is
    /// above 3. Example: ID 4 with "50" takes the progress layout; ID 3 always takes the default
    /// layout.
    /// </summary>
    public void SetPosition()
    {
        if (percentText != null && percentText != "-1" && currentLevelID > 3)
        {
            Debug.Log("SetProgressPosition");
            SetProgressPosition();
        }
        else
        {
            Debug.Log("SetDefaultPosition");
            SetDefaultPosition();
        }
    }

    /// <summary>
    /// Copies world positions from siblings 14, 15 and 16 onto siblings 0, 1 and 2 of the text
    /// field's parent. Unity throws if that parent has fewer than 17 children.
    /// </summary>
    private void SetProgressPosition()
    {
        percentTextField.transform.parent.GetChild(0).transform.position = percentTextField.transform.parent.GetChild(14).transform.position;
        percentTextField.transform.parent.GetChild(1).transform.position = percentTextField.transform.parent.GetChild(15).transform.position;
        percentTextField.transform.parent.GetChild(2).transform.position = percentTextField.transform.parent.GetChild(16).transform.position;

    }
    /// <summary>
    /// Restores the layout used when no progress text shows; it moves the same three children that
    /// SetProgressPosition moves.
    /// </summary>
    private void SetDefaultPosition()
    {
        // Unlike SetProgressPosition, this copies local positions, from children 11-13 onto children 0-2.
        percentTextField.transform.parent.GetChild(0).transform.localPosition = percentTextField.transform.parent.GetChild(11).transform.localPosition;
        percentTextField.transform.parent.GetChild(1).transform.localPosition = percentTextField.transform.parent.GetChild(12).transform.localPosition;
        percentTextField.transform.parent.GetChild(2).transform.localPosition = percentTextField.transform.parent.GetChild(13).transform.localPosition;

    }

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Replaces any current level with the one selected by id. currentLevelID is converted through
    /// UzmiIDPoIndexu only when transformGivenID was set beforehand. The flag is cleared right
    /// after, so it affects a single call. Inside this method, the prefab is always loaded by the
    /// name UzmiIDPoIndexu(id), whatever the flag says.
    /// </summary>
    public void ToLevel(int id)
    {
        if (currentLvlInstance != null)
        {
            Destroy(currentLvlInstance);
        }

        currentLevelID = (transformGivenID) ? RasporedNivoa.instance.UzmiIDPoIndexu(id) : id;
        // The analytics event uses the value after conversion, for example "Start_Lv7" for ID 7.
        EventPush.PushEvent("Start_Lv" + currentLevelID);
        transformGivenID = false;

        int index = RasporedNivoa.instance.UzmiIDPoIndexu(id);
        // Resources.Load returns null when no prefab has that name, and Instantiate then throws,
        // so every level position needs a matching prefab.
        currentLvlInstance = Instantiate(Resources.Load("" + index, typeof(GameObject))) as GameObject;
        // Setting transform.parent keeps the instance's world position.
        currentLvlInstance.transform.parent = parentForlRooms;
        currentLvlInstance.SetActive(true);
        // Sound is stopped and music rechecked only after the new instance exists, because
        // CheckBackgroundMusic reads the room name from its Level component.
        SoundsController.soundsController.StopAllSoundsIgnore();
        CheckBackgroundMusic();
        StartTimer(true);
    }

    /// <summary>
    /// Puts the win screen into last-level mode. Every persistent onDisable listener of
    /// youWinScreen's OnStart is turned off, continue-button slot 0 is turned off and slot 3 is
    /// turned on. CheckLastLevelReturn reverses exactly these changes.
    /// </summary>
    public void CheckLastLevel()
    {
        for (int i = 0; i < youWinScreen.GetComponent<OnStart>().onDisable.GetPersistentEventCount(); i++)
        {
            youWinScreen.GetComponent<OnStart>().onDisable.SetPersistentListenerState(i, UnityEventCallState.Off);
        }

        continueWinScreenBtn.GetComponent<Button>().onClick.SetPersistentListenerState(0, UnityEventCallState.Off);
        continueWinScreenBtn.GetComponent<Button>().onClick.SetPersistentListenerState(3, UnityEventCallState.RuntimeOnly);
    }

    /// <summary>
    /// Inverse of CheckLastLevel. RuntimeOnly lets a listener fire only in play mode.
    /// </summary>
    public void CheckLastLevelReturn()
    {
        for (int i = 0; i < youWinScreen.GetComponent<OnStart>().onDisable.GetPersistentEventCount(); i++)
        {
            youWinScreen.GetComponent<OnStart>().onDisable.SetPersistentListenerState(i, UnityEventCallState.RuntimeOnly);
        }

        continueWinScreenBtn.GetComponent<Button>().onClick.SetPersistentListenerState(0, UnityEventCallState.RuntimeOnly);
        continueWinScreenBtn.GetComponent<Button>().onClick.SetPersistentListenerState(3, UnityEventCallState.Off);
    }

    /// <summary>
    /// Undoes TutorialEnd. The onDisable listeners and continue slot 0 are turned back on and slot
    /// 1 is turned off.
    /// </summary>
    public void TutorialReturn()
    {
        for (int i = 0; i < youWinScreen.GetComponent<OnStart>().onDisable.GetPersistentEventCount(); i++)
        {
            youWinScreen.GetComponent<OnStart>().onDisable.SetPersistentListenerState(i, UnityEventCallState.RuntimeOnly);
        }

        continueWinScreenBtn.GetComponent<Button>().onClick.SetPersistentListenerState(0, UnityEventCallState.RuntimeOnly);
        continueWinScreenBtn.GetComponent<Button>().onClick.SetPersistentListenerState(1, UnityEventCallState.Off);
    }

    /// <summary>
    /// Does its work once per PlayerPrefs store. A missing tutorialDone key reads as 0, so the
    /// first call sets it to 1 and switches continue from slot 0 to slot 1; later calls change
    /// nothing.
    /// </summary>
    public void TutorialEnd()
    {
        if (PlayerPrefs.GetInt("tutorialDone") == 0)
        {
            PlayerPrefs.SetInt("tutorialDone", 1);
            for (int i = 0; i < youWinScreen.GetComponent<OnStart>().onDisable.GetPersistentEventCount(); i++)
            {
                youWinScreen.GetComponent<OnStart>().onDisable.SetPersistentListenerState(i, UnityEventCallState.Off);
            }

            continueWinScreenBtn.GetComponent<Button>().onClick.SetPersistentListenerState(0, UnityEventCallState.Off);
            continueWinScreenBtn.GetComponent<Button>().onClick.SetPersistentListenerState(1, UnityEventCallState.RuntimeOnly);
        }
    }

    /// <summary>
    /// Enables or disables the whole OnStart component on the win screen, not single listeners.
    /// </summary>
    public void YouwinScreenOnStart(bool b)
    {
        youWinScreen.GetComponent<OnStart>().enabled = b;
    }

    /// <summary>
    /// Shows currentLevelID plus one, so ID 0 reads "Level : 1". This is the raw ID, while SetText
    /// shows the play-order position, so the two numbers differ whenever the order is not the
    /// identity.
    /// </summary>
    void Update()
    {
        int cl = currentLevelID + 1;
        levelText.GetComponent<Text>().text = "Level : " + cl;
    }
    /// <summary>
    /// Fires LevelUI's onEnable event by hand, moves currentLevelID to the next ID via UzmiSledeci,
    /// then loads the prefab named by that ID. Unlike DirectToNextLevel it writes no points and
    /// does not recheck music.
    /// </summary>
    public void nextLevel()
    {
        LevelUI.GetComponent<OnStart>().onEnable.Invoke();

        currentLevelID = RasporedNivoa.instance.UzmiSledeci(currentLevelID);

        // Destroy is deferred to the end of the frame, so the old and new instances coexist for
        // the rest of this frame.
        Destroy(currentLvlInstance);

        int index = RasporedNivoa.instance.UzmiIndexPoID(currentLevelID);

        if (index > RasporedNivoa.instance.ukupnoNivoa)
        {
            index = 0;
        }

        currentLvlInstance = Instantiate(Resources.Load("" + currentLevelID, typeof(GameObject))) as GameObject;
        currentLvlInstance.transform.parent = parentForlRooms;
        currentLvlInstance.SetActive(true);
        StartTimer(true);
    }

    /// <summary>
    /// Forwards to the Level component of the current instance. When b is false it also calls
    /// Pressed on HintWithAssets.instance.bc, if both exist.
    /// </summary>
    public void StartTimer(bool b)
    {
        currentLvlInstance.GetComponent<Level>().StartTimer(b);
        if (!b)
        {
            if (HintWithAssets.instance != null)
            {
                if (HintWithAssets.instance.bc != null)
                {
                    HintWithAssets.instance.bc.Pressed();
                }
            }
        }
    }

    /// <summary>
    /// Same shape as StartTimer, but calls Level.ContinueTimer.
    /// </summary>
    public void ContinueTimer(bool b)
    {
        currentLvlInstance.GetComponent<Level>().ContinueTimer(b);
        if (!b)
        {
            if (HintWithAssets.instance != null)
            {
                if (HintWithAssets.instance.bc != null)
                {
                    HintWithAssets.instance.bc.Pressed();
                }
            }
        }
    }

    /// <summary>
    /// Used by the skip path. If the current level's points entry is negative, it first records -2
    /// for that level. The entry's position is turned back into an ID for UpdatePointsAndProgress:
    /// for example, ID 12 at position 5 with pointsArray[5] = -1 gives UpdatePointsAndProgress(12,
    /// -2, 0). It then advances and loads the next level.
    /// </summary>
    public void DirectToNextLevel()
    {
        int index = RasporedNivoa.instance.UzmiIndexPoID(currentLevelID);

        if (PlayerPrefsController.instance.pointsArray[index] < 0)
        {
            int tmpIndex = RasporedNivoa.instance.UzmiIDPoIndexu(index);
            PlayerPrefsController.instance.UpdatePointsAndProgress(tmpIndex, -2, 0);
        }

        currentLevelID = RasporedNivoa.instance.UzmiSledeci(currentLevelID);

        index = RasporedNivoa.instance.UzmiIndexPoID(currentLevelID);
        Destroy(currentLvlInstance);

        if (index > RasporedNivoa.instance.ukupnoNivoa - 1)
        {
            index = 0;
        }
         currentLvlInstance = Instantiate(Resources.Load("" + currentLevelID, typeof(GameObject))) as GameObject;
       
        currentLvlInstance.transform.parent = parentForlRooms;
        currentLvlInstance.SetActive(true);
      
        StartTimer(true);
    }

    /// <summary>
    /// Steps back through GetPreviousOne. It does no wrap-around handling or music check of its
    /// own.
    /// </summary>
    public void PreviousLevel()
    {
        currentLevelID = RasporedNivoa.instance.GetPreviousOne(currentLevelID);

        Destroy(currentLvlInstance);

        currentLvlInstance = Instantiate(Resources.Load("" + currentLevelID, typeof(GameObject))) as GameObject;
        currentLvlInstance.transform.parent = parentForlRooms;
        currentLvlInstance.SetActive(true);
        StartTimer(true);
    }

    /// <summary>
    /// First half of the two-step transition. It advances currentLevelID, wrapping to the ID at
    /// position 0, shows an interstitial for IDs above 5, and preloads the next prefab. The current
    /// instance is not destroyed here; InstantiateNextLvl does that.
    /// </summary>
    public void DestroyCurrentNextDeactiveLvl()
    {
        int index = RasporedNivoa.instance.UzmiIndexPoID(currentLevelID);

        currentLevelID = RasporedNivoa.instance.UzmiSledeci(currentLevelID);
        // Wraps only when the next position is strictly greater than ukupnoNivoa. Example: with
        // ukupnoNivoa 50, position 51 wraps and position 50 does not.
        if (RasporedNivoa.instance.UzmiIndexPoID(currentLevelID) > RasporedNivoa.instance.ukupnoNivoa)
        {
            currentLevelID = RasporedNivoa.instance.UzmiIDPoIndexu(0);
        }

        if (currentLevelID > 5)

        {
            ValvalioHub.ShowInterstitial("YOUR_INTERSTITIAL_PLACEMENT_ID", (System.Action)null);
        }
        
        // StartCoroutine runs Instantianting up to its first yield right away, so nextLvlInstance
        // already exists on return. StartTimer below still targets currentLvlInstance, the level
        // that is still shown.
        StartCoroutine(Instantianting());
        StartTimer(true);
    }

    /// <summary>
    /// Instantiate returns synchronously, so the loop waits only while the reference is null. After
    /// it, a "NEXT_LEVEL" interstitial is requested, which means an ID above 5 can trigger two
    /// interstitial calls in one transition. The tutorial branch matches the one in delay.
    /// </summary>
    IEnumerator Instantianting()
    {
        nextLvlInstance = Instantiate(Resources.Load("" + currentLevelID, typeof(GameObject))) as GameObject;

        while (nextLvlInstance == null)
        {
            yield return null;
        }
        Debug.Log("____ Instantianting ShowInterstitial");
        CommunicationController.communicationController.ShowInterstitial("NEXT_LEVEL");
        nextLvlInstance.transform.parent = parentForlRooms;

        // Unity names clones "<prefab>(Clone)", so these name checks pick levels by prefab name.
        // In tutorial mode, when the points entry at the Level id is -1, prefabs 2 and 63 run
        // doAtTheStart and the others play a hint. Otherwise doAtTheStart runs for any hint object
        // not named "2(Clone)".
        if (HintWithAssets.instance != null && HintWithAssets.instance.tutorial && PlayerPrefsX.GetIntArray("points")[HintWithAssets.instance.gameObject.GetComponent<Level>().id] == -1)
        {
            if (HintWithAssets.instance.gameObject.name == "2(Clone)" || HintWithAssets.instance.gameObject.name == "63(Clone)")
            {
                HintWithAssets.instance.doAtTheStart.Invoke();
            }
            else
            {
                HintWithAssets.instance.PlayHint();
            }

        }
        else if (HintWithAssets.instance == null || HintWithAssets.instance.gameObject.name != "2(Clone)")
        {
            if (HintWithAssets.instance != null)
            {
                HintWithAssets.instance.doAtTheStart.Invoke();
            }
        }
    }

    public void CheckLvlStarted()
    {
        currentLvlInstance.GetComponent<Level>().CheckLvlStarted();
    }
    /// <summary>
    /// One-shot flag read and cleared by ToLevel.
    /// </summary>
    public static bool transformGivenID;
    /// <summary>
    /// Second half of the two-step transition. It must follow DestroyCurrentNextDeactiveLvl,
    /// because Destroing activates nextLvlInstance without checking it.
    /// </summary>
    public void InstantiateNextLvl()
    {
        StartCoroutine(Destroing());
    }

    /// <summary>
    /// SetActive(false) takes effect at once, so the loop normally passes without yielding. After
    /// the swap nextLvlInstance is cleared, and delay runs by name on a later frame through Invoke.
    /// </summary>
    IEnumerator Destroing()
    {
        currentLvlInstance.SetActive(false);

        while (currentLvlInstance.activeSelf)
        {
            yield return null;
        }

        Destroy(currentLvlInstance);
        nextLvlInstance.SetActive(true);
        currentLvlInstance = nextLvlInstance;
        nextLvlInstance = null;
        Invoke("delay", 0.02f);
    }
    /// <summary>
    /// The new instance is created before the old one is destroyed, and currentLvlInstance is
    /// reassigned before StartTimer, so the timer starts on the new copy. When Level.doorOpened is
    /// set, music coroutines are stopped and all music is turned off so the check below can start
    /// it again.
    /// </summary>
    public void RestartLevel()
    {
        GameObject newInstance = Instantiate(Resources.Load("" + currentLevelID, typeof(GameObject))) as GameObject;
        newInstance.transform.parent = parentForlRooms;
        newInstance.SetActive(true);
        
        Destroy(currentLvlInstance);
        currentLvlInstance = newInstance;
        StartTimer(true);
        Camera.main.transform.position = Vector3.zero ;

        Invoke("delay", 0.02f);

        if (Level.doorOpened)
        {
            MusicController._instance.StopAllCoroutines();
            MusicController._instance.TurnOffAllMusic();
            CheckBackgroundMusic();
        }
    }

    /// <summary>
    /// Only sets the static flag on Level; nothing in this controller clears it.
    /// </summary>
    public void SetLevelRestarted()
    {
        Level.restarted = true;
    }

    /// <summary>
    /// Invoked by name through Invoke("delay", …) in three places, so renaming it silently breaks
    /// those calls. It runs the tutorial start logic, then unmutes music and checks the background
    /// music again.
    /// </summary>
    void delay()
    {
        if (HintWithAssets.instance != null && HintWithAssets.instance.tutorial && PlayerPrefsX.GetIntArray("points")[HintWithAssets.instance.gameObject.GetComponent<Level>().id] == -1)
        {
            if ((HintWithAssets.instance != null && HintWithAssets.instance.gameObject.name == "2(Clone)") || HintWithAssets.instance.gameObject.name == "63(Clone)")
            {
                HintWithAssets.instance.doAtTheStart.Invoke();
            }
            else
            {
                HintWithAssets.instance.PlayHint();
            }

        }
        else if (HintWithAssets.instance == null || HintWithAssets.instance.gameObject.name != "2(Clone)")
        {
            if (HintWithAssets.instance != null)
            {
                HintWithAssets.instance.doAtTheStart.Invoke();
            }
           
        }

        MusicController._instance.UnmuteMusic();
        CheckBackgroundMusic();
    }

    /// <summary>
    /// Restarts the timer on the existing instance without creating a new one. It also does not
    /// schedule delay, so no hint start logic runs.
    /// </summary>
    public void RestartLevelBackBtn()
    {
        StartTimer(true);
        Camera.main.transform.position = Vector3.zero;
        if (Level.doorOpened)
        {
            MusicController._instance.StopAllCoroutines();
            MusicController._instance.TurnOffAllMusic();
            CheckBackgroundMusic();
        }
        MusicController._instance.UnmuteMusic();
    }

    /// <summary>
    /// With HintWihtAssetLIST present, it plays that hint and hides obj. Otherwise
    /// HintWithAssets.instance must exist and is checked in order. If a toast or hint is already
    /// playing, it shows the "complete" toast and returns free. If hints remain, it plays one. If
    /// hints are done but the door is open and the pointer is at the end, it also plays one.
    /// Anything else shows the "to pass level" toast and returns free.
    /// </summary>
    public void UseHint(GameObject obj)
    {
        if (HintWihtAssetLIST.instance != null)
        {
            HintWihtAssetLIST.instance.PlayHint();
            if (obj != null)
            {
                obj.SetActive(false);
            }
        }
        else
        {
            if (HintWithAssets.instance.playToastMsg || HintWithAssets.instance.playHint)
            {
                CallToastMsgComplete();
                if (obj != null)
                {
                    obj.SetActive(true);
                }
                return;
            }
            else if (!HintWithAssets.instance.allDone)
            {
                HintWithAssets.instance.PlayHint();
                if (obj != null)
                {
                    obj.SetActive(false);
                }
                    
            }
            else if (Level.doorOpened && HintWithAssets.instance.pointerAtEnd)
            {
                HintWithAssets.instance.PlayHint();
                if (obj != null)
                {
                    obj.SetActive(false);
                }
                    
            }
            else
            {
                CallToastMsgToPassLevel();
                if (obj != null)
                {
                    obj.SetActive(true);
                }
                return;
            }
        }
        // Only the paths that played a hint reach this charge, and the level with id 3 is never
        // charged. There is no lower bound, so a stored 0 becomes -1.
        if (Level.instance.id != 3)
        {
            hintUsed = true;
            int leftHints = PlayerPrefs.GetInt("hintsLeft");
            PlayerPrefs.SetInt("hintsLeft", leftHints - 1);
        }
    }


    /// <summary>
    /// Static text sent through CommunicationController when a hint is already playing.
    /// </summary>
    [HideInInspector]
    public static string ToastMsgComplete;
    void CallToastMsgComplete()
    {
        Debug.Log("CallToastMsgComplete " + ToastMsgComplete);
        CommunicationController.communicationController.CallToastMsgNoMoreHints(ToastMsgComplete);
    }

    /// <summary>
    /// Static text sent when no hint can be played on this level.
    /// </summary>
    [HideInInspector]
    public static string ToastMsgToPassLevel;
    void CallToastMsgToPassLevel()
    {
        Debug.Log("CallToastMsgToPassLevel " + ToastMsgToPassLevel);
        CommunicationController.communicationController.CallToastMsgNoMoreHints(ToastMsgToPassLevel);
    }

    /// <summary>
    /// Repeats UseHint's decision without playing a hint or charging one, to choose whether obj is
    /// shown or hidden, and adds the gate hintsLeft != 0. With HintWihtAssetLIST present, it
    /// returns at once and leaves obj untouched.
    /// </summary>
    public void CheckLevelDialogs(GameObject obj)
    {
        if (HintWihtAssetLIST.instance != null)
        {
            return;
        }
        if ((HintWithAssets.instance.gameObject != null && HintWithAssets.instance.playToastMsg) || HintWithAssets.instance.playHint)
        {
            if (obj != null)
            {
                obj.SetActive(true);
            }
            return;
        }
        else if (HintWithAssets.instance.gameObject != null && !HintWithAssets.instance.allDone && PlayerPrefs.GetInt("hintsLeft") != 0)
        {
            if (obj != null)
            {
                // For the level with id 100, the event uses the stored lastPlayed value instead.
                // For example, lastPlayed 42 gives "Lv_42_Hint".
                if(Level.instance.id== 100)
                {
                    Debug.LogError("Lv_" + PlayerPrefs.GetInt("lastPlayed") + "_Hint");
                    EventPush.PushEvent("Lv_" + PlayerPrefs.GetInt("lastPlayed") + "_Hint");
                }
                else
                {
                    Debug.LogError("Lv_" + Level.instance.id + "_Hint");
                    EventPush.PushEvent("Lv_" + Level.instance.id + "_Hint");
                }
                obj.SetActive(false);

            }
        }
        else if (HintWithAssets.instance.gameObject != null && Level.doorOpened && HintWithAssets.instance.pointerAtEnd && PlayerPrefs.GetInt("hintsLeft") != 0)
        {
            if (obj != null)
            {
                obj.SetActive(false);
            }
        }
        else
        {
            if (obj != null)
            {
                obj.SetActive(true);
            }
            return;
        }
    }

    /// <summary>
    /// The skip event uses the one-based play-order position, so position 9 sends "Lv_10_Skip".
    /// Each branch takes one from skipsLeft without a lower bound and schedules delay.
    /// </summary>
    public void UseSkip()
    {
        Camera.main.transform.position = Vector3.zero;

        int index = RasporedNivoa.instance.UzmiIndexPoID(currentLevelID);

        EventPush.PushEvent("Lv_" + (index + 1) + "_Skip");
        Debug.Log("---- UseSkip ---- index=" + index);

        // The level whose hint object is "99(Clone)" is finished in place instead of advanced. Its
        // return also skips the music reset, resource unload and timesCalled increment at the end.
        if (HintWithAssets.instance != null && HintWithAssets.instance.gameObject.name == "99(Clone)")
        {
            HintWithAssets.instance.gameObject.GetComponent<Level>().FinishLevel();
            useHintBtn.interactable = false;
            // Depends on that prefab's hierarchy: child 1 holds a BackgroundController, and
            // children 4/0/0 and 5/0 hold BoxColliders.
            HintWithAssets.instance.gameObject.transform.GetChild(1).gameObject.GetComponent<BackgroundController>().CloseOpenedObject();
            Destroy(HintWithAssets.instance.gameObject.transform.GetChild(4).transform.GetChild(0).transform.GetChild(0).GetComponent<BoxCollider>());
            Destroy(HintWithAssets.instance.gameObject.transform.GetChild(5).transform.GetChild(0).GetComponent<BoxCollider>());

            // Destroy is deferred to the end of the frame, so children 13 and 14 keep their
            // indices while these three calls run.
            Destroy(HintWithAssets.instance.gameObject.transform.GetChild(12).gameObject);
            Destroy(HintWithAssets.instance.gameObject.transform.GetChild(13).gameObject);
            Destroy(HintWithAssets.instance.gameObject.transform.GetChild(14).gameObject);
            int leftskip = PlayerPrefs.GetInt("skipsLeft");
            PlayerPrefs.SetInt("skipsLeft", (leftskip - 1));

            Invoke("delay", 0.02f);
            return;
        }
        else
        {
            DirectToNextLevel();
            int leftskip = PlayerPrefs.GetInt("skipsLeft");
            PlayerPrefs.SetInt("skipsLeft", (leftskip - 1));
            Invoke("delay", 0.02f);
        }

        // CheckBackgroundMusic starts music only when room[0]'s loop is not playing, so the music
        // is turned off first for the check to start it again.
        MusicController._instance.TurnOffAllMusic();
        SoundsController.soundsController.StopAllSoundsIgnore();
        CheckBackgroundMusic();
        MusicController._instance.UnmuteMusic();
        // The static coroutine needs this MonoBehaviour to run it.
        StartCoroutine(ObrisiResurse());
        CommunicationController.timesCalled++;
    }

    /// <summary>
    /// Every listed room takes the same action: if room[0]'s loop is not playing, it plays
    /// Universal with true and musicFadeInDelay. The check always reads room[0], whatever the room.
    /// Unlisted rooms and a null room match no case and change nothing. Example: "Kantina" with the
    /// loop stopped calls PlayMusicForCurrentRoom(Universal, true, musicFadeInDelay).
    /// </summary>
    public void CheckBackgroundMusic()
    {
        string currentRoom = currentLvlInstance.GetComponent<Level>().room;
        switch (currentRoom)
        {
            case "Garaza":
                if (!MusicController._instance.room[0].musicLoop.isPlaying)
                {
                    MusicController._instance.PlayMusicForCurrentRoom(MusicController.Room.Universal, true, musicFadeInDelay);
                }
                break;
            case "Ambulanta":
                if (!MusicController._instance.room[0].musicLoop.isPlaying)
                {
                    MusicController._instance.PlayMusicForCurrentRoom(MusicController.Room.Universal, true, musicFadeInDelay);

                }
                break;
            case "Informatika":
                if (!MusicController._instance.room[0].musicLoop.isPlaying)
                {
                    MusicController._instance.PlayMusicForCurrentRoom(MusicController.Room.Universal, true, musicFadeInDelay);
                }
                break;
            case "Fizicko":
                if (!MusicController._instance.room[0].musicLoop.isPlaying)
                {
                    MusicController._instance.PlayMusicForCurrentRoom(MusicController.Room.Universal, true, musicFadeInDelay);
                }
                break;
            case "Hemija":
                if (!MusicController._instance.room[0].musicLoop.isPlaying)
                {
                    MusicController._instance.PlayMusicForCurrentRoom(MusicController.Room.Universal, true, musicFadeInDelay);
                }
                break;
            case "Biologija":
                if (!MusicController._instance.room[0].musicLoop.isPlaying)
                {
                    MusicController._instance.PlayMusicForCurrentRoom(MusicController.Room.Universal, true, musicFadeInDelay);
                }
                break;
            case "Matematika":
                if (!MusicController._instance.room[0].musicLoop.isPlaying)
                {
                    MusicController._instance.PlayMusicForCurrentRoom(MusicController.Room.Universal, true, musicFadeInDelay);
                }
                break;
            case "Likovno":
                if (!MusicController._instance.room[0].musicLoop.isPlaying)
                {
                    MusicController._instance.PlayMusicForCurrentRoom(MusicController.Room.Universal, true, musicFadeInDelay);
                }
                break;
            case "Muzicko":
                if (!MusicController._instance.room[0].musicLoop.isPlaying)
                {
                    MusicController._instance.PlayMusicForCurrentRoom(MusicController.Room.Universal, true, musicFadeInDelay);
                }
                break;
            case "Geografija":
                if (!MusicController._instance.room[0].musicLoop.isPlaying)
                {
                    MusicController._instance.PlayMusicForCurrentRoom(MusicController.Room.Universal, true, musicFadeInDelay);
                }
                break;
            case "Istorija":
                if (!MusicController._instance.room[0].musicLoop.isPlaying)
                {
                    MusicController._instance.PlayMusicForCurrentRoom(MusicController.Room.Universal, true, musicFadeInDelay);
                }
                break;
            case "Biblioteka":
                if (!MusicController._instance.room[0].musicLoop.isPlaying)
                {
                    MusicController._instance.PlayMusicForCurrentRoom(MusicController.Room.Universal, true, musicFadeInDelay);
                }
                break;
            case "Kantina":
                if (!MusicController._instance.room[0].musicLoop.isPlaying)
                {
                    MusicController._instance.PlayMusicForCurrentRoom(MusicController.Room.Universal, true, musicFadeInDelay);
                }
                break;
            case "Basta":
                if (!MusicController._instance.room[0].musicLoop.isPlaying)
                {
                    MusicController._instance.PlayMusicForCurrentRoom(MusicController.Room.Universal, true, musicFadeInDelay);
                }
                break;
            case "BotanickaBasta":
                if (!MusicController._instance.room[0].musicLoop.isPlaying)
                {
                    MusicController._instance.PlayMusicForCurrentRoom(MusicController.Room.Universal, true, musicFadeInDelay);
                }
                break;
            case "Podrum":
                if (!MusicController._instance.room[0].musicLoop.isPlaying)
                {
                    MusicController._instance.PlayMusicForCurrentRoom(MusicController.Room.Universal, true, musicFadeInDelay);
                }
                break;
        }
    }
    /// <summary>
    /// Same as CheckBackgroundMusic, but passes false as the second argument.
    /// </summary>
    public void CheckBackgroundMusicNoDelay()
    {
        string currentRoom = currentLvlInstance.GetComponent<Level>().room;
        switch (currentRoom)
        {
            case "Garaza":
                if (!MusicController._instance.room[0].musicLoop.isPlaying)
                {
                    MusicController._instance.PlayMusicForCurrentRoom(MusicController.Room.Universal, false, musicFadeInDelay);
                }
                break;
            case "Ambulanta":
                if (!MusicController._instance.room[0].musicLoop.isPlaying)
                {
                    MusicController._instance.PlayMusicForCurrentRoom(MusicController.Room.Universal, false, musicFadeInDelay);

                }
                break;
            case "Informatika":
                if (!MusicController._instance.room[0].musicLoop.isPlaying)
                {
                    // Only this room passes 0 instead of musicFadeInDelay.
                    MusicController._instance.PlayMusicForCurrentRoom(MusicController.Room.Universal, false, 0);
                }
                break;
            case "Fizicko":
                if (!MusicController._instance.room[0].musicLoop.isPlaying)
                {
                    MusicController._instance.PlayMusicForCurrentRoom(MusicController.Room.Universal, false, musicFadeInDelay);
                }
                break;
            case "Hemija":
                if (!MusicController._instance.room[0].musicLoop.isPlaying)
                {
                    MusicController._instance.PlayMusicForCurrentRoom(MusicController.Room.Universal, false, musicFadeInDelay);
                }
                break;
            case "Biologija":
                if (!MusicController._instance.room[0].musicLoop.isPlaying)
                {
                    MusicController._instance.PlayMusicForCurrentRoom(MusicController.Room.Universal, false, musicFadeInDelay);
                }
                break;
            case "Matematika":
                if (!MusicController._instance.room[0].musicLoop.isPlaying)
                {
                    MusicController._instance.PlayMusicForCurrentRoom(MusicController.Room.Universal, false, musicFadeInDelay);
                }
                break;
            case "Likovno":
                if (!MusicController._instance.room[0].musicLoop.isPlaying)
                {
                    MusicController._instance.PlayMusicForCurrentRoom(MusicController.Room.Universal, false, musicFadeInDelay);
                }
                break;
            case "Muzicko":
                if (!MusicController._instance.room[0].musicLoop.isPlaying)
                {
                    MusicController._instance.PlayMusicForCurrentRoom(MusicController.Room.Universal, false, musicFadeInDelay);
                }
                break;
            case "Geografija":
                if (!MusicController._instance.room[0].musicLoop.isPlaying)
                {
                    MusicController._instance.PlayMusicForCurrentRoom(MusicController.Room.Universal, false, musicFadeInDelay);
                }
                break;
            case "Istorija":
                if (!MusicController._instance.room[0].musicLoop.isPlaying)
                {
                    MusicController._instance.PlayMusicForCurrentRoom(MusicController.Room.Universal, false, musicFadeInDelay);
                }
                break;
            case "Biblioteka":
                if (!MusicController._instance.room[0].musicLoop.isPlaying)
                {
                    MusicController._instance.PlayMusicForCurrentRoom(MusicController.Room.Universal, false, musicFadeInDelay);
                }
                break;
            case "Kantina":
                if (!MusicController._instance.room[0].musicLoop.isPlaying)
                {
                    MusicController._instance.PlayMusicForCurrentRoom(MusicController.Room.Universal, false, musicFadeInDelay);
                }
                break;
            case "Basta":
                if (!MusicController._instance.room[0].musicLoop.isPlaying)
                {
                    MusicController._instance.PlayMusicForCurrentRoom(MusicController.Room.Universal, false, musicFadeInDelay);
                }
                break;
            case "BotanickaBasta":
                if (!MusicController._instance.room[0].musicLoop.isPlaying)
                {
                    MusicController._instance.PlayMusicForCurrentRoom(MusicController.Room.Universal, false, musicFadeInDelay);
                }
                break;
            case "Podrum":
                if (!MusicController._instance.room[0].musicLoop.isPlaying) MusicController._instance.PlayMusicForCurrentRoom(MusicController.Room.Universal, false, musicFadeInDelay);

                break;
        }

    }

    /// <summary>
    /// The field is not cleared. Once the object is destroyed, Unity's null comparison reports it
    /// as null, but StartTimer and the music checks call GetComponent on it, so another level must
    /// be loaded before they run.
    /// </summary>
    public void DestroyCurrentLvlInstance()
    {
        Destroy(currentLvlInstance);
    }

    /// <summary>
    /// Yields once per frame until Resources.UnloadUnusedAssets finishes, freeing assets that no
    /// remaining object references, such as those of destroyed levels.
    /// </summary>
    public static IEnumerator ObrisiResurse()
    {
        AsyncOperation async = Resources.UnloadUnusedAssets();
        while (!async.isDone) yield return null;
    }
}

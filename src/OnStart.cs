/*
 * Relays Unity lifecycle moments to inspector-wired UnityEvents and offers many small public
 * methods for events and animation events to call: playing or stopping indexed SoundsController
 * sounds, pausing time after a delay, showing one random object, and hiding or restoring other
 * objects. DeactivateSiblings and ActivateSiblings share the activeDialogs list. The first hides
 * active siblings, level-canvas children, the tutorial and camera children and records them. The
 * second reactivates every recorded object and clears the list after a short Invoke delay. Other
 * pairs work the same way: one call remembers state in a private field (startScreen, objectByName,
 * once) that the matching call reads, so each restore must follow its save on the same component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class OnStart : MonoBehaviour
{
    public UnityEvent onStart;
    public UnityEvent onEnable;
    public UnityEvent onDisable;
    /// <summary>
    /// When true, OnEnable skips onEnable. Unity runs OnEnable before Start on first activation, so
    /// the first enable fires only onStart; Start then clears the flag so later enables fire
    /// onEnable.
    /// </summary>
    public bool useOnStartFirstTime;

    public GameObject[] random;
    /// <summary>
    /// Gate for AnimationSoundSkipFirst: while false, the next qualifying call is swallowed and
    /// sets it true; SetOnce can reset it.
    /// </summary>
    private bool once = false;

    /// <summary>
    /// Objects hidden by DeactivateSiblings and waiting for ActivateSiblings. Each
    /// DeactivateSiblings call starts a new list, so only the latest call's objects get restored.
    /// </summary>
    public List<GameObject> activeDialogs;

    /// <summary>
    /// Static, shared by every instance: set when LevelUIDialogs is active during
    /// DeactivateSiblings, and cleared only by TurnOnTutorialObj.
    /// </summary>
    public static bool tutorial;
    public static GameObject tutorialObj;

    /// <summary>
    /// Seconds that both delayed sound methods wait before acting.
    /// </summary>
    public float delayTime;
    /// <summary>
    /// Invoke cannot pass arguments, so the sound index is parked here; a second call before the
    /// delay elapses overwrites it, and both pending invocations use the newer index.
    /// </summary>
    int indx;
    int indxDelay;
    private bool startScreen;

    private GameObject objectByName;
    private bool objectByNameActive;

    /// <summary>
    /// True while Mix is running, so PlayMix ignores calls until the sequence ends or StopMix
    /// resets it.
    /// </summary>
    private bool started = false;

    /// <summary>
    /// Read by SetStepDoneOnce; the shown code only ever sets it to false.
    /// </summary>
    private bool oneTime = false;
    private bool veryFirstTime = false;

    private void Start()
    {
        onStart.Invoke();
        useOnStartFirstTime = false;

    }
    private void OnEnable()
    {
        if (!useOnStartFirstTime)
        {
            onEnable.Invoke();
        }
    }
    private void OnDisable()
    {
        onDisable.Invoke();
    }

    /// <summary>
    /// Runs every frame while this component is on the object named GiftScreen, so zoom stays off
    /// for as long as that screen is active, overriding enables made elsewhere.
    /// </summary>
    private void Update()
    {
        if (gameObject.name.Equals("GiftScreen"))
        {
            TouchController.instance.SetZoomEnabled(false);
        }
    }
    /// <summary>
    /// Plays with none of the loading-screen or hint checks that AnimationSound applies.
    /// </summary>
    public void AnimationSoundTutorial(int index)
    {
        SoundsController.soundsController.GameSounds[index].PlaySound();
    }
    /// <summary>
    /// Plays only if LoadingScreenHelper exists and its child at index 3 is inactive. It stays
    /// silent when the hint object has one of the two listed clone names while Level.doorOpened is
    /// true. With no LoadingScreenHelper, nothing plays.
    /// </summary>
    public void AnimationSound(int index)
    {
        if (LoadingScreenHelper.instance != null)
        {
            if (!LoadingScreenHelper.instance.gameObject.transform.GetChild(3).gameObject.activeSelf)
            {

                if (HintWithAssets.instance != null) { 
                if ((HintWithAssets.instance.gameObject.name.Equals("48(Clone)") ||
                    HintWithAssets.instance.gameObject.name.Equals("89(Clone)")) && Level.doorOpened)
                {
                    return;
                }
                }
                SoundsController.soundsController.GameSounds[index].PlaySound();
            }
        }
    }
    void SetQuitGameBool(bool b)
    {
        BackQuitGame.enabledDialog = b;
    }

    /// <summary>
    /// The loading-screen and hint checks are done when the delayed method runs, not at the time of
    /// this call.
    /// </summary>
    public void AnimationSoundWithDelay(int index)
    {
        indx = index;
        Invoke("PlayDelayedAnimationSound", delayTime);
    }

    public void StopAniamtionSoundWithDelay(int index)
    {
        indxDelay = index;
        Invoke("StopDelayedAnimationSound", delayTime);
    }
    void StopDelayedAnimationSound()
    {
        SoundsController.soundsController.GameSounds[indxDelay].StopSound();
    }

    void PlayDelayedAnimationSound()
    {
        if (LoadingScreenHelper.instance != null)
        {
            if (!LoadingScreenHelper.instance.gameObject.transform.GetChild(3).gameObject.activeSelf)
            {
                if (HintWithAssets.instance != null)
                {
                    if ((HintWithAssets.instance.gameObject.name.Equals("48(Clone)") ||
                        HintWithAssets.instance.gameObject.name.Equals("89(Clone)")) && Level.doorOpened)
                    {
                        return;
                    }
                }
                SoundsController.soundsController.GameSounds[indx].PlaySound();
            }
        }
    }
    /// <summary>
    /// Same gating as AnimationSound, but an already playing clip is left alone rather than
    /// restarted.
    /// </summary>
    public void AnimationSoundIsPlaying(int index)
    {
        if (LoadingScreenHelper.instance != null)
        {
            if (!LoadingScreenHelper.instance.gameObject.transform.GetChild(3).gameObject.activeSelf)
            {
                if (HintWithAssets.instance != null)
                {
                    if ((HintWithAssets.instance.gameObject.name.Equals("48(Clone)") ||
                          HintWithAssets.instance.gameObject.name.Equals("89(Clone)")) && Level.doorOpened)
                    {
                        return;
                    }
                }
                if (!SoundsController.soundsController.GameSounds[index].Clip.isPlaying)
                {
                    SoundsController.soundsController.GameSounds[index].PlaySound();
                }
            }
        }
    }

    /// <summary>
    /// The first qualifying call after once is false only arms the flag. For example, three calls
    /// give silence, a sound, a sound. If the gating blocks a call, once is left unchanged, so the
    /// skip carries over.
    /// </summary>
    public void AnimationSoundSkipFirst(int index)
    {
        if (LoadingScreenHelper.instance != null)
        {
            if (!LoadingScreenHelper.instance.gameObject.transform.GetChild(3).gameObject.activeSelf)
            {
                if (HintWithAssets.instance != null)
                {
                    if ((HintWithAssets.instance.gameObject.name.Equals("48(Clone)") ||
                        HintWithAssets.instance.gameObject.name.Equals("89(Clone)")) && Level.doorOpened)
                    {
                        return;
                    }
                }
                if (once)
                {
                    SoundsController.soundsController.GameSounds[index].PlaySound();
                    return;
                }
                once = true;
            }
        }
    }

    /// <summary>
    /// Plays the click sound only when the Animator's "Front" bool is false.
    /// </summary>
    public void TablaMainButton(Animator go)
    {
        if (!go.GetBool("Front"))
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.MAIN_BUTTON_CLICK);
        }
    }

    public void SetOnce(bool b)
    {
        once = b;
    }
    public void StopAnimationSound(int index)
    {
        SoundsController.soundsController.GameSounds[index].StopSound();
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so the pause lands after `after` seconds of game time.
    /// </summary>
    public void StopTime(float after)
    {
        StartCoroutine(StopTimeDeley(after));
    }

    /// <summary>
    /// StopAllCoroutines cancels a pending StopTimeDeley and also any running Mix on this
    /// component.
    /// </summary>
    public void StartTime()
    {
        StopAllCoroutines();
        Time.timeScale = 1;
    }
    IEnumerator StopTimeDeley(float after)
    {
        yield return new WaitForSeconds(after); ;
        Time.timeScale = 0;
    }

    /// <summary>
    /// Range with ints excludes the upper bound: with 3 objects the index is 0, 1 or 2. An empty
    /// array fails at the index step after nothing was shown.
    /// </summary>
    public void ShowOneObjectRandom()
    {
        foreach (GameObject item in random)
        {
            item.SetActive(false);
        }
        int randomIndex = UnityEngine.Random.Range(0, random.Length);
        random[randomIndex].SetActive(true);
    }
    /// <summary>
    /// Each try block swallows its own exceptions, so a missing singleton or child index skips only
    /// that block and the later ones still run. The first two checks return early after hiding only
    /// this object's first two children, and in that case siblings stay untouched.
    /// </summary>
    public void DeactivateSiblings()
    {
        Debug.Log(LevelController.instance.LevelUIDialogs.name);

        if(LevelController.instance.LevelUIDialogs.activeSelf)
        {
            tutorial = true;
        }

        activeDialogs = new List<GameObject>();
        // The parent Animator stays disabled until ActivateSiblings turns it back on.
        transform.parent.GetComponent<Animator>().enabled = false;
        Debug.Log("gift_screen UNITY gasi aktivne dijaloge");

        try
        {
            Debug.Log("gift_screen UNITY provera nativ gameobj active " + NativeInterstitialAdController.nativeInterstitialAdController.gameObject.activeInHierarchy);
            if (NativeInterstitialAdController.nativeInterstitialAdController.gameObject.activeInHierarchy)
            {
                activeDialogs.Add(transform.GetChild(0).gameObject);
                transform.GetChild(0).gameObject.SetActive(false);
                activeDialogs.Add(transform.GetChild(1).gameObject);
                transform.GetChild(1).gameObject.SetActive(false);
                // The ad object itself is recorded so ActivateSiblings reshows it along with the
                // two children.
                activeDialogs.Add(NativeInterstitialAdController.nativeInterstitialAdController.gameObject);
                NativeInterstitialAdController.nativeInterstitialAdController.gameObject.SetActive(false);
                Debug.Log("gift_screen UNITY nativ se deaktivira i ubacuje u listu za paljenje");
                return;
            }
        }
        catch(System.Exception)
        {
        }

        try
        {
            if (transform.parent.GetChild(8).gameObject.activeInHierarchy)
            {
                activeDialogs.Add(transform.GetChild(0).gameObject);
                transform.GetChild(0).gameObject.SetActive(false);
                activeDialogs.Add(transform.GetChild(1).gameObject);
                transform.GetChild(1).gameObject.SetActive(false);
                return;
            }
        }
        catch (System.Exception)
        {
        }

        // FinishGame falls into the else branch too and is hidden and recorded. Its onDisable
        // listener 5 is switched off first, so that listener does not fire when it is hidden.
        // LoadingScreen stays active and only its first two children are hidden.
        for (int i = 0; i < transform.parent.childCount; i++)
        {
            GameObject obj = transform.parent.GetChild(i).gameObject;

            if (obj.activeSelf && obj.name.Equals("FinishGame"))
            {
                obj.GetComponent<OnStart>().DeactivateListener(5);
                obj.GetComponent<OnStart>().enabled = false;
            }

            if (obj.activeSelf && obj.name.Equals("LoadingScreen"))
            {
                activeDialogs.Add(obj);
                obj.transform.GetChild(0).gameObject.SetActive(false);
                obj.transform.GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                // This object is skipped so it is never hidden or recorded.
                if (!gameObject.Equals(obj))
                {
                    if (obj.activeSelf)
                    {
                        obj.SetActive(false);
                        activeDialogs.Add(obj);
                    }
                }
            }
        }
        try
        {
            if (LevelCanvas.instance.gameObject.activeSelf)
            {
                // Only the active children of the level canvas are hidden and recorded.
                for (int i = 0; i < LevelCanvas.instance.transform.childCount; i++)
                {
                    GameObject obj = LevelCanvas.instance.transform.GetChild(i).gameObject;
                    if (obj.activeSelf)
                    {
                        obj.SetActive(false);
                        activeDialogs.Add(obj);
                    }
                }
            }
        }
        catch(System.Exception)
        {
        }
        try
        {
            if (Tutorial.instance.gameObject.activeSelf)
            {
                Tutorial.instance.gameObject.SetActive(false);
                activeDialogs.Add(Tutorial.instance.gameObject);
            }
        }
        catch (System.Exception)
        {
        }
        // Camera children 0 and 1 are checked separately, so one can be hidden while the other is
        // absent or inactive.
        try
        {
            if (Camera.main.gameObject.transform.GetChild(0).gameObject.activeSelf)
            {
                Camera.main.gameObject.transform.GetChild(0).gameObject.SetActive(false);
                activeDialogs.Add(Camera.main.gameObject.transform.GetChild(0).gameObject);
            }

            if (Camera.main.gameObject.transform.GetChild(1).gameObject.activeSelf)
            {
                activeDialogs.Add(Camera.main.gameObject.transform.GetChild(1).gameObject);
                Camera.main.gameObject.transform.GetChild(1).gameObject.SetActive(false);
            }
        }
        catch
        {

        }
    }

    /// <summary>
    /// Null entries, including Unity objects destroyed meanwhile, are skipped. FinishGame gets
    /// listener 5 and its component back before SetActive runs, and LoadingScreen gets its two
    /// children back.
    /// </summary>
    public void ActivateSiblings()
    {
        foreach (GameObject obj in activeDialogs)
        {
            if (obj != null && obj.name.Equals("FinishGame"))
            {
                Debug.Log("FINISH GAME <><><>");
                obj.GetComponent<OnStart>().ActivateListener(5);
                obj.GetComponent<OnStart>().enabled = true;
            }

            if (obj != null && obj.name.Equals("LoadingScreen"))
            {
                Debug.Log("LoaderOnStart><><><><");
                obj.transform.GetChild(0).gameObject.SetActive(true);
                obj.transform.GetChild(1).gameObject.SetActive(true);
            }

            if (obj != null)
            {
                obj.SetActive(true);
            }
        }
        transform.parent.GetComponent<Animator>().enabled = true;
        // The TutorialUI pass and the clearing of the list happen after 0.002 seconds of scaled
        // time, once the restored objects have been activated.
        Invoke("delay", 0.002f);

    }

    /// <summary>
    /// If the static tutorial flag is set, any restored object whose name contains TutorialUI is
    /// hidden again and parked in tutorialObj for TurnOnTutorialObj. The list is cleared either
    /// way.
    /// </summary>
    private void delay()
    {
        Debug.Log("FINISH GAME delay <><><>");
        foreach (var item in activeDialogs)
        {
            if (item != null)
            {
                if (item.name.Contains("TutorialUI"))
                {
                    if (tutorial)
                    {
                        item.SetActive(false);
                        tutorialObj = item;
                    }
                }
            }
        }

        activeDialogs.Clear();
    }

    public void MuteMaster()
    {
        SoundsController.soundsController.MuteMaster();
    }

    public void UnmuteMaster()
    {
        SoundsController.soundsController.UnmuteMaster();
    }

    /// <summary>
    /// Both static fields are reset only when an object was actually parked; with the flag set and
    /// no object, the flag stays true.
    /// </summary>
    public void TurnOnTutorialObj()
    {
        if(tutorial)
        {
            if(tutorialObj!=null)
            {
                tutorialObj.SetActive(true);
                tutorialObj = null;
                tutorial = false;
            }
        }
    }

    public void CheckIfLastLevel()
    {
        if (HintWithAssets.instance.gameObject.name == "99(Clone)")
        {
        }
    }

    /// <summary>
    /// Uses activeInHierarchy, so an object that is active itself but has an inactive parent counts
    /// as not shown and will not be restored.
    /// </summary>
    public void DeactivateAndCheckStartScreen(GameObject startScreenObj)
    {
        startScreen = startScreenObj.activeInHierarchy;
        if(startScreen)
        {
            startScreenObj.SetActive(false);
        }
    }

    public void ActivateCheckedStartScreen(GameObject startScreenObj)
    {
        if(startScreen)
        {
            startScreen = false;
            startScreenObj.SetActive(true);
        }
    }

    /// <summary>
    /// The check runs after 0.5 seconds of scaled time, so it sees the canvas state as it is then.
    /// </summary>
    public void GiftScreenEnableZoom()
    {
        Invoke("GiftScreenEnablingZoom",0.5f);
    }

    /// <summary>
    /// Zoom turns on only if no MainCanvas child other than index 0 is active, LevelUIDialogs is
    /// inactive, the native ad controller exists and its object is inactive. Every other case turns
    /// zoom off.
    /// </summary>
    private void GiftScreenEnablingZoom()
    {
        for (int i = 0; i < LevelController.instance.MainCanvas.transform.childCount; i++)
        {
            if (i != 0 && LevelController.instance.MainCanvas.transform.GetChild(i).gameObject.activeSelf)
            {
                TouchController.instance.SetZoomEnabled(false);
                return;
            }
        }
        if (!LevelController.instance.LevelUIDialogs.activeSelf && NativeInterstitialAdController.nativeInterstitialAdController != null)
        {
            if (!NativeInterstitialAdController.nativeInterstitialAdController.gameObject.activeSelf)
            {
                TouchController.instance.SetZoomEnabled(true);
            }
            else
            {
                TouchController.instance.SetZoomEnabled(false);
            }
        }
        else
        {
            TouchController.instance.SetZoomEnabled(false);
        }
    }

    /// <summary>
    /// Acts on onDisable's persistent listener at this index. Off stops it from firing; RuntimeOnly
    /// lets it fire again in play mode.
    /// </summary>
    public void DeactivateListener(int index)
        {
            onDisable.SetPersistentListenerState(index, UnityEventCallState.Off);
        }

        public void ActivateListener(int index)
        {
            onDisable.SetPersistentListenerState(index, UnityEventCallState.RuntimeOnly);
        }

    public void MuteMusic()
    {
        MusicController._instance.MuteMusic();
    }

    public void UnmuteMusic()
    {
        MusicController._instance.UnmuteMusic();
    }

    /// <summary>
    /// GameObject.Find only returns active objects, so a hit means the object was showing. The next
    /// call overwrites the remembered object.
    /// </summary>
    public void DeactivateObjectIfActive(string objectName)
    {
        objectByName = GameObject.Find(objectName);
        objectByNameActive = objectByName != null;
        if(objectByNameActive)
            objectByName.SetActive(false);
    }

    public void ActivateObjectIfActive()
    {
        if(objectByNameActive)
        {
            objectByNameActive = false;
            objectByName.SetActive(true);
        }
    }

    /// <summary>
    /// Plays the named state only while GameSounds[124] is not playing.
    /// </summary>
    public void PlayAnimationIfPlaying(string s)
    {
        if (!SoundsController.soundsController.GameSounds[124].Clip.isPlaying) 
        {
            GetComponent<Animator>().Play(s);
        }
    }


    /// <summary>
    /// StopMix runs first, so sounds 120 to 122 are cut and started is reset before the new
    /// sequence begins.
    /// </summary>
    public void PlayMix()
    {
        if (!started)
        {
            StopMix();
            StartCoroutine(Mix());
        }
    }

    public void StopMix()
    {
        StopAllCoroutines();
        SoundsController.soundsController.GameSounds[120].StopSound();
        SoundsController.soundsController.GameSounds[121].StopSound();
        SoundsController.soundsController.GameSounds[122].StopSound();
        started = false;
    }

    /// <summary>
    /// Nine drum hits with waits totalling 0.7+1.8+0.5+0.5+1.6+1.8+0.5+0.5 = 7.9 seconds of scaled
    /// time before the last hit.
    /// </summary>
    IEnumerator Mix()
    {
        started = true;

        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.DRUM_BIG);
        yield return new WaitForSeconds(0.7f);


        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.DRUM_SPLASH);
        yield return new WaitForSeconds(1.8f);


        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.DRUM_BIG);
        yield return new WaitForSeconds(0.5f);


        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.DRUM_SMALL);
        yield return new WaitForSeconds(0.5f);


        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.DRUM_SPLASH);
        yield return new WaitForSeconds(1.6f);


        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.DRUM_SPLASH);
        yield return new WaitForSeconds(1.8f);


        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.DRUM_BIG);
        yield return new WaitForSeconds(0.5f);


        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.DRUM_SMALL);
        yield return new WaitForSeconds(0.5f);


        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.DRUM_SMALL);
        
        started = false;
    }

    /// <summary>
    /// Levels below 4 hide obj and move the parent's children 0 to 2 onto the positions of children
    /// 8 to 10. Offline levels above 99 do the same. Otherwise obj is shown and children 5 to 7 are
    /// used; for example level 50 while online shows obj.
    /// </summary>
    public void SetBetterThan(GameObject obj)
    {
        if(LevelController.currentLevelID < 4)
        {
            obj.SetActive(false);
            obj.transform.parent.GetChild(0).transform.position = obj.transform.parent.GetChild(8).transform.position;
            obj.transform.parent.GetChild(1).transform.position = obj.transform.parent.GetChild(9).transform.position;
            obj.transform.parent.GetChild(2).transform.position = obj.transform.parent.GetChild(10).transform.position;
        }
        else
        {
            if (Application.internetReachability == NetworkReachability.NotReachable && LevelController.currentLevelID > 99)
            {
                obj.SetActive(false);
                obj.transform.parent.GetChild(0).transform.position = obj.transform.parent.GetChild(8).transform.position;
                obj.transform.parent.GetChild(1).transform.position = obj.transform.parent.GetChild(9).transform.position;
                obj.transform.parent.GetChild(2).transform.position = obj.transform.parent.GetChild(10).transform.position;
                return;
            }

            obj.SetActive(true);
            obj.transform.parent.GetChild(0).transform.position = obj.transform.parent.GetChild(5).transform.position;
            obj.transform.parent.GetChild(1).transform.position = obj.transform.parent.GetChild(6).transform.position;
            obj.transform.parent.GetChild(2).transform.position = obj.transform.parent.GetChild(7).transform.position;

        }
    }

    /// <summary>
    /// Writes the static zoomEnabled directly instead of calling SetZoomEnabled, and only when a
    /// TouchController instance exists.
    /// </summary>
    public void EnableZoom(bool b)
    {
        if (TouchController.instance != null)
        {
            TouchController.zoomEnabled = b;
        }
    }

    public void UseOnDisable()
    {
        onDisable.Invoke();
    }

    /// <summary>
    /// When step 1 of the hint is not yet done, its delay is set to zero.
    /// </summary>
    public void CheckIfNotFinished()
    {
        if(!HintWithAssets.instance.stepsDone[1])
        {
            HintWithAssets.instance.SetDelay(0f);
        }
    }

    /// <summary>
    /// Copies the text of the first entry in paket3_old_cenaText.
    /// </summary>
    public void SetTextPrice_3(Text txt)
    {
        txt.text = CommunicationController.communicationController.paket3_old_cenaText[0].text;
    }

    /// <summary>
    /// Starts "toWindow" only if layer 0 is in the "New State" state.
    /// </summary>
    public void CheckCurrentAnimation()
    {
        Debug.Log("ZOVEM");
        if(GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("New State"))
        {
            Debug.Log("PUSTAM");
            GetComponent<Animator>().Play("toWindow");
        }
    }

    /// <summary>
    /// The first call only sets veryFirstTime; later calls mark hint step 1 done while oneTime is
    /// false. ReturnOneTime sets veryFirstTime, so the next call marks the step at once.
    /// </summary>
    public void SetStepDoneOnce()
    {
        Debug.Log(oneTime+" + "+ veryFirstTime);
        if (!oneTime && veryFirstTime)
        {
            HintWithAssets.instance.SetStepDone(1);
        }
        else
        {
            veryFirstTime = true;
        }
    }

    public void ReturnOneTime()
    {
        oneTime = false;
        veryFirstTime = true;
    }

    public void SoundStop()
    {
        SoundsController.soundsController.GameSounds[124].StopSound();
    }
}

/*
 * Runs a level's step-by-step hints. Step i has an event in steps, a hint number in stepsHint, an
 * optional object in stepObject and a flag in stepsDone. CheckCurrentStep makes the first undone
 * step current and takes its hint number. PlayHint arms Update, which after delay calls
 * DeactivateColliderAndInvokeStep to isolate the step's object and fire its event. Gameplay then
 * marks steps done, and CheckHintFinished either ends the hint once the current step belongs to a
 * later hint or lets the next step of the same hint play. Awake must run before Start, which sizes
 * stepsDone from steps.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;

public class HintWithAssets : MonoBehaviour {
    public static HintWithAssets instance;                                                  

    public bool tutorial;                                                                   // da li je trenutni nivo tutorijal

    public BackgroundController bc;
    
    public UnityEvent[] steps;                                                              // svi koraci koje treba uraditi u jednom nivou
    /// <summary>
    /// Index of the step whose hint the repeat button replays, or -1 when repeating is off.
    /// </summary>
    private int stepForRepeatingID = -1;
    public int[] stepsHint;                      
    public GameObject[] stepObject;

    public bool[] stepsDone;

    [Header("\tRepeatable hints")]
    public bool[] repeatableHints;
    public GameObject[] repeatableHintMiniGame;

    [Space(15)]
    public bool enableCheckSteps;                                                           // provera da li su svi koraci uradjeni

    public bool playToastMsg;
    
    /// <summary>
    /// These are static, so Awake resets them for each new level instance; -1 in hintPlaying means
    /// no hint is playing.
    /// </summary>
    public static int currentStep;                                                          // trenutni korak hintova
    public static int currentHint;                                                          // trntni hint
    public static int hintPlaying;                                                          // hint koji se trenutno pusta

    public bool playHint;                                                                   // da li se pusta hint
    private bool canPlayNextStep;

    public static Button useHintBtn;                                                        // dugme za puštanje hintova
    public static Button useSkipBtn;                                                        // dugme za preskakanje zagonetki

    public UnityEvent doAtTheStart;                                                         // funkcije pozvane na početku nivoa za prikaz prvog hinta
    public bool pointerAtEnd;
    public UnityEvent DoAfterDoorOpen;
    public float delay;

    [HideInInspector]
    public bool replayHintUsed;


    private int lastDoneStep = 0;

    public bool allDone;

    private void Awake () {
        enableCheckSteps = true;
        currentStep = 0;
        currentHint = 0;
        allDone = false;
                                                                   
        instance = this;
    }

    public void CheckInteractable () {
        if (!Level.doorOpened) {
            SetHintBtnInteractive(true);
        }
    }

    void Start () {
        allDone = false;
        // Recreated at the length of steps, dropping any values set in the inspector; stepsHint
        // and stepObject are indexed with the same step numbers.
        stepsDone = new bool[steps.Length];
        hintPlaying = -1;
        useHintBtn = LevelController.instance.useHintBtn;
        useSkipBtn = LevelController.instance.useSkipBtn;

        currentStep = 0;
        HelpScreen.instance.EnableReapeatHint(false);
    }

    void DelayEvent () {
        if (LevelController.instance.LevelUI.activeInHierarchy) {
            doAtTheStart.Invoke();
        }
    }

    private void Update () {
        // canPlayNextStep is cleared at once, so each step is scheduled only once. PlayHint,
        // SetCanPlayNextStepTrue or CheckHintFinished must set it again before the next step can
        // play.
        if (playHint && canPlayNextStep && !stepsDone[currentStep] && !allDone)
        {
            Debug.Log("Hint?");
            canPlayNextStep = false;

            if(bc != null)
            {
                bc.StopAllCoroutines();
            }

            if (delay != 0)
            {
                // Input stays off for the delay; DeactivateColliderAndInvokeStep turns it back on
                // when it fires.
                TouchController.instance.SetInteractable(false);
            }

            Invoke("DeactivateColliderAndInvokeStep", delay);
        }
    }

    public void SetPlayToastMsg(bool b)
    {
        this.playToastMsg = b;
    }

    public void SetDelay (float i) {
        this.delay = i;
    }

    public void SetHintPlaying (int i) {
        hintPlaying = i;
    }

    private void DeactivateColliderAndInvokeStep() {

        TouchController.instance.SetInteractable(true);

        if (stepObject[currentStep] != null)
        {
            DeactivateAllColliderComponent(stepObject[currentStep]);
        }
        
        steps[currentStep].Invoke();

        // An empty repeatableHints array turns the feature off. For stepsHint {0,1,1,2} with steps
        // 1 and 2 repeatable, step 1 is stored; step 2 shares hint 1 and returns early, so step 1
        // stays the replay target.
        if (repeatableHints.Length != 0 && repeatableHints[currentStep])
        {
            if(stepForRepeatingID != -1 && stepsHint[currentStep] == stepsHint[stepForRepeatingID])
            {
                return;
            }

            stepForRepeatingID = currentStep;
            HelpScreen.instance.EnableReapeatHint(true);
        }
        else
        {
            stepForRepeatingID = -1;
            HelpScreen.instance.EnableReapeatHint(false);
        }
    }

    public void RepeatHint()
    {
        replayHintUsed = true;

        allDone = false;


        if (stepForRepeatingID != -1)
        {
            // Steps of other hints are skipped. If such a step comes before the stored one and has
            // a higher hint number, it is pulled down to this hint: with hintToSet 2, an earlier
            // step with hint 3 becomes 2. Its done flag is left unchanged.
            int hintToSet = stepsHint[stepForRepeatingID];

            for(int i = 0; i < stepsHint.Length; i++)
            {
                if (stepsHint[i] != hintToSet)
                {
                    if (i < stepForRepeatingID && stepsHint[i] > hintToSet)
                    {
                        Debug.Log("RepeatHint menja brojku");
                        stepsHint[i] = hintToSet;
                    }
                    Debug.Log("RepeatHint set step not done nije isti hint");
                    continue;
                }

                // When repeatableHintMiniGame has entries, it must match stepsHint in length,
                // because it is indexed by the same i.
                GameObject miniGameObj = repeatableHintMiniGame.Length != 0 && repeatableHintMiniGame[i] != null ? repeatableHintMiniGame[i] : stepObject[i];

                Debug.Log($"RepeatHint miniGameObj={miniGameObj}");

                if (!BackgroundController.instance.IsMiniGame(miniGameObj))
                {
                    Debug.Log("RepeatHint set step not done step object je mini igrica ali nije otvorena");
                    stepsDone[i] = false;
                    continue;
                }

                // A step stays done only if its object is a mini game and is the one now opened;
                // every other step of the hint is reset, so the hint replays from there.
                if (BackgroundController.instance.opened != miniGameObj)
                {
                    Debug.Log("RepeatHint set step not done step object nije mini igrica");
                    stepsDone[i] = false;
                }
            }

            CheckCurrentStep();
            CheckHintFinished();

            PlayHint();
        }
    }

    public void SetCanPlayNextStepTrue () {
        canPlayNextStep = true;
    }
    
    public void PlayHint () {
        // With the door opened and pointerAtEnd set, the after-door events run instead of a hint.
        if (Level.doorOpened && pointerAtEnd) {
            Debug.Log("repeat interactive false");
            LevelController.instance.useHintBtn.interactable = false;
            DoAfterDoorOpen.Invoke();
            return;
        }

        TouchController.instance.ZoomOutAndDisableZoom(0.2f);
        useHintBtn.interactable = false;
        hintPlaying = currentHint;
        canPlayNextStep = true;

        playHint = true;

        // Taking 10 off timePass only when it exceeds 10 keeps it from going below 10.
        if(ArrowToHelp.instance.timePass > 10)
        {
            ArrowToHelp.instance.timePass -= 10;
        }

        // If a different mini game is open and the step's object is a mini game, the open one is
        // closed first.
        if (stepObject[currentStep] != null)
        {
            CheckStepObjectIsMiniGame(stepObject[currentStep]);
        }
    }

    public void SetHintPlayingAsCurrentHint () {
        hintPlaying = currentHint;
    }

    void CheckHintFinished () {
        // CheckCurrentStep has moved to a step of a later hint, so the playing hint is over. For
        // example, hintPlaying 1 with the next undone step in hint 2 gives currentHint 2. When all
        // steps are done, hintPlaying becomes -1, and that also lands here if hint numbers are not
        // negative.
        if (hintPlaying < currentHint) {
            playHint = false;
            canPlayNextStep = false;
            hintPlaying = -1;

            // Zoom is given back only if the last finished step was not a mini-game controller and
            // no background object is open.
            if(stepObject[lastDoneStep] == null || stepObject[lastDoneStep].GetComponent<MiniGameContrloller>() == null)
            {
                if ((BackgroundController.instance != null && BackgroundController.instance.opened == null) || (BackgroundControllerMuzickoLvl1.instance != null && BackgroundControllerMuzickoLvl1.instance.opened == null))
                {
                    TouchController.instance.SetZoomEnabled(true);
                }
            }


            // With no hints left, the button stays clickable; otherwise it stays clickable only
            // while steps remain.
            if (PlayerPrefs.GetInt("hintsLeft") == 0) {
                useHintBtn.interactable = true;
            } else {
                useHintBtn.interactable = !allDone;
            }
            
        } else {
            // The same hint goes on: zoom stays off and Update plays its next step.
            TouchController.instance.ZoomOutAndDisableZoom(0.2f);
            canPlayNextStep = true;
        }
    }

    public void SetEnableNextSteps (bool b) {
        enableCheckSteps = b;
    }

    public void SetStepDoneAfter(int index)
    {
        StartCoroutine(doneDeley(index));
    }

    /// <summary>
    /// Seconds that doneDeley waits before marking a step done.
    /// </summary>
    float deleyStepDone = 0.1f;

    public void SetDeleyStepDone(float f) {
        this.deleyStepDone = f;
    }

    IEnumerator doneDeley(int index)
    {
        // Unlike SetStepDone, this ignores allDone and does not update lastDoneStep. Colliders
        // come back after delay, counted from when the wait ends.
        yield return new WaitForSeconds(deleyStepDone);
        Invoke("ActivateAllColliderComponent", delay);
        stepsDone[index] = true;

        if (enableCheckSteps)
        {
            CheckCurrentStep();
            CheckHintFinished();
        }
    }

    public void SetStepDone (int index) {

        // Once all steps are done, later calls are ignored.
        if (!allDone)
        {
            lastDoneStep = index;
            stepsDone[index] = true;
            Invoke("ActivateAllColliderComponent", delay);

            if (enableCheckSteps)
            {
                CheckCurrentStep();
                CheckHintFinished();
            }
        }
    }

    public void SetDoneExceptLast () {
        // All steps but the last are marked done. This makes the last step current but does not
        // run CheckHintFinished.
        lastDoneStep = stepsDone.Length - 2;
        for (int i = 0; i < stepsDone.Length - 1; ++i)
            stepsDone[i] = true;

        CheckCurrentStep();
    }

    public void SetStepNotDone (int index) {
        // Once the door is opened, steps can no longer be reset.
        if (!Level.doorOpened) {
            stepsDone[index] = false;
            CheckCurrentStep();
            CheckHintFinished();
        }
    }

    public void SetStepsNotDone (int hintID) {
        for (int i = 0; i < stepsHint.Length; ++i)
        {
            if (stepsHint[i] == hintID)
            {
                stepsDone[i] = false;
            }
        }
        CheckCurrentStep();
        CheckHintFinished();
    }

    public void SetNextStepDoneAfter (float sec) {
        Invoke("SetNextStepDone", sec);
    }

    public void SetNextStepDone () {
        SetStepDone(currentStep);
    }

    public void SetStepsDone (int hintID) {
        for (int i = 0; i < stepsHint.Length; ++i)
            if (stepsHint[i] == hintID)
                stepsDone[i] = true;

        CheckCurrentStep();
        CheckHintFinished();
    }

    public void SetKypadStepsNotDone (int hintID) {
        bool alreadyDone = true;
        // Only the first step with this hint number is set to done; the rest are reset. For
        // stepsHint {0,2,2,2} and hintID 2, step 1 is done and steps 2 and 3 are not.
        for (int i = 0; i < stepsHint.Length; ++i) {
            if (stepsHint[i] == hintID) {
                stepsDone[i] = alreadyDone;
                alreadyDone = false;
            }
        }

        CheckCurrentStep();
        CheckHintFinished();
    }

    void CheckCurrentStep () {
        // The search goes by array order, not by hint number.
        for (int i = 0; i < stepsDone.Length; ++i) {
            if (!stepsDone[i])
            {
                currentStep = i;
                currentHint = stepsHint[i];
                return;
            }
        }
        allDone = true;
        TouchController.zoomEnabled = true;
        hintPlaying = -1;
        // When everything is done, the hint button is enabled only if the stored hintsLeft count
        // is 0.
        if (PlayerPrefs.GetInt("hintsLeft") == 0) {
            useHintBtn.interactable = true;
        } else {
            useHintBtn.interactable = false;
        }
        Debug.Log("repeat interactive true");
    }

    void DeactivateClick () {
        UIObjectClickEvents[] uoce = gameObject.GetComponentsInChildren<UIObjectClickEvents>();
        for (int i = 0; i < uoce.Length; ++i) {
            uoce[i].enabled = false;
        }

        ObjectClickEvents2D[] oce2D = gameObject.GetComponentsInChildren<ObjectClickEvents2D>();
        for (int i = 0; i < oce2D.Length; ++i) {
            oce2D[i].enabled = false;
        }
    }

    public void DeactivateAllColliderComponent (GameObject obj) {
        // Isolation happens only while a hint is playing. Colliders that are turned off here are
        // recorded, so ActivateAllColliderComponent can restore them.
        if (playHint) {
            objekat = obj;
            if (obj.GetComponent<Collider>() != null)
                obj.GetComponent<Collider>().enabled = true;

            // When the target is a mini game, the other mini games' colliders are turned off too.
            if (BackgroundController.instance.IsMiniGame(obj)) {
                for (int i = 0; i < BackgroundController.instance.miniGames.Length; ++i) {
                    if (BackgroundController.instance.miniGames[i] != obj) {
                        if (BackgroundController.instance.miniGames[i].GetComponent<Collider>() != null) {
                            BackgroundController.instance.miniGames[i].GetComponent<Collider>().enabled = false;
                            disabled.Add(BackgroundController.instance.miniGames[i].GetComponent<Collider>());
                        }
                    }
                }
            }

            // Only colliders in this object's own hierarchy are scanned. Colliders on children of
            // obj count as other objects, but those named "blocker" are left alone.
            Collider[] colliders = gameObject.GetComponentsInChildren<Collider>();
            for (int i = 0; i < colliders.Length; ++i) {
                if (colliders[i].gameObject != obj && !colliders[i].name.Equals("blocker")) {
                    colliders[i].enabled = false;
                    disabled.Add(colliders[i]);
                }
            }

            Collider2D[] collider2Ds = gameObject.GetComponentsInChildren<Collider2D>();
            for (int i = 0; i < collider2Ds.Length; ++i) {
                if (collider2Ds[i].gameObject != obj && !collider2Ds[i].name.Equals("blocker") ) {
                    collider2Ds[i].enabled = false;
                    disabled2D.Add(collider2Ds[i]);
                }
            }

            // Click handlers are turned on only on obj and off everywhere else.
            UIObjectClickEvents[] uoce = gameObject.GetComponentsInChildren<UIObjectClickEvents>();
            for (int i = 0; i < uoce.Length; ++i) {
                if (uoce[i].gameObject != obj) {
                    uoce[i].enabled = false;
                } else {
                    uoce[i].enabled = true;
                }
            }

            ObjectClickEvents2D[] oce2D = gameObject.GetComponentsInChildren<ObjectClickEvents2D>();
            for (int i = 0; i < oce2D.Length; ++i) {
                if (oce2D[i].gameObject != obj) {
                    oce2D[i].enabled = false;
                } else {
                    oce2D[i].enabled = true;
                }
            }
        }
    }

    IEnumerator DeactivateAllColliderComponentDeley(GameObject obj)
    {
        yield return new WaitForSeconds(0.1f);
        DeactivateAllColliderComponent(obj);
    }

    List<Collider> disabled = new List<Collider>();
    List<Collider2D> disabled2D = new List<Collider2D>();

    public void ActivateAllColliderComponent () {
        foreach (Collider c in disabled) {
            // A recorded mini-game collider stays off while any object is opened. It is still
            // removed from the list below, so it is not restored later.
            if (c != null && (!BackgroundController.instance.IsMiniGame(c.gameObject) || BackgroundController.instance.opened == null)) {
                if (c != null)
                {
                    c.enabled = true;
                }
            }
        }
        foreach (Collider2D d in disabled2D) {
            if (d != null)
                d.enabled = true;
        }
        disabled.Clear();
        disabled2D.Clear();

        // Every click handler in the hierarchy is turned on, whatever its state was before
        // isolation.
        UIObjectClickEvents[] uoce = gameObject.GetComponentsInChildren<UIObjectClickEvents>();
        for (int i = 0; i < uoce.Length; ++i) {
            uoce[i].enabled = true;
        }

        ObjectClickEvents2D[] oce2D = gameObject.GetComponentsInChildren<ObjectClickEvents2D>();
        for (int i = 0; i < oce2D.Length; ++i) {
            oce2D[i].enabled = true;
        }
    }

    public void ActivateAllColliderInObject (GameObject o) {
        Collider[] colls = o.GetComponents<Collider>();
        for (int i = 0; i < colls.Length; ++i) {
            colls[i].enabled = true;
        }
    }

    public void CheckStepObjectIsMiniGame (GameObject obj) {
        // bc must be set, another object must be open and the new object must be a mini game. The
        // open object's clicks are cut at once, and its collider and handlers are reset after 1.1
        // seconds.
        if (bc != null && bc.opened != null && bc.opened != obj && BackgroundController.instance.IsMiniGame(obj)) {
            bc.opened.GetComponent<ObjectClickEvents>().DisableAll();
            StartCoroutine(EnableColliderAfter(false, bc.opened, 1.1f));
            bc.CloseOpenedObject();
        }
    }

    public IEnumerator EnableColliderAfter (bool enabled, GameObject o, float sec) {
        yield return new WaitForSeconds(sec);
        // The collider is changed only if a hint is still playing at that moment; the click
        // handlers are turned back on in either case.
        if (playHint) {
            if (o.GetComponent<Collider>() != null)
                o.GetComponent<Collider>().enabled = enabled;
        }
        if (o.GetComponent<ObjectClickEvents>() != null) {
            o.GetComponent<ObjectClickEvents>().enabled = true;
            o.GetComponent<ObjectClickEvents>().EnableAll();
        } else if (o.GetComponent<UIObjectClickEvents>() != null) {
            o.GetComponent<UIObjectClickEvents>().enabled = true;
        }
    }

    bool secoundTime;
    public void InsertCurrentHintInNext () {
        // This runs only on the first call for this instance: every step of the current hint moves
        // to the next number. With currentHint 1, {0,1,1,2} becomes {0,2,2,2}.
        if (!secoundTime) {
            for (int i = 0; i < stepsHint.Length; ++i) {
                if (stepsHint[i] == currentHint) {
                    stepsHint[i]++;
                }
            }
        }
        secoundTime = true;
    }

    bool secoundTimeStep;
    public void InsertStepInNextHint (int stepId) {

        if (!secoundTimeStep) {
            // Only the first call has an effect; the step gets the number one above the current
            // hint.
            stepsHint[stepId] = currentHint + 1;
            secoundTimeStep = true;
        }
    }

    public void InsertStepInNextHintSecondTime (int stepID) {
        // This has no guard, so every call raises the step's hint number by one.
        stepsHint[stepID]++;
    }

    public void InsertHintAsCurrent (int index) {
        stepsHint[index] = currentHint;
        CheckCurrentStep();
    }

    public void ChangeHintId (int index, int hintIndex) {
        stepsHint[index] = hintIndex;
        CheckCurrentStep();
    }

    public void SetHintBtnInteractive (bool b) {
        useHintBtn.interactable = b;
        Debug.Log("repeat interactive " + b);
    }

    public void SetHintBtnInteractiveDelay (float b) {
        Invoke("EnableHintBtnIfNoHint", b);
    }

    public void SetHintBtnInteractiveDelayPlayingHint (float b) {
        Invoke("EnableHintBtn", b);

    }

    public void SetHintBtnInteractiveDelayFalse (float b) {
        Invoke("DisableHintBtnIfNoHint", b);
    }

    /// <summary>
    /// Each of these runs after the delay passed to its Set method. The button changes only if no
    /// hint is playing at that moment.
    /// </summary>
    void EnableHintBtnIfNoHint () {
        if (!playHint) {
            useHintBtn.interactable = true;
        }
    }
    void DisableHintBtnIfNoHint () {
        if (!playHint) {
            useHintBtn.interactable = false;
        }
    }

    void EnableHintBtn () {
        Debug.Log(useHintBtn.interactable);
        // Unlike the methods above, this enables the button even while a hint is playing.
        useHintBtn.interactable = true;
        Debug.Log(useHintBtn.interactable);
    }

    public void SetSkipBtnInteractive (bool b) {
        if (useSkipBtn != null)
            useSkipBtn.interactable = b;
    }

    public void SetBackBool (bool b) {
        BackButton.listenEscape = b;
    }

    public void SetTouchInteractable (bool b) {
        TouchController.interactable = b;
    }

    private GameObject objekat;

    /// <summary>
    /// Same as SetStepDone, except the colliders isolated for the step are not restored.
    /// </summary>
    public void SetStepDoneNoCollider (int index) {
        if (!allDone)
        {
            lastDoneStep = index;
            stepsDone[index] = true;

            if (enableCheckSteps)
            {
                CheckCurrentStep();
                CheckHintFinished();
            }
        }
    }

    public void CheckToContinue (int hint, int step) {
        // This sets the position directly and leaves stepsDone untouched. Because hintPlaying
        // equals currentHint, the hint counts as still playing.
        currentStep = step;
        currentHint = hint;
        hintPlaying = hint;
        Debug.Log(currentHint + " " + currentStep);
    }

    public void SetNextStepDoneNoColliderImpact()
    {
        // Unlike SetStepDone, this has no allDone check and marks the current step directly.
        lastDoneStep = currentStep;
        stepsDone[currentStep] = true;

        if (enableCheckSteps)
        {
            CheckCurrentStep();
            CheckHintFinished();
        }
    }
}

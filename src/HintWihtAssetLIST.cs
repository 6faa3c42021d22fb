/*
 * Runs a step-by-step book hint as parallel lists that grow one step ahead of play. Start seeds
 * step 0 and resets the shared counters. PlayHint arms playback, after which Update schedules
 * steps[currentStep] after delay seconds and appends the next step built from redosledListnera.
 * Outside code reports progress through SetStepDone or SetNextStepDone. These advance currentStep
 * and either allow the next step to run or end playback once currentHint moves past hintPlaying.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class HintWihtAssetLIST : MonoBehaviour
{
    public Book5_3 knjiga;
    public PointerAnim pointer;
    public OnEnableOnDisable pointerClick; //klik pokert spline
    public Transform nextLevel; //pokazuje strelica na next level
    public static HintWihtAssetLIST instance;
    public BackgroundController bc; //bc sadrzi reference na background elemente

    /// <summary>
    /// Each entry is mapped by the switch in AddNewStep to a step method. For example, 23 becomes
    /// Book2_3, which calls PlayHintStart(2) then PlayHintEnd(3).
    /// </summary>
    private int[] redosledListnera = new int[]
    {
        23, 13, 12, 31, 32, 12, 31, 21, 23, 13, 21, 32, 31, 21, 23, 13, 12, 32, 13, 23, 21, 31, 32, 13, 12, 32, 13, 23, 21, 31, 23, 12, 13, 23, 12, 32, 31, 21, 32, 13, 12, 32, 31, 21, 23, 13, 21, 32, 31, 21, 32, 13, 12, 32, 13, 21, 23, 13, 12, 32, 31, 21, 32, 13, 12, 32
    };

    /// <summary>
    /// steps, stepsHint, stepObject and stepsDone are always appended together, so one index names
    /// the same step in all four.
    /// </summary>
    public List<UnityEvent> steps;
    public List<int> stepsHint; //pomocu ovoga znamo do kog hinta ima pravo da igra
    public List<GameObject> stepObject; //referenca na objekat za zatvaranje posle tog koraka ako treba
    public List<bool> stepsDone;//da li je uradio odredjene korake

    /// <summary>
    /// Static, so shared by all instances; Start resets them.
    /// </summary>
    public static int currentStep;
    public static int currentHint;
    public static int hintPlaying;

    public bool playHint;
    bool canPlayNextStep;

    static public Button useHintBtn;

    public bool pointerAtEnd; //da li je poslednji
    public UnityEvent DoAfterDoorOpen; //poziva se u play hint ukoliko je pointer na poslednjoj sceni ne izvrsava se reset

    public float delay;

    void Start()
    {

        // Read in Start, so LevelController.instance must already be assigned.
        useHintBtn = LevelController.instance.useHintBtn;
        #region INIT

        UnityEvent event_0 = new UnityEvent();
        event_0.AddListener(knjiga.RestartAll);
        event_0.AddListener(Book3_1);
        steps.Add(event_0); //1
        stepsHint.Add(0);
        stepObject.Add(null);
        stepsDone.Add(false);
        #endregion

        //POCETNO IZREDA INT PROMENLJIVE
        currentStep = 0;
        currentHint = 0;
        hintPlaying = -1;
        instance = this;
    }

    void Update()
    {
        // canPlayNextStep is cleared at once, so a step is scheduled only once until
        // CheckHintFinished sets it again.
        if (playHint && canPlayNextStep && stepsDone[currentStep] == false)
        {
            canPlayNextStep = false;

            if (bc != null)
                bc.StopAllCoroutines();

            // The call is delayed by the delay field; AddNewStep runs now, so the list entry for
            // the following step exists before this step is marked done.
            Invoke("DeactivateColliderAndInvokeStep", delay);
            AddNewStep();
        }
    }

    public void SetDelay(float i)
    {
        delay = i;
    }

    void DeactivateColliderAndInvokeStep()
    {
        steps[currentStep].Invoke();
    }
    public void PlayHint()
    {
        LevelController.instance.LevelUIDialogs.SetActive(false);
        // Once the door is open and the pointer is at the end, DoAfterDoorOpen runs instead and
        // playback is not started.
        if (Level.doorOpened && pointerAtEnd)
        {
            LevelController.instance.useHintBtn.interactable = false; //one wd  dugme postane interactive kad se sacuva stanje
            Debug.Log("repeat interactive false");
            DoAfterDoorOpen.Invoke();
            return;
        }

        hintPlaying = currentHint;

        canPlayNextStep = true;

        playHint = true;

        //start pokretanja

        TouchController.instance.ZoomOutAndDisableZoom(.2f);
        useHintBtn.interactable = false;
        // Shortens the help-arrow timer by 10 only when it is above 10: 14 becomes 4, while 8
        // stays 8.
        if (ArrowToHelp.instance.timePass > 10)
        {
            ArrowToHelp.instance.timePass -= 10;
        }
    }

    public void SetStepDone(int index)
    {
        // currentStep becomes index + 1 whatever its previous value. Completion is recorded before
        // the hint counters are checked.
        steps[currentStep] = null;
        currentStep = index + 1;

        stepsDone[index] = true;

        CheckCurrentHint();
        CheckHintFinished();
    }

    void CheckCurrentHint()
    {
        // Reaching step 68 moves to hint 1, which makes CheckHintFinished stop a playback that
        // began under hint 0.
        if (currentStep == 68)
        {
            currentHint = 1;
        }
    }

    void CheckHintFinished()
    {
        // With hintPlaying 0 and currentHint 1, playback stops and hintPlaying resets to -1;
        // otherwise the next step may be scheduled.
        if (hintPlaying < currentHint)
        {
            playHint = false;
            canPlayNextStep = false;
            hintPlaying = -1;
        }
        else
        {
            canPlayNextStep = true;
        }
    }

    public void SetNextStepDone()
    {
        SetStepDone(currentStep);
    }

    void AddNewStep()
    {
        // Within the table, the entry picks a Book step. Exactly at its end, a step hides the
        // pointer and points at nextLevel. Past the end, each new step is empty and tagged with
        // hint 1.
        if (currentStep < redosledListnera.Length)
        {
            int i = redosledListnera[currentStep];
            UnityEvent event_0 = new UnityEvent();

            switch (i)
            {
                case 12:
                    event_0.AddListener(Book1_2);
                    steps.Add(event_0); //1
                    break;
                case 13:
                    event_0.AddListener(Book1_3);
                    steps.Add(event_0); //1
                    break;
                case 21:
                    event_0.AddListener(Book2_1);
                    steps.Add(event_0); //2
                    break;
                case 23:
                    event_0.AddListener(Book2_3);
                    steps.Add(event_0); //2
                    break;
                case 31:
                    event_0.AddListener(Book3_1);
                    steps.Add(event_0); //3
                    break;
                case 32:
                    event_0.AddListener(Book3_2);
                    steps.Add(event_0); //3
                    break;

                default:
                    break;
            }

            stepsHint.Add(0);
            stepObject.Add(null);
            stepsDone.Add(false);
        }
        else if (currentStep == redosledListnera.Length)
        {
            UnityEvent event_finish = new UnityEvent();
            event_finish.AddListener(pointer.Deactivate);
            event_finish.AddListener(ClickDoorHint);
            steps.Add(event_finish);

            stepsHint.Add(0);
            stepObject.Add(null);
            stepsDone.Add(false);
        }
        else
        {
            UnityEvent event_finish = new UnityEvent();
            steps.Add(event_finish);
            stepsHint.Add(1);
            stepObject.Add(null);
            stepsDone.Add(false);
        }
    }

    void ClickDoorHint()
    {
        // Points the click animation at the next-level transform.
        pointerClick.SetPosition(nextLevel);
    }

    /// <summary>
    /// Each BookX_Y method calls PlayHintStart with X and PlayHintEnd with Y.
    /// </summary>
    void Book1_2()
    {
        knjiga.PlayHintStart(1);
        knjiga.PlayHintEnd(2);
    }

    void Book1_3()
    {
        knjiga.PlayHintStart(1);
        knjiga.PlayHintEnd(3);
    }

    void Book2_1()
    {
        knjiga.PlayHintStart(2);
        knjiga.PlayHintEnd(1);
    }

    void Book2_3()
    {
        knjiga.PlayHintStart(2);
        knjiga.PlayHintEnd(3);
    }

    void Book3_1()
    {
        knjiga.PlayHintStart(3);
        knjiga.PlayHintEnd(1);
    }

    void Book3_2()
    {
        knjiga.PlayHintStart(3);
        knjiga.PlayHintEnd(2);
    }
}

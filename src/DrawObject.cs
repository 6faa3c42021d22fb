/*
 * Lets the player connect dots into line figures and checks each finished stroke against a list of
 * target drawings. Each connection instantiates the line prefab under the first child, and while
 * followMouse is set, Update keeps the current line's end on the pointer. Releasing the mouse
 * while drawing runs CheckDrawing, which compares the lines list with every unfinished
 * FinishedDrawings entry. A match marks hint steps, fades that drawing's sprite and clears the
 * board a second later through ShowDrawing, while a miss clears it through Restart. When all
 * drawings are finished, CheckFinish starts a timed sequence, and PrintPaper swaps the paper once
 * paperReady, kertridzReady and allFinished are all true.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DrawObject : MonoBehaviour
{
    public GameObject lineRendererPrefab;
    public GameObject pointerDrag;
    public GameObject pointerClick;
    public GameObject paperOne;
    public GameObject paperTwo;
    public BoxCollider printer;

    /// <summary>
    /// The line currently being drawn. Each new line replaces it, and other methods reset it to a
    /// neighbouring child after destroying the last one.
    /// </summary>
    LineRenderer lr;
    [HideInInspector]
    public bool followMouse;

    /// <summary>
    /// Ids compared as an unordered set with each drawing's finishedLines. This class only reads
    /// and clears the list.
    /// </summary>
    public List<int> lines = new List<int>();
    public List<FinishedDrawings> finishedDrawings = new List<FinishedDrawings>();

    /// <summary>
    /// One target figure: finishedLines holds the line ids that must match, steps holds the hint
    /// step ids set on a match, and finishedDrawing is the object faded out afterwards. The
    /// finished flag stops the figure from being matched again.
    /// </summary>
    [System.Serializable]
    public class FinishedDrawings
    {
        public bool finished;
        public List<int> finishedLines;
        public int[] steps;
        public GameObject finishedDrawing;
    }
    [HideInInspector]
    public GameObject lastDot;
    [HideInInspector]
    public GameObject previousDot;

    /// <summary>
    /// Static, so every instance shares it. It turns true with the first line and is cleared by a
    /// reset, and Update checks the drawing on mouse release only while it is true.
    /// </summary>
    public static bool drawing;
    private bool paperReady;
    private bool kertridzReady;
    [HideInInspector]
    public bool allFinished;
    /// <summary>
    /// Set by AddNewLine, whose line has no pointer-following end, so checks skip destroying a
    /// trailing line. It is cleared in ShowDrawing or after a failed check in hint mode.
    /// </summary>
    private bool newLineClick;
    private bool check;
    /// <summary>
    /// True between a match and ShowDrawing, and it blocks Update during that time.
    /// </summary>
    private bool show;


    private void Start()
    {
        drawing = false;
        lastDot = null;
        previousDot = null;
        lr = null;
    }

    /// <summary>
    /// The two increments leave index 0 at the start point and index 1 for the pointer end, which
    /// Update writes while followMouse holds.
    /// </summary>
    public void StartDrawing(Vector3 startPos)
    {
        GameObject line = Instantiate(lineRendererPrefab, transform.position, Quaternion.identity, transform.GetChild(0).transform);
        lr = line.GetComponent<LineRenderer>();

        drawing = true;
        lr.positionCount++;
        lr.SetPosition(0, startPos);
        lr.positionCount++;
        followMouse = true;
    }
    /// <summary>
    /// Pins the current line's end on the dot, then starts a new line from the same dot, so
    /// consecutive dots form a chain. In hint mode it also advances the hint and hides the drag
    /// pointer.
    /// </summary>
    public void AddLine(Vector3 dotPos)
    {
        followMouse = false;
        lr.SetPosition(1, dotPos);

        GameObject line = Instantiate(lineRendererPrefab, transform.position, Quaternion.identity, transform.GetChild(0).transform);

        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.DOTS_CONNECTED);
        lr = line.GetComponent<LineRenderer>();
        drawing = true;
        lr.positionCount++;
        lr.SetPosition(0, dotPos);
        lr.positionCount++;
        followMouse = true;
        if (HintWithAssets.instance.playHint)
        {
            HintWithAssets.instance.SetNextStepDone();
            pointerDrag.SetActive(false);
            HintWithAssets.instance.SetDelay(0);
        }
    }
    /// <summary>
    /// Draws a finished segment from previousDot to dotPos with no pointer-following end.
    /// previousDot must already be set, because this class only ever sets it to null.
    /// </summary>
    public void AddNewLine(Vector3 dotPos)
    {
        followMouse = false;
        newLineClick = true;
        GameObject line = Instantiate(lineRendererPrefab, transform.position, Quaternion.identity, transform.GetChild(0).transform);
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.DOTS_CONNECTED);

        lr = line.GetComponent<LineRenderer>();
        lr.positionCount++;
        lr.SetPosition(0, previousDot.transform.position);
        lr.positionCount++;
        lr.SetPosition(1, dotPos);

        drawing = true;
        if (HintWithAssets.instance.playHint)
        {
            HintWithAssets.instance.SetNextStepDone();
            pointerDrag.SetActive(false);
            HintWithAssets.instance.SetDelay(0);
        }
    }

    private void Update()
    {
        if (TouchController.interactable && !show)
        {
            if (followMouse)
            {
                Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
                // ScreenToWorldPoint takes z as the distance from the camera, so the pointer end
                // lies 8 units in front of it.
                mousePos.z = 8;
                Vector3 objectPos = Camera.main.ScreenToWorldPoint(mousePos);

                lr.SetPosition(1, objectPos);
            }
            // Releasing the primary button ends a stroke. This is checked only while input is
            // allowed and no matched drawing is being shown.
            if (Input.GetMouseButtonUp(0) && drawing)
            {
                CheckDrawing();
                Debug.Log("Ode ovde interactable!");
            }
        }
    }
    /// <summary>
    /// Wipes every line and the remembered dots after a failed attempt. In hint mode it does
    /// nothing, and CheckDrawing handles that case itself.
    /// </summary>
    private void Restart()
    {
        if (HintWithAssets.instance.playHint)
            return;
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ERROR);

        lr.positionCount = 0;
        followMouse = false;
        lastDot = null;
        previousDot = null;
        // Unity's Destroy takes effect after the current frame, so child indices stay valid while
        // this loop runs.
        for (int i = 0; i < transform.GetChild(0).childCount; i++)
        {
            Destroy(transform.GetChild(0).GetChild(i).gameObject);
        }

        lines.Clear();
        drawing = false;
    }

    public void CheckDrawing()
    {
        for (int i = 0; i < finishedDrawings.Count; i++)
        {
            if (!finishedDrawings[i].finished)
            {
                if (lines.Count == finishedDrawings[i].finishedLines.Count)
                {
                    check = true;
                    for (int k = 0; k < lines.Count; k++)
                    {

                        if (!finishedDrawings[i].finishedLines.Contains(lines[k]))
                        {
                            check = false;
                            break;
                        }
                    }
                    if (check)
                    {
                        Debug.Log("<color=green>Good combo! " + i + "</color>");
                        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.REWARD);

                        TouchController.interactable = false;
                        show = true;
                        followMouse = false;
                        // Without newLineClick the last line still follows the pointer. lr moves
                        // to the line before it and the trailing line is destroyed, so only
                        // connected segments stay on screen.
                        if (!newLineClick)
                        {
                            lr = lr.transform.parent.GetChild(lr.transform.parent.childCount - 2).GetComponent<LineRenderer>();
                            Destroy(transform.GetChild(0).GetChild(transform.GetChild(0).childCount - 1).gameObject);

                        }

                        // These colliders stay off until ShowDrawing re-enables them one second
                        // later, so no dot can be hit while the match is shown.
                        BoxCollider[] allChildren = GetComponentsInChildren<BoxCollider>();

                        // disable your colliders
                        foreach (BoxCollider col in allChildren)
                        {
                            col.enabled = false;
                        }

                        Invoke("ShowDrawing", 1);

                        if (!newLineClick)
                        {
                            if (HintWithAssets.instance.playHint)
                            {
                                HintWithAssets.instance.SetNextStepDone();
                                Debug.Log("HINT DONE ?");
                            }
                        }
                        // Marks the matched drawing's own steps. The switch then adds one extra
                        // step per drawing index, index 0 also hands input back at once, and
                        // indices above 3 only log an error.
                        for (int j = 0; j < finishedDrawings[i].steps.Length; j++)
                        {
                            HintWithAssets.instance.SetStepDone(finishedDrawings[i].steps[j]);
                        }
                        switch (i)
                        {
                            case 0:
                                if (!HintWithAssets.instance.stepsDone[14])
                                {
                                    HintWithAssets.instance.SetStepDone(14);
                                }
                                HintWithAssets.instance.ChangeHintId(8, 4);
                                transform.parent.parent.GetComponent<MiniGameContrloller>().ActivateListenerOnClose(0);
                                TouchController.interactable = true;
                                break;
                            case 1:
                                if (!HintWithAssets.instance.stepsDone[22])
                                    HintWithAssets.instance.SetStepDone(22);
                                break;
                            case 2:
                                if (!HintWithAssets.instance.stepsDone[29])
                                    HintWithAssets.instance.SetStepDone(29);
                                break;
                            case 3:
                                if (!HintWithAssets.instance.stepsDone[38])
                                    HintWithAssets.instance.SetStepDone(38);
                                pointerClick.gameObject.SetActive(false);
                                break;
                            default:
                                Debug.LogError("Error!");
                                break;
                        }
                        // finished must be set before CheckFinish, which needs every drawing
                        // finished.
                        finishedDrawings[i].finished = true;
                        finishedDrawings[i].finishedDrawing.GetComponent<FadeInSpriteBetter>().FadeOut();
                        CheckFinish();
                        Invoke("PointerDragDelay", 0.02f);
                        return;
                    }
                }
            }
        }
        // Outside hint mode Restart clears everything. In hint mode Restart returns early, so a
        // trailing pointer line is removed here instead and the rest of the drawing is kept.
        Restart();
        if (HintWithAssets.instance.playHint)
        {
            if (followMouse && !newLineClick)
            {
                followMouse = false;

                // With more than one line, the second to last becomes current; otherwise the first
                // child is used.
                if (lr != null && lr.transform.parent.childCount > 1)
                    lr = lr.transform.parent.GetChild(lr.transform.parent.childCount - 2).GetComponent<LineRenderer>();
                else
                    lr = lr.transform.parent.GetChild(0).GetComponent<LineRenderer>();
                Destroy(transform.GetChild(0).GetChild(transform.GetChild(0).childCount - 1).gameObject);
                return;
            }

            newLineClick = false;
        }
    }

    /// <summary>
    /// Runs 0.02 s after a match to hide both pointers and reactivate the close listener.
    /// </summary>
    void PointerDragDelay()
    {
        HintWithAssets.instance.SetDelay(1); pointerDrag.SetActive(false);
        pointerClick.gameObject.SetActive(false);
        transform.parent.parent.GetComponent<MiniGameContrloller>().ActivateListenerOnClose(0);
    }

    /// <summary>
    /// Ends the one-second display of a match. Input and colliders come back, all lines are
    /// destroyed and lines is cleared, so the next figure starts from nothing.
    /// </summary>
    void ShowDrawing()
    {
        TouchController.interactable = true;

        BoxCollider[] allChildren = GetComponentsInChildren<BoxCollider>();

        foreach (BoxCollider col in allChildren)
        {
            col.enabled = true;
        }
        lr.positionCount = 0;
        followMouse = false;
        lastDot = null;
        previousDot = null;
        for (int i = 0; i < transform.GetChild(0).childCount; i++)
        {
            Destroy(transform.GetChild(0).GetChild(i).gameObject);
        }

        lines.Clear();
        // A match made through AddNewLine while hint 3 is current advances the hint one more step.
        if (newLineClick && HintWithAssets.currentHint == 3)
        {
            Debug.Log("OVDE ODE! HINT");
            HintWithAssets.instance.SetNextStepDone();
        }

        newLineClick = false;
        show = false;
        drawing = false;


        if (HintWithAssets.instance.playHint)
        {
            pointerDrag.gameObject.SetActive(true);

        }
    }

    /// <summary>
    /// Clears the hint steps of only the first unfinished drawing, then stops.
    /// </summary>
    void DeactivateSteps()
    {
        for (int i = 0; i < finishedDrawings.Count; i++)
        {
            if (!finishedDrawings[i].finished)
            {
                for (int j = 0; j < finishedDrawings[i].steps.Length; j++)
                {
                    HintWithAssets.instance.SetStepNotDone(finishedDrawings[i].steps[j]);
                }
                return;
            }
        }
    }

    /// <summary>
    /// Once every drawing is finished, input is locked and a timed sequence runs; this also happens
    /// when the list is empty. Hint steps follow at 0.1 s, the achievement sound and animation
    /// change at 1 s, and a print attempt at 2 s.
    /// </summary>
    public void CheckFinish()
    {
        bool check = true;
        for (int i = 0; i < finishedDrawings.Count; i++)
        {
            if (!finishedDrawings[i].finished)
            {
                check = false;
                break;
            }
        }
        if (check)
        {
            Debug.Log("<color=blue>All done!</color>");
            TouchController.interactable = false;
            Invoke("SetHintStepsDone", 0.1f);
            DestroyColliders();
            transform.parent.parent.GetComponent<MiniGameContrloller>().DeactivateListenerOnClose(6);
            allFinished = true;
            Invoke("Delay", 1f);
            Invoke("PrintPaper", 2f);
            Destroy(transform.parent.parent.GetComponent<BoxCollider>());
        }
    }

    void SetHintStepsDone()
    {
        HintWithAssets.instance.SetStepsDone(3);
    }

    /// <summary>
    /// Starts at index 1, skipping the first child that holds the lines.
    /// </summary>
    void DestroyColliders()
    {
        for (int i = 1; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).GetComponent<BoxCollider>());
        }
    }

    void Delay()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
        transform.parent.GetComponent<SetAnimationBool>().setBoolFalse("Front");
    }

    /// <summary>
    /// The printer collider is destroyed whenever kertridzReady is already true, and then a print
    /// is tried.
    /// </summary>
    public void SetPaperReady(bool b)
    {
        paperReady = b;
        if (kertridzReady)
        {
            Destroy(printer);
        }
        PrintPaper();
    }
    public void SetKertridzReady(bool b)
    {
        kertridzReady = b;
        if (paperReady)
        {
            Destroy(printer);
        }
        PrintPaper();
    }

    /// <summary>
    /// Always restores input. The paper swaps only when all three flags hold, so whichever of the
    /// setters or the 2 s call from CheckFinish comes last performs the swap.
    /// </summary>
    public void PrintPaper()
    {
        TouchController.interactable = true;
        if (paperReady && allFinished && kertridzReady)
        {
            paperOne.GetComponent<FadeInSpriteBetter>().FadeOut();
            paperTwo.SetActive(true);
        }
    }



}

/*
 * Moves one crane part by pointer drag, either sideways or up and down, and marks guided hint
 * steps as the part reaches set spots. Press and Drag move it sideways only while canMove is true.
 * PressKuka and DragKuka move it vertically only while canMove is false, so that flag picks the
 * mode and the hint code flips it. Every handler returns at once during the 1.2 s block after
 * Start and once Level.doorOpened is set. CheckHintsDone replays hint progress when a hint
 * resumes, and CheckWhereItComesFrom must run before a hinted drag so the side test in Drag is
 * right.
 */
using UnityEngine;

public class DizalicaNew : MonoBehaviour
{
    /// <summary>
    /// Last pointer world point for sideways drags. Vector3.zero means no press was seen yet, and
    /// Drag then calls Press to set it.
    /// </summary>
    private Vector3 oldPosition;
    /// <summary>
    /// Same role as oldPosition for vertical drags, with the same zero check in DragKuka.
    /// </summary>
    private Vector3 oldPosKuka;

    public PaletaMove paleta;
    public GameObject pointerDrag;

    /// <summary>
    /// True selects sideways dragging and false selects vertical dragging. It stays false until
    /// DestroyAnimator or a finished hint step sets it.
    /// </summary>
    private bool canMove;

    // In case of zoom
    float offset;

    // Hint variable
    bool block;
    /// <summary>
    /// Set once the sideways hint snap has fired, so it fires at most one time.
    /// </summary>
    bool once;
    /// <summary>
    /// True when the part started at x &lt;= 1. It picks which edge of the 1 to 1.15 target band
    /// the hint test in Drag watches.
    /// </summary>
    bool comefromLeft;
    /// <summary>
    /// Set by SetKukaHint; DragKuka then finishes step 6 once y passes 1.
    /// </summary>
    bool kukaHint;
    bool checkHint;

    private void Start()
    {
        Responsive();

        // Input is ignored for 1.2 s after Start, until ReturnFromBlock lifts the block.
        block = true;
        Invoke("ReturnFromBlock", 1.2f);
    }

    private void ReturnFromBlock()
    {
        block = false;
    }

    // Begin dizalica
    public void Press()
    {
        if (block || Level.doorOpened)
        {
            return;
        }

        if (canMove)
        {
            // Screen y is pinned at 2.8 px, so only the pointer's x moves the point. z is the
            // part's depth from the camera, so ScreenToWorldPoint lands on the part's plane.
            Vector3 mousePos = new Vector3(Input.mousePosition.x, 2.8f, transform.position.z - Camera.main.transform.position.z);
            oldPosition = Camera.main.ScreenToWorldPoint(mousePos);
        }
    }

    public void CheckWhereItComesFrom()
    {
        comefromLeft = transform.position.x <= 1f ? true : false;
    }

    public void Drag()
    {
        if (block || Level.doorOpened)
        {
            return;
        }

        if (canMove)
        {
            if (oldPosition == Vector3.zero)
            {
                Press();
            }

            // Taken before the move. If the move leaves -2..4, the part goes back to this pre-move
            // x instead of stopping at the edge. At x 3.9 a step of +0.5 reaches 4.4, so x returns
            // to 3.9.
            float tempX = Mathf.Clamp(transform.position.x, -2f, 4f);

            Vector3 mousePos = new Vector3(Input.mousePosition.x, 2.8f, transform.position.z - Camera.main.transform.position.z);
            Vector3 temp = Camera.main.ScreenToWorldPoint(mousePos);
            // This local offset hides the field of the same name. Only the pointer delta is added,
            // so the grab point on the part is kept.
            Vector3 offset = temp - oldPosition;
            offset.z = 0;
            transform.position += offset;
            oldPosition = temp;

            // Coming from the left, reaching x >= 1 counts; coming from the right, reaching x <=
            // 1.15 counts. Either way x snaps to 1.12, step 4 is marked and sideways moving stops.
            if (HintWithAssets.instance.playHint && transform.position.x >= 1f && comefromLeft && !once)
            {
                Debug.Log("# # # SET STEP DONE FROM LEFT! # # #");
                HintWithAssets.instance.SetStepDone(Hint.STEP_IDS.STEP_4);
                pointerDrag.SetActive(false);
                Vector3 temppVector = transform.position;
                temppVector.x = 1.12f;
                transform.position = temppVector;
                canMove = false;
                once = true;
            }
            else if (HintWithAssets.instance.playHint && !comefromLeft && transform.position.x <= 1.15f && !once)
            {
                Debug.Log("# # # SET STEP DONE FROM RIGHT! # # #");
                HintWithAssets.instance.SetStepDone(Hint.STEP_IDS.STEP_4);
                pointerDrag.SetActive(false);
                Vector3 temppVector = transform.position;
                temppVector.x = 1.12f;
                transform.position = temppVector;
                canMove = false;
                once = true;
            }


            if (transform.position.x > 4f || transform.position.x < -2f)
            {
                Vector3 temptVector = transform.position;
                temptVector.x = tempX;
                transform.position = temptVector;
            }
        }
    }
    // End dizalica

    public void PressKuka()
    {
        if (block || Level.doorOpened)
        {
            return;
        }

        if (!canMove)
        {
            // Screen x is pinned at 0.2734375 px, so only the pointer's y moves the point.
            Vector3 mousePos = new Vector3(0.2734375f, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
            oldPosKuka = Camera.main.ScreenToWorldPoint(mousePos);
        }
    }
    public void DragKuka()
    {
        if (block || Level.doorOpened)
        {
            return;
        }

        if (!canMove)
        {
            if (oldPosKuka == Vector3.zero)
            {
                PressKuka();
            }

            // The upper limit uses the field offset, which is 0.6 after Responsive, so y stays in
            // -0.6..2.45. As in Drag, a move out of range reverts to the pre-move y.
            float tempY = Mathf.Clamp(transform.position.y, -0.6f, 1.85f + this.offset);

            Vector3 mousePos = new Vector3(0.2734375f, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
            Vector3 temp = Camera.main.ScreenToWorldPoint(mousePos);
            Vector3 offset = temp - oldPosKuka;
            offset.z = 0;
            transform.position += offset;
            oldPosKuka = temp;

            if (transform.position.y > 1.85f + this.offset || transform.position.y < -0.6f)
            {
                Vector3 temptVector = transform.position;
                temptVector.y = tempY;
                transform.position = temptVector;
            }

            // Lifting above y 1 during the hint finishes step 6 and switches this part to sideways
            // moving.
            if (kukaHint && transform.position.y > 1f)
            {
                HintWithAssets.instance.SetStepDone(Hint.STEP_IDS.STEP_6);
                pointerDrag.SetActive(false);
                kukaHint = false;
                canMove = true;
            }
        }
    }

    public void SetKukaHint()
    {
        kukaHint = true;
    }

    /// <summary>
    /// Removes this object's Animator and turns on sideways dragging.
    /// </summary>
    public void DestroyAnimator()
    {
        Destroy(GetComponent<Animator>());
        canMove = true;
    }

    public void CheckHintsDone()
    {
        if (!checkHint)
        {
            Debug.Log("START");
            // Step 4 counts as done if step 5 already is, or if the part already sits in the 1 to
            // 1.15 band.
            if (HintWithAssets.instance.stepsDone[(int)Hint.STEP_IDS.STEP_5])
            {
                HintWithAssets.instance.SetStepDone(Hint.STEP_IDS.STEP_4);
            }
            else
            {
                if (transform.position.x >= 1f && transform.position.x <= 1.15f)
                {
                    HintWithAssets.instance.SetStepDone(Hint.STEP_IDS.STEP_4);
                    pointerDrag.SetActive(false);
                    Debug.Log("transform.position.x");
                }
            }
            Debug.Log("DONE");

            Debug.Log(HintWithAssets.instance.stepsDone[(int)Hint.STEP_IDS.STEP_5]);
            Debug.Log(transform.GetChild(0).transform.position.y);
            // Step 6 is judged on the first child's height. The child carries its own DizalicaNew,
            // and it is that component's canMove that gets set here.
            if (HintWithAssets.instance.stepsDone[(int)Hint.STEP_IDS.STEP_5] && transform.GetChild(0).transform.position.y > 1f)
            {
                HintWithAssets.instance.SetStepDone(Hint.STEP_IDS.STEP_6);
                pointerDrag.SetActive(false);
                kukaHint = false;
                transform.GetChild(0).GetComponent<DizalicaNew>().canMove = true;
            }

            paleta.SetHintDone();

            // With steps 4 to 7 all done, the hint is restarted as the current one.
            if (HintWithAssets.instance.stepsDone[(int)Hint.STEP_IDS.STEP_4] && HintWithAssets.instance.stepsDone[(int)Hint.STEP_IDS.STEP_5] && HintWithAssets.instance.stepsDone[(int)Hint.STEP_IDS.STEP_6] && HintWithAssets.instance.stepsDone[(int)Hint.STEP_IDS.STEP_7])
            {
                HintWithAssets.instance.SetHintPlayingAsCurrentHint();
                HintWithAssets.instance.SetCanPlayNextStepTrue();
                HintWithAssets.instance.playHint = true;
            }

            Debug.Log("Only once!");
            // The side is recorded last, so the next hinted Drag compares against the position at
            // this call.
            CheckWhereItComesFrom();
        }
    }
    
    // Position
    void Responsive()
    {
        // Viewport point (0, 1) at depth 8 is the top edge of the screen. The parent is placed 3.1
        // units below it, so the crane keeps its place under the top whatever the screen size.
        Vector3 topPos = Camera.main.ViewportToWorldPoint(new Vector3(0f, 1f, 8f));
        offset = 0.6f;

        Vector3 temp = transform.parent.position;
        temp.y = topPos.y - 3.1f;
        transform.parent.position = temp;
    }
}

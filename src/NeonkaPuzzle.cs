/*
 * Runs a tile puzzle in which each child of this object is a piece that the player rotates by
 * clicking or swaps by dragging it onto another piece. Entries in pieces are looked up by the
 * child's sibling index, so the list order must match the child order. Each piece's lines are
 * compared element by element with the toConnected pattern of the slot it occupies, and when all
 * match, CheckFinish lights every connection, marks hint steps and schedules Finish and then
 * Taster. A hint path driven through HintWithAssets calls PiecePosition, OtherPosition and
 * RotatePosition to point at one piece at a time and to block the wrong kind of input. Meanwhile
 * CheckDestroy removes colliders from groups of pieces once enough hint steps are done, and
 * switches flash one connection group at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class NeonkaPuzzle : MonoBehaviour {
    /// <summary>
    /// State for one child piece. lines shifts by one on each rotation click. toConnected is the
    /// pattern the piece must show and is swapped with the other piece on every drag swap, so it
    /// stays with the slot. currentPos is swapped the same way while finishPos stays fixed. hintID
    /// + 2 and hintID + 3 are the hint steps for placing and for rotating this piece.
    /// </summary>
    [System.Serializable]
    public class NeonkaPiece
    {
        [Header("Lines")]
        public string[] lines;
        [Header("Connect")]
        public string[] toConnected;
        public int currentPos;
        public int finishPos;
        public int hintID;
    }

    /// <summary>
    /// One group of line objects shown together: every group lights when the puzzle is solved, and
    /// one group flashes when the switch with the same index is clicked.
    /// </summary>
    [System.Serializable]
    public class ConnectedLines
    {
        public GameObject[] connectLines;
    }

    /// <summary>
    /// Pair of objects toggled in opposite directions to show a switch as on or off.
    /// </summary>
    [System.Serializable]
    public class LightSwitch
    {
        public GameObject on;
        public GameObject off;
    }

    public List<NeonkaPiece> pieces = new List<NeonkaPiece>();
    public List<ConnectedLines> connectLines = new List<ConnectedLines>();
    /// <summary>
    /// Each switch index needs a matching connectLines entry, since PrekidacClick flashes
    /// connectLines[id] for switch id.
    /// </summary>
    public List<LightSwitch> swtiches = new List<LightSwitch>();

    private GameObject selected;

    private int firstID = -1;

    private Vector3 oldPos;
    private Vector3 startPosition;
    /// <summary>
    /// How far, in world units, a piece may move from startPosition in x or y before the gesture
    /// counts as a drag and the following Click is ignored; a drift of 0.05 still allows a
    /// rotation, 0.08 does not.
    /// </summary>
    private float offset = 0.07f;

    /// <summary>
    /// Set when the current gesture is a drag, either by the 0.25 s timer started in Press or by
    /// Drag moving past offset; Click consumes it once and resets it.
    /// </summary>
    private bool dontRotate = false;
    /// <summary>
    /// True while a rotation hint is shown, so Drag leaves every piece in place.
    /// </summary>
    private bool blockDrag = false;
    /// <summary>
    /// True while a move hint is shown, so Click refuses to rotate.
    /// </summary>
    private bool moveHintBlock = false;

    public GameObject tasterObj;
    public GameObject tasterSprite;
    public GameObject pointer;
    public GameObject pointerMove;
    public BoxCollider background;

    private void Start()
    {
        // Hides every connection line and turns every switch off before play.
        SetAllLines(false);
    }

    /// <summary>
    /// Advances the hint sequence and hides the rotation pointer.
    /// </summary>
    void SetNextStepDone()
    {
        HintWithAssets.instance.SetNextStepDone();
        pointer.SetActive(false);
    }
    /// <summary>
    /// Starts a gesture on child id. Restarting the timer means a press held longer than 0.25 s
    /// marks the gesture as a drag. The cursor's world point at the piece's depth is stored so Drag
    /// moves the piece by deltas instead of snapping its centre to the cursor.
    /// </summary>
    public void Press(int id)
    {
        selected = transform.GetChild(id).gameObject;

        CancelInvoke("RotateBlockDelay");
        dontRotate = false;
        Invoke("RotateBlockDelay", 0.25f);

        startPosition = selected.transform.position;

        var v3 = new Vector3(Input.mousePosition.x, Input.mousePosition.y, selected.transform.position.z - Camera.main.transform.position.z);
        oldPos = Camera.main.ScreenToWorldPoint(v3);
    }
    void RotateBlockDelay()
    {
        dontRotate = true;
    }

    /// <summary>
    /// Each flag records that the matching threshold in CheckDestroy has already locked its group,
    /// so no group is processed twice.
    /// </summary>
    bool one = false;
    bool two = false;
    bool three = false; 
    bool four = false;
    bool five = false;

    /// <summary>
    /// Moves the selected piece by the cursor's world delta since the previous call, keeping its z.
    /// </summary>
    public void Drag()
    {
        if(!blockDrag)
        {
            // During a move hint the target piece is locked here, so the player must drag the
            // pointed-at piece onto it rather than the reverse.
            if (objectToNotMove == selected)
            {
                Debug.Log("Can't move this obj");
                return;
            }

            var v3 = new Vector3(Input.mousePosition.x, Input.mousePosition.y, selected.transform.position.z - Camera.main.transform.position.z);

            Vector3 pos = Camera.main.ScreenToWorldPoint(v3);
            Vector3 move = pos - oldPos;

            move.z = 0f;
            selected.transform.position += move;

            oldPos = pos;

            // Leaving the square of half-width offset around startPosition marks the gesture as a
            // drag; the flag stays set even if the piece comes back.
            if (selected.transform.position.x > (startPosition.x + offset) || selected.transform.position.y > (startPosition.y + offset) || selected.transform.position.x < (startPosition.x - offset) || selected.transform.position.y < (startPosition.y - offset))
            {
                if (!dontRotate)
                {
                    dontRotate = true;
                }
            }
        }
    }

    /// <summary>
    /// Ends a drag. The trigger helper on the piece's first child holds the piece it overlaps. If
    /// that is another piece, the two swap places: the dragged piece takes the other's position and
    /// the other moves to where the drag started. Otherwise the piece snaps back to startPosition.
    /// </summary>
    public void Release()
    {
        if (selected.transform.GetChild(0).GetComponent<OnTriggerEnterEvent>().otherObj != null && selected.transform.GetChild(0).GetComponent<OnTriggerEnterEvent>().otherObj != selected.gameObject)
        {
            int first = selected.transform.GetSiblingIndex();
            int second = selected.transform.GetChild(0).GetComponent<OnTriggerEnterEvent>().otherObj.transform.GetSiblingIndex();

            var other = selected.transform.GetChild(0).GetComponent<OnTriggerEnterEvent>().otherObj;
            selected.transform.position = other.transform.position;
            other.transform.position = startPosition;

            // currentPos here, and toConnected in ChangePositions, are swapped between the two
            // entries while lines stay with each piece; swapping pieces 2 and 5 with currentPos 7
            // and 3 leaves piece 2 at 3 and piece 5 at 7.
            var current = pieces[first].currentPos;
            pieces[first].currentPos = pieces[second].currentPos;
            pieces[second].currentPos = current;

            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.OKRETANJE_DUGMICA);
            ChangePositions(first, second);

            firstID = -1;

            if (hint)
            {
                hint = false;
            }

            // Both overlap references are cleared so the next Release does not swap with a stale
            // piece.
            selected.transform.GetChild(0).GetComponent<OnTriggerEnterEvent>().otherObj = null;
            other.transform.GetChild(0).GetComponent<OnTriggerEnterEvent>().otherObj = null;
            
            // During hint playback the swap completes the move step: the pointer is hidden, once
            // is reset so CheckFirstHint reads the board again, the lock is lifted and
            // CheckDestroy may disable a finished group.
            if(HintWithAssets.instance.playHint)
            {
                HintWithAssets.instance.SetNextStepDone();
                pointerMove.SetActive(false);
                once = false;
                objectToNotMove = null;
                CheckDestroy();
            }
        }
        else
        {
            selected.transform.position = startPosition;
        }
    }

    /// <summary>
    /// Rotates child id by one step unless a move hint is active, the gesture was a drag, or the
    /// previous rotation animation is still running. The dontRotate branch consumes the drag flag,
    /// so the click that ends a drag does nothing and the next one rotates.
    /// </summary>
    public void Click(int id)
    {
        if(moveHintBlock)
        {
            Debug.Log("moveHintBlock");
            return;
        }

        if (dontRotate)
        {
            dontRotate = false;
            Debug.Log("dontRotate");
            return;
        }

        if (rotate)
        {
            Debug.Log("rotate");
            return;
        }

        selected = transform.GetChild(id).gameObject;
        // The target is the current z plus 45; from 315 it becomes 360, which Update treats as a
        // wrap to 0.
        currentAngle = selected.transform.GetChild(0).transform.localEulerAngles.z + 45;
        rotate = true;
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ALL_PIECES_TURNING);
        Rotate(id);
        firstID = -1;
        // With a rotation hint active, the step completes only once every line matches
        // toConnected; otherwise the hint keeps waiting for more clicks.
        if(rotateHint)
        {
            for (int i = 0; i < pieces[id].lines.Length; i++)
            {
                if (pieces[id].lines[i] != pieces[id].toConnected[i])
                {
                    return;
                }
            }
            SetNextStepDone();
            CheckDestroy();
            once = false;
            rotateHint = false;
        }
    }

    /// <summary>
    /// rotate stays true while Update animates the selected piece toward currentAngle, and Click
    /// ignores input until it clears.
    /// </summary>
    bool rotate = false;
    float currentAngle = 0f;
    /// <summary>
    /// Turns the first child of the selected piece 15 degrees per frame, so a 45 degree step takes
    /// three frames, then snaps it to the exact target.
    /// </summary>
    void Update()
    {
        if(rotate)
        {
            selected.transform.GetChild(0).transform.Rotate(Vector3.forward * 15);
            if(selected.transform.GetChild(0).transform.localEulerAngles.z >= currentAngle - 1)
            {
                selected.transform.GetChild(0).transform.eulerAngles = new Vector3(0f,0f, currentAngle);
                rotate = false;
            }
            else if(selected.transform.GetChild(0).transform.localEulerAngles.z > 0f && selected.transform.GetChild(0).transform.localEulerAngles.z < 50f && currentAngle == 360)
            {
                // Reached only when the target is 360: the angle read back wraps to a small value
                // that never reaches 359, so any angle between 0 and 50 counts as past the target
                // and is snapped to 0.
                selected.transform.GetChild(0).transform.eulerAngles = new Vector3(0f, 0f, 0f);
                rotate = false;
            }
        }
    }

    /// <summary>
    /// Shifts lines left by one with wrap-around, so [a, b, c, d] becomes [b, c, d, a]. The loop's
    /// last pass copies the already overwritten first slot, so the saved first value is written to
    /// the end afterwards.
    /// </summary>
    void Rotate(int id)
    {
        var oldLine = pieces[id].lines[0];
        for (int i = 0; i < pieces[id].lines.Length; i++)
        {
            int index = i +1;
            if (index >= pieces[id].lines.Length)
            {
                index = 0;
            }
            pieces[id].lines[i] = pieces[id].lines[index];
        }

        pieces[id].lines[pieces[id].lines.Length - 1] = oldLine;
        CheckFinish();
    }

    /// <summary>
    /// Swaps the target patterns of the two entries so each pattern stays with its slot, then
    /// checks whether the board is solved.
    /// </summary>
    void ChangePositions(int first, int second)
    {
        string[] temp = pieces[first].toConnected;
        pieces[first].toConnected = pieces[second].toConnected;
        pieces[second].toConnected = temp;

        CheckFinish();
    }

    /// <summary>
    /// Uses the index of the first unfinished hint step to lock groups of pieces. At 13 or more,
    /// the pieces in slots 0 to 4 lose their colliders; at 21, slots 5 to 8; at 31, slots 9 to 13;
    /// at 39, slots 14 to 17; at 49, slots 18 to 22. The else-if chain locks at most one group per
    /// call, the lowest one not yet locked, so a value of 25 with nothing locked locks only the
    /// first group.
    /// </summary>
    void CheckDestroy()
    {
        var value = DoneTo();
        if (value >= 13 && !one)
        {
            one = true;
            Destroy(transform.GetChild(GetCurrentPosID(0)).GetComponent<BoxCollider>());
            Destroy(transform.GetChild(GetCurrentPosID(1)).GetComponent<BoxCollider>());
            Destroy(transform.GetChild(GetCurrentPosID(2)).GetComponent<BoxCollider>());
            Destroy(transform.GetChild(GetCurrentPosID(3)).GetComponent<BoxCollider>());
            Destroy(transform.GetChild(GetCurrentPosID(4)).GetComponent<BoxCollider>());

            // Each lock queues a further hint step and lifts both input blocks.
            HintWithAssets.instance.InsertStepInNextHintSecondTime(2);

            moveHintBlock = false;
            blockDrag = false;
        }
        else if(value >= 21 && !two)
        {
            two = true;
            Destroy(transform.GetChild(GetCurrentPosID(5)).GetComponent<BoxCollider>());
            Destroy(transform.GetChild(GetCurrentPosID(6)).GetComponent<BoxCollider>());
            Destroy(transform.GetChild(GetCurrentPosID(7)).GetComponent<BoxCollider>());
            Destroy(transform.GetChild(GetCurrentPosID(8)).GetComponent<BoxCollider>());

            HintWithAssets.instance.InsertStepInNextHintSecondTime(2);

            moveHintBlock = false;
            blockDrag = false;
        }
        else if(value >= 31 && !three)
        {
            three = true;
            Destroy(transform.GetChild(GetCurrentPosID(9)).GetComponent<BoxCollider>());
            Destroy(transform.GetChild(GetCurrentPosID(10)).GetComponent<BoxCollider>());
            Destroy(transform.GetChild(GetCurrentPosID(11)).GetComponent<BoxCollider>());
            Destroy(transform.GetChild(GetCurrentPosID(12)).GetComponent<BoxCollider>());
            Destroy(transform.GetChild(GetCurrentPosID(13)).GetComponent<BoxCollider>());

            HintWithAssets.instance.InsertStepInNextHintSecondTime(2);

            moveHintBlock = false;
            blockDrag = false;
        }
        else if(value >= 39 && !four)
        {
            four = true;
            Destroy(transform.GetChild(GetCurrentPosID(14)).GetComponent<BoxCollider>());
            Destroy(transform.GetChild(GetCurrentPosID(15)).GetComponent<BoxCollider>());
            Destroy(transform.GetChild(GetCurrentPosID(16)).GetComponent<BoxCollider>());
            Destroy(transform.GetChild(GetCurrentPosID(17)).GetComponent<BoxCollider>());

            HintWithAssets.instance.InsertStepInNextHintSecondTime(2);

            moveHintBlock = false;
            blockDrag = false;
        }
        else if(value >= 49 && !five)
        {
            five = true;
            Destroy(transform.GetChild(GetCurrentPosID(18)).GetComponent<BoxCollider>());
            Destroy(transform.GetChild(GetCurrentPosID(19)).GetComponent<BoxCollider>());
            Destroy(transform.GetChild(GetCurrentPosID(20)).GetComponent<BoxCollider>());
            Destroy(transform.GetChild(GetCurrentPosID(21)).GetComponent<BoxCollider>());
            Destroy(transform.GetChild(GetCurrentPosID(22)).GetComponent<BoxCollider>());

            HintWithAssets.instance.InsertStepInNextHintSecondTime(2);

            moveHintBlock = false;
            blockDrag = false;
        }
    }

    /// <summary>
    /// Returns the index of the first false entry in stepsDone. When every entry is done, or the
    /// array is empty, it returns 90, which is above every threshold in CheckDestroy.
    /// </summary>
    int DoneTo()
    {
        for (int i = 0; i < HintWithAssets.instance.stepsDone.Length; i++)
        {
            if(!HintWithAssets.instance.stepsDone[i])
            {
                return i;
            }
        }

        return 90;
    }
    /// <summary>
    /// The board is solved only when every piece's lines equal its toConnected element by element;
    /// the first mismatch returns. toConnected must be at least as long as lines.
    /// </summary>
    void CheckFinish()
    {
        for (int i = 0; i < pieces.Count; i++)
        {
            for (int j = 0; j < pieces[i].lines.Length; j++)
            {
                if (pieces[i].lines[j] != pieces[i].toConnected[j])
                {
                    return;
                }
            }
        }

        // On success, the background and the grandparent's collider stop taking input.
        // StopAllCoroutines ends any running switch flash before every line is lit, which leaves
        // that switch on and prekidacOn true.
        background.enabled = false;

        Destroy(transform.parent.parent.GetComponent<BoxCollider>());

        Debug.Log("<color=blue>All done</color>");
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
        StopAllCoroutines();

        for (int i = 0; i < connectLines.Count; i++)
        {
            for (int j = 0; j < connectLines[i].connectLines.Length; j++)
            {
                connectLines[i].connectLines[j].SetActive(true);
            }
        }

        transform.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();

        // Steps 1 to 4 are marked done in every case, and step 5 only outside hint playback.
        HintWithAssets.instance.SetStepsDone(1);
        HintWithAssets.instance.SetStepsDone(2);
        HintWithAssets.instance.SetStepsDone(3);
        HintWithAssets.instance.SetStepsDone(4);

        if (!HintWithAssets.instance.playHint)
        {
            HintWithAssets.instance.SetStepsDone(5);
        }

        // Finish runs after one second, and Taster one second after that.
        Invoke("Finish", 1f);
    }

    /// <summary>
    /// Sets the parent's Front animation bool to false, then schedules Taster.
    /// </summary>
    void Finish()
    {
        transform.parent.GetComponent<SetAnimationBool>().setBoolFalse("Front");
        Invoke("Taster", 1f);
    }

    /// <summary>
    /// Re-enables the background disabled in CheckFinish, shows tasterObj and switches tasterSprite
    /// from its first child to its second.
    /// </summary>
    void Taster()
    {
        background.enabled = true;
        tasterObj.SetActive(true);
        tasterSprite.transform.GetChild(0).gameObject.SetActive(false);
        tasterSprite.transform.GetChild(1).gameObject.SetActive(true);
    }

    /// <summary>
    /// True while a switch flash runs; a click during that time is ignored.
    /// </summary>
    bool prekidacOn = false;
    /// <summary>
    /// Turns switch id on and flashes connectLines[id]; the parent's ZoomAnimation is refreshed
    /// after the sprites change.
    /// </summary>
    public void PrekidacClick(int id)
    {
        if(!prekidacOn)
        {
            swtiches[id].on.SetActive(true);
            swtiches[id].off.SetActive(false);
            transform.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();
            prekidacOn = true;
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.MAIN_BUTTON_CLICK);
            StartCoroutine(FlashLines(id));
        }
    }

    /// <summary>
    /// Sets every connection line to z, but in both cases returns every switch to off and clears
    /// prekidacOn.
    /// </summary>
    public void SetAllLines(bool z)
    {
        for (int i = 0; i < connectLines.Count; i++)
        {
            for (int j = 0; j < connectLines[i].connectLines.Length; j++)
            {
                connectLines[i].connectLines[j].SetActive(z);
            }
        }

        for (int i = 0; i < swtiches.Count; i++)
        {
            swtiches[i].on.SetActive(false);
            swtiches[i].off.SetActive(true);
        }

        prekidacOn = false;
    }
    /// <summary>
    /// Shows the group for 3 s, then toggles it off and on at 0.2 s intervals, ending off after 4.2
    /// s in all. Only then is the switch turned off and prekidacOn cleared.
    /// </summary>
    IEnumerator FlashLines(int id)
    {
        for (int i = 0; i < connectLines[id].connectLines.Length; i++)
        {
            connectLines[id].connectLines[i].SetActive(true);
        }
        yield return new WaitForSeconds(3);
        for (int i = 0; i < connectLines[id].connectLines.Length; i++)
        {
            connectLines[id].connectLines[i].SetActive(false);
        }
        yield return new WaitForSeconds(.2f);
        for (int i = 0; i < connectLines[id].connectLines.Length; i++)
        {
            connectLines[id].connectLines[i].SetActive(true);
        }
        yield return new WaitForSeconds(.2f);
        for (int i = 0; i < connectLines[id].connectLines.Length; i++)
        {
            connectLines[id].connectLines[i].SetActive(false);
        }
        yield return new WaitForSeconds(.2f);
        for (int i = 0; i < connectLines[id].connectLines.Length; i++)
        {
            connectLines[id].connectLines[i].SetActive(true);
        }
        yield return new WaitForSeconds(.2f);
        for (int i = 0; i < connectLines[id].connectLines.Length; i++)
        {
            connectLines[id].connectLines[i].SetActive(false);
        }
        yield return new WaitForSeconds(.2f);
        for (int i = 0; i < connectLines[id].connectLines.Length; i++)
        {
            connectLines[id].connectLines[i].SetActive(true);
        }
        yield return new WaitForSeconds(.2f);
        for (int i = 0; i < connectLines[id].connectLines.Length; i++)
        {
            connectLines[id].connectLines[i].SetActive(false);
        }

        swtiches[id].on.SetActive(false);
        swtiches[id].off.SetActive(true);
        prekidacOn = false;
    }

    /// <summary>
    /// Set after CheckFirstHint has read the board, and cleared when a hinted swap or rotation
    /// completes so the next call reads it again.
    /// </summary>
    bool once = false;
    /// <summary>
    /// Brings the hint steps in line with the board. For each piece, step hintID + 2 is done when
    /// currentPos equals finishPos, and step hintID + 3 is done when every line matches
    /// toConnected; hintID 4 maps to steps 6 and 7. Pieces whose hintID + 2 is negative are
    /// skipped, and the hint delay is set to zero first.
    /// </summary>
    public void CheckFirstHint()
    {
        if(!once)
        {
            HintWithAssets.instance.SetDelay(0f);
            for (int i = 0; i < pieces.Count; i++)
            {
                if(pieces[i].hintID + 2 < 0)
                {
                    Debug.Log("ok");
                    continue;
                }
                if (pieces[i].currentPos == pieces[i].finishPos)
                {
                    HintWithAssets.instance.SetStepDone(pieces[i].hintID + 2);
                }
                else
                {
                    Debug.Log(i + " not on place!");
                    HintWithAssets.instance.SetStepNotDone(pieces[i].hintID + 2);
                }

                var res = false;

                for (int j = 0; j < pieces[i].lines.Length; j++)
                {
                    if(pieces[i].lines[j] != pieces[i].toConnected[j])
                    {
                        HintWithAssets.instance.SetStepNotDone(pieces[i].hintID + 3);
                        res = true;
                        break;
                    }
                }

                if (!res)
                {
                    HintWithAssets.instance.SetStepDone(pieces[i].hintID + 3);
                }
            }

            once = true;
        }
    }
    /// <summary>
    /// Starts the move step for the piece whose finishPos is id. If its position step is already
    /// done, hint playback resumes and no pointer is set. Otherwise the move pointer starts at that
    /// piece, its collider and its trigger child's collider are enabled, and rotation clicks are
    /// blocked.
    /// </summary>
    public void PiecePosition(int id)
    {
        CheckFirstHint();

        blockDrag = false;
        if(HintWithAssets.instance.stepsDone[pieces[GetFinalPosID(id)].hintID+2])
        {
            Debug.Log("Already done " + pieces[GetFinalPosID(id)].hintID + 2);
            HintWithAssets.instance.SetHintPlayingAsCurrentHint();
            HintWithAssets.instance.SetCanPlayNextStepTrue();
            HintWithAssets.instance.playHint = true;
            moveHintBlock = false;
            return;
        }

        var obj = transform.GetChild(GetFinalPosID(id)).gameObject;
        pointerMove.GetComponent<PointerAnim>().SetStartTransform(obj.transform);
        obj.GetComponent<BoxCollider>().enabled = true;
        obj.transform.GetChild(0).GetComponent<BoxCollider>().enabled = true;
        moveHintBlock = true;
        hint = true;
    }

    bool rotateHint = false;
    /// <summary>
    /// Starts the rotation step for the piece whose finishPos is id: the move pointer is hidden,
    /// dragging is blocked, and done is set when any line differs from toConnected. If none
    /// differs, the step completes at once and dragging is allowed again. Otherwise the pointer is
    /// placed on the piece, its collider is enabled and rotateHint lets Click complete the step.
    /// </summary>
    public void RotatePosition(int id)
    {
        pointerMove.SetActive(false);
        objectToNotMove = null;
        moveHintBlock = false;
        blockDrag = true;
        var done = false;
        for (int i = 0; i < pieces[GetFinalPosID(id)].lines.Length; i++)
        {
            if (pieces[GetFinalPosID(id)].lines[i] != pieces[GetFinalPosID(id)].toConnected[i])
            {
                done = true;
            }
        }

        if(!done)
        {
            SetNextStepDone();
            blockDrag = false;
            return;
        }

        pointer.GetComponent<OnEnableOnDisable>().SetPosition(transform.GetChild(GetFinalPosID(id)).transform);

        transform.GetChild(GetFinalPosID(id)).GetComponent<BoxCollider>().enabled = true;
        rotateHint = true;
    }

    bool hint = false;
    GameObject objectToNotMove;
    /// <summary>
    /// Names the piece now in slot id as the drop target of a move hint: the move pointer ends
    /// there, its collider is enabled and Drag refuses to move it.
    /// </summary>
    public void OtherPosition(int id)
    {
        pointerMove.GetComponent<PointerAnim>().SetDestinationTransform(transform.GetChild(GetCurrentPosID(id)).transform);
        transform.GetChild(GetCurrentPosID(id)).GetComponent<BoxCollider>().enabled = true;
        objectToNotMove = transform.GetChild(GetCurrentPosID(id)).gameObject;
        hint = true;
    }

    /// <summary>
    /// Linear search for the piece whose currentPos is id; when none matches it returns 0, so the
    /// first piece is used.
    /// </summary>
    int GetCurrentPosID(int id)
    {
        for (int i = 0; i < pieces.Count; i++)
        {
            if (id == pieces[i].currentPos)
            {
                return i;
            }
        }

        return 0;
    }

    /// <summary>
    /// Same search over finishPos, also falling back to 0.
    /// </summary>
    int GetFinalPosID(int id)
    {
        for (int i = 0; i < pieces.Count; i++)
        {
            if (id == pieces[i].finishPos)
            {
                return i;
            }
        }

        return 0;
    }
}

/*
 * Runs a dot-connecting puzzle in which the player drags a line across dots kept under the first
 * child, and each step spawns a LineRenderer segment under the second child. StartLine opens a
 * drag, and Update then moves the live segment end, joins free neighbours through AddLineID and
 * steps back through Return. Resting 1.2 seconds on a dot grows a station marker there, and that
 * dot joins stanice. On mouse release CheckCombo compares the edges drawn, the stations, the
 * chosen color and the chosen line number against combos, and then Restart clears the board. Each
 * solved combo lights a lamp, and solving all of them removes the colliders and starts the key
 * sequence.
 */
using System.Collections.Generic;
using UnityEngine;

public class BusTicketMachine : MonoBehaviour 
{
    public GameObject key;
    public GameObject keyAnim;
    /// <summary>
    /// Its BoxCollider is enabled after each solved combo, disabled once all are solved, and
    /// enabled again by ActivateKey.
    /// </summary>
    public GameObject background;
    /// <summary>
    /// Plays "Load" while a station timer runs and is reset to "Idle" whenever the timer is
    /// cancelled or restarted.
    /// </summary>
    public GameObject loader;
    /// <summary>
    /// Used unchanged as the prefabs index, but pressedColors is addressed as colorIndex - 1, so
    /// the default 3 picks prefabs[3] and matches pressedColors[2] shown in Start.
    /// </summary>
    private int colorIndex = 3;
    /// <summary>
    /// Index of the dot the line currently ends at, or -1 before any line has been started.
    /// </summary>
    private int currentDot = -1;
    /// <summary>
    /// Direction of the last step onto currentDot: 0 up, 1 right, 2 down, 3 left, -1 at the start
    /// of a line.
    /// </summary>
    private int comeFrom = -1;
    /// <summary>
    /// One-based like the number buttons: pressedNumbers[lineIndex - 1] is the one shown.
    /// </summary>
    private int lineIndex = 1;
    public GameObject[] prefabs;
    public GameObject[] lights;
    public GameObject[] ObjsToDisable;
    public GameObject[] hintObjs;
    /// <summary>
    /// Sets every object in ObjsToDisable active or inactive according to z; CheckCombo passes
    /// true.
    /// </summary>
    public void DisableAll(bool z)
    {
        foreach (GameObject g in ObjsToDisable)
            g.SetActive(z);
    }

    /// <summary>
    /// The segment whose end follows the mouse; AddLineID replaces it with each new segment and
    /// Return hands it back to the one before.
    /// </summary>
    private LineRenderer lr;
    private bool followMouse = false;

    /// <summary>
    /// Dot reached before currentDot, used by StationInvk to hide a marker still growing there; -2
    /// after Restart or when Return leaves fewer than two edges.
    /// </summary>
    private int previousDot;

    /// <summary>
    /// World position of currentDot, the origin for the axis lock, the length clamp and the
    /// step-back test in Update.
    /// </summary>
    private Vector3 pressedPos;

    public List<int> combination = new List<int>();
    /// <summary>
    /// Stack of comeFrom values, with one pushed by StartLine and one by each AddLineID, so Return
    /// can restore the direction used to reach the dot it goes back to.
    /// </summary>
    public List<int> comeFromArray = new List<int>();

    /// <summary>
    /// Dot indices whose station marker finished growing during the current drag; compared with
    /// staniceCombinations.
    /// </summary>
    public List<int> stanice = new List<int>();

    private bool started = false;

    private void Start()
    {
        // Shows the number and color buttons that match the defaults, lineIndex 1 and colorIndex
        // 3.
        pressedNumbers[0].SetActive(true);
        pressedColors[2].SetActive(true);
        this.transform.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();
    }

    // Pointer animator
    public GameObject pointerHold;
    public GameObject pointerMove;
    public GameObject pointerClick;
    public GameObject[] pressedColors;
    public GameObject[] pressedNumbers;



    [System.Serializable]
    public class Pieces
    {
        /// <summary>
        /// Indices of the neighbouring dots, both in pieces and under the first child, with -1
        /// where there is none; occupied marks a dot already on the current line.
        /// </summary>
        public int up;
        public int right;
        public int down;
        public int left;
        public bool occupied;
    }

    /// <summary>
    /// One entry per dot, in the same order as the dots under the first child.
    /// </summary>
    public List<Pieces> pieces = new List<Pieces>();

    /// <summary>
    /// Begins a drag at dot id and spawns the first segment of the chosen color with its start
    /// pinned on the dot at z 8. It marks the dot occupied, pushes comeFrom (-1 after Restart) and
    /// starts the station timer, so the starting dot can also become a station.
    /// </summary>
    public void StartLine(int id)
    {
        {
            GameObject li = Instantiate(prefabs[colorIndex], transform.position, Quaternion.identity, transform.GetChild(1).transform);
            lr = li.GetComponent<LineRenderer>();
            Vector3 p = transform.GetChild(0).transform.GetChild(id).transform.position;
            p.z = 8;
            lr.SetPosition(0, p);
            pressedPos = transform.GetChild(0).transform.GetChild(id).transform.position;

            followMouse = true;

            if (!stanicaHint)
            {
                if (hintID != previousID)
                {
                    transform.GetChild(0).transform.GetChild(id).GetComponent<BoxCollider>().enabled = false;
                }
            }


            currentDot = id;

            pieces[id].occupied = true;
            comeFromArray.Add(comeFrom);


            started = true;

            StationInvk();
        }
    }

    private int hintID = -1;
    private int previousID = -1;

    /// <summary>
    /// Re-enables the colliders of both the newly hinted dot and the one hinted before it. From
    /// -1/-1, SetHintID(5) skips the first test, sets hintID 5, then sets previousID 5 and enables
    /// dot 5. A later SetHintID(7) first copies 5 into previousID, sets hintID 7 and enables dots 5
    /// and 7.
    /// </summary>
    public void SetHintID(int id)
    {
        if (previousID != -1)
            previousID = hintID;

        hintID = id;
        if (previousID == -1)
            previousID = hintID;
        if (previousID != -1)
            transform.GetChild(0).transform.GetChild(previousID).GetComponent<BoxCollider>().enabled = true;
        if(hintID != -1)
            transform.GetChild(0).transform.GetChild(hintID).GetComponent<BoxCollider>().enabled = true;
        

        pointerClick.SetActive(false);
    }

    /// <summary>
    /// How near, in world units, the mouse must come to a neighbour's coordinate along the step
    /// axis before Update joins it.
    /// </summary>
    private float offset = 0.2f;
    /// <summary>
    /// Largest distance on each axis that the live segment end may stray from pressedPos.
    /// </summary>
    private float clamp = 0.8f;
    /// <summary>
    /// How far past pressedPos, back toward the previous dot, the mouse must go before Update calls
    /// Return.
    /// </summary>
    private float returnOffset = 0.2f;

    private float clampMax = 2.24f;

    /// <summary>
    /// Extends the line to dot id by pinning the live segment's end on the dot and spawning the
    /// next segment from there. It marks the dot occupied with its collider off, records the edge
    /// code, shifts currentDot into previousDot and restarts the station timer. Callers set
    /// comeFrom first, because it is pushed here.
    /// </summary>
    public void AddLineID(int id)
    {
        Debug.Log("ID = " + id + " HintID = " + hintID);

        comeFromArray.Add(comeFrom);

        Vector3 p = transform.GetChild(0).transform.GetChild(id).transform.position;
        p.z = 8;

        lr.SetPosition(1, p);

        GameObject g = Instantiate(prefabs[colorIndex], transform.position, Quaternion.identity, transform.GetChild(1).transform);
        lr = g.GetComponent<LineRenderer>();


        Vector3 pp = transform.GetChild(0).transform.GetChild(id).transform.position;
        pp.z = 8;

        lr.SetPosition(0, pp);
        pressedPos = transform.GetChild(0).transform.GetChild(id).transform.position;

        if (transform.GetChild(0).transform.GetChild(id).GetComponent<BoxCollider>() != null)
            transform.GetChild(0).transform.GetChild(id).GetComponent<BoxCollider>().enabled = false;

        pieces[id].occupied = true;

        // Dot indices are zero-based but edge codes use one-based numbers: stepping from dot 2 to
        // dot 4 records CalculateLine(3, 5) = 35, and the reverse step records the same 35.
        combination.Add(CalculateLine(currentDot + 1, id + 1));


        previousDot = currentDot;
        currentDot = id;




        StationInvk();
    }

    public void Click(int id)
    {
    }

    /// <summary>
    /// Restarts the station timer for currentDot. Resetting the loader and cancelling any pending
    /// TurnOnStation means that only the dot reached last can become a station, 1.2 seconds after
    /// arrival.
    /// </summary>
    void StationInvk()
    {
        loader.GetComponent<Animator>().Play("Idle", -1, 0);

        CancelInvoke("TurnOnStation");

        // A dot that is already a station stops any growth and gets no new timer.
        if (stanice.Contains(currentDot))
        {
            scaleUp = false;
            return;
        }

        // The growing marker belongs to previousDot, since AddLineID has already moved currentDot
        // on, so it is hidden before growth is cut off.
        if (scaleUp)
        {
            transform.GetChild(0).transform.GetChild(previousDot).transform.GetChild(0).gameObject.SetActive(false);
            scaleUp = false;
        }



        loader.GetComponent<Animator>().Play("Load", -1, 0);
        Invoke("TurnOnStation", 1.2f);
    }

    /// <summary>
    /// Enters station-hint mode. It hides both pointers and turns off the previously hinted dot's
    /// collider, and the flag changes how StartLine and RestartHint treat colliders.
    /// </summary>
    public void SetStanicaHint()
    {
        stanicaHint = true;
        pointerMove.SetActive(false);
        pointerClick.SetActive(false);

        if (previousID != -1)
            transform.GetChild(0).transform.GetChild(previousID).GetComponent<BoxCollider>().enabled = false;
    }

    /// <summary>
    /// Invoked by StationInvk: tints currentDot's marker with the live segment's material color,
    /// shows it at zero scale and lets Update grow it.
    /// </summary>
    void TurnOnStation()
    {
        if (lr != null)
            transform.GetChild(0).transform.GetChild(currentDot).transform.GetChild(0).GetComponent<SpriteRenderer>().color = lr.materials[0].color;

        transform.GetChild(0).transform.GetChild(currentDot).transform.GetChild(0).gameObject.SetActive(true);
        transform.GetChild(0).transform.GetChild(currentDot).transform.GetChild(0).transform.localScale = Vector3.zero;
        scaleUp = true;
    }

    private bool scaleUp = false;
    private bool stanicaHint = false;

    private bool gone = false;
    private int directionID;

    private void Update()
    {
        // Growth adds 0.05 per frame and stops at 0.74, so a marker takes 15 frames (0.75, snapped
        // back to 0.74), and only then does the dot join stanice.
        if(scaleUp)
        {
            Vector3 sca = transform.GetChild(0).transform.GetChild(currentDot).transform.GetChild(0).transform.localScale;
            sca.x += 0.05f;
            sca.y += 0.05f;
            transform.GetChild(0).transform.GetChild(currentDot).transform.GetChild(0).transform.localScale = sca;
            if(sca.x >= 0.74f)
            {
                sca.x = 0.74f;
                sca.y = 0.74f;
                transform.GetChild(0).transform.GetChild(currentDot).transform.GetChild(0).transform.localScale = sca;
                stanice.Add(currentDot);
                // A release that came during growth is checked only now, after the new station has
                // been counted.
                if(checkAfterScaleUp)
                {
                    Invoke("CheckAfterScaleUp", 0.03f);
                }
                scaleUp = false;
            }
        }

        if (followMouse)
        {
            // The depth is overwritten with 8, so the mouse is projected 8 units from the camera.
            Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
            mousePos.z = 8;
            Vector3 mousePosInWorldSpace = Camera.main.ScreenToWorldPoint(mousePos);
            // The second copy keeps the raw projected point for the distance and step-back tests,
            // while the first is locked and clamped for drawing.
            Vector3 mousePosInWorldSpace2 = Camera.main.ScreenToWorldPoint(mousePos);
            mousePosInWorldSpace.z = 8;

            // At most one neighbour is joined per frame, tested right, left, up, down. A neighbour
            // counts once the mouse is within offset of it on that axis (a right neighbour at x
            // 1.0 counts once mouse x exceeds 0.8) and it is not occupied.
            if (currentDot != -1)
            {
                if (pieces[currentDot].right != -1 && mousePosInWorldSpace.x > transform.GetChild(0).transform.GetChild(pieces[currentDot].right).transform.position.x - offset && !pieces[pieces[currentDot].right].occupied)
                {
                    comeFrom = 1;
                    AddLineID(pieces[currentDot].right);
                }
                else if (pieces[currentDot].left != -1 && mousePosInWorldSpace.x < transform.GetChild(0).transform.GetChild(pieces[currentDot].left).transform.position.x + offset && !pieces[pieces[currentDot].left].occupied)
                {
                    comeFrom = 3;
                    AddLineID(pieces[currentDot].left);
                }
                else if (pieces[currentDot].up != -1 && mousePosInWorldSpace.y > transform.GetChild(0).transform.GetChild(pieces[currentDot].up).transform.position.y - offset && !pieces[pieces[currentDot].up].occupied)
                {
                    comeFrom = 0;
                    AddLineID(pieces[currentDot].up);
                }
                else if (pieces[currentDot].down != -1 && mousePosInWorldSpace.y < transform.GetChild(0).transform.GetChild(pieces[currentDot].down).transform.position.y + offset && !pieces[pieces[currentDot].down].occupied)
                {
                    comeFrom = 2;
                    AddLineID(pieces[currentDot].down);
                }
            }

            // The reference points sit 0.5 units from pressedPos: distBottom measures to the left
            // point, distRight to the right, distTop to the point above and distLeft to the point
            // below.
            float distBottom = Vector3.Distance(mousePosInWorldSpace2, pressedPos + new Vector3(-0.5f, 0, 0));
            float distRight = Vector3.Distance(mousePosInWorldSpace2, pressedPos + new Vector3(0.5f, 0, 0));
            float distTop = Vector3.Distance(mousePosInWorldSpace2, pressedPos + new Vector3(0, 0.5f, 0));
            float distLeft = Vector3.Distance(mousePosInWorldSpace2, pressedPos + new Vector3(0, -0.5f, 0));

            // The strictly nearest point picks the locked axis. directionID 1 (above) and 2
            // (below) fix x, while 3 (left) and 4 (right) fix y. The way back toward the previous
            // dot is excluded, and ties or excluded cases (0) pin the end on the dot.
            if (!gone)
            {
                if (distTop < distLeft && distTop < distRight && distTop < distBottom && comeFrom != 2)
                {
                    mousePosInWorldSpace.x = pressedPos.x;
                    directionID = 1;
                }
                else if (distLeft < distTop && distLeft < distRight && distLeft < distBottom && comeFrom != 0)
                {
                    mousePosInWorldSpace.x = pressedPos.x;
                    directionID = 2;
                }
                else if (distBottom < distRight && distBottom < distTop && distBottom < distLeft && comeFrom != 1)
                {
                    mousePosInWorldSpace.y = pressedPos.y;
                    directionID = 3;
                }
                else if (distRight < distBottom && distRight < distTop && distRight < distLeft && comeFrom != 3)
                {
                    mousePosInWorldSpace.y = pressedPos.y;
                    directionID = 4;
                }
                else
                {
                    directionID = 0;
                    mousePosInWorldSpace.x = pressedPos.x;
                    mousePosInWorldSpace.y = pressedPos.y;
                }
            }


            // Once the mouse leaves the 1 x 1 square around pressedPos, gone freezes the last
            // directionID and its lock is reapplied here; back inside, the axis is chosen again
            // each frame.
            if (mousePosInWorldSpace2.x > pressedPos.x + 0.5f || mousePosInWorldSpace2.x < pressedPos.x - 0.5f || mousePosInWorldSpace2.y > pressedPos.y + 0.5f || mousePosInWorldSpace2.y < pressedPos.y - 0.5f)
            {
                gone = true;
                if (directionID == 1)
                {
                    mousePosInWorldSpace.x = pressedPos.x;
                }

                else if (directionID == 2)
                {
                    mousePosInWorldSpace.x = pressedPos.x;
                }

                else if (directionID == 3)
                {
                    mousePosInWorldSpace.y = pressedPos.y;
                }

                else if (directionID == 4)
                {
                    mousePosInWorldSpace.y = pressedPos.y;
                }

                else
                {
                    mousePosInWorldSpace.x = pressedPos.x;
                    mousePosInWorldSpace.y = pressedPos.y;
                }

            }
            else
            {
                gone = false;
            }

            // Keeps the end inside the board area: x from -2.88 to 2.84, y from -1.9 to 1.9.
            if(mousePosInWorldSpace.x > 2.84f)
            {
                mousePosInWorldSpace.x = 2.84f;
            }
            if(mousePosInWorldSpace.x < -2.88f)
            {
                mousePosInWorldSpace.x = -2.88f;
            }

            if(mousePosInWorldSpace.y > 1.9f)
            {
                mousePosInWorldSpace.y = 1.9f;
            }
            if(mousePosInWorldSpace.y < -1.9f)
            {
                mousePosInWorldSpace.y = -1.9f;
            }

            // Clamp samo logika

            mousePosInWorldSpace.x = Mathf.Clamp(mousePosInWorldSpace.x, pressedPos.x - clamp, pressedPos.x + clamp);
            // With the x clamp above, this limits the segment to clamp per axis: with pressedPos
            // (1, 0), a rightward lock and the mouse at (3, 0.1), y becomes 0 and x is cut to
            // 2.84, then to 1.8.
            mousePosInWorldSpace.y = Mathf.Clamp(mousePosInWorldSpace.y, pressedPos.y - clamp, pressedPos.y + clamp);

            if(lr != null)
                lr.SetPosition(1, mousePosInWorldSpace);

            // Going back past pressedPos by more than returnOffset, against the last step, undoes
            // it: after an upward step (comeFrom 0), moving 0.2 below the dot returns to its down
            // neighbour.
            if (comeFrom == 0 && mousePosInWorldSpace2.y < pressedPos.y - returnOffset)
            {
                Return(pieces[currentDot].down);
            }

            else if (comeFrom == 2 && mousePosInWorldSpace2.y > pressedPos.y + returnOffset)
            {
                Return(pieces[currentDot].up);
            }

            else if (comeFrom == 1 && mousePosInWorldSpace2.x < pressedPos.x - returnOffset)
            {
                Return(pieces[currentDot].left);
            }

            else if (comeFrom == 3 && mousePosInWorldSpace2.x > pressedPos.x + returnOffset)
            {
                Return(pieces[currentDot].right);
            }
        }

        // A release during marker growth defers the check to CheckAfterScaleUp. After
        // BlockEverything, the release also clears canCheckCombo and deleteOnce, which re-arms
        // BlockEverything's one-time deletion.
        if(Input.GetMouseButtonUp(0) && scaleUp)
        {
            checkAfterScaleUp = true;
        }
        else if (Input.GetMouseButtonUp(0) && started && !canCheckCombo)
        {
            CheckCombo();
            Restart();
        }
        else if (Input.GetMouseButtonUp(0) && started && canCheckCombo)
        {
            CheckCombo();
            Restart();
            canCheckCombo = false;
            deleteOnce = false;
        }
    }

    bool checkAfterScaleUp = false;

    /// <summary>
    /// Runs the deferred release check with the same two branches as Update, then clears the flag
    /// so it fires once.
    /// </summary>
    void CheckAfterScaleUp()
    {
        if(checkAfterScaleUp)
        {
            if (started && !canCheckCombo)
            {
                CheckCombo();
                Restart();
            }
            else if (started && canCheckCombo)
            {
                CheckCombo();
                Restart();
                canCheckCombo = false;
                deleteOnce = false;
            }

            checkAfterScaleUp = false;
        }
    }

    /// <summary>
    /// Undoes the last step, going back to dot id. The abandoned dot loses its occupied mark,
    /// marker and station entry, and the top of comeFromArray is popped. Trace: start at A ([-1]),
    /// step right to B ([-1, 1]), then up to C ([-1, 1, 0]); returning to B leaves [-1, 1] and
    /// comeFrom 1.
    /// </summary>
    void Return(int id)
    {

        pieces[currentDot].occupied = false;

        // Read before the Destroy below: childCount - 2 is the segment starting at dot id, whose
        // end follows the mouse again.
        lr = transform.GetChild(1).GetChild(transform.GetChild(1).childCount - 2).gameObject.GetComponent<LineRenderer>();

        transform.GetChild(0).transform.GetChild(currentDot).GetChild(0).gameObject.SetActive(false);

        if (stanice.Contains(currentDot))
            stanice.Remove(currentDot);

        currentDot = id;

        // Restarts the station timer on the dot returned to.
        StationInvk();

        Destroy(transform.GetChild(1).GetChild(transform.GetChild(1).childCount - 1).gameObject);

        // The revived segment's start is dot id, so pressedPos moves back there.
        pressedPos = lr.GetPosition(0);

        if (combination.Count < 2)
            previousDot = -2;

        Debug.Log("Return1");
        comeFromArray.RemoveAt(comeFromArray.Count - 1);
        Debug.Log("Return2");
        comeFrom = comeFromArray[comeFromArray.Count - 1];
        Debug.Log("Return3");
        combination.RemoveAt(combination.Count - 1);
        Debug.Log("Return4");
    }

    /// <summary>
    /// Ends a drag and resets all line state, including segments, colliders, markers, occupied
    /// flags, stations, the stack and the timer. Destroy removes objects at the end of the frame,
    /// so childCount stays fixed while the loop runs.
    /// </summary>
    void Restart()
    {
        combination.Clear();

        comeFromArray.Clear();

        for (int i = 0; i < transform.GetChild(1).childCount; i++)
        {
            Destroy(transform.GetChild(1).GetChild(i).gameObject);
        }

        followMouse = false;

        lr = null;

        for (int i = 0; i < pieces.Count; i++)
        {
            transform.GetChild(0).transform.GetChild(i).GetComponent<BoxCollider>().enabled = true;
            transform.GetChild(0).transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
            pieces[i].occupied = false;
        }

        loader.GetComponent<Animator>().Play("Idle", -1, 0);
        CancelInvoke("TurnOnStation");
        scaleUp = false;

        previousDot = -2;

        comeFrom = -1;

        started = false;

        scaleUp = false;

        stanice.Clear();
    }

    bool canCheckCombo = false;
    bool deleteOnce = false;

    /// <summary>
    /// Stops drawing and deletes the newest segment only once, guarded by deleteOnce; canCheckCombo
    /// makes the next release re-arm that deletion.
    /// </summary>
    public void BlockEverything()
    {
        hintID = -1;
        followMouse = false;
        
        canCheckCombo = true;
        if(!deleteOnce)
        {
            if (transform.GetChild(1).GetChild(transform.GetChild(1).childCount - 1).gameObject != null)
            {
                Destroy(transform.GetChild(1).GetChild(transform.GetChild(1).childCount - 1).gameObject);
            }
            deleteOnce = true;
        }
    }

    /// <summary>
    /// Stops drawing, deletes the newest segment, marks the line not started and cancels the
    /// station timer. Outside a station hint it also stops marker growth and re-enables the
    /// previously hinted dot's collider; in a station hint it re-enables the current hint dot's
    /// collider instead.
    /// </summary>
    void RestartHint()
    {
        followMouse = false;

        Destroy(transform.GetChild(1).GetChild(transform.GetChild(1).childCount - 1).gameObject);

        lr = transform.GetChild(1).GetChild(transform.GetChild(1).childCount - 1).gameObject.GetComponent<LineRenderer>();

        started = false;

        loader.GetComponent<Animator>().Play("Idle", -1, 0);

        CancelInvoke("TurnOnStation");

        if (!stanicaHint)
        {
            scaleUp = false;
            if (previousID != -1)
                transform.GetChild(0).transform.GetChild(previousID).GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            if(hintID != -1)
                transform.GetChild(0).transform.GetChild(hintID).GetComponent<BoxCollider>().enabled = true;
        }
    }

    /// <summary>
    /// index is one-based for the buttons, so only pressedColors[index - 1] stays shown. It is also
    /// used unchanged for prefabs and for matching colorLineID, and it advances a running hint by
    /// one step.
    /// </summary>
    public void SetColorIndex(int index)
    {
        colorIndex = index;
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.OKRETANJE_DUGMICA);

        for (int i = 0; i < pressedColors.Length; i++)
        {
            if(i == index -1)
            {
                pressedColors[i].SetActive(true);
            }
            else
            {
                pressedColors[i].SetActive(false);
            }
        }
        this.transform.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();

        if(HintWithAssets.instance.playHint)
        {
            HintWithAssets.instance.SetNextStepDone();
        }
    }

    /// <summary>
    /// Same pattern as SetColorIndex: only pressedNumbers[index - 1] stays shown, and lineIndex is
    /// matched against lineID in CheckCombo.
    /// </summary>
    public void SetLineIndex(int index)
    {
        lineIndex = index;

        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ALL_PIECES_TURNING);

        for (int i = 0; i < pressedNumbers.Length; i++)
        {
            if (i == index - 1)
            {
                pressedNumbers[i].SetActive(true);
            }
            else
            {
                pressedNumbers[i].SetActive(false);
            }
        }
        this.transform.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();

        if (HintWithAssets.instance.playHint)
        {
            HintWithAssets.instance.SetNextStepDone();
        }
    }

    /// <summary>
    /// Builds an order-independent edge code by writing the smaller number's digits first and
    /// parsing the result: (5, 3) and (3, 5) both give 35, and (10, 11) gives 1011.
    /// </summary>
    int CalculateLine(int one, int two)
    {
        int a = one;
        int b = two;

        string line;

        if(a < b)
        {
            line = one.ToString() + two.ToString();
        }
        else
        {
            line = two.ToString() + one.ToString();
        }


        return int.Parse(line);
    }

    //Combinations
    [System.Serializable]
    public class FinishCombinations
    {
        /// <summary>
        /// Holds CalculateLine edge codes, while staniceCombinations holds zero-based dot indices.
        /// A combo also requires colorIndex to equal colorLineID and lineIndex to equal lineID, and
        /// done stops a solved combo from matching again.
        /// </summary>
        public int[] goodCombinations;
        public int[] staniceCombinations;
        public bool done;

        public int colorLineID;
        public int lineID;
    }

    /// <summary>
    /// Position matters: CheckCombo ties the first three entries to lights[0], [1] and [2] and
    /// their hint steps.
    /// </summary>
    public List<FinishCombinations> combos = new List<FinishCombinations>();

    /// <summary>
    /// Looks for an unsolved combo whose color, line number, edges and stations all match. Order is
    /// ignored, but counts must be equal and every expected value present. The first match is
    /// marked done and rewarded, and if none is left unsolved, input is removed and Finish is
    /// scheduled.
    /// </summary>
    void CheckCombo()
    {
        for (int i = 0; i < combos.Count; i++)
        {
            if(combos[i].goodCombinations.Length == combination.Count && !combos[i].done && combos[i].colorLineID == colorIndex && combos[i].lineID == lineIndex)
            {
                bool nextCombo = false;

                if(combos[i].staniceCombinations.Length == stanice.Count)
                {
                    for (int j = 0; j < combos[i].staniceCombinations.Length; j++)
                    {
                        if(stanice.Contains(combos[i].staniceCombinations[j]) == false)
                        {
                            nextCombo = true;
                        }
                    }

                    if(!nextCombo)
                    {
                        if(combos[i].goodCombinations.Length == combination.Count)
                        {
                            for (int j = 0; j < combos[i].goodCombinations.Length; j++)
                            {
                                if(combination.Contains(combos[i].goodCombinations[j]) == false)
                                {
                                    nextCombo = true;
                                }
                            }
                            if(!nextCombo)
                            {
                                combos[i].done = true;
                                Debug.Log("<color=green>Good combo!</color>");
                                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.REWARD);


                                background.GetComponent<BoxCollider>().enabled = true;



                                // Entry i is handled as case i + 1; entries past the third get the
                                // reward and done flag but no lamp or hint change.
                                int num = i + 1;

                                switch (num)
                                {
                                    case 1:
                                        this.transform.parent.parent.GetComponent<MiniGameContrloller>().DeactivateListenerOnClose(2);
                                        HintWithAssets.instance.SetStepsDone(1);
                                        hintObjs[0].SetActive(false);
                                        DisableAll(true);
                                        lights[0].SetActive(true);
                                        break;
                                    case 2:
                                        this.transform.parent.parent.GetComponent<MiniGameContrloller>().DeactivateListenerOnClose(3);
                                        HintWithAssets.instance.SetStepsDone(2);
                                        hintObjs[1].SetActive(false);
                                        DisableAll(true);
                                        lights[1].SetActive(true);
                                        break;
                                    case 3:
                                        this.transform.parent.parent.GetComponent<MiniGameContrloller>().DeactivateListenerOnClose(4);
                                        HintWithAssets.instance.SetStepsDone(3);
                                        hintObjs[2].SetActive(false);
                                        DisableAll(true);
                                        lights[2].SetActive(true);
                                        break;
                                }

                                

                                // Returns while any combo remains unsolved, so everything below
                                // runs once, for the final match.
                                for (int j = 0; j < combos.Count; j++)
                                {
                                    if(combos[j].done == false)
                                    {
                                        return;
                                    }
                                }

                                Debug.Log("<color=blue>All Done!</color>");
                                Invoke("SoundsDelay", 0.5f);

                                if(!HintWithAssets.instance.stepsDone[0])
                                {
                                    HintWithAssets.instance.SetStepDone(0);
                                }

                                // Disables the background collider and destroys every BoxCollider
                                // on and under the grandparent, so none of them receives clicks
                                // afterwards.
                                background.GetComponent<BoxCollider>().enabled = false;
                                Destroy(this.transform.parent.parent.GetComponent<BoxCollider>());
                                BoxCollider[] col = this.transform.parent.parent.GetComponentsInChildren<BoxCollider>();
                                foreach (BoxCollider b in col)
                                    Destroy(b);

                                // Finish runs 1.3 s later, ActivateKey 1 s after that and Droped 1
                                // s after that, so the key appears 3.3 s after the last combo.
                                Invoke("Finish", 1.3f);
                                return;
                            }
                        }
                           
                    }

                }

            }

        }

        Debug.Log("<color=red>No good combos</color>");
    }

    void SoundsDelay()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
    }

    void Finish()
    {
        this.transform.parent.GetComponent<SetAnimationBool>().setBoolFalse("Front");
        Invoke("ActivateKey", 1);
    }

    void ActivateKey()
    {
        background.GetComponent<BoxCollider>().enabled = true;
        keyAnim.SetActive(true);
        Invoke("Droped", 1f);
    }

    void Droped()
    {
        key.SetActive(true);
        keyAnim.SetActive(false);
    }

    //HINT PROVERA
    public void CheckPress(int id)
    {
        // Marks hint step currentStep + 1 when id equals colorIndex and step currentStep when id
        // equals lineIndex, each only if not done yet; the click pointer is hidden only when both
        // match.
        int st = HintWithAssets.currentStep;

        if(colorIndex == id && !HintWithAssets.instance.stepsDone[st + 1])
        {
            Debug.Log("colorIndex");
            HintWithAssets.instance.SetStepDone(st + 1);
        }

        if(lineIndex == id && !HintWithAssets.instance.stepsDone[st])
        {
            Debug.Log("lineIndex");
            HintWithAssets.instance.SetStepDone(st);
        }

        if(lineIndex == id && colorIndex == id)
        {
            pointerClick.SetActive(false);
        }
    }
}

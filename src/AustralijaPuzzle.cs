/*
 * Drives one piece of a drag-and-join puzzle. Pressing a piece raises the draw order of it and its
 * group, dragging moves the whole group inside a bounding box, and releasing merges this group
 * with any piece whose body a trigger child has recorded in otherObj. After a merge, every member
 * shares one connected list object, so a change made through any member is seen by all of them.
 * SetPosition and several short Invoke delays snap groups into their slots, clear otherObj and
 * switch colliders. Once a group holds seven pieces, FinishDelay marks the hint steps, gathers the
 * pieces, slides them to finalPos and finishes the level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AustralijaPuzzle : MonoBehaviour
{
    public GameObject firstPos, pointerDrag;
    public BoxCollider background;
    public GameObject finalPos;
    public BoxCollider tabla;
    /// <summary>
    /// All puzzle pieces. checkHint reads sr[0] through sr[6], so this array needs at least seven
    /// entries.
    /// </summary>
    public GameObject[] sr;
    Vector3 oldPosition;
    public int ID;
    /// <summary>
    /// Trigger children of this piece. The parent of a trigger's otherObj is the touching piece.
    /// Null entries are skipped everywhere.
    /// </summary>
    public OnTriggerEnterEvent[] triggers;
    /// <summary>
    /// Pieces joined with this one, including itself once merged. After OnRelease, all members
    /// point at the same list instance.
    /// </summary>
    public List<GameObject> connected;
    /// <summary>
    /// Slot objects, indexed by piece ID, where group members are placed.
    /// </summary>
    public List<GameObject> positions;
    public static bool wallHit;
    private bool enableWalls;
    public static bool once2;

    GameObject needed;

    private Transform selected;
    int index;

    public float speed = 0.02f;
    /// <summary>
    /// Static, so it is shared by every piece. It lets only one SetPosition snap run until delay
    /// clears it 0.1 s later.
    /// </summary>
    public static bool once;
    private bool moveToward = false;

    List<GameObject> sprites;
    /// <summary>
    /// Static. It holds the piece pressed last, and the SetXMin/SetXMax/SetYMin/SetYMax methods
    /// write their bounds to it.
    /// </summary>
    public static GameObject dragingObj;

    public float xMin, xMax;
    public float yMin, yMax;

    bool once3;

    /// <summary>
    /// These fields are static, so each piece's Start resets them for all pieces. The serialized
    /// bounds and speed are overwritten here, to x in (-3, 3), y in (-2, 2) and 0.06 units per
    /// frame.
    /// </summary>
    void Start()
    {
        once = false;
        once2 = false;
        wallHit = false;
        enableWalls = false;
        xMax = 3.0f;
        xMin = -3.0f;
        yMax = 2.0f;
        yMin = -2.0f;
        speed = 0.06f;
        once3 = false;
    }

    public void OnPress()
    {
        dragingObj = this.gameObject;
        // Mouse position projected to this piece's depth. OnDragAllConnected measures its movement
        // from this point, so OnPress must run before dragging.
        oldPosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z));

        enableWalls = true;

        // Order 10 draws the held group above the resting values of 5 and 8 that OnRelease sets.
        GetComponent<SpriteRenderer>().sortingOrder = 10;
        foreach (GameObject iter in connected)
        {
            iter.GetComponent<SpriteRenderer>().sortingOrder = 10;

        }
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PIECE_HOLD);



    }
    /// <summary>
    /// Only the other members are released here. The caller's own piece still needs its own
    /// OnRelease call.
    /// </summary>
    public void OnReleaseCheckOthers()
    {
        foreach (GameObject iter in connected)
        {
            if (iter != this.gameObject)
            {
                iter.GetComponent<AustralijaPuzzle>().OnRelease();
            }
        }
    }

    public void OnRelease()
    {
        // A lone piece drops back to order 5. For a group, members get 8 and every other piece in
        // sr gets 5.
        if (connected.Count == 0)
        {
            GetComponent<SpriteRenderer>().sortingOrder = 5;
        }
        else
        {
            foreach (GameObject iter in sr)
            {
                if (!connected.Contains(iter))
                {
                    iter.GetComponent<SpriteRenderer>().sortingOrder = 5;
                }
                else
                {
                    iter.GetComponent<SpriteRenderer>().sortingOrder = 8;
                }
            }
        }

        enableWalls = false;

        foreach (OnTriggerEnterEvent ont in triggers)
        {
            if (ont != null && ont.otherObj != null)
            {
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PIECE_RELEASE);

                if (!connected.Contains(ont.otherObj.transform.parent.gameObject))
                {
                    connected.Add(ont.otherObj.transform.parent.gameObject);

                    if (!ont.otherObj.transform.parent.GetComponent<AustralijaPuzzle>().connected.Contains(this.gameObject))
                    {
                        ont.otherObj.transform.parent.GetComponent<AustralijaPuzzle>().connected.Add(this.gameObject);
                    }

                    foreach (GameObject iter in ont.otherObj.transform.parent.GetComponent<AustralijaPuzzle>().connected)
                    {
                        if (!connected.Contains(iter))
                        {
                            connected.Add(iter);
                        }
                    }

                    foreach (GameObject iter in connected)
                    {
                        if (ont.otherObj != null)
                        {
                            if (ont.otherObj.transform.parent.gameObject != null)
                            {
                                if (!ont.otherObj.transform.parent.GetComponent<AustralijaPuzzle>().connected.Contains(iter))
                                {
                                    ont.otherObj.transform.parent.GetComponent<AustralijaPuzzle>().connected.Add(iter);
                                }
                            }
                        }

                        // This assignment is what makes the list shared. Later joins through any
                        // member update the whole group.
                        iter.GetComponent<AustralijaPuzzle>().connected = this.connected;

                        foreach (OnTriggerEnterEvent iterOn in iter.GetComponent<AustralijaPuzzle>().triggers)
                        {
                            if (iterOn != null)
                            {
                                if (iterOn.GetComponent<OnTriggerEnterEvent>().otherObj != null)
                                {
                                    // Triggers that have already recorded a touch are switched
                                    // off, so edges that are already joined stop reporting.
                                    iterOn.GetComponent<BoxCollider>().enabled = false;
                                }
                            }
                        }
                    }

                }
            }

        }

        checkHint();
        // Clears the static once2 0.1 s after release.
        Invoke("delay2", .1f);

    }

    /// <summary>
    /// Destroys the background and tabla colliders. It then enables the body and trigger colliders
    /// only for the piece whose ID equals id and for that piece's group, and disables the rest.
    /// After that, this piece's group loses its body colliders but keeps its triggers.
    /// </summary>
    public void DeleteBackgroundCollider(int id)
    {
        if (background != null)
        {
            Destroy(background);
        }
        if (tabla != null)
        {
            Destroy(tabla);
        }


        needed = null;

        foreach (GameObject iter in sr)
        {
            if (iter.GetComponent<AustralijaPuzzle>().ID != id)
            {
                iter.GetComponent<BoxCollider>().enabled = false;

                foreach (OnTriggerEnterEvent onte in iter.GetComponent<AustralijaPuzzle>().triggers)
                {
                    if (onte != null)
                    {
                        onte.gameObject.GetComponent<BoxCollider>().enabled = false;
                    }
                }

            }
            else
            {
                needed = iter;
                iter.GetComponent<BoxCollider>().enabled = true;

                foreach (OnTriggerEnterEvent onte in iter.GetComponent<AustralijaPuzzle>().triggers)
                {
                    if (onte != null)
                    {
                        onte.gameObject.GetComponent<BoxCollider>().enabled = true;
                    }
                }
            }
        }

        if (needed != null)
        {

            if (needed.GetComponent<AustralijaPuzzle>().connected.Count != 0)
            {
                foreach (GameObject iter in needed.GetComponent<AustralijaPuzzle>().connected)
                {
                    iter.GetComponent<BoxCollider>().enabled = true;

                    foreach (OnTriggerEnterEvent onte in iter.GetComponent<AustralijaPuzzle>().triggers)
                    {
                        if (onte != null)
                        {
                            onte.gameObject.GetComponent<BoxCollider>().enabled = true;
                        }
                    }

                }
            }
        }
        foreach (GameObject iter in connected)
        {
            iter.GetComponent<BoxCollider>().enabled = false;

            foreach (OnTriggerEnterEvent onte in iter.GetComponent<AustralijaPuzzle>().triggers)
            {
                if (onte != null)
                {
                    onte.gameObject.GetComponent<BoxCollider>().enabled = true;
                }
            }
        }
        // With id 0, the body colliders of this piece and its group are switched back on. With any
        // other id, hintDelay turns the group's bodies off again 0.1 s later.
        if (id != 0)
        {
            GetComponent<BoxCollider>().enabled = false;
        }

        foreach (OnTriggerEnterEvent onte in triggers)
        {
            if (onte != null)
            {
                onte.gameObject.GetComponent<BoxCollider>().enabled = true;
            }
        }

        if (id == 0)
        {
            GetComponent<BoxCollider>().enabled = true;

            foreach (GameObject iter in connected)
            {
                iter.GetComponent<BoxCollider>().enabled = true;
            }
        }
        else
        {
            Invoke("hintDelay", 0.1f);
            
        }
        // After 0.02 s, otherObj is cleared on every trigger, so touches recorded during the
        // switching are dropped.
        Invoke("OtherObjDelay", .02f);
    }

    void OtherObjDelay()
    {
        foreach (GameObject iter in sr)
        {
            foreach (OnTriggerEnterEvent onte in iter.GetComponent<AustralijaPuzzle>().triggers)
            {
                if (onte != null)
                {
                    onte.otherObj = null;
                }
            }
        }
    }

    void hintDelay()
    {
        foreach(GameObject iter in connected)
        {
            iter.GetComponent<BoxCollider>().enabled = false;

            foreach (OnTriggerEnterEvent onte in iter.GetComponent<AustralijaPuzzle>().triggers)
            {
                if (onte != null)
                {
                    onte.gameObject.GetComponent<BoxCollider>().enabled = true;
                }
            }
        }
    }

   

    /// <summary>
    /// Each check tests stepsDone first, so this method marks a step at most once. For example, a
    /// group holding sr[0] and sr[2] completes step 3.
    /// </summary>
    void checkHint()
    {
        if (!HintWithAssets.instance.stepsDone[3] && connected.Contains(sr[0]) && connected.Contains(sr[2]))
        {
            HintWithAssets.instance.SetStepDone(3);
        }

        if (!HintWithAssets.instance.stepsDone[4] && connected.Contains(sr[0]) && connected.Contains(sr[1]))
        {
            HintWithAssets.instance.SetStepDone(4);
        }

        if (!HintWithAssets.instance.stepsDone[5] && connected.Contains(sr[2]) && connected.Contains(sr[3]))
        {
            HintWithAssets.instance.SetStepDone(5);
        }

        if (!HintWithAssets.instance.stepsDone[6] && connected.Contains(sr[6]) && connected.Contains(sr[1]))
        {
            HintWithAssets.instance.SetStepDone(6);
        }

        if (!HintWithAssets.instance.stepsDone[7] && connected.Contains(sr[4]) && connected.Contains(sr[3]))
        {
            HintWithAssets.instance.SetStepDone(7);
        }

        if (!HintWithAssets.instance.stepsDone[8] && connected.Contains(sr[5]) && connected.Contains(sr[6]))
        {
            HintWithAssets.instance.SetStepDone(8);
        }
    }

    public void SetPosHelp(Transform sel)
    {
        selected = sel;
    }

    /// <summary>
    /// The touching piece's whole group moves: to its slots by ID normally, or to each member's
    /// firstPos while a hint is playing. The static once blocks any other snap until delay runs.
    /// Destroy runs even when blocked, so the trigger object is removed either way.
    /// </summary>
    public void SetPosition(OnTriggerEnterEvent ont)
    {
        if (!once)
        {
            once = true;

            index = 0;



            foreach (GameObject iter in ont.otherObj.transform.parent.GetComponent<AustralijaPuzzle>().connected)
            {
                if (!HintWithAssets.instance.playHint)
                {
                    index = index + 1;

                    iter.transform.position = (positions[iter.GetComponent<AustralijaPuzzle>().ID]).transform.position;
                }
                else
                {
                    iter.transform.position = iter.GetComponent<AustralijaPuzzle>().firstPos.transform.position;
                }

            }


            ont.otherObj = null;

            Invoke("delay", .1f);


            // A full group of seven has its body colliders turned off so it can no longer be
            // dragged.
            if (connected.Count == 7)
            {
                foreach (GameObject iter in connected)
                {
                    iter.GetComponent<BoxCollider>().enabled = false;
                }
            }

            Invoke("RefreshTriggers", 0.02f);
        }

       

        Destroy(ont.gameObject);
    }

    /// <summary>
    /// For each trigger, the collider's current enabled state is read now and written back after
    /// 0.02 s by CheckTriggersDelay.
    /// </summary>
    public void CheckTriggers()
    {
        foreach (GameObject iter in sr)
        {
            foreach (OnTriggerEnterEvent onte in iter.GetComponent<AustralijaPuzzle>().triggers)
            {
                if (onte == null) continue;
                if(!onte.gameObject.GetComponent<BoxCollider>().enabled)
                {
                    StartCoroutine(CheckTriggersDelay(onte.gameObject, false));
                }
                else
                {
                    StartCoroutine(CheckTriggersDelay(onte.gameObject, true));
                }

               
            }
        }
    }


    IEnumerator CheckTriggersDelay(GameObject obj, bool b)
    {
        yield return new WaitForSeconds(0.02f);
        obj.GetComponent<BoxCollider>().enabled = b;
    }

    /// <summary>
    /// Turns off the group triggers that still hold a touch and clears them. It then releases the
    /// shared once lock and, if the group is complete, starts the finish sequence.
    /// </summary>
    void delay()
    {
        foreach (GameObject iter in connected)
        {
            foreach (OnTriggerEnterEvent onte in iter.GetComponent<AustralijaPuzzle>().triggers)
            {
                if (onte != null)
                {
                    if (onte.otherObj != null)
                    {
                        onte.GetComponent<BoxCollider>().enabled = false;
                        onte.otherObj = null;
                    }
                }

            }
        }

        once = false;

        if (connected.Count == 7)
        {
            StartCoroutine(FinishDelay());
        }
    }

    void delay2()
    {
        once2 = false;
    }

    public void turnOffOnTrigger()
    {
        Invoke("delay3", 0.02f);
    }

    /// <summary>
    /// Disables only an OnTriggerEnterEvent on this object itself, 0.02 s after turnOffOnTrigger.
    /// </summary>
    void delay3()
    {
        if (GetComponent<OnTriggerEnterEvent>() != null)
        {
            GetComponent<OnTriggerEnterEvent>().enabled = false;
        }
    }

    void Update()
    {
        if (moveToward)
        {
            // speed is a distance per frame, not per second. MoveTowards lands exactly on the
            // target, so the equality test ends the motion.
            transform.position = Vector3.MoveTowards(transform.position, finalPos.transform.position, speed);
            if (transform.position == finalPos.transform.position)
            {
                moveToward = false;
            }
        }
    }

    IEnumerator FinishDelay()
    {
        foreach (GameObject iter in sr)
        {
            iter.GetComponent<BoxCollider>().enabled = false;
        }

        Destroy(tabla);

        pointerDrag.SetActive(false);

        // Marks steps 0 to 7 done so that the hint system treats the puzzle as solved.
        HintWithAssets.instance.SetStepDone(0);
        HintWithAssets.instance.SetStepDone(1);
        HintWithAssets.instance.SetStepDone(2);
        HintWithAssets.instance.SetStepDone(3);
        HintWithAssets.instance.SetStepDone(4);
        HintWithAssets.instance.SetStepDone(5);
        HintWithAssets.instance.SetStepDone(6);
        HintWithAssets.instance.SetStepDone(7);

        if (background != null)
        {
            background.enabled = false;
        }

        foreach (GameObject iter in connected)
        {
            iter.GetComponent<BoxCollider>().enabled = false;

            if (iter != this.gameObject)
            {
                // Reparenting the members makes them follow this piece while it moves to finalPos.
                iter.transform.SetParent(this.gameObject.transform);
            }
        }

        moveToward = true;

        yield return new WaitForSeconds(0.4f);

        // Needs the Level component four parents up and SetAnimationBool two parents up.
        transform.parent.parent.parent.parent.GetComponent<Level>().FinishLevel();

        yield return new WaitForSeconds(1.0f);

        transform.parent.parent.GetComponent<SetAnimationBool>().setBoolFalse("Front");
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);

    }

    /// <summary>
    /// The move is rejected rather than clamped. At x 2.9 with a delta of 0.2, predicted x is 3.1,
    /// which is not below xMax 3, so nothing moves. oldPosition is still updated, so that motion is
    /// lost.
    /// </summary>
    public void OnDragAllConnected()
    {
        Vector3 newPosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z));

        Vector3 delta = newPosition - oldPosition;

        delta.z = 0;

        oldPosition = newPosition;

        Vector3 predict = transform.position + delta;

        if (predict.x > xMin && predict.x < xMax && predict.y > yMin && predict.y < yMax)
        {
            transform.position += delta;
            foreach (GameObject iter in connected)
            {
                if (iter != this.gameObject)
                {
                    iter.transform.position += delta;
                }
            }
        }
    }


    /// <summary>
    /// These setters act on the piece currently being dragged, not necessarily this one.
    /// </summary>
    public void SetXMin()
    {
        dragingObj.GetComponent<AustralijaPuzzle>().xMin = dragingObj.transform.position.x;
    }

    public void SetXMax()
    {
        dragingObj.GetComponent<AustralijaPuzzle>().xMax = dragingObj.transform.position.x;
    }

    public void SetYMin()
    {
        dragingObj.GetComponent<AustralijaPuzzle>().yMin = dragingObj.transform.position.y;
    }

    public void SetYMax()
    {
        dragingObj.GetComponent<AustralijaPuzzle>().yMax = dragingObj.transform.position.y;
    }

    /// <summary>
    /// once3 is per piece, so this placement and hint step 2 happen only once for each instance.
    /// </summary>
    public void connectFirstOneHint()
    {
        if (!once3)
        {
            once3 = true;

            transform.position = firstPos.transform.position;

            foreach (GameObject iter in connected)
            {
                if(iter != this.gameObject)
                {
                    iter.transform.position = (positions[iter.GetComponent<AustralijaPuzzle>().ID]).transform.position;
                }          
            }

            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PIECE_RELEASE);
            HintWithAssets.instance.SetStepDone(2);
        }
    }

    public void ActivateListener()
    {
        // Switches the first persistent listener of onOtherEnter to RuntimeOnly, so it fires
        // during play.
        GetComponent<OnTriggerEnterEvent>().onOtherEnter.SetPersistentListenerState(0, UnityEngine.Events.UnityEventCallState.RuntimeOnly);
    }

    /// <summary>
    /// Only triggers whose collider is enabled have their recorded touch cleared.
    /// </summary>
    void RefreshTriggers()
    {
        foreach(GameObject gameIter in sr)
        {
            if(gameIter != null)
            {
                foreach (OnTriggerEnterEvent ont in gameIter.GetComponent<AustralijaPuzzle>().triggers)
                {
                    if (ont != null)
                    {
                        if (ont.GetComponent<Collider>().enabled == true)
                        {
                            ont.otherObj = null;
                        }
                    }
                    
                }
            }

            
        }
    }
}

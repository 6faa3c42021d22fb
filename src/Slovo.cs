/*
 * Drives one draggable letter in a sort-into-boxes game. The player drags it (Pressed, Move,
 * Relesed) or taps it near its start (Clicked), and dropping it while its trigger overlaps a named
 * box sends that box id to KutijaClick. A right box marks the letter done, adds it to the static
 * finished list and bumps the Counter; the letter then glides into the box and on to its
 * finishPosition. A wrong box plays an error, returns every finished letter to its start, clears
 * the list and resets the Counter. Update runs this motion through two coroutines that never
 * overlap, plus a scale pulse for the selected letter and a shadow fade-in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;

public class Slovo : MonoBehaviour {

    /// <summary>
    /// Raised by KutijaClick: OnRight for a correct box, OnReturnAllObjects before and OnWrong
    /// after the finished letters are sent back.
    /// </summary>
    public UnityEvent OnReturnAllObjects;
    public UnityEvent OnRight;
    public UnityEvent OnWrong;

    public Transform boxPosition; // where will it be set after its determined which box the letter should go to 
    /// <summary>
    /// Id of the box this letter belongs to, compared in KutijaClick with the ids OnTriggerEnter
    /// sets: 1, 2 or 3.
    /// </summary>
    public int kutija;
    /// <summary>
    /// Stored in the parent's local space and converted with transform.parent.TransformPoint before
    /// use.
    /// </summary>
    public Vector3 finishPosition; // after the letter gets colored it has to be moved to new position 
    /// <summary>
    /// Must carry a Counter component, which KutijaClick increments or resets.
    /// </summary>
    public GameObject counter;

    /// <summary>
    /// Shadow shown at the letter's start spot while the letter is away from it; it is hidden while
    /// dragged and once the letter is in a box.
    /// </summary>
    public GameObject senka;
    Vector3 startPosition; // original position
    private Vector3 oldPosition;
    private Vector3 scaleUpSize;
    private Vector3 normalScaleSize;

    private bool scaleUp = false;
    private bool scaleDown = false;
    /// <summary>
    /// When set, scaleUp and scaleDown hand over to each other without end, the pulse shown while a
    /// tapped letter is selected.
    /// </summary>
    private bool scaleUpDown;
    /// <summary>
    /// Lerp factor of the scale animation; it grows by deltaTime each frame and goes back to 0 when
    /// a target size is reached.
    /// </summary>
    private float speed;
    /// <summary>
    /// Half-width of the square around startPosition that counts as home, 0.5 plus clickRangePlus;
    /// with clickRangePlus 0.2, a letter 0.6 units right of its start still counts as home.
    /// </summary>
    private float clickRange;
    public float clickRangePlus;

    /// <summary>
    /// The one letter currently selected across all Slovo instances, or null.
    /// </summary>
    public static GameObject selected = null;
    /// <summary>
    /// Letters placed correctly since the last wrong answer; a wrong answer sends all of them back.
    /// </summary>
    public static List<GameObject> finished;

    private bool fadeIn;

    private bool lerpToPosition = false; // to put it to original position

    /// <summary>
    /// True while the matching coroutine runs, so Update does not start a second copy.
    /// </summary>
    private bool lerpToPositionCorutine = false;
    /// <summary>
    /// Shared target of both motion coroutines, which follow it even if it changes mid-move.
    /// </summary>
    private Vector3 lerpPosition;
    /// <summary>
    /// False once the letter has been dropped on a box, so Move stops following the pointer and
    /// Relesed does not send it home; DeactivateSelected and a wrong answer set it back.
    /// </summary>
    private bool moveEnabled;

    /// <summary>
    /// -1 when not over a box; otherwise the id of the box trigger the letter is inside.
    /// </summary>
    private int toKutija;
    private bool moveToPosition;
    private bool moveToPositionCorutine;
    /// <summary>
    /// Distance moved per frame by the coroutines; 0 means it is computed anew.
    /// </summary>
    private float step;
    /// <summary>
    /// Latch so that a pause (timeScale 0) deselects only once.
    /// </summary>
    private bool canDeactivate= false;
    /// <summary>
    /// Bounds for step, in world units per frame.
    /// </summary>
    private float maxSpeed = 0.3f;
    private float minSpeed = 0.05f;
    public bool done = false;// ovaj bool mi garantuje da slovo nece vise biti klikabilno (isklucujem collidere)
    public void LerpDisable()
    {
        lerpToPosition = false;
    }

    /// <summary>
    /// Switches off the OnWrong listener at the given index, counted in the order the listeners are
    /// set up on the event; it stays off for later wrong answers.
    /// </summary>
    public void OnWrongListener(int index)
    {
        OnWrong.SetPersistentListenerState(index, UnityEventCallState.Off);
    }

    // Use this for initialization
    void Start () {
        toKutija = -1;
        moveEnabled = true;
        clickRange = 0.5f + clickRangePlus;

        startPosition = transform.position;

        lerpPosition = startPosition;
        
        // Every instance assigns a fresh finished list and clears selected, so these statics end
        // up reset whichever letter starts last.
        finished = new List<GameObject>();

        selected = null;

        speed = 0; // speed of the scaleUp

        // The pulse target is an absolute scale, not relative to the letter's own scale, which is
        // saved as normalScaleSize.
        scaleUpSize = new Vector3(1.2f, 1.2f, 1f);
        normalScaleSize = transform.localScale;
    }

    // Update is called once per frame
    void Update () {
        // A done letter has its BoxCollider switched off in any frame it is found enabled, so no
        // input reaches it until KutijaClick clears done.
        if(done ==true && GetComponent<BoxCollider>()!=null && GetComponent<BoxCollider>().enabled)
        {
            GetComponent<BoxCollider>().enabled = false;
        }
        // Returning has priority over moving into a box, and neither starts while the other runs;
        // starting one skips the rest of the frame, including pause handling and scaling.
        if (lerpToPosition && !lerpToPositionCorutine && !moveToPositionCorutine) //pocisti se boks
        {
            StartCoroutine(LearpToPositionCorutine());
            return;
        }
        if (moveToPosition && !moveToPositionCorutine && !lerpToPositionCorutine) //obojeno u boks
        {
            StartCoroutine(MoveToPositionCorutine());
            return;
        }
        // On pause the selected letter is released once; canDeactivate clears when time runs
        // again, so the next pause does the same.
        if (Time.timeScale == 0 && canDeactivate==false)
        {
            DeactivateSelected();
            canDeactivate = true;
        }
        else if (Time.timeScale != 0 && canDeactivate == true)
        {
            canDeactivate = false;
        }
        if (scaleUp)
        {
            // Lerp with a growing factor: once speed reaches 1, Lerp returns the target exactly
            // and the equality test ends the phase, within about one second.
            speed += Time.deltaTime;
            transform.localScale = Vector3.Lerp(transform.localScale, scaleUpSize, speed);
            if (transform.localScale == scaleUpSize)
            {
                speed = 0f;
                scaleUp = false;
                // With scaleUpDown set, the finished phase starts the opposite one, giving a
                // continuous pulse.
                if (scaleUpDown)
                {
                    scaleDown = true;
                }
            }
        }
        else if (scaleDown)
        {
            speed += Time.deltaTime;
            transform.localScale = Vector3.Lerp(transform.localScale, normalScaleSize, speed);
            if (transform.localScale == normalScaleSize)
            {
                speed = 0f;
                scaleDown = false;
                if (scaleUpDown)
                {
                    scaleUp = true;
                }
            }
        }
        if(fadeIn)
        {
            Color c= senka.GetComponent<SpriteRenderer>().color;
            // Alpha rises 0.1 per frame, so a shadow starting at 0 is fully shown after roughly
            // ten frames.
            c.a += 0.1f;
            senka.GetComponent<SpriteRenderer>().color = c;
            if(senka.GetComponent<SpriteRenderer>().color.a>=1)
            {
                fadeIn = false;
            }
        }
	}

    /// <summary>
    /// Moves a fixed step per frame, so duration depends on frame count, not time. The step is a
    /// fifteenth of the distance, clamped to 0.05 to 0.3: 3 units gives 0.2 and 15 frames; 10 units
    /// gives 0.667, clamped to 0.3, about 34 frames; 0.3 units gives 0.02, raised to 0.05, 6
    /// frames.
    /// </summary>
    private IEnumerator LearpToPositionCorutine()
    {
        lerpToPositionCorutine = true;
        // Cancels a pending move into a box.
        moveToPosition = false;
        if (step == 0)
        {
          
                step = Vector3.Distance(transform.position, lerpPosition) / 15f;
            
        }
        step = Mathf.Clamp(step, minSpeed,maxSpeed);
        Debug.Log("++++++ lerpToPosition step " + step);
        while (transform.position != lerpPosition)
        {
            transform.position = Vector3.MoveTowards(transform.position, lerpPosition, step );
            yield return null;
        }
        step = 0;
        lerpToPosition = false;
        transform.position = lerpPosition;
        // GetComponent<Slovo>() is this same component. After arriving home the mask is reset and
        // lerpPosition is pointed at finishPosition in world space, so it no longer equals
        // startPosition afterwards.
        if (GetComponent<SpriteRenderer>() != null && GetComponent<Slovo>() != null)
        {
            if (lerpPosition == startPosition)//vraca se nazad
            {
                GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.None;
                if (GetComponent<SpineHelper>() != null)
                {
                    GetComponent<SpineHelper>().SetMaskVisibleOutsideMask();
                }
                GetComponent<Slovo>().lerpPosition = transform.parent.TransformPoint(GetComponent<Slovo>().finishPosition);
            }
        }
        lerpToPositionCorutine = false;
    }
    /// <summary>
    /// Carries a correctly dropped letter to lerpPosition, its box, then masks it and hands over to
    /// the return coroutine with finishPosition as the new target.
    /// </summary>
    private IEnumerator MoveToPositionCorutine()
    {
        moveToPositionCorutine = true;
        // The shadow is hidden only if this letter is still the selected one.
        if (senka != null &&  gameObject == Slovo.selected)
        {
            senka.SetActive(false);
        }
        if (step == 0)
        {
            
            step = Vector3.Distance(transform.position, lerpPosition) / 15f;
        }
        step = Mathf.Clamp(step, minSpeed, maxSpeed);
        Debug.Log("++++++ MoveToPositionCorutine step " + step);
        lerpToPosition = false;
        while (transform.position != lerpPosition)
        {
            transform.position = Vector3.MoveTowards(transform.position, lerpPosition, step);
            yield return null;
        }

        transform.position = lerpPosition;
        step = 0;
        // A wrong answer clears moveToPosition and points lerpPosition at startPosition mid-move,
        // so the loop above carries the letter home and this exit skips the masking; the return
        // coroutine then starts next frame, finds the letter already there and resets its mask.
        if (!moveToPosition)
        {
            moveToPositionCorutine = false;
            yield break;
        }
        moveToPosition = false;
        // Masking goes to the letter, its first child, its second child and that child's first
        // child, the parts of multi-piece letters; KutijaClick's wrong branch resets the same set
        // to None.
        GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.VisibleOutsideMask;
        if (GetComponent<SpineHelper>() != null)
        {
            GetComponent<SpineHelper>().SetMaskVisibleOutsideMask();
        }
            if (transform.childCount!=0) //za slova sastavljena od vise delova
        {
            if(transform.GetChild(0).GetComponent<SpriteRenderer>()!=null)
            {
                transform.GetChild(0).GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.VisibleOutsideMask;
            }
            if (transform.GetChild(0).GetComponent<SpineHelper>() != null)
            {
                transform.GetChild(0).GetComponent<SpineHelper>().SetMaskVisibleOutsideMask();
            }
            if (transform.childCount > 1)
            {
                if (transform.GetChild(1).transform.childCount!=0)
                {
                  
                    if (transform.GetChild(1).transform.GetChild(0).GetComponent<SpriteRenderer>() != null)
                    {
                        transform.GetChild(1).transform.GetChild(0).GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.VisibleOutsideMask;
                    }
                    if (transform.GetChild(1).transform.GetChild(0).GetComponent<SpineHelper>() != null)
                    {
                        transform.GetChild(1).transform.GetChild(0).GetComponent<SpineHelper>().SetMaskVisibleOutsideMask();
                    }
                }
                if (transform.GetChild(1).GetComponent<SpriteRenderer>() != null)
                {
                    transform.GetChild(1).GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.VisibleOutsideMask;
                }
                if (transform.GetChild(1).GetComponent<SpineHelper>() != null)
                {
                    transform.GetChild(1).GetComponent<SpineHelper>().SetMaskVisibleOutsideMask();
                }

            }
        }
        GetComponent<Slovo>().lerpPosition = transform.parent.TransformPoint(GetComponent<Slovo>().finishPosition);
        // Makes Update start the return coroutine next frame, moving the letter from the box on to
        // finishPosition.
        lerpToPosition = true;

        moveToPositionCorutine = false;

    }

    /// <summary>
    /// Starts a drag. It stores the pointer's world point for Move's deltas, releases any previous
    /// selection, starts growing the letter and cancels motion in progress.
    /// </summary>
    public void Pressed()
    {
        // z is the letter's depth relative to the camera, so ScreenToWorldPoint lands on the
        // letter's plane.
        Vector3 mouse = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
        oldPosition = Camera.main.ScreenToWorldPoint(mouse);
        DeactivateSelected();
       
        scaleUpDown = false;
        scaleUp = true;
        scaleDown = false;
        lerpToPosition = false;
        moveToPosition = false;
        if (senka!=null)
        {
            senka.SetActive(false);
        }
    }

    /// <summary>
    /// Runs on drop. While dragging is allowed, the target is startPosition first; if the trigger
    /// reports a box, ToKutija then judges the drop, and a right box replaces that target with the
    /// box position.
    /// </summary>
    public void Relesed()
    {
        scaleDown = true;
        scaleUp = false;
        if(moveEnabled)
        {
            lerpPosition = startPosition;
            lerpToPosition = true;
        }
        if (toKutija != -1 )
        {
            ToKutija(toKutija);
        }
        // After a right drop lerpPosition equals the box position and the shadow stays hidden.
        // Otherwise it fades in only if the letter ended outside the home square: with clickRange
        // 0.5, a drop 0.6 units from start shows it after 0.4 seconds.
        if (lerpPosition == boxPosition.position) //trenutna pozicija slova je u kutiji
        {
            if (senka != null)
            {
                senka.SetActive(false);
            }
        }
        else
        {
            if (senka != null)
            {
                if(!(transform.position.x >startPosition.x - clickRange && transform.position.x <startPosition.x + clickRange
                    && transform.position.y > startPosition.y - clickRange && transform.position.y <startPosition.y + clickRange))
                {
                    Debug.Log("Senka");
                    ActivateShadowDelay();
                }
                
            }
        }
    }

    /// <summary>
    /// A tap counts only while the letter sits inside the home square; it then pulses, draws above
    /// others at sorting order 19 and becomes selected.
    /// </summary>
    public void Clicked()
    {
        if (//originalnu poziciju slova.
    transform.position.x > startPosition.x - clickRange && transform.position.x < startPosition.x + clickRange
    && transform.position.y > startPosition.y - clickRange && transform.position.y < startPosition.y + clickRange)
        {
            scaleUpDown = true;
            scaleUp = true;
            
            GetComponent<SpriteRenderer>().sortingOrder = 19;
            selected = gameObject; //selektovano je slovo
        }
    }

    /// <summary>
    /// Applies the pointer movement since the last call as a world delta with z dropped, so the
    /// letter keeps its offset from the pointer instead of snapping to it.
    /// </summary>
    public void Move()
    {
        if (moveEnabled)
        {
            Vector3 mouse = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
            Vector3 newPosition = Camera.main.ScreenToWorldPoint(mouse);
            Vector3 direction = newPosition - oldPosition;
            direction.z = 0;
            transform.position += direction;
            oldPosition = newPosition;
        }
        if(senka!=null)
        {
            senka.SetActive(false);
        }
    }

    /// <summary>
    /// Releases the selected letter: order back to 3, dragging re-enabled, pulse stopped and shrunk
    /// to normal. The shadow test reads lerpPosition of the instance called on, while every other
    /// change goes to selected.
    /// </summary>
    public void DeactivateSelected()
    {
        if (selected != null)
        {
            if (lerpPosition == startPosition && selected.GetComponent<Slovo>().senka != null)
            {
                selected.GetComponent<Slovo>().senka.SetActive(true);
            }
            selected.GetComponent<SpriteRenderer>().sortingOrder = 3;
            selected.GetComponent<Slovo>().moveEnabled = true;
            selected.GetComponent<Slovo>().scaleUpDown = false;
            selected.GetComponent<Slovo>().scaleUp = false;
            selected.GetComponent<Slovo>().scaleDown = true;
            selected = null;
        }
    }

    /// <summary>
    /// Same release, then switches off the BoxCollider on the parent's children at indices 7 to 17,
    /// eleven siblings; the parent needs at least 18 children, each with a BoxCollider.
    /// </summary>
    public void DeactivateHint()
    {
        if (selected != null)
        {
            if (lerpPosition == startPosition && selected.GetComponent<Slovo>().senka != null)
            {
                selected.GetComponent<Slovo>().senka.SetActive(true);
            }
            selected.GetComponent<SpriteRenderer>().sortingOrder = 3;
            selected.GetComponent<Slovo>().moveEnabled = true;
            selected.GetComponent<Slovo>().scaleUpDown = false;
            selected.GetComponent<Slovo>().scaleUp = false;
            selected.GetComponent<Slovo>().scaleDown = true;
            selected = null;
        }
        for (int i =7; i<18;i++)
        {
            Debug.Log("COLLIDER " + i);
            transform.parent.GetChild(i).GetComponent<BoxCollider>().enabled = false;
        }
    }

    /// <summary>
    /// Maps box trigger names to ids: kutijaEgipat 3, kutijaGrcka 1, kutijaRim 2, Kutija 1. Names
    /// must match exactly, and any other trigger leaves toKutija unchanged.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name.Equals("kutijaEgipat"))
        {
            toKutija = 3;
        }
        else if (other.gameObject.name.Equals("kutijaGrcka"))
        {
            toKutija = 1;
        }
        else if (other.gameObject.name.Equals("kutijaRim"))
        {
            toKutija = 2;
        }
          else if (other.gameObject.name.Equals("Kutija"))
        {
            toKutija = 1;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // Leaving any one of these boxes resets to -1, even if the letter still overlaps another.
        if (other.gameObject.name.Equals("kutijaEgipat") || other.gameObject.name.Equals("kutijaGrcka") 
            || other.gameObject.name.Equals("kutijaRim") || other.gameObject.name.Equals("Kutija"))
        {
            toKutija = -1;
        }
    }

    /// <summary>
    /// Makes this letter the selection and freezes dragging before judging, so KutijaClick acts on
    /// this letter.
    /// </summary>
    public void ToKutija(int id)
    {
        selected = gameObject;
        moveEnabled = false;
        KutijaClick(id);
    }
    
    /// <summary>
    /// Judges the selected letter against box id and ends by deselecting it; does nothing when no
    /// letter is selected.
    /// </summary>
    public void KutijaClick(int id)
    {
        if (selected != null)
        {
            // Right box: the letter is done, its collider is off and it is queued for
            // MoveToPositionCorutine towards boxPosition.
            if (selected.GetComponent<Slovo>().kutija == id)
            {
                OnRight.Invoke();
                Debug.Log("****** done = true " + gameObject.name);
                selected.GetComponent<Slovo>().done = true;
                Debug.Log("____ COLLIDER FALSE");
                selected.GetComponent<Collider>().enabled= false;
                selected.GetComponent<Slovo>().lerpPosition = selected.GetComponent<Slovo>().boxPosition.transform.position;
                selected.GetComponent<Slovo>().lerpToPosition = false;
                selected.GetComponent<Slovo>().moveToPosition = true;
                finished.Add(selected);
                counter.GetComponent<Counter>().IncriseCounter();    
            }
            else
            {
                // Wrong box: every letter in finished goes back, not only this one, with done
                // cleared, collider and dragging restored, target set to its start, masks reset
                // and shadow faded in after 0.4 seconds. The wrongly dropped letter is not in
                // finished and goes home through the target Relesed set earlier.
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ERROR);
                OnReturnAllObjects.Invoke();
                foreach (GameObject finishedObj in finished)
                {
                    Debug.Log("****** done = false");
                    finishedObj.GetComponent<Slovo>().done = false;

                    if (finishedObj.GetComponent<Slovo>().senka != null)
                    {
                        finishedObj.GetComponent<Slovo>().ActivateShadowDelay();

                    }
                    Debug.Log("____ COLLIDER TRUE");
                    finishedObj.GetComponent<Collider>().enabled = true;
                    finishedObj.GetComponent<Slovo>().moveEnabled = true;
                    finishedObj.GetComponent<Slovo>().lerpPosition = finishedObj.GetComponent<Slovo>().startPosition;
                    finishedObj.GetComponent<Slovo>().lerpToPosition = true;
                    finishedObj.GetComponent<Slovo>().moveToPosition = false;
                    finishedObj.GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.None;
                    if (finishedObj.GetComponent<SpineHelper>() != null)
                    {
                        finishedObj.GetComponent<SpineHelper>().SetMaskNone();
                    }
                    if (finishedObj.transform.childCount != 0) //za slova sastavljena od vise delova
                    {
                        if (finishedObj.transform.GetChild(0).GetComponent<SpriteRenderer>() != null)
                        {
                            finishedObj.transform.GetChild(0).GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.None;
                        }
                        if (finishedObj.transform.GetChild(0).GetComponent<SpineHelper>() != null)
                        {
                            finishedObj.transform.GetChild(0).GetComponent<SpineHelper>().SetMaskNone();
                        }
                        if (finishedObj.transform.childCount > 1)
                        {
                            if (finishedObj.transform.GetChild(1).transform.childCount != 0)
                            {

                                if (finishedObj.transform.GetChild(1).transform.GetChild(0).GetComponent<SpriteRenderer>() != null)
                                {
                                    finishedObj.transform.GetChild(1).transform.GetChild(0).GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.None;
                                }
                                if (finishedObj.transform.GetChild(1).transform.GetChild(0).GetComponent<SpineHelper>() != null)
                                {
                                    finishedObj.transform.GetChild(1).transform.GetChild(0).GetComponent<SpineHelper>().SetMaskNone();
                                }
                            }
                            if (finishedObj.transform.GetChild(1).GetComponent<SpriteRenderer>() != null)
                            {
                                finishedObj.transform.GetChild(1).GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.None;
                            }
                            if (finishedObj.transform.GetChild(1).GetComponent<SpineHelper>() != null)
                            {
                                finishedObj.transform.GetChild(1).GetComponent<SpineHelper>().SetMaskNone();
                            }

                        }
                    }
                }
                Debug.Log("KutijaClick " + gameObject.name);
                OnWrong.Invoke();
                // Emptied after the loop, so the next right answers count from zero, matching
                // ResetCounter.
                finished.Clear();
                counter.GetComponent<Counter>().ResetCounter();
            }
            DeactivateSelected();
        }
    }

    /// <summary>
    /// The shadow waits 0.4 seconds, then starts fully transparent and Update fades it in.
    /// </summary>
    public void ActivateShadowDelay()
    {
        Debug.Log("senka2");
        StartCoroutine(ActivateShodowAfter());
    }

    private IEnumerator ActivateShodowAfter()
    {
        Debug.Log("senka3");
        yield return new WaitForSeconds(0.4f);
        Debug.Log("senka4");
        senka.GetComponent<SpriteRenderer>().color = new Color(255f, 255f, 255f,0.0f);
        fadeIn = true;
        senka.SetActive(true);
    }
}

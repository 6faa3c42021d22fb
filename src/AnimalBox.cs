/*
 * Drag-and-drop matching for one animal sprite. A tap near its start position selects it and
 * pulses its scale, and a drag makes it follow the mouse. Releasing it while it overlaps a
 * collider named "Kutu" checks its kutija value against toKutija. Instances share the static
 * selected object, finished list and disabled flag, so acting on one animal first restores the
 * previously selected one through DeactivateSelected. A right drop sends the animal to
 * boxPosition, masks it and raises the CounterBio, while a wrong drop returns every finished
 * animal to its start and resets the counter; Update plays out all motion, scaling and shadow
 * fading from flags these methods set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms.GameCenter;

public class AnimalBox : MonoBehaviour
{
    /// <summary>
    /// Companion object whose SpriteRenderer alpha Update fades in. It is hidden while its animal
    /// is selected or dragged, and it is shown again about 0.4 seconds after a release.
    /// </summary>
    public GameObject senka;
    /// <summary>
    /// Set only by ActivateShodowAfter, after senka has been checked for null, and cleared by
    /// Update once alpha reaches 1.
    /// </summary>
    bool fadeIn;


    /// <summary>
    /// Invoked by KutijaClick on a wrong drop; OnWrongListener can switch off one of its persistent
    /// listeners.
    /// </summary>
    public UnityEvent WrongOne;
    /// <summary>
    /// Invoked by KutijaClick when the selected animal's kutija equals the id it is given.
    /// </summary>
    public UnityEvent OnRight;
    /// <summary>
    /// World position that the animal travels to first after a right drop.
    /// </summary>
    public Transform boxPosition;
    /// <summary>
    /// Id this animal must match in KutijaClick. Relesed passes toKutija, which the trigger
    /// handlers set only to 1 or -1.
    /// </summary>
    public int kutija;
    /// <summary>
    /// Second target, in the parent's local space, converted with TransformPoint once the animal
    /// has reached boxPosition.
    /// </summary>
    public Vector3 finishPosition;
    /// <summary>
    /// Must carry a CounterBio: it is raised once per right drop and reset on a wrong one.
    /// </summary>
    public GameObject counter;
    /// <summary>
    /// Captured in Start; it is the home point for the return glide and the centre of the click
    /// range.
    /// </summary>
    Vector3 startPosition;

    Vector3 scaleUpSize;
    Vector3 normalScaleSize;
    bool scaleUp;
    bool scaleDown;
    /// <summary>
    /// When set, reaching either scale target starts the opposite one, which gives a continuous
    /// pulse. Clicked sets it; Pressed and DeactivateSelected clear it.
    /// </summary>
    bool scaleUpDown;
    /// <summary>
    /// Lerp factor for the scale animation. It grows by deltaTime and returns to 0 when a target is
    /// reached.
    /// </summary>
    float speed;
    /// <summary>
    /// Half-width of the square around startPosition inside which a release counts as a tap.
    /// </summary>
    float clickRange;

    /// <summary>
    /// Shared by all instances: the animal currently tapped or being dropped, or null.
    /// </summary>
    public static GameObject selected;
    /// <summary>
    /// Animals placed correctly since the last wrong drop. The Start of every instance replaces it
    /// with a new empty list.
    /// </summary>
    public static List<GameObject> finished;
    bool lerpToPosition;
    /// <summary>
    /// Target for both the easing glide and the MoveTowards travel.
    /// </summary>
    Vector3 lerpPosition;
    /// <summary>
    /// Move follows the mouse, and Relesed sends the animal home, only while this is true; ToKutija
    /// clears it.
    /// </summary>
    bool moveEnabled;
    /// <summary>
    /// 1 while overlapping the collider named Kutu and -1 otherwise; Relesed submits a drop only
    /// when it is not -1.
    /// </summary>
    public int toKutija;
    bool MoveToPosition;
    /// <summary>
    /// Must be assigned whenever disabled is true, because Clicked and Move then turn off its
    /// BoxCollider and Update turns off its animatBio.
    /// </summary>
    public GameObject objectToDisable;
    public static bool disabled;
    /// <summary>
    /// Sprite present at Start. Pressed and Clicked put it back whenever they freeze the Animator.
    /// </summary>
    Sprite startPic;
    /// <summary>
    /// Latch that makes the pause handling in Update run once per pause instead of every frame.
    /// </summary>
    bool canDeactivate = false;

    float diff;
    // Start is called before the first frame update

    GameObject ribica;
    void Start()
    {
        startPic = GetComponent<SpriteRenderer>().sprite;
        toKutija = -1;
        moveEnabled = true;
        clickRange = 0.5f;
        startPosition = transform.position;
        finished = new List<GameObject>();
        speed = 0;
        scaleUpSize = new Vector3(1.2f, 1.2f, 1f);
        normalScaleSize = transform.localScale;
        disabled = false;
    }
    /// <summary>
    /// Switches off the persistent WrongOne listener at index, so later wrong drops skip it.
    /// </summary>
    public void OnWrongListener(int index)
    {
        WrongOne.SetPersistentListenerState(index, UnityEventCallState.Off);
    }
    // Update is called once per frame
    void Update()
    {
        // On the first frame with timeScale at 0, any selection is released once. The latch resets
        // when time runs again, so the next pause releases it again.
        if (Time.timeScale == 0f && !canDeactivate)
        {
            DeactivateSelected();
            canDeactivate = true;
        }
        else if (Time.timeScale != 0f && canDeactivate)
        {
            canDeactivate = false;
        }
        
        if (fadeIn)
        {
            // Alpha rises by 0.1 per frame, so starting from the 0 that ActivateShodowAfter sets,
            // the shadow is fully opaque after about ten frames.
            Color col = senka.GetComponent<SpriteRenderer>().color;
            col.a += 0.1f;
            senka.GetComponent<SpriteRenderer>().color = col;
            if(senka.GetComponent<SpriteRenderer>().color.a >= 1f)
            {
                fadeIn = false;
            }
        }

       

        // Runs every frame, so the shadow stays hidden for as long as this animal is selected,
        // even if something else shows it.
        if (senka != null && gameObject == selected)
        {
            senka.SetActive(false);
        }
        if (scaleUp)
        {

            // Lerp restarts from the current scale each frame with a growing factor, so the change
            // speeds up. Once speed reaches 1 Lerp returns the target exactly. At 60 fps this
            // takes at most about 60 frames.
            speed += Time.deltaTime;
            transform.localScale = Vector3.Lerp(transform.localScale, scaleUpSize, speed);
            if (transform.localScale == scaleUpSize)
            {
                speed = 0;
                scaleUp = false;
                // Pulsing mode: finishing the scale-up starts the scale-down, and the block below
                // does the reverse.
                if (scaleUpDown)
                {
                    scaleDown = true;
                }
            }

        } else if (scaleDown)
        {
            speed += Time.deltaTime;
            transform.localScale = Vector3.Lerp(transform.localScale, normalScaleSize, speed);
            if (transform.localScale == normalScaleSize)
            {
                speed = 0;
                scaleDown = false;
                if (scaleUpDown)
                {
                    scaleUp = true;
                }
            }
        }
        if (lerpToPosition)
        {
            // Each frame covers 13% of the remaining distance, so a gap of 1 unit shrinks to about
            // 0.25 after ten frames. The flag clears once Vector3 equality, which tolerates tiny
            // differences, reports arrival.
            transform.position = Vector3.Lerp(transform.position, lerpPosition, 0.13f);
            if (transform.position == lerpPosition)
            {
                lerpToPosition = false;
            }
        }
        if (MoveToPosition)
        {
            // Fixed step of 0.003 units per frame, so travel time depends on frame rate: 0.3 units
            // takes 100 frames.
            transform.position = Vector3.MoveTowards(transform.position, lerpPosition, 0.003f);
            if (transform.position == lerpPosition)
            {
                if (gameObject != null)
                {
                    // On arrival the animal, its first child, its second child and that child's
                    // first child are drawn only inside a sprite mask. Any SpineHelper on them
                    // gets the matching mask setting and restarts from frame 0.
                    GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.VisibleInsideMask;

                    if (GetComponent<SpineHelper>() != null)
                    {
                        GetComponent<SpineHelper>().SetMaskVisibleOutsideMask();
                        GetComponent<SpineHelper>().StartFromFrame(0);

                    }
                    if(transform.childCount != 0)
                    {
                                
                        if (transform.GetChild(0).GetComponent<SpriteRenderer>() != null)
                        {
                            transform.GetChild(0).GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.VisibleInsideMask;

                        }
                        if (transform.GetChild(0).GetComponent<SpineHelper>() != null)
                        {
                            transform.GetChild(0).GetComponent<SpineHelper>().SetMaskVisibleOutsideMask();
                            transform.GetChild(0).GetComponent<SpineHelper>().StartFromFrame(0);

                        }
                        if (transform.childCount > 1)
                        {
                            if (transform.GetChild(1).transform.childCount != 0)
                            {
                                if (transform.GetChild(1).transform.GetChild(0).GetComponent<SpriteRenderer>() != null)
                                {
                                    transform.GetChild(1).transform.GetChild(0).GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.VisibleInsideMask;

                                }
                                if (transform.GetChild(1).transform.GetChild(0).GetComponent<SpineHelper>() != null)
                                {
                                    transform.GetChild(1).transform.GetChild(0).GetComponent<SpineHelper>().SetMaskVisibleOutsideMask();
                                    transform.GetChild(1).transform.GetChild(0).GetComponent<SpineHelper>().StartFromFrame(0);

                                }
                            }

                            if (transform.GetChild(1).GetComponent<SpriteRenderer>() != null)
                            {
                                transform.GetChild(1).GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.VisibleInsideMask;

                            }
                            if (transform.GetChild(1).GetComponent<SpineHelper>() != null)
                            {
                                transform.GetChild(1).GetComponent<SpineHelper>().SetMaskVisibleOutsideMask();
                                transform.GetChild(1).GetComponent<SpineHelper>().StartFromFrame(0);

                            }
                        }
                    }
                    if(GetComponent<SpriteRenderer>() != null)
                    {
                        GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.VisibleInsideMask;

                    }

                                if (GetComponent<SpineHelper>() != null)
                    {
                        GetComponent<SpineHelper>().SetMaskVisibleOutsideMask();
                        GetComponent<SpineHelper>().StartFromFrame(0);

                    }
                    // Retargets to finishPosition, converted from parent space; this needs a
                    // parent transform.
                    GetComponent<AnimalBox>().lerpPosition = transform.parent.TransformPoint(GetComponent<AnimalBox>().finishPosition);
                }
                // Stops only if the animal already sits at finishPosition. Otherwise it keeps
                // moving there, and on arrival this block runs again, recomputes the same target
                // and stops.
                if (transform.position == lerpPosition)
                {
                    MoveToPosition = false;
                }

            }
        }
        // Reapplied every frame while the shared disabled flag is set.
        if(disabled && objectToDisable.GetComponent<animatBio>())
        {
            objectToDisable.GetComponent<animatBio>().enabled = false;
        }
    }

    public void Pressed()
    {
        // Must run before the flags below so the previously selected animal is restored. If this
        // animal was the selected one, the scaleDown that DeactivateSelected sets on it is
        // overwritten just below.
        DeactivateSelected();
        // Single scale-up with no pulse, and any glide home or travel to the box is cancelled.
        scaleUpDown = false;
        scaleUp = true;
        scaleDown = false;
        lerpToPosition = false;
        MoveToPosition = false;
        if (GetComponent<Animator>() != null)
        {
            GetComponent<Animator>().enabled = false;
            GetComponent<SpriteRenderer>().sprite = startPic;

        }

        // Plays a sound chosen by GameObject name. Each name matches at most one of these
        // switches; other names play nothing.
        switch (name)
        {
            case "zaba":
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.FROG);

                break;
            case "ptica":
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.BIRD);

                break;
            default:
                break;
        }

        switch (name)
        {
            case "Pacov":
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.RAT);

                break;
            default:
                break;
        }

        switch (name)
        {
            case "skorpija":
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.SCORPION);

                break;
            default:
                break;
        }

        switch (name)
        {
            case "ribica":
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.FISH);

                break;
            default:
                break;
        }

        switch (name)
        {
            case "puz":
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.SNAIL);

                break;
            default:
                break;
        }

        switch (name)
        {
            case "zmija":
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.SNAKE);

                break;
            default:
                break;
        }
    }
    public void Relesed()
    {
        scaleDown = true;
        scaleUp = false;
        // Glides back home and schedules the shadow fade-in after 0.4 seconds. On a right drop
        // KutijaClick stops that pending coroutine.
        if (moveEnabled)
        {
            lerpPosition = startPosition;
            lerpToPosition = true;

            ActivateShadowDelay();
        }
        

        
        // Only runs while the animal overlaps the Kutu collider. The Animator is frozen and the
        // shadow hidden whichever way the check goes.
        if (toKutija != -1)
        {
            ToKutija(toKutija);
            if (GetComponent<Animator>() != null)
            {
                GetComponent<Animator>().enabled = false;
            }
            if (senka != null)
            {
                senka.SetActive(false);
            }
        }

        transform.position = new Vector3(transform.position.x, transform.position.y + diff, transform.position.z);

        
    }
    public void Clicked()
    {
        // Tests only x and y against a square of half-width clickRange. With start (2,3), a
        // release at (2.4,3.1) is a tap, but one at (2.6,3) is not.
        if (transform.position.x > startPosition.x - clickRange && transform.position.x < startPosition.x + clickRange &&
            transform.position.y > startPosition.y - clickRange && transform.position.y < startPosition.y + clickRange)
        {
            // While the shared disabled flag is set, a tap only turns off objectToDisable's
            // BoxCollider and selects nothing.
            if (disabled)
            {
              
                objectToDisable.GetComponent<BoxCollider>().enabled = false;
                
            }
            else
            {
                if (GetComponent<Animator>() != null)
                {
                    GetComponent<Animator>().enabled = false;
                    GetComponent<SpriteRenderer>().sprite = startPic;

                }
                // Starts the pulsing scale loop and marks this animal as the shared selection.
                scaleUpDown = true;
                scaleUp = true;

                selected = gameObject;

            }
        }
        else
        {
            // A release away from the start point lets the Animator play again.
            if (GetComponent<Animator>() != null)
            {
                GetComponent<Animator>().enabled = true;
            }
        }
    }
    public void Move()
    {
        if (moveEnabled)
        {
            if (disabled)
            {
                
                objectToDisable.GetComponent<BoxCollider>().enabled = false;
               
            }
            else
            {
                // The z value is this object's depth from the main camera, so ScreenToWorldPoint
                // returns a point on the animal's own plane.
                Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
                Vector3 objPosition = Camera.main.ScreenToWorldPoint(mousePos);
                transform.position = objPosition;
            }
        }
        // Hides the shadow even when moving is disabled.
        if (senka != null)
        {
            senka.SetActive(false);
        }
       
    }

    /// <summary>
    /// Restores the shared selection to its idle state, then clears it; it does nothing when
    /// nothing is selected.
    /// </summary>
    public void DeactivateSelected()
    {
        if (selected != null)
        {
            if (selected.GetComponent<AnimalBox>().senka != null)
            {
                selected.GetComponent<AnimalBox>().senka.SetActive(true);

            }
            if (selected.GetComponent<Animator>() != null)
            {
                selected.GetComponent<Animator>().enabled = true;
            }

            if (selected.GetComponent<AnimalBox>())
            {
                selected.GetComponent<AnimalBox>().moveEnabled = true;
                selected.GetComponent<AnimalBox>().scaleUpDown = false;
                selected.GetComponent<AnimalBox>().scaleUp = false;
                selected.GetComponent<AnimalBox>().scaleDown = true;
            }
            // CancelInvoke comes before Animation, so only one Invoke chain is left, restarting at
            // frame 0.
            if (selected.GetComponent<animatBio>())
            {
                selected.GetComponent<animatBio>().enabled = true;
                selected.GetComponent<animatBio>().Count = 0;
                selected.GetComponent<animatBio>().CancelInvoke();
                selected.GetComponent<animatBio>().Animation();
            }
            // Undoes the sorting order 18 that animatBio.Update applies while the fish is
            // selected; this branch needs an animatBio on ribica.
            if(selected.name == "ribica")
            {
                selected.GetComponent<animatBio>().spriteRenderer.sortingOrder = 9;
            }
            // Net effect of these two checks: the Animator ends up enabled unless the animal is in
            // finished, where it stays off.
            if (selected.GetComponent<Animator>() != null)
            {
                selected.GetComponent<Animator>().enabled = false;
            }
            if (!finished.Contains(selected) && selected.GetComponent<Animator>() != null)
            {
                selected.GetComponent<Animator>().enabled = true;
            }

            selected = null;
        }
    }


    /// <summary>
    /// Same reset as DeactivateSelected, but it leaves the shadow alone and always re-enables the
    /// Animator, even for finished animals.
    /// </summary>
    public void DeactivateRibicaSelected()
    {
        if (selected != null)
        {
       

            if (selected.GetComponent<Animator>() != null)
            {
                selected.GetComponent<Animator>().enabled = true;
            }

            if (selected.GetComponent<AnimalBox>())
            {
                selected.GetComponent<AnimalBox>().moveEnabled = true;
                selected.GetComponent<AnimalBox>().scaleUpDown = false;
                selected.GetComponent<AnimalBox>().scaleUp = false;
                selected.GetComponent<AnimalBox>().scaleDown = true;
            }
            if (selected.GetComponent<animatBio>())
            {
                selected.GetComponent<animatBio>().enabled = true;
                selected.GetComponent<animatBio>().Count = 0;
                selected.GetComponent<animatBio>().CancelInvoke();
                selected.GetComponent<animatBio>().Animation();
            }
            if (selected.name == "ribica")
            {
                selected.GetComponent<animatBio>().spriteRenderer.sortingOrder = 9;
            }
          

            selected = null;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name.Equals("Kutu"))
        {

            toKutija = 1;
        }
    }
    /// <summary>
    /// Leaving the Kutu collider cancels a pending drop and lets the frame animation run again.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name.Equals("Kutu"))
        {


            toKutija = -1;
            if (GetComponent<animatBio>())
            {
                GetComponent<animatBio>().enabled = true;
            }
        }
    }
    /// <summary>
    /// Locks dragging and makes this animal the selection before KutijaClick reads selected.
    /// </summary>
    public void ToKutija(int id)
    {
        selected = gameObject;

        moveEnabled = false;
        KutijaClick(id);
    }

    /// <summary>
    /// Does nothing when no animal is selected; both branches end by clearing the selection.
    /// </summary>
    public void KutijaClick(int id)
    {
        if (selected != null)
        {
            // The selected animal's kutija is compared with id: an animal with kutija 1 dropped
            // with id 1 is right, one with kutija 2 is wrong.
            if (selected.GetComponent<AnimalBox>().kutija == id)
            {
                OnRight.Invoke();
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.COMBINE_ITEMS);
                if (selected.GetComponent<AnimalBox>().senka != null)
                {
                    selected.GetComponent<AnimalBox>().senka.GetComponent<SpriteRenderer>().enabled = false;

                }
                // Cancels the shadow fade that Relesed just scheduled, so the shadow stays hidden.
                selected.GetComponent<AnimalBox>().StopAllCoroutines();

                // With its collider off, the placed animal can no longer be picked up.
                selected.GetComponent<Collider>().enabled = false;
                selected.GetComponent<AnimalBox>().lerpPosition = selected.GetComponent<AnimalBox>().boxPosition.transform.position;

                selected.GetComponent<AnimalBox>().MoveToPosition = true;

                if (selected.GetComponent<Animator>() != null)
                {
                    selected.GetComponent<Animator>().enabled = false;
                }


                // Being in finished makes the closing DeactivateSelected leave this animal's
                // Animator off.
                finished.Add(selected);
                counter.GetComponent<CounterBio>().IncriseCounter();
            }
            else
            {
                // One wrong drop sends back every animal placed so far and resets the counter. The
                // wrongly dropped animal is not in finished; it was already sent home by Relesed.
                WrongOne.Invoke();
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.DIGITAL_KEYPAD_WRONG_CODE);

                foreach (GameObject s in finished)
                {
                    if (s.GetComponent<AnimalBox>().senka != null)
                    {
                        // Restarts s's 0.4 second shadow timer, while the shadow is hidden right
                        // away until the fade begins.
                        s.GetComponent<AnimalBox>().ActivateShadowDelay();

                    }
                    if (s.GetComponent<AnimalBox>().senka != null)
                    {
                        s.GetComponent<AnimalBox>().senka.SetActive(false);
                        
                    }

                    // The iterator comes from this instance's method, so it fades this instance's
                    // senka, though it runs on s.
                    s.GetComponent<AnimalBox>().StartCoroutine(ActivateShodowAfter());
                    s.GetComponent<AnimalBox>().toKutija = -1;
                    s.GetComponent<Collider>().enabled = true;
                    s.GetComponent<AnimalBox>().moveEnabled = true;
                    // Glides s back home and cancels any travel toward its box.
                    s.GetComponent<AnimalBox>().lerpPosition = s.GetComponent<AnimalBox>().startPosition;
                    s.GetComponent<AnimalBox>().lerpToPosition = true;
                    s.GetComponent<AnimalBox>().MoveToPosition = false;
                    s.GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.None;

                    if (s.GetComponent<SpineHelper>() != null)
                    {
                        s.GetComponent<SpineHelper>().SetMaskNone();
                        s.GetComponent<SpineHelper>().StartFromFrame(0);

                    }
                    // The fish's Animator is re-enabled 0.4 seconds later through RibicaDelay
                    // instead of right away.
                    if (s.GetComponent<Animator>() != null && s.gameObject.name != "ribica")
                    {
                        s.GetComponent<Animator>().enabled = true;
                    }
                    if (s.transform.childCount != 0)
                    {
                        if (s.transform.GetChild(0).GetComponent<SpriteRenderer>() != null)
                        {
                            s.transform.GetChild(0).GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.None;

                        }
                        if (s.transform.GetChild(0).GetComponent<SpineHelper>() != null)
                        {
                            s.transform.GetChild(0).GetComponent<SpineHelper>().SetMaskNone();
                            s.transform.GetChild(0).GetComponent<SpineHelper>().StartFromFrame(0);

                        }
                        if (s.transform.childCount > 1)
                        {
                            if (s.transform.GetChild(1).transform.childCount != 0)
                            {
                                if (s.transform.GetChild(1).transform.GetChild(0).GetComponent<SpriteRenderer>() != null)
                                {
                                    s.transform.GetChild(1).transform.GetChild(0).GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.None;

                                }
                                if (s.transform.GetChild(1).transform.GetChild(0).GetComponent<SpineHelper>() != null)
                                {
                                    s.transform.GetChild(1).transform.GetChild(0).GetComponent<SpineHelper>().SetMaskNone();
                                    s.transform.GetChild(1).transform.GetChild(0).GetComponent<SpineHelper>().StartFromFrame(0);

                                }
                            }

                            if (s.transform.GetChild(1).GetComponent<SpriteRenderer>() != null)
                            {
                                s.transform.GetChild(1).GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.None;

                            }
                            if (s.transform.GetChild(1).GetComponent<SpineHelper>() != null)
                            {
                                s.transform.GetChild(1).GetComponent<SpineHelper>().SetMaskNone();
                                s.transform.GetChild(1).GetComponent<SpineHelper>().StartFromFrame(0);

                            }
                        }
                    }
                    if (s.GetComponent<SpriteRenderer>() != null)
                    {
                        s.GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.None;


                    }
                    if (s.GetComponent<SpineHelper>() != null)
                    {
                        s.GetComponent<SpineHelper>().SetMaskNone();
                        s.GetComponent<SpineHelper>().StartFromFrame(0);

                    }
                    if (s.gameObject.name == "ribica")
                    {
                        s.GetComponent<Animator>().enabled = false;
                        ribica = s.gameObject;
                        // Only the last fish found is remembered, and the Invoke runs on this
                        // instance.
                        Invoke("RibicaDelay", 0.4f);
                    }
                }
                // Emptied after the loop, because the list must not change while foreach is
                // reading it.
                finished.Clear();
                counter.GetComponent<CounterBio>().ResetCounter();
            }
            DeactivateSelected();
        }
    }
    /// <summary>
    /// Needs ribica to have been set by a wrong drop, and that object must still have an Animator.
    /// </summary>
    void RibicaDelay()
    {
        ribica.GetComponent<Animator>().enabled = true;
    }

    public void ActivateShadowDelay()
    {
        // Stopping every coroutine first makes repeated calls restart the 0.4 second wait instead
        // of stacking fades. It also cancels any other coroutine on this component.
        StopAllCoroutines();
        StartCoroutine(ActivateShodowAfter());
    }
    IEnumerator ActivateShodowAfter()
    {
        // WaitForSeconds counts scaled time, so the wait does not advance during a pause with
        // timeScale at 0.
        yield return new WaitForSeconds(0.4f);

        if (senka != null)
        {
            senka.GetComponent<SpriteRenderer>().enabled = true;
            // Alpha starts at 0, so the fadeIn branch of Update raises it to full over the next
            // frames.
            senka.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 0);
            fadeIn = true;
            senka.SetActive(true);
        }


    }

}

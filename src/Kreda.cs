/*
 * Drives a draggable piece that is pressed, dragged over target colliders and released back to
 * oldPlace. On release, the object recorded by OnTriggerEnterEvent decides the outcome. A target
 * with children is crossed: its collider is disabled and onCross fires. A childless target
 * triggers the error reset. Targets can also be crossed by calling Cross on them directly. The
 * static clickedObj, selected and hintPlaying are shared by every instance, so one piece's reset
 * or finish reads state set by another. Colliders are switched off during animations and back on
 * by delayed Invoke calls or coroutines, and Check ends the level once every child-bearing target
 * collider is disabled.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

public class Kreda : MonoBehaviour
{
    /// <summary>
    /// Invoked when a target is crossed. ActivateListenerOnCross and DeactivateListenerOnCross
    /// switch its persistent listeners on or off by index.
    /// </summary>
    public UnityEvent onCross;
    public UnityEvent onReset;
    /// <summary>
    /// Static, so shared by all instances. clickedObj is the piece last clicked or crossed with,
    /// and several reset paths act on its Kreda instead of their own.
    /// </summary>
    public static GameObject clickedObj, selected;
    /// <summary>
    /// Target colliders. A target with children counts as done once its collider is disabled, and
    /// its first child carries a SpriteMask whose enabled state other methods read.
    /// </summary>
    public BoxCollider[] colliders;
    
    /// <summary>
    /// The piece snaps back here after every release.
    /// </summary>
    public Transform oldPlace;
    /// <summary>
    /// Kept between calls by Check; if no collider in colliders has children, it keeps its previous
    /// value.
    /// </summary>
    bool finish;
    public BoxCollider tabla, background;
    public Level lvl;
    public Animator anim;
    /// <summary>
    /// Static; while true, Check does nothing, so the level cannot finish during a hint.
    /// </summary>
    public static bool hintPlaying;
    /// <summary>
    /// Set false by OnPress and true by AllowDrag; OnDrag moves the piece only while it is true.
    /// </summary>
    bool allowed;
    /// <summary>
    /// These are static, so any instance's Start resets them for every instance.
    /// </summary>
    void Start()
    {
        clickedObj = null;
        selected = null;
        hintPlaying = false;
    }
    public void ActivateListenerOnCross(int index)
    {
        // RuntimeOnly turns on the listener at that index for play mode. Off, in
        // DeactivateListenerOnCross, silences it without removing it.
        onCross.SetPersistentListenerState(index, UnityEventCallState.RuntimeOnly);
    }
    public void DeactivateListenerOnCross(int index)
    {
        onCross.SetPersistentListenerState(index, UnityEventCallState.Off);
    }


    public void OnPress()
    {
        // Drag is ignored until AllowDrag runs 0.1 seconds later, so a tap alone does not move the
        // chalk.
        allowed = false;
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.MAIN_BUTTON_CLICK);
        Invoke("AllowDrag",0.1f);
    }


    public void OnDrag()
    {
        if (allowed)
        {
            // Stops the play animation started by Click while the piece is carried.
            GetComponent<Animator>().SetBool("play", false);
            Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z);
            Vector3 objPos = Camera.main.ScreenToWorldPoint(mousePos);
            // Offsets the piece by -0.45 and +0.45 world units so it sits up and to the left of
            // the pointer. z is taken from the current position so ScreenToWorldPoint keeps the
            // same depth.
            objPos.x += -0.45f;
            objPos.y += 0.45f;
            transform.position = objPos;

            // Tilts the piece to 140 degrees while dragging; Release resets the rotation.
            Quaternion newRotation = Quaternion.Euler(0, 0, 140);
            transform.rotation = newRotation;

            // Shrinks the collider to a 0.07 box at local (0.43, 0.02), so only that small spot
            // registers overlaps with targets while dragging. Release restores the 3.78 by 1.65
            // box.
            GetComponent<BoxCollider>().center = new Vector3(0.43f, 0.02f, -0.3f);
            GetComponent<BoxCollider>().size = new Vector3(0.07f, 0.07f, 0.7f);

        }
    }

    /// <summary>
    /// Sets hintPlaying false if any child-bearing target still has its first child's SpriteMask
    /// disabled; it never sets it true.
    /// </summary>
    public void CheckIfLast()
    {
        foreach (BoxCollider col in colliders)
        {
            if (col.gameObject.transform.childCount != 0)
            {
                if (col.gameObject.transform.GetChild(0).GetComponent<SpriteMask>().enabled == false)
                {
                    hintPlaying = false;
                }
            }
        }
    }
    void AllowDrag()
    {
        allowed = true;
    }
    /// <summary>
    /// Records this piece as clickedObj, which Cross and ResetBoard later read, and starts its play
    /// animation.
    /// </summary>
    public void Click()
    {
        clickedObj = this.gameObject;
        GetComponent<Animator>().SetBool("play", true);
    }
    /// <summary>
    /// Chooses one of three outcomes from the object that OnTriggerEnterEvent recorded. A target
    /// with children is crossed, a childless target causes ResetBoardOnRelease, and no target just
    /// sends the piece home and clears clickedObj. In every case the collider is restored to full
    /// size and the piece returns to oldPlace.
    /// </summary>
    public void Release()
    {
        if (GetComponent<OnTriggerEnterEvent>().otherObj != null && GetComponent<OnTriggerEnterEvent>().otherObj.transform.childCount>0)
        {
            onCross.Invoke();
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.CHALK_ON_BOARD);
            // Shows the sprites of the shared clicked and selected objects, then enables this
            // piece's first child's SpriteMask if there is one.
            if (clickedObj != null)
                clickedObj.GetComponent<SpriteRenderer>().enabled = true;
            if (selected != null)
                selected.GetComponent<SpriteRenderer>().enabled = true;
            if (transform.childCount > 0)
            {
                if (transform.GetChild(0).GetComponent<SpriteMask>() != null)
                {
                    transform.GetChild(0).GetComponent<SpriteMask>().enabled = true;
                }
            }
            // Marks the target as crossed: plays its Cross animation, shows it and disables its
            // collider, which is what Check counts as done. otherObj is then cleared so the same
            // overlap is not used again.
            GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<Animator>().Play("Cross");
            GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<SpriteRenderer>().enabled = true;
            GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<BoxCollider>().enabled = false;
            GetComponent<OnTriggerEnterEvent>().otherObj = null;
            transform.position = oldPlace.transform.position;
            Quaternion newRotation = new Quaternion(0, 0, 0, 0);
            transform.rotation = newRotation;
            onCross.Invoke();
            // Re-records this piece as clickedObj and restarts its play animation before Check,
            // which may end the level.
            clickedObj = this.gameObject;
            GetComponent<Animator>().SetBool("play", true);
            Check();
        }
        else if (GetComponent<OnTriggerEnterEvent>().otherObj != null && GetComponent<OnTriggerEnterEvent>().otherObj.transform.childCount == 0)
        {
            transform.position = oldPlace.transform.position;
            Quaternion newRotation = new Quaternion(0, 0, 0, 0);
            transform.rotation = newRotation;
            // A childless target is a wrong choice, so the whole board is reset.
            ResetBoardOnRelease();
        }
        else
        {           
            transform.position = oldPlace.transform.position;
            Quaternion newRotation = new Quaternion(0, 0, 0, 0);
            transform.rotation = newRotation;
            // With no overlap, nothing happens beyond the return to oldPlace. clickedObj is
            // cleared, so a later Cross on a target does nothing.
            clickedObj = null;
        }

        GetComponent<BoxCollider>().center = new Vector3(-0.1f, 0f, -0.3f);
        GetComponent<BoxCollider>().size = new Vector3(3.78f, 1.65f, 0.7f);
        transform.position = oldPlace.transform.position;
    }
    /// <summary>
    /// Called on a target, with the shared clickedObj acting as the piece. A target with children
    /// is crossed as in Release, and then the piece's Kreda runs Check. A childless target calls
    /// ResetBoard. Nothing happens when clickedObj is null.
    /// </summary>
    public void Cross()
    {
        if (clickedObj != null)
        {
            
            if (this.gameObject.transform.childCount > 0)
            {
                
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.CHALK_ON_BOARD);
                onCross.Invoke();
                GetComponent<SpriteRenderer>().enabled = true;
                if (clickedObj != null)
                    clickedObj.GetComponent<SpriteRenderer>().enabled = true;
                if (selected != null)
                    selected.GetComponent<SpriteRenderer>().enabled = true;
                if (transform.childCount > 0)
                {
                    if (transform.GetChild(0).GetComponent<SpriteMask>() != null)
                    {
                        transform.GetChild(0).GetComponent<SpriteMask>().enabled = true;
                    }
                }
                GetComponent<Animator>().Play("Cross");
                // Disabling this target's collider is what Check on the piece counts as done.
                GetComponent<BoxCollider>().enabled = false;
                clickedObj.GetComponent<OnTriggerEnterEvent>().otherObj = null;
                clickedObj.GetComponent<Kreda>().Check();              
            }
            else
            {
                ResetBoard();
            }
        }
    }
    /// <summary>
    /// Drops the recorded overlap, stops the play animation and clears the shared clickedObj.
    /// </summary>
    public void Clear()
    {
        GetComponent<OnTriggerEnterEvent>().otherObj = null;
        GetComponent<Animator>().SetBool("play", false);
        clickedObj = null;
    }
 
    /// <summary>
    /// Disables this piece, all targets, tabla and background for one second. TurnOn then brings
    /// back background, this piece and only the targets still pending, and leaves tabla off.
    /// </summary>
    public void TurnColOn()
    {
        GetComponent<BoxCollider>().enabled = false;
        foreach(BoxCollider col in colliders)
        {
            col.enabled = false;
        }
        tabla.enabled = false;
        background.enabled = false;
        Invoke("TurnOn", 1f);
    }
    void TurnOn()
    {
        background.enabled = true;
        foreach (BoxCollider col in colliders)
        {
            col.enabled = true;
        }
        GetComponent<BoxCollider>().enabled = true;
        // In this second pass, child-bearing targets whose first child's SpriteMask is disabled
        // are switched off again, while childless ones stay on.
        foreach (BoxCollider col in colliders)
        {
            if (col.gameObject.transform.childCount > 0)
            {
                if (col.gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteMask>().enabled == false)
                {
                    col.enabled = false;
                }
            }
            else
            {
                col.enabled = true;
            }
        }


    }
    /// <summary>
    /// Disables all colliders and the play animation. After one second, TurnOff re-enables only
    /// tabla and background, so the piece and targets remain off.
    /// </summary>
    public void TurnColOff()
    {
        GetComponent<BoxCollider>().enabled = false;
        tabla.enabled = false;
        background.enabled = false;
        GetComponent<Animator>().SetBool("play", false);
        foreach (BoxCollider col in colliders)
        {
            col.enabled = false;
        }
        Invoke("TurnOff", 1f);    
    }
    void TurnOff()
    {
        tabla.enabled = true;
        background.enabled = true;
    }

    /// <summary>
    /// Sets finish true only if every child-bearing target collider is disabled, breaking at the
    /// first enabled one. For example, with three such targets, two disabled and one enabled,
    /// finish ends false. On success the piece's collider is switched off and FinishDelay runs.
    /// </summary>
    void Check()
    {
        if(!hintPlaying)
        {
            foreach (BoxCollider col in colliders)
            {
                if (col.transform.childCount > 0)
                {
                    if (col.enabled == false)
                    {
                        finish = true;
                    }
                    else
                    {
                        finish = false;
                        break;
                    }
                }
            }
            if (finish)
            {
                GetComponent<BoxCollider>().enabled = false;
                StartCoroutine(FinishDelay());
            }
        }
    }
    public void CheckIfHintIsFinished()
    {
        
    }
    public void HintTrue()
    {
        hintPlaying = true;
    }
    public void HintFalse()
    {
        hintPlaying = false;
    }
    /// <summary>
    /// Error reset for this piece's own board: it disables interaction, fires onReset and plays the
    /// error sound. Each target whose first child's SpriteMask was enabled has its sprite hidden,
    /// every child-bearing target's mask is enabled, and CrossReset plays wherever an Animator
    /// exists.
    /// </summary>
    void ResetBoardOnRelease()
    {
        background.enabled = false;
        GetComponent<BoxCollider>().enabled = false;
        onReset.Invoke();
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ERROR);
        GetComponent<Animator>().SetBool("play", false);
        foreach (BoxCollider col in colliders)
        {
            col.enabled = false;
            if (col.gameObject.GetComponent<SpriteRenderer>() != null)
            {
                if (col.gameObject.transform.GetChild(0).GetComponent<SpriteMask>().enabled)
                {
                    col.gameObject.GetComponent<SpriteRenderer>().enabled = false;
                }
            }
            if (col.gameObject.transform.childCount > 0)
                col.gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteMask>().enabled = true;
            if (col.gameObject.GetComponent<Animator>() != null)
            {
                col.gameObject.GetComponent<Animator>().Play("CrossReset");
            }
        }
        // Cleared before ResetCol starts. After 1.2 seconds ResetCol takes its else branch and
        // re-enables this instance's colliders and sprite renderers, unless clickedObj was set
        // again in the meantime.
        clickedObj = null;
        StartCoroutine(ResetCol());
        return;
    }
    /// <summary>
    /// After 0.02 seconds, asdasd enables each target except child-bearing ones whose first child's
    /// SpriteMask is disabled.
    /// </summary>
    public void Refresh()
    {
        Invoke("asdasd", 0.02f);
    }
    void asdasd()
    {
        foreach (BoxCollider col in colliders)
        {
            if (col.gameObject.transform.childCount>0 && !col.gameObject.transform.GetChild(0).GetComponent<SpriteMask>().enabled)
            {
                col.enabled = false;
            }
            else
            {
                col.enabled = true;
            }
        }

    }
    /// <summary>
    /// Same reset as ResetBoardOnRelease, but applied to the colliders of clickedObj's Kreda, and
    /// it also disables the collider on clickedObj's parent's parent. clickedObj is left set, so
    /// ResetCol re-enables those same colliders and that collider after 1.2 seconds.
    /// </summary>
    public void ResetBoard()
    {
        if (clickedObj != null)
        {
            clickedObj.transform.parent.parent.GetComponent<BoxCollider>().enabled = false;
            clickedObj.GetComponent<Kreda>().background.enabled = false;
            clickedObj.GetComponent<BoxCollider>().enabled = false;
        }
        onReset.Invoke();
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ERROR);
        clickedObj.GetComponent<Animator>().SetBool("play", false);
        foreach (BoxCollider col in clickedObj.GetComponent<Kreda>().colliders)
        {
            col.enabled = false;
            if (col.gameObject.GetComponent<SpriteRenderer>() != null)
            {
                if (col.gameObject.transform.GetChild(0).GetComponent<SpriteMask>().enabled)
                {
                    col.gameObject.GetComponent<SpriteRenderer>().enabled = false;
                }
            }          
            if (col.gameObject.transform.childCount > 0)
                col.gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteMask>().enabled = true;
            if (col.gameObject.GetComponent<Animator>() != null)
            {
                col.gameObject.GetComponent<Animator>().Play("CrossReset");
            }
        }
        StartCoroutine(ResetCol());
    }
    public void Deselect()
    {
        selected = null;
        GetComponent<Animator>().SetBool("play", false);
    }
    /// <summary>
    /// For each child-bearing target whose first child's SpriteMask is disabled, enables listener 0
    /// of that target's own onCross, invokes it and destroys that Kreda component. The board is
    /// then reset like ResetBoard, without animation or sound. Finally the given collider and the
    /// first target are enabled.
    /// </summary>
    public void HintRestart(BoxCollider kreda)
    {
        foreach (BoxCollider col in colliders)
        {
            if(col.gameObject.transform.childCount!=0)
                if(col.gameObject.transform.GetChild(0).GetComponent<SpriteMask>().enabled==false)
                {
                    col.gameObject.GetComponent<Kreda>().onCross.SetPersistentListenerState(0, UnityEventCallState.RuntimeOnly);
                    col.gameObject.GetComponent<Kreda>().onCross.Invoke();
                    Destroy(col.gameObject.GetComponent<Kreda>());

                }

        }
        if (clickedObj != null)
        {
            clickedObj.transform.parent.parent.GetComponent<BoxCollider>().enabled = false;
            clickedObj.GetComponent<Kreda>().background.enabled = false;
            clickedObj.GetComponent<BoxCollider>().enabled = false;
            clickedObj.GetComponent<Animator>().SetBool("play", false);
        }
        if (clickedObj != null)
        {
            foreach (BoxCollider col in clickedObj.GetComponent<Kreda>().colliders)
            {
                col.enabled = false;
                if (col.gameObject.GetComponent<SpriteRenderer>() != null)
                {
                    if (col.gameObject.transform.GetChild(0).GetComponent<SpriteMask>().enabled)
                    {
                        col.gameObject.GetComponent<SpriteRenderer>().enabled = false;
                    }
                }
                if (col.gameObject.transform.childCount > 0)
                    col.gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteMask>().enabled = true;
            }
        }
        else
        {
            foreach (BoxCollider col in colliders)
            {
                col.enabled = false;
                if (col.gameObject.GetComponent<SpriteRenderer>() != null)
                {
                    if (col.gameObject.transform.GetChild(0).GetComponent<SpriteMask>().enabled)
                    {
                        col.gameObject.GetComponent<SpriteRenderer>().enabled = false;
                    }
                }
                if (col.gameObject.transform.childCount > 0)
                    col.gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteMask>().enabled = true;
            }
        }
        kreda.enabled = true;
        colliders[0].enabled = true;
    }
    /// <summary>
    /// Waits 1.2 seconds, then re-enables the colliders of the board clickedObj belongs to. When
    /// clickedObj is null it re-enables this instance's targets and sprites instead. It then clears
    /// clickedObj.
    /// </summary>
    IEnumerator ResetCol()
    {
        yield return new WaitForSeconds(1.2f);
        if (clickedObj != null)
        {
            foreach (BoxCollider col in clickedObj.GetComponent<Kreda>().colliders)
            {
                col.enabled = true;
            }
            clickedObj.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            foreach (BoxCollider col in colliders)
            {
                col.enabled = true;
                if (col.gameObject.GetComponent<SpriteRenderer>() != null)
                {
                    col.gameObject.GetComponent<SpriteRenderer>().enabled = true;
                }
            }
            GetComponent<BoxCollider>().enabled = true;
        }
        if (background != null)
        {
            background.enabled = true;
        }
        if (clickedObj != null)
        {
            clickedObj.GetComponent<Kreda>().background.enabled = true;
            clickedObj.transform.parent.parent.GetComponent<BoxCollider>().enabled = true;
        }
        clickedObj = null;
    }
    /// <summary>
    /// Locks the board at once, waits 1 second and then 1.3 more (2.3 in total). It then calls
    /// lvl.FinishLevel, sets Front false on anim and plays the achievement sound.
    /// </summary>
    IEnumerator FinishDelay()
    {
        foreach (BoxCollider col in colliders)
        {
            col.enabled = false;
        }
        GetComponent<Animator>().SetBool("play", false);
        clickedObj = null;
        background.enabled = false;
        tabla.enabled = false;
        GetComponent<BoxCollider>().enabled = false;
        yield return new WaitForSeconds(1f);
        GetComponent<BoxCollider>().enabled = false;
        yield return new WaitForSeconds(1.3f);
        lvl.FinishLevel();
        anim.SetBool("Front", false);
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
    }

}

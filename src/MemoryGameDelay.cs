/*
 * Drives a pairing game where tiles show their sprite when tapped, with selection and progress in
 * static fields shared by every tile. The first tap stores obj1 and raises onSelect. A second tap
 * on the same tile deselects it. A tap on a tile whose match names include obj1's name locks both
 * and records them in done; any other second tap is a mistake. A mistake blocks input, hides the
 * pair after one second and turns back every completed tile. Sixteen recorded tiles finish the
 * level after a delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class MemoryGameDelay : MonoBehaviour
{

    public int stepID;
    public String match1, match2, match3;
    public UnityEvent onSelect;
    public UnityEvent onMistake;
    private static GameObject obj1;
    private static GameObject obj2;
    private static int activator;
    private static int correct = 0;
    private static GameObject[] done;
    String locked;

    void Start()
    {
        activator = 0;
        obj1 = null;
        obj2 = null;
        // Seventeen slots hold the sixteen tiles of eight pairs; correct doubles as the next free
        // index.
        done = new GameObject[17]; //8 parova
        correct = 0;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void MemoryGame()
    {
        if (this.locked != "locked")
        {

            GetComponent<SpriteRenderer>().enabled = true;

            // activator counts taps in the current pair; reaching 2 below means the second tap was
            // neither a repeat nor a match.
            activator++;
            if (obj1 == null)
            {
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.SPIN_SOUND);
                obj1 = this.gameObject;
                onSelect.Invoke();
            }

            else
            {
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.SPIN_SOUND);
                obj2 = this.gameObject;
                // Tapping the same tile twice hides it again and re-enables input instead of
                // counting a mistake.
                if (obj1 == obj2)
                {
                    Deselect(obj1);
                    obj1 = null;
                    obj2 = null;
                    
                }
                else if (match1.Equals(obj1.name) || match2.Equals(obj1.name) || match3.Equals(obj1.name))
                {
                    obj1.GetComponent<MemoryGameDelay>().Locked();
                    this.Locked();
                    // Each match fills two consecutive slots, e.g. the first pair goes to done[0]
                    // and done[1] and leaves correct at 2.
                    done[correct] = obj1;
                    correct++;
                    done[correct] = obj2;
                    correct++;
                    activator = 0;
                    obj1 = null;
                    obj2 = null;
                    onSelect.Invoke();
                }
            }
            if (activator >= 2)
            {
                // The tiles are passed to the coroutine before the statics are cleared, so it
                // still hides the right pair.
                StartCoroutine(MistakeDelay(obj1, obj2, 1));
                obj1 = null;
                obj2 = null;
                activator = 0;
            }
            
        }
        // Checked on every call, including taps on locked tiles; 16 means all eight pairs are
        // stored in done.
        if (correct == 16)
        {
            correct = 0;
            StartCoroutine(FinishLevelDelay());
        }

    }

    IEnumerator FinishLevelDelay()
    {
        // The wait lets the last flip show before the level finishes and the board turns to its
        // back.
        yield return new WaitForSeconds(1.3f);
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
        transform.parent.parent.parent.parent.GetComponent<Level>().FinishLevel();
        transform.parent.parent.GetComponent<Animator>().SetBool("Front", false);
    }

    public void Locked()
    {
        if (this.locked == null || this.locked.Equals(""))
        {          
            this.locked = "locked";
        }
    }
    public void Unlock()
    {
        this.locked = "";
    }
    public void TurnToBack()
    {
        GetComponent<SpriteRenderer>().enabled = false;
    }

    void Deselect(GameObject obj1)
    {
        activator = 0;
        obj1.GetComponent<SpriteRenderer>().enabled = false;
        obj1.GetComponent<MemoryGameDelay>().Unlock();
        obj1.GetComponent<MemoryGameDelay>().TurnToBack();
        EnableAllColliders();
    }

    IEnumerator MistakeDelay(GameObject obj1, GameObject obj2, float deley)
    {
        DisableAllColliders();
        onMistake.Invoke();
        // Progress is cleared at once; the stored tiles are unlocked and turned back only after
        // the wait.
        correct = 0;
        yield return new WaitForSeconds(deley);
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PLOCICE_GRESKA_RESTART);
        if (obj1 != null)
        {
            obj1.GetComponent<SpriteRenderer>().enabled = false;
        }
        if (obj2 != null)
        {
            obj2.GetComponent<SpriteRenderer>().enabled = false;
        }
        // Every matched tile is unlocked and hidden, so a single mistake throws away all pairs
        // found so far.
        for (int i = 0; i < done.Length; i++)
        {
            if (done[i] != null)
            {
                done[i].GetComponent<MemoryGameDelay>().Unlock();
                done[i].GetComponent<MemoryGameDelay>().TurnToBack();
                done[i] = null;
            }
        }
        EnableAllColliders();
    }

    public void DisableAllColliders()
    {
        // Collects colliders from two levels up, covering every tile on the board and any other
        // BoxCollider below that object.
        foreach (BoxCollider b in transform.parent.parent.GetComponentsInChildren<BoxCollider>())
        {
            b.enabled = false;
        }
        BackgroundController.instance.DisableTouch();
    }

    public void EnableAllColliders()
    {
        foreach (BoxCollider b in transform.parent.parent.GetComponentsInChildren<BoxCollider>())
        {
            b.enabled = true;
        }
        BackgroundController.instance.EnableTouch();
    }

    /// <summary>
    /// Marks only the first hint step as done, clears the shared selection and progress, and turns
    /// every sibling tile face down and unlocked.
    /// </summary>
    public void ResetAll()
    {
        done = new GameObject[17];
        obj1 = null;
        obj2 = null;
        activator = 0;
        for (int i = 0; i < HintWithAssets.instance.stepsDone.Length; i++)
        {
            HintWithAssets.instance.stepsDone[i] = i == 0 ? true : false;
        }
        correct = 0;
        if (obj1 != null)
        {
            obj1.GetComponent<SpriteRenderer>().enabled = false;
        }
        if (obj2 != null)
        {
            obj2.GetComponent<SpriteRenderer>().enabled = false;
        }
        var dasd = transform.parent.GetComponentsInChildren<MemoryGameDelay>();
        foreach (var h in dasd)
         {
            // Sets the first persistent onSelect listener of each tile back to RuntimeOnly, so it
            // runs again if it had been switched off.
            h.onSelect.SetPersistentListenerState(0, UnityEngine.Events.UnityEventCallState.RuntimeOnly);
            var das = transform.parent.GetComponentsInChildren<MemoryGameDelay>();
            h.Unlock();
            h.TurnToBack();
         }
    }

}

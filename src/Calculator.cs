/*
 * Checks a number-placement puzzle. Slots 0 to 10 each report, through a NumberCheck trigger,
 * which numbered piece sits on them, and each piece's sprite name is read as an integer.
 * CheckCalculator fires onSwitch and then, after a short delay, Check sums five three-slot lines
 * that all include slot 5. The level finishes when every line totals 18. Update enables or
 * disables the piece colliders from the boxcolider, checking and hintPlaying flags and the
 * animator's Front bool. Start records each piece's starting local position so that Restart can
 * put the pieces back and rebuild the slot-to-piece mapping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Calculator : MonoBehaviour
{
    /// <summary>
    /// Fired by CheckCalculator before the check. DeactivateListener and ActivateListener switch
    /// its persistent listeners one at a time by index.
    /// </summary>
    public UnityEvent onSwitch;
    public ObjectFunctions objFunct;
    /// <summary>
    /// Slots read by Check, and each one must carry a NumberCheck. Index 5 is part of every summed
    /// line.
    /// </summary>
    public GameObject[] numbers;
    /// <summary>
    /// Colliders of the movable pieces. Their order matters, because pos stores start positions at
    /// the same indexes and Restart maps pieces to slots by fixed index.
    /// </summary>
    public BoxCollider[] boxcolliders;
    public BoxCollider board;
    public  Animator Matematika;
    public Level lvl;
    /// <summary>
    /// Line sums from the last Check. A line whose first slot is empty keeps its previous value.
    /// </summary>
    public int Line1, Line2, Line3, Line4, Line5;
    public bool boxcolider = false;
    /// <summary>
    /// True from CheckCalculator until a Check fails, and Update leaves the colliders alone while
    /// it is set. It stays true after a successful check.
    /// </summary>
    bool checking = false;
    public bool hintPlaying = false;
    public OnEnableCloud oec;
    /// <summary>
    /// Must have at least as many entries as boxcolliders, because Start writes one entry per
    /// collider.
    /// </summary>
    public Vector3[] pos;
    /// <summary>
    /// Loop counter shared by Start and Restart; each resets it to 0 before use.
    /// </summary>
    int index = 0;

    private void Start()
    {
        index = 0;

        foreach (BoxCollider b in boxcolliders)
        {
            pos[index] = b.gameObject.transform.localPosition;
            index++;
        }
    }
    public void DeactivateListener(int index)
    {
        // Off stops the persistent listener at that position in onSwitch's list from being called
        // by Invoke.
        onSwitch.SetPersistentListenerState(index, UnityEventCallState.Off);
    }
    public void ActivateListener(int index)
    {
        // RuntimeOnly lets the listener be called again in play mode.
        onSwitch.SetPersistentListenerState(index, UnityEventCallState.RuntimeOnly);
    }

    public void HintSet(bool state)
    {
        hintPlaying = state;
    }

    private void Update()
    {
        // Pieces are enabled only while no check is pending and no hint is playing.
        if (boxcolider == true && checking == false && hintPlaying == false)
        {
            foreach (BoxCollider c in boxcolliders)
            {
                c.enabled = true;
            }
        }
        if (boxcolider == false && checking == false)
        {
            // The board collider is not re-enabled while oec reports a fade.
            if(!oec.fading)
                board.enabled = true;
            foreach (BoxCollider c in boxcolliders)
            {
                c.enabled = false;
            }
        }

        // This block runs last, so whenever Front is false it overrides the enabling above and
        // every piece collider ends the frame disabled.
        if (Matematika != null)
        {
            if (!Matematika.GetBool("Front"))
            {
                foreach (BoxCollider c in boxcolliders)
                {
                    c.enabled = false;
                }
            }
        }
    }
    public void CheckCalculator()
    {
        // Set first so that Update stops toggling colliders while the check is pending.
        checking = true;
        onSwitch.Invoke();
        // Check is called by name 0.02 s later, after the onSwitch listeners have run, not within
        // this call.
        Invoke("Check",0.02f);
    }
    private void Check()
    {
        // Each line adds its own slot, slot 5 and a third slot. The sprite names must parse as
        // integers, or Convert.ToInt32 throws. Example: sprites 4, 6 and 8 in slots 1, 5 and 9
        // give Line1 = 18.
        if (numbers[1].GetComponent<NumberCheck>().currentGameObject != null)
        {
            Line1 = System.Convert.ToInt32(numbers[1].GetComponent<NumberCheck>().currentGameObject.GetComponent<SpriteRenderer>().sprite.name) + System.Convert.ToInt32(numbers[5].GetComponent<NumberCheck>().currentGameObject.GetComponent<SpriteRenderer>().sprite.name) + System.Convert.ToInt32(numbers[9].GetComponent<NumberCheck>().currentGameObject.GetComponent<SpriteRenderer>().sprite.name);
        }
        if (numbers[2].GetComponent<NumberCheck>().currentGameObject != null)
        {
            Line2 = System.Convert.ToInt32(numbers[2].GetComponent<NumberCheck>().currentGameObject.GetComponent<SpriteRenderer>().sprite.name) + System.Convert.ToInt32(numbers[5].GetComponent<NumberCheck>().currentGameObject.GetComponent<SpriteRenderer>().sprite.name) + System.Convert.ToInt32(numbers[8].GetComponent<NumberCheck>().currentGameObject.GetComponent<SpriteRenderer>().sprite.name);
        }
        if (numbers[4].GetComponent<NumberCheck>().currentGameObject != null)
        {
            Line3 = System.Convert.ToInt32(numbers[4].GetComponent<NumberCheck>().currentGameObject.GetComponent<SpriteRenderer>().sprite.name) + System.Convert.ToInt32(numbers[5].GetComponent<NumberCheck>().currentGameObject.GetComponent<SpriteRenderer>().sprite.name) + System.Convert.ToInt32(numbers[6].GetComponent<NumberCheck>().currentGameObject.GetComponent<SpriteRenderer>().sprite.name);
        }
        if (numbers[3].GetComponent<NumberCheck>().currentGameObject != null)
        {
            Line4 = System.Convert.ToInt32(numbers[3].GetComponent<NumberCheck>().currentGameObject.GetComponent<SpriteRenderer>().sprite.name) + System.Convert.ToInt32(numbers[5].GetComponent<NumberCheck>().currentGameObject.GetComponent<SpriteRenderer>().sprite.name) + System.Convert.ToInt32(numbers[7].GetComponent<NumberCheck>().currentGameObject.GetComponent<SpriteRenderer>().sprite.name);
        }
        if (numbers[0].GetComponent<NumberCheck>().currentGameObject != null)
        {
            Line5 = System.Convert.ToInt32(numbers[0].GetComponent<NumberCheck>().currentGameObject.GetComponent<SpriteRenderer>().sprite.name) + System.Convert.ToInt32(numbers[5].GetComponent<NumberCheck>().currentGameObject.GetComponent<SpriteRenderer>().sprite.name) + System.Convert.ToInt32(numbers[10].GetComponent<NumberCheck>().currentGameObject.GetComponent<SpriteRenderer>().sprite.name);
        }

        // On success the pieces are locked and the level ends after FinishLevel's delay. Otherwise
        // checking is cleared so that Update can manage the colliders again.
        if (Line1 == 18 && Line2 == 18 && Line3 == 18 && Line4 == 18 && Line5 == 18)
        {
            foreach (BoxCollider c in boxcolliders)
            {
                c.enabled = false;
            }

            StartCoroutine(FinishLevel());
        }
        else
        {
            checking = false;
        }
    }
    /// <summary>
    /// Waits 1.3 s, then finishes the level through lvl, clears Front through objFunct, plays the
    /// achievement sound and disables board. With Front cleared, Update keeps every piece disabled.
    /// </summary>
    IEnumerator FinishLevel()
    {
        yield return new WaitForSeconds(1.3f);

        lvl.FinishLevel();
        objFunct.AnimationSetBoolFalse("Front");

        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
        board.enabled = false;
    }
    public void Restart()
    {
        index = 0;

        foreach (BoxCollider b in boxcolliders)
        {
            b.gameObject.transform.localPosition = pos[index];
            index++;
        }
        // Sets each slot's piece directly instead of waiting for NumberCheck's OnTriggerStay. The
        // pairings assume the piece order of boxcolliders.
        numbers[0].GetComponent<NumberCheck>().currentGameObject = boxcolliders[6].gameObject;
        numbers[1].GetComponent<NumberCheck>().currentGameObject = boxcolliders[2].gameObject;
        numbers[2].GetComponent<NumberCheck>().currentGameObject = boxcolliders[3].gameObject;
        numbers[3].GetComponent<NumberCheck>().currentGameObject = boxcolliders[1].gameObject;
        numbers[4].GetComponent<NumberCheck>().currentGameObject = boxcolliders[9].gameObject;
        numbers[5].GetComponent<NumberCheck>().currentGameObject = boxcolliders[10].gameObject;
        numbers[6].GetComponent<NumberCheck>().currentGameObject = boxcolliders[5].gameObject;
        numbers[7].GetComponent<NumberCheck>().currentGameObject = boxcolliders[4].gameObject;
        numbers[8].GetComponent<NumberCheck>().currentGameObject = boxcolliders[7].gameObject;
        numbers[9].GetComponent<NumberCheck>().currentGameObject = boxcolliders[8].gameObject;
        numbers[10].GetComponent<NumberCheck>().currentGameObject = boxcolliders[0].gameObject;

        // Only the first two piece colliders are enabled here; Update handles the rest.
        boxcolliders[0].enabled = true;
        boxcolliders[1].enabled = true;
    }
}

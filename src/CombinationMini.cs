/*
 * Runs a three-slot puzzle. Check reads the object that each slot's TriggerEvent has caught and
 * compares the name of that object's first child with "plus", "jednako" and "minus", in slot
 * order. Once every slot is filled, a correct order finishes the level after a delay. A wrong
 * order sends each piece back to its oldPlace after a shorter delay and plays an error sound.
 * Restart empties the slots but leaves the piece colliders off, so ActivateBoxColliders must run
 * before pieces can be placed again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class CombinationMini : MonoBehaviour
{
    public UnityEvent onPlaced;
    public UnityEvent onRestart;

    public BoxCollider[] colliders;
    /// <summary>
    /// Slots in their required order. Each needs a TriggerEvent and a BoxCollider, and Check
    /// indexes the first three directly.
    /// </summary>
    public GameObject[] places;
    public Level lvl;
    public GameObject tabla;

    private bool check;
    /// <summary>
    /// Limits the achievement sound to one play per component, even if FinisLevel starts more than
    /// once.
    /// </summary>
    private bool once;

    public void DeactivateBoxColliders()
    {
        foreach (var box in colliders)
        {
            box.enabled = false;
        }

        foreach (var item in places)
        {
            item.GetComponent<BoxCollider>().enabled = false;
        }

    }

    public void ActivateBoxColliders()
    {
        foreach (var box in colliders)
        {
            box.enabled = true;
        }

        foreach (var item in places)
        {
            // Only slots whose TriggerEvent holds nothing get their collider back, so occupied
            // slots stay closed.
            if(item.GetComponent<TriggerEvent>().otherObj == null)
                item.GetComponent<BoxCollider>().enabled = true;
            else
                item.GetComponent<BoxCollider>().enabled = false;
        }
    }

    public void Check()
    {
        // Listeners fire on every call, before the fill test, whether or not the puzzle is
        // complete.
        onPlaced.Invoke();

        // check ends true only if every slot holds an object. The first empty slot sets it false
        // and stops the scan.
        foreach (var item in places)
        {
            if (item.GetComponent<TriggerEvent>().otherObj != null)
            {
                check = true;
            }
            else
            {
                check = false;
                break;
            }
        }

        // On level 15, each correctly filled slot stops its piece pulsing and marks hint step 1, 2
        // or 3. stepsDone keeps a step from being marked twice.
        if (LevelController.currentLevelID == 15)
        {
            if (places[0].GetComponent<TriggerEvent>().otherObj != null && places[0].GetComponent<TriggerEvent>().otherObj.transform.GetChild(0).name == "plus" && !HintWithAssets.instance.stepsDone[1])
            {
                places[0].GetComponent<TriggerEvent>().otherObj.GetComponent<Znakovi>().TurnOffPulse();
                HintWithAssets.instance.SetStepDone(1);
            }
            if (places[1].GetComponent<TriggerEvent>().otherObj != null && places[1].GetComponent<TriggerEvent>().otherObj.transform.GetChild(0).name == "jednako" && !HintWithAssets.instance.stepsDone[2])
            {
                places[1].GetComponent<TriggerEvent>().otherObj.GetComponent<Znakovi>().TurnOffPulse();
                HintWithAssets.instance.SetStepDone(2);
            }
            if (places[2].GetComponent<TriggerEvent>().otherObj != null && places[2].GetComponent<TriggerEvent>().otherObj.transform.GetChild(0).name == "minus" && !HintWithAssets.instance.stepsDone[3])
            {
                places[2].GetComponent<TriggerEvent>().otherObj.GetComponent<Znakovi>().TurnOffPulse();
                HintWithAssets.instance.SetStepDone(3);
            } 
        }

        if (check)
        {
            // otherObj is non-null for all three slots here because check confirmed each slot is
            // filled. A piece is identified by the name of its first child.
            if (places[0].GetComponent<TriggerEvent>().otherObj.transform.GetChild(0).name == "plus" && places[1].GetComponent<TriggerEvent>().otherObj.transform.GetChild(0).name == "jednako" && places[2].GetComponent<TriggerEvent>().otherObj.transform.GetChild(0).name == "minus")
            {
                StartCoroutine(FinisLevel());
            }
            else
            {
                StartCoroutine(ReturnDelay());
            }
        }
    }

    private IEnumerator FinisLevel()
    {
        foreach (var item in places)
        {
            item.GetComponent<BoxCollider>().enabled = false;
        }

        foreach (var item in colliders)
        {
            item.enabled = false;
        }

        // Everything stays locked during the 1.3 s pause before the level is reported finished,
        // and nothing below unlocks it.
        yield return new WaitForSeconds(1.3f);

        if (!once)
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
            once = true;
        }

        lvl.GetComponent<Level>().FinishLevel();
        lvl.GetComponent<Animator>().SetBool("Front", false);
        tabla.GetComponent<BoxCollider>().enabled = false;
    }


    /// <summary>
    /// For a wrong combination, pieces are locked for 0.8 s so the result stays visible. Then every
    /// slot is emptied and reopened.
    /// </summary>
    private IEnumerator ReturnDelay()
    {
        foreach (var item in colliders)
        {
            item.enabled = false;
        }

        yield return new WaitForSeconds(0.8f);

        foreach (var item in places)
        {
            // Each piece goes back to its oldPlace, and its OnTriggerEnterEvent link is cleared
            // along with the slot's, so neither side still points at the other.
            item.GetComponent<TriggerEvent>().otherObj.transform.position = item.GetComponent<TriggerEvent>().otherObj.GetComponent<Znakovi>().oldPlace.transform.position;
            item.GetComponent<TriggerEvent>().otherObj.GetComponent<OnTriggerEnterEvent>().otherObj = null;
            item.GetComponent<TriggerEvent>().otherObj = null;
        }

        foreach (var item in colliders)
        {
            item.enabled = true;
        }
        foreach (var item in places)
        {
            item.GetComponent<BoxCollider>().enabled = true;
        }

        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ERROR);
    }

    /// <summary>
    /// Unlike ReturnDelay, this skips empty slots and disables only the piece colliders, leaving
    /// slot colliders as they were.
    /// </summary>
    public void Restart()
    {

        foreach (var item in colliders)
        {
            item.enabled = false;
        }
        foreach (var item2 in places)
        {
            if (item2.GetComponent<TriggerEvent>().otherObj != null)
            {
                item2.GetComponent<TriggerEvent>().otherObj.transform.position = item2.GetComponent<TriggerEvent>().otherObj.GetComponent<Znakovi>().oldPlace.transform.position;
                item2.GetComponent<TriggerEvent>().otherObj.GetComponent<OnTriggerEnterEvent>().otherObj = null;
                item2.GetComponent<TriggerEvent>().otherObj = null;
            }
        }
    }

    /// <summary>
    /// index is the position of a persistent listener set up in the inspector. Off stops it firing
    /// on Check, and ActivateListenerOnPlaced restores it with RuntimeOnly, which fires in play
    /// mode only.
    /// </summary>
    public void DeactivateListenerOnPlaced(int index)
    {
        onPlaced.SetPersistentListenerState(index, UnityEventCallState.Off);
    }

    public void ActivateListenerOnPlaced(int index)
    {
        onPlaced.SetPersistentListenerState(index, UnityEventCallState.RuntimeOnly);
    }

}

/*
 * Re-checks all Line_5_7 rows under this object after each move and finishes the level once every
 * row is correct. Rows call CheckFields through the static instance. Rows are scanned in child
 * order: each correct row invokes onCorrect and marks hint step i + stepPlus done, and the first
 * wrong row marks its step not done and ends the scan. The static done flag becomes true only when
 * a hint is playing and the last row is correct, and rows ignore input while it is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FieldController : MonoBehaviour
{

    public static FieldController instance;
    public UnityEngine.Events.UnityEvent onCorrect;

    int changed = 0;

    public int stepPlus;

    Line_5_7[] fields;
    public static bool done = false;
    // Start is called before the first frame update
    void Start()
    {
        done = false;
        changed = 0;
        instance = this;
    }

   public void CheckFields()
    {
        if (!done)
        {
            // Cancels a waiting Finish. The changed counter also lets a Finish that is already
            // waiting notice a newer move.
            StopAllCoroutines();
            changed++;
            fields = transform.GetComponentsInChildren<Line_5_7>();
            bool final = true;
            for (int i = 0; i < fields.Length; i++)
            {
                if (!fields[i].correct)
                {
                    final = false;
                    HintWithAssets.instance.SetStepNotDone(i + stepPlus);
                    break;
                }
                else
                {
                    onCorrect.Invoke();
                    // The delay is 3.5 s when the hint completes on the last row, and 0 otherwise.
                    done = HintWithAssets.hintPlaying != -1 && i == fields.Length - 1;
                    HintWithAssets.instance.delay = done ? 3.5f : 0f;
                    HintWithAssets.instance.SetStepDone(i + stepPlus);

                }
            }

            if (final)
            {
                StartCoroutine(Finish(changed));
            }
        }
    }

    /// <summary>
    /// Waits 1.8 s and finishes only if nothing changed in the meantime. For example, a check at
    /// changed 5 starts Finish(5); a move within 1.8 s makes changed 6, so that run does nothing.
    /// Objects with either listed name stay active afterwards.
    /// </summary>
    IEnumerator Finish(int change)
    {
        yield return new WaitForSeconds(1.8f);
        if (change == changed)
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
            transform.parent.parent.GetComponent<Level>().FinishLevel();
            if (gameObject.name != "Ploce-na-vratima" && gameObject.name != "FieldCont")
            {
                this.gameObject.SetActive(false);
            }
        }


    }

    

    /// <summary>
    /// index is the persistent listener's position in onCorrect: RuntimeOnly switches it on, and
    /// Off (below) switches it off.
    /// </summary>
    public void ActivateListenerOnCorrect(int index)
    {
        onCorrect.SetPersistentListenerState(index, UnityEngine.Events.UnityEventCallState.RuntimeOnly);
    }

    public void DeactivateListenerOnCorrect(int index)
    {
        onCorrect.SetPersistentListenerState(index, UnityEngine.Events.UnityEventCallState.Off);
    }
}

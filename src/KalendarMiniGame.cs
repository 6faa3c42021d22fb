/*
 * Runs a toggle grid in which pressed[i] mirrors whether child i's sprite is shown, so pressed
 * needs at least ten entries. Each Click flips one cell and then checks for the single winning
 * pattern. Solving it marks hint steps, deactivates two close listeners, destroys all child
 * colliders and locks input. After that, Finish and OpenBox run 1.3 s and then 1 s later to hide
 * the grid's ancestor and show box.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class KalendarMiniGame : MonoBehaviour
{
    public GameObject box;
    public GameObject pointerClick;
    public GameObject calendar;

    public bool[] pressed;
    bool onceTwo = false;

    public void Click(int id)
    {
        if (pressed[id])
        {
            pressed[id] = false;
            transform.GetChild(id).GetComponent<SpriteRenderer>().enabled = false;
        }
        else
        {
            pressed[id] = true;
            transform.GetChild(id).GetComponent<SpriteRenderer>().enabled = true;
            // Only the turning-on branch refreshes ZoomAnimation's fade-out sprites.
            transform.parent.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();

        }
        if (HintWithAssets.instance.playHint)
        {
            HintWithAssets.instance.SetNextStepDone();
            pointerClick.SetActive(false);
        }


        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ALL_PIECES_TURNING);
        Check();
    }

    /// <summary>
    /// Runs once. For each cell already in its target state it marks one hint step from 15 to 24;
    /// for example, pressed[0] true marks 15 and pressed[1] false marks 16. These targets are the
    /// same as in Check.
    /// </summary>
    public void CheckForHint()
    {
        if (!onceTwo)
        {

            HintWithAssets.instance.SetDelay(0);

            if (pressed[0])
            {
                HintWithAssets.instance.SetStepDone(15);
            }
            if (!pressed[1])
            {
                HintWithAssets.instance.SetStepDone(16);
            }
            if (!pressed[2])
            {
                HintWithAssets.instance.SetStepDone(17);
            }
            if (pressed[3])
            {
                HintWithAssets.instance.SetStepDone(18);
            }

            if (!pressed[4])
            {
                HintWithAssets.instance.SetStepDone(19);

            }
            if (pressed[5])
            {
                HintWithAssets.instance.SetStepDone(20);

            }
            if (pressed[6])
            {
                HintWithAssets.instance.SetStepDone(21);

            }

            if (!pressed[7])
            {
                HintWithAssets.instance.SetStepDone(22);

            }

            if (!pressed[8])
            {
                HintWithAssets.instance.SetStepDone(23);

            }


            if (pressed[9])
            {
                HintWithAssets.instance.SetStepDone(24);

            }
            onceTwo = true;
        }
    }

    /// <summary>
    /// Cells 0, 3, 5, 6 and 9 must be on and all the others off. Any other combination does
    /// nothing.
    /// </summary>
    void Check()
    {
        if (pressed[0] && pressed[3] && pressed[5] && pressed[6] && pressed[9] && !pressed[1] && !pressed[2] && !pressed[4] && !pressed[7] && !pressed[8])
        {
            Debug.Log("<color=blue>All Done!</color>");
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.REWARD);
            HintWithAssets.instance.SetStepsDone(3);
            HintWithAssets.instance.SetStepsDone(4);

            calendar.GetComponent<MiniGameContrloller>().DeactivateListenerOnClose(8);
            transform.parent.parent.parent.GetComponent<MiniGameContrloller>().DeactivateListenerOnClose(1);
            foreach (BoxCollider box in GetComponentsInChildren<BoxCollider>())
            {
                Destroy(box);
            }
            Invoke("Finish", 1.3f);
            TouchController.interactable = false;

        }
    }
    void Finish()
    {
        transform.parent.parent.GetComponent<SetAnimationBool>().setBoolFalse("Front");
        Invoke("OpenBox", 1f);
    }
    /// <summary>
    /// Input is given back here, after both delays.
    /// </summary>
    void OpenBox()
    {
        TouchController.interactable = true;
        transform.parent.parent.parent.gameObject.SetActive(false);
        box.SetActive(true);
    }
}

/*
 * Checks whether the domino board is solved and closes the mini game once it is. CheckFinish turns
 * off all slot colliders. 0.02 s later RefreshDelay turns them back on unless a hint runs, has
 * every piece re-claim its slots, and requires every slot to be done and slot 5 to show 1. Finish
 * then locks input, removes the colliders and after 2.3 s swaps the game for the opened object.
 */
using UnityEngine;

public class DomineController : MonoBehaviour
{
    public GameObject positions;
    public GameObject otvorena;
    public GameObject pointer;

    public void CheckFinish()
    {
        RefreshPositions();
    }

    void Finish()
    {
        Debug.Log("<color=blue>All done!</color>");
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
        HintWithAssets.instance.SetStepsDone(2);
        transform.parent.parent.GetComponent<MiniGameContrloller>().DeactivateListenerOnClose(5);
        transform.parent.parent.GetComponent<MiniGameContrloller>().DeactivateListenerOnClose(6);
        TouchController.interactable = false;
        // Destroying all colliders below stops further drags and clicks while the close animation
        // plays.
        foreach (BoxCollider item in transform.GetComponentsInChildren<BoxCollider>())
        {
            Destroy(item);
        }
        // Waits 1.3 s. CloseMiniGameDelay then clears the Front animation flag, and 1 s later
        // Delay hides the game and brings back touch input.
        Invoke("CloseMiniGameDelay", 1.3f);
    }

    void CloseMiniGameDelay()
    {
        transform.parent.GetComponent<SetAnimationBool>().setBoolFalse("Front");
        Invoke("Delay", 1f);
    }

    void Delay()
    {
        transform.parent.parent.gameObject.SetActive(false);
        otvorena.SetActive(true);
        otvorena.GetComponent<BoxCollider>().enabled = true;
        TouchController.interactable = true;
    }

    void RefreshPositions()
    {
        for (int i = 0; i < positions.transform.childCount; i++)
        {
            positions.transform.GetChild(i).GetComponent<BoxCollider>().enabled = false;
        }
        Invoke("RefreshDelay", 0.02f);
    }

    public void CheckPositions(int id)
    {
    }

    private void RefreshDelay()
    {
        bool tempDone = true;
        for (int i = 0; i < positions.transform.childCount; i++)
        {
            // While a hint runs the slot colliders stay off; SetDestination turns on the ones the
            // hint step needs.
            if (!HintWithAssets.instance.playHint)
            {
                positions.transform.GetChild(i).GetComponent<BoxCollider>().enabled = true;
            }
        }
        // Every child of child 0 but the last is a possible piece. ReleaseOther re-claims slots
        // without calling CheckFinish, which would otherwise start this refresh again.
        for (int i = 0; i < transform.GetChild(0).transform.childCount - 1; i++)
        {
            if (transform.GetChild(0).transform.GetChild(i).GetComponent<DominaPiece>() != null)
            {
                transform.GetChild(0).transform.GetChild(i).GetComponent<DominaPiece>().ReleaseOther();
            }
        }

        for (int i = 0; i < positions.transform.childCount; i++)
        {
            if (!positions.transform.GetChild(i).GetComponent<DominaPlaceHolder>().done)
            {
                tempDone = false;
                return;
            }
        }

        // Beyond every slot matching, the slot at index 5 must hold a 1 for the board to count as
        // solved.
        if (positions.transform.GetChild(5).GetComponent<DominaPlaceHolder>().currentNumber != 1)
        {
            Debug.Log("<color=red>Red is not 1</color>");
            return;
        }

        if (tempDone)
        {
            Finish();
        }
    }
}

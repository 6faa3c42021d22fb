/*
 * Manages one target slot in a piece-placement puzzle. The slot holds at most one piece object in
 * current and shows the child whose index equals that piece's colorID. ClickOnPlace swaps, removes
 * or adds a piece depending on whether one is placed and whether one is selected through
 * VitrazPiece.selected. CheckPlace then compares ID with the placed colorID and reports the result
 * as step stepToFinish to HintWithAssets. A placed piece is hidden and a removed one shown again,
 * so each piece is visible either in its tray or as a slot child.
 */
using UnityEngine;

public class VitrazHelper : MonoBehaviour
{
    public VitrazCounter vc;
    public GameObject current;

    /// <summary>
    /// Child index, and colorID, that counts as correct for this slot.
    /// </summary>
    public int ID;

    public bool goodPlace;

    /// <summary>
    /// Step index reported to HintWithAssets whenever this slot is judged right or wrong.
    /// </summary>
    public int stepToFinish;

    public GameObject pointer;

    /// <summary>
    /// A placed piece plus a selection swaps them, a placed piece alone goes back to the tray, a
    /// selection alone is placed, and neither only logs.
    /// </summary>
    public void ClickOnPlace()
    {
        if(current != null && VitrazPiece.selected != null)
        {
            // zamjeni
            Debug.Log("Remove & Add");
            current.gameObject.SetActive(true);
            transform.GetChild(current.GetComponent<VitrazPiece>().colorID).gameObject.SetActive(false);
            current = VitrazPiece.selected;
            transform.GetChild(VitrazPiece.selected.GetComponent<VitrazPiece>().colorID).gameObject.SetActive(true);
            VitrazPiece.selected.gameObject.SetActive(false);
            VitrazPiece.selected = null;
            current.GetComponent<VitrazPiece>().otee.otherObj = null;
        }
        else if(current != null && VitrazPiece.selected == null)
        {
            // ukloni trenutni
            Debug.Log("Just remove");
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PIECE_RELEASE);
            current.gameObject.SetActive(true);
            transform.GetChild(current.GetComponent<VitrazPiece>().colorID).gameObject.SetActive(false);
            current.GetComponent<VitrazPiece>().otee.otherObj = null;
            current = null;
            VitrazPiece.selected = null;
        }
        else if (VitrazPiece.selected != null && current == null)
        {
            // samo dodaj izabrani
            Debug.Log("Just add");
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PIECE_RELEASE);
            transform.GetChild(VitrazPiece.selected.GetComponent<VitrazPiece>().colorID).gameObject.SetActive(true);
            current = VitrazPiece.selected;
            current.GetComponent<VitrazPiece>().otee.otherObj = null;
            VitrazPiece.selected.gameObject.SetActive(false);
            VitrazPiece.selected = null;
        }
        else
        {
            Debug.Log("Error");
        }
        // Runs in every case, including the empty one, so the hint step matches the slot's state
        // afterwards.
        CheckPlace();
        // The ZoomAnimation sits three parents up and is told to refresh its sprite list after any
        // change.
        transform.parent.parent.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();
    }
    public void CheckPlace()
    {
        // The slot counts as right only when the placed piece's colorID equals ID; an empty slot
        // is wrong.
        if (current != null && ID == current.GetComponent<VitrazPiece>().colorID)
        {
            goodPlace = true;
            // During a hint the collider is removed at once, so the correct piece can no longer be
            // clicked away.
            if (HintWithAssets.instance.playHint)
            {
                DestroySelfCollider();
            }
            HintWithAssets.instance.SetStepDone(stepToFinish);
            // Once steps 3 to 6 are all done, the helpers at indices 1, 4, 5 and 7 lose their
            // colliders and listener 2 on the first child's controller is deactivated.
            if (HintWithAssets.instance.stepsDone[3] && HintWithAssets.instance.stepsDone[4] && HintWithAssets.instance.stepsDone[5] && HintWithAssets.instance.stepsDone[6])
            {
                vc.helpers[1].GetComponent<VitrazHelper>().DestroySelfCollider();
                vc.helpers[4].GetComponent<VitrazHelper>().DestroySelfCollider();
                vc.helpers[5].GetComponent<VitrazHelper>().DestroySelfCollider();
                vc.helpers[7].GetComponent<VitrazHelper>().DestroySelfCollider();
                vc.transform.GetChild(0).GetComponent<MiniGameContrloller>().DeactivateListenerOnClose(2);
            }
            vc.CheckFinish();
            // A slot still showing its pointer locks when correct and hides the pointer.
            if (pointer.activeSelf)
            {
                DestroySelfCollider();
                pointer.SetActive(false);
            }
        }
        else
        {
            goodPlace = false;
            HintWithAssets.instance.SetStepNotDone(stepToFinish);
        }
    }
    /// <summary>
    /// Without a BoxCollider the slot takes no more clicks; nothing shown here adds it back.
    /// </summary>
    public void DestroySelfCollider()
    {
        Destroy(GetComponent<BoxCollider>());
    }
    /// <summary>
    /// Returns a wrongly placed piece to the tray; correct slots keep theirs.
    /// </summary>
    public void Clear()
    {
        if (!goodPlace)
        {
            if(current != null)
            {
                current.gameObject.SetActive(true);
                transform.GetChild(current.GetComponent<VitrazPiece>().colorID).gameObject.SetActive(false);
                current.GetComponent<VitrazPiece>().otee.otherObj = null;
                current = null;
                VitrazPiece.selected = null;
            }
        }
    }
}

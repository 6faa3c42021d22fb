/*
 * Drag-and-drop piece for the same puzzle. Press records the pointer's world position, and Drag
 * moves the piece by the pointer's change since the last call. Release drops the piece into the
 * slot recorded by its OnTriggerEnterEvent, or sends it back to startPos. Click instead marks the
 * piece as the shared selection for a slot to take through VitrazHelper.ClickOnPlace.
 */
using UnityEngine;

public class VitrazPiece : MonoBehaviour
{
    /// <summary>
    /// Shared by every piece, so only one piece is selected at a time; the last one clicked wins,
    /// and slots clear it after use.
    /// </summary>
    public static GameObject selected;
    public int colorID;

    public Transform startPos;

    /// <summary>
    /// Pointer world position from the previous Press or Drag; Press must run first or the first
    /// Drag jumps.
    /// </summary>
    Vector3 oldPosition;

    public OnTriggerEnterEvent otee;

    public void Click()
    {
        VitrazCounter.instance.DeactivateAllAnimations();
        selected = gameObject;
        GetComponent<Animator>().SetBool("pulse", true);
        Debug.Log(selected.name);
    }

    public void Drag()
    {
        // Using the camera-to-piece z distance makes ScreenToWorldPoint return a point in the
        // piece's depth plane.
        var mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
        var oldScreenPos = Camera.main.ScreenToWorldPoint(mousePos);

        var xPos = transform.position - (oldPosition - oldScreenPos);
        // World depth is forced to 8 before the point is converted into the parent's local space.
        xPos.z = 8f;
        var localCoords = transform.parent.InverseTransformPoint(xPos);
        transform.localPosition = localCoords;
        oldPosition = oldScreenPos;
    }

    public void Press()
    {
        var mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
        oldPosition = Camera.main.ScreenToWorldPoint(mousePos);
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PIECE_HOLD);
    }

    public void Release()
    {
        // An empty target slot takes the piece, which is hidden and then checked.
        if(otee!= null && otee.otherObj != null && otee.otherObj.GetComponent<VitrazHelper>().current == null)
        {
            otee.otherObj.transform.GetChild(colorID).gameObject.SetActive(true);
            otee.otherObj.GetComponent<VitrazHelper>().current = gameObject;
            otee.otherObj.GetComponent<VitrazHelper>().CheckPlace();
            gameObject.SetActive(false);
            selected = null;
            VitrazCounter.instance.DeactivateAllAnimations();
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PIECE_RELEASE);
            otee.otherObj = null;
        }
        else if (otee.otherObj != null && otee.otherObj.GetComponent<VitrazHelper>().current != null)
        {
            // An occupied slot shows its old piece again and takes this one in its place.
            otee.otherObj.transform.GetChild(otee.otherObj.GetComponent<VitrazHelper>().current.GetComponent<VitrazPiece>().colorID).gameObject.SetActive(false);
            otee.otherObj.transform.GetChild(colorID).gameObject.SetActive(true);
            otee.otherObj.GetComponent<VitrazHelper>().current.SetActive(true);
            otee.otherObj.GetComponent<VitrazHelper>().current = gameObject;
            otee.otherObj.GetComponent<VitrazHelper>().CheckPlace();
            gameObject.SetActive(false);
            selected = null;
            VitrazCounter.instance.DeactivateAllAnimations();
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PIECE_RELEASE);
            otee.otherObj = null;
        }
        // Also runs after either drop branch, so a placed piece is moved back to startPos while
        // hidden and reappears there when taken out of the slot.
        selected = null;
        VitrazCounter.instance.DeactivateAllAnimations();
        otee.otherObj = null;
        transform.position = startPos.position;
        transform.parent.parent.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();
    }
}

/*
 * Runs a drag-and-drop puzzle. A piece is raised above the others on Press, moved by the pointer's
 * delta within a fixed rectangle on Drag, and lowered again on Release. When a piece's trigger has
 * found a target, SetPiece snaps it there, removes its colliders and reports the number in its
 * parent's name to the hint system. count is the only progress state and grows by one per snapped
 * piece, and the thirteenth piece finishes the puzzle.
 */
using UnityEngine;

public class OgledaloController : MonoBehaviour {

    private Vector3 oldPosition;
    private Vector3 startPos;
    private int count;

    public GameObject odraz;
    public GameObject pointer;
    public GameObject ogledalo;

    public void Press(GameObject obj)
    {
        startPos = obj.transform.position;
        Vector3 mouse = new Vector3(Input.mousePosition.x,
                          Input.mousePosition.y, obj.transform.position.z - Camera.main.transform.position.z);
        oldPosition = Camera.main.ScreenToWorldPoint(mouse);
        // Sorting order 17 draws the held piece above the others; Release sets it to 11 and a
        // snapped piece gets 3.
        obj.GetComponent<SpriteRenderer>().sortingOrder = 17;

        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PIECE_HOLD);
    }

    public void Release(GameObject obj)
    {
        obj.GetComponent<SpriteRenderer>().sortingOrder = 11;
    }

    public void Drag(GameObject obj)
    {
		Vector3 mouse = new Vector3(Input.mousePosition.x,
                     Input.mousePosition.y, obj.transform.position.z  - Camera.main.transform.position.z);
		Vector3 distance = Camera.main.ScreenToWorldPoint(mouse);

        // Same delta-based move as a pointer drag: the piece shifts by the change since the last
        // Press or Drag, with z forced to 8.
        Vector3 position = obj.transform.position - (oldPosition - distance);
        position.z = 8;
        Vector3 tempLocalPosition = obj.transform.parent.InverseTransformPoint(position);
		obj.transform.localPosition = tempLocalPosition;
        oldPosition = distance;

        // Clamps the piece to y -2.5..3 and x -6..4.7 in world space, taking z from this
        // controller's transform.
        if (obj.transform.position.y > 3)
        {
            obj.transform.position = new Vector3(obj.transform.position.x, 3, transform.position.z);
        }else if (obj.transform.position.y < -2.5f)
        {
            obj.transform.position = new Vector3(obj.transform.position.x, -2.5f, transform.position.z);
        }

        if (obj.transform.position.x > 4.7f)
        {
            obj.transform.position = new Vector3(4.7f, obj.transform.position.y, transform.position.z);
        }else if(obj.transform.position.x < -6)
        {
            obj.transform.position = new Vector3(-6, obj.transform.position.y, transform.position.z);
        }
    }

    public void SetPiece(OnTriggerEnterEvent otee)
    {
        // otherObj is set only when the trigger has met a target; without one, the call does
        // nothing.
        if (otee.otherObj != null)
        {
            otee.transform.parent.gameObject.GetComponent<SpriteRenderer>().sortingOrder = 3;
            // Both colliders are destroyed so the placed piece cannot raise this trigger again and
            // be counted twice.
            Destroy(otee.transform.parent.gameObject.GetComponent<BoxCollider>());
            Destroy(otee.gameObject.GetComponent<BoxCollider>());
            otee.transform.parent.gameObject.transform.localPosition = new Vector3(otee.otherObj.transform.localPosition.x,
                                                                                   otee.otherObj.transform.localPosition.y,0);
            // Clearing otherObj makes a repeated call for the same trigger a no-op.
            otee.otherObj = null;

            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PIECE_RELEASE);
            // The parent's name must parse as an integer, which is used as the hint step index. If
            // int.Parse throws, the piece is already snapped but is not counted.
            int i = int.Parse(otee.transform.parent.gameObject.name);
            Check(i);
        }
    }

    void Check(int index)
    {
        // While a hint is playing, the next step is marked whatever the piece is; otherwise the
        // step with the piece's own number is marked.
        if (HintWithAssets.instance.playHint)
            HintWithAssets.instance.SetNextStepDone();
        else
            HintWithAssets.instance.SetStepDone(index);
        count++;
        // Exact equality fires only once because count never decreases. It shows odraz, hides the
        // pointer, closes listener 9 on ogledalo and activates its first child.
        if(count == 13)
        {
            Debug.Log("Finish");
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
            odraz.SetActive(true);
            pointer.SetActive(false);
            ogledalo.GetComponent<MiniGameContrloller>().DeactivateListenerOnClose(9);
            ogledalo.transform.GetChild(0).gameObject.SetActive(true);
        }
    }
}

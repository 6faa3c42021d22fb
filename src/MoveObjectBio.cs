/*
 * Lets a piece be dragged by mouse unless SetPositionByColliders.locked is "locked", and snaps it
 * onto an overlapping object with the same name.
 */
using UnityEngine;

public class MoveObjectBio : MonoBehaviour
{
    

    private void OnMouseDrag()
    {
        if (SetPositionByColliders.locked != "locked") {
            // The depth is the piece's z distance from the camera, so the converted point stays at
            // the piece's depth.
            Vector3 screenPosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);

            Vector3 worldWmputation = Camera.main.ScreenToWorldPoint(screenPosition);

            transform.position = worldWmputation;
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.name == gameObject.name)
        {
            transform.position = other.gameObject.transform.position;
            // Disabling both colliders ends dragging and further matching for the pair.
            other.GetComponent<BoxCollider>().enabled = false;
            GetComponent<BoxCollider>().enabled = false;
        }
    }
}

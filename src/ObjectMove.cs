/*
 * Lets the player drag an object sideways along a fixed line and fires onFinish once it is pushed
 * past a right-hand limit. Press stores the pointer's world point. Each Drag then moves the object
 * by how far the pointer has moved since the last call, clamps the result and updates the stored
 * point.
 */
using UnityEngine;

public class ObjectMove : MonoBehaviour
{
    private bool canMove = false;
    private Vector3 oldPosition;

    public UnityEngine.Events.UnityEvent onFinish;

    // Start is called before the first frame update
    void Start()
    {
        canMove = true;
    }

    public void Press()
    {
        // The depth is the object's distance from the camera along z, so the screen point maps
        // onto the object's own plane.
        Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
        oldPosition = Camera.main.ScreenToWorldPoint(mousePos);

    }

    public void Drag()
    {
        if (canMove)
        {
            Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
            Vector3 newPosition = Camera.main.ScreenToWorldPoint(mousePos);
            // The object shifts by the pointer's world delta, and z is forced to 8 before
            // converting to the parent's local space.
            Vector3 wantedPos = transform.position - (oldPosition - newPosition);
            wantedPos.z = 8;
            Vector3 localPos = transform.parent.InverseTransformPoint(wantedPos);
            transform.localPosition = localPos;
            oldPosition = newPosition;
            // Both branches set y to -1.92, so y stays pinned there however the pointer moves.
            if (transform.position.y > -1.92f)
            {
                transform.position = new Vector3(transform.position.x, -1.92f, transform.position.z);
            }
            else
            {
                if (transform.position.y < -1.92f)
                {
                    transform.position = new Vector3(transform.position.x, -1.92f, transform.position.z);
                }
            }
            // x is held at -1.76 or more on the left; passing -1.09 on the right snaps it there,
            // finishes and disables further dragging.
            if (transform.position.x < -1.76f)
            {
                transform.position = new Vector3(-1.76f, transform.position.y, transform.position.z);
            }
            if (transform.position.x > -1.09)
            {
                transform.position = new Vector3(-1.09f, transform.position.y, transform.position.z);
                Finish();
                canMove = false;
            }
        }

    }

    private void Finish()
    {
        // Removing the collider stops further input to the object.
        Destroy(GetComponent<BoxCollider>());
        onFinish.Invoke();
    }
    public void Release()
    {

    }
}

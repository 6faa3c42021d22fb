/*
 * Empty press, release and click handlers, plus a drag handler that moves the object under the
 * mouse.
 */
using UnityEngine;

public class Test : MonoBehaviour {

	public void OnObjectPressed()
    {
    }

    public void OnObjectRelesed()
    {
    }

    public void OnObjectClick()
    {
    }

    public void OnObjectDrag()
    {
        // z is the object's distance from the main camera along z, so ScreenToWorldPoint returns a
        // point at the object's current depth.
        var mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y,
              transform.position.z - Camera.main.transform.position.z);

        Vector3 objPosition = Camera.main.ScreenToWorldPoint(mousePos);
        transform.position = objPosition;
    }
}

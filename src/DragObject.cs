/*
 * Moves this object under the pointer on each call at its current distance from the camera, so z
 * stays put for a camera facing +z.
 */
using UnityEngine;

public class DragObject : MonoBehaviour
{
    public void Draging()
    {
        Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
        Vector3 r = Camera.main.ScreenToWorldPoint(mousePos);
        transform.position = new Vector3(r.x, r.y, r.z);
    }
}

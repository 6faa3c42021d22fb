/*
 * Drags an object with the pointer, converting the screen position to world space on the object's
 * own depth plane; pressing sets z to 7 and releasing sets it to 7.1.
 */
using UnityEngine;

public class Line : MonoBehaviour
{

    Vector3 startPosition;

    public void OnPress()
    {
        // The z given to ScreenToWorldPoint is the distance from the camera, so this keeps the
        // point at the object's current depth.
        Vector3 mousePosition3 = new Vector3(Input.mousePosition.x, Input.mousePosition.y, this.transform.position.z - Camera.main.transform.position.z);
        Vector3 WorldPos = Camera.main.ScreenToWorldPoint(mousePosition3);
        this.transform.position = new Vector3(WorldPos.x , WorldPos.y, 7f);
    }

    public void OnRelese()
    {
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, 7.1f);

    }

    public void OnMove()
    {
        Vector3 mousePosition3 = new Vector3(Input.mousePosition.x, Input.mousePosition.y, this.transform.position.z - Camera.main.transform.position.z);
        Vector3 WorldPos = Camera.main.ScreenToWorldPoint(mousePosition3);
        this.transform.position = WorldPos;

    }
}

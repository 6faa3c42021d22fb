/*
 * Records an object's start position and the pointer's world position at the object's depth when
 * it is pressed.
 */
using UnityEngine;

public class deneme555 : MonoBehaviour
{
    Vector3 startPosition;
    Vector3 startMousePosition;
    bool moveEnabled;

    public void Pressed()
    {
        moveEnabled = true;
        startPosition = transform.position;
        // The Z of the screen point is the distance from camera to object along Z, so
        // ScreenToWorldPoint lands on the object's plane.
        Vector3 point = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
        startMousePosition = Camera.main.ScreenToWorldPoint(point);
    }

    public void Relese()
    {
        moveEnabled = true;

    }

    public void Draging()
    {
        Vector3 point = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
        Vector3 dragPosition = Camera.main.ScreenToWorldPoint(point);

        
    }
}

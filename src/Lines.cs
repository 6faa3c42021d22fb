/*
 * Spawns a line prefab under this object at the pointer's world position on press, moves it with
 * the pointer, and hides its mesh on release; OnMove and OnRelese need a prior OnPress.
 */
using UnityEngine;

public class Lines : MonoBehaviour
{
    public GameObject linePrefab;
    GameObject line;
    public void OnPress()
    {
        Vector3 point = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
        Vector3 dragPosition = Camera.main.ScreenToWorldPoint(point);
        dragPosition.z -= .01f;
        line = Instantiate(linePrefab, dragPosition, Quaternion.identity, transform);
        line.gameObject.name = "line";
    }

    public void OnMove()
    {
        Vector3 point = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
        Vector3 dragPosition = Camera.main.ScreenToWorldPoint(point);
        dragPosition.z -= .01f;
        line.transform.position = dragPosition;
    }

    public void OnRelese()
    {
        line.GetComponent<MeshRenderer>().enabled = false;
    }
}

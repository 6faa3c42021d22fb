/*
 * Remembers the overlapping object whose name equals otherName, refreshing it every physics step
 * while the object stays, and forgets it on exit.
 */
using UnityEngine;

public class TriggerEvent : MonoBehaviour
{
    public string otherName;
    public GameObject otherObj;

    private void OnTriggerStay(Collider other)
    {
        if (otherName == other.gameObject.name)
        {
            otherObj = other.gameObject;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (otherName == other.gameObject.name)
        {
            otherObj = null;
        }
    }
}

/*
 * When a same-named object enters the trigger, snaps onto it, sets locked and finishes the parent
 * Level.
 */
using UnityEngine;

public class SetPositionByColliders : MonoBehaviour
{
    public static string locked;

    void OnTriggerEnter(Collider objects)
    {
        if (objects.name == gameObject.name)
        {
            transform.position = objects.transform.position;
            locked = "locked";
            transform.parent.GetComponent<Level>().FinishLevel();
        }
    }
}

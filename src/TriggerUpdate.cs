/*
 * Turns this object's BoxCollider back on every frame, so a disable elsewhere lasts only until the
 * next Update.
 */
using UnityEngine;

public class TriggerUpdate : MonoBehaviour
{
    void Update()
    {
        GetComponent<BoxCollider>().enabled = true;
    }
}

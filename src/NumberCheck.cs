/*
 * Remembers the last object staying inside this trigger; Calculator reads it as the slot's piece.
 */
using UnityEngine;

public class NumberCheck : MonoBehaviour
{
    public GameObject currentGameObject;

    private void Update()
    {
       
    }

    private void OnTriggerStay(Collider other)
    {
        currentGameObject = other.gameObject;
    }
}

/*
 * Receives UI select events through ISelectHandler and does nothing with them.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ExampleClass : MonoBehaviour, ISelectHandler {
    public void OnSelect(BaseEventData eventData)
    {
    }
}

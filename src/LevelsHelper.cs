/*
 * A level button that plays the locked sound on click, based on a flag read at pointer down.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LevelsHelper : MonoBehaviour,IPointerClickHandler, IPointerDownHandler
{
    public bool lockd;

    public void OnPointerClick(PointerEventData pointerEventData)
    {
        

        if (!lockd)
        {
            // The sound plays only when lockd is false.
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.LOCKED_ITEM);
        }
    }

    public void OnPointerDown(PointerEventData pointerEventData)
    {
        // lockd is true when the fifth child of the first child is inactive in the hierarchy.
        // Pointer down comes before click, so the flag is current when OnPointerClick reads it.
        lockd = transform.GetChild(0).GetChild(4).gameObject.activeInHierarchy ? false : true;
    }

}

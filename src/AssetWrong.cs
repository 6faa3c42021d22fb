/*
 * Plays the error sound in two cases: the AssetBar selection's name equals the given string, or,
 * on release, the last object to enter this trigger is badObj and has not left yet.
 */
using UnityEngine;

public class AssetWrong : MonoBehaviour
{
    public GameObject badObj;
    public GameObject selected;
    public void ErrorSound(string asset)
    {
        if (AssetBar.selected != null && AssetBar.selected.name.Equals(asset))
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ERROR);
        }
    }
    void OnTriggerEnter(Collider other)
    {
        // Only the most recent entering collider is kept, replacing any earlier one.
        selected = other.gameObject;
    }
    
    void OnTriggerExit(Collider other)
    {
        // Cleared only when the leaving object is the tracked one, so another collider leaving
        // keeps it.
        if(selected == other.gameObject)
            selected = null;
    }
    public void ReleaseErrorSound()
    {
        if(selected!=null && badObj == selected)
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ERROR);
        }
    }
}

/*
 * Reacts to clicks on a garden object. OnLopaticaClick fires only when the item held in AssetBar
 * has the name each handler expects. The handler then clears that selection, so the item is used
 * for one click.
 */
using UnityEngine;
using UnityEngine.Events;

public class LopaticaZemlja : MonoBehaviour
{
    public GameObject dirt;

    public UnityEvent OnLopaticaClick;

    public void DisableDirt()
    {
        dirt.SetActive(false);
    }
    public void EnableDirt()
    {
        dirt.SetActive(true);
    }

    /// <summary>
    /// The shovel variant also plays the digging sound from 0.3 s to 0.8 s after the click, half a
    /// second in all.
    /// </summary>
    public void CheckIfLopatica()
    {
        if (AssetBar.selected != null && AssetBar.selected.name == "14.2.AB-lopatica")
        {
            OnLopaticaClick.Invoke();
            Invoke("Sound", 0.3f);
            Invoke("SoundOff", 0.8f);
            AssetBar.selected = null;
        }
    }
    public void CheckIfLopaticaZemlja()
    {
        if (AssetBar.selected != null && AssetBar.selected.name == "14.2.AB-lopatica-Zemlja")
        {
            OnLopaticaClick.Invoke();
            AssetBar.selected = null;
        }
    }
    public void OnSemeClick()
    {
        if (AssetBar.selected != null && AssetBar.selected.name == "14.2.AB-seme")
        {
            OnLopaticaClick.Invoke();
            AssetBar.selected = null;
        }
    }
    public void OnFlowerClick()
    {
        if (AssetBar.selected != null && AssetBar.selected.name == "14.2-kantica-skrivena")
        {
            OnLopaticaClick.Invoke();
            AssetBar.selected = null;
        }
    }

    void Sound()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.SHOVEL_DIGGING);
    }
    void SoundOff()
    {
        SoundsController.soundsController.StopSound(SoundsController.SOUND_IDS.SHOVEL_DIGGING);

    }

}

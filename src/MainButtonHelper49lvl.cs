/*
 * Plays the main button click sound whenever playSound is invoked.
 */
using UnityEngine;

public class MainButtonHelper49lvl : MonoBehaviour
{
    public void playSound()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.MAIN_BUTTON_CLICK);
    }
}

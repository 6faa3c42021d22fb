/*
 * Plays a sound for each Click call and then ignores clicks for 0.2 seconds. SetDomine arms a
 * one-time override that plays the box sound even during that pause and then restarts the pause.
 */
using UnityEngine;

public class DominaHelper : MonoBehaviour
{
    bool playDomineSound = false;
    bool canPlaySound = true;

    public void SetDomine()
    {
        playDomineSound = true;
    }

    public void Click()
    {
        // The armed case is checked before the cooldown, so a click armed by SetDomine is not
        // swallowed by the pause.
        if (playDomineSound)
        {
            playDomineSound = false;
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PUTTING_INTO_THE_BOX);
            Debug.Log("PUTTING_INTO_THE_BOX");
            canPlaySound = false;
            Invoke("canPlayNextSound", 0.2f);
            return;
        }
        if (!canPlaySound)
        {
            return;
        }

        Debug.Log("Click");

        // With an AssetBar selection the box sound plays; otherwise the ordinary button click
        // sound plays.
        if (AssetBar.selected != null)
        {           
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PUTTING_INTO_THE_BOX);
            Debug.Log("PUTTING_INTO_THE_BOX");
        }
        else
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.MAIN_BUTTON_CLICK);
            Debug.Log("MAIN_BUTTON_CLICK");
        }
        canPlaySound = false;
        Invoke("canPlayNextSound", 0.2f);
    }

    private void canPlayNextSound()
    {
        canPlaySound = true;
    }
}

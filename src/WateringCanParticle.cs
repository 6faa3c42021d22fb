/*
 * Starts and stops a particle effect with a matching sound. By default the watering sound starts
 * 0.2 s after the particles and, with stopEarly, is cut off 1.25 s after that. playSemeSound plays
 * the brooming sound at once instead. Each sound is stopped before being played, so a repeat
 * restarts it.
 */
using UnityEngine;

public class WateringCanParticle : MonoBehaviour
{
    public ParticleSystem ps;
    public bool loop;
    public bool stopEarly;
    public bool playSemeSound;

    public void PlayParticle()
    {
        ps.Play();
        if (!playSemeSound)
        {
            // Invoke finds the method by its name string, so renaming Sound silently stops the
            // delayed sound.
            Invoke("Sound", 0.2f);
        }
        else
        {
            SoundsController.soundsController.StopSound(SoundsController.SOUND_IDS.BROOMING);
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.BROOMING);
        }
        
    }
    public void StopParticle()
    {
        ps.Stop();
        // Non-looping effects also deactivate their object; looping ones stay active for the next
        // Play.
        if (!loop)
        {
            ps.gameObject.SetActive(false);
        }
    }

    private void Sound()
    {
        SoundsController.soundsController.StopSound(SoundsController.SOUND_IDS.ZALIVANJE);
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ZALIVANJE);
        if (stopEarly)
        {
            Invoke("StopEarly", 1.25f);
        }
    }

    private void StopEarly()
    {
        SoundsController.soundsController.StopSound(SoundsController.SOUND_IDS.ZALIVANJE);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}

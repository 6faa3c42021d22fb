/*
 * Plays a fixed memory sequence of nine bird calls after a door bell. During playback the player
 * cannot click: the bird colliders and this object's collider are off and the particle object is
 * shown. Each Play method starts one of four GameSounds clips and stops the other three, so only
 * one call is heard at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MemoryZvuk : MonoBehaviour
{
    public float delay;
    public BoxCollider[] birds;

    public GameObject Particle;

    public void Play()
    {
        GetComponent<BoxCollider>().enabled = false;
        // Stopping any running sequence first means a new Play starts again from the door bell
        // rather than running two sequences together.
        StopAllCoroutines();
        Particle.SetActive(true);
        StopAllSounds();
        for (int i = 0; i < birds.Length; i++)
        {
            birds[i].enabled = false;
        }

        StartCoroutine(Memory());
    }

    IEnumerator Memory()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.DOOR_BELL);
        
        yield return new WaitForSeconds(0.3f);

        // Order: Golub, Vrana, Golub, Sova, Papagaj, Vrana, Sova, Golub, Papagaj. With delay 1,
        // the last call starts at 8.3 s and input returns at 11.8 s.
        PlayGolub();
        yield return new WaitForSeconds(delay);
        PlayVrana();
        yield return new WaitForSeconds(delay);
        PlayGolub();
        yield return new WaitForSeconds(delay);
        PlaySova();
        yield return new WaitForSeconds(delay);
        PlayPapagaj();
        yield return new WaitForSeconds(delay);
        PlayVrana();
        yield return new WaitForSeconds(delay);
        PlaySova();
        yield return new WaitForSeconds(delay);
        PlayGolub();
        yield return new WaitForSeconds(delay);
        PlayPapagaj();

        yield return new WaitForSeconds(3.5f);

        for (int i = 0; i < birds.Length; i++)
        {
            birds[i].enabled = true;
        }

        Particle.SetActive(false);
        GetComponent<BoxCollider>().enabled = true;
    }

    /// <summary>
    /// Interrupts the sequence, hides the particle and silences all four clips. It does not change
    /// any collider.
    /// </summary>
    public void StopAll()
    {
        StopAllCoroutines();
        Particle.SetActive(false);
        StopAllSounds();
    }

    public void PlayGolub()
    {
        SoundsController.soundsController.GameSounds[100].Clip.Play();
        SoundsController.soundsController.GameSounds[107].Clip.Stop();
        SoundsController.soundsController.GameSounds[106].Clip.Stop();
        SoundsController.soundsController.GameSounds[97].Clip.Stop();

    }

    public void PlayVrana()
    {
        SoundsController.soundsController.GameSounds[100].Clip.Stop();
        SoundsController.soundsController.GameSounds[107].Clip.Stop();
        SoundsController.soundsController.GameSounds[106].Clip.Stop();
        SoundsController.soundsController.GameSounds[97].Clip.Play();
    }

    public void PlaySova()
    {
        SoundsController.soundsController.GameSounds[100].Clip.Stop();
        SoundsController.soundsController.GameSounds[107].Clip.Stop();
        SoundsController.soundsController.GameSounds[106].Clip.Play();
        SoundsController.soundsController.GameSounds[97].Clip.Stop();
    }

    public void PlayPapagaj()
    {
        SoundsController.soundsController.GameSounds[100].Clip.Stop();
        SoundsController.soundsController.GameSounds[107].Clip.Play();
        SoundsController.soundsController.GameSounds[106].Clip.Stop();
        SoundsController.soundsController.GameSounds[97].Clip.Stop();
    }


    void StopAllSounds()
    {
        SoundsController.soundsController.GameSounds[100].Clip.Stop();
        SoundsController.soundsController.GameSounds[107].Clip.Stop();
        SoundsController.soundsController.GameSounds[106].Clip.Stop();
        SoundsController.soundsController.GameSounds[97].Clip.Stop();
    }
}

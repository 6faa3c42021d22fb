/*
 * Plays the bubble particle system on a repeating timer. Each frame it also pins the local
 * position to y = -0.74 and keeps x between 0 and 1.11, so the object can only slide sideways
 * within that range. PlayOnce and Press play sounds.
 */
using UnityEngine;

public class Aparat : MonoBehaviour
{

    public float timeBubbles = 5f;
    public ParticleSystem bubble;

    bool once = false;
    void Start()
    {
        once = false;
    }
    // Update is called once per frame
    void Update()
    {
        timeBubbles -= Time.deltaTime;
        if (timeBubbles <= 0)
        {
            bubble.Play();
            // The float overload of Random.Range returns a value from 5 to 6, so each later burst
            // comes after an uneven delay of that length.
            timeBubbles = Random.Range(5, 6f);
        }


        if (transform.localPosition.y != -0.74f)
        {
            Vector3 v = transform.localPosition;
            v.y = -0.74f;
            transform.localPosition = v;
        }

        if (transform.localPosition.x > 1.11f)
        {
            Vector3 v = transform.localPosition;
            v.x = 1.11f;
            transform.localPosition = v;
        }

        if (transform.localPosition.x < 0f)
        {
            Vector3 v = transform.localPosition;
            v.x = 0f;
            transform.localPosition = v;
        }
    }

    public void PlayOnce()
    {
        // once is cleared only in Start, so the squeak plays at most once per scene load.
        if(!once)
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.RAT_SQUEAK);
            once = true;
        }
    }

    public void Press()
    {
        if(!SoundsController.soundsController.GameSounds[129].Clip.isPlaying)
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.MOVING_WATERCOOLER);
        }
    }
}

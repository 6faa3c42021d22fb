/*
 * Plays bursts of timesToHit hits. Each hit fires OnHitWood and replays the Detlic animation, and
 * a pause of timeToDelay seconds separates one burst from the next. HitWood and HitWood2 schedule
 * each other 0.3 s apart until counter reaches timesToHit, then counter resets and Update counts
 * the pause down. A woodpecker sound matching the burst size plays as each burst starts; counts
 * outside 2 to 5 play no sound.
 */
using UnityEngine;
using UnityEngine.Events;

public class Detlic : MonoBehaviour
{
    public UnityEvent OnHitWood;
    public float DelayFromStart;
    public int timesToHit;
    public float timeToDelay;
    public int counter = 0;
    bool delay = false;
    /// <summary>
    /// Keeps the configured pause, because timeToDelay itself is counted down and must be restored
    /// after each burst.
    /// </summary>
    float oldTime;

    // Use this for initialization
    void Start()
    {
        oldTime = timeToDelay;
        Invoke("HitWood", DelayFromStart);
        // The first sound starts together with the first hit, after DelayFromStart.
        Invoke("delaySound", DelayFromStart);
    }

    // Update is called once per frame
    void Update()
    {
        if (delay)
        {

            timeToDelay -= Time.deltaTime;



            if (timeToDelay <= 0)
            {
                // A new burst begins here. delay is cleared so the countdown does not run during
                // the burst.
                HitWood();


                switch (timesToHit)
                {
                    case 2:
                        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.WOODPECKER_2X);
                        break;
                    case 3:
                        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.WOODPECKER_3X);
                        break;
                    case 4:
                        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.WOODPECKER_4X);
                        break;
                    case 5:
                        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.WOODPECKER_5X);
                        break;
                }
                delay = false;
            }
        }



    }


    void delaySound()
    {
        switch (timesToHit)
        {
            case 2:
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.WOODPECKER_2X);
                break;
            case 3:
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.WOODPECKER_3X);
                break;
            case 4:
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.WOODPECKER_4X);
                break;
            case 5:
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.WOODPECKER_5X);
                break;
        }
    }

    void HitWood()
    {
        counter++;
        OnHitWood.Invoke();
        GetComponent<Animator>().Play("Detlic");

        // Example with timesToHit 3: hits at t, t+0.3 and t+0.6, then counter returns to 0 and the
        // pause starts.
        if (counter == timesToHit)
        {
            counter = 0;
            timeToDelay = oldTime;
            delay = true;
        }
        else
        {
            Invoke("HitWood2", 0.3f);
        }



    }

    void HitWood2()
    {
        counter++;
        OnHitWood.Invoke();
        GetComponent<Animator>().Play("Detlic");

        if (counter == timesToHit)
        {
            counter = 0;
            timeToDelay = oldTime;
            delay = true;
        }
        else
        {
            Invoke("HitWood", 0.3f);
        }
    }
}

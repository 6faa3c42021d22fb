/*
 * Counts max down toward min once per second, showing the value as tens and units on two segment
 * displays and raising OnCount on each tick. The first two ticks play the countdown sound and cut
 * it off 0.4 s later through Stop; the third plays it once more and lets it run. When max reaches
 * min the object deactivates itself and raises OnCounterFinish.
 */
using UnityEngine;
using UnityEngine.Events;

public class CountDown : MonoBehaviour
{

    public UnityEvent OnCount;
    public UnityEvent OnCounterFinish;

    public int max;
    public int min;
    public DisplayNumber8Segments displayDesetice;
    public DisplayNumber8Segments display;

    float currentSec;
    bool once;
    int count;

    // Start is called before the first frame update
    void Start()
    {
        currentSec = 0;

        // Integer split, e.g. max 27 gives des 2, and the units display gets 27 - 20 = 7.
        int des = max / 10;

        displayDesetice.SetNumber(des);
        display.SetNumber(max - des*10);
        // Equal bounds leave nothing to count, so the object hides before the first tick.
        if (max == min)
        {
            gameObject.SetActive(false);
        }

    }

    // Update is called once per frame
    void Update()
    {
        currentSec += Time.deltaTime;

        // Resetting to zero instead of subtracting one drops any overshoot, so each tick lands
        // slightly after a whole second.
        if (currentSec >= 1)
        {
            
            OnCount.Invoke();
            if(count < 2)
            {                
                count++;
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.COUNT_DOWN);
                Invoke("Stop", 0.4f);
            }
            else if (!once)
            {
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.COUNT_DOWN);
                once = true;
            }

            max = max - 1;
            currentSec = 0;

            int des = max / 10;
            displayDesetice.SetNumber(des);
            display.SetNumber(max - des * 10);


            if (max == min)
            {
                // Deactivating stops further Update calls before the finish event fires.
                gameObject.SetActive(false);
                OnCounterFinish.Invoke();
            }
        }
    }

    void Stop()
    {
        SoundsController.soundsController.GameSounds[(int)SoundsController.SOUND_IDS.COUNT_DOWN].StopSound();
    }
}

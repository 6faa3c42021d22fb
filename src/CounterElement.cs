/*
 * A tap target in an ordered sequence kept by CounterTrigger. A tap counts when any of this
 * element's order values equals the static counter; otherwise the sequence resets and the error
 * sound plays.
 */
using UnityEngine;

public class CounterElement : MonoBehaviour {

    public GameObject counter;
    public int[] order;

    public void Click()
    {
        // First match wins. For example, order {1, 3} with counter 3 calls TriggerCounter(3).
        for(int i = 0; i < order.Length; i++ )
        {
            if(order[i] == CounterTrigger.counter) 
            {
                    counter.GetComponent<CounterTrigger>().TriggerCounter(order[i]);
                    return;
            }
        }
        counter.GetComponent<CounterTrigger>().ResetCounter();
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ERROR);
    }

    /// <summary>
    /// Resets and plays the error sound with no order check.
    /// </summary>
    public void Error()
    {
        counter.GetComponent<CounterTrigger>().ResetCounter();
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ERROR);
    }

}

/*
 * Same ordered-tap check as CounterElement, but against the counter field of the referenced
 * CounterTriggerLVL1. A miss only calls ResetCounter, which handles the sound.
 */
using UnityEngine;

public class CounterElementLvl1 : MonoBehaviour {

    public GameObject counter;
    public int[] order;

    public void Click()
    {
        for(int i = 0; i < order.Length; i++ )
        {
            if(order[i] == counter.GetComponent<CounterTriggerLVL1>().counter) 
            {
                
                counter.GetComponent<CounterTriggerLVL1>().TriggerCounter(order[i]);
                return;
            }
        }
        counter.GetComponent<CounterTriggerLVL1>().ResetCounter();
    }
}

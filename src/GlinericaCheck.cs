/*
 * Relays calls to the TriggerEventTwo on TriggerObj. Check re-fires onOtherEnter only while
 * otherObj is recorded, Clear forgets that object, and PlayGlinericaCheck plays the PHASOMETER
 * sound.
 */
using UnityEngine;

public class GlinericaCheck : MonoBehaviour
{


    public GameObject TriggerObj;

    public void Check()
    {
        if (TriggerObj.GetComponent<TriggerEventTwo>().otherObj!= null)
        {
            TriggerObj.GetComponent<TriggerEventTwo>().onOtherEnter.Invoke();

        }
    }

    public void Clear()
    {
        TriggerObj.GetComponent<TriggerEventTwo>().otherObj = null;
    }

    public void PlayGlinericaCheck()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PHASOMETER);
    }


}

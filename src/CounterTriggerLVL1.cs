/*
 * Tracks progress through an ordered sequence for one asset. A matching index advances the counter
 * and fires events, while a wrong index resets it. A reset also freezes the asset's dragging for
 * 0.3 seconds, then reselects it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class CounterTriggerLVL1 : MonoBehaviour 
{

    public UnityEvent onWrong;
    public int maxCounter;
    public bool ordered;
    public UnityEvent onCounterEnd;
    public UnityEvent onCounterIncrise;
    public int counter;
    public GameObject asset;

    private bool corutineStarted;

    private void Start()
    {
        counter = 0;
    }

    public void TriggerCounter(int i)
    {
        // With maxCounter 3, the hit with i = 2 raises counter to 3 and fires onCounterEnd after
        // the increase event.
        if(ordered && counter == i)
        {
            onCounterIncrise.Invoke();
            counter ++;
            if(counter == maxCounter)
            {
                onCounterEnd.Invoke();
            }
        }
        else if(ordered == false)
        {
            // When unordered, any call resets the counter to 0 without firing events.
            counter = 0;
        }
        else if(counter != i)
        {
            ResetCounter();
        } 
    }

	public void ResetCounter()
    {
        // Guards against stacked resets during the 0.3-second freeze. Further calls in that window
        // do nothing, not even the error event.
        if(!corutineStarted)
        {
            corutineStarted = true;
            StartCoroutine(FreezeAsset());
            counter = 0;
            asset.GetComponent<AssetBarItemMuzickoLvl1>().item.GetComponent<AssetItemMouseControllerLvl1>().setDraging(false);
            asset.GetComponent<AssetBarItemMuzickoLvl1>().SetDragEnabled(false);
            onWrong.Invoke();

            if(!HintWithAssets.instance.playHint)
            {
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ERROR);
            }
        }
    }

    /// <summary>
    /// Undoes the freeze in reverse order: the asset is reselected, then dragging is re-enabled.
    /// </summary>
    IEnumerator FreezeAsset()
    {
        yield return new WaitForSeconds(0.3f);
        asset.GetComponent<AssetBarItemMuzickoLvl1>().Select();
        corutineStarted = false;
        asset.GetComponent<AssetBarItemMuzickoLvl1>().SetDragEnabled(true);
        asset.GetComponent<AssetBarItemMuzickoLvl1>().item.GetComponent<AssetItemMouseControllerLvl1>().setDraging(true);
    }

    /// <summary>
    /// index is the persistent listener's position in onCounterIncrise. RuntimeOnly enables it in
    /// play mode only.
    /// </summary>
    public void ActivateListenerOnIncrise(int index)
    {
        onCounterIncrise.SetPersistentListenerState(index,UnityEventCallState.RuntimeOnly);
    }

    public void DeactivateListenerOnIncrise(int index)
    {
        onCounterIncrise.SetPersistentListenerState(index,UnityEventCallState.Off);
    }
    
    
    
}

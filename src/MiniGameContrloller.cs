/*
 * Closes a minigame by firing onClose, then re-enables zoom after 0.7 seconds and resets the hint
 * delay; CloseAfter fires only onClose, after a delay. The other methods turn single persistent
 * onClose listeners on or off by index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class MiniGameContrloller : MonoBehaviour {

	public UnityEvent onClose;
	public void Close()
	{
		onClose.Invoke ();
		TouchController.instance.EnableZoomAfter (0.7f);
		HintWithAssets.instance.SetDelay (0);
	}

    public void CloseAfter(float sec)
    {
        StartCoroutine(CloseDelay(sec));
    }

    IEnumerator CloseDelay(float sec)
    {

        yield return new WaitForSeconds(sec);
        onClose.Invoke();
    }


	public void ActivateListenerOnClose(int index)
	{
		onClose.SetPersistentListenerState(index,UnityEventCallState.RuntimeOnly);
	}

	public void DeactivateListenerOnClose(int index)
	{
		onClose.SetPersistentListenerState(index,UnityEventCallState.Off);
	}


	int step;
	public void ActivateListenerOnCloseDelay(int index)
	{
		step = index;
		// The index is held in the shared field step, so a second call within 0.02 seconds
		// overwrites it before Delay runs.
		Invoke ("Delay", 0.02f);
	}

	void Delay()
	{
		onClose.SetPersistentListenerState(step,UnityEventCallState.RuntimeOnly);
	}

}

/*
 * Routes clicks according to the asset-bar selection. KantaGorivo or Zupcanik fires onFuel, and
 * Zupcanik also sets a flag, after which a click made without either item fires onMinigame.
 */
using UnityEngine;

public class GenHelper : MonoBehaviour
{
	public UnityEngine.Events.UnityEvent onFuel;
	public UnityEngine.Events.UnityEvent onMinigame;
	bool zupcanik = false;

	public void Click()
	{
        
		Debug.Log("Test");
		if(AssetBar.selected != null && AssetBar.selected.name.Equals("KantaGorivo"))
		{
			Debug.Log("Test2");
			onFuel.Invoke();
		}else if(AssetBar.selected != null && AssetBar.selected.name.Equals("Zupcanik"))
		{
			Debug.Log("Test3");
			onFuel.Invoke();
			zupcanik = true;
		}
		else
		{
			if(HintWithAssets.instance.playHint)
			{
				// At hint step 7, a click made without either item is ignored.
				if(HintWithAssets.currentStep == 7)
				{
                    
					Debug.Log("Do nothing");
					return;
				}
			}
			if(zupcanik)
			{
				onMinigame.Invoke();
			}
		}
	}

	public void SetZupcanik()
	{
		zupcanik = true;
	}

	public void OnDragZupcanik()
	{
		onMinigame.Invoke();
	}
}

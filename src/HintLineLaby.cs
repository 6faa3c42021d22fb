/*
 * Hides the LineRenderer after a delay, then marks hint step 1 done.
 */
using UnityEngine;

public class HintLineLaby : MonoBehaviour {

	public void LineRendererOff(float delay)
	{
		Invoke ("RenderOffDelay", delay);
	}
	void RenderOffDelay()
	{
		GetComponent<LineRenderer> ().enabled = false;
		HintWithAssets.instance.SetStepDone (1);
	}
}

/*
 * A rotation puzzle over the tiles in plocice. Each Rotate call turns a tile 60 degrees about z
 * and starts CheckFinish, which passes once every tile is within 5 degrees of 0, except the tile
 * with the special name, which must sit near 180. On success it sets the hose destination, raises
 * the counter, strips the colliders, lights the lamp child and zooms out. CheckHintFinished marks
 * tiles already in place as hint steps, and does so only once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlocaZice : MonoBehaviour {

	public BoxCollider ploca;
	public GameObject pointer, svetlo, click;
	public GameObject[] plocice;
	public GameObject smoke;
	public BackgroundController bc;
	public Counter cou;
	public GameObject crevoPos;
	public GameObject crevo;
	private bool once;

	public void Rotate(GameObject obj)
	{
		// eulerAngles.z reads back in the range 0-360, so nearness to 0 is taken with DeltaAngle.
		obj.transform.eulerAngles = new Vector3(obj.transform.eulerAngles.x, obj.transform.eulerAngles.y, obj.transform.eulerAngles.z + 60);

		if(obj.name.Equals("13.7.MI-zica-deo13 (1)"))
		{
			// The special tile passes strictly between 175 and 185. Steps of 60 degrees reach 180
			// after three clicks from 0.
			if(obj.transform.eulerAngles.z > 175 && obj.transform.eulerAngles.z < 185 && HintWithAssets.instance.playHint)
			{
				HintWithAssets.instance.SetNextStepDone();
			}
		}
		else
		if(Mathf.Abs(Mathf.DeltaAngle(0, obj.transform.eulerAngles.z)) < 5 && HintWithAssets.instance.playHint)
		{
			HintWithAssets.instance.SetNextStepDone();
		}
		
		SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PIECE_HOLD);
		StartCoroutine(CheckFinish());
	}

	public void CheckHintFinished()
	{
		// The delay is reset on every call, before the once check.
		HintWithAssets.instance.SetDelay(0);
		if(!once)
		{
			// The loop skips the first and last tiles. Tile i maps to hint step i + 2, so tile 1
			// maps to step 3.
			for(int i = 1; i < plocice.Length - 1; i++)
			{
				if(plocice[i].name.Equals("13.7.MI-zica-deo13 (1)"))
				{
					if(plocice[i].transform.eulerAngles.z > 175 && plocice[i].transform.eulerAngles.z < 185)
					{
						Debug.Log(i);
						HintWithAssets.instance.SetStepDone(i + 2);
						pointer.SetActive(false);
					}
				}
				else if(Mathf.Abs(Mathf.DeltaAngle(0, plocice[i].transform.eulerAngles.z)) < 5)
				{
					Debug.Log(i);
					HintWithAssets.instance.SetStepDone(i + 2);
					pointer.SetActive(false);
				}
		
			}
			// once is set even when no tile matched, so later calls only reset the delay.
			once = true;
		}
		
	}

	private IEnumerator CheckFinish()
	{
		// The check stops at the first tile out of place. Its only yield before the finish steps
		// is yield break, so a failed check ends within the same frame.
		for(int i = 0; i < plocice.Length; i++)
		{
			if(plocice[i].name.Equals("13.7.MI-zica-deo13 (1)"))
			{
				if(plocice[i].transform.eulerAngles.z < 175 || plocice[i].transform.eulerAngles.z > 185)
				{
					yield break;
				}
			}
			else if(Mathf.Abs(Mathf.DeltaAngle(0, plocice[i].transform.eulerAngles.z)) > 5)
			{
				yield break;
			}
		}
		crevoPos.SetActive(true);
		crevo.GetComponent<AssetItemMouseController>().ChangeDestination(crevoPos);
		cou.IncriseCounter();

		SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
		Debug.Log("Finish!");
		ploca.GetComponent<MiniGameContrloller>().DeactivateListenerOnClose(2);

		HintWithAssets.instance.SetStepsDone(1);
		smoke.SetActive(false);
		bc.opened = null;
		svetlo.transform.GetChild(0).gameObject.SetActive(true);
		pointer.SetActive(false);

		// Child colliders are destroyed before the wait, so the tiles no longer take clicks while
		// the zoom-out plays.
		foreach(BoxCollider b in GetComponentsInChildren<BoxCollider>())
		{
			Destroy(b);
		}

		// ploca is a BoxCollider, so only that component is destroyed; its MiniGameContrloller was
		// already reached above.
		Destroy(ploca);

		transform.GetChild(1).gameObject.SetActive(true);
		transform.parent.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();
		yield return new WaitForSeconds(1.7f);
		transform.parent.parent.GetComponent<SetAnimationBool>().setBoolFalse("Front");

		// Zoom is re-enabled only after the 1.7 s wait.
		TouchController.zoomEnabled = true;
	}
}

/*
 * Counts Melt calls and, on the second, hides toDestroy and cross-fades two child sprites after
 * 1.5 s. It also spawns burn smoke with a sound, either directly or through KantinaBurnSmoke when
 * no asset-bar item is held.
 */
using UnityEngine;

public class LedController : MonoBehaviour {

	public GameObject toDestroy, burnSmoke;

	private int counter;

	public void Melt()
	{
		counter++;
		// Only the second call acts; later calls just raise the counter.
		if(counter == 2)
		{
			toDestroy.SetActive(false);
			// Relies on child order: child 2 fades out and child 3 fades in, and both need a
			// FadeInSpriteBetter.
			transform.GetChild(2).GetComponent<FadeInSpriteBetter>().FadeOutDelay(1.5f);
			transform.GetChild(3).GetComponent<FadeInSpriteBetter>().FadeInDelay(1.5f);
		}
	}

	public void SpawnBurnSmoke()
	{
		// Smoke appears 0.4 units above this object, under the same parent.
		Instantiate(burnSmoke, new Vector3(transform.position.x, transform.position.y + 0.4f, transform.position.z), Quaternion.identity, transform.parent);
		SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.OPEKOTINA);
	}

	public void KantinaBurnSmoke(AssetBarClickDestination abcd)
	{
		if(AssetBar.selected == null)
		{
			Instantiate(burnSmoke, new Vector3(transform.position.x, transform.position.y + 0.4f, transform.position.z), Quaternion.identity, transform.parent);
			SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.OPEKOTINA);
		}
		else
			abcd.Click();
	}
}

/*
 * Counts hits on a crack object: the first hit shows stage child 1, and the second shows child 2,
 * breaks it, marks hint step 3 and removes the first asset.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pukotine_13_1 : MonoBehaviour 
{
	int udareno=1;
	public GameObject pointer;
	public GameObject ps;
	void Start()
	{
		udareno=1;
	}

	/// <summary>
	/// udareno starts at 1, so two calls reach 3. The collider stays off for about 1.52 s (0.92 s
	/// to Delay plus 0.6 s to DelayAnim), which ignores repeat hits during the effect.
	/// </summary>
	public void Udari()
	{
		Debug.Log(AssetBar.selected.name);
		if(GetComponent<BoxCollider>()!=null)
		{
			GetComponent<BoxCollider>().enabled=false;
		}
		udareno++;
		Debug.Log("Pukotine_13_1 udareno="+udareno);
		if(udareno==3)
		{
			Razbijeno();
		}
		Invoke("Delay",0.92f);
		Invoke("DelaySelected",0.02f);
	}

	void DelaySelected()
	{
		// If the hit left nothing selected and the crack is not yet broken, reselects the first
		// asset and shows its highlight at alpha 153.
		if(AssetBar.selected==null && udareno!=3)
		{
			AssetBar.selected=AssetBar.instance.assets[0].transform.GetChild(0).gameObject;
			AssetBar.instance.assets[0].transform.GetChild(1).gameObject.SetActive(true);
			AssetBar.instance.assets[0].transform.GetChild(1).gameObject.GetComponent<Image>().color=new Color32(255,255,255,153);
		}
	}

	void Delay()
	{
		ps.GetComponent<ParticleSystem>().Play();
		SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.CEKIC);
		for(int a=0; a<3; a++)
		{
			transform.GetChild(a).gameObject.SetActive(a==udareno-1);
		}
		Invoke("DelayAnim",0.6f);
	}
	void DelayAnim()
	{
		if(GetComponent<BoxCollider>()!=null)
		{
			GetComponent<BoxCollider>().enabled=true;
		}
	}

	void Razbijeno()
	{
		Debug.Log("Pukotine_13_1 Razbijeno");
		HintWithAssets.instance.SetStepDone(3);
		pointer.SetActive(false);
		Destroy(GetComponent<BoxCollider>());
		AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[0]);
		AssetBar.instance.assets[0].transform.GetChild(1).gameObject.GetComponent<Image>().color=new Color32(255,255,255,0);
	}
}

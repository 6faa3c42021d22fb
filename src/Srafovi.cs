/*
 * Each instance, when turned with the matching asset or through a drag contact, plays its
 * animation, fades out and marks its hint step. The static counter opens the box once six have
 * been turned. The static canTurn blocks another turn until the current fade ends in Update. Every
 * instance's Start resets both statics.
 */
using UnityEngine;
using UnityEngine.UI;

public class Srafovi : MonoBehaviour 
{
	public string AssetName;
	public int hintID;
	public GameObject zatvorenaKutija;
	public GameObject otvorenaKutija;
	public GameObject pointer;
	public static int counter;
	public ZoomAnimation zoom;
	public GameObject overlay;
	bool fadeOut=false;
	public static bool canTurn;
	public MiniGameContrloller mgc;
	public int assetID;
	void Start () 
	{
		counter=0;
		canTurn=true;
	}
	public void Rotate()
	{
		// Needs the selected asset to be named AssetName and no other turn in progress.
		if(AssetBar.selected!=null && AssetBar.selected.name==AssetName && canTurn)
		{
			canTurn=false;
			GetComponent<Animator>().Play("PodrumSraf");
			fadeOut=true;
			overlay.SetActive(false);
			zoom.enabled=false;
			SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ODSRAFLJIVANJE_SRAFOVA);
			Destroy(GetComponent<BoxCollider>());
			HintWithAssets.instance.SetStepDone(hintID);
			CheckFinish();

		}
	}

	/// <summary>
	/// Acts on the Srafovi behind otee.otherObj rather than this one, except for the overlay;
	/// otherObj is cleared so the same contact is not used twice.
	/// </summary>
	public void RotateOnDrag(OnTriggerEnterEvent otee)
	{
		if(otee.otherObj!=null && canTurn)
		{
			canTurn=false;
			otee.otherObj.GetComponent<Animator>().Play("PodrumSraf");
			otee.otherObj.GetComponent<Srafovi>().fadeOut=true;
			overlay.SetActive(false);
			otee.otherObj.GetComponent<Srafovi>().zoom.enabled=false;
			SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ODSRAFLJIVANJE_SRAFOVA);
			Destroy(otee.otherObj.GetComponent<BoxCollider>());
			HintWithAssets.instance.SetStepDone(otee.otherObj.GetComponent<Srafovi>().hintID);
			otee.otherObj=null;
			CheckFinish();

		}
	}

	void DelaySelect()
	{
		if(AssetBar.selected==null)
		{
			AssetBar.selected=AssetBar.instance.assets[assetID].transform.GetChild(0).gameObject;
			AssetBar.instance.assets[assetID].transform.GetChild(1).gameObject.SetActive(true);
			AssetBar.instance.assets[assetID].transform.GetChild(1).gameObject.GetComponent<Image>().color=new Color32(255,255,255,153);
		}
	}

	void CheckFinish()
	{
		pointer.SetActive(false);
		counter++;
		// At six, assets 1, 2 and 3 are removed and the box opens 1.3 s later; below six, the
		// asset is reselected 0.02 s later.
		if(counter>=6)
		{
            Debug.Log("Finish");
            mgc.DeactivateListenerOnClose(1);
            Destroy(mgc.GetComponent<BoxCollider>());
			AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[1]);
			AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[2]);
			AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[3]);
			Invoke("Finish",1.3f);
			
		}
		else
		{
			Invoke("DelaySelect",0.02f);
		}
	}

	void Finish()
	{
        // SetAnimationBool is looked up four parents above this object.
        transform.parent.parent.parent.parent.GetComponent<SetAnimationBool>().setBoolFalse("Front");
        zatvorenaKutija.SetActive(false);
		otvorenaKutija.SetActive(true);
	}

	void Update()
    {
        if (fadeOut)
        {
            Color c = GetComponent<SpriteRenderer>().color;
            // From full alpha, 0.03 per frame reaches zero on the 34th frame, when zoom and
            // turning are re-enabled.
            c.a-=0.03f;
            GetComponent<SpriteRenderer>().color = c;
            if (c.a <= 0)
            {
                fadeOut = false;
                zoom.enabled=true;
                GetComponent<SpriteRenderer>().enabled = false;
                canTurn=true;
            }  
        }
    }
}

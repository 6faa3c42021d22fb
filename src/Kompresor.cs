/*
 * Handles clicks on the compressor: when an asset is selected the click goes to
 * AssetBarClickDestination, otherwise it runs the compressor behaviour. SetCrevo and SetTocak set
 * flags and enlarge the collider, and SetFlekice sets a third flag. With all three set, the
 * inflated object stays on and the collider is removed; with only crevo and tocak the swap is
 * undone after 1.5 seconds and input returns 1.3 seconds after that.
 */
using UnityEngine;

public class Kompresor : MonoBehaviour {
    
    bool crevo;
    bool tocak;
    bool flekice;

    public GameObject napumpana;
    public GameObject ispumpana;

    public void Click()
    {
        if(AssetBar.selected != null)
        {
            GetComponent<AssetBarClickDestination>().Click();
        }
        else
        {
            KompresorClick();
        }
    }

    void PlayParticle()
    {
        // Child 0 plays whenever crevo is unset, whatever tocak is, and child 1 plays with crevo
        // only; each starts only while inactive, and none starts once both are set.
        if(!crevo && !tocak && !transform.GetChild(0).gameObject.activeSelf)
        {
            transform.GetChild(0).gameObject.SetActive(true);
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.KOMPRESOR);
        }
        else if(!crevo && tocak && !transform.GetChild(0).gameObject.activeSelf)
        {
            transform.GetChild(0).gameObject.SetActive(true);
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.KOMPRESOR);
        }
        else if(crevo && !tocak && !transform.GetChild(1).gameObject.activeSelf)
        {
            transform.GetChild(1).gameObject.SetActive(true);
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.KOMPRESOR);
        }
    }

    public void SetCrevo()
    {
        crevo = true;
        // Both setters give the collider the same larger size and offset.
        GetComponent<BoxCollider>().size = new Vector3(3.84219f, 1.841426f, 0.1780707f);
        GetComponent<BoxCollider>().center = new Vector3(1.386206f, 0f, 0f);
    }

    public void SetTocak()
    {
        tocak = true;
        GetComponent<BoxCollider>().size = new Vector3(3.84219f, 1.841426f, 0.1780707f);
        GetComponent<BoxCollider>().center = new Vector3(1.386206f, 0f, 0f);
    }

    public void SetFlekice()
    {
        flekice = true;
    }

    void KompresorClick()
    {
        PlayParticle();
        if(crevo && tocak && flekice)
        {
            HintWithAssets.instance.SetStepDone(7);
            napumpana.SetActive(true);
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PUMPANJE_GUME);
            ispumpana.GetComponent<FadeInSpriteBetter>().FadeOut();
            // Removing the collider ends any further interaction through it.
            Destroy(GetComponent<BoxCollider>());
        }else if(crevo && tocak)
        {
            // Input stays off for about 2.8 seconds in total, until ReturnInteractable runs.
            TouchController.interactable = false;
            napumpana.SetActive(true);
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PUMPANJE_GUME);
            ispumpana.GetComponent<FadeInSpriteBetter>().FadeOut();
            Invoke("ReturnGuma", 1.5f);
        }
    }

    void ReturnGuma()
    {
        ispumpana.SetActive(true);
        ispumpana.GetComponent<FadeInSpriteBetter>().FadeIn();
        napumpana.GetComponent<FadeInSpriteBetter>().FadeOut();
        transform.GetChild(2).gameObject.SetActive(true);
        transform.GetChild(3).gameObject.SetActive(true);
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.KOMPRESOR);
        Invoke("ReturnInteractable",1.3f);
    }

    void ReturnInteractable()
    {
         TouchController.interactable = true;
    }
}

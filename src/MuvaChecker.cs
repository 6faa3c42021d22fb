/*
 * Tracks catches of flies and bees. Check handles a swatter hit and ends the level once every
 * object in muve is inactive. PcelicaCheck and PcelicaCheckClick catch one bee at a time: they
 * freeze it, show its net child, mark its hint step, and hide it 0.35 seconds later in
 * SetActiveAfter, which fires OnFinished once all are gone. After each hit the swatter asset is
 * selected again, with a retry if nothing ends up selected.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MuvaChecker : MonoBehaviour
{
    public UnityEvent OnMuvaHit;
    public UnityEvent OnFinished;

    public GameObject[] muve;
    public Level lvl;
    public GameObject muhotepAsset;
    public GameObject muhotepMove;

    bool finish;

    /// <summary>
    /// The bee being caught. While this is set, further catches are ignored until SetActiveAfter
    /// clears it.
    /// </summary>
    GameObject current;

    public void Check()
    {
        SoundsController.soundsController.GameSounds[84].StopSound();
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.FLYSWATTER);

        OnMuvaHit.Invoke();
        muhotepAsset.GetComponent<AssetBarItem>().Select();

        if(AssetBar.selected == null)
        {
            // If the first Select leaves nothing selected, Select is called a second time.
            muhotepAsset.GetComponent<AssetBarItem>().Select();
        }

        // finish ends up true only when every entry is inactive; the first active entry sets it
        // false and stops the loop. With an empty array, finish keeps its earlier value.
        foreach (var muva in muve)
        {
            if (!muva.activeSelf)
            {
                finish = true;
            }
            else
            {
                finish = false;
                break;
            }
        }

        if (finish)
        {
            SoundsController.soundsController.GameSounds[85].StopSound();
            SoundsController.soundsController.GameSounds[86].StopSound();
            // Destroy is deferred to the end of the frame, so the SetActive call on muhotepMove
            // below still runs.
            Destroy(muhotepMove);
            // An alpha of 0 makes the asset's background colour fully transparent.
            muhotepAsset.GetComponent<AssetBarItem>().backgroundColor.GetComponent<Image>().color = new Color32(251, 255,0,0);
            AssetBar.selected = null;
            muhotepAsset.SetActive(false);
            muhotepAsset.transform.parent.gameObject.SetActive(false);
            muhotepMove.SetActive(false);
            if (lvl != null)
            {
                lvl.FinishLevel();
            }
        }
        else
        {
            // Checks again after 0.02 seconds that the swatter is still selected.
            Invoke("Deley", 0.02f);
        }
    }


    void Deley()
    {
        if (AssetBar.selected == null)
        {
            muhotepAsset.GetComponent<AssetBarItem>().Select();
        }
    }

    public void PcelicaCheck(OnTriggerEnterEvent otee)
    {
        if(current!=null)
        {
            return;
        }

        current = otee.otherObj;

        // Freezing the insect stops its random wandering and flipping during the 0.35 second catch
        // window.
        otee.otherObj.GetComponent<Muva>().stop = true;

        Invoke("SetActiveAfter", 0.35f);

        // Only an x scale of exactly 1 counts as facing right; any other value mirrors the net
        // child.
        if(otee.otherObj.transform.localScale.x==1)
        {
            current.transform.GetChild(0).gameObject.transform.localScale = new Vector3(1,1,1);
        }
        else
        {
            current.transform.GetChild(0).gameObject.transform.localScale = new Vector3(-1,1,1);
        }

        current.transform.GetChild(0).gameObject.SetActive(true);

        HintWithAssets.instance.SetStepDone(otee.otherObj.GetComponent<Muva>().hintOrder);

        Debug.Log("Pcelica HIT SOUND");
        SoundsController.soundsController.GameSounds[84].StopSound();
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.HVATANJE_OSE_MREZICOM);

        OnMuvaHit.Invoke();

        muhotepAsset.GetComponent<AssetBarItem>().Select();

        if (AssetBar.selected == null)
        {
            muhotepAsset.GetComponent<AssetBarItem>().Select();
        }

        Invoke("Delay", 0.02f);

        // Clearing otherObj stops the same trigger contact from starting another catch.
        otee.otherObj = null;
    }

    void Delay()
    {
        Debug.Log(AssetBar.selected);
        if (AssetBar.selected == null)
        {
            muhotepAsset.GetComponent<AssetBarItem>().Select();
        }
    }

    /// <summary>
    /// Click version of PcelicaCheck. It runs the same steps, takes the object directly and has no
    /// trigger to clear.
    /// </summary>
    public void PcelicaCheckClick(GameObject obj)
    {
        if (current != null)
        {
            return;
        }

        current = obj;

        current.GetComponent<Muva>().stop = true;

        Invoke("SetActiveAfter", 0.35f);

        if (current.transform.localScale.x == 1)
        {
            current.transform.GetChild(0).gameObject.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            current.transform.GetChild(0).gameObject.transform.localScale = new Vector3(-1, 1, 1);
        }

        obj.transform.GetChild(0).gameObject.SetActive(true);

        HintWithAssets.instance.SetStepDone(obj.GetComponent<Muva>().hintOrder);

        Debug.Log("Pcelica HIT SOUND");
        SoundsController.soundsController.GameSounds[84].StopSound();
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.HVATANJE_OSE_MREZICOM);

        OnMuvaHit.Invoke();

        muhotepAsset.GetComponent<AssetBarItem>().Select();

        if (AssetBar.selected == null)
        {
            muhotepAsset.GetComponent<AssetBarItem>().Select();
        }

        Debug.Log(AssetBar.selected);
        if (AssetBar.selected == null)
        {
            muhotepAsset.GetComponent<AssetBarItem>().Select();
        }
    }

    void SetActiveAfter()
    {
        // Clearing current allows the next catch.
        current.SetActive(false);
        current = null;

        foreach (var muva in muve)
        {
            if (!muva.activeSelf)
            {
                finish = true;
            }
            else
            {
                finish = false;
                break;
            }
        }

        if (finish)
        {
            Debug.Log("All gone!");

            OnFinished.Invoke();
        }
    }

    public void FixColliders()
    {
        foreach (var muva in muve)
        {
            // Gives every insect a 1 by 1 by 0.2 box collider.
            muva.GetComponent<BoxCollider>().size = new Vector3(1, 1, 0.2f);
        }

    }

    public void CheckIfMrezica(GameObject obj)
    {
        if (AssetBar.selected != null)
            Debug.Log(AssetBar.selected.name);
        // Only an asset with exactly this name counts as the net.
        if (AssetBar.selected != null && AssetBar.selected.name == "14.4.AB-Mrezica")
        {
            Debug.Log("Uso ovde");
            PcelicaCheckClick(obj);
        }
    }
}

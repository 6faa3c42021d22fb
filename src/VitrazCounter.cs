/*
 * Tracks a piece-placement puzzle. CheckFinish tests every VitrazHelper's goodPlace, and once all
 * hold it plays the achievement sound and starts Finish. Finish swaps slomljen for ceo, destroys
 * child colliders, waits 2 s, fires onFinish and closes the MiniGameContrloller on child 0. Awake
 * publishes the static instance; the remaining methods stop pulse animations, hide helper children
 * once, clear helpers and forward releases to stakloMove.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class VitrazCounter : MonoBehaviour
{
    public VitrazHelper[] helpers;
    public GameObject[] pieces;
    public UnityEvent onFinish;

    public static VitrazCounter instance;

    bool once = false;

    public GameObject slomljen;
    public GameObject ceo;
    public AssetItemMouseController stakloMove;

    private void Awake()
    {
        // With several instances, the last one to wake is the one stored.
        instance = this;
    }

    public void DeactivateAllAnimations()
    {
        foreach(GameObject go in pieces)
        {
            go.GetComponent<Animator>().SetBool("pulse", false);
        }
    }

    public void CheckFinish()
    {
        // The sprite refresh runs on every check, including unfinished ones.
        transform.GetChild(0).GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();
        foreach(VitrazHelper vh in helpers)
        {
            if(!vh.goodPlace)
            {
                Debug.Log("Still not finished");
                return;
            }
        }
        Debug.Log("Finished");
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
        HintWithAssets.instance.SetHintBtnInteractive(false);
        StartCoroutine(Finish());
    }

    IEnumerator Finish()
    {
        slomljen.SetActive(false);
        ceo.SetActive(true);
        // GetComponentsInChildren also returns this object's own colliders, but by default skips
        // inactive ones.
        foreach (Collider c in GetComponentsInChildren<Collider>())
            Destroy(c);
        transform.GetChild(0).GetComponent<MiniGameContrloller>().DeactivateListenerOnClose(2);
        transform.GetChild(0).GetComponent<MiniGameContrloller>().DeactivateListenerOnClose(3);
        yield return new WaitForSeconds(2f);
        onFinish.Invoke();
        transform.GetChild(0).GetComponent<MiniGameContrloller>().Close();
        HintWithAssets.instance.SetHintBtnInteractive(true);
    }

    public void DisableColliders()
    {
        Invoke("HideHelperChildren", 0.02f);
    }

    void HideHelperChildren()
    {
        // Only the first call hides every child of each helper; the latch is set even on that
        // first pass, so later calls do nothing.
        if(!once)
        {
            foreach(VitrazHelper vh in helpers)
            {
                Debug.Log(vh.gameObject.name);
                for(int i = 0; i < vh.gameObject.transform.childCount; i++)
                {
                    vh.gameObject.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
        once = true;
    }

    public void CheckAllForPiece()
    {
        foreach(VitrazHelper vh in helpers)
        {
            vh.Clear();
        }
    }

    public void CheckIfStakloSelected()
    {
        // Only a bar item named "14.5-Staklo" triggers the release; StakloRelease fires it with no
        // check.
        if(AssetBar.selected != null && AssetBar.selected.name.Equals("14.5-Staklo"))
        {
            stakloMove.onDestinationRelesed.Invoke();
        }
    }

    public void StakloRelease()
    {
        stakloMove.onDestinationRelesed.Invoke();
    }
}

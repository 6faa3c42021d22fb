/*
 * A tile in a pair-matching puzzle. Select compares the click with the shared
 * SelectionController.Instance.firstSelected. Clicking the selected tile deselects it, and
 * clicking with nothing selected selects this tile. Clicking the tile whose matchPairObject is
 * selected locks both tiles. Any other click is a mistake that resets the puzzle. Each branch
 * updates hint step IDstep, and highlighting either toggles onOffSprite or greys the
 * SpriteRenderer.
 */
using UnityEngine;
using UnityEngine.Events;


public class MatchPair : MonoBehaviour
{   
    public UnityEvent onMistake;
    public int IDstep;
    public GameObject matchPairObject;
    public GameObject onOffSprite;
    /// <summary>
    /// Captured in Start only when a SpriteRenderer exists; ToOldSprite restores it.
    /// </summary>
    private Color oldSprite;
    private GameObject objectForDelay;
    private void Start()
    {   
        if (GetComponent<SpriteRenderer>() != null)
        oldSprite = GetComponent<SpriteRenderer>().color;
    }

    public void Select()
    {   
        // Checking for the same tile before checking for no selection lets a second click on a
        // tile deselect it.
        if (SelectionController.Instance.firstSelected == this.gameObject)
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.SPIN_SOUND);
            ToOldSprite();
            HintWithAssets.instance.SetStepNotDone(IDstep);
            SelectionController.Instance.firstSelected = null;
            return;
        }

        if (SelectionController.Instance.firstSelected == null)
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.SPIN_SOUND);
            SelectionController.Instance.firstSelected = this.gameObject;
            ToNewSprite();
            HintWithAssets.instance.SetStepDone(IDstep);
            return;
        }

        // Only this tile's matchPairObject is compared; the selected tile's own matchPairObject is
        // not consulted.
        if (SelectionController.Instance.firstSelected == matchPairObject)
        {   
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.SPIN_SOUND);
            // Disabled colliders make matched tiles ignore clicks until
            // SelectionController.Mistake re-enables every tile tagged "pair".
            SelectionController.Instance.firstSelected.GetComponent<BoxCollider>().enabled = false;
            GetComponent<BoxCollider>().enabled = false;
            GetComponent<MatchPair>().ToNewSprite();
            if (HintWithAssets.instance.playHint)
            {
                // During a hint, FirstHintDelay disables the selected tile's collider again 0.02
                // seconds later.
                objectForDelay = SelectionController.Instance.firstSelected.gameObject;
                Invoke("FirstHintDelay", 0.02f);
            }
            SelectionController.Instance.UpdateController();
            HintWithAssets.instance.SetStepDone(IDstep);
            SelectionController.Instance.firstSelected = null;
            return;
        }


        
        // On a mismatch, the sound depends on the grandparent's name, so the tile needs two
        // ancestors.
        SelectionController.Instance.firstSelected = null;
        if (transform.parent.parent.gameObject.name.Equals("GunsAndAmmo"))
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ERROR);
        }
        else
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PLOCICE_GRESKA_RESTART);
        }
        onMistake.Invoke();
        SelectionController.Instance.Mistake();

    }

    void FirstHintDelay()
    {
        if (objectForDelay != null)
        objectForDelay.GetComponent<BoxCollider>().enabled = false;
    }

    public void ToNewSprite()
    {   
        if (onOffSprite != null)
        {
            onOffSprite.SetActive(true);
        }
        else
        GetComponent<SpriteRenderer>().color = new Color(0.617f, 0.617f, 0.617f);

    }

    public void ToOldSprite()
    {   
        if (onOffSprite != null)
        {
            onOffSprite.SetActive(false);
        }
        else
        GetComponent<SpriteRenderer>().color = oldSprite;

    }
}

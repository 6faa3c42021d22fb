/*
 * Handles a spoon feeding step. SetBool(true) arms the food, hides the first two children of asset
 * bar slot 2 and blocks touch; Activate restores both 2 seconds later. CanClick then uses the food
 * once while an asset is selected.
 */
using UnityEngine;
using UnityEngine.Events;

public class KasikaHrana : MonoBehaviour
{

    public UnityEvent onFood;

    bool food;

    public OnTriggerEnterEvent otee;
    public void SetBool(bool b)
    {
        food = b;

        if (food)
        {
            // The grass fall sound plays 0.4 seconds after arming.
            Invoke("delaySound",0.4f);
            AssetBar.instance.assets[2].transform.GetChild(0).gameObject.SetActive(false);
            AssetBar.instance.assets[2].transform.GetChild(1).gameObject.SetActive(false);
            TouchController.interactable = false;
            Invoke("Activate", 2);
        }
    }

    void delaySound()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.FALLING_INTO_THE_GRASS);
    }

    public void CanClick()
    {
        if (food && AssetBar.selected != null)
        {
            if(otee.otherObj!=null)
            {
                // Clearing otherObj drops whatever object the trigger was holding.
                otee.otherObj = null;
            }
            onFood.Invoke();
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PARROT);
            if (AssetBar.selected != null)
            {
                AssetBar.selected.GetComponent<AssetBarItem>().Deactivate();
            }
                

            // Clearing food makes each arming good for a single feeding.
            food = false;

        }
    }

    void Activate()
    {
        TouchController.interactable = true;
        AssetBar.instance.assets[2].transform.GetChild(0).gameObject.SetActive(true);
        AssetBar.instance.assets[2].transform.GetChild(1).gameObject.SetActive(true);
    }


}

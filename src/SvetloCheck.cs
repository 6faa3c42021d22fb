/*
 * Reacts to using two dragged items. Check plays a sound, and if any object in lampe is active it
 * re-selects PetrolejAsset after 0.035 s; if all are inactive it destroys PetrolejMove and invokes
 * its onDestinationRelesed. Sibica re-selects SibicaAsset on its first call and finishes the match
 * item on later calls.
 */
using UnityEngine;

public class SvetloCheck : MonoBehaviour
{
    bool finish = false;
    public GameObject SibicaAsset;
    public GameObject SibicaMove;
    public GameObject PetrolejMove;
    public GameObject PetrolejAsset;
    public GameObject[] lampe;

    public GameObject[] objsToTurnOn;
    public int count;

    void Start()
    {
        count = 0;
    }

    public void Check()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PETROLEUM_INTO_LANTERN);

        // finish ends true only when every lamp is inactive, because the first active lamp clears
        // it and stops the loop. With an empty lampe it keeps its value from the previous call.
        foreach (var l in lampe)
        {
            if (!l.activeSelf)
            {
                finish = true;
            }
            else
            {
                Invoke("SelectPetrolej", 0.035f);
                finish = false;
                break;
            }
        }
        if (finish)
        {
            // Destroy takes effect at the end of the frame, so the null check below still passes
            // and the event fires.
            Destroy(PetrolejMove);
            if (PetrolejMove != null)
            {
                PetrolejMove.GetComponent<AssetItemMouseController>().onDestinationRelesed.Invoke();
            }
        }

    }

    public void Sibica()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.MATCHES);

        // count starts at 0 in Start, so only the first call takes this branch.
        if (count == 0)
        {
            count++;
            Invoke("SelectSibica", 0.02f);
        }
        else
        {
            SibicaMove.GetComponent<AssetItemMouseController>().onDestinationRelesed.Invoke();
            Destroy(SibicaMove);
            SibicaAsset.SetActive(false);
        }
    }

    void SelectSibica()
    {
        Debug.Log("selected = " + AssetBar.selected, AssetBar.selected);
        if (AssetBar.selected != SibicaAsset)
            SibicaAsset.GetComponent<AssetBarItem>().Select();
    }

    void SelectPetrolej()
    {
        Debug.Log("selected = " + AssetBar.selected, AssetBar.selected);
        if (AssetBar.selected != PetrolejAsset)
            PetrolejAsset.GetComponent<AssetBarItem>().Select();
    }
}

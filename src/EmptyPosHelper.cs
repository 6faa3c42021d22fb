/*
 * Places pieces picked from the asset bar onto empty slots, and passes releases and clicks on to
 * the first active slot child. ClickEmptyPos matches the selected asset-bar item's name against
 * four piece objects, moves the matching piece onto the clicked piece's original position, gives
 * it that piece's original ID and counts the placement in allPieces. Once four placements are
 * counted, the vitraz object's click and close listeners are deactivated. The CheckFirstFree
 * methods scan child slots in order and act on the first active one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EmptyPosHelper : MonoBehaviour
{
    public GameObject deo4;
    public GameObject deo7;
    public GameObject deo10;
    public GameObject deo15;
    public PointerAnim pa;
    /// <summary>
    /// Rises by one for each name matched in ClickEmptyPos; at 4 or more the vitraz listeners are
    /// switched off.
    /// </summary>
    public int allPieces;
    public GameObject vitraz;

    public void ClickEmptyPos(FlowerVitrazPiece fvp)
    {
        // With nothing selected, the click does nothing; with a selection, the sound and the hint
        // step below run whether or not the name matches one of the four cases.
        if (AssetBar.selected != null)
        {
            switch (AssetBar.selected.name)
            {
                case "14.6.AB-vitraz-deo4":
                    AssetBar.selected.GetComponent<AssetBarItem>().item.GetComponent<AssetItemMouseController>().DeactivateOnDestinationReleased(5);
                    // The piece takes the clicked slot's original position and ID, so its
                    // currentPosID matches the slot it now occupies.
                    deo4.transform.position = fvp.originalPosition.position;
                    deo4.GetComponent<FlowerVitrazPiece>().currentPosID = fvp.originalID;
                    allPieces++;                   
                    break;
                case "14.6.AB-vitraz-deo7":
                    AssetBar.selected.GetComponent<AssetBarItem>().item.GetComponent<AssetItemMouseController>().DeactivateOnDestinationReleased(5);
                    deo7.transform.position = fvp.originalPosition.position;
                    deo7.GetComponent<FlowerVitrazPiece>().currentPosID = fvp.originalID;
                    allPieces++;
                    break;
                case "14.6.AB-vitraz-deo10":
                    AssetBar.selected.GetComponent<AssetBarItem>().item.GetComponent<AssetItemMouseController>().DeactivateOnDestinationReleased(5);
                    deo10.transform.position = fvp.originalPosition.position;
                    deo10.GetComponent<FlowerVitrazPiece>().currentPosID = fvp.originalID;
                    allPieces++;
                    break;
                case "14.6.AB-vitraz-deo15":
                    AssetBar.selected.GetComponent<AssetBarItem>().item.GetComponent<AssetItemMouseController>().DeactivateOnDestinationReleased(5);
                    deo15.transform.position = fvp.originalPosition.position;
                    deo15.GetComponent<FlowerVitrazPiece>().currentPosID = fvp.originalID;
                    allPieces++;
                    break;
            }

            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.COMBINE_ITEMS);

            if (HintWithAssets.instance.playHint)
                HintWithAssets.instance.SetNextStepDone();

            if (allPieces >= 4)
            {
                Debug.Log("All pieces in");
                vitraz.GetComponent<ObjectClickEvents>().DeactivateListenerOnClick(3);
                vitraz.GetComponent<MiniGameContrloller>().DeactivateListenerOnClose(3);
            }
                
        }
    }

    public void ReleaseOnEmptyPos(OnTriggerEnterEvenLvl1 otee)
    {
        // Only acts while the trigger helper holds an object; the release then becomes a click on
        // that object.
        if(otee.otherObj != null)
        {
            
            otee.otherObj.GetComponent<ObjectClickEvents>().onClick.Invoke();
        }
    }

    public void ReleaseOnEmptyPosTwo()
    {
        CheckFirstFree();
    }

    public void DisableObj(GameObject obj)
    {
        if (AssetBar.selected != null)
        {
            obj.SetActive(false);

        }
    }

    public void CheckFirstFree()
    {
        // Children are checked in hierarchy order, and only the first active one is clicked; with
        // none active, nothing happens.
        for(int i =0;i<transform.childCount;i++)
        {
            if(transform.GetChild(i).gameObject.activeSelf)
            {
                transform.GetChild(i).GetComponent<ObjectClickEvents>().onClick.Invoke();
                return;
            }
        }
    }

    public void CheckFirstFreeHint()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeSelf)
            {
                pa.SetDestinationTransform(transform.GetChild(i).transform);
                // The hinted slot's collider is enabled so that it can take the click the pointer
                // points to.
                transform.GetChild(i).GetComponent<BoxCollider>().enabled = true;
                return;
            }
        }
    }
}

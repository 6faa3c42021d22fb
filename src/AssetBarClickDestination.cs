/*
 * A scene target that accepts a selected bar item. Click compares AssetBar.selected against items;
 * on a match it fires onCorrectClick and tells that item it reached its destination, and on a
 * mismatch it deselects the item. ClickSelfTrigerEvents fires onCorrectClick plus this object's
 * OnTriggerEnterEvent, and does nothing on a mismatch.
 */
using UnityEngine;
using UnityEngine.Events;

public class AssetBarClickDestination : MonoBehaviour
{
    public GameObject[] items;
    public UnityEvent onCorrectClick;

    Vector3 boxColliderSize;



    private void Start()
    {



        if(GetComponent<BoxCollider>() != null)
        {
            // The size is cached so that BoxColliderToFront changes only the depth.
            boxColliderSize = GetComponent<BoxCollider>().size;
        }
    }

    public void Click()
    {
        for (int i = 0; i < items.Length; i++)
        {
            if (AssetBar.selected != null &&
            AssetBar.selected.GetComponent<AssetBarItem>().item == items[i])
            {
                onCorrectClick.Invoke();
                items[i].GetComponent<AssetItemMouseController>().ClicOnDestination();
                // Level 61 counts correct placements in TriggerEnterError and plays the error
                // sound on wrong ones.
                if(LevelController.currentLevelID == 61)
                {
                    TriggerEnterError.correctObjectIndex++;
                }
                return;
            }
        }
        if(AssetBar.selected != null)
        {
            if(LevelController.currentLevelID == 61)
            {
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ERROR);
            }
            AssetBar.selected.GetComponent<AssetBarItem>().Deactivate();
        }
    }
    public void ClickSelfTrigerEvents()
    {
        for (int i = 0; i < items.Length; i++)
        {
            if (AssetBar.selected != null &&
            AssetBar.selected.GetComponent<AssetBarItem>().item == items[i])
            {
                onCorrectClick.Invoke();
                GetComponent<OnTriggerEnterEvent>().onOtherEnter.Invoke();
                break;
            }
        }
    }
    public void BoxColliderToFront()
    {
        // Sets the depth to 0.3 and keeps width and height from Start; if there was no BoxCollider
        // at Start, x and y are zero.
        boxColliderSize.z = 0.3f;
        GetComponent<BoxCollider>().size = boxColliderSize;
    }
}

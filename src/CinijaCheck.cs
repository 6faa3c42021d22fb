/*
 * On click with the asset named CanFoodAsset selected, fires the destination-released event and
 * disables this collider, so this happens only once.
 */
using UnityEngine;

public class CinijaCheck : MonoBehaviour 
{
    public AssetItemMouseController aimc;

    public void Click()
    {
        if (AssetBar.selected != null)
        {
            if(AssetBar.selected.name == "CanFoodAsset")
            {
                aimc.onDestinationRelesed.Invoke();
                GetComponent<BoxCollider>().enabled = false;
            }
        }
    }
	
}

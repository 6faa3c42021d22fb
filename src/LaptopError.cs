/*
 * Handles a laptop click: if the asset named CD is selected, the click is passed to this object's
 * AssetBarClickDestination; otherwise an error sound plays.
 */
using UnityEngine;

public class LaptopError : MonoBehaviour
{
    public void LaptopClick()
    {
        if(AssetBar.selected!=null && AssetBar.selected.name.Equals("CD"))
        {
            GetComponent<AssetBarClickDestination>().Click();
        }
        else
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ERROR);
        }
    }
}

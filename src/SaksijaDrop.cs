/*
 * ClickCut runs Cut only when the asset bar selection is named "14.2.AB-Makaze". Cut plays the
 * Drop animation, removes the BoxCollider, fires onCut and clears the selection.
 */
using UnityEngine;
using UnityEngine.Events;
public class SaksijaDrop : MonoBehaviour {
    public Animator saksijaDrop;
    public GameObject objToRotate;
    public GameObject rotateRef;
    public UnityEvent onCut;
	public void Cut()
	{
		saksijaDrop.Play("Drop");
        // Without the collider, physics raycasts and clicks no longer hit this object.
        Destroy(GetComponent<BoxCollider>());
        onCut.Invoke();

        // disable assetbara selection

        if (AssetBar.selected != null)
        {
            AssetBar.selected=null;
        }
	}


    public void PlaySound()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.BOTTLE_BREAK);
    }

    public void SetRotation()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.WIRE_CUT);
        // Copies rotateRef's world rotation onto objToRotate.
        objToRotate.transform.rotation = rotateRef.transform.rotation;
    }

    public void ClickCut()
	{
        
        if (AssetBar.selected!=null && AssetBar.selected.name == "14.2.AB-Makaze")
        {
            Cut();
        }
                
	}
}

/*
 * Runs the vertical asset bar: every slot is a child of this object, and the static bool array
 * records which sibling index holds an asset. Start resets the shared static selection and the
 * drag counter, sizes the slot array from the child count, and sets padding and spacing from the
 * screen aspect ratio. AcitvateAsset puts an asset in the first free slot and starts the fly-in on
 * its scene object. MergeAssets frees one slot and reuses the other for the merged asset, and
 * RemoveFromAssets frees and hides a slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class AssetBarMuzickoLvl1 : MonoBehaviour {

	VerticalLayoutGroup vlg;
	public GameObject[] assets;
	public GameObject[] assetsOnScene;
	public static GameObject selected;

	/// <summary>
	/// Indexed by a slot's sibling index under this transform; true means the slot is occupied. It
	/// is static so the static MergeAssets can update it.
	/// </summary>
	private static bool[] takenAssetSpace;
	/// <summary>
	/// Index of the last child, where displaced slots are parked. For example, 5 children give
	/// lastSibling 4 and a 5-entry slot array.
	/// </summary>
	private static int lastSibling;

	private void Start()
	{
		selected = null;
		vlg = GetComponent<VerticalLayoutGroup>();
		AssetItemMouseControllerLvl1.counter = 0;
		transform.parent.GetComponent<Canvas>().worldCamera = Camera.main;
		lastSibling = transform.childCount -1;
		takenAssetSpace = new bool[transform.childCount];
		CalculateAssetBar();
	}

	private void CalculateAssetBar()
	 {
		// Each known aspect ratio gets its own padding and spacing, and any other value falls
		// through to the final else.
		if (SetCameraFieldOfView.myAspectRatio == SetCameraFieldOfView.AspecRatio._10_15)
		{
			vlg.padding.top = -23;
			vlg.padding.bottom = -23;
			vlg.spacing = 92;
 
		} 
		else if (SetCameraFieldOfView.myAspectRatio == SetCameraFieldOfView.AspecRatio._10_16)
		{
			vlg.padding.top = -21;
			vlg.padding.bottom = -17;
			vlg.spacing = 71;
		}
		else if (SetCameraFieldOfView.myAspectRatio == SetCameraFieldOfView.AspecRatio._9_15)
		{
			vlg.padding.top = -11;
			vlg.padding.bottom = -11;
			vlg.spacing = 68;
		}
		else if (SetCameraFieldOfView.myAspectRatio == SetCameraFieldOfView.AspecRatio._9_16)
		{
			vlg.padding.top = 3;
			vlg.padding.bottom = 3;
			vlg.spacing = 70;
		}
		else if (SetCameraFieldOfView.myAspectRatio == SetCameraFieldOfView.AspecRatio._1_2)
		{
			vlg.padding.top = 29;
			vlg.padding.bottom = 29;
			vlg.spacing = 29;
		} 
		else if (SetCameraFieldOfView.myAspectRatio == SetCameraFieldOfView.AspecRatio._1_19)
		{
			vlg.padding.top = 15;
			vlg.padding.bottom = 15;
			vlg.spacing = 29;
		}
		else if (SetCameraFieldOfView.myAspectRatio == SetCameraFieldOfView.AspecRatio._3_4)
		{
			vlg.padding.top = -37;
			vlg.padding.bottom = -37;
			vlg.spacing = 104;
		}
		else
		{
			vlg.padding.top = -6;
			vlg.padding.bottom = 5;
			vlg.spacing = 70;
		}
	 }

	public static void MergeAssets(GameObject asset1,GameObject asset2,GameObject newAsset)
	{
		// Only asset2's slot is freed. Asset1's slot index is reused for newAsset below, so it
		// stays taken.
		takenAssetSpace[asset2.transform.parent.GetSiblingIndex()] = false;
		// The index is read before asset1's slot is moved to the end, so newAsset lands where
		// asset1 was.
		int order = asset1.transform.parent.GetSiblingIndex();
		asset1.transform.parent.SetSiblingIndex(lastSibling);
		asset2.GetComponent<AssetBarItemMuzickoLvl1>().TurnOffBackgroundColor();
        asset1.GetComponent<AssetBarItemMuzickoLvl1>().TurnOffBackgroundColor();
		asset1.transform.parent.gameObject.SetActive(false);
		// Hides every child under asset2's slot, not just asset2 itself.
		for(int i = 0 ; i < asset2.transform.parent.childCount; i++)
		{
			asset2.transform.parent.GetChild(i).gameObject.SetActive(false);
		}
		newAsset.transform.SetSiblingIndex(order);
		newAsset.SetActive(true);
		selected = null;
	}

	public void AcitvateAsset(int indexInArray)
	{
		if(selected != null)
		{
			selected.GetComponent<AssetBarItemMuzickoLvl1>().Deactivate();
		}
		else{
			// First fit: with slots [true, false, true] the asset goes to index 1. When every slot
			// is taken, nothing happens and no animation starts.
			for(int i = 0 ; i < takenAssetSpace.Length; i++)
			{
				if(takenAssetSpace[i] == false)
				{
					// Whatever child sits at index i is moved to the end so the asset can take
					// index i.
					transform.GetChild(i).SetSiblingIndex(lastSibling);
					assets[indexInArray].transform.SetSiblingIndex(i);
					takenAssetSpace[i]=true;
					assetsOnScene[indexInArray].GetComponent<AssetToAssetBarMuzickoLvl1>().AddToAssetAnimStart();
					break;
				}
			}
		}
	}

	public void RemoveFromAssets(GameObject assetForRemove)
	{
		// The argument must be the slot object itself, because its sibling index is the array key.
		takenAssetSpace[assetForRemove.transform.GetSiblingIndex()] = false;
		assetForRemove.GetComponent<Image>().enabled = false;
		assetForRemove.transform.GetChild(0).GetComponent<AssetBarItemMuzickoLvl1>().Deactivate();
		assetForRemove.transform.GetChild(0).gameObject.SetActive(false);
	}

}

/*
 * Manages a vertical inventory bar whose children are slots. The static takenAssetSpace array
 * marks, by sibling index, which slots hold an item, and lastSibling is the last child index,
 * where displaced slots are sent. Adding an item takes the first free index: the child at that
 * index is moved to the end, the item's slot object is moved into the index, and the on-scene
 * object's add animation plays. Merges and removals clear the flag and hide the slot contents. The
 * static selected field holds the chosen bar item and is shared with click destinations. Start
 * sets layout padding and spacing from the screen aspect ratio.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AssetBar : MonoBehaviour
{
    public GameObject[] assets;
    public GameObject[] assetsOnScene;
    /// <summary>
    /// Static so that click targets in the scene can compare against the chosen item; null means
    /// nothing is selected.
    /// </summary>
    public static GameObject selected;

    /// <summary>
    /// Indexed by sibling position and sized to the child count in Start, so Start must run before
    /// any add, merge or removal.
    /// </summary>
    static bool[] takenAssetSpace;
    static int lastSibling;

    VerticalLayoutGroup vlg;

    public static AssetBar instance;

    void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        vlg = GetComponent<VerticalLayoutGroup>();
        // Resets a shared static counter of AssetItemMouseController each time a bar starts.
        AssetItemMouseController.counter = 0;
        transform.parent.GetComponent<Canvas>().worldCamera = Camera.main;

        // Moving a slot to this index places it after every other child, so the displaced free
        // slot leaves the front of the bar.
        lastSibling = transform.childCount - 1;
        takenAssetSpace = new bool[transform.childCount];

       CalculateAssetBar();
    }
    /// <summary>
    /// Reads SetCameraFieldOfView.myAspectRatio, so that value must already be set when Start runs.
    /// </summary>
    void CalculateAssetBar()
    {
        switch (SetCameraFieldOfView.myAspectRatio)
        {
            case SetCameraFieldOfView.AspecRatio._10_15:
                {
                    vlg.padding.top = -23;
                    vlg.padding.bottom = -23;
                    vlg.spacing = 92;
                }
                break;

            case SetCameraFieldOfView.AspecRatio._10_16:
                {
                    vlg.padding.top = -21;
                    vlg.padding.bottom = -17;
                    vlg.spacing = 71;
                }
                break;

            case SetCameraFieldOfView.AspecRatio._9_15:
                {
                    vlg.padding.top = -11;
                    vlg.padding.bottom = -11;
                    vlg.spacing = 68;
                }
                break;

            case SetCameraFieldOfView.AspecRatio._9_16:
                {
                    vlg.padding.top = 3;
                    vlg.padding.bottom = 3;
                    vlg.spacing = 70;
                }
                break;

            case SetCameraFieldOfView.AspecRatio._1_2:
                {
                    vlg.padding.top = 29;
                    vlg.padding.bottom = 29;
                    vlg.spacing = 29;
                }
                break;
            case SetCameraFieldOfView.AspecRatio._1_19:
                {
                    vlg.padding.top = 15;
                    vlg.padding.bottom = 15;
                    vlg.spacing = 29;
                }
                break;
            case SetCameraFieldOfView.AspecRatio._3_4:
                {
                    vlg.padding.top = -37;
                    vlg.padding.bottom = -37;
                    vlg.spacing = 104;
                }
                break;
            // Any ratio without its own case, 9:18 included, uses these values.
            default:
                {//9:18 i sve ostalo
                    vlg.padding.top = -6;
                    vlg.padding.bottom = 5;
                    vlg.spacing = 70;
                }
                break;
        }
        
    }
    /// <summary>
    /// Spajanje iste dve komponente u jednu
    /// </summary>
    /// <param name="asset1"></param>
    /// <param name="asset2"></param>
    /// <param name="newAsset"></param>
    public static void MergeAssets(GameObject asset1, 
                                   GameObject asset2, 
                                   GameObject newAsset)
    {
        // Frees asset2's flag, then reads asset1's index before moving asset1's slot to the end,
        // so newAsset takes asset1's old position. Example: with asset1 in slot 1 and asset2 in
        // slot 3, flag 3 is cleared, asset1's slot moves to the end, and newAsset is placed at
        // index 1, whose flag stays true.
        takenAssetSpace[asset2.transform.parent.GetSiblingIndex()] = false;

        int transormSibliInd = asset1.transform.parent.GetSiblingIndex();

        asset1.transform.parent.SetSiblingIndex(lastSibling);
        asset2.GetComponent<AssetBarItem>().TurnOffBackgroundColor();
        asset1.GetComponent<AssetBarItem>().TurnOffBackgroundColor();
        asset1.transform.parent.gameObject.SetActive(false);

        // Hides every child of asset2's slot, asset2 included; the slot object itself stays in
        // place.
        for (int i = 0; i < asset2.transform.parent.childCount; i++)
        {
            asset2.transform.parent.GetChild(i).gameObject.SetActive(false);
        }

        newAsset.transform.SetSiblingIndex(transormSibliInd);
        newAsset.SetActive(true);
        selected = null;

    }

    /// <summary>
    /// Spajanje bez promene, da se spoje dva obj. ali da se prvi ne zameni
    /// </summary>
    /// <param name="asset1"></param>
    /// <param name="asset2"></param>
    public static void MergeWithoutChange(GameObject asset1, GameObject asset2)
    {
        // asset1 keeps its place and only loses its highlight. asset2's flag is cleared, its
        // slot's background Image is disabled and its contents are hidden.
        asset2.GetComponent<AssetBarItem>().TurnOffBackgroundColor();
        asset1.GetComponent<AssetBarItem>().TurnOffBackgroundColor();
        takenAssetSpace[asset2.transform.parent.GetSiblingIndex()] = false;

        asset2.transform.parent.gameObject.GetComponent<Image>().enabled = false;
        asset2.GetComponent<AssetBarItem>().Deactivate();
        asset2.gameObject.SetActive(false);

        for (int i = 0; i < asset2.transform.parent.childCount; i++)
        {
            asset2.transform.parent.GetChild(i).gameObject.SetActive(false);
        }

        selected = null;
    }

    /// <summary>
    /// Dodavanje novog asseta, insertuje se asset u prvo slobodno mesto
    /// u asset baru
    /// </summary>
    /// <param name="indexInArray"></param>
    public void AcitvateAsset(int indexInArray)
    {
        Debug.Log(indexInArray);
        
        // When something is already selected, the call only deselects it and adds nothing; the
        // caller has to try again.
        if (selected != null)
        {
            Debug.Log("AcitvateAsset");
            selected.GetComponent<AssetBarItem>().Deactivate();
            return;
        }
        // If every slot is taken, the loop ends with nothing added and no animation played.
        for (int i = 0; i < takenAssetSpace.Length; i++)
        {
            if (!takenAssetSpace[i])
            {
                transform.GetChild(i).SetSiblingIndex(lastSibling);

                assets[indexInArray].transform.SetSiblingIndex(i);

                takenAssetSpace[i] = true;

                assetsOnScene[indexInArray].GetComponent<AssetToAssetbar>().AddToAssetAnimStart();
                Debug.Log("AcitvateAsset2");
                return;
            }
        }
    }
    /// <summary>
    /// Uses the same placement as AcitvateAsset but ignores the current selection.
    /// </summary>
    public void ActivateFromAssetbar(int indexInArray)
    {
        for (int i = 0; i < takenAssetSpace.Length; i++)
        {
            if (!takenAssetSpace[i])
            {
                transform.GetChild(i).SetSiblingIndex(lastSibling);

                assets[indexInArray].transform.SetSiblingIndex(i);

                takenAssetSpace[i] = true;

                assetsOnScene[indexInArray].GetComponent<AssetToAssetbar>().AddToAssetAnimStart();
                return;
            }
        }
    }
    /// <summary>
    /// Puts the item at index 0 without changing takenAssetSpace.
    /// </summary>
    public void AcitvateAssetAsFirstSibling(int indexInArray)
    {
        if (selected != null)
        {
            selected.GetComponent<AssetBarItem>().Deactivate();
            return;
        }

        Debug.Log("Uso u takenAssetSpace");
        assets[indexInArray].transform.SetSiblingIndex(0);
        assetsOnScene[indexInArray].GetComponent<AssetToAssetbar>().AddToAssetAnimStart();

    }
    public void RemoveFromAssets(GameObject assetForRemove)
    {
        // Takes the slot object rather than the item: the slot's sibling index selects the flag,
        // and its child 0 is the bar item.
        takenAssetSpace[assetForRemove.transform.GetSiblingIndex()] = false;

        assetForRemove.GetComponent<Image>().enabled = false;

        assetForRemove.transform.GetChild(0).GetComponent<AssetBarItem>().Deactivate();
        assetForRemove.transform.GetChild(0).gameObject.SetActive(false);
    }

    /// <summary>
    /// Aktiviranje asseta sa delayom
    /// </summary>
    /// <param name="indexInArray"></param>
    public void AcitvateAssetDelay(int indexInArray)
    {
        // Reserves the slot and disables clicks on every item now; 1 s later the add animation
        // plays for this item and clicks are re-enabled.
        for (int i = 0; i < takenAssetSpace.Length; i++)
        {
            if (!takenAssetSpace[i])
            {
                transform.GetChild(i).SetSiblingIndex(lastSibling);
                assets[indexInArray].transform.SetSiblingIndex(i);
                takenAssetSpace[i] = true;
                for(int j = 0; j < assets.Length; j++)
                {
                    Debug.Log(assets[j].name);
                    assets[j].transform.GetChild(0).GetComponent<UIObjectClickEvents>().DisableAll();
               }
                StartCoroutine(AddAfterDelay(indexInArray));
                return;
            }
        }
    }
    /// <summary>
    /// Reserves no slot. It only checks that a free one exists, then plays the animation and
    /// re-enables clicks on every item.
    /// </summary>
    public void AcitvateAssetWithDelay(int indexInThis)
    {
        if(selected != null)
        {
            selected.GetComponent<AssetBarItem>().Deactivate();
            return;
        }

      
        for (int i = 0; i < takenAssetSpace.Length; i++)
        {
            if (!takenAssetSpace[i])
            {
                assetsOnScene[indexInThis].GetComponent<AssetToAssetbar>().AddToAssetAnimStart();
                for (int j = 0; j < assets.Length; j++)
                {
                    assets[j].transform.GetChild(0).GetComponent<UIObjectClickEvents>().EnableAll();
                }
                return;
            }
        }
    }
    public void ClearSelected()
    {
        selected = null;
    }
    /// <summary>
    /// Clears the selection and hides each item's highlight by setting the alpha of child 1's Image
    /// to 0; items with a single child are skipped.
    /// </summary>
    public void DeseltAll()
    {
        selected = null;
        for (int i = 0; i < assets.Length; i++)
        {
            if (assets[i].transform.childCount > 1 && assets[i].transform.GetChild(1).gameObject != null)
            {
                Color col = assets[i].transform.GetChild(1).gameObject.GetComponent<Image>().color;
                col.a = 0;
                assets[i].transform.GetChild(1).gameObject.GetComponent<Image>().color = col;
            }
        }
    }
    private IEnumerator AddAfterDelay(int indexInArray)
    {
        yield return new WaitForSeconds(1);
        assetsOnScene[indexInArray].GetComponent<AssetToAssetbar>().AddToAssetAnimStart();
        for (int j = 0; j < assets.Length; j++)
        {
            assets[j].transform.GetChild(0).GetComponent<UIObjectClickEvents>().EnableAll();
        }
    }
    /// <summary>
    /// Moves obj to index 0 among its siblings without adjusting takenAssetSpace.
    /// </summary>
    public void SetAsFirstSibling(GameObject obj)
    {
        obj.transform.SetAsFirstSibling();
    }
   
}

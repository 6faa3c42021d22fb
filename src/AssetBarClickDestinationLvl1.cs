/*
 * Acts as a click target for the asset bar. When the selected bar entry carries one of the listed
 * items, it fires onCorrectClick and lets that item handle the destination click. Otherwise it
 * deactivates the selected entry.
 */
using UnityEngine;
using UnityEngine.Events;

public class AssetBarClickDestinationLvl1 : MonoBehaviour {
    public GameObject[] items;
    public UnityEvent onCorrectClick;
    private Vector3 boxColliderSize;

	// Use this for initialization
	void Start () {
        boxColliderSize = this.GetComponent<BoxCollider>().size;
    }

    public void Click() {
		for (int i = 0; i < items.Length; i++) {
            if (AssetBarMuzickoLvl1.selected != null && AssetBarMuzickoLvl1.selected.GetComponent<AssetBarItemMuzickoLvl1>().item == items[i]) {
                onCorrectClick.Invoke();
                items[i].GetComponent<AssetItemMouseControllerLvl1>().ClicOnDestination();
                return;
            }
        }
        if (AssetBarMuzickoLvl1.selected != null) AssetBarMuzickoLvl1.selected.GetComponent<AssetBarItemMuzickoLvl1>().Deactivate();
    }

    /// <summary>
    /// Matches the selection the same way as Click. On a match it also invokes onOtherEnter on this
    /// object's OnTriggerEnterEvenLvl1 instead of notifying the item. On a mismatch the selection
    /// is left as is.
    /// </summary>
    public void ClickSelfTrigerEvents() {
        for (int i = 0; i < items.Length; i++) {
            if (AssetBarMuzickoLvl1.selected != null && AssetBarMuzickoLvl1.selected.GetComponent<AssetBarItemMuzickoLvl1>().item == items[i]) {
                onCorrectClick.Invoke();
                this.GetComponent<OnTriggerEnterEvenLvl1>().onOtherEnter.Invoke();
                break;
            }
        }
    }
}

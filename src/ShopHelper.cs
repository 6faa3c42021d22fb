/*
 * Switches between two shop panels, Shop and levelUIShop, and between coin and hint content.
 * CheckShop records which panel was showing (normal is true only if Shop was active) and then
 * hides both. CheckOpenShop later reopens the panel CheckShop remembered, so CheckShop must run
 * first. OpenHint and OpenCoins swap which item groups are visible and activate this object.
 * OpenHint also sets hintAd, which makes the next CheckOpenShop rearrange fixed children of the
 * reopened panel once and then clear the flag.
 */
using UnityEngine;

public class ShopHelper : MonoBehaviour {
	public GameObject Shop;
	public GameObject levelUIShop;

	/// <summary>
	/// normal starts false, so a CheckOpenShop with no earlier CheckShop opens levelUIShop; hintAd
	/// stays set until one CheckOpenShop consumes it.
	/// </summary>
	bool normal, hintAd;

	public GameObject[] coinObjs;
	public GameObject[] hintObjs;

	public void CheckShop(){
		if (Shop.activeInHierarchy) {
			normal = true;
			Shop.SetActive (false);
			levelUIShop.SetActive (false);
		} else {
			normal = false;
			Shop.SetActive (false);
			levelUIShop.SetActive (false);
		}
	}

	public void CheckOpenShop(){
		if (normal) {
			Shop.SetActive (true);
			levelUIShop.SetActive (false);
			// Uses children 0–2 and 9–14 by index, so the panel needs at least fifteen children or
			// GetChild fails.
			if (hintAd) {
                Shop.transform.GetChild(0).gameObject.SetActive(true);
                Shop.transform.GetChild(1).gameObject.SetActive(true);
                Shop.transform.GetChild(2).gameObject.SetActive(false);

                Shop.transform.GetChild(9).gameObject.SetActive(false);
                Shop.transform.GetChild(10).gameObject.SetActive(false);
                Shop.transform.GetChild(11).gameObject.SetActive(true);

                Shop.transform.GetChild(12).gameObject.SetActive(false);
                Shop.transform.GetChild(13).gameObject.SetActive(false);
                Shop.transform.GetChild(14).gameObject.SetActive(true);

                hintAd = false;
			}
		} else {
			levelUIShop.SetActive (true);
			Shop.SetActive (false);
			// Same layout change as the Shop branch, applied to levelUIShop's children at the same
			// indices.
			if (hintAd) {
                levelUIShop.transform.GetChild(0).gameObject.SetActive(true);
                levelUIShop.transform.GetChild(1).gameObject.SetActive(true);
                levelUIShop.transform.GetChild(2).gameObject.SetActive(false);

                levelUIShop.transform.GetChild(9).gameObject.SetActive(false);
                levelUIShop.transform.GetChild(10).gameObject.SetActive(false);
                levelUIShop.transform.GetChild(11).gameObject.SetActive(true);

                levelUIShop.transform.GetChild(12).gameObject.SetActive(false);
                levelUIShop.transform.GetChild(13).gameObject.SetActive(false);
                levelUIShop.transform.GetChild(14).gameObject.SetActive(true);

				hintAd = false;
			}
		}
	}

	public void OpenHint(){
		for (int i = 0; i < coinObjs.Length; i++) {
			coinObjs [i].SetActive (false);
		}
		for (int i = 0; i < hintObjs.Length; i++) {
			hintObjs [i].SetActive (true);
		}
        gameObject.SetActive (true);

		hintAd = true;
	}

	public void OpenCoins(){
		for (int i = 0; i < coinObjs.Length; i++) {
			coinObjs [i].SetActive (true);
		}
		for (int i = 0; i < hintObjs.Length; i++) {
			hintObjs [i].SetActive (false);
		}
        gameObject.SetActive (true);
	}
}

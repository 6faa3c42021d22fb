/*
 * Switches the shop to its coins tab on request. UpaliZaCoins only raises a flag. The next Update
 * that runs turns tab_1 off and tabs 2 and 3 on, shows the first main tab and the coins panel, and
 * hides hints and skips.
 */
using UnityEngine;

public class ShopLevelHelper : MonoBehaviour
{
    public static ShopLevelHelper instance;
    public GameObject tab_1, tab_2, tab_3, 
        glavni_tab_1, glavni_tab_2, glavni_tab_3, 
        coins, hints, skips;
    bool upaliZaCoins;

    public ShopLevelHelper()
    {
        instance = this;
    }

    private void Update()
    {
        if (upaliZaCoins)
        {
            upaliZaCoins = false;
            PalimZaCoins();
        }
    }

    public void UpaliZaCoins()
    {
        upaliZaCoins = true;
    }

    void PalimZaCoins()
    {
        tab_1.SetActive(false);
        tab_2.SetActive(true);
        tab_3.SetActive(true);

        glavni_tab_1.SetActive(true);
        glavni_tab_2.SetActive(false);
        glavni_tab_3.SetActive(false);

        coins.SetActive(true);
        hints.SetActive(false);
        skips.SetActive(false);
    }
}

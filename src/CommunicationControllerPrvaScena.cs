using UnityEngine;

public class CommunicationControllerPrvaScena : MonoBehaviour
{

    public static string specialOffer = "3000_3.99";

    /// <summary>
    /// Metoda koja radi sa dodavanjem coina nakon uspešne InApp kupovine.
    /// </summary>
    /// <param name="in_app_id"> - id in app-a koji je aktiviran</param>
    public void ConsumableInAppBought(string in_app_id)
    {
        Debug.Log("InApp uspesna kupovina coins u prvoj sceni id=" + in_app_id);
        long val = PlayerPrefsX.GetLong("coins");
        string curr_s = val.ToString();
        switch (in_app_id)
        {
            case "paket1":
            case "paket1_old":
            case "paket_special":
                //kupljen prvi paket
                PlayerPrefs.SetInt("package_bought", 1);
                // Pack amounts: 3000, 8500 and 20000 coins. doubleCoins gives 40000 without
                // marking a package as bought.
                CoinsPlus(3000);
                break;
            case "paket2":
            case "paket2_old":
            case "paket2_special_old":
                //kupljen drugi paket
                PlayerPrefs.SetInt("package_bought", 1);
                CoinsPlus(8500);
                break;
            case "paket3":
            case "paket3_old":
            case "paket_special_1":
                //kupljen treci paket
                PlayerPrefs.SetInt("package_bought", 1);
                CoinsPlus(20000);
                break;
            case "doubleCoins":
                //kupljena double coins ponuda
                CoinsPlus(40000);
                break;
        }
    }

    /// <summary>
    /// Ova metoda dodaje coine u brojaču za coine u igrici.
    /// </summary>
    public void CoinsPlus(int numOfCoins)
    {
        // Coins are stored as a long, so 20000 added to 100000 gives 120000. There is no cap.
        long val = PlayerPrefsX.GetLong("coins");
        val += numOfCoins;
        PlayerPrefsX.SetLong("coins", val);
    }

    public void SetInterstitialDostupan(string arg)
    {
        Debug.Log("interstitial_log - UNITY SetInterstitialDostupan prva scena primio " + arg);
        // Any argument starting with a lowercase "t", such as "true", marks the interstitial as
        // available. Everything else, including "True", marks it unavailable.
        CommunicationController.interstitialDostupan = arg.StartsWith("t");
    }

    public void SetSpecialOffer(string arg)
    {
    }

    public void Paket1Cena(string cena)
    {
    }

    public void Paket2Cena(string cena)
    {
    }

    public void Paket3Cena(string cena)
    {
    }

    public void PaketSpecialCena(string cena)
    {
    }

    public void PaketSpecialCena_1(string cena)
    {
    }

    public void PaketNoAdsCena(string cena)
    {
    }

    //old packages prices
    public void Paket1_old_Cena(string cena)
    {
    }

    public void Paket2_old_Cena(string cena)
    {
    }

    public void Paket3_old_Cena(string cena)
    {
    }

    public void PaketSpecial_old_Cena(string cena)
    {
    }
}

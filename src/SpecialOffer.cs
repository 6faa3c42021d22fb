/*
 * Shows one of four special-offer panels and buys its package. ProveriIUpaliSpecialOffer decides
 * whether to show a panel from CommunicationController, CoinHelper, saved prefs, country and
 * level. Each Upali method shows one panel with its header, activates this object and starts
 * SpecialOfferTimer, which feeds SetTimerText. Start copies price strings and picks bold or normal
 * fonts; PozoviKupovinu forwards a product id and hides the screen.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SpecialOffer : MonoBehaviour
{
    public static SpecialOffer instance;
    /// <summary>
    /// Prefix for both timer labels; it is static, so every instance shares one value.
    /// </summary>
    public static string forLimitedTime = "For limited time";

    public Text timerText, timerText2,
        coinsTxt, cenaTxt;

    public GameObject doubleCoins, special_3000, special_3000_199, special_20000;

    public Text old_cena_3000, cena_3000, coins_3000,
        old_cena_20000, cena_20000, coins_20000, 
        specialOfferText, doubleCoinsText;

    public Image coinsImg;

    public Animator levelUIShop, normal;

    public SpecialOffer()
    {
        instance = this;
    }

    void Start()
    {
        PodesiCenu();
        IskljuciBoldZaKO();
    }

    private void OnEnable()
    {
        // Each time the screen is shown, the interstitial clock restarts from now and the call
        // count returns to zero.
        CommunicationController.lastInterstitialTime = DateTime.Now;
        CommunicationController.timesCalled = 0;
    }

    private void OnDisable()
    {
        // Layer -1 plays the first state with that name on any layer, from time 0; an unassigned
        // animator is skipped.
        if (levelUIShop != null) levelUIShop.Play("BrojCoinaPrecrtavanje", -1, 0f);
        if (normal != null) normal.Play("BrojCoinaPrecrtavanje", -1, 0f);
    }

    void PodesiCenu()
    {
        // Each copy reads element 0 of a source text array, so those arrays must be filled when
        // Start runs.
        cenaTxt.text = CommunicationController.communicationController.paket3_old_cenaText[0].text;

        old_cena_3000.text = CommunicationController.communicationController.paket1cenaText[0].text;
        cena_3000.text = CommunicationController.communicationController.paketSpecialCenaText[0].text;

        old_cena_20000.text = CommunicationController.communicationController.paket3cenaText[0].text;
        cena_20000.text = CommunicationController.communicationController.paketSpecial_1_CenaText[0].text;
    }

    void IskljuciBoldZaKO()
    {
        // Normal style only when the saved language is exactly korean; any other value gives bold.
        bool korean = PlayerPrefs.GetString("language").Equals("korean");
        coinsTxt.fontStyle = korean ? FontStyle.Normal : FontStyle.Bold;
        cenaTxt.fontStyle = korean ? FontStyle.Normal : FontStyle.Bold;

        cena_3000.fontStyle = korean ? FontStyle.Normal : FontStyle.Bold;
        coins_3000.fontStyle = korean ? FontStyle.Normal : FontStyle.Bold;

        cena_20000.fontStyle = korean ? FontStyle.Normal : FontStyle.Bold;
        coins_20000.fontStyle = korean ? FontStyle.Normal : FontStyle.Bold;
    }

    /// <summary>
    /// The double-coins panel uses its own header and StartCountingDoubleCoinsOffer; the other
    /// three panels share the special-offer header and StartCounting.
    /// </summary>
    public void UpaliSpecialOfferScreenDoubleCoins()
    {
        Debug.Log("SpecialOffer UpaliSpecialOfferScreen");
        specialOfferText.gameObject.SetActive(false);
        doubleCoinsText.gameObject.SetActive(true);


        doubleCoins.SetActive(true);
        special_3000.SetActive(false);
        special_3000_199.SetActive(false);
        special_20000.SetActive(false);

        gameObject.SetActive(true);
        SpecialOfferTimer.instance.StartCountingDoubleCoinsOffer();
    }

    public void UpaliSpecialOfferScreen3000()
    {
        Debug.Log("SpecialOffer UpaliSpecialOfferScreen");
        specialOfferText.gameObject.SetActive(true);
        doubleCoinsText.gameObject.SetActive(false);

        doubleCoins.SetActive(false);
        special_3000.SetActive(true);
        special_3000_199.SetActive(false);
        special_20000.SetActive(false);

        gameObject.SetActive(true);
        SpecialOfferTimer.instance.StartCounting();
    }

    public void UpaliSpecialOfferScreen3000_199()
    {
        Debug.Log("SpecialOffer UpaliSpecialOfferScreen");
        specialOfferText.gameObject.SetActive(true);
        doubleCoinsText.gameObject.SetActive(false);

        doubleCoins.SetActive(false);
        special_3000.SetActive(false);
        special_3000_199.SetActive(true);
        special_20000.SetActive(false);

        gameObject.SetActive(true);
        SpecialOfferTimer.instance.StartCounting();
    }

    public void UpaliSpecialOfferScreen20000()
    {
        Debug.Log("SpecialOffer UpaliSpecialOfferScreen");
        specialOfferText.gameObject.SetActive(true);
        doubleCoinsText.gameObject.SetActive(false);

        doubleCoins.SetActive(false);

        special_3000.SetActive(false);
        special_3000_199.SetActive(false);
        special_20000.SetActive(true);
        gameObject.SetActive(true);
        SpecialOfferTimer.instance.StartCounting();
    }
    
    
    /// <summary>
    /// Shows at most one panel per call. Because of short-circuiting, HaveCoinsToBuy runs at most
    /// once: in the first test only when showOldInapps is true, in the second only when it is false
    /// and user_spender is true. A false result also moves the shop to its coins tab, even if no
    /// offer follows.
    /// </summary>
    public void ProveriIUpaliSpecialOffer(string location)
    {
Debug.Log("SpecialOffer location=" + location);
        Debug.Log("SpecialOffer user_spender=" + CommunicationController.user_spender);
        Debug.Log("SpecialOffer showOldInapps=" + CoinHelper.showOldInapps);
        Debug.Log("SpecialOffer current_offer=" + PlayerPrefs.GetInt("current_offer"));

        // The double-coins offer needs an eligible country, an eligible level and current_offer
        // other than 2.
        if (CoinHelper.showOldInapps && !HaveCoinsToBuy(location) && isSpecialOfferCountry() && isSpecialOfferLevel() && PlayerPrefs.GetInt("current_offer") != 2)
        {
            UpaliSpecialOfferScreenDoubleCoins();
        }
        else if (CommunicationController.user_spender && !CoinHelper.showOldInapps
            && !HaveCoinsToBuy(location) && PlayerPrefs.GetInt("current_offer") == 0)
        {
            // The offer string must match one of three exact values; anything else shows nothing.
            if (CommunicationController.specialOffer.Equals("3000_3.99"))
            {
                UpaliSpecialOfferScreen3000();
            } else if (CommunicationController.specialOffer.Equals("3000_1.99"))
            {
                UpaliSpecialOfferScreen3000_199();
            } else if (CommunicationController.specialOffer.Equals("20000_9.99"))
            {
                UpaliSpecialOfferScreen20000();
            }
        }
    }

    /// <summary>
    /// True for nine listed countries; any other detected country gives false.
    /// </summary>
    public static bool isSpecialOfferCountry()
    {
        GeoLocationHelper.DetectedCountry drzava = GeoLocationHelper.geoLocationHelper.ReturnCountryForShare();

        return drzava == GeoLocationHelper.DetectedCountry.GERMAN || drzava == GeoLocationHelper.DetectedCountry.FRENCH || drzava == GeoLocationHelper.DetectedCountry.ITALIAN || drzava == GeoLocationHelper.DetectedCountry.USA || drzava == GeoLocationHelper.DetectedCountry.JAPAN || drzava == GeoLocationHelper.DetectedCountry.KOREA || drzava == GeoLocationHelper.DetectedCountry.AUSTRALIA ||
            drzava == GeoLocationHelper.DetectedCountry.CANADA || drzava == GeoLocationHelper.DetectedCountry.UK;

    }

    bool isSpecialOfferLevel()
    {
        // The level ID is first turned into a position index, and only indexes 28, 33, 44, 52 and
        // 63 qualify.
        int curr_level = RasporedNivoa.instance.UzmiIndexPoID(LevelController.currentLevelID);
        Debug.Log("isSpecialOfferLevel " + curr_level);
        switch (curr_level)
        {
            case 28:
            case 33:
            case 44:
            case 52:
            case 63:
                return true;
            default:
                return false;
        }
    }

    bool HaveCoinsToBuy(string location)
    {
        Debug.Log("HaveCoinsToBuy location=" + location);
        long coins = PlayerPrefsX.GetLong("coins");

        // Any location other than no_hints or no_skips always counts as lacking coins. For
        // no_hints with 150 coins and no hints left, the test fails, so the shop switches to coins
        // and false is returned. With 200 coins or one hint left, it returns true.
        if ((location.Equals("no_hints") && (coins >= 200 || PlayerPrefs.GetInt("hintsLeft") > 0)) ||
            (location.Equals("no_skips") && (coins >= 500 || PlayerPrefs.GetInt("skipsLeft") > 0)))
        {
            Debug.Log("Have Coins To Buy");
            return true;
        }
        else
        {
            Debug.Log("Dont Have Coins To Buy");
            ShopLevelHelper.instance.UpaliZaCoins();
            return false;
        }
    }

    public void PozoviKupovinu(string id)
    {
        Debug.Log("PozoviKupovinu " + id);
        CommunicationController.communicationController.Buy_Consumable_InApp(id);
        // The screen is hidden right after the purchase request, whatever its outcome.
        gameObject.SetActive(false);
    }

    public void SetTimerText(string timeLeft)
    {
        // Both labels get the same text, such as the prefix, a space and 02:15.
        timerText.text = forLimitedTime + " " + timeLeft;
        timerText2.text = forLimitedTime + " " + timeLeft;
    }
}

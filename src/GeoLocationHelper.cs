/*
 * Works out a country for sharing features. On first run it asks a web IP lookup service for the
 * country code and stores it in PlayerPrefs under "zemlja", then hands control to
 * CheckExternalApps.Init. ReturnCountryForShare later maps the device language or the stored code
 * to a DetectedCountry value. The object survives scene loads and publishes itself through a
 * static field.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using SimpleJSON;

public class GeoLocationHelper : MonoBehaviour
{

    public static string TAG_COUNTRY_CODE = "countryCode";
    public static string LINK_ON_IP_SERVICE = "http://ip-api.com/json";
    public enum DetectedCountry{COUNTRY_CODE_NOT_FOUND, RUSSIA, KOREA, JAPAN, GERMAN, FRENCH, ITALIAN, USA, AUSTRALIA, CANADA, INDONEZIA, UK };
    public static GeoLocationHelper geoLocationHelper;



    public bool testGeoLocationEnabled;
    public DetectedCountry detectedCountryForTest;

    /// <summary>
    /// Sets the static reference on construction, so other code reaches the most recently
    /// constructed instance.
    /// </summary>
    public GeoLocationHelper()  {
        geoLocationHelper = this;
    }

    // Awake is called when the script instance is being loaded.
    private void Awake()
    {
        // we will not destroy this
        DontDestroyOnLoad(gameObject);
    }

    void Start () 
    {
        
        // A stored code skips the network request. CheckExternalApps.Init runs on both paths; when
        // a lookup is needed, it runs after the lookup completes.
        if (!PlayerPrefs.HasKey("zemlja"))
        {
            StartCoroutine("tryToFindCountryUsingIP");
        }
        else {
            CheckExternalApps._instanca.Init();
        }

    }

    void Update()
    {
	}

    IEnumerator tryToFindCountryUsingIP() 
    {

        using (UnityWebRequest www = UnityWebRequest.Get(LINK_ON_IP_SERVICE))
        {
            yield return www.Send();

            // On a network error nothing is saved, so the next launch tries the lookup again. Init
            // is still called below so start-up continues.
            if (www.isNetworkError == false)
            {
                var jsonObj = JSON.Parse(www.downloadHandler.text);
                string code = jsonObj[TAG_COUNTRY_CODE].Value;
                PlayerPrefs.SetString("zemlja", code);
                PlayerPrefs.Save();
            }

            CheckExternalApps._instanca.Init();
        }


    }

    public DetectedCountry ReturnCountryForShare()
    {
        // Russian, Korean and Japanese system languages take precedence over any stored country
        // code.
        if (Application.systemLanguage == SystemLanguage.Russian)
        {
            return DetectedCountry.RUSSIA;
        }

        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            return DetectedCountry.KOREA;
        }
        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            return DetectedCountry.JAPAN;
        }



        // The fallback is the enum name, which matches none of the two-letter codes below. A
        // device with no stored code therefore ends at COUNTRY_CODE_NOT_FOUND, as does any stored
        // code not listed here.
        string foundCountryCode = PlayerPrefs.GetString("zemlja", DetectedCountry.COUNTRY_CODE_NOT_FOUND.ToString());

        if (foundCountryCode.Equals("RU"))
        {
            return DetectedCountry.RUSSIA;
        }

        if (foundCountryCode.Equals("KR"))
        {
            return DetectedCountry.KOREA;
        }

        if (foundCountryCode.Equals("JP"))
        {
            return DetectedCountry.JAPAN; 
        }

        if (foundCountryCode.Equals("DE"))
        {
            return DetectedCountry.GERMAN;
        }

        if (foundCountryCode.Equals("FR"))
        {
            return DetectedCountry.FRENCH;
        }

        if (foundCountryCode.Equals("IT"))
        {
            return DetectedCountry.ITALIAN;
        }

        if (foundCountryCode.Equals("US"))
        {
            return DetectedCountry.USA;
        }

        if (foundCountryCode.Equals("AU"))
        {
            return DetectedCountry.AUSTRALIA;
        }

        if (foundCountryCode.Equals("CA"))
        {
            return DetectedCountry.CANADA;
        }

        if (foundCountryCode.Equals("GB"))
        {
            return DetectedCountry.UK;
        }

        if (foundCountryCode.Equals("ID"))
        {
            return DetectedCountry.INDONEZIA;
        }

        return DetectedCountry.COUNTRY_CODE_NOT_FOUND;
    }

    public void AskUs()
    {
        Level.askUsUsed = true;
        Application.OpenURL("https://www.studio.example/");
    }

}

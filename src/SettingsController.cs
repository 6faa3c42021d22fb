/*
 * Drives the settings screen: music and sound toggles, two links and a progress reset. OnEnable
 * reads both flags from PlayerPrefsX, defaulting to on, and shows the matching on or off icon.
 * Each toggle flips its flag, swaps the icons, saves the flag and asks the music or sound
 * controller to re-check. ResetProgress wipes all PlayerPrefs but carries a fixed set of values
 * across the wipe, then reloads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SettingsController : MonoBehaviour
{

    [Header("Music")]
    public GameObject iskljucenaMuzika;
    public GameObject ukljucenaMuzika;
    public static string music1, music2;

    [Header("Sound")]
    public GameObject iskljucenSound;
    public GameObject ukljucenSound;
    public static string sound1, sound2;



    [Header("Load Game")]
    public Button LoadButton;

    /// <summary>
    /// Local copies of the saved flags, filled in OnEnable, so the toggle methods expect OnEnable
    /// to have run first.
    /// </summary>
    bool musicEnable, soundEnable;

    string agreementUrl = "https://www.elvotro.com/terms-of-service/";
    string privacyUrl = "https://www.elvotro.com/privacy-policy/";

    private void OnEnable()
    {


        musicEnable = PlayerPrefsX.GetBool("music", true);
        iskljucenaMuzika.SetActive(!musicEnable);
        ukljucenaMuzika.SetActive(musicEnable);

        soundEnable = PlayerPrefsX.GetBool("sound", true);
        iskljucenSound.SetActive(!soundEnable);
        ukljucenSound.SetActive(soundEnable);

    }

    public void SetOppositeMusic()
    {
        musicEnable = !musicEnable;
        iskljucenaMuzika.SetActive(!musicEnable);
        ukljucenaMuzika.SetActive(musicEnable);
        PlayerPrefsX.SetBool("music", musicEnable);

        MusicController._instance.CheckMusicStart();
        
    }

    public void SetOppositeSound()
    {

        soundEnable = !soundEnable;
        iskljucenSound.SetActive(!soundEnable);
        ukljucenSound.SetActive(soundEnable);
        PlayerPrefsX.SetBool("sound", soundEnable);

        SoundsController.soundsController.CheckSound();

    }

    public void ClickAgreementBtn()
    {
        Application.OpenURL(agreementUrl);
    }

    public void ClickprivacyBtn()
    {
        Application.OpenURL(privacyUrl);
    }

    public void ResetProgress()
    {

        // Every value to keep is read before DeleteAll, because after it runs the keys are gone.
        long timeEnd = PlayerPrefsX.GetLong("timeEnd");
        long timeStart = PlayerPrefsX.GetLong("timeStart");

        long specialOfferEnd = PlayerPrefsX.GetLong("specialOfferEnd");
        long specialOfferStart = PlayerPrefsX.GetLong("specialOfferStart");

        long coins = PlayerPrefsX.GetLong("coins");
        int hints = PlayerPrefs.GetInt("hintsLeft");
        int skips = PlayerPrefs.GetInt("skipsLeft");
        string Language = PlayerPrefs.GetString("language");

        int collected = PlayerPrefs.GetInt("halloweenCollected");
        int default_ltv = PlayerPrefs.GetInt("high_ltv_default");
        int ltv_engag = PlayerPrefs.GetInt("high_ltv_engag");
        int ltv_engag_click = PlayerPrefs.GetInt("high_ltv_engag_click");
        int package_bought = PlayerPrefs.GetInt("package_bought");
        int current_offer = PlayerPrefs.GetInt("current_offer");

        bool music = PlayerPrefsX.GetBool("music", true); ;
        bool sound = PlayerPrefsX.GetBool("sound", true);

        // Only whether this key exists is kept, not its value.
        bool lastVer = PlayerPrefs.HasKey(PlayerPrefsController.lastVersion_key);


        // Erases every key; anything not written back below is lost.
        PlayerPrefs.DeleteAll();

        PlayerPrefs.SetString("language", Language);

        LevelController.currentLevelID = 0;


        PlayerPrefsX.SetBool("music", music);
        PlayerPrefsX.SetBool("sound", sound);

        PlayerPrefsX.SetLong("specialOfferEnd", specialOfferEnd);
        PlayerPrefsX.SetLong("specialOfferStart", specialOfferStart);

        PlayerPrefsX.SetLong("timeEnd", timeEnd);
        PlayerPrefsX.SetLong("timeStart", timeStart);
        PlayerPrefsX.SetLong("coins", coins);

        PlayerPrefs.SetInt("hintsLeft", hints);
        PlayerPrefs.SetInt("skipsLeft", skips);

        // Both start flags are set to 1 after the wipe rather than restored.
        PlayerPrefsController.instance.FirstStart = 1;
        PlayerPrefs.SetInt("start", 1);


        // If the key existed, it is rewritten with a fixed string, so it still exists but no
        // longer holds the old value.
        if (lastVer)
        {
            PlayerPrefs.SetString(PlayerPrefsController.lastVersion_key, "aaa");
        }


        PlayerPrefs.SetInt("progress", 0);

        PlayerPrefs.SetInt("halloweenCollected", collected);

        PlayerPrefs.SetInt("high_ltv_default", default_ltv);
        PlayerPrefs.SetInt("high_ltv_engag", ltv_engag);
        PlayerPrefs.SetInt("high_ltv_engag_click", ltv_engag_click);
        PlayerPrefs.SetInt("package_bought", package_bought);
        PlayerPrefs.SetInt("current_offer", current_offer);

        // Every slot of the points array becomes -1 and the whole array is saved under points,
        // keeping its length.
        for (int i = 0; i < PlayerPrefsController.instance.pointsArray.Length; i++)
        {
            PlayerPrefsController.instance.pointsArray[i] = -1;
        }


        PlayerPrefsX.SetIntArray("points", PlayerPrefsController.instance.pointsArray);

        // The level state is reset to level 0 and the finished-level count is zeroed before the
        // start-screen delay and the async load of build index 2.
        LevelController.instance.ToLevel(0);
        Level.instance.Test();


        PlayerPrefsController.instance.levelDone = 0;
        PlayerPrefsController.instance.StartScreenLoadDelay();
        SceneManager.LoadSceneAsync(2);
        RasporedNivoa.instance.ReturnToMainScene();

    }
}

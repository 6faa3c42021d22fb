/*
 * Saves the chosen language in PlayerPrefs under "language", passes it to LanguageControllerNew,
 * has LogoHelper recheck it, then unloads unused assets.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageContoller : MonoBehaviour
{
    string language;

	public void SetLanguage(string lang)
	{
		PlayerPrefs.SetString("language", lang);
        ChangeLanguage(lang);
        LogoHelper.instance.CheckLanguage();
		Resources.UnloadUnusedAssets();
	}

	void ChangeLanguage(string lang)
	{
		language = lang;
        LanguageControllerNew.instance.ChangeLanguage(language);
    }
}

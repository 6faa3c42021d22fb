/*
 * Holds the game's language choice and the logo image. Awake exposes the component through the
 * static instance and loads the saved language, or derives one from the device. It saves the
 * result back so later launches reuse it. Start, which runs after Awake, falls back to this
 * object's own Image when none is assigned and then sets the logo sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class LogoHelper : MonoBehaviour
{
    public static LogoHelper instance;
    public Sprite[] logos;
    public Image logo;
    /// <summary>
    /// Language key such as english or deutsch, readable by other code once Awake has run.
    /// </summary>
    public static string language;
    
    void Awake()
    {
        instance = this;

        if (PlayerPrefs.HasKey("language"))
        {
            language = PlayerPrefs.GetString("language");
        }
        else
        {
            language = GetLanguageFormDevice(); 
        }

        // Written even when it was just read, so the key exists after the first launch.
        PlayerPrefs.SetString("language", language);
        
    }

    void Start ()
    {
        if (logo == null)
        {
            logo = GetComponent<Image>();
        }

        CheckLanguage();
    }

    public void CheckLanguage()
    {
       
        // Uses the first sprite whatever the language is.
        logo.sprite = logos[0];
    }


    /// <summary>
    /// Restores the first sprite at unit scale, shows the image and hides every child.
    /// </summary>
    void DefaultLogo ()
    {
        logo.sprite = logos[0];
        logo.transform.localScale = new Vector3(1, 1, 1);
        logo.enabled = true;

        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Maps the device language to the game's key strings. Any language not listed here, including
    /// an unknown one, gives english.
    /// </summary>
    public static string GetLanguageFormDevice()
    {
        #region languages
        Debug.Log("GetLanguageFormDevice");
        if (Application.systemLanguage == SystemLanguage.French)
        {
            
            return "francis";
        }
        else if (Application.systemLanguage == SystemLanguage.German)
        {
            return "deutsch";
        }

        else if (Application.systemLanguage == SystemLanguage.Italian)
        {
            return "italiano";
        }
        else if (Application.systemLanguage == SystemLanguage.Portuguese)
        {
            return "portugales";
        }
        else if (Application.systemLanguage == SystemLanguage.Russian)
        {
            return "ruski";
        }
       
        else if (Application.systemLanguage == SystemLanguage.Spanish)
        {
            return "espanol";
        }
        else if (Application.systemLanguage == SystemLanguage.Turkish)
        {
            return "turkey";
        }
        else if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            return "japanese";
        }
        else if (Application.systemLanguage == SystemLanguage.Korean)
        {
            return "korean";
        }
        else if (Application.systemLanguage == SystemLanguage.Czech)
        {
            return "czech";
        }
        else if (Application.systemLanguage == SystemLanguage.Polish)
        {
            return "polish";
        }
        else if (Application.systemLanguage == SystemLanguage.Danish)
        {
            return "danish";
        }
        else if (Application.systemLanguage == SystemLanguage.Swedish)
        {
            return "swedish";
        }
        else if (Application.systemLanguage == SystemLanguage.Ukrainian)
        {
            return "ukrainian";
        }
        else
        {
            return "english";
        }

        #endregion
    }

}

/*
 * A single object that lives across scenes loads a localization XML for the chosen language and
 * pushes its strings into registered LocalizedText listeners and into static text fields of other
 * classes. Awake reads the saved language from PlayerPrefs, or derives one from the device
 * language and saves it, then calls ChangeLanguage. ChangeLanguage notifies FontController and
 * DevojcicaController before it overwrites the static language field, loads the TextAsset named
 * "fixed_" plus the language, relocalizes every listener, and refills the static strings.
 * ReturnInnerText and all lookups read the document that the latest ChangeLanguage loaded, using
 * XPath paths under /root/.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Xml;

public class LanguageControllerNew : MonoBehaviour
{

    /// <summary>
    /// Set by the first Awake to run; later instances leave it unchanged but still run the rest of
    /// their own Awake.
    /// </summary>
    public static LanguageControllerNew instance;
    public static string language;
    /// <summary>
    /// Placeholder token that ReplaceConstChars swaps for a runtime value.
    /// </summary>
    private static string REPLACE_CHARS = "X*X";
    /// <summary>
    /// Created in Awake, so AddListener and RemoveListener only work once this object has awoken.
    /// </summary>
    List<LocalizedText> listeners;

    XmlDocument xmlDocument;
    /// <summary>
    /// XPath prefix for every lookup, so the tag "freeSpin" becomes "/root/freeSpin".
    /// </summary>
    private static string parentPath = "/root/";

    public void AddListener(LocalizedText newListener)
    {
        listeners.Add(newListener);
    }

    public void RemoveListener(LocalizedText removeListener)
    {
        listeners.Remove(removeListener);
    }

    void Awake()
    {

        Debug.Log("Awake");
        // Keeps the first registered instance if one already exists.
        instance = instance == null ? this : instance;
        DontDestroyOnLoad(this);

        listeners = new List<LocalizedText>();

        // GetString returns an empty string when the key has never been saved, which is how a
        // first launch is detected below.
        language = PlayerPrefs.GetString("language");

        if (language.Equals(""))
        {
            language = GetLanguageFormDevice();

            PlayerPrefs.SetString("language", language);
        }


        // Runs even when the saved language is reused, because xmlDocument and the static strings
        // are only filled by ChangeLanguage.
        ChangeLanguage(language);
        Debug.Log("Awake end");

        // With vSync off, Unity applies targetFrameRate instead of syncing to the display refresh.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 300;

    }

    public void ChangeLanguage(string lang)
    {
        if (FontController.instance != null)
        {
            // Receives the old value in language and the new one in lang; this only works because
            // language is reassigned after these calls.
            FontController.instance.LanguageChanged(language, lang);
        }

        if (DevojcicaController.instance != null)
        {

            DevojcicaController.instance.PromeniJezik(lang);

        }


        language = lang;
        xmlDocument = new XmlDocument();

        // For "deutsch" this loads the resource "fixed_deutsch"; a missing resource or one that is
        // not a TextAsset makes the cast yield null, and reading text then throws.
        string docu = (Resources.Load("fixed_" + language) as TextAsset).text;
        xmlDocument.Load(new StringReader(docu));
        // Each listener's xmlTag must name a child of root; if the node is absent,
        // SelectSingleNode returns null and InnerText throws, leaving later listeners unlocalized.
        foreach (LocalizedText listener in listeners)
        {
            listener.Localize(xmlDocument.SelectSingleNode(parentPath + listener.xmlTag).InnerText);
            Debug.Log("listener " + listener.finalText);
            
        }
        // Runs after the listeners, so static strings read elsewhere match the newly loaded
        // language.
        SetLocalizedStrings();
    }

    /// <summary>
    /// Returns the text in the Language file.
    /// </summary>
    /// <returns>The text.</returns>
    /// <param name="tag">The tag that is in the Language File.</param>
    public string ReturnInnerText(string tag)
    {

        // Requires ChangeLanguage to have loaded xmlDocument; an unknown tag throws for the same
        // null-node reason as the listener loop.
        string path = parentPath + tag;
        return xmlDocument.SelectSingleNode(path).InnerText;
    }

    /// <summary>
    /// Maps Application.systemLanguage to the suffix of the resource name; any language not listed
    /// falls through to "S", the same value as ChineseSimplified.
    /// </summary>
    private string GetLanguageFormDevice()
    {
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
        else if (Application.systemLanguage == SystemLanguage.Swedish)
        {
            return "swedish";
        }
        else if (Application.systemLanguage == SystemLanguage.Danish)
        {
            return "danish";
        }
        else if (Application.systemLanguage == SystemLanguage.Ukrainian)
        {
            return "ukrainian";
        }
        else if (Application.systemLanguage == SystemLanguage.Arabic)
        {
            return "arabic";
        }
        else if (Application.systemLanguage == SystemLanguage.Hungarian)
        {
            return "hungarian";
        }
        else if (Application.systemLanguage == SystemLanguage.Indonesian)
        {
            return "indonesian";
        }
        else if (Application.systemLanguage == SystemLanguage.Romanian)
        {
            return "romanian";
        }
        else if (Application.systemLanguage == SystemLanguage.Thai)
        {
            return "thai";
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            return "S";
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            return "T";
        }
        else {
            return "S"; // Default language
        }
    }

    void SetLocalizedStrings()
    {
        // Every tag below must exist in the loaded file, since a missing one throws and leaves the
        // remaining fields holding the previous language's text; "tapToContinue" is read twice,
        // once for Tutorial and once for NativeInterstitialAdController.
        Timer.freeSpinText = xmlDocument.SelectSingleNode(parentPath + "freeSpin").InnerText;
        Tutorial.dialog1 = xmlDocument.SelectSingleNode(parentPath + "dialogInformatika").InnerText;
        Tutorial.dialog2 = xmlDocument.SelectSingleNode(parentPath + "geografija1").InnerText;
        Tutorial.dialog3 = xmlDocument.SelectSingleNode(parentPath + "geografija2").InnerText;
        Tutorial.dialog4 = xmlDocument.SelectSingleNode(parentPath + "basta1").InnerText;
        Tutorial.dialog5 = xmlDocument.SelectSingleNode(parentPath + "basta2").InnerText;
        Tutorial.dialog6 = xmlDocument.SelectSingleNode(parentPath + "library1").InnerText;
        Tutorial.dialog7 = xmlDocument.SelectSingleNode(parentPath + "library2").InnerText;
        Tutorial.dialog8 = xmlDocument.SelectSingleNode(parentPath + "fizicko1").InnerText;
        Tutorial.dialog9 = xmlDocument.SelectSingleNode(parentPath + "fizicko2").InnerText;
        Tutorial.dialog10 = xmlDocument.SelectSingleNode(parentPath + "lastLevel").InnerText;
        Tutorial.dialog11 = xmlDocument.SelectSingleNode(parentPath + "lastLevel2").InnerText;
        Tutorial.dialog12 = xmlDocument.SelectSingleNode(parentPath + "biblioteka_01").InnerText;
        Tutorial.dialog13 = xmlDocument.SelectSingleNode(parentPath + "biblioteka_02").InnerText;
        Tutorial.dialog14 = xmlDocument.SelectSingleNode(parentPath + "botanickaBasta").InnerText;
        Tutorial.tapToContinue = xmlDocument.SelectSingleNode(parentPath + "tapToContinue").InnerText;

        HelpScreen.useHint = xmlDocument.SelectSingleNode(parentPath + "useHints").InnerText;
        HelpScreen.useNextHint = xmlDocument.SelectSingleNode(parentPath + "useNextHints").InnerText;
        HelpScreen.useSkip = xmlDocument.SelectSingleNode(parentPath + "useSkips").InnerText;
        HelpScreen.getMoreHints = xmlDocument.SelectSingleNode(parentPath + "getMoreHints").InnerText;
        HelpScreen.getMoreSkips = xmlDocument.SelectSingleNode(parentPath + "getMoreSkips").InnerText;

        NativeInterstitialAdController.tapToContinue = xmlDocument.SelectSingleNode(parentPath + "tapToContinue").InnerText;

        LevelController.percentText1 = xmlDocument.SelectSingleNode(parentPath + "better").InnerText;
        LevelController.percentText3 = xmlDocument.SelectSingleNode(parentPath + "levelBetter").InnerText;
        LevelController.ToastMsgComplete = xmlDocument.SelectSingleNode(parentPath + "toastMsgComplete").InnerText;
        LevelController.ToastMsgToPassLevel = xmlDocument.SelectSingleNode(parentPath + "toastMsgPassLevel").InnerText;

        TextHints.text1 = xmlDocument.SelectSingleNode(parentPath + "lv15").InnerText;
        TextHints.text2 = xmlDocument.SelectSingleNode(parentPath + "lv24").InnerText;
        TextHints.text3 = xmlDocument.SelectSingleNode(parentPath + "lv31").InnerText;
        TextHints.text7 = xmlDocument.SelectSingleNode(parentPath + "lv46").InnerText;
        TextHints.text8 = xmlDocument.SelectSingleNode(parentPath + "lv56").InnerText;

        SpecialOffer.forLimitedTime = xmlDocument.SelectSingleNode(parentPath + "forLimitedTime").InnerText;

        ChangeText.zoomText = xmlDocument.SelectSingleNode(parentPath + "zoom").InnerText;
        ChangeText.shakeText = xmlDocument.SelectSingleNode(parentPath + "shakeDevice").InnerText;
        ChangeText.shakeMove = xmlDocument.SelectSingleNode(parentPath + "moveFinger").InnerText;
        ChangeText.tiltText = xmlDocument.SelectSingleNode(parentPath + "tiltDevice").InnerText;



        SaveLoadSlot.empty_slot = xmlDocument.SelectSingleNode(parentPath + "emptySlot").InnerText;
    }

    /// <summary>
    /// Replaces every occurrence of the token, so "Level X*X" with "5" becomes "Level 5".
    /// </summary>
    public static string ReplaceConstChars(string text, string replaceWith)
    {

        return text.Replace(REPLACE_CHARS, replaceWith);
    }

    /// <summary>
    /// Walks the children of //languages/&lt;language&gt; and, where several siblings share a name,
    /// copies the second one's text into the first, then writes the whole document to a file named
    /// "fixed_" plus the language plus ".xml".
    /// </summary>
    private void FixXml()
    {
        string path = "//languages/" + language;


        // Outside the try block, so a document without this language node throws here before any
        // child is handled.
        XmlNodeList nodes = xmlDocument.SelectSingleNode(path).ChildNodes;

        for (int i = 0; i < nodes.Count; i++)
        {
            try
            {
                XmlNodeList cvorovi = xmlDocument.SelectNodes(path + "/" + nodes[i].Name);

                // With three same-named siblings, only the first is overwritten, taking the
                // second's text; the third is untouched.
                if (cvorovi.Count > 1)
                {
                    cvorovi[0].InnerText = cvorovi[1].InnerText;
                }


            }
            catch (System.Exception)
            {
                // A failure on one child skips only that child; the loop continues with the next
                // index.
                continue;
            }

        }

        // The relative name resolves against the process working directory, and FileMode.Create
        // truncates any existing file of that name.
        FileStream output = new FileStream("fixed_" + language + ".xml", FileMode.Create);
        
        xmlDocument.Save(output);


    }

}

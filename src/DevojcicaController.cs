/*
 * Chooses one of two sprite variants for the girl character and pushes it to the assigned UI
 * Images, here and in the registered level. The static azija index is picked in Start from
 * girl_type or the saved language, and it selects element 0 or 1 of each sprite array.
 * PromeniJezik recomputes it on a language change. Only when the index actually flips does
 * PodesiDevojcicu repaint the controller's images and then the registered DevojcicaLevel, which
 * reads the same arrays through the static instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class DevojcicaController : MonoBehaviour 
{
    /// <summary>
    /// Checked against "red" and "black" in Start and PromeniJezik; any other value lets the
    /// language decide azija.
    /// </summary>
    public static string girl_type = "default";

    /// <summary>
    /// Set in Awake so DevojcicaLevel can reach the sprite arrays; if several controllers exist,
    /// the last one to wake is kept.
    /// </summary>
    public static DevojcicaController instance;

    /// <summary>
    /// Index used for every sprite array below. The shown code sets it only to 0 or 1, so each
    /// sprite array needs at least two entries.
    /// </summary>
    public static int azija;
    /// <summary>
    /// Registered by DevojcicaLevel.Start; while it is null, a variant change repaints only the
    /// controller's own images.
    /// </summary>
    public static DevojcicaLevel currentLevel;

    [Header("\tExplaining")]
    public Sprite[] explaining;
    public Image[] explainingObj;

    [Header("\tOops")]
    public Sprite[] oops;
    public Image[] oopsObj;

    [Header("\tPointing")]
    public Sprite[] pointing;
    public Image[] pointingObj;

    [Header("\tWorried")]
    public Sprite[] worried;
    public Image[] worriedObj;

    [Header("\tComplete")]
    public Sprite[] complete;
    public Image[] completeObj;

    [Header("\tRate")]
    public Sprite[] rate;
    public Image[] rateObj;

    [Header("\tYou win")]
    public Sprite[] youWin;
    public Image[] youWinObj;

    [Header("\tSpecial offer")]
    public Sprite[] specialOffer;
    public Image[] specialOfferObj;

	void Awake () 
	{
        instance = this;
	}

	void Start () 
	{
        // Example: girl_type "default" with language "japanese" gives azija 1, and with "english"
        // it gives 0. A red or black girl_type ignores the language.
        string jezik = PlayerPrefs.GetString("language");
        if (girl_type.Equals("red"))
        {
            Debug.Log("__________POCETAK DevojcicaController iz AB testa RED");
            azija = 0;
        }
        else if(girl_type.Equals("black"))
        {
            Debug.Log("__________POCETAK DevojcicaController iz AB testa BLACK");
            azija = 1;
        }
        else
        {
            if (jezik.Equals("korean") || jezik.Equals("japanese"))
            {
                Debug.Log("__________POCETAK DevojcicaController jezik uredjaja testa RED");
                azija = 1;
            }
            else
            {
                Debug.Log("__________POCETAK DevojcicaController jezik uredjaja testa BLACK");
                azija = 0;
            }
        }
        SetujZaInterface();
	}

    /// <summary>
    /// The language argument matters only when girl_type is neither red nor black. Each branch
    /// repaints only if azija changes, so a call that keeps the current setting does nothing.
    /// </summary>
    public void PromeniJezik(string noviJezik)
    {
        if (girl_type.Equals("red"))
        {
            if (azija == 1)
            {
                Debug.Log("__________ DevojcicaController iz AB testa red");

                azija = 0;

                PodesiDevojcicu();
            }
        }
        else if(girl_type.Equals("black")){
            if (azija == 0)
            {
                Debug.Log("__________ DevojcicaController iz AB testa black");

                azija = 1;

                PodesiDevojcicu();
            }
        }
        else
        {
            if (azija == 1)
            {
                if (!noviJezik.Equals("korean") && !noviJezik.Equals("japanese"))
                {
                    Debug.Log("__________ DevojcicaController iz jezik uredjaja red");

                    azija = 0;

                    PodesiDevojcicu();
                }
            }
            else if (azija == 0)
            {
                if (noviJezik.Equals("korean") || noviJezik.Equals("japanese"))
                {
                    Debug.Log("__________ DevojcicaController iz jezik uredjaja black");

                    azija = 1;

                    PodesiDevojcicu();
                }
            }
        }
    }

    void PodesiDevojcicu()
    {
        SetujZaInterface();
        if (currentLevel != null)
        {
            currentLevel.PodesiDevojcicu();
        }
    }

    /// <summary>
    /// Puts the sprite at index azija on each image of the matching array. Images are not
    /// null-checked here, so every slot in these arrays must be filled.
    /// </summary>
    void SetujZaInterface()
    {
        foreach(Image img in explainingObj)
        {
            img.sprite=explaining[azija];
        }
        foreach (Image img in oopsObj)
        {
            img.sprite = oops[azija];
        }
        foreach (Image img in pointingObj)
        {
            img.sprite = pointing[azija];
        }
        foreach (Image img in worriedObj)
        {
            img.sprite = worried[azija];
        }
        foreach (Image img in completeObj)
        {
            img.sprite = complete[azija];
        }
        foreach (Image img in rateObj)
        {
            img.sprite = rate[azija];
        }
        foreach (Image img in youWinObj)
        {
            img.sprite = youWin[azija];
        }
        foreach (Image img in specialOfferObj)
        {
            img.sprite = specialOffer[azija];
        }
    }
}

/*
 * Win-screen helper that chooses between a continue button and a free-hint offer, and fills star
 * icons and a coin count.
 */
using UnityEngine;
using UnityEngine.UI;

public class YouWinHelper : MonoBehaviour
{
    public static YouWinHelper instance;

    public GameObject freeHint;
    public GameObject continueBtn;

    public static int brojZvezdica = 0;
    public Text brojCoinaText;

    public GameObject[] zvezdice;

    /// <summary>
    /// The static instance is assigned whenever this constructor runs, rather than in Awake.
    /// </summary>
    public YouWinHelper()
    {
        instance = this;
    }
    /// <summary>
    /// The offer appears only when package_bought is 0 (also the default when unset), the device
    /// has a network connection and video ads report ready; every other case shows continue.
    /// </summary>
    public void CheckAd()
    {
        continueBtn.SetActive(true);
        freeHint.SetActive(false);

        if (PlayerPrefs.GetInt("package_bought") == 0 && Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (VideoController.videoController.AreVideoAdsReady())
            {
                continueBtn.SetActive(false);
                freeHint.SetActive(true);
            }
            else
            {
                continueBtn.SetActive(true);
                freeHint.SetActive(false);
            }
        }
        else
        {
            continueBtn.SetActive(true);
            freeHint.SetActive(false);
        }
    }

    private void OnEnable()
    {
    }

    /// <summary>
    /// Coins shown are 25 plus 2 per star, so 3 stars gives 31. The first brojZvezdica icons are
    /// turned on and the rest off; a count above the array length turns all of them on.
    /// </summary>
    private void PrikaziZvezdice()
    {
        // 25 coina + dodatak po svakoj zvezdici
        brojCoinaText.text = (25 + brojZvezdica*2).ToString();

        for (int i = 0; i < zvezdice.Length; ++i)
        {
            if (i < brojZvezdica)
            {
                zvezdice[i].SetActive(true);
            } else
            {
                zvezdice[i].SetActive(false);
            }
        }
    }

}

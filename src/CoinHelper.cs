/*
 * Keeps the shop's offer objects in step with purchases, connectivity, reward-video availability
 * and the special-offer timer. The static showOldInapps picks which of two offer sets is used, and
 * OnEnable hides the unused set before running OnEnableCheckRaspored. Update forces NoPromo on
 * every frame the timer is hidden and repeats the check every waitTime seconds. Each check sets
 * spacing, scrolling, the reward-video offer and a distant child object, then applies promo or
 * no-promo visibility.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CoinHelper : MonoBehaviour
{
    public float waitTime = 0.5f;
    /// <summary>
    /// Accumulates frame time and resets to zero after passing waitTime, so at 60 fps and 0.5 s a
    /// check runs about every 30 frames.
    /// </summary>
    float timer;
    /// <summary>
    /// Indices 0 to 12 are used, so at least 13 elements are needed. Index 0 is the reward-video
    /// offer, 7 to 11 form the old set, 1 to 4, 6 and 12 form the current set, and 5 is hidden on
    /// each check.
    /// </summary>
    public GameObject[] shopOffers;
    
    public static CoinHelper current;
    public bool offer_2;
    /// <summary>
    /// Must be set before this object is enabled, because OnEnable reads it to hide the other set.
    /// </summary>
    public static bool showOldInapps = false;
    /// <summary>
    /// True once a no-video layout has been applied, so later checks return early until a
    /// timer-shown or video-available branch clears it.
    /// </summary>
    private bool showVideo;

    private void OnEnable()
    {
        // Old mode hides current-set offers 1 to 4 and 6, and otherwise old-set offers 7 to 11 are
        // hidden.
        if (showOldInapps)
        {
            shopOffers[1].SetActive(false);
            shopOffers[6].SetActive(false);

            shopOffers[2].SetActive(false);
            shopOffers[3].SetActive(false);
            shopOffers[4].SetActive(false);
        }
        else
        {
            shopOffers[7].SetActive(false);
            shopOffers[8].SetActive(false);

            shopOffers[9].SetActive(false);
            shopOffers[10].SetActive(false);
            shopOffers[11].SetActive(false);
        }

        Debug.Log("+++++++ showOldInapps=" + showOldInapps);
        current = this;
        OnEnableCheckRaspored();
    }

    void Update()
    {
        // SpecialOfferTimer.instance must exist by the first frame.
        if (!SpecialOfferTimer.instance.showTimeLeft)
        {
            NoPromo();
        }

        timer += Time.deltaTime;
        if (timer > waitTime)
        {
            OnEnableCheckRaspored();
            timer = 0;
        }
    }

    /// <summary>
    /// Poziva se pri aktiviranju objekta koji omogućava šopovanje i proverava da li je reklama dostupna.
    /// </summary>
    public void OnEnableCheckRaspored()
    {
        Debug.Log(1);

        // False in no-ads mode or after any package purchase, and several branches copy it to the
        // scroll view's enabled flag. A missing package_bought key reads as 0 and leaves it true.
        bool exitsMode = true;

        if (CommunicationController.noAdsMode || PlayerPrefs.GetInt("package_bought") != 0)
            exitsMode = false;

        shopOffers[5].SetActive(false);

        // A bought package or a lack of internet takes the no-video layout whether or not a reward
        // video is available.
        if (PlayerPrefs.GetInt("package_bought") != 0 || Application.internetReachability == NetworkReachability.NotReachable)
        {
            if (SpecialOfferTimer.instance.showTimeLeft)
            {
                showVideo = false;
                Debug.Log(2);
                GetComponent<HorizontalLayoutGroup>().spacing = 105;

                // Relies on the ScrollRect being two levels up and on the object four levels up
                // having at least 16 children.
                transform.parent.parent.GetComponent<ScrollRect>().enabled = exitsMode;
                transform.parent.parent.parent.parent.GetChild(15).gameObject.SetActive(false);

                shopOffers[0].SetActive(false);

            }
            else
            {
                // This guard skips the layout, NoInternetShop and the promo update below until
                // showVideo is cleared, so they run once per switch.
                if (showVideo)
                    return;
                showVideo = true;
                Debug.Log(3);
                GetComponent<HorizontalLayoutGroup>().spacing = 105;
                transform.parent.parent.GetComponent<ScrollRect>().enabled = exitsMode;

                shopOffers[0].SetActive(false);

                transform.parent.parent.parent.parent.GetChild(15).gameObject.SetActive(false);

                GetComponent<OnEnableOnDisable>().NoInternetShop();

            }
        }
        else
        {
            Debug.Log(4);
            // This is the only branch that shows the video offer and child 15, enables scrolling
            // regardless of exitsMode and uses spacing 45.6 instead of 105.
            if (ValvalioHub.IsRewardVideoAvailable()) //ovde se menja raspored
            {
                showVideo = false;
                Debug.Log(5);
                shopOffers[0].SetActive(true);
                GetComponent<HorizontalLayoutGroup>().spacing = 45.6f;
                transform.parent.parent.GetComponent<ScrollRect>().enabled = true;

                transform.parent.parent.parent.parent.GetChild(15).gameObject.SetActive(true);



            }
            else
            {
                Debug.Log(6);

                // Hidden before the guard so the video offer disappears even when the check
                // returns early.
                shopOffers[0].SetActive(false);
                if (showVideo)
                    return;
                showVideo = true;

                if (!SpecialOfferTimer.instance.showTimeLeft)
                {
                    Debug.Log(7);
                    // Resets the row's x position to 0 only when the timer is hidden, and the
                    // timer-shown branch below leaves it in place.
                    transform.position = new Vector3(0, transform.position.y, transform.position.z);

                    GetComponent<HorizontalLayoutGroup>().spacing = 105;
                    transform.parent.parent.GetComponent<ScrollRect>().enabled = exitsMode;

                    transform.parent.parent.parent.parent.GetChild(15).gameObject.SetActive(false);

                    GetComponent<OnEnableOnDisable>().NoInternetShop();
                }
                else
                {
                    Debug.Log(8);

                    GetComponent<HorizontalLayoutGroup>().spacing = 105;
                    transform.parent.parent.GetComponent<ScrollRect>().enabled = exitsMode;

                    transform.parent.parent.parent.parent.GetChild(15).gameObject.SetActive(false);


                    GetComponent<OnEnableOnDisable>().NoInternetShop();
                }
            }

        }

        if (!SpecialOfferTimer.instance.showTimeLeft)
            NoPromo();
        else
            ActivatePromo();

    }
    /// <summary>
    /// In old mode, current_offer 1 shows offers 7, 9 and 11 and hides 10, 2 delegates to
    /// DoubleCoinsPromo, and other values change nothing. In current mode, each of the three
    /// recognised specialOffer strings hides the same six offers.
    /// </summary>
    public void ActivatePromo()
    {
        Debug.Log("ActivatePromo");
        if (showOldInapps)
        {
            Debug.Log("ActivatePromo za old inapps");
            if (PlayerPrefs.GetInt("current_offer") == 1)
            {
                Debug.Log("ActivatePromo aktiviram default ponudu");
                shopOffers[7].SetActive(true);
                shopOffers[9].SetActive(true);
                shopOffers[10].SetActive(false);
                shopOffers[11].SetActive(true);
            }
            else if (PlayerPrefs.GetInt("current_offer") == 2)
            {
                Debug.Log("ActivatePromo aktiviram double coins ponudu");
                DoubleCoinsPromo();
            }

        }
        else
        {
            if (CommunicationController.specialOffer.Equals("3000_3.99"))
            {
                shopOffers[1].SetActive(false);
                shopOffers[6].SetActive(false);
                shopOffers[12].SetActive(false);

                shopOffers[2].SetActive(false);
                shopOffers[3].SetActive(false);
                shopOffers[4].SetActive(false);
            }
            else if (CommunicationController.specialOffer.Equals("3000_1.99"))
            {
                shopOffers[1].SetActive(false);
                shopOffers[6].SetActive(false);
                shopOffers[12].SetActive(false);

                shopOffers[2].SetActive(false);
                shopOffers[3].SetActive(false);
                shopOffers[4].SetActive(false);
            }
            else if (CommunicationController.specialOffer.Equals("20000_9.99"))
            {
                shopOffers[1].SetActive(false);
                shopOffers[6].SetActive(false);
                shopOffers[12].SetActive(false);

                shopOffers[2].SetActive(false);
                shopOffers[3].SetActive(false);
                shopOffers[4].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Acts only in old mode, swapping offers 7 and 9 out for 8 and 10 while keeping 11 shown.
    /// </summary>
    public void DoubleCoinsPromo()
    {
        Debug.Log("DoubleCoinsPromo");
        if (showOldInapps)
        {
            Debug.Log("DoubleCoinsPromo aktiviram ponudu double coins");
            shopOffers[7].SetActive(false);
            shopOffers[8].SetActive(true);
            shopOffers[9].SetActive(false);
            shopOffers[10].SetActive(true);
            shopOffers[11].SetActive(true);

        }
    }

    /// <summary>
    /// Old mode hides 7 and 8 and shows 9 to 11, and current mode hides 1 to 4, 6 and 12, as
    /// ActivatePromo does.
    /// </summary>
    public void NoPromo()
    {
        if (showOldInapps)
        {
            shopOffers[7].SetActive(false);
            shopOffers[8].SetActive(false);
            shopOffers[9].SetActive(true);
            shopOffers[10].SetActive(true);
            shopOffers[11].SetActive(true);
        }
        else
        {
            shopOffers[1].SetActive(false);
            shopOffers[6].SetActive(false);
            shopOffers[12].SetActive(false);

            shopOffers[2].SetActive(false);
            shopOffers[3].SetActive(false);
            shopOffers[4].SetActive(false);
        }


    }
}

/*
 * Switches a hint shop row between a layout that has a reward-video slot and one that doesn't, and
 * rechecks every waitTime seconds while enabled. The no-video layout is used when package_bought
 * is nonzero, when the device has no internet, or when no reward video is available. showVideo
 * latches that layout, so the spacing change and the NoInternetShop call run once until a video
 * becomes available again.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintViewHelper : MonoBehaviour {
    public float waitTime = 0.5f;
    public GameObject dividers;
    public GameObject rewardSlot;

    /// <summary>
    /// Seconds since the last recheck; Update resets it after each SetOrder.
    /// </summary>
    float timer;
    /// <summary>
    /// True while the no-video layout is applied; it stops that switch from repeating.
    /// </summary>
    bool showVideo;

    public void OnEnable() {
       SetOrder();
    }

    void Update() {

        timer += Time.deltaTime;
        // With the default 0.5 s wait, SetOrder reruns about twice a second.
        if (timer > waitTime) {
            SetOrder();
            timer = 0;
        }
    }

    void SetOrder() {
        if (PlayerPrefs.GetInt("package_bought") != 0 || Application.internetReachability == NetworkReachability.NotReachable) {
            if (showVideo)
                return;
            showVideo = true;
            // The layout group sits on the first child's first child's first child. Spacing is 105
            // while the reward slot is hidden and 45.6 while it is shown.
            transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).GetComponent<HorizontalLayoutGroup>().spacing = 105;
            rewardSlot.SetActive(false);
            transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).GetComponent<OnEnableOnDisable>().NoInternetShop();
            return;
        }
        if (ValvalioHub.IsRewardVideoAvailable()) {
            // Clearing the latch lets the no-video branch run again if the video later becomes
            // unavailable.
            showVideo = false;
            rewardSlot.SetActive(true);
            transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).GetComponent<HorizontalLayoutGroup>().spacing = 45.6f;
        }
        else {
            if (showVideo)
                return;
            showVideo = true;
            transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).GetComponent<HorizontalLayoutGroup>().spacing = 105;
            rewardSlot.SetActive(false);

            transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).GetComponent<OnEnableOnDisable>().NoInternetShop();
        }

    }

    /// <summary>
    /// Applies the no-video layout at once without setting showVideo, and also stops scrolling and
    /// hides the dividers. A later SetOrder with a video available restores the slot and spacing,
    /// but not scrolling or the dividers.
    /// </summary>
    public void HideFreeHint() {
        transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).GetComponent<HorizontalLayoutGroup>().spacing = 105;
        transform.GetChild(0).GetComponent<ScrollRect>().enabled = false;
        rewardSlot.SetActive(false);
        dividers.SetActive(false);
        transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).GetComponent<OnEnableOnDisable>().NoInternetShop();
    }
}

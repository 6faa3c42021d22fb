/*
 * Coordinates rewarded video ads through a singleton that survives scene loads. PlayVideoAdsString
 * maps COINS, SPIN, HINT or HINT2 to a location type. Without a network it raises that location's
 * no-video event; otherwise it stores the type in the static lastVideoLocationInvokeType and asks
 * ValvalioHub to show a rewarded video whose completion callback calls VideoAdFinished(true).
 * VideoAdFinished reads the stored type to choose which event to raise, so a second request made
 * before the first finishes changes which event the first one raises.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class VideoController : MonoBehaviour
{
    public enum VideoLocationType
    {
        COIN_VIDEO,
        SPIN_VIDEO,
        HINT_VIDEO,
        HINT2_VIDEO
    }

    public UnityEvent onSpinVideoWatched;
    public UnityEvent onSpinVideoClosed;
    public UnityEvent onCoinsVideoWatched;
    public UnityEvent onNoSpinVideo;

    public UnityEvent onHintVideoWatched;

    public UnityEvent onHintVideoClosed;
    public UnityEvent onNoHintVideo;

    public UnityEvent onNoHint2Video;

    public UnityEvent onHint2Watched;


    public UnityEvent onNoCoinsVideo;
    public Button acceptWatchVideoBTN;
    public static bool VideoAdsAreReady = false;
    public static VideoController videoController;
    public static VideoLocationType lastVideoLocationInvokeType;
    /// <summary>
    /// Set by any hint or hint2 watch and by every unwatched finish, whatever the location.
    /// </summary>
    public static bool hintVideoWatched = false;
    int editorTestVideoAvailability = 1;
    int editorAvailabilityReseter = 1;
    int editorTestVideoWatched = 1;

    public VideoController()
    {
        videoController = this;
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Asks CommunicationController to check availability, then returns VideoAdsAreReady as it
    /// stands at that moment.
    /// </summary>
    public bool AreVideoAdsReady()
    {
        CommunicationController.communicationController.CheckVideoAds();
        return VideoAdsAreReady;
    }

    public void CheckAdSpinner()
    {
        if (!AreVideoAdsReady())
            onNoSpinVideo.Invoke();
    }

    public void PlayVideoAdsString(string videoLocationType)
    {

        Debug.Log("video_helper_log PlayVideoAdsString " + videoLocationType);
        // Comparisons are exact and case-sensitive, so any other string, lowercase coins included,
        // does nothing.
        if (videoLocationType.Equals("COINS"))
        {
            

            // The network check comes before the type is stored, so an offline request leaves the
            // previous lastVideoLocationInvokeType in place.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                onNoCoinsVideo.Invoke();                
            }
            else
            {
                lastVideoLocationInvokeType = VideoLocationType.COIN_VIDEO;
                // This callback is this method's only path into VideoAdFinished, and it always
                // passes true.
                ValvalioHub.ShowRewardVideo(() => {
                    this.VideoAdFinished(true);
                }, null, null);
            }
        }
        else if (videoLocationType.Equals("SPIN"))
        {
           
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                onNoSpinVideo.Invoke();                
            }
            else
            {
                lastVideoLocationInvokeType = VideoLocationType.SPIN_VIDEO;
                ValvalioHub.ShowRewardVideo(() => {
                    this.VideoAdFinished(true);
                }, null, null);
            }
        }
        else if (videoLocationType.Equals("HINT"))
        {
           
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                onNoHintVideo.Invoke();                
            }
            else
            {
                lastVideoLocationInvokeType = VideoLocationType.HINT_VIDEO;
                ValvalioHub.ShowRewardVideo(() => {
                    this.VideoAdFinished(true);
                }, null, null);
            }
        }
        else if (videoLocationType.Equals("HINT2"))
        {
           
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                onNoHint2Video.Invoke();


            }
            else
            {
                lastVideoLocationInvokeType = VideoLocationType.HINT2_VIDEO;
                

                ValvalioHub.ShowRewardVideo(() => {
                    this.VideoAdFinished(true);
                }, null, null);
            }
        }
    }

    IEnumerator CheckVideoAdsPlaySpinVideo()
    {
        AreVideoAdsReady();
        // Reads VideoAdsAreReady 0.1 seconds after requesting the check; if it is still false,
        // onNoSpinVideo is raised, otherwise the spin video is requested through PlayVideoAds.
        yield return new WaitForSeconds(0.1F);

        if (!VideoAdsAreReady)
        {
            onNoSpinVideo.Invoke();
            yield return null;
        }
        else
        {
            PlayVideoAds(VideoLocationType.SPIN_VIDEO);
        }
    }

    public void PlayVideoAdsAccepted(string videoLocationType)
    {
        // Stores 1 under the PlayerPrefs key ad, then takes the same path as PlayVideoAdsString.
        PlayerPrefs.SetInt("ad", 1);
        PlayVideoAdsString(videoLocationType);
    }

    public void PlayVideoAds(VideoLocationType videoLocationType)
    {

        lastVideoLocationInvokeType = videoLocationType;
        Debug.Log("video_helper_log PlayVideoAds " + videoLocationType.ToString());
        // Unlike PlayVideoAdsString, this path skips the network check and passes
        // CommunicationController the lowercased type name, for example spin_video.
        CommunicationController.communicationController.PlayVideoAds(ReturnVideoLocationTypeToString(lastVideoLocationInvokeType));
    }

    public void VideoAdFinished(bool watched)
    {
        Debug.Log("video_helper_log VideoAdFinished watched=" + watched);
        Debug.Log("video_helper_log VideoAdFinished lastVideoLocationInvokeType=" + lastVideoLocationInvokeType);
        if (watched)
        {
            // A missing key reads as 0, so the first watched video stores 1.
            int times_rw_watched = PlayerPrefs.GetInt("times_rw_watched");
            times_rw_watched++;
            PlayerPrefs.SetInt("times_rw_watched", times_rw_watched);


            // Coin and spin share an else-if pair while hint and hint2 use separate ifs; the
            // stored type holds one value, so at most one branch runs.
            if (lastVideoLocationInvokeType == VideoLocationType.COIN_VIDEO)
            {
                Debug.Log("video_helper_log onCoinsVideoWatched");
                onCoinsVideoWatched.Invoke();
            }
            else if (lastVideoLocationInvokeType == VideoLocationType.SPIN_VIDEO)
            {
                Debug.Log("video_helper_log onSpinVideoWatched");
                onSpinVideoWatched.Invoke();
            }


            if (lastVideoLocationInvokeType == VideoLocationType.HINT_VIDEO)
            {
                hintVideoWatched = true;
                Debug.Log("video_helper_log onHintVideoWatched");                
                // The end-level reward is granted before the onHintVideoWatched listeners run.
                CheckRewardForEndLevel();
                onHintVideoWatched.Invoke();
            }

            if (lastVideoLocationInvokeType == VideoLocationType.HINT2_VIDEO)
            {
                hintVideoWatched = true;
                Debug.Log("video_helper_log onHint2Watched");                
                onHint2Watched.Invoke();
            }
        }
        else
        {
            // An unwatched finish still sets hintVideoWatched. Only spin and hint have closed
            // events, so coin and hint2 raise nothing here.
            hintVideoWatched = true;
            if (lastVideoLocationInvokeType == VideoLocationType.SPIN_VIDEO)
            {
                onSpinVideoClosed.Invoke();
            }
            else if (lastVideoLocationInvokeType == VideoLocationType.HINT_VIDEO)
            {
                onHintVideoClosed.Invoke();
            }

            Debug.Log("video_helper_log video not watched by user");
        }
    }

    private string ReturnVideoLocationTypeToString(VideoLocationType location)
    {
        // For example, HINT2_VIDEO becomes hint2_video.
        return System.Enum.GetName(location.GetType(), location).ToLower();
    }

    private void CheckRewardForEndLevel()
    {
        // The reward string selects the grant: free_hint adds one hint, double_coins adds
        // YouWinScreenVideoReward.coinsWon, and 200_coins adds 200; null or any other value grants
        // nothing.
        if (CommunicationController.reward != null)
        {
                if (CommunicationController.reward.Equals("free_hint"))
                {
                    PlayerPrefsController.instance.AddHints(1);
                }
                else if (CommunicationController.reward.Equals("double_coins"))
                {
                    PlayerPrefsController.instance.CoinsPlus(YouWinScreenVideoReward.coinsWon);
                }
                else if (CommunicationController.reward.Equals("200_coins"))
                {
                    PlayerPrefsController.instance.CoinsPlus(200);
                }
        }
    }
}

/*
 * Builds and drives a queue of social like or share actions offered to the player, and persists
 * which ones were completed. GetCheckedApp reads completed keys from PlayerPrefsX under
 * "lajkovanoSharovano" and queues one UnityEvent for each installed app from CheckExternalApps
 * that is not yet done, in that list's order, followed by a default share. GoToLike fires the head
 * of the queue; when the app resumes after more than sekundeVanAplikacije seconds away,
 * OnApplicationPause records that action's key and saves it. Each event is wired in Start to a
 * single CommunicationController call. GetCheckedApp must run before GoToLike, OnApplicationPause
 * or ConfirmGoogleFriendsInvited, because it creates both lists they use.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;

public class CheckExternalAppsHalper : MonoBehaviour
{
    public static CheckExternalAppsHalper instance;

    public List<Sprite> socialImage = new List<Sprite>();
    public List<string> tekstovi = new List<string>();

    public Button btnForHints;
    public Button btnForSkips;

    /// <summary>
    /// Pending actions; only index 0 is ever invoked or recorded.
    /// </summary>
    [HideInInspector] public List<UnityEvent> likeShareAction;

    /// <summary>
    /// Set by GoToLike, so a resume records something only when it follows one of its actions.
    /// </summary>
    bool likeStarted;

    public string[] texts;

    [HideInInspector] public UnityEvent visitFacebookEVT;
    [HideInInspector] public UnityEvent shareFacebookEVT;
    [HideInInspector] public UnityEvent visitInstagramEVT;
    [HideInInspector] public UnityEvent shareInstagramEVT;
    [HideInInspector] public UnityEvent visitTwitterEVT;
    [HideInInspector] public UnityEvent shareTwitterEVT;
    [HideInInspector] public UnityEvent visitViberEVT;
    [HideInInspector] public UnityEvent visitTelegramEVT;
    [HideInInspector] public UnityEvent visitVKEVT;
    [HideInInspector] public UnityEvent visitLineEVT;
    [HideInInspector] public UnityEvent googleShareEVT;
    [HideInInspector] public UnityEvent defaultEVT;


    /// <summary>
    /// Minimum time away, in seconds, for a return to count as the action having been done.
    /// </summary>
    private float sekundeVanAplikacije;
    /// <summary>
    /// DateTime ticks captured at the moment the app paused.
    /// </summary>
    private long goToLikeTime;


    void Awake()
    {
        instance = this;
        // Two seconds, compared in OnApplicationPause as 20,000,000 ticks.
        sekundeVanAplikacije = 2.0f;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Each event maps to exactly one handler below, and GetCheckedApp queues these same event
        // instances, which lets OnApplicationPause tell them apart with Equals.
        visitFacebookEVT.AddListener(VisitFacebook);
        shareFacebookEVT.AddListener(ShareFacebook);
        visitInstagramEVT.AddListener(VisitInstagram);
        shareInstagramEVT.AddListener(ShareInstagram);
        visitTwitterEVT.AddListener(VisitTwitter);
        shareTwitterEVT.AddListener(ShareTwitter);
        visitViberEVT.AddListener(VisitViber);
        visitTelegramEVT.AddListener(VisitTelegram);
        visitVKEVT.AddListener(VisitVK);
        visitLineEVT.AddListener(VisitLine);
        googleShareEVT.AddListener(GoogleShare);
        defaultEVT.AddListener(DefaultShare);
    }

    #region  GetCheckedApp

    public void GetCheckedApp()
    {

        // Keys already completed; the saved array is loaded fresh on each call.
        likedShared = new List<string>(PlayerPrefsX.GetStringArray("lajkovanoSharovano"));

        // Rebuilt from scratch on each call, so any earlier queue state is dropped.
        likeShareAction = new List<UnityEvent>();

        // Walks extApps in its current order, which CheckExternalApps.Init may have rearranged by
        // country, so that order decides what GoToLike offers first. Entries that are not
        // installed, and app names not tested below, add nothing.
        for (int i = 0; i < CheckExternalApps._instanca.extApps.Length; i++)
        {
            if (CheckExternalApps._instanca.extApps[i].installed)
            {
                // Facebook, Instagram and Twitter queue their share events, while the Kompanija
                // variants queue their visit events; each one is skipped once its key is recorded.
                if (CheckExternalApps._instanca.extApps[i].appName == CheckExternalApps.appList.Facebook)
                {
                    if (!likedShared.Contains("ShareFacebook"))
                    {
                        likeShareAction.Add(shareFacebookEVT);
                    }
                }
                else if (CheckExternalApps._instanca.extApps[i].appName == CheckExternalApps.appList.FacebookKompanija)
                {

                    if (!likedShared.Contains("VisitFacebook"))
                    {
                        likeShareAction.Add(visitFacebookEVT);
                    }
                }
                else if (CheckExternalApps._instanca.extApps[i].appName == CheckExternalApps.appList.Instagram)
                {
                    if (!likedShared.Contains("ShareInstagram"))
                    {
                        likeShareAction.Add(shareInstagramEVT);
                    }
                }
                else if (CheckExternalApps._instanca.extApps[i].appName == CheckExternalApps.appList.InstagramKompanija)
                {
                    if (!likedShared.Contains("VisitInstagram"))
                    {
                        likeShareAction.Add(visitInstagramEVT);
                    }
                }
                else if (CheckExternalApps._instanca.extApps[i].appName == CheckExternalApps.appList.Twitter)
                {
                    if (!likedShared.Contains("ShareTwitter"))
                    {
                        likeShareAction.Add(shareTwitterEVT);
                    }
                }
                else if (CheckExternalApps._instanca.extApps[i].appName == CheckExternalApps.appList.TwitterKompanija)
                {
                    if (!likedShared.Contains("VisitTwitter"))
                    {
                        likeShareAction.Add(visitTwitterEVT);
                    }
                }
                else if (CheckExternalApps._instanca.extApps[i].appName == CheckExternalApps.appList.Viber)
                {
                    if (!likedShared.Contains("VisitViber"))
                    {
                        likeShareAction.Add(visitViberEVT);
                    }
                }
                else if (CheckExternalApps._instanca.extApps[i].appName == CheckExternalApps.appList.Telegram)
                {
                    if (!likedShared.Contains("VisitTelegram"))
                    {
                        likeShareAction.Add(visitTelegramEVT);
                    }
                }
                else if (CheckExternalApps._instanca.extApps[i].appName == CheckExternalApps.appList.VK)
                {
                    if (!likedShared.Contains("VisitVK"))
                    {
                        likeShareAction.Add(visitVKEVT);
                    }
                }
                else if (CheckExternalApps._instanca.extApps[i].appName == CheckExternalApps.appList.Line)
                {
                    if (!likedShared.Contains("VisitLine"))
                    {
                        likeShareAction.Add(visitLineEVT);
                    }
                }
                else if (CheckExternalApps._instanca.extApps[i].appName == CheckExternalApps.appList.Google)
                {
                    if (!likedShared.Contains("GoogleShare"))
                    {
                        likeShareAction.Add(googleShareEVT);
                    }
                }
                else if (CheckExternalApps._instanca.extApps[i].appName == CheckExternalApps.appList.DefaultShare)
                {
                    if (!likedShared.Contains("DefaultShare"))
                    {
                        likeShareAction.Add(defaultEVT);
                    }
                }

            }
        }


        // The default share is always appended, so the queue is never empty after this call; if
        // DefaultShare is installed and not yet recorded, it appears twice.
        likeShareAction.Add(defaultEVT);
    }

    #endregion

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // Only the pause time is stored; the check happens on the matching resume.
            goToLikeTime = System.DateTime.Now.Ticks;
        }
        else
        {
            if (likeStarted)
            {

                // Ticks are 100 ns, so 2.0 seconds scales to 2.0 * 10,000,000 = 20,000,000 ticks;
                // a quicker return leaves likeStarted set and records nothing.
                if (System.DateTime.Now.Ticks - goToLikeTime > sekundeVanAplikacije * 10000000)
                {
                    likeStarted = false;

                    // Compares the head of the queue with each event to pick the key to store.
                    // googleShareEVT has no branch here; its key is recorded through
                    // ConfirmGoogleFriendsInvited instead.
                    if (likeShareAction[0].Equals(visitFacebookEVT))
                    {
                        likedShared.Add("VisitFacebook");
                    }
                    else if (likeShareAction[0].Equals(shareFacebookEVT))
                    {
                        likedShared.Add("ShareFacebook");
                    }
                    else if (likeShareAction[0].Equals(visitInstagramEVT))
                    {
                        likedShared.Add("VisitInstagram");
                    }
                    else if (likeShareAction[0].Equals(shareInstagramEVT))
                    {
                        likedShared.Add("ShareInstagram");
                    }
                    else if (likeShareAction[0].Equals(visitTwitterEVT))
                    {
                        likedShared.Add("VisitTwitter");
                    }
                    else if (likeShareAction[0].Equals(shareTwitterEVT))
                    {
                        likedShared.Add("ShareTwitter");
                    }
                    else if (likeShareAction[0].Equals(visitViberEVT))
                    {
                        likedShared.Add("VisitViber");
                    }
                    else if (likeShareAction[0].Equals(visitVKEVT))
                    {
                        likedShared.Add("VisitVK");
                    }
                    else if (likeShareAction[0].Equals(visitTelegramEVT))
                    {
                        likedShared.Add("VisitTelegram");
                    }
                    else if (likeShareAction[0].Equals(visitLineEVT))
                    {
                        likedShared.Add("VisitLine");
                    }
                    else if (likeShareAction[0].Equals(defaultEVT))
                    {
                        likedShared.Add("DefaultShare");
                    }

                    // The queue itself is not changed here; the recorded action drops out the next
                    // time GetCheckedApp rebuilds it.
                    PlayerPrefsX.SetStringArray("lajkovanoSharovano", likedShared.ToArray());
                    LoadLinksAndLikes();

                }
            }
        }
    }

    public void CheckInternetAndLoad()
    {
        LoadLinksAndLikes();
    }

    private void LoadLinksAndLikes()
    {
    }

    public void GoToLike()
    {
        // Set before invoking, so the pause caused by leaving for the other app is tied to this
        // action.
        likeStarted = true;
        likeShareAction[0].Invoke();
    }

    public void ConfirmGoogleFriendsInvited()
    {
        // Records the key without the time-away check, then saves the whole list as
        // OnApplicationPause does.
        likedShared.Add("GoogleShare");
        PlayerPrefsX.SetStringArray("lajkovanoSharovano", likedShared.ToArray());
        LoadLinksAndLikes();
    }

    #region obicno
    public void VisitFacebook()
    {
        CommunicationController.communicationController.VisitCompanyPage();
    }

    void VisitInstagram()
    {
        CommunicationController.communicationController.FollowOnInstagram();
    }

    void VisitTwitter()
    {
        CommunicationController.communicationController.FollowOnTwitter();
    }

    void VisitViber() {
        CommunicationController.communicationController.FollowOnViber();
    }

    void VisitVK()
    {

        CommunicationController.communicationController.FollowOnVk();
    }

    void VisitTelegram()
    {
        CommunicationController.communicationController.FollowOnTelegram();
    }

    void ShareFacebook()
    {
        CommunicationController.communicationController.FacebookShare();
    }

    void ShareInstagram()
    {
        CommunicationController.communicationController.InstagramShare();
    }

    void ShareTwitter()
    {
        CommunicationController.communicationController.TwitterShare();
    }

    

    public void VisitLine() {

        
        CommunicationController.communicationController.FollowOnLine();
    }

    public void GoogleShare()
    {
        CommunicationController.communicationController.CallGoogleInvite();
    }

    private void DefaultShare()
    {

        CommunicationController.communicationController.DefaultShare();
    }

    #endregion

    /// <summary>
    /// Completed action keys; stays null until GetCheckedApp loads it.
    /// </summary>
    List<string> likedShared;

}

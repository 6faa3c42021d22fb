/*
 * Persistent hub that wraps the static APSDK calls for ads and in-app payments behind static
 * methods. Awake keeps the first instance alive across scene loads, resolves the config,
 * subscribes the handlers to APSDK events, restores pending orders from PlayerPrefs, and then
 * calls APSDK.init. Start preloads every interstitial id. The handlers turn SDK events into
 * AdState or CheckOrderState values and forward them to static callbacks. The Show, Load and Pay
 * methods overwrite those callbacks, so only the latest caller of each kind hears results.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using ElvoTro;
using UnityEngine;


public class ValvalioHub : MonoBehaviour
{

    #region Advertisement
    #region Enums

    /// <summary>
    /// ShowAd routes only Splash, Interstitial and RewardVideo; Banner and Native fall to its
    /// default case and do nothing.
    /// </summary>
    public enum AdType
    {
        Splash = 0,
        Banner = 1,
        Interstitial = 2,
        RewardVideo = 3,
        Native = 4,
    }

    /// <summary>
    /// Closed is raised for a splash dismiss, an interstitial dismiss, a reward video skip and a
    /// banner dismissal. Rewarded is raised only when a reward video completes.
    /// </summary>
    public enum AdState
    {
        Loaded = 0,
        LoadFailed = 1,
        Presented = 2,
        PresentFailed = 3,
        Clicked = 4,
        Rewarded = 5,
        Closed = 6,
    }

    #endregion

    #region Fields

    /// <summary>
    /// If this is left empty, InitAds loads ValvalioConfigs/Android_Default from Resources instead.
    /// </summary>
    [SerializeField] private ValvalioConfig valvalioConfig;

    /// <summary>
    /// Throttle for the Action overload of ShowInterstitial. FixedUpdate opens this gate after 120
    /// seconds, and each throttled show closes it and restarts the count.
    /// </summary>
    private static bool m_IsShowInterstitial= false;
    private static float m_ShowInterstitialTime = 0;
    private static ValvalioHub _instance;
    /// <summary>
    /// Each callback holds whatever a Show or Load method last assigned, since those methods
    /// replace it rather than add to it. The handlers below check for null before invoking.
    /// </summary>
    private static event Action<AdState> OnSplashCallback;
    private static event Action<AdState> OnInterstitialLoadCallback;
    private static event Action<AdState> OnInterstitialCallback;
    private static event Action<AdState> OnRewardVideoCallback;
    private static event Action<AdState> OnBannerLoadCallback;
    private static event Action<AdState> OnBannerCallback;

    #endregion

    #region Advertisement

    void InitAds()
    {
        if (valvalioConfig == null)
        {
            valvalioConfig = Resources.Load<ValvalioConfig>("ValvalioConfigs/Android_Default");
        }

        SetupAdsDelegate();
    }

    #region Callback

    /// <summary>
    /// The slot id and error text are not forwarded, so a callback cannot tell which slot fired or
    /// why a failure happened.
    /// </summary>
    void OnSpLashPresentSuccess(string slotId)
    {
        if (OnSplashCallback != null)
            OnSplashCallback(AdState.Presented);
    }
    void OnSplashPresentFailed(string slotId, string error)
    {
        if (OnSplashCallback != null)
            OnSplashCallback(AdState.PresentFailed);
    }
    void OnSplashAdClicked(string slotId)
    {
        if (OnSplashCallback != null)
            OnSplashCallback(AdState.Clicked);
    }
    void OnSplashClosed(string slotId)
    {
        if (OnSplashCallback != null)
            OnSplashCallback(AdState.Closed);
    }

    void OnInterstitialLoadSuccess(string slotId)
    {
        if (OnInterstitialLoadCallback != null)
            OnInterstitialLoadCallback(AdState.Loaded);
    }
    void OnInterstitialLoadFailed(string slotId, string error)
    {
        if (OnInterstitialLoadCallback != null)
            OnInterstitialLoadCallback(AdState.LoadFailed);
    }
    void OnInterstitialADPresent(string slotId)
    {
        if (OnInterstitialCallback != null)
            OnInterstitialCallback(AdState.Presented);
    }
    void OnInterstitialAdPresentFailed(string slotId, string error)
    {
        if (OnInterstitialCallback != null)
            OnInterstitialCallback(AdState.PresentFailed);
    }
    void OnInterstitialClick(string slotId)
    {
        if (OnInterstitialCallback != null)
            OnInterstitialCallback(AdState.Clicked);
    }
    /// <summary>
    /// After reporting the close, the same slot is loaded again so the next show can find it ready.
    /// This also replaces any pending load callback with one that does nothing.
    /// </summary>
    void OnInterstitialClosed(string slotId)
    {
        if (OnInterstitialCallback != null)
            OnInterstitialCallback(AdState.Closed);
        LoadInterstitial(slotId);
    }

    void OnRewardVideoPresent()
    {
        if (OnRewardVideoCallback != null)
            OnRewardVideoCallback(AdState.Presented);
    }
    void OnRewardVideoPresentFail(string error)
    {
        if (OnRewardVideoCallback != null)
            OnRewardVideoCallback(AdState.PresentFailed);
    }
    /// <summary>
    /// Completion maps to Rewarded and skip maps to Closed; these SDK events carry no slot id.
    /// </summary>
    void OnRewardVideoComplete()
    {
        if (OnRewardVideoCallback != null)
            OnRewardVideoCallback(AdState.Rewarded);
    }
    void OnRewardVideoSkip()
    {
        if (OnRewardVideoCallback != null)
            OnRewardVideoCallback(AdState.Closed);
    }

    void OnBannerLoadSuccess(string slotId)
    {
        if (OnBannerLoadCallback != null)
            OnBannerLoadCallback(AdState.Loaded);
    }
    void OnBannerLoadFailed(string slotId, string error)
    {
        if (OnBannerLoadCallback != null)
            OnBannerLoadCallback(AdState.LoadFailed);
    }

    void OnBannerPresent(string slotId)
    {
        if (OnBannerCallback != null)
            OnBannerCallback(AdState.Presented);
    }
    void OnBannerRemoved(string slotId)
    {
        if (OnBannerCallback != null)
            OnBannerCallback(AdState.Closed);
    }

    /// <summary>
    /// Awake stops duplicate hubs before Init, so a second hub from a reloaded scene adds no extra
    /// handlers.
    /// </summary>
    void SetupAdsDelegate()
    {
        APSDK.splashPresentSuccess += OnSpLashPresentSuccess;
        APSDK.splashPresentFail += OnSplashPresentFailed;
        APSDK.splashADClick += OnSplashAdClicked;
        APSDK.splashADDismiss += OnSplashClosed;

        APSDK.interstitialADLoadSuccess += OnInterstitialLoadSuccess;
        APSDK.interstitialADLoadFail += OnInterstitialLoadFailed;
        APSDK.interstitialADClick += OnInterstitialClick;
        APSDK.interstitialADPresent += OnInterstitialADPresent;
        APSDK.interstitialShowFail += OnInterstitialAdPresentFailed;
        APSDK.interstitialADDismiss += OnInterstitialClosed;

        APSDK.rewardVideoADPresentSuccess += OnRewardVideoPresent;
        APSDK.rewardVideoADPresentFail += OnRewardVideoPresentFail;
        APSDK.rewardVideoADPresentComplete += OnRewardVideoComplete;
        APSDK.rewardVideoADPresentSkip += OnRewardVideoSkip;

        APSDK.bannerLoadComplete += OnBannerLoadSuccess;
        APSDK.bannerLoadFailed += OnBannerLoadFailed;
        APSDK.bannerPresentScreen += OnBannerPresent;
        APSDK.bannerPresentScreenDismissed += OnBannerRemoved;
    }
    #endregion

    #region Interstitial

    /// <summary>
    /// An index past the end falls back to the first id: with three ids, index 5 returns ids[0],
    /// while a negative index throws. A missing or empty list logs an error and returns a single
    /// space, which callers pass on as an id.
    /// </summary>
    public static string GetInterstitialId(int index)
    {
        if (_instance.valvalioConfig.interstitialIds == null  ||  _instance.valvalioConfig.interstitialIds.Length == 0)
        {
            Debug.LogError("The ads config is null, please add a valid ads config!");
            return " ";
        }

        var ids = _instance.valvalioConfig.interstitialIds;
        return index >= ids.Length ? ids[0] : ids[index];
    }

    /// <summary>
    /// Each load goes through LoadInterstitial and replaces the shared load callback, and none of
    /// these loads carries success or failure actions.
    /// </summary>
    void LoadAllInterstitial()
    {
        foreach (var slotId in valvalioConfig.interstitialIds)
        {
            LoadInterstitial(slotId);
        }
    }

    #endregion

    #region API

    public static bool IsRewardVideoAvailable()
    {
        return APSDK.isRewardVideoADAvaliable();
    }

    public static bool IsInterstitialAvailable(string slotId)
    {
        return APSDK.isInterstitialAvaliable(slotId);
    }

    /// <summary>
    /// There is one shared load callback, so starting a load discards the actions of any earlier
    /// load still in flight. Whichever load the SDK reports next runs the latest actions.
    /// </summary>
    static void LoadInterstitial(string slotId, Action loadSuccess=null, Action loadFailed=null)
    {
        OnInterstitialLoadCallback = null;
        OnInterstitialLoadCallback = (AdState state) =>
        {
            if (state == AdState.Loaded)
            {
                if(loadSuccess!=null) loadSuccess();
            }
            else if (state == AdState.LoadFailed)
            {
                if(loadFailed != null) loadFailed();
            }
        };
        APSDK.loadInterstitial(slotId);
    }

    /// <summary>
    /// The Interstitial route reaches the Action&lt;AdState&gt; overload, which skips the
    /// 120-second throttle.
    /// </summary>
    public static void ShowAd(AdType type, string slotId ="", Action<AdState> callback = null)
    {
        switch (type)
        {
            case AdType.Splash:
                ShowSplash(slotId, callback);
                break;
            case AdType.Interstitial:
                ShowInterstitial(slotId, callback);
                break;
            case AdType.RewardVideo:
                ShowRewardVideo(callback);
                break;
            default:
                break;
        }
    }

    public static void ShowSplash(string slotId, Action<AdState> callback = null)
    {
        // A null or empty slot returns before the callback is stored, so that caller is never
        // notified.
        if (string.IsNullOrEmpty(slotId))
            return;

        OnSplashCallback = callback;

        APSDK.showSplash(slotId);
    }

    public static void ShowInterstitial(string slotId, Action<AdState> callback)
    {
        // When the ad is not ready, a load starts and the call returns without storing or invoking
        // the callback, so the caller must try again later.
        if (!IsInterstitialAvailable(slotId))
        {
            LoadInterstitial(slotId);
            return;
        }

        OnInterstitialCallback = callback;
        APSDK.showInterstitial(slotId);
    }

    private void FixedUpdate()
    {
        if (m_IsShowInterstitial == false)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so this sums scaled game
            // time. With a 0.02 step, the gate opens after 6000 calls.
            m_ShowInterstitialTime += Time.deltaTime;
            if (m_ShowInterstitialTime >= 120)
                m_IsShowInterstitial = true;
        }
    }

    public static void ShowInterstitial(string slotId = "", Action closeCb = null)
    {
        // The gate is spent before availability is checked, so even an ad that was not loaded
        // restarts the 120-second wait.
        if (m_IsShowInterstitial == true)
        {
            m_ShowInterstitialTime = 0;
            m_IsShowInterstitial = false;
        }
        else
            return;
        // Only the exact empty string selects the first configured id; null passes through
        // unchanged.
        if (slotId == "")
            slotId = GetInterstitialId(0);

        if (!IsInterstitialAvailable(slotId))
        {
            LoadInterstitial(slotId);
            return;
        }

        // Only Closed reaches closeCb; the presented, clicked and failure states are dropped.
        OnInterstitialCallback = (AdState state) =>
        {
            if (state == AdState.Closed)
            {
                if (closeCb != null) closeCb();
            }
        }; EventPush.PushEvent("ShowInterstitial");
        APSDK.showInterstitial(slotId);
    }

    public static void ShowRewardVideo(Action<AdState> callback)
    {
        OnRewardVideoCallback = callback;
        APSDK.showRewardVideoAD();
    }

    public static void ShowRewardVideo(Action rewardCb = null, Action closeCb = null, Action presentCb = null)
    {
        // The event is pushed even when no video is ready. In that case the method returns and
        // none of the callbacks runs.
        EventPush.PushEvent("ShowRewardVideo");
        if (!IsRewardVideoAvailable())
        {
            return;
        }

        // PresentFailed matches no branch, so a failed presentation calls none of the actions.
        OnRewardVideoCallback = (AdState state) =>
        {
            if (state == AdState.Presented)
            {
                if (presentCb != null) presentCb();
            }
            else if (state == AdState.Rewarded)
            {
                if (rewardCb != null) rewardCb();
            }
            else if (state == AdState.Closed)
            {
                if (closeCb != null) closeCb();
            }
        };

        APSDK.showRewardVideoAD();
    }

    public static void LoadAndShowBanner(string slotId, APSDK.BANNER_SIZE bannerSize, int x, int y, Action presentCb = null, Action closeCb = null)
    {
        // Replaces the banner callback, so only the latest banner call gets present and close
        // notices. Load results go to the separate load callback.
        OnBannerCallback = null;
        OnBannerCallback = (AdState state) =>
        {
            if (state == AdState.Presented)
            {
                if (presentCb != null) presentCb();
            }
            else if (state == AdState.Closed)
            {
                if (closeCb != null) closeCb();
            }
        };
        APSDK.loadAndPresentBanner(slotId, bannerSize, x, y);
    }

    public static void ShowBanner(string slotId)
    {
        APSDK.showBanner(slotId);
    }

    public static void HideBanner(string slotId)
    {
        APSDK.hideBanner(slotId);
    }
    
    public static void DestroyBanner(string slotId)
    {
        APSDK.removeAndDestroyBanner(slotId);
    }

    public static void ShowNative(string slotId)
    {

    }

    #endregion



    #endregion
    #endregion
    #region MonoBehaviour

    void Awake()
    {
        // A second hub from a reloaded scene is disabled and destroyed without taking over.
        if (_instance)
        {
            enabled = false;
            Destroy(gameObject);
            return;
        }

        _instance = this;

        DontDestroyOnLoad(gameObject);

        Init();

    }

    void Init()
    {
        // The config is resolved and all handlers are attached before APSDK.init reads appInfo. If
        // no config was found, that read throws.
        InitAds();
        InitPayment();
        APSDK.init(valvalioConfig.appInfo);
    }

    void Start()
    {
        // Preloading runs in Start, which comes after every Awake and so after APSDK.init has run
        // in this hub's Awake.
        LoadAllInterstitial();
    }
    #endregion

    #region Payment
    public enum CheckOrderState
    {
        Failed = 0,
        Completed = 1,
        Incomplete = 2,
        Duplicated = 3,
    }
    /// <summary>
    /// Order ids awaiting verification. They are mirrored to PlayerPrefs under PendingOrders as one
    /// comma-joined string, so an id containing a comma would come back split.
    /// </summary>
    private List<string> pendingOrders = new List<string>();
    public static event Action<bool> PaymentCallBack;
    public static event Action<CheckOrderState> CheckOrderCallback;

    #region Delegate
    void SetupPaymentDelegates()
    {
        APSDK.PaySuccess += OnPaymentSuccess;
        APSDK.PayFailed += OnPaymentFailed;

        APSDK.CheckOrderFailed += OnCheckOrderFailed;
        APSDK.CheckResultOrderCompleted += OnCheckOrderCompleted;
        APSDK.CheckResultOrderNotCompleted += OnCheckOrderIncomplete;
        APSDK.CheckResultOrderCompletedAndHasAlreadyCheckedBefore += OnCheckOrderDuplicated;
    }
    #endregion
    #region API

    void InitPayment()
    {
        // An absent key yields an empty string, which leaves the list empty.
        OrdersToList(PlayerPrefs.GetString("PendingOrders"));
        SetupPaymentDelegates();
    }

    void OnPaymentSuccess(string iapId, string orderId)
    {
        if (PaymentCallBack != null) PaymentCallBack(true);
    }

    void OnPaymentFailed(string iapId, string orderId, int errorCode, string errorMessage)
    {
        if (PaymentCallBack != null) PaymentCallBack(false);
    }

    /// <summary>
    /// paymentSuccess is invoked without a null check, so it must be non-null. The stored callback
    /// is reset first, so only this call's actions answer the next payment result.
    /// </summary>
    public static void Pay(string iapId, Action paymentSuccess, Action paymentFailed = null)
    {
        PaymentCallBack = null;
        PaymentCallBack += (bool success) =>
        {
            if (success)
            {
                paymentSuccess();
            }
            else
            {
                if (paymentFailed != null)
                    paymentFailed();
            }
        };
        var orderId = GenerateOrderId(iapId);
        ElvoTro.APSDK.pay(iapId, orderId);
    }

    private static string GenerateOrderId(string iapId)
    {
        // Builds the local time in the current culture's general format, then a bar, then the iap
        // id. That format stops at seconds, so the same id bought twice within one second gets the
        // same order id.
        var sb = new StringBuilder();
        sb.Append(DateTime.Now.ToString(CultureInfo.CurrentCulture));
        sb.Append("|");
        sb.Append(iapId);
        var result = sb.ToString();
        sb.Clear();
        return result;
    }

    /// <summary>
    /// A failed check leaves the order pending, so the next CheckOrder asks about it again; the
    /// other three outcomes remove it.
    /// </summary>
    void OnCheckOrderFailed(string orderId)
    {
        if (CheckOrderCallback != null)
            CheckOrderCallback(CheckOrderState.Failed);
    }

    void OnCheckOrderCompleted(string orderId)
    {
        if (CheckOrderCallback != null)
            CheckOrderCallback(CheckOrderState.Completed);
        SetPendingOrder(orderId, false);
    }

    void OnCheckOrderIncomplete(string orderId)
    {
        if (CheckOrderCallback != null)
            CheckOrderCallback(CheckOrderState.Incomplete);
        SetPendingOrder(orderId, false);
    }

    void OnCheckOrderDuplicated(string orderId)
    {
        if (CheckOrderCallback != null)
            CheckOrderCallback(CheckOrderState.Duplicated);
        SetPendingOrder(orderId, false);
    }

    private static void SetPendingOrder(string orderId, bool adding)
    {
        // Adding appends even a duplicate id. Removal drops only the first match and does nothing
        // for unknown ids. Either way, the whole list is rewritten and saved at once.
        if (adding)
            _instance.pendingOrders.Add(orderId);
        else
        if (_instance.pendingOrders.Contains(orderId))
            _instance.pendingOrders.Remove(orderId);

        var orderStr = OrdersToString(_instance.pendingOrders);
        PlayerPrefs.SetString("PendingOrders", orderStr);
        PlayerPrefs.Save();
    }

    public static void CheckOrder()
    {
        for (var i = 0; i < _instance.pendingOrders.Count; i++)
        {
            APSDK.checkOrder(_instance.pendingOrders[i]);
        }
    }

    private static StringBuilder _stringBuilder = new StringBuilder();

    public static string OrdersToString(List<string> list)
    {
        // Joins the items with commas between them: [a, b, c] gives a,b,c, and an empty list gives
        // the empty string.
        for (var i = 0; i < list.Count; i++)
        {
            _stringBuilder.Append(list[i]);
            if (i != list.Count - 1) _stringBuilder.Append(",");
        }
        var result = _stringBuilder.ToString();
        _stringBuilder.Clear();
        return result;
    }


    void OrdersToList(string orderStr)
    {
        // Empty pieces are dropped, so a,,b gives [a, b]. If nothing is left, the existing list is
        // kept.
        var ordersArr = orderStr.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        if (ordersArr.Length != 0)
        {
            pendingOrders = ordersArr.ToList();
        }
    }
    #endregion
    #endregion
}

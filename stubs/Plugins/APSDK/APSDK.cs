// Stand-in for the publisher's ad and payment SDK (APSDK, not available from a registry here): no ad is ever loaded or shown and no payment is made, unless a test turns on a switch below.
using System;
using System.Collections.Generic;
using AppicPlay;
using UnityEngine;

namespace ElvoTro
{
    // Every call is logged; every result is reported at once through the matching event.
    public class APSDK
    {
        public enum BANNER_SIZE { BANNER_SIZE_320x50, BANNER_SIZE_300x250, BANNER_SIZE_SMART }

        // For tests only; nothing in the game or the stand-in sets them.
        public static bool TestPaymentsSucceed = false;
        public static bool TestRewardVideoWatched = false;

        public static event Action<string> splashPresentSuccess, splashADClick, splashADDismiss;
        public static event Action<string, string> splashPresentFail;
        public static event Action<string> interstitialADLoadSuccess, interstitialADClick, interstitialADPresent, interstitialADDismiss;
        public static event Action<string, string> interstitialADLoadFail, interstitialShowFail;
        public static event Action rewardVideoADPresentSuccess, rewardVideoADPresentComplete, rewardVideoADPresentSkip;
        public static event Action<string> rewardVideoADPresentFail;
        public static event Action<string> bannerLoadComplete, bannerPresentScreen, bannerPresentScreenDismissed;
        public static event Action<string, string> bannerLoadFailed;

        public static event Action<string, string> PaySuccess;
        public static event Action<string, string, int, string> PayFailed;
        public static event Action<string> CheckOrderFailed, CheckResultOrderCompleted, CheckResultOrderNotCompleted, CheckResultOrderCompletedAndHasAlreadyCheckedBefore;
        public static event Action<string, string, Dictionary<string, object>> RedeemSuccess;
        public static event Action<string, int, string> RedeemFailed;
        public static event Action<List<APIAP>> IAPLoadSuccess;
        public static event Action<int, string> IAPLoadFailed;

        const string NoAd = "no ad available", NoStore = "no payment service available";
        static string appInfo = "";
        // orders paid while TestPaymentsSucceed was on, and whether a check has already reported them
        static readonly Dictionary<string, bool> paidOrders = new Dictionary<string, bool>();

        static void Log(string msg) { Debug.Log("[APSDK stand-in] " + msg); }

        public static void init(string appInfo) { APSDK.appInfo = appInfo ?? ""; Log("init " + appInfo); }
        // The channel id is the part after the last '-' of the init string ("appID-channelID").
        public static string getChannelID() { Log("getChannelID"); int dash = appInfo.LastIndexOf('-'); return dash < 0 ? "" : appInfo.Substring(dash + 1); }
        public static void pauseGame() { Log("pauseGame"); }
        public static void exitGame() { Log("exitGame"); }

        public static void showSplash(string slotId) { Log("showSplash " + slotId); if (splashPresentFail != null) splashPresentFail(slotId, NoAd); }

        public static bool isInterstitialAvaliable(string slotId) { Log("isInterstitialAvaliable " + slotId + ": false"); return false; }
        public static void loadInterstitial(string slotId) { Log("loadInterstitial " + slotId); if (interstitialADLoadFail != null) interstitialADLoadFail(slotId, NoAd); }
        public static void showInterstitial(string slotId) { Log("showInterstitial " + slotId); if (interstitialShowFail != null) interstitialShowFail(slotId, NoAd); }

        public static bool isRewardVideoADAvaliable() { Log("isRewardVideoADAvaliable: " + TestRewardVideoWatched); return TestRewardVideoWatched; }
        public static void showRewardVideoAD()
        {
            Log("showRewardVideoAD" + (TestRewardVideoWatched ? ": watched (test switch)" : ": none"));
            if (!TestRewardVideoWatched) { if (rewardVideoADPresentFail != null) rewardVideoADPresentFail(NoAd); return; }
            if (rewardVideoADPresentSuccess != null) rewardVideoADPresentSuccess();
            if (rewardVideoADPresentComplete != null) rewardVideoADPresentComplete();
        }

        public static void loadAndPresentBanner(string slotId, BANNER_SIZE size, int x, int y)
        {
            Log("loadAndPresentBanner " + slotId + " " + size + " at " + x + "," + y);
            if (bannerLoadFailed != null) bannerLoadFailed(slotId, NoAd);
        }
        public static void showBanner(string slotId) { Log("showBanner " + slotId); }
        public static void hideBanner(string slotId) { Log("hideBanner " + slotId); }
        public static void removeAndDestroyBanner(string slotId) { Log("removeAndDestroyBanner " + slotId); }

        public static void pay(string iapID, string orderID)
        {
            Log("pay " + iapID + " order " + orderID + (TestPaymentsSucceed ? ": paid (test switch)" : ": failed"));
            if (TestPaymentsSucceed)
            {
                if (orderID != null) paidOrders[orderID] = false;
                if (PaySuccess != null) PaySuccess(iapID, orderID);
            }
            else if (PayFailed != null) PayFailed(iapID, orderID, -1, NoStore);
        }

        public static void checkOrder(string orderID)
        {
            bool reported;
            bool paid = orderID != null && paidOrders.TryGetValue(orderID, out reported);
            Log("checkOrder " + orderID + (paid ? ": paid" : ": not paid"));
            if (!paid) { if (CheckResultOrderNotCompleted != null) CheckResultOrderNotCompleted(orderID); return; }
            reported = paidOrders[orderID];
            paidOrders[orderID] = true;
            var ev = reported ? CheckResultOrderCompletedAndHasAlreadyCheckedBefore : CheckResultOrderCompleted;
            if (ev != null) ev(orderID);
        }

        public static void redeemCode(string code) { Log("redeemCode " + code + ": failed"); if (RedeemFailed != null) RedeemFailed(code, -1, NoStore); }
        public static void loadIAPList(int timeoutMs) { Log("loadIAPList " + timeoutMs + ": failed"); if (IAPLoadFailed != null) IAPLoadFailed(-1, NoStore); }
    }
}

namespace AppicPlay
{
    public class APIAP
    {
        public string iapID;
        public string channelIAPID;
        public string productName;
        public string price;
    }

    // The same SDK under its other namespace: static members are found through the derived class.
    public class APSDK : ElvoTro.APSDK { }
}

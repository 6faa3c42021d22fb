/*
 * Checks the rewarded-video and interstitial paths through CommunicationController,
 * VideoController and InterstitialController, with ElvoTro.APSDK.TestRewardVideoWatched deciding
 * whether a video counts as watched. Events fills null UnityEvent fields so the tests can attach
 * listeners and count calls. The first test also captures Engine.Logged output to tell which
 * interstitial branch ran.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class Job11_AdsAndRewardedVideo : World
{
    // Inspector events that the scene leaves empty.
    static T Events<T>(T c) { foreach (var f in typeof(T).GetFields()) if (f.FieldType == typeof(UnityEvent) && f.GetValue(c) == null) f.SetValue(c, new UnityEvent()); return c; }

    [Fact]
    public void Job11_AdsAndRewardedVideo_HintOnlyForAWatchedVideo_InterstitialPacedWithNoAdShown()
    {
        // Log lines are collected for the whole test and the handler is removed in finally, so
        // later tests do not append to this list.
        var log = new List<string>(); Action<string> keep = log.Add; Engine.Logged += keep;
        try
        {
            Job10_InAppPurchases.FreshSdk();
            var ppc = Obj("PPC"); PlayerPrefsController.instance = Add<PlayerPrefsController>(ppc);
            PlayerPrefsController.instance.coins = Add<Text>(Obj("Coins", ppc.transform));
            var comm = Add<CommunicationController>(Job10_InAppPurchases.Active(Obj("Comm")));
            var ic = Events(Add<InterstitialController>(Job10_InAppPurchases.Active(Obj("Interstitials"))));
            int levelsContinued = 0; ic.onNextLevelInterstitial.AddListener(() => levelsContinued++);
            var vc = Events(Add<VideoController>(Job10_InAppPurchases.Active(Obj("Video"))));
            var win = Job10_InAppPurchases.Active(Obj("YouWin")); var yw = Add<YouWinHelper>(win);
            yw.freeHint = Obj("FreeHint", win.transform); yw.continueBtn = Obj("Continue", win.transform);
            Add<Button>(yw.freeHint).onClick.AddPersistentListener(vc, "PlayVideoAdsAccepted", "HINT");
            var launch = Obj("Launch"); Add<APSDKLaunch>(launch).logText = Add<Text>(Obj("LaunchLog", launch.transform));
            Job10_InAppPurchases.Active(launch);
            Engine.Frame();
            Assert.Contains("APSDK init using appID: YOUR_APP_ID, channelID: test_ad", launch.GetComponent<APSDKLaunch>().logText.text);
            // These statics carry over between tests: reward becomes free_hint, the interstitial
            // counter 0, the last interstitial time DateTime.MinValue so any elapsed-time check
            // sees it as long past, and the watched-hint flag false.
            CommunicationController.reward = "free_hint"; CommunicationController.timesCalled = 0;
            CommunicationController.lastInterstitialTime = DateTime.MinValue; VideoController.hintVideoWatched = false;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

            yw.CheckAd();                                      // no video from the stand-in: Continue only
            Assert.True(yw.continueBtn.activeSelf); Assert.False(yw.freeHint.activeSelf);
            // The hint button is forced on so it can be pressed although CheckAd hid it; with no
            // watched video hintsLeft stays 0.
            yw.freeHint.SetActive(true); Press(yw.freeHint);   // asked anyway: nothing to watch, nothing given
            Assert.Equal(0, UnityEngine.PlayerPrefs.GetInt("hintsLeft"));
            try
            {
                ElvoTro.APSDK.TestRewardVideoWatched = true;
                yw.CheckAd();
                Assert.True(yw.freeHint.activeSelf); Assert.False(yw.continueBtn.activeSelf);
                Press(yw.freeHint);
            }
            finally { ElvoTro.APSDK.TestRewardVideoWatched = false; }
            // One watched video gives one hint and raises times_rw_watched to 1.
            Assert.Equal(1, UnityEngine.PlayerPrefs.GetInt("hintsLeft"));
            Assert.Equal(1, UnityEngine.PlayerPrefs.GetInt("times_rw_watched"));

            // Level changes: the watched hint video takes this ad slot, the next request passes the pacing; no ad either time.
            comm.ShowInterstitial("NEXT_LEVEL");
            Assert.Contains(log, l => l.StartsWith("interstitial_log - odgledan hint video"));
            comm.ShowInterstitial("NEXT_LEVEL");
            Assert.Contains(log, l => l.StartsWith("interstitial_log - POZVAO"));
            // onNextLevelInterstitial fires on both calls, so the level continues each time
            // although neither call logs showInterstitial.
            Assert.Equal(2, levelsContinued);
            Assert.DoesNotContain(log, l => l.Contains("showInterstitial"));
            Assert.Empty(Debug.errors);
        }
        finally { Engine.Logged -= keep; }
    }

    [Fact]
    public void SpinVideo_ThroughTheBridge_GivesTheSpinOnlyWhenWatched()
    {
        Job10_InAppPurchases.FreshSdk();
        Add<CommunicationController>(Job10_InAppPurchases.Active(Obj("Comm")));
        var vc = Events(Add<VideoController>(Job10_InAppPurchases.Active(Obj("Video"))));
        int spins = 0; vc.onSpinVideoWatched.AddListener(() => spins++);
        Engine.Frame();
        // With the switch off the spin video brings no onSpinVideoWatched call; with it on,
        // exactly one.
        vc.PlayVideoAds(VideoController.VideoLocationType.SPIN_VIDEO);
        Assert.Equal(0, spins);
        try
        {
            ElvoTro.APSDK.TestRewardVideoWatched = true;
            vc.PlayVideoAds(VideoController.VideoLocationType.SPIN_VIDEO);
        }
        finally { ElvoTro.APSDK.TestRewardVideoWatched = false; }
        Assert.Equal(1, spins);
    }
}

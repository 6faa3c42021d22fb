/*
 * Runs in-app purchases through button presses, ElvoTro.APSDK.TestPaymentsSucceed and the
 * PlayerPrefs they write. Every test first calls FreshSdk, which drops the SDK's static handlers
 * and adds a new hub, and AfterBuy builds the result panel whose nested label receives the coin
 * count. The success switch is turned on for one call at a time and turned off in a finally block,
 * so a failed assertion cannot leave payments succeeding for later tests.
 */
using System.Linq;
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Job10_InAppPurchases : World
{
    // One SDK per run, as on a phone: handlers of hubs from earlier tests are dropped.
    internal static void FreshSdk()
    {
        // Reflection finds every static non-public field of APSDK whose type is a delegate type
        // and sets it to null, so callbacks registered in earlier tests no longer fire; the new
        // hub is created only after this clearing.
        foreach (var f in typeof(ElvoTro.APSDK).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
        Active(Obj("ValvalioHub")).AddComponent<ValvalioHub>();
    }
    /// <summary>
    /// Passing true to GetComponentsInChildren includes inactive descendants, so every child is
    /// switched on, not just the root.
    /// </summary>
    internal static GameObject Active(GameObject go) { foreach (var t in go.GetComponentsInChildren<Transform>(true)) t.gameObject.SetActive(true); return go; }

    // The after-purchase panel as the prefab has it: child 3 holds the labels (child 4 the coin count), child 4 the coins icon.
    internal static GameObject AfterBuy()
    {
        var ab = Obj("AfterBuy");
        for (int i = 0; i < 5; i++) Obj("c" + i, ab.transform);
        for (int i = 0; i < 13; i++) Obj("l" + i, ab.transform.GetChild(3));
        Add<Text>(ab.transform.GetChild(3).GetChild(4).gameObject);
        return ab;
    }

    [Fact]
    public void Job10_InAppPurchases_UnpaidCreditsNothing_PaidCreditsThePack_OfflineShowsNoConnection()
    {
        FreshSdk();
        var ppc = Obj("PPC"); PlayerPrefsController.instance = Add<PlayerPrefsController>(ppc);
        PlayerPrefsController.instance.coins = Add<Text>(Obj("Coins", ppc.transform));
        var commGo = Obj("Comm"); var comm = Add<CommunicationController>(commGo);
        comm.noConnectionScreen = Obj("NoConnection"); comm.AfterBuy = AfterBuy();
        commGo.SetActive(true);
        // The persistent listener calls Buy_Consumable_InApp with the string argument paket1, the
        // same route a scene button takes when Press clicks it.
        var pack = Active(Obj("Paket1")); Add<Button>(pack).onClick.AddPersistentListener(comm, "Buy_Consumable_InApp", "paket1");
        Engine.Frame();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        Press(pack);
        Assert.Equal(0, PlayerPrefsX.GetLong("coins"));
        Assert.False(comm.AfterBuy.activeSelf);
        Assert.Equal(0, UnityEngine.PlayerPrefs.GetInt("package_bought"));

        try
        {
            ElvoTro.APSDK.TestPaymentsSucceed = true;
            Press(pack);
        }
        finally { ElvoTro.APSDK.TestPaymentsSucceed = false; }
        // The paid press raises the stored coins from 0 to 3000, shows 3000 in both the shared
        // coins label and the panel's l4 label, and sets package_bought to 1.
        Assert.Equal(3000, PlayerPrefsX.GetLong("coins"));
        Assert.Equal("3000", PlayerPrefsController.instance.coins.text);
        Assert.True(comm.AfterBuy.activeSelf);
        Assert.Equal("3000", comm.AfterBuy.transform.GetChild(3).GetChild(4).GetComponent<Text>().text);
        Assert.Equal(1, UnityEngine.PlayerPrefs.GetInt("package_bought"));

        Application.internetReachability = NetworkReachability.NotReachable;
        Press(pack);
        Assert.True(comm.noConnectionScreen.activeSelf);
        Assert.Equal(3000, PlayerPrefsX.GetLong("coins"));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void APSDKPubTest_SampleScreen_LogsPayAndRedeem_AndAPaidOrderChecksAsCompleted()
    {
        FreshSdk();
        var go = Obj("PubTest"); var pub = Add<APSDKPubTest>(go);
        pub.logText = Add<Text>(Obj("Log", go.transform)); pub.logText.text = "";
        Active(go); Engine.Frame();
        pub.pay(); pub.redeemCode();
        Assert.Contains("payfailed: iapID: testIAPID", pub.logText.text);
        Assert.Contains("redeemFailed, redeemCode:YOUR_REDEEM_CODE", pub.logText.text);
        try
        {
            ElvoTro.APSDK.TestPaymentsSucceed = true;
            pub.pay();
        }
        finally { ElvoTro.APSDK.TestPaymentsSucceed = false; }
        // checkOrder runs after the switch is off again, yet the log still ends in orderCompleted
        // for the order paid just before.
        pub.checkOrder();
        Assert.Contains("paySuccess: iapID: testIAPID", pub.logText.text);
        Assert.EndsWith(", orderCompleted\n", pub.logText.text);
    }

    // The double-coins offer as a first-launch player (old in-app items) meets it: out of hints and coins on a listed
    // level in a listed country. The offer counts down, buys nothing unpaid, credits 40000 paid, and ends on time.
    [Fact]
    public void SpecialOffer_DoubleCoins_CountsDown_CreditsOnlyWhenPaid_AndExpires()
    {
        FreshSdk();
        Text T(string n, Transform p = null) => Add<Text>(Obj(n, p));
        var ppc = Obj("PPC"); PlayerPrefsController.instance = Add<PlayerPrefsController>(ppc); PlayerPrefsController.instance.coins = T("Coins", ppc.transform);
        var commGo = Obj("Comm"); var comm = Add<CommunicationController>(commGo); comm.AfterBuy = AfterBuy();
        // Each of these Text arrays gets a single entry, so code that fills them finds a target
        // instead of a null array.
        comm.paket3_old_cenaText = new[] { T("a") }; comm.paket1cenaText = new[] { T("b") }; comm.paketSpecialCenaText = new[] { T("c") };
        comm.paket3cenaText = new[] { T("d") }; comm.paketSpecial_1_CenaText = new[] { T("e") };
        // Clearing the static instance lets the new RasporedNivoa take its place; progress 40 is
        // stored before FixLevels builds finalList, whose entry 28 becomes the current level
        // below.
        RasporedNivoa.instance = null; UnityEngine.PlayerPrefs.SetInt("progress", 40);
        var rasp = Active(Obj("Raspored")).AddComponent<RasporedNivoa>(); rasp.FixLevels();
        Add<GeoLocationHelper>(Obj("Geo"));                       // not started: no address lookup
        var tabs = Obj("ShopTabs"); var slh = Add<ShopLevelHelper>(tabs);
        // Every public GameObject field of ShopLevelHelper gets a child named after the field, so
        // coins and hints, asserted below, exist.
        foreach (var f in typeof(ShopLevelHelper).GetFields().Where(f => f.FieldType == typeof(GameObject))) f.SetValue(slh, Obj(f.Name, tabs.transform));
        var sotGo = Obj("OfferTimer"); var sot = Add<SpecialOfferTimer>(sotGo); sot.hoursBetweenSpins = 24; sot.specialOfferTimerText = new[] { T("ShopTimer", sotGo.transform) };
        CoinHelper Shop() { var ch = Add<CoinHelper>(Obj("Shop")); ch.shopOffers = Enumerable.Range(0, 13).Select(i => Obj("offer" + i, ch.transform)).ToArray(); return ch; }
        sot.coinHelperStart = Shop(); sot.coinHelperLevel = Shop();
        var soGo = Obj("SpecialOffer"); var so = Add<SpecialOffer>(soGo);
        // Every public Text and GameObject field of SpecialOffer, timerText, doubleCoins and
        // special_3000 among them, gets its own child object.
        foreach (var f in typeof(SpecialOffer).GetFields()) { if (f.FieldType == typeof(Text)) f.SetValue(so, T(f.Name, soGo.transform)); if (f.FieldType == typeof(GameObject)) f.SetValue(so, Obj(f.Name, soGo.transform)); }
        var buy = Obj("Buy", soGo.transform); Add<Button>(buy).onClick.AddPersistentListener(so, "PozoviKupovinu", "doubleCoins");
        CoinHelper.showOldInapps = true; Application.systemLanguage = SystemLanguage.Korean;
        SpecialOffer.forLimitedTime = "For limited time";   // a language switch in another test may have replaced it
        try
        {
            // Everything is switched on, then the offer panel is switched off again, so the show
            // call below is what makes it visible.
            Active(commGo); Active(tabs); Active(sotGo); Active(soGo); soGo.SetActive(false);
            Engine.Frame();
            LevelController.currentLevelID = rasp.finalList[28].index;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            so.ProveriIUpaliSpecialOffer("no_hints");
            Engine.Seconds(2.1f);
            Assert.True(so.doubleCoins.activeSelf); Assert.False(so.special_3000.activeSelf);
            Assert.Equal(2, UnityEngine.PlayerPrefs.GetInt("current_offer"));
            // hoursBetweenSpins is 24, so the countdown starts at 24:00:00 and about two seconds
            // later reads 23:59:5x.
            Assert.StartsWith("For limited time 23:59:5", so.timerText.text);
            Assert.True(sot.coinHelperStart.shopOffers[8].activeSelf); Assert.False(sot.coinHelperStart.shopOffers[9].activeSelf);
            Assert.True(slh.coins.activeSelf); Assert.False(slh.hints.activeSelf);   // the shop will open on its coins tab

            Press(buy);
            // The unpaid press closes the offer panel and credits 0 coins, so the panel is
            // reopened for the paid press, which stores 40000.
            Assert.False(soGo.activeSelf); Assert.Equal(0, PlayerPrefsX.GetLong("coins"));
            soGo.SetActive(true);
            try { ElvoTro.APSDK.TestPaymentsSucceed = true; Press(buy); } finally { ElvoTro.APSDK.TestPaymentsSucceed = false; }
            Assert.Equal(40000, PlayerPrefsX.GetLong("coins"));

            // 0.001 hours is 3.6 seconds, so five seconds later the offer is over: current_offer
            // drops from 2 to 0 and offers 8 and 9 in the start shop swap visibility.
            sot.hoursBetweenSpins = 0.001; sot.StartCountingDoubleCoinsOffer();   // a 3.6 s offer runs out
            Engine.Seconds(5);
            Assert.Equal(0, UnityEngine.PlayerPrefs.GetInt("current_offer"));
            Assert.False(sot.coinHelperStart.shopOffers[8].activeSelf); Assert.True(sot.coinHelperStart.shopOffers[9].activeSelf);
            Assert.Empty(Debug.errors);
        }
        finally { CoinHelper.showOldInapps = false; Application.systemLanguage = SystemLanguage.English; }
    }
}

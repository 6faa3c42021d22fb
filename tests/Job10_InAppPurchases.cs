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
        foreach (var f in typeof(ElvoTro.APSDK).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
        Active(Obj("ValvalioHub")).AddComponent<ValvalioHub>();
    }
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
        pub.checkOrder();
        Assert.Contains("paySuccess: iapID: testIAPID", pub.logText.text);
        Assert.EndsWith(", orderCompleted\n", pub.logText.text);
    }
}

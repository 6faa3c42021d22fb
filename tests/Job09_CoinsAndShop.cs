/*
 * Tests coin and shop bookkeeping through PlayerPrefsController, plus the screen hiding done by
 * NoConnectionShop. HelpButton builds a button in the prefab's layout, and Launch creates a
 * controller with two coin labels and the screens it drives, activates it and runs one frame, so
 * each call acts as one app start. The first test checks the first-run values, buys a hint pack,
 * tries a single skip and then launches again to show that the bonus is not repeated. The second
 * test hides screens for "rateDialog" and expects every screen back once the dialog is disabled.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Job09_CoinsAndShop : World
{
    /// <summary>
    /// Activates the object and each descendant, including inactive ones, and then returns the same
    /// object.
    /// </summary>
    static GameObject Active(GameObject go) { foreach (var t in go.GetComponentsInChildren<Transform>(true)) t.gameObject.SetActive(true); return go; }
    static Text Label(string name, Transform parent = null) { return Add<Text>(Obj(name, parent)); }

    // A help-screen button as the prefab has it: a label, and the counter at child 7 / child 1; five inspector listeners.
    static Button HelpButton(string name)
    {
        var go = Obj(name); var b = Add<Button>(go);
        // Five placeholder listeners with a null target fill the listener slots.
        for (int i = 0; i < 5; i++) b.onClick.AddPersistentListener(null, "None");
        for (int i = 0; i < 8; i++) Label("c" + i, go.transform);
        // "x" comes first under child 7, so "count" becomes child 1, which is where the assertions
        // read the counter.
        Obj("x", go.transform.GetChild(7)); Label("count", go.transform.GetChild(7));
        return b;
    }

    PlayerPrefsController Launch(HelpScreen hs, GameObject getSkip, GameObject shop)
    {
        var go = Obj("PPC"); var ppc = Add<PlayerPrefsController>(go);
        ppc.coins = Label("Coins", go.transform); ppc.coins2 = Label("Coins2", go.transform);
        ppc.hs = hs; ppc.helpScreen = hs.gameObject; ppc.getHintScreen = Obj("GetHint"); ppc.getSkipScreen = getSkip; ppc.shopScreen = shop;
        Active(go); Engine.Frame();
        return ppc;
    }

    [Fact]
    public void Job09_CoinsAndShop_FirstRunBonus_HintBoughtInTheShop_ShopShownWhenShort()
    {
        Add<CommunicationController>(Obj("Comm"));
        Active(Obj("Raspored")).AddComponent<RasporedNivoa>();
        // The flag is set for this test and cleared again at its end.
        Level.doorOpened = true;
        var hsGo = Obj("HelpScreen"); var hs = Add<HelpScreen>(hsGo);
        hs.useHintBtn = HelpButton("UseHint"); hs.useSkipBtn = HelpButton("UseSkip");
        hs.useHintBtn.transform.SetParent(hsGo.transform, false); hs.useSkipBtn.transform.SetParent(hsGo.transform, false);
        hs.repeatHintObj = Obj("Repeat"); hs.askUsObject = Obj("AskUs");
        var getSkip = Active(Obj("GetSkip")); var shop = Obj("Shop");
        hs.ShopScreen = shop; hs.close = HelpButton("Close").gameObject; HelpScreen.useHint = "Use hint";
        Active(hsGo);

        var ppc = Launch(hs, getSkip, shop);
        // On first launch the test expects 500 coins, 1 hint and 1 skip.
        Assert.Equal(500, PlayerPrefsX.GetLong("coins"));
        Assert.Equal("500", ppc.coins.text);
        Assert.Equal(1, UnityEngine.PlayerPrefs.GetInt("hintsLeft"));
        Assert.Equal(1, UnityEngine.PlayerPrefs.GetInt("skipsLeft"));

        hs.ActivateShopFromHere("level");             // the shop opened from the help screen hides it
        Assert.True(shop.activeSelf); Assert.False(hsGo.activeSelf);
        // BuyFromShop(5) is expected to take coins from 500 to 300, raise hints from 1 to 2, and
        // update both the coin label and the hint counter.
        var hintPack = Active(Obj("HintPack")); Add<Button>(hintPack).onClick.AddPersistentListener(ppc, "BuyFromShop", 5);
        Press(hintPack);
        Assert.Equal(300, PlayerPrefsX.GetLong("coins"));
        Assert.Equal("300", ppc.coins.text);
        Assert.Equal(2, UnityEngine.PlayerPrefs.GetInt("hintsLeft"));
        Assert.Equal("2", hs.useHintBtn.transform.GetChild(7).GetChild(1).GetComponent<Text>().text);
        Assert.Equal("Use hint", hs.useHintBtn.GetComponentInChildren<Text>(true).text);
        shop.SetActive(false);

        // BuySingleSkip is expected to leave the coins at 300 and the skips at 1, hide the
        // get-skip screen and show the shop.
        var skipBtn = Active(Obj("BuySkip")); Add<Button>(skipBtn).onClick.AddPersistentListener(ppc, "BuySingleSkip");
        Press(skipBtn);
        Assert.Equal(300, PlayerPrefsX.GetLong("coins"));
        Assert.Equal(1, UnityEngine.PlayerPrefs.GetInt("skipsLeft"));
        Assert.False(getSkip.activeSelf); Assert.True(shop.activeSelf);

        Launch(hs, getSkip, shop);                     // a later launch: no second bonus
        Assert.Equal(300, PlayerPrefsX.GetLong("coins"));
        Assert.Empty(Debug.errors);
        Level.doorOpened = false;
    }

    [Fact]
    public void NoConnectionShop_ClosedOverTheRateDialog_BringsBackEveryScreenItHid()
    {
        var go = Obj("NoConnection"); var ncs = Add<NoConnectionShop>(go);
        // Ten screens, each made active, so that any the shop hides can be seen coming back.
        ncs.screens = Enumerable.Range(0, 10).Select(i => Active(Obj("Screen" + i))).ToArray();
        go.SetActive(true);
        // Opening from "rateDialog" and running two frames is expected to hide screens 0, 4 and 7.
        ncs.CheckFromWhere("rateDialog"); ncs.OnEnableDialog(); Engine.Frames(2);
        Assert.All(new[] { 0, 4, 7 }, i => Assert.False(ncs.screens[i].activeSelf));
        // Disabling the shop object is expected to reactivate every screen in the list.
        go.SetActive(false);
        Assert.All(ncs.screens, s => Assert.True(s.activeSelf));
    }
}

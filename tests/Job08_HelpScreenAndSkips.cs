/*
 * Checks the help screen's hint and skip buttons in a built level. BuildHelp runs as beforeStart
 * and creates the help screen, a shop with a close button, two counting buttons and a repeat-hint
 * object, then wires each button's listeners. The test reads counts and labels, spends the only
 * skip, and presses skip with none left to reach the shop. It then closes the shop back to help
 * and checks CheckLevelDialogs against "hintsLeft". withHints is cleared in finally, so it does
 * not stay set if the build throws.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using UPrefs = UnityEngine.PlayerPrefs;

public class Job08_HelpScreenAndSkips : LevelWorld
{
    GameObject help, shop, hintBtn, skipBtn;

    /// <summary>
    /// Lays out eight children c0 to c7, with the label Text on child 0. Child 7 gets an icon and
    /// then a "count" text, which makes the count child 7's child 1, as the Count helper in the
    /// test reads it.
    /// </summary>
    static GameObject CountButton(string name, Transform parent)
    {
        var b = Obj(name, parent); Add<Button>(b);
        for (int c = 0; c <= 7; c++) Obj("c" + c, b.transform).SetActive(true);
        Add<Text>(b.transform.GetChild(0).gameObject);                 // the label
        Obj("icon", b.transform.GetChild(7)).SetActive(true); TextObj("count", b.transform.GetChild(7));
        return b;
    }

    void BuildHelp()
    {
        help = Obj("HelpScreen");
        var hs = Add<HelpScreen>(help);
        shop = Obj("Shop");
        hs.ShopScreen = shop;
        hs.close = Obj("close", shop.transform);
        hs.close.SetActive(true);
        var close = Add<Button>(hs.close).onClick;                     // 0 close; 3, 4 back to the help screen
        close.AddPersistentListener(shop, "SetActive", false);
        close.AddPersistentListener(SoundsController.soundsController, "PlaySoundID", 0);
        close.AddPersistentListener(SoundsController.soundsController, "PlaySoundID", 0);
        close.AddPersistentListener(help, "SetActive", true);
        close.AddPersistentListener(shop, "SetActive", false);
        // Listeners 3 and 4 start in the Off state, while 0 to 2 stay active.
        for (int i = 3; i < 5; i++) close.SetPersistentListenerState(i, UnityEngine.Events.UnityEventCallState.Off);
        hintBtn = CountButton("useHint", help.transform); skipBtn = CountButton("useSkip", help.transform);
        hs.useHintBtn = hintBtn.GetComponent<Button>(); hs.useSkipBtn = skipBtn.GetComponent<Button>();
        hs.repeatHintObj = Obj("repeatHint", help.transform); Add<Button>(hs.repeatHintObj);
        // Eleven children are made so that child 10 exists to carry the image and text.
        for (int c = 0; c <= 10; c++) Obj("c" + c, hs.repeatHintObj.transform).SetActive(true);
        Add<Image>(hs.repeatHintObj.transform.GetChild(10).gameObject); TextObj("t", hs.repeatHintObj.transform.GetChild(10));
        hs.askUsObject = Obj("askUs", help.transform);
        hintBtn.SetActive(true); skipBtn.SetActive(true); hs.repeatHintObj.SetActive(true);
        // The inspector's listeners: 0 click sound, 1 to the shop, 2 use it, 3 close the help screen.
        var skip = hs.useSkipBtn.onClick;
        skip.AddPersistentListener(SoundsController.soundsController, "PlaySoundID", 0);
        skip.AddPersistentListener(hs, "ActivateShopFromHere", "skip");
        skip.AddPersistentListener(lc, "UseSkip");
        skip.AddPersistentListener(help, "SetActive", false);
        var hint = hs.useHintBtn.onClick;
        hint.AddPersistentListener(SoundsController.soundsController, "PlaySoundID", 0);
        hint.AddPersistentListener(hs, "ActivateShopFromHere", "hint");
        hint.AddPersistentListener(lc, "UseHint", help);
        hint.AddPersistentListener(help, "SetActive", false);
    }

    [Fact]
    public void Job08_HelpScreenAndSkips_CountsShown_SkipUsed_ShopAtZero()
    {
        withHints = true;
        beforeStart = BuildHelp;
        // BuildScene(0, 1) runs with withHints set, and BuildHelp is called through beforeStart.
        try { BuildScene(0, 1); } finally { withHints = false; }
        // Count reads the counter text inside child 7, and Label takes the first Text in the
        // button, which is the label on child 0.
        Text Count(GameObject b) => b.transform.GetChild(7).GetChild(1).GetComponent<Text>();
        Text Label(GameObject b) => b.GetComponentInChildren<Text>();

        help.SetActive(true);                                          // the "?" in the level
        Assert.True(Debug.errors.Count == 0, string.Join("\n", Debug.errors));
        Assert.Equal("1", Count(hintBtn).text);                        // first-run bonus: 1 hint, 1 skip
        Assert.Equal("1", Count(skipBtn).text);
        Assert.Equal(HelpScreen.useSkip, Label(skipBtn).text);
        Assert.False(string.IsNullOrEmpty(HelpScreen.useSkip));

        // Pressing skip with one skip left uses it: the count drops to 0 and the level changes, as
        // the assertions below check.
        Press(skipBtn);
        Engine.Frames(3);
        Assert.Equal(0, UPrefs.GetInt("skipsLeft"));
        // After the skip, the current level instance is expected to be the clone named "1".
        Assert.Equal("1(Clone)", Level.instance.name);
        Assert.Equal(-2, Points[0]);                                   // skipped, not scored
        // Progress is expected to be 1 after the skip.
        Assert.Equal(1, UPrefs.GetInt("progress"));
        Assert.False(help.activeSelf);

        help.SetActive(true);
        Assert.Equal("0", Count(skipBtn).text);
        // With no skips left, the label switches from useSkip to getMoreSkips.
        Assert.Equal(HelpScreen.getMoreSkips, Label(skipBtn).text);
        Press(skipBtn);                                                // none left: the shop
        Assert.True(shop.activeSelf);
        Assert.False(help.activeSelf);
        Press(shop.transform.GetChild(0).gameObject);                  // closing the shop goes back to help
        Assert.True(help.activeSelf && !shop.activeSelf);
        Assert.Equal("1(Clone)", Level.instance.name);
        Assert.True(Debug.errors.Count == 0, string.Join("\n", Debug.errors));

        var dialog = Obj("hintDialog"); dialog.SetActive(true);
        lc.CheckLevelDialogs(dialog);                                  // a hint is left: the dialog goes
        Assert.False(dialog.activeSelf);
        UPrefs.SetInt("hintsLeft", 0);
        lc.CheckLevelDialogs(dialog);                                  // none left: it stays to offer more
        Assert.True(dialog.activeSelf);
    }
}

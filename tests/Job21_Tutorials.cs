/*
 * Builds a small level by hand and checks its tutorial pieces: the two tap-stepped dialogs, the
 * level-4 pointer on the help button, the camera zoom to the key, a replayed level whose first
 * step counts as done, and a gift screen that hides open panels and restores only those.
 * BuildLevel fills the shared fields and points the game's static instances at these objects;
 * Dispose clears them again. Steps are checked through hint.stepsDone, which the tutorials set
 * through the events wired here.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class Job21_Tutorials : World
{
    /// <summary>
    /// Filled by BuildLevel and shared by both tests and by the later parts of the first test.
    /// </summary>
    LevelController lc; HintWithAssets hint; Tutorial tut; GameObject level, background, d1, d2;

    /// <summary>
    /// Clears every static instance and flag the test set, then calls base.Dispose, so the next
    /// test does not find this test's objects.
    /// </summary>
    public override void Dispose()   // game statics this test pointed at its own objects
    {
        HintWithAssets.instance = null; LevelController.instance = null; HelpScreen.instance = null;
        Tutorial.instance = null; LevelCanvas.instance = null; Level.doorOpened = false; base.Dispose();
    }
    /// <summary>
    /// An empty event when no target is given; otherwise one persistent listener. Only a null arg
    /// selects the no-argument form, so false or 0 are still passed as arguments.
    /// </summary>
    static UnityEvent Ev(Object target = null, string method = null, object arg = null)
    {
        var e = new UnityEvent();
        if (target != null) { if (arg == null) e.AddPersistentListener(target, method); else e.AddPersistentListener(target, method, arg); }
        return e;
    }

    void BuildLevel()
    {
        // Static flags are reset here because an earlier test may have left them changed.
        TouchController.interactable = true; Level.doorOpened = false;
        var camGo = Obj("Main Camera"); camGo.tag = "MainCamera"; Add<Camera>(camGo); camGo.SetActive(true);
        lc = Add<LevelController>(Obj("LevelController")); LevelController.instance = lc;
        lc.LevelUI = Obj("LevelUI"); lc.LevelUI.tag = "levelUI";
        // Fifteen numbered children: the tests reach children 7, 11, 12 and 14 by index, so both
        // the count and the order matter.
        for (int i = 0; i < 15; i++) Obj("ui" + i, lc.LevelUI.transform);
        lc.LevelUIDialogs = Obj("LevelUIDialogs");
        lc.useHintBtn = Add<Button>(Obj("UseHint")); lc.useSkipBtn = Add<Button>(Obj("UseSkip"));
        var help = Add<HelpScreen>(Obj("Help")); HelpScreen.instance = help; help.repeatHintObj = Obj("Repeat"); help.askUsObject = Obj("AskUs");
        lc.LevelUI.SetActive(true);

        level = Obj("1(Clone)"); hint = Add<HintWithAssets>(level);
        // Three steps: the tutorial's finish marks step 0 and the zoom tutorial marks steps 1 and
        // 2, which together give allDone.
        hint.steps = new[] { Ev(), Ev(), Ev() }; hint.stepsHint = new[] { 0, 1, 2 }; hint.stepObject = new GameObject[3];
        hint.doAtTheStart = Ev(); hint.DoAfterDoorOpen = Ev();
        level.SetActive(true);

        // The tutorial canvas: two dialogs, stepped by taps on its background.
        Tutorial.dialog1 = "Tap the board"; Tutorial.dialog2 = "Find the key";
        var t = Obj("TutorialUI", level.transform); Add<Canvas>(t); tut = Add<Tutorial>(t);
        Add<TutorialUIHelper>(t).planeDistance = 8;
        d1 = Obj("Dialog1", t.transform); tut.txt1 = Add<Text>(d1);
        d2 = Obj("Dialog2", t.transform); tut.txt2 = Add<Text>(d2);
        // dialogs[0] shows Dialog1; dialogs[1] hides Dialog1 and, through the listener added next,
        // shows Dialog2, so the second tap swaps one for the other.
        tut.dialogs = new[] { Ev(d1, "SetActive", true), Ev(d1, "SetActive", false) };
        tut.dialogs[1].AddPersistentListener(d2, "SetActive", true);
        // When both dialogs are done, hint.SetStepDone(0) runs; the test sees it as stepsDone[0].
        tut.onAllFinishedDialogs = Ev(hint, "SetStepDone", 0);
        background = Obj("Background", t.transform); var click = Add<UIObjectClickEvents>(background);
        click.onPointerDown = Ev(); click.onPointerUp = Ev(); click.onPointerDrag = Ev();
        // A click on the background calls TutorialBackgroundClick, the tap that moves the dialogs
        // on.
        click.onPointerClick = Ev(click, "TutorialBackgroundClick");
        background.SetActive(true);
    }

    [Fact]
    public void Job21_Tutorials_DialogsSteppedByTaps_ZoomShowsKey_StepsDone()
    {
        BuildLevel();
        // The tutorial is switched on only after BuildLevel, so its first frame finds the dialogs,
        // texts and TutorialUIHelper's plane distance of 8 in place.
        tut.gameObject.SetActive(true); Engine.Frame();
        Assert.True(d1.activeSelf);
        Assert.Equal("Tap the board", tut.txt1.text);
        Assert.Equal(8f, tut.GetComponent<Canvas>().planeDistance);
        // After 0.4 s the test expects the dimming overlay, child 7, on; the same wait comes
        // before the second tap.
        Engine.Seconds(0.4f);
        Assert.True(lc.LevelUI.transform.GetChild(7).gameObject.activeSelf);   // the dimming overlay
        Press(background); Engine.Frame();
        Assert.True(d2.activeSelf && !d1.activeSelf);
        Assert.Equal("Find the key", tut.txt2.text);
        Engine.Seconds(0.4f);
        Press(background); Engine.Frame();
        // The second tap ends the tutorial: canvas off, overlay off, step 0 done.
        Assert.False(tut.gameObject.activeSelf);
        Assert.False(lc.LevelUI.transform.GetChild(7).gameObject.activeSelf);
        Assert.True(hint.stepsDone[0]);

        // The help-button step of level 4: pointer on the help button, Escape off while it runs.
        var lvl4 = Add<TutorialLvl4Helper>(Obj("Lvl4", level.transform));
        // Child 11 becomes the faded help panel with one inner panel, child 12 gets a child, and
        // child 14 carries the pointer aimed at the hint button.
        var panel = lc.LevelUI.transform.GetChild(11); Add<FadeInImage>(panel.gameObject); Obj("HelpPanel", panel).SetActive(true);
        Obj("n", lc.LevelUI.transform.GetChild(12)).SetActive(true);
        var pointer = Add<HintBtnHelper>(lc.LevelUI.transform.GetChild(14).gameObject);
        Add<RectTransform>(lc.LevelUI); pointer.canvas = Add<Canvas>(lc.LevelUI); pointer.target = lc.useHintBtn.gameObject; pointer.startScale = Vector3.one;
        lvl4.gameObject.SetActive(true); Engine.Frame();
        lvl4.SetPointerOnHelpBtn(); Engine.Frame();
        Assert.True(panel.gameObject.activeSelf && lc.LevelUI.transform.GetChild(14).gameObject.activeSelf);
        // The inner help panel stays hidden at first and is expected on after 0.7 s.
        Assert.False(panel.GetChild(0).gameObject.activeSelf);
        Assert.False(BackButton.listenEscape);
        Engine.Seconds(0.7f);
        Assert.True(panel.GetChild(0).gameObject.activeSelf);

        // The zoom tutorial: the camera flies to the key and back, then the first steps are done.
        var key = Obj("Kljuc"); key.transform.position = new Vector3(1, 1, 5);
        var zoom = Add<ZoomTutorial>(Obj("Zoom", level.transform)); zoom.kljuc = key.transform; zoom.pointerZoom = Obj("PointerZoom");
        zoom.pointerZoom.SetActive(true); zoom.gameObject.SetActive(true);
        // The key sits at z 5, so the camera is expected to pass z 4 within 5 s, then the pointer
        // goes off and the camera ends back at the origin.
        Assert.True(Engine.RunUntil(() => Camera.main.transform.position.z >= 4f, 5f));
        Assert.True(Engine.RunUntil(() => !zoom.pointerZoom.activeSelf, 10f));
        Assert.True(Camera.main.transform.position == Vector3.zero);
        Assert.True(hint.stepsDone[1] && hint.stepsDone[2] && hint.allDone);

        // A replayed tutorial level (already scored): its tutorial step counts as done from the start.
        PlayerPrefsX.SetIntArray("points", new[] { 1000, 900 });
        var replay = Obj("2(Clone)"); var hint2 = Add<HintWithAssets>(replay);
        hint2.steps = new[] { Ev(), Ev() }; hint2.stepsHint = new[] { 0, 1 }; hint2.stepObject = new GameObject[2];
        var lvl = Add<Level>(replay); lvl.enabled = false; lvl.id = 1;
        Add<TutorialAfterFinished>(replay);
        replay.SetActive(true); Engine.Frame();
        Assert.True(hint2.stepsDone[0] && !hint2.stepsDone[1]);
        // The error lines are joined into the failure message, so a failing run shows them.
        Assert.True(Debug.errors.Count == 0, string.Join("\n", Debug.errors));
        // Statics changed by the level-4 step are put back for later tests.
        BackButton.listenEscape = true; TutorialLvl4Helper.disabled = false;
    }

    [Fact]
    public void GiftScreen_HidesOpenTutorialAndDialogs_RestoresOnlyThoseThatWereOpen()
    {
        BuildLevel();
        tut.gameObject.SetActive(true); Engine.Frame();
        // The level canvas holds one shown child and one hidden child, so the test can check that
        // only the shown one comes back.
        var canvasGo = Obj("LevelCanvas"); LevelCanvas.instance = Add<LevelCanvas>(canvasGo);
        var shown = Obj("HintCloud", canvasGo.transform); shown.SetActive(true);
        var hidden = Obj("Locked", canvasGo.transform);
        canvasGo.SetActive(true);
        var main = Obj("MainCanvas"); Add<Animator>(main);
        var shop = Obj("Shop", main.transform); shop.SetActive(true);
        var settings = Obj("Settings", main.transform);
        var gift = Obj("Gift", main.transform); var os = Add<OnStart>(gift);
        // Enabling the gift runs DeactivateSiblings and disabling it runs ActivateSiblings.
        os.onStart = Ev(); os.onEnable = Ev(os, "DeactivateSiblings"); os.onDisable = Ev(os, "ActivateSiblings");
        Obj("a", gift.transform); Obj("b", gift.transform);
        lc.LevelUIDialogs.SetActive(true);
        main.SetActive(true);
        gift.SetActive(true);
        Assert.False(tut.gameObject.activeSelf || shop.activeSelf || shown.activeSelf);
        // Two frames pass before the check; afterwards Shop and HintCloud are back, while Settings
        // and Locked, closed before, stay off.
        gift.SetActive(false); Engine.Frames(2);
        Assert.True(shop.activeSelf && shown.activeSelf);
        Assert.False(settings.activeSelf);
        Assert.False(hidden.activeSelf);
        Assert.False(tut.gameObject.activeSelf);          // the open tutorial waits for TurnOnTutorialObj
        // The tutorial that was open comes back only through this call.
        os.TurnOnTutorialObj();
        Assert.True(tut.gameObject.activeSelf);
    }
}

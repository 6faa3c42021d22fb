// Job 20: back and quit — BackButton, BackQuitGame, onPressButton.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class Job20_BackAndQuit : World
{
    /// <summary>
    /// Each call gives one frame with Escape down and one with it up, so two calls in a row count
    /// as two separate presses rather than one key held across frames.
    /// </summary>
    static void Escape() { Input.SetKey(KeyCode.Escape, true); Engine.Frame(); Input.SetKey(KeyCode.Escape, false); Engine.Frame(); }

    [Fact]
    public void Job20_BackAndQuit_BackPressesButton_EscapeOpensQuitDialog_YesQuits()
    {
        // Both flags are statics shared by every test (the tutorial test turns listenEscape off
        // during its level-4 step), so they are set on before any object starts.
        BackButton.listenEscape = true; BackQuitGame.enabledDialog = true;
        var sys = Obj("Systems");
        Add<CommunicationController>(sys);
        var snd = Sounds(sys);
        sys.SetActive(true);

        // A shop panel whose back button closes it; Escape presses that button.
        var canvas = Obj("Canvas"); var screens = Obj("Screens", canvas.transform);
        var shop = Obj("Shop", screens.transform);
        var back = Obj("Back", shop.transform);
        Add<Button>(back).onClick.AddPersistentListener(shop, "SetActive", false);
        Add<BackButton>(back);
        Add<onPressButton>(back).objForActivation = new GameObject[0];
        back.SetActive(true); shop.SetActive(true); screens.SetActive(true); canvas.SetActive(true);
        Engine.Frame();
        // With the back button made non-interactive, Escape must leave the shop open; once it is
        // interactive again, the same Escape closes the shop through the button's persistent
        // SetActive(false) listener.
        back.GetComponent<BackButton>().SetBackBtnInteractive(false);
        Escape();
        Assert.True(shop.activeSelf);
        back.GetComponent<BackButton>().SetBackBtnInteractive(true);
        Escape();
        Assert.False(shop.activeSelf);

        // On the main screen Escape opens the quit dialog; its "yes" button quits.
        var main = Obj("Main", screens.transform);
        var dialog = Obj("QuitDialog", screens.transform);
        var yes = Obj("Yes", dialog.transform);
        var yesPress = Add<onPressButton>(yes); yesPress.objForActivation = new GameObject[0];
        Add<Button>(yes).onClick.AddPersistentListener(yesPress, "Izlaz");
        yes.SetActive(true);
        Add<BackQuitGame>(main).dialog = dialog;
        main.SetActive(true);
        // On the main screen the test expects Escape to show the dialog and hide Main in the same
        // press.
        Escape();
        Assert.True(dialog.activeSelf);
        Assert.False(main.activeSelf);

        // Pressing Yes runs Izlaz through its persistent listener; the click sound comes from the
        // Sounds set up on Systems, and the quit shows up as Engine.quitRequested.
        Press(yes);
        Assert.True(snd.GameSounds[(int)SoundsController.SOUND_IDS.MAIN_BUTTON_CLICK].Clip.isPlaying);
        Assert.True(Engine.quitRequested);
        Assert.Empty(Debug.errors);
    }
}

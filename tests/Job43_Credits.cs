/*
 * Opens the credits screen at 1920 by 1080 and checks three results of one frame. The line's text
 * is set by CreditController. ContentGridWeight resizes the grid's width for the screen and
 * records the aspect class. Pressing Continue makes ContinueButtonHelper play the button-click
 * sound.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Job43_Credits : World
{
    [Fact]
    public void Job43_Credits_LineShown_GridSizedForScreen_ContinueClicks()
    {
        // The sound list is built first, so the Continue press has a click source to play.
        var sc = Sounds();

        // The screen size is set before activation, because the grid is sized from it when the
        // credits start.
        Screen.width = 1920; Screen.height = 1080;
        var credits = Obj("Credits");
        var grid = Obj("Content", credits.transform); Add<RectTransform>(grid).sizeDelta = new Vector2(100, 700); Add<ContentGridWeight>(grid);
        var line = Obj("Line", credits.transform); var text = Add<Text>(line);
        Add<CreditController>(credits).textToChange = text;
        var cont = Obj("Continue", credits.transform); var button = Add<Button>(cont);
        button.onClick.AddPersistentListener(Add<ContinueButtonHelper>(cont), "CheckIfPlaySound");
        line.SetActive(true); grid.SetActive(true); cont.SetActive(true);
        credits.SetActive(true); Engine.Frame();

        Assert.Equal("This game is developed and published by Taldevo - copyright 2019.", text.text);
        // Only the width changes; the height keeps the 700 given at setup.
        Assert.Equal(new Vector2(6297, 700), grid.GetComponent<RectTransform>().sizeDelta);
        Assert.Equal(ContentGridWeight.AspecRatio._9_16, ContentGridWeight.myAspectRatio);

        Press(cont);
        // Every source starts with playOnAwake off, so a playing click source means the press
        // started it.
        Assert.True(sc.GameSounds[(int)SoundsController.SOUND_IDS.MAIN_BUTTON_CLICK].Clip.isPlaying);
        Assert.Empty(Debug.errors);
    }
}

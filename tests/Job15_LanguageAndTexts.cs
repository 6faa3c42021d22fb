// Job 15: language and texts — LanguageContoller.SetLanguage → LanguageControllerNew.ChangeLanguage loads
// fixed_<lang>.xml into LocalizedText labels and the shared static strings; FontController swaps fonts.
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using UPrefs = UnityEngine.PlayerPrefs;

public class Job15_LanguageAndTexts : World
{
    /// <summary>
    /// Makes an active label at font size 30 with the text stale, so a later value proves it was
    /// relabelled; a LocalizedText with the given tag is added only when tag is not null.
    /// </summary>
    static Text Label(string name, Transform parent, string tag)
    {
        var go = Obj(name, parent);
        var t = Add<Text>(go); t.fontSize = 30; t.text = "stale";
        Add<ArabicFixerUIText>(go);
        if (tag != null) Add<LocalizedText>(go).xmlTag = tag;
        go.SetActive(true);
        return t;
    }

    [Fact]
    public void Job15_LanguageAndTexts_ChosenLanguageTextsLoaded()
    {
        UPrefs.SetString("language", "english");
        // Both singletons are cleared so the controllers made in this test become the instances.
        LanguageControllerNew.instance = null; FontController.instance = null;
        var langGo = Obj("Language"); Add<LanguageControllerNew>(langGo); langGo.SetActive(true);
        var logoGo = Obj("Logo"); var logo = Add<LogoHelper>(logoGo); Add<Image>(logoGo); logo.logos = new[] { new Sprite { name = "logo" } };
        logoGo.SetActive(true);

        var canvas = Obj("Canvas");
        var fc = Add<FontController>(canvas);
        // Named fonts let the assertions tell which one FontController applied.
        fc.koreanFont = new Font { name = "korean" }; fc.thaiFont = new Font { name = "thai" }; fc.defaultFont = new Font { name = "default" };
        var room = Obj("Room", canvas.transform); fc.roomObj = room.transform;
        var zoom = Label("zoom", canvas.transform, "zoom");
        var hintsGo = Obj("Hints", canvas.transform); var hints = Add<TextHints>(hintsGo);
        hints.txts = new Text[8]; hints.txts[0] = Label("hint0", hintsGo.transform, null);
        var rateGo = Obj("Rate", canvas.transform);
        // The rate label gets an empty tag; the Google Play text expected after the first frame
        // shows that RateDialog applied its Android tag.
        var rateLabel = Label("rateText", rateGo.transform, "");
        var rate = Add<RateDialog>(rateGo); rate.lt = rateLabel.GetComponent<LocalizedText>(); rate.androidTag = "rateAndroid"; rate.iOSTag = "rateIOS";
        var shake = Obj("shake", room.transform); Add<Text>(shake); Add<ChangeText>(shake).textType = ChangeText.TextType.SHAKE; shake.SetActive(true);
        Add<SubText>(Obj("sub", canvas.transform));
        // The chooser button calls SetLanguage with korean through a persistent listener.
        var btn = Obj("korean", canvas.transform);
        var chooser = Add<LanguageContoller>(btn);
        Add<Button>(btn).onClick.AddPersistentListener(chooser, "SetLanguage", "korean");
        btn.SetActive(true); hintsGo.SetActive(true); rateGo.SetActive(true);
        canvas.SetActive(true);
        Engine.Frame();
        Assert.Equal("Pinch to zoom", zoom.text);
        Assert.Equal("Enjoying the game? Rate us on Google Play!", rateLabel.text);

        // Reset so the assertion after the switch proves the label was rewritten.
        zoom.text = "stale";
        Press(btn);
        Engine.Frame();
        Assert.Equal("korean", UPrefs.GetString("language"));
        Assert.Equal("korean", LanguageControllerNew.language);
        Assert.Equal("Pinch to zoom", zoom.text);                      // relabelled from fixed_korean.xml
        Assert.Equal("korean", zoom.font.name);
        // Korean brings in the korean font and raises the size from 30 to 55.
        Assert.Equal(55, zoom.fontSize);
        Assert.Equal("Shake your device", shake.GetComponent<Text>().text);
        Assert.Equal("Look closely: the numbers are all around you.", hints.txts[0].text);
        // Static strings held by other classes are reloaded as well.
        Assert.Equal("Empty slot", SaveLoadSlot.empty_slot);
        Assert.Equal("Tap to continue", Tutorial.tapToContinue);

        // Back to a Latin language: the default font and size return.
        chooser.SetLanguage("deutsch");
        Assert.Equal("default", zoom.font.name);
        Assert.Equal(30, zoom.fontSize);
        Assert.Equal("deutsch", UPrefs.GetString("language"));
        Assert.Empty(Debug.errors);
    }
}

using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Job43_Credits : World
{
    [Fact]
    public void Job43_Credits_LineShown_GridSizedForScreen_ContinueClicks()
    {
        var sounds = Obj("Sounds"); var sc = Add<SoundsController>(sounds);
        sc.mixer = new UnityEngine.Audio.AudioMixer();
        var ids = (SoundsController.SOUND_IDS[])System.Enum.GetValues(typeof(SoundsController.SOUND_IDS));
        sc.GameSounds = new SoundsController.SoundClass[ids.Length];
        for (int i = 0; i < ids.Length; i++)
        {
            var src = Add<AudioSource>(sounds); src.clip = new AudioClip();
            sc.GameSounds[i] = new SoundsController.SoundClass { Clip = src, SoundID = ids[i] };
        }
        sounds.SetActive(true);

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
        Assert.Equal(new Vector2(6297, 700), grid.GetComponent<RectTransform>().sizeDelta);
        Assert.Equal(ContentGridWeight.AspecRatio._9_16, ContentGridWeight.myAspectRatio);

        Press(cont);
        Assert.True(sc.GameSounds[(int)SoundsController.SOUND_IDS.MAIN_BUTTON_CLICK].Clip.isPlaying);
        Assert.Empty(Debug.errors);
    }
}

// Job 14: settings — SettingsController music/sound toggles and progress reset, MusicController,
// SoundsController, AudioListenerPause, StopSoundTimeScale, TurnOnSound.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using UPrefs = UnityEngine.PlayerPrefs;

public class Job14_Settings : LevelWorld
{
    /// <summary>
    /// Reads the current value of an exposed parameter of the shared SoundsController's mixer.
    /// </summary>
    static float Mixer(string name) { float v; SoundsController.soundsController.mixer.GetFloat(name, out v); return v; }

    [Fact]
    public void Job14_Settings_TogglesSavedMixerMutedAndProgressReset()
    {
        // The three scene names are registered with empty loaders before the scene is built, so a
        // load by name finds them.
        foreach (var n in new[] { "Splash", "Game", "Loading" }) SceneManager.RegisterScene(n, () => { });
        BuildScene(0, 1);
        // Progress 5 and 777 coins set up the reset check: progress must drop to 0 while the coins
        // stay.
        PlayerPrefs.SetInt("progress", 5); PlayerPrefsX.SetLong("coins", 777);

        var panel = Obj("Settings");
        var s = Add<SettingsController>(panel);
        s.iskljucenaMuzika = Obj("musicOff", panel.transform); s.ukljucenaMuzika = Obj("musicOn", panel.transform);
        s.iskljucenSound = Obj("soundOff", panel.transform); s.ukljucenSound = Obj("soundOn", panel.transform);
        var musicBtn = Obj("musicBtn", panel.transform); Add<Button>(musicBtn).onClick.AddPersistentListener(s, "SetOppositeMusic");
        var soundBtn = Obj("soundBtn", panel.transform); Add<Button>(soundBtn).onClick.AddPersistentListener(s, "SetOppositeSound");
        musicBtn.SetActive(true); soundBtn.SetActive(true);
        panel.SetActive(true);
        Assert.True(s.ukljucenaMuzika.activeSelf);
        // Music starts on, with the music parameter at -15.
        Assert.Equal(-15f, Mixer("music"));

        Press(musicBtn);
        Press(soundBtn);
        Assert.False(PlayerPrefsX.GetBool("music", true));
        Assert.False(PlayerPrefsX.GetBool("sound", true));
        Assert.True(s.iskljucenaMuzika.activeSelf && s.iskljucenSound.activeSelf);
        // With both switched off, music and soundfx fall to -80, the bottom of the mixer's volume
        // scale.
        Assert.Equal(-80f, Mixer("music"));
        Assert.Equal(-80f, Mixer("soundfx"));

        // ResetProgress sets progress to 0, every entry of Points to -1 and the current level to
        // 0, but keeps coins and the music setting.
        s.ResetProgress();
        Assert.Equal(0, UPrefs.GetInt("progress"));
        Assert.Equal(777, PlayerPrefsX.GetLong("coins"));
        Assert.False(PlayerPrefsX.GetBool("music", true));
        Assert.All(Points, p => Assert.Equal(-1, p));
        Assert.Equal(0, LevelController.currentLevelID);

        // Turning sound back on sets soundfx to 0, not to the -15 that music uses.
        Press(soundBtn);
        Assert.True(PlayerPrefsX.GetBool("sound", false));
        Assert.Equal(0f, Mixer("soundfx"));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Job14_PauseAndPrompt_ListenerPausedAtTimeScaleZero_SoundPromptOnAudioLevel()
    {
        BuildScene(0);
        var go = Obj("Pause");
        Add<AudioListenerPause>(go);
        // A looping 100-second clip cannot end by itself, so a stopped source can only come from
        // the time-scale check.
        var src = Add<AudioSource>(go); src.clip = new AudioClip { length = 100 }; src.loop = true;
        Add<StopSoundTimeScale>(go);
        go.SetActive(true);
        src.Play();
        Engine.Frame();
        // At time scale 0 the listener pauses and the source stops; at 1 both come back.
        Time.timeScale = 0; Engine.Frame();
        Assert.True(AudioListener.pause);
        Assert.False(src.isPlaying);
        Time.timeScale = 1; Engine.Frame();
        Assert.False(AudioListener.pause);
        Assert.True(src.isPlaying);

        // Level 35 needs sound: with sound off the prompt fades in.
        var prompt = Obj("TurnOnSound");
        var bg = Obj("bg", prompt.transform);
        var t = Add<TurnOnSound>(prompt);
        t.background = Add<Image>(bg); t.text = Add<Text>(prompt); t.tapToContinue = Add<Text>(Obj("tap", prompt.transform));
        prompt.SetActive(true); Engine.Frame();
        PlayerPrefsX.SetBool("sound", false);
        // Sound is off and the current level is 35, the case in which CheckSound shows the prompt;
        // 40 frames let its fade bring the text alpha above 0.9.
        LevelController.currentLevelID = 35;
        t.CheckSound();
        Engine.Frames(40);
        Assert.True(bg.activeSelf);
        Assert.True(t.text.color.a > 0.9f);
    }

    [Fact]
    public void PlaySound_OnlyAStopsAllSoundsEffectStopsTheOthers()
    {
        BuildScene(0);
        var snd = SoundsController.soundsController;
        foreach (var sc in snd.GameSounds) { sc.Clip.clip = new AudioClip { length = 100 }; sc.Clip.loop = true; }
        // Only SAFE_OPENING is marked StopsAllSounds, and every clip loops for 100 seconds, so
        // nothing stops by itself.
        snd.GameSounds[(int)SoundsController.SOUND_IDS.SAFE_OPENING].StopsAllSounds = true;
        snd.PlaySound(SoundsController.SOUND_IDS.BASTA_BACKGROUND);
        snd.PlaySound(SoundsController.SOUND_IDS.DIGITAL_KEYPAD_BUTTON);
        Engine.Frame();
        Assert.True(snd.GameSounds[(int)SoundsController.SOUND_IDS.BASTA_BACKGROUND].Clip.isPlaying);
        // The keypad sound left the background playing; SAFE_OPENING stops it and keeps playing
        // itself.
        snd.PlaySound(SoundsController.SOUND_IDS.SAFE_OPENING);
        Engine.Frame();
        Assert.False(snd.GameSounds[(int)SoundsController.SOUND_IDS.BASTA_BACKGROUND].Clip.isPlaying);
        Assert.True(snd.GameSounds[(int)SoundsController.SOUND_IDS.SAFE_OPENING].Clip.isPlaying);
    }
}

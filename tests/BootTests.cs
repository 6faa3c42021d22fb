/*
 * Boot tests run the registered scenes from scene 0 on the simulated engine clock and follow the
 * start-up path. The splash video plays, then the loading scene opens the policy window with the
 * mixer's master level at -80. Agreeing stores policy_agreed and moves on to the game scene, where
 * master is back at 0 and the splash component is gone. A stored consent makes the loading scene
 * skip that window. The language test checks that a first start saves the device language and that
 * a stored choice wins over a later device language.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;
using Xunit;

public class BootTests : World
{
    [Fact]
    public void Job01_Boot_SplashConsentAndLoaderReachTheGameScene()
    {
        Program.RegisterScenes();
        SceneManager.StartScene(0);
        var video = Object.FindObjectOfType<VideoPlayer>();
        Engine.Seconds(1f);
        Assert.InRange(video.frame, 25, 35);   // 30 frames a second while it plays

        Assert.True(Engine.RunUntil(() => GameObject.Find("PolicyWindow") != null, 10f));
        Assert.Equal(Program.Loading, SceneManager.GetActiveScene().name);
        Program.mixer.GetFloat("master", out float muted);
        Assert.Equal(-80f, muted);
        Assert.Equal(0, UnityEngine.PlayerPrefs.GetInt("policy_agreed"));

        Press(GameObject.Find("PolicyWindow").transform.Find("Agree").gameObject);
        Assert.Equal(1, UnityEngine.PlayerPrefs.GetInt("policy_agreed"));
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == Program.Game, 10f));
        Engine.Seconds(2f);
        Program.mixer.GetFloat("master", out float unmuted);
        Assert.Equal(0f, unmuted);
        Assert.Null(Object.FindObjectOfType<WelraRia.ValvalioVideoSplash>());
    }

    [Fact]
    public void Job01_Boot_StoredConsentSkipsThePolicyWindow()
    {
        UnityEngine.PlayerPrefs.SetInt("policy_agreed", 1);
        Program.RegisterScenes();
        SceneManager.StartScene(0);
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == Program.Loading, 10f));
        // Half a second in the loading scene gives the window time in which it would otherwise
        // have appeared.
        Engine.Seconds(0.5f);
        Assert.Null(GameObject.Find("PolicyWindow"));
    }

    [Fact]
    public void Job01_FirstStartLanguage_StoresDeviceLanguage_AndAStoredOneWins()
    {
        Application.systemLanguage = SystemLanguage.German;
        var go = Obj("Logo");
        var logo = Add<LogoHelper>(go);
        logo.logos = new[] { new Sprite { name = "logo" } };
        Add<UnityEngine.UI.Image>(go);
        go.SetActive(true);
        Engine.Frame();
        Assert.Equal("deutsch", UnityEngine.PlayerPrefs.GetString("language"));
        Assert.Equal("logo", logo.GetComponent<UnityEngine.UI.Image>().sprite.name);

        UnityEngine.PlayerPrefs.SetString("language", "italiano");
        Application.systemLanguage = SystemLanguage.French;
        var again = Obj("Logo2");
        Add<LogoHelper>(again).logos = logo.logos;
        again.SetActive(true);
        // This is read before any frame runs, so the stored language is already taken by the time
        // the object is activated.
        Assert.Equal("italiano", LogoHelper.language);
    }
}

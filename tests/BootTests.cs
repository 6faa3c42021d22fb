using UnityEngine;
using Xunit;

public class BootTests : World
{
    [Fact]
    public void FirstStartLanguage_StoresDeviceLanguage_AndAStoredOneWins()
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
        Assert.Equal("italiano", LogoHelper.language);
    }
}

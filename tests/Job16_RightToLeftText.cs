// Job 16: right-to-left text — ArabicFixerUIText, ArabicLineFixer, UPersian RtlText, UPersianTextExample.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UPersian.Components;
using Xunit;
using UPrefs = UnityEngine.PlayerPrefs;

public class Job16_RightToLeftText : World
{
    // "سلام" shaped (seen initial, lam-alef final, meem isolated) and laid out left to right.
    const string Salam = "\u0633\u0644\u0627\u0645", SalamFixed = "\uFEE1\uFEFC\uFEB3";

    [Fact]
    public void Job16_RightToLeftText_ArabicTextsFixed()
    {
        UPrefs.SetString("language", "arabic");
        LanguageControllerNew.instance = null; FontController.instance = null;
        var langGo = Obj("Language"); Add<LanguageControllerNew>(langGo); langGo.SetActive(true);
        Assert.Equal("arabic", LanguageControllerNew.language);

        // A plain label with ArabicFixerUIText: fixed once, and again when its text changes.
        var label = Obj("label"); var t = Add<Text>(label); t.text = Salam;
        t.rectTransform.sizeDelta = new Vector2(600, 100);
        Add<ArabicFixerUIText>(label);
        label.SetActive(true);
        Engine.Frame();
        Assert.Equal(SalamFixed, t.text);
        Engine.Frame();
        Assert.Equal(SalamFixed, t.text);

        // ArabicLineFixer: two paragraphs, each shaped, the words of a line in right-to-left order.
        var lineGo = Obj("lines"); var lt = Add<Text>(lineGo); lt.rectTransform.sizeDelta = new Vector2(2000, 200);
        var fixer = Add<ArabicLineFixer>(lineGo); lineGo.SetActive(true);
        fixer.SetArabicText(Salam + " \u0645\n" + Salam);
        Engine.Frames(3);
        Assert.Equal("\uFEE1 " + SalamFixed + System.Environment.NewLine + SalamFixed, lt.text);

        // RtlText and the UPersian example: the stored text stays, the shown text is fixed.
        var ex = Obj("example"); var rtl = Add<RtlText>(ex); rtl.rectTransform.sizeDelta = new Vector2(2000, 100);
        var example = Add<UPersianTextExample>(ex);
        typeof(UPersianTextExample).GetField("upText", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(example, rtl);
        ex.SetActive(true);
        Assert.Equal("سلام بدون نیاز به تغییر متن!", rtl.BaseText);
        Assert.Equal(UPersian.Utils.UPersianUtils.RtlFix(rtl.BaseText), rtl.text);
        Assert.NotEqual(rtl.BaseText, rtl.text);
        Assert.Empty(Debug.errors);
    }
}

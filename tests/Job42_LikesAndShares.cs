/*
 * Runs the like-and-share flow from its installed-app check to the stored credit.
 * CheckExternalApps gets three app entries and an order list for the stored country, and one frame
 * of activation sorts them and marks which are installed. The popup's enable event asks the helper
 * for the app to offer, and the like button opens that app's page on the phone. Pausing and
 * resuming stands in for leaving the game; a quick return credits nothing, while one after 2.1 s
 * appends the visit to "lajkovanoSharovano".
 */
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Job42_LikesAndShares : World
{
    /// <summary>
    /// Each entry gets the bundle "com." plus its name, no second bundle names, and defaultHas as
    /// the installed value used here.
    /// </summary>
    static CheckExternalApps.ExternalApps App(CheckExternalApps.appList name, bool has)
    {
        return new CheckExternalApps.ExternalApps { appName = name, appBundle = "com." + name, appBundle2 = new string[0], defaultHas = has };
    }

    [Fact]
    public void Job42_LikesAndShares_ReturnAfterVisit_StoresLajkovanoSharovano()
    {
        Application.systemLanguage = SystemLanguage.English;
        PlayerPrefs.SetString("zemlja", "RU");
        Add<CommunicationController>(Obj("Communication"));
        var apps = Obj("Apps"); var ext = Add<CheckExternalApps>(apps);
        ext.extApps = new CheckExternalApps.ExternalAppsFinal();
        ext.extApps.Add(App(CheckExternalApps.appList.Facebook, false));
        ext.extApps.Add(App(CheckExternalApps.appList.FacebookKompanija, true));
        ext.extApps.Add(App(CheckExternalApps.appList.VK, true));
        // This order puts VK ahead of Facebook; FacebookKompanija is not listed in it.
        ext.RusiaExternalAppsOrder = new[] { CheckExternalApps.appList.VK, CheckExternalApps.appList.Facebook };
        ext.KoreaJapanExternalAppsOrder = new CheckExternalApps.appList[0];
        var helper = Add<CheckExternalAppsHalper>(apps);
        foreach (var f in typeof(CheckExternalAppsHalper).GetFields()) // serialized events, as a scene has them
            if (f.FieldType == typeof(UnityEngine.Events.UnityEvent)) f.SetValue(helper, new UnityEngine.Events.UnityEvent());
        Add<GeoLocationHelper>(apps);
        apps.SetActive(true); Engine.Frame();   // stored country: Init orders and checks the apps
        // Ordering moved VK to the front, and defaultHas true marks it installed.
        Assert.Equal(CheckExternalApps.appList.VK, ext.extApps[0].appName);
        Assert.True(ext.extApps[0].installed);
        Assert.False(ext.extApps[1].installed); // Facebook: no phone here, not installed

        var popup = Obj("LikePopup"); var onStart = Add<OnStart>(popup);
        onStart.onStart = new UnityEngine.Events.UnityEvent(); onStart.onDisable = new UnityEngine.Events.UnityEvent();
        // GetCheckedApp runs on each enable, so reopening the popup picks the next app.
        onStart.onEnable = new UnityEngine.Events.UnityEvent(); onStart.onEnable.AddPersistentListener(helper, "GetCheckedApp");
        var like = Obj("LikeButton", popup.transform); Add<Button>(like).onClick.AddPersistentListener(helper, "GoToLike");
        like.SetActive(true); popup.SetActive(true);
        // Clearing the recorded Java calls leaves only those made by this press.
        AndroidJavaObject.calls.Clear();
        Press(like);
        Assert.Contains("com.unity3d.player.UnityPlayerActivity.FollowOnVk()", AndroidJavaObject.calls);   // the page opened on the phone
        Application.Pause(true); Application.Pause(false);   // back at once: nothing credited
        Assert.False(UnityEngine.PlayerPrefs.HasKey("lajkovanoSharovano"));
        // Sleeping 2.1 s between pause and resume makes the absence long enough to count as a
        // visit.
        Application.Pause(true); Thread.Sleep(2100); Application.Pause(false);
        Assert.Equal(new[] { "VisitVK" }, PlayerPrefsX.GetStringArray("lajkovanoSharovano"));

        // Next time the popup opens, the credited visit is left out: the company page comes next.
        popup.SetActive(false); popup.SetActive(true);
        Press(like);
        Application.Pause(true); Thread.Sleep(2100); Application.Pause(false);
        // The second credit is appended after the first, not in place of it.
        Assert.Equal(new[] { "VisitVK", "VisitFacebook" }, PlayerPrefsX.GetStringArray("lajkovanoSharovano"));
        Assert.Empty(Debug.errors);
    }
}

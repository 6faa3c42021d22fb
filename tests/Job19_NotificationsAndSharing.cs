// Job 19: notifications and sharing — CommunicationController (SqueduleNotif, shares) and
// NotificationsController on pause: with no phone nothing is scheduled or shared.
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using UPrefs = UnityEngine.PlayerPrefs;

public class Job19_NotificationsAndSharing : World
{
    [Fact]
    public void Job19_NotificationsAndSharing_NoPhoneAnswers()
    {
        UPrefs.SetString("language", "deutsch");
        AndroidJavaObject.calls.Clear();
        var logs = new List<string>();
        System.Action<string> log = logs.Add;
        Engine.Logged += log;
        try
        {
            var go = Obj("Communication");
            var cc = Add<CommunicationController>(go);
            cc.noConnectionScreen = Obj("NoConnection", go.transform);
            Add<NotificationsController>(go).xml = Resources.Load("notifications") as TextAsset;
            go.SetActive(true);
            Engine.Frame();

            // Going to the background: play time kept, the free-spin notification text found, nothing scheduled.
            Application.Pause(true);
            Assert.True(UPrefs.HasKey("time_in_game"));
            Assert.Contains("CRASH_TAG OnApplicationPause3!!!!!!", logs);
            Application.Pause(false);

            cc.SqueduleNotif(3, "Your free spin is ready!", 3600);
            cc.UnSqueduleNotif(3);
            cc.DefaultShare(); cc.FacebookShare(); cc.TwitterShare(); cc.InstagramShare(); cc.VisitGamePage();
            Assert.Empty(AndroidJavaObject.calls);
            Assert.Empty(Application.openedUrls);

            // Offline, "more apps" answers with the no-connection screen.
            cc.MoreApps();
            Assert.True(cc.noConnectionScreen.activeSelf);
        }
        finally { Engine.Logged -= log; }
        Assert.Empty(Debug.errors);
    }
}

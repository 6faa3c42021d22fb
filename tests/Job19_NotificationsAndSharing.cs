// Job 19: notifications and sharing — CommunicationController (SqueduleNotif, shares) and
// NotificationsController on pause: each call is handed to the activity, here the no-phone record.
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
            var nc = Add<NotificationsController>(go); nc.xml = Resources.Load("notifications") as TextAsset;
            nc.notifications = new[] { new NotificationsController.Notification { id = 5, interval = 7200 },
                                       new NotificationsController.Notification { id = 6, interval = 600, uslovna = true } };
            go.SetActive(true);
            Engine.Frame();

            // Going to the background: play time kept, the notification text handed to the phone with each interval.
            const string act = "com.unity3d.player.UnityPlayerActivity.SqueduleNotif(";
            const string text = "Your free spin is ready! Come back and spin the wheel.";
            Timer.timerStarted = false;
            Application.Pause(true);
            Assert.True(UPrefs.HasKey("time_in_game"));
            Assert.Contains("CRASH_TAG OnApplicationPause3!!!!!!", logs);
            Assert.Contains(act + "1007, aaa, 0)", AndroidJavaObject.calls);   // low on coins
            Assert.Contains(act + "5, " + text + ", 7200)", AndroidJavaObject.calls);
            Assert.DoesNotContain(act + "6, " + text + ", 600)", AndroidJavaObject.calls);
            Application.Pause(false);
            Timer.timerStarted = true;                     // the spin timer runs: the conditional one too
            Application.Pause(true);
            Assert.Contains(act + "6, " + text + ", 600)", AndroidJavaObject.calls);
            Application.Pause(false);
            Assert.Empty(Application.openedUrls);

            // Offline, "more apps" answers with the no-connection screen.
            cc.MoreApps();
            Assert.True(cc.noConnectionScreen.activeSelf);
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            cc.MoreApps();                                 // online: the developer's store page
            Assert.Contains("developer/elvotro", Assert.Single(Application.openedUrls));
        }
        finally { Engine.Logged -= log; }
        Assert.Empty(Debug.errors);
    }
}

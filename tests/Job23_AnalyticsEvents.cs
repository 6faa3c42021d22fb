// Job 23: analytics events — EventPush hands each event to the Android activity; elsewhere it only logs.
using UnityEngine;
using Xunit;

public class Job23_AnalyticsEvents : World
{
    [Fact]
    public void Job23_AnalyticsEvents_NoPhoneAnswer()
    {
        AndroidJavaObject.calls.Clear();
        EventPush.PushEvent("Success_Lv3");
        Assert.Contains("com.unity3d.player.UnityPlayerActivity.pushEvent(Success_Lv3)", AndroidJavaObject.calls);

        AndroidJavaObject.calls.Clear();
        try
        {
            Application.platform = RuntimePlatform.IPhonePlayer;
            EventPush.PushEvent("Start_Lv4");
            Assert.Empty(AndroidJavaObject.calls);
        }
        finally { Application.platform = RuntimePlatform.Android; }
        Assert.Empty(Debug.errors);
    }
}

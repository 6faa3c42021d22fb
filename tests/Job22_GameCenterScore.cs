// Job 22: Game Center score — GameCenterManager signs in and reports only on an iPhone with a signed-in player.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class Job22_GameCenterScore : World
{
    [Fact]
    public void Job22_GameCenterScore_NoPhoneAnswer()
    {
        var logs = new List<string>();
        System.Action<string> log = logs.Add;
        Engine.Logged += log;
        try
        {
            // On Android nothing is asked of Game Center.
            var go = Obj("GameCenter"); Add<GameCenterManager>(go); go.SetActive(true);
            Engine.Frame();
            GameCenterManager.ReportScore(1200);
            Assert.DoesNotContain(logs, l => l.Contains("Social") || l.Contains("ReportScore"));

            // On an iPhone it signs in; no phone here, so the player is not signed in and no score is sent.
            Application.platform = RuntimePlatform.IPhonePlayer;
            var ios = Obj("GameCenterIOS"); Add<GameCenterManager>(ios); ios.SetActive(true);
            Engine.Frame();
            Assert.Contains("[no phone] Social.localUser.Authenticate: not signed in", logs);
            Assert.False(Social.localUser.authenticated);
            GameCenterManager.ReportScore(1200);
            GameCenterManager.ReportProgress("Best_Score");
            GameCenterManager.ShowLeaderboard();
            Assert.DoesNotContain(logs, l => l.Contains("ReportScore") || l.Contains("ReportProgress") || l.Contains("ShowLeaderboardUI"));
        }
        finally { Engine.Logged -= log; Application.platform = RuntimePlatform.Android; }
        Assert.Empty(Debug.errors);
    }
}

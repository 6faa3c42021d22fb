// Stand-in for Unity's Social API and Game Center (no phone here): nobody signs in, every report fails, the UI calls are logged.
using System;

namespace UnityEngine.SocialPlatforms
{
    public enum TimeScope { Today, Week, AllTime }

    public interface IUserProfile { string userName { get; } string id { get; } bool isFriend { get; } }
    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        bool underage { get; }
        void Authenticate(Action<bool> callback);
        void Authenticate(Action<bool, string> callback);
    }
    /// <summary>
    /// Unity's ISocialPlatform also declares members for loading users, scores and achievements and
    /// for creating leaderboards and achievements; a class implementing this version needs only
    /// these five.
    /// </summary>
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    internal sealed class OfflineUser : ILocalUser
    {
        public string userName { get { return "Lerpz"; } }
        public string id { get { return "0"; } }
        public bool isFriend { get { return false; } }
        public bool authenticated { get { return false; } }
        public bool underage { get { return false; } }
        /// <summary>
        /// The callback runs before Authenticate returns; on a device Unity calls it later, once
        /// sign-in ends.
        /// </summary>
        public void Authenticate(Action<bool> callback) { Debug.Log("[no phone] Social.localUser.Authenticate: not signed in"); if (callback != null) callback(false); }
        public void Authenticate(Action<bool, string> callback) { Debug.Log("[no phone] Social.localUser.Authenticate: not signed in"); if (callback != null) callback(false, "No game service on this device"); }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform : ISocialPlatform
    {
        readonly ILocalUser user = new OfflineUser();
        public ILocalUser localUser { get { return user; } }
        public void ReportScore(long score, string board, Action<bool> callback) { Debug.Log("[no phone] ReportScore " + score + " to " + board); if (callback != null) callback(false); }
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) { Debug.Log("[no phone] ReportProgress " + achievementID + " " + progress); if (callback != null) callback(false); }
        public void ShowAchievementsUI() { Debug.Log("[no phone] ShowAchievementsUI"); }
        public void ShowLeaderboardUI() { Debug.Log("[no phone] ShowLeaderboardUI"); }
        public static void ShowDefaultAchievementCompletionBanner(bool value) { Debug.Log("[no phone] ShowDefaultAchievementCompletionBanner " + value); }
        public static void ShowLeaderboardUI(string leaderboardID, TimeScope timeScope) { Debug.Log("[no phone] ShowLeaderboardUI " + leaderboardID + " " + timeScope); }
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new SocialPlatforms.GameCenter.GameCenterPlatform();
        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
    }
}

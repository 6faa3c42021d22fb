/*
 * Wraps Unity's Social API for iPhone. Start authenticates the local user, and the static report
 * and leaderboard calls act only on iPhone after authentication succeeds; elsewhere they do
 * nothing.
 */
using UnityEngine;

public class GameCenterManager : MonoBehaviour
{
    public static GameCenterManager ins;


    void Awake()
    {
        ins = this;
    }

    void Start()
    {
        GameCenterInit();
    }

    void GameCenterInit()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Social.localUser.Authenticate((bool success) =>
            {

            });
        }
    }

static public void ReportScore(long score)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer && Social.localUser.authenticated)
        {
            // The callback ignores the result; the score goes to the "Best_Score" leaderboard ID.
            Social.ReportScore(score, "Best_Score", (bool success) =>
            {

            });
        }
    }

    static public void ReportProgress(string leaderboardID)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer && Social.localUser.authenticated)
        {
            // Always reports 100, so the given ID is marked complete in one call.
            Social.ReportProgress(leaderboardID, 100.0, (bool success) =>
            {
                 
            });
        }
    }

    static public void ShowLeaderboard()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer && Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
    }
}

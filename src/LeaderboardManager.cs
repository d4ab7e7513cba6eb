/*
 * Activates Google Play Games as the Social platform on Start, then authenticates the local user
 * and logs the result. ReportScore posts to the Android leaderboard through Social, and
 * ShowLeaderboard opens the Play Games UI for that same board.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;

public class LeaderboardManager : Singleton<LeaderboardManager>
{
    const string IOS_LEADERBOARD_ID = "IOS_LEADERBOARD_ID";
    const string ANDROID_LEADERBOARD_ID = "ANDROID_LEADERBOARD_ID";
    
    void Start()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);
        // After Activate, Social calls such as Authenticate and ReportScore go to Play Games, so
        // it must come before SignIn.
        PlayGamesPlatform.Activate();
        
        SignIn();
    }

    void SignIn()
    {
        Social.localUser.Authenticate(ProcessAuthentication);
    }

    void ProcessAuthentication(bool success)
    {
        if (success)
        {
            Debug.Log ("Authenticated, checking leaderboard");
        }
        else
        {
            Debug.Log ("Failed to authenticate");
        }
    }
    
    public void ReportScore(long score)
    {
        string leaderboardID = ANDROID_LEADERBOARD_ID;
        Social.ReportScore(score, leaderboardID, (bool success) => {
            Debug.Log(success ? "Reported score successfully" : "Failed to report score");
        });
    }
    public void ShowLeaderboard()
    {
        PlayGamesPlatform.Instance.ShowLeaderboardUI(ANDROID_LEADERBOARD_ID);
    }
}

/*
 * Reports achievement progress to the active Social platform. Combo counts and scores are turned
 * into percentages against fixed thresholds, and each percentage goes through ReportProgress,
 * which forwards only values of 100 or more to Social.ReportProgress. The tutorial and unleash
 * methods report a flat 100. The ID fields are assigned in Start, so an Unlock call made before
 * Start passes null IDs.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class AchievementsManager : Singleton<AchievementsManager>
{
    string tutorialID;
    string comboOneID;
    string comboTwoID;
    string comboThreeID;
    string comboFourID;
    string comboFiveID;
    string scoreOneID;
    string scoreTwoID;
    string scoreThreeID;
    string scoreFourID;
    string scoreFiveID;
    string unleashOneID;
    string unleashTwoID;
    string unleashThreeID;

    void Start()
    {
        tutorialID = "ACHIEVEMENT_ID_TUTORIAL";
        comboOneID = "ACHIEVEMENT_ID_COMBO_1";
        comboTwoID = "ACHIEVEMENT_ID_COMBO_2";
        comboThreeID = "ACHIEVEMENT_ID_COMBO_3";
        comboFourID = "ACHIEVEMENT_ID_COMBO_4";
        comboFiveID = "ACHIEVEMENT_ID_COMBO_5";
        scoreOneID = "ACHIEVEMENT_ID_SCORE_1";
        scoreTwoID = "ACHIEVEMENT_ID_SCORE_2";
        scoreThreeID = "ACHIEVEMENT_ID_SCORE_3";
        scoreFourID = "ACHIEVEMENT_ID_SCORE_4";
        scoreFiveID = "ACHIEVEMENT_ID_SCORE_5";
        unleashOneID = "ACHIEVEMENT_ID_UNLEASH_1";
        unleashTwoID = "ACHIEVEMENT_ID_UNLEASH_2";
        unleashThreeID = "ACHIEVEMENT_ID_UNLEASH_3";
    }

    public void UnlockCombo(int combo)
    {
        // The float cast keeps fractions before clamping. Example: combo 25 gives 100*25/10 = 250,
        // clamped to 100 and reported, while 100*25/50 = 50 is dropped by ReportProgress.
        float unlockParam1 = Mathf.Clamp(100 * (float)combo / 10, 0, 100);
        float unlockParam2 = Mathf.Clamp(100 * (float)combo / 50, 0, 100);
        float unlockParam3 = Mathf.Clamp(100 * (float)combo / 100, 0, 100);
        float unlockParam4 = Mathf.Clamp(100 * (float)combo / 200, 0, 100);
        float unlockParam5 = Mathf.Clamp(100 * (float)combo / 500, 0, 100);

        ReportProgress(comboOneID, unlockParam1);
        ReportProgress(comboTwoID, unlockParam2);
        ReportProgress(comboThreeID, unlockParam3);
        ReportProgress(comboFourID, unlockParam4);
        ReportProgress(comboFiveID, unlockParam5);
    }

    public void UnlockHighScore(int score)
    {
        // Example: score 7500 gives 150, clamped to 100, for the first tier and 75 for the second,
        // so only the first is sent.
        float unlockParam1 = Mathf.Clamp(100 * (float)score / 5000, 0, 100);
        float unlockParam2 = Mathf.Clamp(100 * (float)score / 10000, 0, 100);
        float unlockParam3 = Mathf.Clamp(100 * (float)score / 50000, 0, 100);
        float unlockParam4 = Mathf.Clamp(100 * (float)score / 100000, 0, 100);
        float unlockParam5 = Mathf.Clamp(100 * (float)score / 250000, 0, 100);

        ReportProgress(scoreOneID, unlockParam1);
        ReportProgress(scoreTwoID, unlockParam2);
        ReportProgress(scoreThreeID, unlockParam3);
        ReportProgress(scoreFourID, unlockParam4);
        ReportProgress(scoreFiveID, unlockParam5);
    }

    public void UnlockClearTutorial()
    {
        ReportProgress(tutorialID, 100);
    }

    public void UnlockUnleashFirst()
    {
        ReportProgress(unleashOneID, 100);
    }

    public void UnlockUnleashFirstMaxTier()
    {
        ReportProgress(unleashTwoID, 100);
    }

    public void UnlockUnleashAllMaxTier()
    {
        ReportProgress(unleashThreeID, 100);
    }

    /// <summary>
    /// Values below 100 are logged and discarded, so partial progress never reaches the platform.
    /// Each call that meets a threshold sends the full 100 again, even if it was sent before.
    /// </summary>
    void ReportProgress(string achievementID, double progress)
    {
        if (progress < 100)
        {
            Debug.Log("Not enough to unlock achievement.");
            return;
        }

        // The callback only logs the result; a failed report is not retried.
        Social.ReportProgress(achievementID, progress, (bool success) => {
            if (success)
            {
                Debug.Log("Successfully unlocked achievement");
            }
            else
            {
                Debug.Log("Failed to unlock achievement");
            }
        });
    }
}

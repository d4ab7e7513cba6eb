/*
 * Static score and combo tracking for the current round, with records kept in PlayerPrefs.
 * AddScore and IncrementCombo update the round values and pass them through the HighScore and
 * MaxCombo setters. On a new record only, those setters write it, raise their event and unlock
 * achievements. Afterwards AddScore raises OnScoreUpdated and IncrementCombo raises
 * OnComboUpdated.
 */
using UnityEngine;

public static class ScoreManager
{
    private static int score = 0;
    private static int combo;
    private static int bottles;
    private const string HIGH_SCORE_KEY = "HighScore";
    private const string MAX_COMBO_KEY = "MaxCombo";

    public static event ScoreDelegate OnScoreUpdated;
    public static event ScoreDelegate OnComboUpdated;
    public static event ScoreDelegate OnHighScoreUpdated;
    public static event ScoreDelegate OnMaxComboUpdated;

    public static int  Score { get { return score; } }
    public static int  Combo { get { return combo; } }
    public static int  Bottles { get { return bottles; } }
    
    public static int MaxCombo
    {
        get
        {
            return PlayerPrefs.GetInt(MAX_COMBO_KEY, 0);
        }
        set
        {
            // The stored record is one more than the combo passed in. Combo 4 stores 5, and only
            // if 5 beats the saved value.
            int val = value + 1;
            if (val > PlayerPrefs.GetInt(MAX_COMBO_KEY, 0))
            {
                PlayerPrefs.SetInt(MAX_COMBO_KEY, val);
                if (OnMaxComboUpdated != null)
                {
                    OnMaxComboUpdated(val);
                }

                Singleton<AchievementsManager>.Instance.UnlockCombo(val);
            }
        }
    }

    public static int HighScore
    {
        get
        {
            return PlayerPrefs.GetInt(HIGH_SCORE_KEY, 0);
        }
        set
        {
            // An equal or lower score changes nothing and raises no event.
            if (value > PlayerPrefs.GetInt(HIGH_SCORE_KEY, 0))
            {
                PlayerPrefs.SetInt(HIGH_SCORE_KEY, value);
                if (OnHighScoreUpdated != null)
                {
                    OnHighScoreUpdated(value);
                }

                Singleton<AchievementsManager>.Instance.UnlockHighScore(value);
            }
        }
    }

    public static void AddScore(int deltaScore)
    {
        score += deltaScore;
        // The record check runs first, so OnHighScoreUpdated fires before OnScoreUpdated.
        HighScore = score;
        if (OnScoreUpdated != null)
        {
            OnScoreUpdated(score);
        }
    }

    public static void IncrementCombo()
    {
        ++combo;
        MaxCombo = combo;
        if (OnComboUpdated != null)
        {
            OnComboUpdated(combo);
        }
    }

    public static void SetBottlesEarned(int bottlesEarnedThisRound)
    {
        // Overwrites the count rather than adding to it.
        bottles = bottlesEarnedThisRound;
    }

    /// <summary>
    /// Raises no events, so listeners keep showing the old values until the next update. The
    /// PlayerPrefs records are left as they are.
    /// </summary>
    public static void Reset()
    {
        score               = 0;
        combo               = 0;
        bottles             = 0;
    }
}

public delegate void ScoreDelegate(int value);

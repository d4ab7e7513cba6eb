/*
 * Static read-only access to tuning values. Every getter first calls Init, which loads the
 * SettingsScriptableObject asset from Resources on first use and keeps it. Most values pass
 * straight through. Four are adjusted by the player's unleash tier for a matching
 * UNLEASH_MONSTER_TYPE: a tier below zero returns the asset value, and otherwise the tier indexes
 * that type's valuesChanges.
 */
using UnityEngine;

public static class Settings
{
    /// <summary>
    /// Cached asset; null until the first getter runs.
    /// </summary>
    private static SettingsScriptableObject instance;
    
    public static int FirstWaveColumns
    {
        get
        {
            Init();

            // Lookup chain: the tier comes from the type, then the type's index into
            // allTypesOfMonsters, then valuesChanges[tier].
            int tier = GameManager.Instance.UM.GetMonsterTierByType(UNLEASH_MONSTER_TYPE.MONSTER_PER_WAVE);
            // The change is subtracted and the (int) cast drops any fraction: a base of 6 with a
            // change of 1.5 gives 4.
            return (int)(tier < 0 ? instance.firstWaveColumns : instance.firstWaveColumns - GameManager.Instance.UM.allTypesOfMonsters[GameManager.Instance.UM.GetMonsterIndexFromType(UNLEASH_MONSTER_TYPE.MONSTER_PER_WAVE)].valuesChanges[tier]);
        }
    }

    public static int ColumnIncrementPerWave
    {
        get
        {
            Init();

            return instance.columnIncrementPerWave;
        }
    }

    public static float TimeToTravelAcrossFirstWave
    {
        get
        {
            Init();

            int tier = GameManager.Instance.UM.GetMonsterTierByType(UNLEASH_MONSTER_TYPE.BASE_SPEED);
            // Scaled up by the change: a base of 10 with a change of 0.2 gives 12.
            return tier < 0 ? instance.timeToTravelAcrossFirstWave : instance.timeToTravelAcrossFirstWave * (1f + GameManager.Instance.UM.allTypesOfMonsters[GameManager.Instance.UM.GetMonsterIndexFromType(UNLEASH_MONSTER_TYPE.BASE_SPEED)].valuesChanges[tier]);
        }
    }

    public static float TimeBetweenEachColumn
    {
        get
        {
            Init();

            return instance.timeBetweenEachColumn;
        }
    }

    public static float TimeBetweenEachWave
    {
        get
        {
            Init();

            return instance.timeBetweenEachWave;
        }
    }

    public static int SpeedChangeEveryWave
    {
        get
        {
            Init();

            return instance.speedChangeEveryWave;
        }
    }

    public static float TimeTakenReductionBase
    {
        get
        {
            Init();

            int tier = GameManager.Instance.UM.GetMonsterTierByType(UNLEASH_MONSTER_TYPE.SPEED_INCR);
            // Scaled down by the change: a base of 0.5 with a change of 0.1 gives 0.45, and a
            // change of 1 would give 0.
            return tier < 0 ? instance.timeTakenReductionBase : instance.timeTakenReductionBase * (1f - GameManager.Instance.UM.allTypesOfMonsters[GameManager.Instance.UM.GetMonsterIndexFromType(UNLEASH_MONSTER_TYPE.SPEED_INCR)].valuesChanges[tier]);
        }
    }

    public static float TimeTakenDecrementReduction
    {
        get
        {
            Init();

            return instance.timeTakenDecrementReduction;
        }
    }

    public static int BaseScore
    {
        get
        {
            Init();

            return instance.baseScore;
        }
    }

    public static float WaveMultiplier
    {
        get
        {
            Init();

            return instance.waveMultiplier;
        }
    }

    public static float ComboMultiplier
    {
        get
        {
            Init();

            return instance.comboMultiplier;
        }
    }

    public static float RandomMonsterChance
    {
        get
        {
            Init();

            int tier = GameManager.Instance.UM.GetMonsterTierByType(UNLEASH_MONSTER_TYPE.RANDOM_MONSTER_CHANCE);
            // Scaled up like TimeToTravelAcrossFirstWave: 0.1 with a change of 0.5 gives 0.15.
            return tier < 0 ? instance.randomMonsterChance : instance.randomMonsterChance * (1f + GameManager.Instance.UM.allTypesOfMonsters[GameManager.Instance.UM.GetMonsterIndexFromType(UNLEASH_MONSTER_TYPE.RANDOM_MONSTER_CHANCE)].valuesChanges[tier]);
        }
    }

    /// <summary>
    /// The tier colours pass through unchanged; there are three halo colours and three eye colours,
    /// one of each per tier.
    /// </summary>
    public static Color TierOneHalo
    {
        get
        {
            Init();

            return instance.tierOneHalo;
        }
    }

    public static Color TierTwoHalo
    {
        get
        {
            Init();

            return instance.tierTwoHalo;
        }
    }

    public static Color TierThreeHalo
    {
        get
        {
            Init();

            return instance.tierThreeHalo;
        }
    }

    public static Color TierOneEyes
    {
        get
        {
            Init();

            return instance.tierOneEyes;
        }
    }

    public static Color TierTwoEyes
    {
        get
        {
            Init();

            return instance.tierTwoEyes;
        }
    }

    public static Color TierThreeEyes
    {
        get
        {
            Init();

            return instance.tierThreeEyes;
        }
    }

    private static void Init()
    {
        if (instance == null)
        {
            // If the asset is missing, Load returns null, instance stays null and the next getter
            // tries again.
            instance = Resources.Load<SettingsScriptableObject>("SettingsScriptableObject");
        }
    }
}

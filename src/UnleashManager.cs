/*
 * Tracks an upgrade tier for each UNLEASH_MONSTER_TYPE and a spirit bottle balance, both in
 * PlayerPrefs. Tiers are stored under "monster tier" plus the enum's integer, with -1 meaning
 * locked and 2 the maximum. Unleashing pays spiritBottlesRequired[tier + 1], raises the tier, adds
 * the monster to the game's pool on first unlock and requests achievements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


[System.Serializable]
public class UnleashMonster
{
    public UNLEASH_MONSTER_TYPE type;
    public string typeDescription;
    /// <summary>
    /// Bonuses indexed by tier 0 to 2, read by GetBonusOfNextTier and by the scale code in
    /// SpawnPoint.
    /// </summary>
    public float[] valuesChanges;
    public Netherspawn prefab;
}

public class UnleashManager : SingletonObject<UnleashManager>
{
    public UnleashMonster[] allTypesOfMonsters;
    public int[] spiritBottlesRequired;

    const string MONSTER_TIER = "monster tier";
    const string SPIRIT_BOTTLES = "spirit bottles";

    public int SpiritBottles
    {
        get
        {
            return GetNoOfSpiritBottles();
        }
    }

    public AudioClip unleashMsgPopup;
    public AudioClip unleashed;

    /// <summary>
    /// At tier 2 the next cost is int.MaxValue, which no balance reaches, and tiers below -1 cost
    /// nothing. Tier -1, for example, reads spiritBottlesRequired[0], the unlock price.
    /// </summary>
    public int GetCostOfNextTier(int currTier)
    {
        if (currTier >= 2)
            return Int32.MaxValue;

        if (currTier < -1)
            return 0;

        return spiritBottlesRequired[currTier + 1];   // kinda ugly, but this is good for operating on updating monster tiers
    }

    public UnleashMonster GetMonsterFromType(UNLEASH_MONSTER_TYPE targetType)
    {
        if (allTypesOfMonsters.Any(x => x.type == targetType))
            return allTypesOfMonsters.First(x => x.type == targetType);
        return null;
    }

    public float GetBonusOfNextTier(UNLEASH_MONSTER_TYPE type)
    {
        int currTier = GetMonsterTierByType(type);
        // The clamp keeps the pre-incremented index in 0 to 2, so at tier 2 the tier 2 value is
        // returned again.
        currTier = Mathf.Clamp(currTier, -1, 1);

        var monster = GetMonsterFromType(type);
        if (monster != null)
            return monster.valuesChanges[++currTier];
        
        return 0;    

    }

    /// <summary>
    /// Returns array indices into allTypesOfMonsters, not enum values, for every monster at tier 0
    /// or above.
    /// </summary>
    public List<int> GetUnleashedMonstersTypes()
    {
        List<int> outList = new List<int>();

        for (int i = 0; i < allTypesOfMonsters.Length; i++)
        {
            if (GetMonsterTierByIndex(i) >= 0)
                outList.Add(i);
        }

        return outList;
    }

    public int GetMonsterTierByType(UNLEASH_MONSTER_TYPE monsterType)
    {
        int intType = (int)monsterType;
        return PlayerPrefs.GetInt(MONSTER_TIER + intType.ToString(), -1);
    }

    public int GetMonsterTierByIndex(int monsterIndex)
    {
        // Index -1, which GetMonsterIndexFromType returns for an absent type, reads as tier 0
        // rather than the stored default of -1.
        if (monsterIndex == -1)
            return 0;

        int intType = (int)allTypesOfMonsters[monsterIndex].type;
        return PlayerPrefs.GetInt(MONSTER_TIER + intType.ToString(), -1);
    }

    public void IncreaseSpiritBottles(int value)
    {
        PlayerPrefs.SetInt(SPIRIT_BOTTLES, SpiritBottles + value);
    }

    /// <summary>
    /// Prices the tier before it is raised, so this must run before UnleashMonster stores the new
    /// tier.
    /// </summary>
    void SpendSpiritBottles(UNLEASH_MONSTER_TYPE monsterType)
    {
        var cost = GetCostOfNextTier(GetMonsterTierByType(monsterType));
        PlayerPrefs.SetInt(SPIRIT_BOTTLES, SpiritBottles - cost);
    }

    int GetNoOfSpiritBottles()
    {
        return PlayerPrefs.GetInt(SPIRIT_BOTTLES, 0);
    }

    public bool GetCanUnleashMonster(UNLEASH_MONSTER_TYPE monsterType)
    {
        var cost = GetCostOfNextTier(GetMonsterTierByType(monsterType));
        return SpiritBottles >= cost;
    }

    public void UnleashMonster(UNLEASH_MONSTER_TYPE monsterType, bool isRandomChance = false)
    {
        // With isRandomChance, the cost check, payment and sound are skipped.
        if (GetCanUnleashMonster(monsterType) || isRandomChance)
        {
            int intType = (int)monsterType;

            //These 2 events costs money
            if (!isRandomChance)
            {
                SpendSpiritBottles(monsterType);
                SoundGuy.Instance.Play(unleashed);
            }

            // On first unlock, -1 becomes 0, which also adds the monster to the game's pool.
            int monsterTier = GetMonsterTierByType(monsterType) + 1;
            PlayerPrefs.SetInt(MONSTER_TIER + intType.ToString(), monsterTier);

            if(monsterTier == 0)
            {
                GameManager.Instance.UpdateMonsterPoolWithMonsterIndex(GetMonsterIndexFromType(monsterType));
                AchievementsManager.Instance.UnlockUnleashFirst();
            }
            else if(monsterTier == 2)
            {
                AchievementsManager.Instance.UnlockUnleashFirstMaxTier();
            }

            //Check for all max tier achievement
            bool unleashAllMax = true;
            // Every type in the array must be exactly 2; while that holds, each later unleash
            // requests the achievement again.
            for(int i = 0; i < allTypesOfMonsters.Length; ++i)
            {
                if(GetMonsterTierByType(allTypesOfMonsters[i].type) != 2)
                {
                    unleashAllMax = false;
                    break;
                }
            }

            if (unleashAllMax)
            {
                AchievementsManager.Instance.UnlockUnleashAllMaxTier();
            }
        }
    }

    public void ResetPlayerPrefs()
    {
        PlayerPrefs.SetInt(SPIRIT_BOTTLES, 0);
        // Writes -1 for every enum value, including values not in allTypesOfMonsters, which
        // matches the read default.
        foreach (int value in Enum.GetValues(typeof(UNLEASH_MONSTER_TYPE)))
        {
            PlayerPrefs.SetInt(MONSTER_TIER + value.ToString(), -1);
        }
    }

    public void UnlockAll()
    {
        foreach (int value in Enum.GetValues(typeof(UNLEASH_MONSTER_TYPE)))
        {
            PlayerPrefs.SetInt(MONSTER_TIER + value.ToString(), 2);
        }
    }

    public int GetMonsterIndexFromType(UNLEASH_MONSTER_TYPE monType)
    {
        for(int i = 0; i < allTypesOfMonsters.Length; ++i)
        {
            if (allTypesOfMonsters[i].type == monType)
                return i;

        }
        return -1;
    }

    public bool IsAllUnleashed()
    {
        for(int i = 0; i < allTypesOfMonsters.Length; ++i)
        {
            if (GetMonsterTierByType(allTypesOfMonsters[i].type) < 2)
                return false;
        }

        return true;
    }

    /// <summary>
    /// Returns {array index, tier}: a uniformly picked monster below tier 2 with its next tier,
    /// e.g. index 3 at tier 0 gives {3, 1}. Once all monsters are maxed, it returns any index with
    /// tier 2.
    /// </summary>
    public int[] GetRandomMonsterIndexAndTier()
    {
        List<int> notMaxTierMonsterIndex = new List<int>();
        for(int i = 0; i < allTypesOfMonsters.Length; ++i)
        {
            if (GetMonsterTierByType(allTypesOfMonsters[i].type) < 2)
                notMaxTierMonsterIndex.Add(i);
        }

        int[] output = new int[2];

        if(notMaxTierMonsterIndex.Count > 0)
        {
            output[0] = notMaxTierMonsterIndex[UnityEngine.Random.Range(0, notMaxTierMonsterIndex.Count)];
            output[1] = GetMonsterTierByType(allTypesOfMonsters[output[0]].type) + 1;
        }
        else
        {
            output[0] = UnityEngine.Random.Range(0, allTypesOfMonsters.Length);
            output[1] = 2;
        }

        return output;
    }
}

/// <summary>
/// The integer values form the PlayerPrefs keys, so reordering or inserting members changes which
/// stored tier each type reads.
/// </summary>
public enum UNLEASH_MONSTER_TYPE
{
    DEFAULT,
    MONSTER_PER_WAVE,
    BASE_SPEED,
    SPEED_INCR,
    RANDOM_MONSTER_CHANCE,
    ERROR_SPEED,
    BASE_SCORE,
    SCORE_INCR_PER_WAVE,
    COMBO_MULTIPLIER,
    MONSTER_SCALE
}

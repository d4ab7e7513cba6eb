/*
 * Builds one NetherPool per monster kind the player can face and hands out monsters from them.
 * Init reads the unleashed types from GameManager's UM and shifts each by one, so they index
 * monsterPrefabs after the default prefab at index 0. It then creates a pool for each entry.
 * GetNext picks a pool at random and gives its monster a random tier up to that type's current
 * tier.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetherspawnFactory : MonoBehaviour
{
    public Enemy[] monsterPrefabs;
    public int defaultPoolSize;

    private List<IPooler<Enemy>> poolers;
    private List<int> monsterList;
    private const int DEFAULT_MONSTER_INDEX = 0;

    private void Start()
    {
        Init();
    }

    void Init()
    {
        monsterList = GameManager.Instance.UM.GetUnleashedMonstersTypes();
        for (int i = 0; i < monsterList.Count; ++i)
        {
            // Example: unleashed [0, 2] becomes [1, 3], and with the default inserted below it
            // becomes [0, 1, 3], so prefabs 0, 1 and 3 each get a pool.
            monsterList[i] = monsterList[i] + 1;
        }
        
        monsterList.Insert(0, DEFAULT_MONSTER_INDEX);

        poolers = new List<IPooler<Enemy>>();
        for (int i = 0; i < monsterList.Count; ++i)
        {
            AddNewMonsterPool(monsterList[i]);
        }
    }

    public void AddNewMonsterPool(int monsterIndex)
    {
        NetherPool pool = new GameObject("NetherPool").AddComponent<NetherPool>();
        pool.transform.SetParent(transform);
        pool.poolObj = monsterPrefabs[monsterIndex];
        pool.poolSize = defaultPoolSize;
        // Reset runs now so the pool is usable at once; IPooler.Start later leaves it as it is.
        pool.Reset();
        if (monsterIndex != DEFAULT_MONSTER_INDEX)
        {
            // Subtracting one undoes the shift made in Init, so prefab index i pairs with
            // allTypesOfMonsters[i - 1].
            pool.monsterType = GameManager.Instance.UM.allTypesOfMonsters[monsterIndex - 1].type;
        }
        else
        {
            pool.monsterType = UNLEASH_MONSTER_TYPE.DEFAULT;
        }

        poolers.Add(pool);
    }

    public Enemy GetNext()
    {
        // Each pool is equally likely, whatever its size or type.
        int poolerIndex = Random.Range(0, poolers.Count);
        int monsterIndex = GameManager.Instance.UM.GetMonsterIndexFromType(((NetherPool)poolers[poolerIndex]).monsterType);
        int monsterTier = GameManager.Instance.UM.GetMonsterTierByIndex(monsterIndex);

        Enemy monster = poolers[poolerIndex].GetNext();
        // The int Random.Range excludes its upper bound, hence the +1: a type at tier 2 yields
        // tier 0, 1 or 2.
        monster.tier = Random.Range(0, monsterTier + 1);
        monster.enemyType = monsterIndex + 1;

        return monster;
    }

    /// <summary>
    /// Bypasses the pools: poolerIndex indexes monsterPrefabs directly, and the result is a new
    /// instance that no pool tracks.
    /// </summary>
    public Enemy GetNext(int poolerIndex, int tier)
    {
        Enemy monster = Instantiate(monsterPrefabs[poolerIndex]);
        monster.tier = tier;
        return monster;
    }
}

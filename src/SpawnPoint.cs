/*
 * Takes an enemy from the nether pool when topSide is set, or from the earth pool otherwise. It
 * gives the enemy the wave number and crossing time, activates it, and places it at this point
 * shifted along x by its spawnOffset.
 */
using UnityEngine;

[System.Serializable]
public class SpawnPoint : MonoBehaviour
{
    public bool topSide;    // denotes whether this spawnpoint is on the top side of the screen

    Vector3 spawnPos;
    Vector3 DEFAULT_SIZE_NETHER = new Vector3(0.12f, 0.12f, 0.12f);
    Vector3 DEFAULT_SIZE_EARTH = new Vector3(1f, 1f, 1f);

    public Enemy Spawn(float timeAcross, int wave, bool isRandom = false)
    {
        Enemy e;
        if (topSide)
        {
            if(isRandom) {
                int[] indexAndTier = GameManager.Instance.UM.GetRandomMonsterIndexAndTier();

                // The chosen array index is raised by one before the pool lookup and stored as
                // enemyType, so types here are one higher than UnleashManager indices.
                indexAndTier[0] += 1;

                e = GameManager.Instance.netherPool.GetNext(indexAndTier[0], indexAndTier[1]);

                e.enemyType = indexAndTier[0];
                e.tier = indexAndTier[1];
            } else {
                e = GameManager.Instance.netherPool.GetNext();
            }
        }
        else
        {
            e = GameManager.Instance.earthPool.GetNext();
        }
        e.SetWaveNum(wave);
        e.SetTimeAcross(timeAcross);
        e.gameObject.SetActive(true);
        spawnPos = transform.position;
        spawnPos.x += e.spawnOffset;
        e.gameObject.transform.position = spawnPos;

        // Once MONSTER_SCALE has tier 0 or above, the base size grows by that tier's value change,
        // e.g. 0.12 × (1 + 0.25) = 0.15 for a nether enemy.
        int tier = GameManager.Instance.UM.GetMonsterTierByType(UNLEASH_MONSTER_TYPE.MONSTER_SCALE);
        if (tier >= 0)
        {
            e.gameObject.transform.localScale = (topSide ? DEFAULT_SIZE_NETHER : DEFAULT_SIZE_EARTH) * (1 + (GameManager.Instance.UM.allTypesOfMonsters[GameManager.Instance.UM.GetMonsterIndexFromType(UNLEASH_MONSTER_TYPE.MONSTER_SCALE)].valuesChanges[tier]));
        }
        return e;
    }
}

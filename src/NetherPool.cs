/*
 * Enemy pool tagged with the unleash type that NetherspawnFactory assigns, so its GetNext can look
 * up that type's tier.
 */
using UnityEngine;

public class NetherPool : IPooler<Enemy>
{
    public UNLEASH_MONSTER_TYPE monsterType;
}

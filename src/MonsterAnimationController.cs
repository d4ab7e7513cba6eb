/*
 * Sets a monster Animator's layer weight, resetMask trigger and Tier, where Tier is tier+2 clamped
 * to 1..3 (so 0 gives 2).
 */
using UnityEngine;

public class MonsterAnimationController : IAnimationController
{
    public MONSTER_LAYER layer;

    public void Init(int tier)
    {
        tier = Mathf.Clamp(tier + 2, 1, 3);
        anim.SetLayerWeight((int)layer, 1f);
        anim.SetInteger("Tier", tier);
        anim.SetTrigger("resetMask");
    }
}

public enum MONSTER_LAYER { }

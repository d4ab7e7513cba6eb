/*
 * Checks that unleashing a monster type spends spirit bottles and raises its tier, and that an
 * unleash refused by GetCanUnleashMonster changes nothing.
 */
using UnityEngine;
using Xunit;

public class UnleashTests : GameTest
{
    [Fact]
    public void UnleashingSpendsTheNextTiersCostAndRaisesTheTier()
    {
        Player.Wait(3);
        var um = Game.UM;
        um.IncreaseSpiritBottles(12);
        // With 12 bottles, the next tier from the current one costs 3.
        Assert.Equal(3, um.GetCostOfNextTier(um.GetMonsterTierByType(UNLEASH_MONSTER_TYPE.BASE_SCORE)));

        um.UnleashMonster(UNLEASH_MONSTER_TYPE.BASE_SCORE);
        um.UnleashMonster(UNLEASH_MONSTER_TYPE.BASE_SCORE);
        Assert.Equal(1, um.GetMonsterTierByType(UNLEASH_MONSTER_TYPE.BASE_SCORE));
        Assert.Equal(3, um.SpiritBottles);
        Assert.False(um.GetCanUnleashMonster(UNLEASH_MONSTER_TYPE.BASE_SCORE));

        // This call is made while unleashing is refused, so tier and bottles must stay at 1 and 3.
        um.UnleashMonster(UNLEASH_MONSTER_TYPE.BASE_SCORE);
        Assert.Equal(1, um.GetMonsterTierByType(UNLEASH_MONSTER_TYPE.BASE_SCORE));
        Assert.Equal(3, um.SpiritBottles);
    }
}

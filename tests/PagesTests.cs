/*
 * Exercises the hub's pages and the random-pair offer, with the Advertisement class's result and
 * ready fields setting each ad's outcome. Each test taps random twins or page buttons, answers the
 * message box, and then checks upgrade tiers, spirit bottles, supporter state, PlayerPrefs and the
 * log. TapRandomTwin starts a game; TapNextRandomTwin reuses a running one, so later offers in a
 * test build on earlier answers. Box is looked up on each read, so a null Box means the dialog has
 * closed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class PagesTests : GameTest
{
    static MessageBox Box { get { return Find<MessageBox>(); } }

    static void OpenHub()
    {
        // The hub is up about 2.5 s after launch, so 3.5 s leaves it shown and past its intro.
        Player.Wait(3.5f);
    }

    /// <summary>Starts a game and taps the twin of a random pair; returns the type it carries.</summary>
    static UnleashMonster TapRandomTwin()
    {
        StartGame();
        Player.Wait(3.5f);
        return TapNextRandomTwin();
    }

    /// <summary>Spawns a random pair as a wave's end does and taps its twin; returns the type it carries.</summary>
    static UnleashMonster TapNextRandomTwin()
    {
        // Spawns the pair directly, without waiting for a wave to end.
        Game.spawnManager.SpawnRandom();
        Player.Wait(0.1f);
        var twin = Twins.First(t => t.isRandomEnemy);
        // enemyType counts from 1: enemyType 1 maps to allTypesOfMonsters[0].
        var type = Game.UM.allTypesOfMonsters[twin.enemyType - 1];
        Hit(twin);
        return type;
    }

    [Fact]
    public void RandomTwinOffersAnAdThatUnleashesItsMonster()
    {
        var type = TapRandomTwin();
        Assert.Equal("Watch an ad to unleash " + type.typeDescription + " I?", Box.msg.text);
        Assert.True(Box.headers[0].activeSelf);
        var score = Game.scoreText.text;
        // While the offer box is open, tapping a twin leaves the score unchanged.
        Hit(Twins.First());
        Assert.Equal(score, Game.scoreText.text);
        // Yes starts the ad and sets isGettingRandomMonster, which stays set until ok.
        Assert.True(Player.Click("yes"));
        Player.Wait(0.1f);
        Assert.True(Advertisement.isShowing);
        Assert.True(Game.isGettingRandomMonster);
        // A finished ad raises the type from tier -1 to tier 0 and spends no bottles.
        Player.Wait(Advertisement.AdSeconds);
        Assert.Equal("UNLEASHED " + type.typeDescription + " I", Box.msg.text);
        Assert.Equal(0, Game.UM.GetMonsterTierByType(type.type));
        Assert.Equal(0, Game.UM.SpiritBottles);
        Assert.True(Player.Click("ok"));
        Player.Wait(0.1f);
        Assert.False(Game.isGettingRandomMonster);
        Assert.Null(Box);
    }

    [Fact]
    public void RandomTwinSaysSorryForASkippedOrUnreadyAdAndNoClearsTheWait()
    {
        // With a skipped result the type stays at tier -1 and a sorry message shows; ok then
        // clears the waiting flag.
        Advertisement.result = ShowResult.Skipped;
        var type = TapRandomTwin();
        Player.Click("yes");
        Player.Wait(Advertisement.AdSeconds + 0.1f);
        Assert.Equal("Sorry, we weren't able to unleash " + type.typeDescription + " I.", Box.msg.text);
        Assert.Equal(-1, Game.UM.GetMonsterTierByType(type.type));
        Player.Click("ok");
        Player.Wait(0.1f);
        Assert.False(Game.isGettingRandomMonster);

        TapNextRandomTwin();
        Assert.True(Game.isGettingRandomMonster);
        // Answering no clears the waiting flag, and no ad is shown.
        Player.Click("no");
        Player.Wait(0.1f);
        Assert.False(Game.isGettingRandomMonster);
        Assert.False(Advertisement.isShowing);

        // With no ad ready, yes also ends in the sorry message.
        Advertisement.ready = false;
        type = TapNextRandomTwin();
        Player.Click("yes");
        Player.Wait(0.2f);
        Assert.Equal("Sorry, we weren't able to unleash " + type.typeDescription + " I.", Box.msg.text);
        Player.Click("ok");
        Player.Wait(0.1f);
        Assert.False(Game.isGettingRandomMonster);
    }

    [Fact]
    public void RandomTwinLeavesTheWavesClearedCountAlone()
    {
        TapRandomTwin();
        Player.Click("no");
        PlayFor(40);
        // After declining the offer and playing 40 s, exactly three waves are logged as cleared,
        // so the random pair does not count as one.
        Assert.Equal(3, Printed().Split('\n').Count(l => l.Contains("Player cleared a wave!!")));
    }

    [Fact]
    public void RandomTwinIsFreeForSupportersAndThanksWhenAllIsUnlocked()
    {
        // A supporter is offered the type without an ad, and yes grants tier 0 at once.
        GameManager.HasSupportedUs = true;
        var type = TapRandomTwin();
        Assert.Equal("Unleash " + type.typeDescription + " I ?", Box.msg.text);
        Player.Click("yes");
        Player.Wait(0.1f);
        Assert.Equal(0, Game.UM.GetMonsterTierByType(type.type));
        Assert.False(Game.isGettingRandomMonster);
        Assert.False(Advertisement.isShowing);

        // Once every type is unlocked, a supporter gets a thank-you message instead of an offer.
        Game.UM.UnlockAll();
        TapNextRandomTwin();
        Assert.Equal("This message is only for true fans of pq. THANK YOU!!!", Box.msg.text);
        Player.Click("ok");
        Player.Wait(0.1f);

        // Writing 0 to the HasSupportedUs key makes the player a non-supporter again; the
        // unlocked-everything offer then shows an ad without setting the waiting flag.
        PlayerPrefs.SetInt("HasSupportedUs", 0);
        TapNextRandomTwin();
        Assert.StartsWith("Wow, you have unlocked everything!", Box.msg.text);
        Player.Click("yes");
        Player.Wait(0.1f);
        Assert.True(Advertisement.isShowing);
        Assert.False(Game.isGettingRandomMonster);
    }

    [Fact]
    public void MonstersPageSellsTiersForBottles()
    {
        Game.UM.IncreaseSpiritBottles(4);
        OpenHub();
        Assert.True(Player.Click("monsters"));
        Player.Wait(0.1f);
        var chest = Find<ChestController>();
        var items = Object.FindObjectsOfType<ChestItemDisplay>();
        Assert.Equal("4", chest.gems.text);
        // The page lists nine types in Scene.MonsterNames order at tier I, each costing 3 bottles.
        // Each sits in the holder with its own index, shows one description image and has a fully
        // opaque box.
        Assert.Equal(9, items.Length);
        Assert.Equal(Scene.MonsterNames.Select(n => n + " I"), items.Select(i => i.spName.text));
        Assert.Equal("(1)", items[0].bonus.text);
        Assert.Equal("(20%)", items[5].bonus.text);
        Assert.All(items, i => Assert.Equal("3", i.cost.text));
        Assert.All(items, i => Assert.Equal(i.transform.parent, chest.holders[System.Array.IndexOf(items, i)]));
        Assert.All(items, i => Assert.Single(i.descImages, d => d.activeSelf));
        Assert.All(items, i => Assert.Equal(1, i.box.color.a));

        Assert.True(Player.Click("buy", 6));
        Assert.Equal("Unleash Greedy I ?", Box.msg.text);
        int pools = Game.netherPool.transform.childCount;
        // Buying spends 3 of the 4 bottles and raises base score to tier 0. The item then shows
        // tier II at cost 6, the nether pool gains one child and every box dims to 0.25 alpha.
        Assert.True(Player.Click("yes"));
        Player.Wait(0.1f);
        Assert.Equal(1, Game.UM.SpiritBottles);
        Assert.Equal("1", chest.gems.text);
        Assert.Equal(0, Game.UM.GetMonsterTierByType(UNLEASH_MONSTER_TYPE.BASE_SCORE));
        Assert.Equal("Greedy II", items[5].spName.text);
        Assert.Equal("6", items[5].cost.text);
        Assert.Equal(pools + 1, Game.netherPool.transform.childCount);
        Assert.Contains("♪ unleashed", Printed());
        Assert.All(items, i => Assert.Equal(0.25f, i.box.color.a));

        // With only one bottle left, buy opens no box.
        Assert.True(Player.Click("buy", 1));
        Player.Wait(0.1f);
        Assert.Null(Box);
        // The first Escape closes the monsters page; a second Escape on the hub asks to exit.
        Player.Escape();
        Player.Wait(0.1f);
        Assert.Null(Find<ChestController>());
        Player.Escape();
        Assert.Equal("Exit?", Box.msg.text);
    }

    [Fact]
    public void MaxTierShowsMaxAndTheLastBonus()
    {
        // Tier 2 is the top tier: the item shows MAX for its cost, numeral III and a 60% bonus.
        PlayerPrefs.SetInt("monster tier" + (int)UNLEASH_MONSTER_TYPE.MONSTER_SCALE, 2);
        OpenHub();
        Player.Click("monsters");
        Player.Wait(0.1f);
        var item = Object.FindObjectsOfType<ChestItemDisplay>()[8];
        Assert.Equal("MAX", item.cost.text);
        Assert.Equal("Giant III", item.spName.text);
        Assert.Equal("(60%)", item.bonus.text);
        Player.Click("close");
        Player.Wait(0.1f);
        Assert.Null(Find<ChestController>());
    }

    [Theory]
    [InlineData("credits", "Credits")]
    [InlineData("tip", "Tip")]
    public void PageOpensAndClosesByButtonOrEscape(string button, string label)
    {
        OpenHub();
        Assert.True(Player.Click(button));
        Assert.Contains(Object.FindObjectsOfType<Text>(), t => t.name == label);
        Assert.True(Player.Click("close"));
        Player.Wait(0.1f);
        Assert.DoesNotContain(Object.FindObjectsOfType<Text>(), t => t.name == label);
        Player.Click(button);
        Player.Escape();
        Player.Wait(0.1f);
        Assert.DoesNotContain(Object.FindObjectsOfType<Text>(), t => t.name == label);
        Assert.Null(Box);
    }

    [Fact]
    public void SupportPageAsksTheStoreWhichAnswersUnpaid()
    {
        OpenHub();
        Assert.True(Player.Click("support"));
        // The store answers unpaid, so both the purchase and the restore end in failure messages
        // and the supporter flag stays false.
        Assert.True(Player.Click("b2"));
        Player.Wait(0.1f);
        Assert.Equal("Spooqs, something went wrong... promise you'll come back later?", Box.msg.text);
        Player.Click("ok");
        Player.Wait(0.1f);
        Assert.True(Player.Click("restore"));
        Player.Wait(0.1f);
        Assert.Equal("Spooqs, we couldn't restore you...", Box.msg.text);
        Assert.False(GameManager.HasSupportedUs);
        Player.Click("ok");
        Player.Wait(0.1f);

        var store = Field<IAPManager>(Singleton<IAP>.Instance, "iapManager");
        // Calling ProcessPurchase directly with the tier_3 non-consumable product makes the player
        // a supporter and shows thanks.
        store.ProcessPurchase(new PurchaseEventArgs(new Product(new ProductDefinition("tier_3", ProductType.NonConsumable))));
        Player.Wait(0.1f);
        Assert.True(GameManager.HasSupportedUs);
        Assert.Equal("Thank you so much for Spooqing with us!", Box.msg.text);
        Player.Escape();
        Player.Wait(0.1f);
        Assert.Null(Find<SupportController>());
    }

    [Fact]
    public void LeaderboardShowsTheScoresThatLossesReported()
    {
        StartGame();
        PlayFor(8);
        var score = Game.scoreText.text;
        // With tapping stopped for 20 s the game is lost, its score is reported, and the
        // leaderboard then prints that score.
        Player.Wait(20);
        Assert.False(Game.isPlaying);
        Assert.Contains("Reported score successfully", Printed());
        Player.Wait(1);
        Assert.True(Player.Click("leaderboard"));
        Assert.Contains("Leaderboard ANDROID_LEADERBOARD_ID: " + score, Printed());
    }

    [Fact]
    public void EscapeOnTheHubAsksBeforeExiting()
    {
        OpenHub();
        // Answering no closes the box and leaves Host.Quit false; answering yes sets it.
        Player.Escape();
        Assert.Equal("Exit?", Box.msg.text);
        Assert.True(Player.Click("no"));
        Player.Wait(0.1f);
        Assert.Null(Box);
        Assert.False(Host.Quit);
        Player.Escape();
        Assert.True(Player.Click("yes"));
        Player.Wait(0.1f);
        Assert.True(Host.Quit);
    }

    [Fact]
    public void ResetPlayerPrefsLocksEverything()
    {
        Game.UM.IncreaseSpiritBottles(5);
        // UnlockAll puts every type at tier 2. ResetPlayerPrefs returns each to -1, empties the
        // bottles and leaves no type unleashed.
        Game.UM.UnlockAll();
        Assert.True(Game.UM.IsAllUnleashed());
        Assert.All(Game.UM.allTypesOfMonsters, m => Assert.Equal(2, Game.UM.GetMonsterTierByType(m.type)));
        Game.UM.ResetPlayerPrefs();
        Assert.All(Game.UM.allTypesOfMonsters, m => Assert.Equal(-1, Game.UM.GetMonsterTierByType(m.type)));
        Assert.Equal(0, Game.UM.SpiritBottles);
        Assert.Empty(Game.UM.GetUnleashedMonstersTypes());
    }

    [Fact]
    public void AchievementsReportOnlyWhenReached()
    {
        Game.UM.IncreaseSpiritBottles(100);
        OpenHub();
        // Three base-score unleashes report the first two unleash achievements and not the third.
        foreach (var type in new[] { UNLEASH_MONSTER_TYPE.BASE_SCORE, UNLEASH_MONSTER_TYPE.BASE_SCORE, UNLEASH_MONSTER_TYPE.BASE_SCORE })
            Game.UM.UnleashMonster(type);
        var log = Printed();
        Assert.Contains("Social: achievement ACHIEVEMENT_ID_UNLEASH_1 100", log);
        Assert.Contains("Social: achievement ACHIEVEMENT_ID_UNLEASH_2 100", log);
        Assert.DoesNotContain("ACHIEVEMENT_ID_UNLEASH_3", log);
        Assert.DoesNotContain("Failed to unlock achievement", log);

        StartGame();
        // After 25 s of play the tutorial achievement is reported but not the first score
        // achievement; adding 5000 points reports it.
        PlayFor(25);
        log = Printed();
        Assert.Contains("Not enough to unlock achievement.", log);
        Assert.Contains("Social: achievement ACHIEVEMENT_ID_TUTORIAL 100", log);
        Assert.DoesNotContain("ACHIEVEMENT_ID_SCORE_1", log);
        ScoreManager.AddScore(5000);
        Assert.Contains("Social: achievement ACHIEVEMENT_ID_SCORE_1 100", Printed());
        Assert.DoesNotContain("Failed to unlock achievement", log);
    }
}

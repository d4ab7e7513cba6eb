/*
 * Plays the game loop through GameTest's shared scene and helpers, advancing simulated time with
 * Player.Wait or the local Wait and tapping through Player. Each test then checks scene objects,
 * GameManager fields, PlayerPrefs and the printed log. Most tests call StartGame, which waits for
 * the hub and clicks play, then score with Twins, Hit and PlayFor. Printed() empties the log
 * buffer on each call, so a later call sees only text printed after the previous one. Upgrade
 * tiers are written to PlayerPrefs before StartGame so the game reads them when play begins.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameLoopTests : GameTest
{
    /// <summary>
    /// Queried anew on each read, so it reflects the current scene; Monsters[0] depends on the
    /// order FindObjectsOfType returns.
    /// </summary>
    static Netherspawn[] Monsters { get { return Object.FindObjectsOfType<Netherspawn>(); } }

    /// <summary>
    /// Checks the condition before each frame, so it returns 0 without stepping if the condition
    /// already holds. It stops after limit seconds of simulated time and then asserts the
    /// condition, so a timeout fails the test. It returns the simulated seconds spent.
    /// </summary>
    static float Wait(System.Func<bool> condition, float limit = 30)
    {
        float t = 0;
        for (; !condition() && t < limit; t += Host.FrameTime)
            Host.Step();
        Assert.True(condition());
        return t;
    }

    [Fact]
    public void LaunchFadesTheSplashScrollsTheBackgroundAndOpensTheHub()
    {
        // At 1.5 s the splash fader still exists and the hub is absent; one second later the fader
        // is gone and the hub is up.
        Player.Wait(1.5f);
        Assert.NotNull(SplashMusicFader.Instance);
        Assert.Null(Find<HubController>());
        Player.Wait(1);
        Assert.Null(SplashMusicFader.Instance);
        // The left bound must be -5·16/9 ≈ -8.889, and the nether portal must sit 1.8 further
        // left, at about -10.689.
        Assert.Equal(-5f * 16 / 9, Game.WorldLeftBound, 3);
        Assert.Equal(Game.WorldLeftBound - 1.8f, Game.netherPortal.position.x, 3);
        Assert.Equal(-2.5f, Game.peacefulPortal.position.y, 3);
        Assert.NotNull(Find<HubController>());
        // The private iapManager field is read through Field, so the store must already be
        // initialized at launch.
        Assert.True(Field<IAPManager>(Singleton<IAP>.Instance, "iapManager").IsInitialized);

        // The background scrolls left at 0.5 units per second: the first tile's x drops by 0.5
        // over one second.
        var tiles = Object.FindObjectsOfType<TileObject>();
        float x = tiles[0].transform.position.x;
        Player.Wait(1);
        Assert.Equal(x - 0.5f, tiles[0].transform.position.x, 3);
        Assert.Contains("♪ bgm", Printed());
        Player.Wait(60);
        Assert.Equal(1, Find<BGMSpeeder>().GetComponent<AudioSource>().volume);
        // After a minute only 2 or 3 tiles exist, the leftmost lies in [-30, 0] and the first two
        // sit 19.9 apart, so tiles are reused rather than piling up.
        var xs = Object.FindObjectsOfType<TileObject>().Select(t => t.transform.position.x).OrderBy(p => p).ToArray();
        Assert.InRange(xs.Length, 2, 3);
        Assert.InRange(xs[0], -30, 0);
        Assert.Equal(19.9f, xs[1] - xs[0], 3);
    }

    [Fact]
    public void HubShowsScoresAndIgnoresTapsDuringItsIntro()
    {
        // Seeding a high score of 40 lets the test check that the hub's label shows the stored
        // value.
        PlayerPrefs.SetInt("HighScore", 40);
        Player.Wait(2.2f);
        var hub = Find<HubController>();
        Assert.True(hub.startP.activeSelf);
        Assert.False(hub.returningP.activeSelf);
        Assert.Equal("40", hub.highScorePro.text);
        // The play button is found, yet a second later the hub remains and no game runs, so taps
        // during the hub intro are ignored.
        Assert.True(Player.Click("play"));
        Player.Wait(1);
        Assert.NotNull(Find<HubController>());
        Assert.False(Game.isPlaying);
        Assert.False(hub.highScoreParticles.activeSelf);
    }

    [Fact]
    public void PlayWalksThePlayersInAndSpawnsTheFirstWaveAfterTheDelay()
    {
        StartGame();
        Player.Click("play");
        var players = Game.playerManager;
        // Right after play the peaceful player is still left of the world bound and walks in from
        // there.
        Assert.True(players.peacefulPlayer.transform.position.x < Game.WorldLeftBound);
        Player.Wait(1);
        Assert.Null(Find<HubController>());
        Assert.True(Game.uiPanel.activeSelf);
        Assert.Equal("0", Game.scoreText.text);
        Assert.Empty(Monsters);
        // About 2.1 s after play the nether player stands at bound + 0.75, the game is playing and
        // the first wave exists; at 1 s there were no monsters yet.
        Player.Wait(1.1f);
        Assert.Equal(Game.WorldLeftBound + 0.75f, players.netherPlayer.transform.position.x, 3);
        Assert.True(Game.isPlaying);
        Assert.NotEmpty(Monsters);
        // This is the first Printed() call of the test, so the startGame cue is counted over the
        // whole run and must occur exactly once.
        Assert.Single(Printed().Split('\n'), l => l.Contains("♪ startGame"));
    }

    [Fact]
    public void TutorialPausesTheFirstGameUntilOk()
    {
        // With tutorialDone false the tutorial PlayerPrefs key stays unset, so the first game
        // shows the tutorial.
        StartGame(tutorialDone: false);
        Player.Wait(3.1f);
        Assert.True(Game.IsPaused);
        var x = Monsters[0].transform.position.x;
        // The first ok leads to the gameplay intro step. The monster's unchanged x two seconds
        // later shows the game is still paused.
        Assert.True(Player.Click("ok"));
        Player.Wait(1);
        Assert.NotNull(Find<TutorialDialogueStep_GameplayIntro>());
        Player.Wait(2);
        Assert.Equal(x, Monsters[0].transform.position.x);
        // The second ok closes the step, marks it completed and unpauses, so the monster has moved
        // left half a second later.
        Assert.True(Player.Click("ok"));
        Player.Wait(0.1f);
        Assert.Null(Find<TutorialDialogueStep_GameplayIntro>());
        Assert.True(TutorialDialogueStep_GameplayIntro.IsCompleted);
        Assert.False(Game.IsPaused);
        Player.Wait(0.5f);
        Assert.True(Monsters[0].transform.position.x < x);
    }

    [Fact]
    public void EscapeCompletesTheTutorial()
    {
        StartGame(tutorialDone: false);
        Player.Wait(3.1f);
        // Escape during the tutorial pause completes it directly, with no ok clicks.
        Player.Escape();
        Player.Wait(0.1f);
        Assert.True(TutorialDialogueStep_GameplayIntro.IsCompleted);
        Assert.False(Game.IsPaused);
    }

    [Fact]
    public void WavesGrowAndSpeedUp()
    {
        PlayerPrefs.SetInt("monster tier" + (int)UNLEASH_MONSTER_TYPE.SCORE_INCR_PER_WAVE, 1);
        StartGame();
        PlayFor(3);
        // Each monster has an Earthspawn twin at the same x and at the mirrored y.
        foreach (var monster in Monsters)
            Assert.Contains(Twins, t => t.transform.position.x == monster.transform.position.x && t.transform.position.y == -monster.transform.position.y);
        var seen = new System.Collections.Generic.List<Netherspawn>();
        // Gathers every monster that appears, in 0.1 s steps capped at 600 (about 60 s of play),
        // and stops when the speed-up banner shows.
        for (int i = 0; i < 600 && !Game.newSpeedAnimator.gameObject.activeSelf; i++)
        {
            seen.AddRange(Monsters.Except(seen));
            PlayFor(0.1f);
        }
        Assert.Contains("SPEED UP!", Player.Look());
        // After the speed-up the music pitch is 10/9 ≈ 1.111.
        Assert.Equal(10f / 9, Find<BGMSpeeder>().GetComponent<AudioSource>().pitch, 3);
        var log = Printed();
        Assert.Contains("Spawning : 3 columns", log);
        Assert.Contains("Spawning : 4 columns", log);
        Assert.Contains("Spawning : 5 columns", log);
        Assert.Contains("RANDOM SPAWNed", log);
        // Wave monsters, with random ones excluded, use only the three rows at y 0.79, 2.5 and
        // 4.21, rounded to two places.
        Assert.Equal(new[] { 0.79f, 2.5f, 4.21f }, seen.Where(m => !m.isRandomEnemy).Select(m => (float)System.Math.Round(m.transform.position.y, 2)).Distinct().OrderBy(y => y));
        // With the score-per-wave upgrade at tier 1, the Tidal variant appears at tier 1, while
        // plain Netherspawn clones are all tier 0.
        Assert.Contains(seen, m => m.name == "Netherspawn Tidal(Clone)" && m.tier == 1);
        Assert.Contains(seen, m => m.name == "Netherspawn(Clone)");
        Assert.All(seen.Where(m => m.name == "Netherspawn(Clone)"), m => Assert.Equal(0, m.tier));
        Assert.True(Game.isPlaying);
    }

    [Fact]
    public void HittingATwinScoresWithComboAndFillsThePotion()
    {
        StartGame();
        // The first hit on a twin past x 2 scores 10, shows "+10" and releases a soul that fills
        // the potion within 2 s.
        Wait(() => Twins.Any(t => t.transform.position.x < 2));
        Hit(Twins.First(t => t.transform.position.x < 2));
        Assert.Equal("10", Game.scoreText.text);
        Assert.Contains(Object.FindObjectsOfType<HitText>(), h => h.GetComponentInChildren<TextMeshProUGUI>().text == "+10");
        Assert.NotEmpty(Object.FindObjectsOfType<SoulMovement>());
        Wait(() => Game.playerManager.potionFill.fillAmount > 0, 2);
        Wait(() => Twins.Count(t => t.transform.position.x < 3) >= 2);
        foreach (var twin in Twins.Where(t => t.transform.position.x < 3).Take(2))
            Hit(twin);
        Assert.Equal("COMBO 3", Game.comboText.text);
        // Three consecutive hits score 10, 12 and 13, giving 35 and combo 3; the high score and
        // max combo are saved at once.
        Assert.Equal((10 + 12 + 13).ToString(), Game.scoreText.text);
        Assert.Equal(35, PlayerPrefs.GetInt("HighScore"));
        Assert.Equal(3, PlayerPrefs.GetInt("MaxCombo"));
    }

    [Fact]
    public void AnEscapedRandomPairsSoulFillsThePotionOnce()
    {
        StartGame();
        Wait(() => Twins.Any(t => t.transform.position.x < 2));
        // Every twin past x 2 is hit and counted; after 1.5 s their souls have added up to the
        // current fill.
        var hit = Twins.Where(t => t.transform.position.x < 2).ToList();
        hit.ForEach(Hit);
        Player.Wait(1.5f);
        float fill = Game.playerManager.potionFill.fillAmount;
        // A random pair is spawned, and its twin is left unhit until it escapes.
        Game.spawnManager.SpawnRandom();
        Wait(() => !Twins.Any(t => t.isRandomEnemy));
        Player.Wait(1.1f);
        // The escaped random twin adds exactly one more equal share. For example, 2 hits filling
        // 0.2 should give 0.2·3/2 = 0.3.
        Assert.Equal(fill * (hit.Count + 1) / hit.Count, Game.playerManager.potionFill.fillAmount, 3);
    }

    [Fact]
    public void HitScoreAddsTheWaveAndComboBonuses()
    {
        StartGame();
        Player.Wait(2.1f);
        for (int i = 0; i < 3; i++)
            Game.HitOne(2, Vector3.zero);
        Assert.Equal((20 + 24 + 26).ToString(), Game.scoreText.text);
    }

    [Fact]
    public void TappingAMonsterShowsItsTwinsHint()
    {
        StartGame();
        Player.Wait(2.1f);
        var monster = Monsters[0];
        // The twin is matched to the monster by equal x.
        var twin = Twins.First(t => t.transform.position.x == monster.transform.position.x);
        Assert.False(twin.hint.activeSelf);
        // Tapping the monster rather than its twin shows the twin's hint and scores nothing.
        Player.Tap(monster.transform.position.x, monster.transform.position.y);
        Assert.True(twin.hint.activeSelf);
        Assert.Equal("0", Game.scoreText.text);
    }

    [Fact]
    public void MissingResetsTheComboJumpsTheMonstersAndShakes()
    {
        StartGame();
        Wait(() => Twins.Count(t => t.transform.position.x < 4) >= 2);
        Hit(Twins.First(t => t.transform.position.x < 4));
        Hit(Twins.First(t => t.transform.position.x < 4));
        Assert.Equal("COMBO 2", Game.comboText.text);
        Player.Wait(0.1f);
        var monster = Monsters[0];
        float x = monster.transform.position.x;
        // This call discards the log so far, so the next Printed() holds only what the miss
        // printed.
        Printed();
        // A tap at the origin hits nothing and counts as a miss. It clears the combo text,
        // vibrates and spawns crack and lightning effects.
        Player.Tap(0, 0);
        Assert.Equal("", Game.comboText.text);
        Assert.Contains("(vibrate)", Printed());
        Assert.Contains(Object.FindObjectsOfType<FxScript>(), f => f.name == "Screen Crack(Clone)");
        Assert.Contains(Object.FindObjectsOfType<FxScript>(), f => f.name == "Screen Lightning(Clone)");
        Player.Wait(0.1f);
        // The camera leaves its rest position (0, 0, -5) and the monsters jump left by more than
        // 0.9; a second later the camera is back and the crack is gone.
        Assert.NotEqual(new Vector3(0, 0, -5), Camera.main.transform.localPosition);
        Assert.True(x - monster.transform.position.x > 0.9f);
        Player.Wait(1);
        Assert.Equal(new Vector3(0, 0, -5), Camera.main.transform.localPosition);
        Assert.DoesNotContain(Object.FindObjectsOfType<FxScript>(), f => f.name == "Screen Crack(Clone)");
    }

    [Fact]
    public void PortalsComeOutForAMonsterNearTheEdge()
    {
        StartGame();
        float edge = Game.WorldLeftBound;
        // Once a monster is within 1.5 of the left edge, pausing holds it there while the portals
        // move.
        Wait(() => Monsters.Any(m => m.transform.position.x < edge + 1.5f));
        Assert.True(Player.Click("pause"));
        Player.Wait(1.1f);
        // With a monster near the edge, both portals come out to edge - 0.8 and the hand state
        // becomes 1.
        Assert.Equal(edge - 0.8f, Game.netherPortal.position.x, 3);
        Assert.Equal(edge - 0.8f, Game.peacefulPortal.position.x, 3);
        Assert.Equal(1, Game.playerManager.peacefulHandsAnim.GetInteger("handState"));
        Assert.True(Player.Click("unpause"));
        // Clearing the twins near the edge sends the nether portal back to edge - 1.8 and sets the
        // hand state to 3.
        foreach (var twin in Twins.Where(t => t.transform.position.x < edge + 2))
            Hit(twin);
        Player.Wait(1.1f);
        Assert.Equal(edge - 1.8f, Game.netherPortal.position.x, 3);
        Assert.Equal(3, Game.playerManager.peacefulHandsAnim.GetInteger("handState"));
    }

    [Fact]
    public void LosingEndsTheGameAndBringsTheHubBackWithTheScore()
    {
        // A stored high score of 1 makes any positive score a new high score.
        PlayerPrefs.SetInt("HighScore", 1);
        StartGame();
        PlayFor(12);
        int score = int.Parse(Game.scoreText.text);
        Assert.True(score > 0);
        // Tapping stops here, so monsters get through and the game ends on its own.
        Wait(() => !Game.isPlaying);
        var log = Printed();
        // The loss report shows a time across of 10 and one wave cleared, along with the score.
        Assert.Contains("Analytics: LoseGame {Time Across: 10, Waves Cleared: 1, Score: " + score + "}", log);
        Assert.Contains("Social: score " + score, log);
        Assert.Empty(Monsters);
        Assert.Empty(Twins);
        Assert.Equal(1, Game.UM.SpiritBottles);
        Assert.Equal(1, Find<BGMSpeeder>().GetComponent<AudioSource>().pitch);
        var hub = Find<HubController>();
        Assert.True(hub.returningP.activeSelf);
        // After 0.6 s the hub's score is still counting up, strictly between 1 and the final
        // score; by 2.1 s it shows the full score.
        Player.Wait(0.6f);
        Assert.InRange(int.Parse(hub.scorePro.text), 1, score - 1);
        Player.Wait(1.5f);
        Assert.Equal(score.ToString(), hub.scorePro.text);
        Assert.Equal("+1", hub.bottleText.text);
        Assert.True(hub.highScoreParticles.activeSelf);
        Assert.Contains("♪ newHighScore", Printed());
        Assert.Equal(Game.WorldLeftBound - 1.8f, Game.netherPortal.position.x, 3);
        Assert.Equal(0, Camera.main.GetComponent<Animator>().GetInteger("zoom"));
    }

    [Fact]
    public void PauseFreezesTheMonstersUntilUnpaused()
    {
        StartGame();
        Player.Wait(2.1f);
        // While paused, the monster keeps its x and no further monster spawns for 3 s.
        Assert.True(Player.Click("pause"));
        Assert.True(Game.pausePanel.activeSelf);
        var x = Monsters[0].transform.position.x;
        Player.Wait(3);
        Assert.Equal(x, Monsters[0].transform.position.x);
        Assert.Single(Monsters);
        Assert.True(Player.Click("unpause"));
        Player.Wait(0.1f);
        Assert.True(Monsters[0].transform.position.x < x);
    }

    [Fact]
    public void UpgradesChangePlay()
    {
        // With base score at tier 0, the first hit scores 12 instead of 10. Monster scale at tier
        // 0 gives a scale of 0.144, and the per-wave upgrade at tier 2 spawns one column.
        PlayerPrefs.SetInt("monster tier" + (int)UNLEASH_MONSTER_TYPE.BASE_SCORE, 0);
        PlayerPrefs.SetInt("monster tier" + (int)UNLEASH_MONSTER_TYPE.MONSTER_SCALE, 0);
        PlayerPrefs.SetInt("monster tier" + (int)UNLEASH_MONSTER_TYPE.MONSTER_PER_WAVE, 2);
        StartGame();
        Wait(() => Twins.Any(t => t.transform.position.x < 2));
        Assert.Contains("Spawning : 1 columns", Printed());
        Assert.Equal(0.144f, Monsters[0].transform.localScale.x, 4);
        Hit(Twins.First(t => t.transform.position.x < 2));
        Assert.Equal("12", Game.scoreText.text);
    }

    [Fact]
    public void EachUpgradeScalesItsSetting()
    {
        // Setting these five upgrades to tier 0 changes the time across to 11, the reduction base
        // to -0.09, the random chance to 0.25 and the hits to 22 then 27.
        foreach (var type in new[] { UNLEASH_MONSTER_TYPE.BASE_SPEED, UNLEASH_MONSTER_TYPE.SPEED_INCR, UNLEASH_MONSTER_TYPE.RANDOM_MONSTER_CHANCE, UNLEASH_MONSTER_TYPE.SCORE_INCR_PER_WAVE, UNLEASH_MONSTER_TYPE.COMBO_MULTIPLIER })
            PlayerPrefs.SetInt("monster tier" + (int)type, 0);
        StartGame();
        Player.Wait(2.1f);
        Assert.Contains("time across = 11", Printed());
        Assert.Equal(-0.09f, Settings.TimeTakenReductionBase, 4);
        Assert.Equal(0.25f, Settings.RandomMonsterChance, 4);
        Game.HitOne(2, Vector3.zero);
        Game.HitOne(2, Vector3.zero);
        Assert.Equal((22 + 27).ToString(), Game.scoreText.text);

        var monster = Monsters[0];
        // Measures how far the first monster moves during the 0.2 s after a miss tap at the
        // origin.
        System.Func<float> jump = () =>
        {
            float x = monster.transform.position.x;
            Player.Tap(0, 0);
            Player.Wait(0.2f);
            return x - monster.transform.position.x;
        };
        float full = jump();
        // The error-speed upgrade is written mid-game and still affects the next miss.
        PlayerPrefs.SetInt("monster tier" + (int)UNLEASH_MONSTER_TYPE.ERROR_SPEED, 0);
        float shorter = jump();
        // A fixed 0.22·18.28/11 ≈ 0.366 is taken off both distances, and what remains of the
        // shorter jump must be 80% of the full one.
        float step = 0.22f * 18.28f / 11;
        Assert.Equal(0.8f, (shorter - step) / (full - step), 2);
    }
}

// The engine's part: the game's scene and its Resources prefabs, built in code as the engine would load them,
// every field the scripts read set. Art is a blank placeholder: a sprite is a SpriteRenderer with no picture.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// The order of these names is shared by the unleash entries, the monster prefab array, the
    /// chest holders and the description images: name index i becomes enum value i + 1 and prefab
    /// index i + 1, so "Sloth" (index 1) gets type value 2 and prefab "Netherspawn Sloth" at
    /// monsterPrefabs[2].
    /// </summary>
    public static readonly string[] MonsterNames = { "Horde", "Sloth", "Swift", "Lucky", "Clumsy", "Greedy", "Tidal", "Chain", "Giant" };

    /// <summary>
    /// The parent is set with worldPositionStays false, so the position given afterwards is local
    /// to that parent; a null parent leaves the object at the root, where local and world positions
    /// are the same.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        // Activation comes last, so an object asked for with active false is built complete but
        // inactive; the pool templates and hidden panels below rely on this.
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Offers no active flag, so every component made this way sits on an active object.
    /// </summary>
    static T Add<T>(string name, Transform parent, float x = 0, float y = 0) where T : Component
    {
        return Make(name, parent, x, y).AddComponent<T>();
    }

    static GameObject Sprite(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        var go = Make(name, parent, x, y, active);
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    /// <summary>
    /// Text labels and TextMeshProUGUI labels both come through here, which the constraint allows
    /// because TextMeshProUGUI derives from Text in this program.
    /// </summary>
    static T Label<T>(string name, Transform parent, string text = "") where T : Text
    {
        var t = Add<T>(name, parent);
        t.text = text;
        return t;
    }

    /// <summary>
    /// The table is read as state/value pairs: ("dieTrigger", "Finished", "respawnTrigger", "idle")
    /// gives two entries, a trailing unpaired name is skipped, and a call with no table gives an
    /// Animator with no states.
    /// </summary>
    static Animator Animate(GameObject go, params string[] table)
    {
        var a = go.AddComponent<Animator>();
        for (int i = 0; i + 1 < table.Length; i += 2)
            a.states[table[i]] = table[i + 1];
        return a;
    }

    /// <summary>
    /// Each dialog page shares this two-entry table, state=1 to idle and state=2 to end, on an
    /// Animator placed on the page's own root.
    /// </summary>
    static LayerAnimationController Page(GameObject root)
    {
        var page = root.AddComponent<LayerAnimationController>();
        page.anim = Animate(root, "state=1", "idle", "state=2", "end");
        return page;
    }

    static AudioClip Clip(string name) { return new AudioClip { name = name }; }

    /// <summary>
    /// Registers the prefab under the object's name and hands back the object so the caller can
    /// chain on it.
    /// </summary>
    static GameObject Resource(GameObject go)
    {
        Host.AddResource(go.name, Host.Prefab(go));
        return go;
    }

    static T Pool<T, TItem>(string name, TItem template, int size, Transform parent = null) where T : IPooler<TItem> where TItem : MonoBehaviour
    {
        var pool = Add<T>(name, parent);
        pool.poolObj = template;
        pool.poolSize = size;
        return pool;
    }

    static FxScript Fx(string name, Transform parent = null, bool active = true)
    {
        return Sprite(name, parent, 0, 0, active).AddComponent<FxScript>();
    }

    /// <summary>Unloads what there was and loads the game's scene; its Starts run on the first frame.</summary>
    public static void Load()
    {
        // Runs before any object is made; Load closes with Host.EndScene once the resources are
        // registered too.
        Host.BeginScene();

        var cameraObject = Make("Main Camera");
        cameraObject.transform.position = new Vector3(0, 0, -5);
        // The camera's size of 5 equals the size manager's originScale, and originAspect is 16:9,
        // so those are the figures it scales from.
        cameraObject.AddComponent<Camera>().orthographicSize = 5;
        var sizeManager = cameraObject.AddComponent<OrthographicSizeManager>();
        sizeManager.isScaleHeight = true;
        sizeManager.originScale = 5;
        sizeManager.originAspect = 16f / 9f;
        var cameraShake = cameraObject.AddComponent<CameraShake>();
        Animate(cameraObject);
        cameraObject.AddComponent<TouchManager>();

        var splash = Add<SplashMusicFader>("Splash Music", null);
        splash.delay = 1;
        splash.fadetime = 1;
        splash.gameObject.AddComponent<AudioSource>().clip = Clip("splash");

        var tiles = Add<TileManager>("TileManager", null);
        tiles.treeColor = new Color(0.2f, 0.3f, 0.2f);
        tiles.speed = 0.01f;
        tiles.startT = Make("Tile Start", tiles.transform).transform;
        // Tiles start at the origin and despawn 30 units to the left of it.
        tiles.despawnT = Make("Tile Despawn", tiles.transform, -30).transform;
        var tile = Sprite("Background Tile", tiles.transform, 0, 0, false).AddComponent<TileObject>();
        // The Left and Right markers sit 10 units either side of a tile's centre, 20 units apart.
        tile.left = Make("Left", tile.transform, -10).transform;
        tile.right = Make("Right", tile.transform, 10).transform;
        tile.treeRenderers = new[] { Sprite("Tree", tile.transform, -5, 1).GetComponent<SpriteRenderer>(), Sprite("Tree", tile.transform, 5, -1).GetComponent<SpriteRenderer>() };
        // The background pool gets three copies of the inactive tile template.
        tiles.pool = Pool<BackgroundPool, TileObject>("BackgroundPool", tile, 3, tiles.transform);

        var um = Add<UnleashManager>("UnleashManager", null);
        // Unleash thresholds in bottles, ascending.
        um.spiritBottlesRequired = new[] { 3, 6, 10 };
        um.unleashMsgPopup = Clip("unleash popup");
        um.unleashed = Clip("unleashed");
        // One row per entry of MonsterNames, in the same order, each of three values: Horde gets
        // {1, 1, 2}, Lucky {0.25, 0.5, 1}. A row count below the name count would make changes[i]
        // throw below.
        float[][] changes = { new[] { 1f, 1f, 2f }, new[] { 0.1f, 0.2f, 0.3f }, new[] { 0.1f, 0.2f, 0.3f }, new[] { 0.25f, 0.5f, 1f }, new[] { 0.2f, 0.4f, 0.6f }, new[] { 0.2f, 0.4f, 0.6f }, new[] { 0.2f, 0.4f, 0.6f }, new[] { 0.2f, 0.4f, 0.6f }, new[] { 0.2f, 0.4f, 0.6f } };
        // Ten slots: index 0 holds the plain "Netherspawn", and index k holds "Netherspawn " plus
        // MonsterNames[k - 1].
        var monsterPrefabs = new Enemy[MonsterNames.Length + 1];
        for (int i = 0; i < monsterPrefabs.Length; i++)
            monsterPrefabs[i] = Monster(i == 0 ? "Netherspawn" : "Netherspawn " + MonsterNames[i - 1]);
        // Types start at value 1, so no unleash entry is given enum value 0, and each entry takes
        // prefab i + 1, skipping the plain monster.
        um.allTypesOfMonsters = MonsterNames.Select((n, i) => new UnleashMonster
        {
            type = (UNLEASH_MONSTER_TYPE)(i + 1),
            typeDescription = n,
            valuesChanges = changes[i],
            prefab = (Netherspawn)monsterPrefabs[i + 1],
        }).ToArray();

        Add<AchievementsManager>("AchievementsManager", null);
        Add<LeaderboardManager>("LeaderboardManager", null);

        var bgm = Add<BGMSpeeder>("BGM", null);
        bgm.gameObject.AddComponent<AudioSource>().clip = Clip("bgm");

        var gm = Add<GameManager>("GameManager", null);
        gm.startGameDelay = 2;
        gm.UM = um;
        gm.BS = bgm;
        gm.cameraShake = cameraShake;
        gm.netherPortal = Sprite("Nether Portal").transform;
        gm.peacefulPortal = Sprite("Peaceful Portal").transform;
        // Reflection gives every public AudioClip field of GameManager a clip named after that
        // field.
        foreach (var clip in typeof(GameManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            clip.SetValue(gm, Clip(clip.Name));
        // An empty array, so there are no motion blur effects to touch.
        gm.mbs = new UnityStandardAssets.ImageEffects.MotionBlur[0];

        var players = Add<PlayerManager>("Players", null);
        // The two player sprites share the same spot, x = -9.1.
        players.netherPlayer = Sprite("Nether Player", players.transform, -9.1f);
        players.netherPlayerAnim = Animate(players.netherPlayer);
        players.peacefulPlayer = Sprite("Peaceful Player", players.transform, -9.1f);
        players.peacefulPlayerAnim = Animate(players.peacefulPlayer);
        players.peacefulHandsAnim = Animate(Sprite("Creepy Hands", players.transform, -8.5f, -2.5f));
        players.potionCap = Sprite("Potion", players.transform, -8, 0.5f);
        players.potionFill = Add<Image>("Potion Fill", players.potionCap.transform);
        // The potion starts empty.
        players.potionFill.fillAmount = 0;
        players.waveCleared = Label<Text>("Waves Cleared", players.transform, "0");
        gm.playerManager = players;

        var spawns = Add<SpawnManager>("SpawnManager", null);
        spawns.spawnPoints = Enumerable.Range(0, 6).Select(i => Add<SpawnPoint>("SpawnPoint " + i, spawns.transform)).ToArray();
        // Spawn points 0 to 2 are on the top side; 3 to 5 keep the field's default.
        for (int i = 0; i < 3; i++)
            spawns.spawnPoints[i].topSide = true;
        gm.spawnManager = spawns;

        var factory = Add<NetherspawnFactory>("NetherspawnFactory", null);
        factory.monsterPrefabs = monsterPrefabs;
        factory.defaultPoolSize = 5;
        gm.netherPool = factory;

        // The Earthspawn template is made inactive at the root because its pool does not exist
        // yet; it is moved under the pool on the next lines once the pool is made.
        var earth = Sprite("Earthspawn", null, 0, 0, false);
        earth.AddComponent<CircleCollider2D>().radius = 0.5f;
        earth.AddComponent<Earthspawn>().hint = Sprite("Hint", earth.transform);
        gm.earthPool = Pool<EarthPool, Enemy>("EarthPool", earth.GetComponent<Earthspawn>(), 10);
        // Both positions are zero here, so moving it keeps it at the origin.
        earth.transform.SetParent(gm.earthPool.transform);

        // The three effect pools and the soul pool each get five copies of a template made
        // inactive.
        gm.netherDieFx = Pool<NetherDieFxPool, FxScript>("NetherDieFxPool", Fx("Nether Die Fx", null, false), 5);
        gm.earthDieFx = Pool<EarthDieFxPool, FxScript>("EarthDieFxPool", Fx("Earth Die Fx", null, false), 5);
        gm.soulReachFx = Pool<SoulReachPotionPool, FxScript>("SoulReachPotionPool", Fx("Soul Reach Fx", null, false), 5);
        gm.soulPool = Pool<SoulPool, SoulMovement>("SoulPool", Sprite("Soul", null, 0, 0, false).AddComponent<SoulMovement>(), 5);
        // The screen crack and lightning effects go through Host.Prefab directly, not through a
        // pool, and are made active.
        gm.screenCrackFx = Host.Prefab(Fx("Screen Crack"));
        gm.screenLightningFx = Host.Prefab(Fx("Screen Lightning"));

        // The holder is created with a RectTransform, so the cast yields that component; without
        // it the cast would give null.
        gm.hitTextHolder = new GameObject("Hit Texts", typeof(RectTransform)).transform as RectTransform;
        // The hit text template is inactive under the holder, with its TextMeshProUGUI child named
        // "Value".
        var hitText = Make("Hit Text", gm.hitTextHolder, 0, 0, false).AddComponent<HitText>();
        Label<TextMeshProUGUI>("Value", hitText.transform);
        gm.hitTextPool = Pool<HitTextPool, HitText>("HitTextPool", hitText, 5);

        gm.uiPanel = Make("UI");
        gm.scoreText = Label<TextMeshProUGUI>("Score", gm.uiPanel.transform);
        gm.comboText = Label<TextMeshProUGUI>("Combo", gm.uiPanel.transform);
        Animate(gm.comboText.gameObject);
        // Button object names are what the console's "click NAME" matches, so "pause" and
        // "unpause" are the names a player types.
        gm.pauseButton = Add<Button>("pause", gm.uiPanel.transform);
        // The pause panel, and the unpause button inside it, start inactive, and Player.Click
        // skips disabled buttons.
        gm.pausePanel = Make("Pause Panel", null, 0, 0, false);
        Label<Text>("Paused", gm.pausePanel.transform, "PAUSED");
        gm.unpauseButton = Add<Button>("unpause", gm.pausePanel.transform);
        gm.newWaveAnimator = Animate(Make("New Wave Banner"));
        // The speed banner starts hidden, while the new wave banner is active from the start.
        gm.newSpeedAnimator = Animate(Make("Speed Banner", null, 0, 0, false));
        Label<Text>("Speed Up", gm.newSpeedAnimator.transform, "SPEED UP!");

        // The Resources prefabs are built before EndScene closes the scene.
        BuildResources(um);
        Host.EndScene();
    }

    /// <summary>A nether monster prefab: animator, halo and eyes, the random glow, clips, collider and the preview's animation controller.</summary>
    static Enemy Monster(string name)
    {
        var go = Sprite(name);
        // Under Unity's rule that a collider scales with its transform, radius 5 at scale 0.12
        // covers 0.6 world units, near the Earthspawn's 0.5.
        go.transform.localScale = new Vector3(0.12f, 0.12f, 0.12f);
        var anim = Animate(go, "dieTrigger", "Finished", "respawnTrigger", "idle");
        var monster = go.AddComponent<Netherspawn>();
        monster.clips = new[] { Clip("die 1"), Clip("die 2") };
        monster.halo = Add<ParticleSystem>("Halo", go.transform);
        monster.haloGlow = Add<ParticleSystem>("Halo Glow", go.transform);
        monster.leftEye = Add<ParticleSystem>("Left Eye", go.transform);
        monster.rightEye = Add<ParticleSystem>("Right Eye", go.transform);
        // The random glow is made hidden.
        monster.randomParticle = Sprite("Random Glow", go.transform, 0, 0, false);
        go.AddComponent<CircleCollider2D>().radius = 5;
        go.AddComponent<MonsterAnimationController>().anim = anim;
        return Host.Prefab(monster);
    }

    static void BuildResources(UnleashManager um)
    {
        var hub = Make("HubController");
        var hubController = hub.AddComponent<HubController>();
        hubController.animManager = Page(hub);
        // Each name is both a public HubController field and the button's object name; a name with
        // no such field makes GetField return null and SetValue throw NullReferenceException.
        foreach (var name in new[] { "play", "monsters", "credits", "support", "leaderboard", "tip" })
            typeof(HubController).GetField(name).SetValue(hubController, Add<Button>(name, hub.transform));
        hubController.startP = Make("Start Panel", hub.transform);
        Label<Text>("Welcome", hubController.startP.transform, "Tap the hidden twin of each monster!");
        hubController.returningP = Make("Returning Panel", hub.transform);
        Label<Text>("Welcome Back", hubController.returningP.transform, "Welcome back!");
        // The high score particles start hidden.
        hubController.highScoreParticles = Make("High Score Particles", hub.transform, 0, 0, false);
        hubController.highScoreParticles.AddComponent<ParticleSystem>();
        hubController.scorePro = Label<TextMeshProUGUI>("Score", hub.transform);
        hubController.highScorePro = Label<TextMeshProUGUI>("High Score", hub.transform);
        hubController.bottleText = Label<Text>("Bottles", hub.transform);
        // The bottle count is hidden at first.
        hubController.bottleText.gameObject.SetActive(false);
        hubController.playClip = Clip("play");
        hubController.buttonClip = Clip("button");
        hubController.buttonAppearClip = Clip("button appear");
        hubController.buttonDisappearClip = Clip("button disappear");
        Resource(hub);

        var box = Make("MessageBox").AddComponent<MessageBox>();
        box.animManager = Page(box.gameObject);
        box.msg = Label<TextMeshProUGUI>("Message", box.transform);
        box.no = Add<Button>("no", box.transform);
        box.yes = Add<Button>("yes", box.transform);
        box.ok = Add<Button>("ok", box.transform);
        // Header order: index 0 is the Lucky header, index 1 the Unleash header.
        box.headers = new[] { Make("Lucky Header", box.transform), Make("Unleash Header", box.transform) };
        Label<Text>("Lucky", box.headers[0].transform, "LUCKY!");
        Label<Text>("Unleash", box.headers[1].transform, "UNLEASH");
        Resource(box.gameObject);

        var tutorial = Make("TutorialDialogueStep_GameplayIntro").AddComponent<TutorialDialogueStep_GameplayIntro>();
        tutorial.animManager = Page(tutorial.gameObject);
        tutorial.ok = Add<Button>("ok", tutorial.transform);
        Label<Text>("Tutorial", tutorial.transform, "Each monster has an invisible twin below: tap the twin!");
        Resource(tutorial.gameObject);

        var chest = Make("ChestController").AddComponent<ChestController>();
        chest.animManager = Page(chest.gameObject);
        chest.close = Add<Button>("close", chest.transform);
        chest.gems = Label<Text>("Bottles", chest.transform);
        // One holder per monster name, placed at x equal to its index, 0 to 8.
        chest.holders = MonsterNames.Select((n, i) => Make("Holder " + n, chest.transform, i).transform).ToArray();
        // Taken in unleash order, so holder i and prefab i are the same monster.
        chest.monsterPrefabs = um.allTypesOfMonsters.Select(m => m.prefab.gameObject).ToArray();
        // A single item display, placed under the first holder.
        var item = Make("Item", chest.holders[0]).AddComponent<ChestItemDisplay>();
        item.box = Add<Image>("Box", item.transform);
        item.cost = Label<Text>("Cost", item.transform);
        item.holder = Make("Preview", item.transform).transform;
        item.spName = Label<TextMeshProUGUI>("Name", item.transform);
        item.bonus = Label<TextMeshProUGUI>("Bonus", item.transform);
        item.buy = Add<Button>("buy", item.transform);
        item.vfxPrefab = Host.Prefab(Make("Unleash Vfx"));
        item.vfxPrefab.AddComponent<ParticleSystem>();
        // One description image per monster name, in MonsterNames order.
        item.descImages = MonsterNames.Select(n => Add<Image>("About " + n, item.transform).gameObject).ToArray();
        chest.item = item;
        Resource(chest.gameObject);

        var credits = Make("CreditsController").AddComponent<CreditsController>();
        credits.animManager = Page(credits.gameObject);
        credits.close = Add<Button>("close", credits.transform);
        Label<Text>("Credits", credits.transform, "Made by the team, with thanks to every player.");
        Resource(credits.gameObject);

        var support = Make("SupportController").AddComponent<SupportController>();
        support.animManager = Page(support.gameObject);
        // Like the hub buttons, each name must match a public SupportController field or SetValue
        // throws.
        foreach (var name in new[] { "b1", "b2", "b3", "restore", "close" })
            typeof(SupportController).GetField(name).SetValue(support, Add<Button>(name, support.transform));
        Resource(support.gameObject);

        var tip = Make("TipController").AddComponent<TipController>();
        tip.animManager = Page(tip.gameObject);
        tip.close = Add<Button>("close", tip.transform);
        Label<Text>("Tip", tip.transform, "Tapping empty space makes every monster jump forward.");
        Resource(tip.gameObject);

        // The component is added after Resource has registered the object.
        Resource(Make("IAP")).AddComponent<IAP>();
        Resource(Make("Ads")).AddComponent<Ads>();
        Resource(Make("SoundGuy")).AddComponent<SoundGuy>();
    }
}

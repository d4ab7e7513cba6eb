/*
 * Runs one play session of the game. Start measures the camera's visible area, parks both portals
 * just past the left edge and wires the pause buttons. It then marks the manager ready once the
 * splash music object is gone. StartGame resets every counter and wave setting, and after
 * startGameDelay it switches to the started state and spawns the first wave. Each wave's
 * spawn-finished callback waits, widens the next wave and spawns it, so waves chain until LoseGame
 * sets the ended state that these steps check. HitOne and MissedOne update the score, the combo
 * and a per-wave clear counter that SpawnNextWave fills.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class GameManager : MonoBehaviour {
    /// <summary>
    /// Set by the first instance to wake; any later copy destroys its own GameObject in Awake.
    /// </summary>
    public static GameManager Instance;

    /// <summary>
    /// Stored in PlayerPrefs as 1. The setter ignores false, so once the flag is set this property
    /// cannot clear it.
    /// </summary>
    public static bool HasSupportedUs
    {
        get { return PlayerPrefs.GetInt("HasSupportedUs", 0) == 1; }
        set { if(value) PlayerPrefs.SetInt("HasSupportedUs", 1); }
    }

    [Header("Gameplay")]
    public float startGameDelay;
    public PlayerManager playerManager;
    public SpawnManager spawnManager;
    public CameraShake cameraShake;
    public Transform netherPortal;
    public Transform peacefulPortal;

    [Header("Poolers")]
    public NetherspawnFactory netherPool;
    public EarthPool earthPool;
    public NetherDieFxPool netherDieFx;
    public EarthDieFxPool earthDieFx;
    public HitTextPool hitTextPool;
    public SoulPool soulPool;
    public SoulReachPotionPool soulReachFx;

    [Header("FX")]
    public FxScript screenCrackFx;
    public FxScript screenLightningFx;

    [Header("UI")]
    public GameObject uiPanel;
    public TextMeshProUGUI scoreText;
    public TextMeshProUGUI comboText;
    public RectTransform hitTextHolder;
    public Button pauseButton;
    public Button unpauseButton;
    public GameObject pausePanel;
    public Animator newWaveAnimator;
    public Animator newSpeedAnimator;

    /// <summary>
    /// Half-extents of the orthographic camera view, computed in Start. With size 5 and aspect 1.6
    /// the bounds are -8..8 horizontally and -5..5 vertically.
    /// </summary>
    public float WorldLeftBound { get { return -worldWidth; } }
    public float WorldRightBound { get { return worldWidth; } }
    public float WorldTopBound { get { return worldHeight; } }
    public float WorldBottomBound { get { return -worldHeight; } }

    private float worldWidth;
    private float worldHeight;
    private int score;
    private int wave;
    private int wavesCleared;
    private int combo;
    /// <summary>
    /// Hits still needed before HitOne counts the tracked wave as cleared.
    /// </summary>
    private int monstersToClear;
    private System.Collections.Generic.Queue<int> monstersToClearStorage = new System.Collections.Generic.Queue<int>();
    private GAME_STATE state;
    /// <summary>
    /// Count of spawns near the portal, raised and lowered by SpiritReachingPortal; the portal is
    /// shown while it is above zero.
    /// </summary>
    private int numNetherspawnNear;
    private bool isNetherPortalOut;
    /// <summary>
    /// X position the portals return to when hidden, 1.8 units left of the visible edge.
    /// </summary>
    private float originalNetherPortalXPos;

    private Animator cameraAnim;
    private Animator comboAnim;

    /// <summary>
    /// Stays false until Start has waited out the splash music and initialised IAP.
    /// </summary>
    private bool isReady;
    public bool isPlaying { get { return state == GAME_STATE.STARTED; } }
    /// <summary>
    /// True only during waves 0 and 1.
    /// </summary>
    public bool canShowHint { get { return wave < 2; } }
    public bool IsReady { get { return isReady; } }

    private bool isPaused;
    public bool IsPaused { get { return isPaused; } }
    public bool isGettingRandomMonster;

    public UnleashManager UM;
    public BGMSpeeder BS;
    public AudioClip lose;
    public AudioClip wrong;
    public AudioClip nextWave;
    public AudioClip speedUp;
    public AudioClip startGame;
    public AudioClip portalSound;
    public AudioClip worldTurningSound;
    public AudioClip pauseSound;
    public AudioClip randomMonsterSound;
    public AudioClip newHighScore;
    public MotionBlur[] mbs;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// As a coroutine this spans several frames, and IsReady stays false until it finishes.
    /// </summary>
    IEnumerator Start()
    {
        isReady = false;
        state = GAME_STATE.INIT;
        // orthographicSize is half the view height, and multiplying it by aspect gives half the
        // width.
        worldWidth = Camera.main.orthographicSize * Camera.main.aspect;
        worldHeight = Camera.main.orthographicSize;
        uiPanel.SetActive(false);
        UpdateUi();
        cameraAnim = cameraShake.gameObject.GetComponent<Animator>();
        comboAnim = comboText.GetComponent<Animator>();

        // Example: with a left bound of -8 both portals rest at x = -9.8. The nether portal sits
        // at half the top bound and the peaceful one at half the bottom bound.
        originalNetherPortalXPos = (WorldLeftBound - 1.8f);
        netherPortal.position = new Vector3(originalNetherPortalXPos, (WorldTopBound / 2f), 0);
        peacefulPortal.position = new Vector3(originalNetherPortalXPos, (WorldBottomBound / 2f), 0);

        pauseButton.onClick.AddListener(() => OnPause(true));
        unpauseButton.onClick.AddListener(() => OnPause(false));

        // Blocks until the splash fader's static instance is cleared; the music volume is raised
        // one second later.
        yield return new WaitUntil(() => SplashMusicFader.Instance == null);
        Invoke("BGMUp", 1f);
        if (HubController.Instance != null)
        {
        }

        Singleton<IAP>.Instance.Init();
        isReady = true;
    }

    /// <summary>
    /// Called by name through Invoke, so renaming it silently breaks that call.
    /// </summary>
    void BGMUp()
    {
        Singleton<BGMSpeeder>.Instance.VolumeUp();
    }

    /// <summary>
    /// Must run before the first SpawnNextWave, because it sets the column count, the timings and
    /// the score factors from Settings. StartGame calls it.
    /// </summary>
    void InitVariables()
    {
        score = 0;
        wave = 0;
        combo = 0;
        numNetherspawnNear = 0;
        wavesCleared = 0;
        monstersToClear = 0;
        monstersToClearStorage.Clear();
        isPaused = false;
        UpdateUi();

        baseScore = Settings.BaseScore;
        comboMultiplier = Settings.ComboMultiplier;
        waveMultiplier = Settings.WaveMultiplier;
        timeAcrossWave = Settings.TimeToTravelAcrossFirstWave;
        timeTakenReduction = Settings.TimeTakenReductionBase;
        numColumns = Settings.FirstWaveColumns;
        // TimeBetweenEachColumn acts as a divisor. With 4 s across and a value of 8, columns come
        // every 0.5 s, and a TimeBetweenEachWave of 3 then gives 1.5 s between waves.
        intervalBetweenColumns = timeAcrossWave / Settings.TimeBetweenEachColumn;
        timeBetweenWaves = Settings.TimeBetweenEachWave * intervalBetweenColumns;
    }

    void SpawnNextWave()
    {
        Debug.Log("Spawning : " + numColumns + " columns, time between column = " + intervalBetweenColumns + ", time across = " + timeAcrossWave);
        // StartWave returns how many monsters it will spawn and calls WaveFinished when spawning
        // ends, which keeps the wave chain going.
        int monstersSpawned = spawnManager.StartWave(wave, numColumns, intervalBetweenColumns, timeAcrossWave, WaveFinished);
        newWaveAnimator.SetTrigger("Out");
        Singleton<SoundGuy>.Instance.Play(nextWave, 2f);
        // A new wave can start spawning before the player clears the previous one; its count is
        // queued in monstersToClearStorage until HitOne brings monstersToClear to zero, so the
        // counter always tracks one wave at a time.
        if (monstersToClear == 0) {
            monstersToClear = monstersSpawned;
            playerManager.SetMaxMonsters(monstersToClear);
        }
        else
        {
            monstersToClearStorage.Enqueue(monstersSpawned);
        }
    }

    /// <summary>
    /// Returns early once the round is no longer started, so a wave that finishes spawning after
    /// LoseGame starts nothing.
    /// </summary>
    void WaveFinished()
    {
        if (!isPlaying)
        {
            return;
        }

        Debug.Log("Finished Spawning Wave " + wave + ". Waiting for delay: " + timeBetweenWaves);
        // wave still holds the number of the wave just spawned, because WaveFinishedCoroutine
        // increments it afterwards. With SpeedChangeEveryWave = 3 the change fires after waves 2,
        // 5, 8 and so on; wave 0 never triggers it.
        if (wave != 0 && (wave + 1) % Settings.SpeedChangeEveryWave == 0)
        {
            SpeedChange();
            Invoke("SpeedUpSound", 0.5f);
        }

        StartCoroutine(WaveFinishedCoroutine());
    }

    /// <summary>
    /// Plays the speed-up sound and shows the banner; OffSpeedUp hides it again 3 seconds later
    /// through Invoke.
    /// </summary>
    private void SpeedUpSound() {
        Singleton<SoundGuy>.Instance.Play(speedUp, 1);
        newSpeedAnimator.gameObject.SetActive(true);
        newSpeedAnimator.SetTrigger("Out");
        Invoke("OffSpeedUp", 3);
    }

    private void OffSpeedUp() {
        newSpeedAnimator.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Scales timeAcrossWave by (1 + timeTakenReduction) and then reduces that factor. Example: 4 s
    /// with 0.1 becomes 4.4 s, and a decrement of 0.5 leaves 0.05 for the next change. The music
    /// speed becomes first-wave time over current time, here 4 / 4.4.
    /// </summary>
    void SpeedChange()
    {
        timeAcrossWave = timeAcrossWave + (timeAcrossWave * timeTakenReduction);
        timeTakenReduction = timeTakenReduction * (1 - Settings.TimeTakenDecrementReduction);
        BS.SetSpeed(Settings.TimeToTravelAcrossFirstWave / timeAcrossWave);
    }

    IEnumerator WaveFinishedCoroutine()
    {
        if (!isPlaying)
        {
            yield break;
        }

        // Incremented before the wait, so wave already names the next wave while the delay runs.
        wave++;
        yield return new WaitForSeconds(timeBetweenWaves);

        // Checked again because the round can be lost during the wait.
        if (!isPlaying)
        {
            yield break;
        }

        // Each wave adds ColumnIncrementPerWave columns. Spacing is recomputed from
        // timeAcrossWave, which SpeedChange may have just altered.
        numColumns += Settings.ColumnIncrementPerWave;
        intervalBetweenColumns = timeAcrossWave / Settings.TimeBetweenEachColumn;
        timeBetweenWaves = Settings.TimeBetweenEachWave * intervalBetweenColumns;

        SpawnNextWave();
    }

    /// <summary>
    /// Called by the hub when its exit animation ends. The portal is hidden without force, so it
    /// moves only if it is currently out.
    /// </summary>
    public void StartGame()
    {
        HideNetherPortal(force:false);
        uiPanel.SetActive(true);
        Singleton<SoundGuy>.Instance.Play(startGame, 1.5f);
        cameraAnim.SetInteger(CAM_ZOOM, CAM_IN);

        // The player and StartGameActual wait the same startGameDelay, so the player is ready when
        // the first wave spawns.
        playerManager.Init(startGameDelay);

        InitVariables();
        StartCoroutine(StartGameActual());
    }

    /// <summary>
    /// If the intro tutorial is unfinished, pauses one second into the round and opens it. In every
    /// case the coroutine ends by clearing isPaused once the tutorial is complete.
    /// </summary>
    IEnumerator CheckIntroTutorial()
    {
        if (!TutorialDialogueStep_GameplayIntro.IsCompleted)
        {
            yield return new WaitForSeconds(1f);
            isPaused = true;

            var tutorial = SingletonObject<TutorialDialogueStep_GameplayIntro>.Instance;
            tutorial.Init();
        }

        yield return new WaitUntil(() => TutorialDialogueStep_GameplayIntro.IsCompleted);
        isPaused = false;
    }

    IEnumerator StartGameActual()
    {
        yield return new WaitForSeconds(startGameDelay);

        // The state becomes started only after the delay, so MissedOne ignores input before then.
        state = GAME_STATE.STARTED;
        SpawnNextWave();

        // The first wave is already spawning when the tutorial check runs.
        yield return StartCoroutine(CheckIntroTutorial());
    }

    public void LoseGame()
    {
        // Set first so that WaveFinished, the wave coroutine and MissedOne all stop acting on this
        // round.
        state = GAME_STATE.ENDED;
        uiPanel.SetActive(false);

        spawnManager.RemoveSpawns();
        Singleton<SoundGuy>.Instance.Play(lose);

        // Restores normal music speed after any SpeedChange.
        BS.SetSpeed(1);

        var allMetadata = new System.Collections.Generic.Dictionary<string, object>();
        allMetadata.Add("Time Across", timeAcrossWave);
        allMetadata.Add("Waves Cleared", wavesCleared);

        allMetadata.Add("Score", score);
        
        Analytics.CustomEvent("LoseGame", allMetadata);

        //send score to leaderboard
        Singleton<LeaderboardManager>.Instance.ReportScore(score);
        
        playerManager.KillPlayer();
        // One bottle per cleared wave: clearing 3 waves grants 3.
        UM.IncreaseSpiritBottles(wavesCleared);
        ScoreManager.SetBottlesEarned(wavesCleared);
        StartCoroutine(LoseGameCleanupAfterDelay());

        if (HubController.Instance != null)
        {
        }
    }

    /// <summary>
    /// After 0.75 s the portals are forced back even if the flag already says hidden. The zoom-out
    /// is skipped if the state has returned to started by then.
    /// </summary>
    IEnumerator LoseGameCleanupAfterDelay()
    {
        yield return new WaitForSeconds(0.75f);
        HideNetherPortal(true);
        Singleton<SoundGuy>.Instance.Play(worldTurningSound, 0.5f);

        if (!isPlaying)
        {
            cameraAnim.SetInteger(CAM_ZOOM, CAM_OUT);
        }
    }

    /// <summary>
    /// Only the flag and the panel change here; Time.timeScale is not touched.
    /// </summary>
    void OnPause(bool pause)
    {
        isPaused = pause;
        pausePanel.SetActive(isPaused);
        Singleton<SoundGuy>.Instance.Play(pauseSound);
    }

    /// <summary>
    /// Example: base 10, wave multiplier 0.1 and waveNum 2 give a wave bonus of 2 and a base of 12.
    /// On a combo of 3 with multiplier 0.5 the bonus is floor(12 × 0.5 × 3) = 18, so 30 points are
    /// gained.
    /// </summary>
    public void HitOne(int waveNum, Vector3 worldPosition, bool isRandomEnemy = false)
    {
        combo++;
        float comboBonus = 0f;

        float waveBonus = (GetBaseScore() * GetWaveMultiplier()) * waveNum;

        float baseScore = (GetBaseScore() + waveBonus);
        // The first hit of a chain earns no combo bonus, and combo counts from 2 upward.
        if (combo > 1)
        {
            comboBonus = baseScore * GetComboMultiplier() * combo;
            comboBonus = Mathf.Floor(comboBonus);
            ScoreManager.IncrementCombo();
        }
        
        baseScore += comboBonus;

        // The hit text comes from a pool and is deactivated, not destroyed, after 1.5 s.
        HitText newText = hitTextPool.GetNext();
        newText.transform.SetParent(hitTextHolder, false);
        newText.transform.position = worldPosition;
        newText.gameObject.SetActive(true);
        StartCoroutine(RemoveGameObjectAfterDelay(newText.gameObject, 1.5f, true));

        int gainedScore = Mathf.RoundToInt(baseScore);
        newText.Init(gainedScore);

        score += gainedScore;
        UpdateUi();
        ScoreManager.AddScore(gainedScore);

        // A random pair is not counted in any wave, so its hit leaves the clear counter alone.
        if (isRandomEnemy)
            return;
        monstersToClear--;
        if (monstersToClear == 0) {
            Debug.Log("Player cleared a wave!!");
            wavesCleared++;

            playerManager.FlagNewWaveAnim(wavesCleared);
            // Loads the next queued wave count if one exists. Otherwise the counter stays at zero
            // until SpawnNextWave assigns the next wave's count.
            if (monstersToClearStorage.Count > 0) {
                monstersToClear = monstersToClearStorage.Dequeue();
                playerManager.SetMaxMonsters(monstersToClear);
            }

            // The unlock is requested again on every cleared wave from the second one onward.
            if (wavesCleared >= 2)
            {
                Singleton<AchievementsManager>.Instance.UnlockClearTutorial();
            }
        }
    }

    public void MissedOne()
    {
        if (!isPlaying)
            return;

        // A miss resets the combo and pushes the spawns forward.
        combo = 0;
        spawnManager.JumpForward();

        UpdateUi();
        cameraShake.Shake();

        // These are fresh instances rather than pooled ones, so RemoveFxAfterDelay destroys them.
        FxScript crackFxInstance = Instantiate(screenCrackFx);
        FxScript lightningFxInstance = Instantiate(screenLightningFx);

        // The crack is placed at the pointer in world space, with z flattened to 0. The lightning
        // keeps its prefab position.
        Vector3 fxPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        fxPosition.z = 0;

        crackFxInstance.gameObject.transform.position = fxPosition;

        Singleton<SoundGuy>.Instance.Play(wrong);

        StartCoroutine(RemoveFxAfterDelay(crackFxInstance, 1f, false));
        StartCoroutine(RemoveFxAfterDelay(lightningFxInstance, 1f, false));
    }

    /// <summary>
    /// Invoked by a soul when it arrives. The effect always plays, but the player is notified only
    /// while the round is started.
    /// </summary>
    void OnSoulReachedPotion()
    {
        FxScript fx = soulReachFx.GetNext();
        fx.transform.localScale = Vector3.one * 0.3f;
        fx.transform.position = playerManager.potionPosition;
        fx.gameObject.SetActive(true);

        StartCoroutine(RemoveFxAfterDelay(fx, 1f, true));

        if (isPlaying)
        {
            playerManager.SoulReachedPotion();
        }
    }

    /// <summary>
    /// Combo tier is combo / 5 + 1, capped at 5: combos 2–4 give tier 1, 5–9 give tier 2, and 20 or
    /// more give tier 5.
    /// </summary>
    void UpdateUi()
    {
        scoreText.text = score.ToString();
        if (combo > 1)
        {
            comboText.text = "COMBO " + combo;
            int comboTier = (combo / 5) + 1;
            if (comboTier > 5) {
                comboTier = 5;
            }
            // Deactivating and reactivating resets the Animator, so the combo animation replays on
            // every hit.
            comboAnim.gameObject.SetActive(false);
            comboAnim.gameObject.SetActive(true);
            comboAnim.SetInteger(COMBO_STATE, comboTier);
        }
        else
        {
            comboText.text = string.Empty;
        }
    }

    public void UpdateMonsterPoolWithMonsterIndex(int monsterIndex)
    {
        netherPool.AddNewMonsterPool(monsterIndex + 1);
    }

    /// <summary>
    /// Example: two spawns arriving and one leaving keeps the portal out; it hides only when the
    /// count drops to zero or below.
    /// </summary>
    public void SpiritReachingPortal(bool isReaching)
    {
        numNetherspawnNear += (isReaching ? 1 : -1);
        if (numNetherspawnNear > 0)
        {
            ShowNetherPortal();
        }
        else
        {
            HideNetherPortal(force:false);
        }
    }

    void ShowNetherPortal()
    {
        // The guard stops the tween from restarting and the sound from replaying while the portal
        // is already out.
        if (isNetherPortalOut)
        {
            return;
        }

        CancelPortalTweens();

        // Both portals slide to 0.8 units past the left edge, one unit in from their resting spot,
        // over one second.
        netherPortalTween = LeanTween.moveX(netherPortal.gameObject, (WorldLeftBound - 0.8f), 1f);
        peacefulPortalTween = LeanTween.moveX(peacefulPortal.gameObject, (WorldLeftBound - 0.8f), 1f);
        playerManager.ShowCreepyHands();
        isNetherPortalOut = true;

        Singleton<SoundGuy>.Instance.Play(portalSound);
    }

    void HideNetherPortal(bool force = false)
    {
        // force lets the lose cleanup hide the portals regardless of the flag.
        if (!isNetherPortalOut && !force)
        {
            return;
        }

        CancelPortalTweens();

        netherPortalTween = LeanTween.moveX(netherPortal.gameObject, originalNetherPortalXPos, 1f);
        peacefulPortalTween = LeanTween.moveX(peacefulPortal.gameObject, originalNetherPortalXPos, 1f);
        playerManager.HideCreepyHands();
        isNetherPortalOut = false;
    }

    LTDescr netherPortalTween;
    LTDescr peacefulPortalTween;

    /// <summary>
    /// Stops any running portal tweens so the new moveX does not compete with an old one on the
    /// same object.
    /// </summary>
    void CancelPortalTweens()
    {
        if (netherPortalTween != null && LeanTween.isTweening(netherPortalTween.id))
        {
            LeanTween.cancel(netherPortalTween.id);
        }

        if (peacefulPortalTween != null && LeanTween.isTweening(peacefulPortalTween.id))
        {
            LeanTween.cancel(peacefulPortalTween.id);
        }
    }

    /// <summary>
    /// A nether death also launches a soul toward the potion, which calls OnSoulReachedPotion when
    /// it arrives.
    /// </summary>
    public void SpawnDieFx(Vector3 worldPosition, bool isNether)
    {
        FxScript fx;
        if (isNether)
        {
            fx = netherDieFx.GetNext();
            SoulMovement soul = soulPool.GetNext();
            soul.transform.localScale = Vector3.one * 0.8f;
            soul.transform.position = worldPosition;
            soul.Init(playerManager.potionPosition, OnSoulReachedPotion);
        }
        else
        {
            fx = earthDieFx.GetNext();
        }

        fx.transform.localScale = Vector3.one * 0.35f;
        fx.transform.position = worldPosition;
        fx.gameObject.SetActive(true);

        StartCoroutine(RemoveFxAfterDelay(fx, 1f, true));
    }

    /// <summary>
    /// fromPool true deactivates the object for reuse; false destroys it.
    /// </summary>
    IEnumerator RemoveFxAfterDelay(FxScript fx, float delay, bool fromPool)
    {
        yield return new WaitForSeconds(delay);
        if (fromPool)
        {
            fx.gameObject.SetActive(false);
        }
        else
        {
            Destroy(fx.gameObject);
        }
    }

    IEnumerator RemoveGameObjectAfterDelay(GameObject obj, float delay, bool fromPool)
    {
        yield return new WaitForSeconds(delay);
        if (fromPool)
        {
            obj.SetActive(false);
        }
        else
        {
            Destroy(obj.gameObject);
        }
    }

    /// <summary>
    /// A negative tier means no upgrade for that type. Otherwise the base is scaled by 1 plus that
    /// tier's change, so 10 with 0.2 gives 12. The other two getters follow the same rule.
    /// </summary>
    private float GetBaseScore() {
        int findTier = UM.GetMonsterTierByType(UNLEASH_MONSTER_TYPE.BASE_SCORE);
        return findTier < 0 ? baseScore : baseScore * (1f + UM.allTypesOfMonsters[UM.GetMonsterIndexFromType(UNLEASH_MONSTER_TYPE.BASE_SCORE)].valuesChanges[findTier]);
    }

    private float GetWaveMultiplier() {
        int findTier = UM.GetMonsterTierByType(UNLEASH_MONSTER_TYPE.SCORE_INCR_PER_WAVE);
        return findTier < 0 ? waveMultiplier : waveMultiplier * (1f + UM.allTypesOfMonsters[UM.GetMonsterIndexFromType(UNLEASH_MONSTER_TYPE.SCORE_INCR_PER_WAVE)].valuesChanges[findTier]);
    }

    private float GetComboMultiplier() {
        int findTier = UM.GetMonsterTierByType(UNLEASH_MONSTER_TYPE.COMBO_MULTIPLIER);
        return findTier < 0 ? comboMultiplier : comboMultiplier * (1f + UM.allTypesOfMonsters[UM.GetMonsterIndexFromType(UNLEASH_MONSTER_TYPE.COMBO_MULTIPLIER)].valuesChanges[findTier]);
    }

    enum GAME_STATE
    {
        INIT,
        STARTED,
        ENDED
    }

    /// <summary>
    /// Integer values written to the camera Animator's zoom parameter.
    /// </summary>
    const string CAM_ZOOM = "zoom";
    const int CAM_OUT = 0;
    const int CAM_IN = 1;

    const string COMBO_STATE = "ComboState";

    /// <summary>
    /// Wave pacing, set in InitVariables and updated between waves.
    /// </summary>
    int numColumns;
    float timeAcrossWave;
    float intervalBetweenColumns;
    float timeBetweenWaves;
    float timeTakenReduction;

    /// <summary>
    /// Score factors from Settings, read through the upgrade-aware getters above.
    /// </summary>
    float baseScore;
    float comboMultiplier;
    float waveMultiplier;
}

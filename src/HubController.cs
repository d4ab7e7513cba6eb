/*
 * Drives the hub menu shown before and between rounds. Start blocks clicks, picks the first-visit
 * or returning layout and counts up the last score and then the bottles. It also registers the
 * button and score-event handlers and arms the high-score effect, then allows clicks after 0.85 s.
 * Play runs the despawn animation; when that ends, the hub resets ScoreManager, starts the game
 * and destroys itself. The popup buttons mark a popup as open, which suppresses the Escape exit
 * prompt until the popup reports it has closed. Static fields carry state across hub instances.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HubController : SingletonObject<HubController> {

    public Button play;

    public Button monsters;
    public Button credits;
    public Button support;
    public Button leaderboard;
    public Button tip;

    public GameObject startP;
    public GameObject returningP;
    public GameObject highScoreParticles;
    public TextMeshProUGUI scorePro;
    public TextMeshProUGUI highScorePro;
    public Text bottleText;

    public LayerAnimationController animManager;

    public enum AUDIOCLIP { PLAY_BUTTON, BUTTON, BUTTON_APPEAR, BUTTON_DISAPPEAR, HIGH_SCORE }

    /// <summary>
    /// Static, so it survives the hub being destroyed: the first hub shows the start panel and
    /// later hubs show the returning panel.
    /// </summary>
    private static bool isNewGame            = true;
    private bool isClicked                   = false;
    private bool hasPopup                    = false;
    /// <summary>
    /// Static high score seen on the previous hub visit; -1 means nothing has been recorded yet.
    /// </summary>
    private static int lastHighScore         = -1;
    private bool canClick;

    public AudioClip playClip;
    public AudioClip buttonClip;

    public AudioClip buttonAppearClip;
    public AudioClip buttonDisappearClip;

    /// <summary>
    /// ScoreManager is reset before the game starts so the new round counts from zero. Destroying
    /// the hub triggers OnDestroy, which removes its score listeners.
    /// </summary>
    void OnEndAnim()
    {
        ScoreManager.Reset();
        GameManager.Instance.StartGame();
        Destroy(gameObject);
    }

    /// <summary>
    /// The popup buttons share one pattern. hasPopup blocks the Escape prompt, the popup's OnEnd
    /// clears it, and OnStartEnd plays a click.
    /// </summary>
    void OnTip() {
        if (!canClick)
            return;

        hasPopup = true;
        if (TipController.Instance != null)
        {
            PlayAudio(AUDIOCLIP.BUTTON);

            TipController.Instance.animManager.OnEnd += OnClosePage;
            TipController.Instance.animManager.OnStartEnd += OnStartClosePage;
        }
    }

    /// <summary>
    /// isClicked makes any second press a no-op, so OnEndAnim is subscribed only once.
    /// </summary>
    void OnPlay()
    {
        if (isClicked)
            return;

        if (!canClick)
            return;

        isClicked = true;
        PlayAudio(AUDIOCLIP.PLAY_BUTTON);
        
        animManager.OnEnd += OnEndAnim;
        animManager.Despawn();
    }

    void OnChests()
    {
        if (!canClick)
            return;
        
        hasPopup = true;
        if (ChestController.Instance != null)
        {
            PlayAudio(AUDIOCLIP.BUTTON);
            ChestController.Instance.animManager.OnEnd += OnClosePage;
            ChestController.Instance.animManager.OnStartEnd += OnStartClosePage;
        }
    }

    void OnCredits()
    {
        if (!canClick)
            return;

        hasPopup = true;
        if (CreditsController.Instance != null)
        {
            PlayAudio(AUDIOCLIP.BUTTON);

            CreditsController.Instance.animManager.OnEnd += OnClosePage;
            CreditsController.Instance.animManager.OnStartEnd += OnStartClosePage;
        }
    }

    void OnSupport()
    {
        if (!canClick)
            return;

        hasPopup = true;
        if (SupportController.Instance != null)
        {
            PlayAudio(AUDIOCLIP.BUTTON);

            SupportController.Instance.animManager.OnEnd += OnClosePage;
            SupportController.Instance.animManager.OnStartEnd += OnStartClosePage;
        }
    }

    void OnLeaderboard()
    {
        if (!canClick)
            return;

        Singleton<LeaderboardManager>.Instance.ShowLeaderboard();
        PlayAudio(AUDIOCLIP.BUTTON);
    }
    
    void OnStartClosePage()
    {
        PlayAudio(AUDIOCLIP.BUTTON);
    }

    void OnClosePage()
    {
        hasPopup = false;
    }
    
    public void UpdateScore(int scoreValue)
    {
        scorePro.text = scoreValue.ToString();
    }

    public void UpdateHighScore(int scoreValue)
    {
        highScorePro.text = scoreValue.ToString();
    }

    void AnimateNumbers()
    {
        AnimateScore(()=>
        {
            AnimateBottles();
        });
    }

    void AnimateScore(System.Action onComplete = null)
    {
        // Counts from 0 to the score over 0.75 s after a 0.25 s delay; the int cast truncates each
        // step.
        var finalScore = ScoreManager.Score;
        scorePro.text = "0";
        LeanTween.value(gameObject, (float value) =>
        {
            scorePro.text = ((int)value).ToString();
        }, 0, finalScore, 0.75f)
        .setDelay(0.25f).setEaseOutCirc().setOnComplete(onComplete);
    }

    /// <summary>
    /// Counts bottles from 0 over 0.75 s; AnimateNumbers starts it only after the score count
    /// completes.
    /// </summary>
    void AnimateBottles(System.Action onComplete = null)
    {
        var finalBottles = ScoreManager.Bottles;
        bottleText.text = "+0";
        bottleText.gameObject.SetActive(true);

        LeanTween.value(gameObject, (float value) =>
        {
            bottleText.text = "+" + ((int)value).ToString();
        }, 0, finalBottles, 0.75f)
        .setOnComplete(onComplete);
    }

    public void PlayAudio(AUDIOCLIP aType)
    {
        switch (aType)
        {
            case AUDIOCLIP.PLAY_BUTTON:
                Singleton<SoundGuy>.Instance.Play(playClip);
                break;

            case AUDIOCLIP.BUTTON:
                Singleton<SoundGuy>.Instance.Play(buttonClip);
                break;

            case AUDIOCLIP.BUTTON_APPEAR:
                Singleton<SoundGuy>.Instance.Play(buttonAppearClip);
                break;

            case AUDIOCLIP.BUTTON_DISAPPEAR:
                Singleton<SoundGuy>.Instance.Play(buttonDisappearClip);
                break;

            case AUDIOCLIP.HIGH_SCORE:
                Singleton<SoundGuy>.Instance.Play(GameManager.Instance.newHighScore);
                break;

            default:
                break;
        }
    }

    void InitialiseUI()
    {
        startP.gameObject.SetActive(isNewGame);
        returningP.gameObject.SetActive(!isNewGame);

        // The intro animation layer is used on the first visit, and the outro layer afterwards.
        animManager.layer = isNewGame ? ANIM_LAYER.INTRO : ANIM_LAYER.OUTRO;

        scorePro.text       = ScoreManager.Score.ToString();
        highScorePro.text   = ScoreManager.HighScore.ToString();
    }

    void AssignListeners()
    {
        // These are static events, so OnDestroy must remove the handlers.
        ScoreManager.OnScoreUpdated     += UpdateScore;
        ScoreManager.OnHighScoreUpdated += UpdateHighScore;

        play.onClick.AddListener(OnPlay);
        monsters.onClick.AddListener(OnChests);
        credits.onClick.AddListener(OnCredits);
        support.onClick.AddListener(OnSupport);
        leaderboard.onClick.AddListener(OnLeaderboard);
        tip.onClick.AddListener(OnTip);
    }

    void CheckHighscore()
    {
        // A negative value is not yet recorded, so the first visit adopts the stored high score and
        // shows no new-record effect.
        if (lastHighScore < 0) {
            lastHighScore = ScoreManager.HighScore;
        }

        // Example: a previous visit saw 120 and the stored high score is now 150, so particles and
        // sound play.
        bool isNewHScore = lastHighScore < ScoreManager.HighScore;

        // Runs when the start animation finishes, using the result captured now.
        animManager.OnFinishStartAnim += () => {
            highScoreParticles.gameObject.SetActive(isNewHScore);
            if (isNewHScore) {
                PlayAudio(AUDIOCLIP.HIGH_SCORE);
            }
        };
        
        lastHighScore = ScoreManager.HighScore;
    }

    IEnumerator Start()
    {
        canClick        = false;

        InitialiseUI();
        AnimateNumbers();
        AssignListeners();
        CheckHighscore();

        // Clicks stay blocked for 0.85 s while the intro plays. Clearing isNewGame makes the next
        // hub show the returning panel.
        yield return new WaitForSeconds(0.85f);

        canClick        = true;
        isNewGame       = false;
    }

    void OnDestroy()
    {
        // Without this, the static events would keep calling into a destroyed hub.
        ScoreManager.OnScoreUpdated     -= UpdateScore;
        ScoreManager.OnHighScoreUpdated -= UpdateHighScore;
    }

    void Update()
    {
        // The exit prompt is offered only while no popup is open.
        if(!hasPopup && Input.GetKeyDown(KeyCode.Escape))
        {
            SingletonObject<MessageBox>.Instance.Init(MSG_TYPE.NO_HEADER, "Exit?",
                () => { Application.Quit(); }, null);
        }
    }
}

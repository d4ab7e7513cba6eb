/*
 * Controls the two player figures and the potion meter for a run. Start waits for GameManager to
 * be ready and then fixes the spawn point just left of the world's left bound. Init restarts both
 * figures there, slides them in and zeroes the wave and potion counters. SoulReachedPotion counts
 * arriving souls and tweens the potion fill toward their fraction of the SetMaxMonsters value. A
 * wave flagged by FlagNewWaveAnim is shown only when the next soul arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PlayerManager : MonoBehaviour
{
    public GameObject netherPlayer;
    public GameObject peacefulPlayer;
    public Animator peacefulHandsAnim;
    public Animator peacefulPlayerAnim;
    public Animator netherPlayerAnim;
    public Text waveCleared;
    public Image potionFill;
    public GameObject potionCap;

    public Vector3 potionPosition { get { return potionCap.transform.position; } }
    
    /// <summary>
    /// Stays at the origin until Start's wait ends, so an earlier Init call places the players at
    /// the origin.
    /// </summary>
    private Vector3 spawnLocation;
    private bool newWaveFlag;
    private int wave;
    private int maxMonsters;
    private float currentMonsters;
    /// <summary>
    /// Kept so a running fill tween can be cancelled before the next one starts.
    /// </summary>
    private LTDescr potionFillTween;

    private const string PLAYER_STATE       = "PlayerState";
    private const string HANDS_STATE        = "handState";
    private const string NEW_WAVE           = "triggerNewWave";
    private const string NETHER_DEAD        = "triggerDied";
    /// <summary>
    /// HANDS_OUT and HANDS_IN feed handState, while DEAD is written to both PlayerState and
    /// handState.
    /// </summary>
    private const int HANDS_OUT             = 1;
    private const int HANDS_IN              = 3;
    private const int DEAD                  = 2;

    private IEnumerator Start()
    {
        yield return new WaitUntil(() => { return GameManager.Instance.IsReady;  });
        // This is 0.2 units left of the bound, and Init then moves the players to 0.75 right of
        // it, 0.95 units in all.
        spawnLocation = new Vector3(GameManager.Instance.WorldLeftBound - 0.2f, 0f, 0f);
    }

    public void Init(float durationToComeOut)
    {
        // Disabling and re-enabling runs OnDisable and OnEnable again, restarting the figure
        // before it is repositioned.
        peacefulPlayer.SetActive(false);
        peacefulPlayer.SetActive(true);
        peacefulPlayer.transform.position = spawnLocation;
        LeanTween.moveX(peacefulPlayer, GameManager.Instance.WorldLeftBound + 0.75f, durationToComeOut);

        netherPlayer.SetActive(false);
        netherPlayer.SetActive(true);
        netherPlayer.transform.position = spawnLocation;
        LeanTween.moveX(netherPlayer, GameManager.Instance.WorldLeftBound + 0.75f, durationToComeOut);

        newWaveFlag = false;
        currentMonsters = 0f;
        maxMonsters = 0;
        potionFill.fillAmount = 0f;
        wave = 0;
        waveCleared.text = wave.ToString();
    }

    public void SetMaxMonsters(int max)
    {
        // Denominator for the fill fraction in SoulReachedPotion.
        maxMonsters = max;
    }

    public void FlagNewWaveAnim(int waveNum)
    {
        // The wave change is deferred; SoulReachedPotion applies it when the next soul arrives.
        newWaveFlag = true;
        wave = waveNum;
    }

    public void SoulReachedPotion()
    {
        if (newWaveFlag)
        {
            netherPlayerAnim.SetTrigger(NEW_WAVE);
            waveCleared.text = wave.ToString();
            newWaveFlag = false;
            // The count restarts here, and the increment below makes this soul the first of the
            // new wave, so the meter drops to 1/maxMonsters.
            currentMonsters = 0f;
        }
        
        ++currentMonsters;
        // Cancelling first keeps two tweens from writing fillAmount at once; the new tween starts
        // from wherever the old one stopped.
        if (potionFillTween != null && LeanTween.isTweening(potionFillTween.id)) 
        {
            LeanTween.cancel(potionFillTween.id);
        }
        // currentMonsters is a float, so this is not integer division: the 3rd soul of 8 targets
        // 0.375 over 0.25 seconds.
        potionFillTween = LeanTween.value(gameObject, (float value) => { potionFill.fillAmount = value; }, potionFill.fillAmount, currentMonsters / maxMonsters, 0.25f);
    }

    public void KillPlayer()
    {
        peacefulPlayerAnim.SetInteger(PLAYER_STATE, DEAD);
        peacefulHandsAnim.SetInteger(HANDS_STATE, DEAD);
        netherPlayerAnim.SetTrigger(NETHER_DEAD);
    }

    public void ShowCreepyHands()
    {
        // Turning the object off and on restarts it before handState is set to HANDS_OUT.
        peacefulHandsAnim.gameObject.SetActive(false);
        peacefulHandsAnim.gameObject.SetActive(true);
        peacefulHandsAnim.SetInteger(HANDS_STATE, HANDS_OUT);
    }

    public void HideCreepyHands()
    {
        peacefulHandsAnim.SetInteger(HANDS_STATE, HANDS_IN);
    }
}

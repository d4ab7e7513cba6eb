/*
 * Enemy whose position is checked against the camera's left edge. Each activation from a pool
 * resets it in OnEnable, and SetClone then pairs it with an Earthspawn and writes its tier and
 * layer to the Animator. Update tells GameManager once per activation when the spawn comes within
 * threshold of cameraLeftBound. Despawn takes that report back, plays the die effect, death
 * animation and a sound, and hands over to Enemy.Despawn after the Finished state.
 */
using UnityEngine;
using System.Collections;

public class Netherspawn : Enemy
{
    public AudioClip[] clips;
    public ParticleSystem halo;
    public ParticleSystem haloGlow;
    public ParticleSystem leftEye;
    public ParticleSystem rightEye;
    public GameObject randomParticle;
    
    private Earthspawn earth;
    private Vector3 position;
    private Animator anim;

    /// <summary>
    /// Distance in world units from cameraLeftBound at which the portal report fires.
    /// </summary>
    private float threshold = 1.5f;
    /// <summary>
    /// True once this spawn has told GameManager it reached the portal, so Despawn knows to send
    /// the matching false.
    /// </summary>
    private bool nearPortal;
    /// <summary>
    /// Limits the portal report to one per activation.
    /// </summary>
    private bool portalTriggerFlag;

    private int finishedHash = Animator.StringToHash("Finished");
    private const string RESPAWN_TRIGGER    = "respawnTrigger";
    private const string DIE_TRIGGER        = "dieTrigger";
    private const string RESET_MASK_TRIGGER = "resetMask";
    private const string TIER               = "Tier";

    protected void Start()
    {
        base.Start();
        portalTriggerFlag = false;
    }

    private void OnEnable()
    {
        nearPortal = false;
        portalTriggerFlag = false;
        isActive = true;
        // Fetched on every enable. SetClone reads anim, so it needs the object to have been
        // enabled first, which IPooler.GetNext does before returning it.
        anim = GetComponent<Animator>();
        anim.SetTrigger(RESET_MASK_TRIGGER);
        anim.SetTrigger(RESPAWN_TRIGGER);
    }

    void Update()
    {
        position = transform.position;
        // Example: with cameraLeftBound -5, x = -3.6 gives delta -1.4, which is above -1.5, so the
        // report fires. x = -3.4 gives -1.6, and it does not.
        float delta = cameraLeftBound - position.x;
        if (isActive && !portalTriggerFlag && delta > -threshold)
        {
            portalTriggerFlag = true;
            nearPortal = true;
            GameManager.Instance.SpiritReachingPortal(true);
        }
    }

    public void SetClone(Earthspawn clone)
    {
        earth = clone;
        // Tier 0 maps to 1, tier 1 to 2, and tier 2 and above to 3.
        int animTier = tier + 1;
        animTier = Mathf.Clamp(animTier, 1, 3);
        anim.SetInteger(TIER, animTier);
        // The Animator layer used is enemyType+1, so enemyType 0 weights layer 1.
        anim.SetLayerWeight(enemyType + 1, 1f);
    }

    public override void Despawn()
    {
        // Balances the true sent from Update, so the portal state is not left set by a spawn that
        // died there.
        if (nearPortal)
        {
            GameManager.Instance.SpiritReachingPortal(false);
        }

        GameManager.Instance.SpawnDieFx(transform.position, true);
        // Stops Update from reporting again while the death animation plays.
        isActive = false;

        // A coroutine cannot be started on an inactive object, so an already disabled spawn skips
        // the animation and despawns at once.
        if (isActiveAndEnabled)
        {
            StartCoroutine(WaitDeathAnimationFinish());
        }
        else
        {
            base.Despawn();
        }
    }

    IEnumerator WaitDeathAnimationFinish()
    {
        anim.SetTrigger(DIE_TRIGGER);
        // The int Random.Range excludes its upper bound, so any clip can be picked; the float form
        // passes a value from 1 to 2 as the second argument.
        Singleton<SoundGuy>.Instance.Play(clips[Random.Range(0, clips.Length)], Random.Range(1.0f, 2.0f));
        // Enemy.Despawn runs only after layer 0 reaches the Finished state.
        yield return new WaitUntil(() => { return anim.GetCurrentAnimatorStateInfo(0).shortNameHash == finishedHash; });
        base.Despawn();
    }

    /// <summary>
    /// Needs SetClone to have run, since earth is only set there.
    /// </summary>
    public void OnClicked()
    {
        earth.ShowHint();
    }
}

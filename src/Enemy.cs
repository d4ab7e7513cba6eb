/*
 * Moves an enemy from the right world bound plus spawnOffset to the left bound, using a progress
 * value k that grows by deltaTime/timeAcross each physics step. A jump adds extra progress over
 * several steps. An enemy that reaches the left bound is deactivated and, unless it is a random
 * enemy, ends the game. Movement stops while the game is paused, while isGettingRandomMonster is
 * set, or while isActive is false.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    private Transform t;
    private float timeAcross;
    private float k = 0, cameraRightBound;
    protected float cameraLeftBound;
    public float spawnOffset = 0.5f;

    protected int waveNum;
    public int tier;
    public int enemyType;

    protected bool isActive = true;
    private int jumpCount = 0;
    private float jumpAmount = 0.05f;
    private float perJump = 0.01f;
    private bool jumping = false;
    public bool isRandomEnemy;
    protected void Start()
    {
        t = gameObject.transform;
        cameraLeftBound = GameManager.Instance.WorldLeftBound;
        cameraRightBound = GameManager.Instance.WorldRightBound;
    }
    public void SetWaveNum(int wave)
    {
        waveNum = wave;
    }
    /// <summary>
    /// Restarts the trip from the right edge. This is the only place timeAcross is set, and
    /// FixedUpdate divides by it.
    /// </summary>
    public void SetTimeAcross(float timeAcrossScreen)
    {
        timeAcross = timeAcrossScreen;
        jumping = false;
        k = 0f;
    }
    public void JumpForward()
    {
        if (gameObject.activeSelf)
        {
            jumpCount = 0;
            jumping = true;
        }
    }
    void FixedUpdate()
    {
        if (GameManager.Instance.IsPaused || GameManager.Instance.isGettingRandomMonster || !isActive)
        {
            return;
        }
        k += Time.deltaTime / timeAcross;
        if (jumping)
        {
            k += GetPerJumpDistance();
            jumpCount++;

            // The jump ends after jumpAmount/perJump, about five steps at 0.01 each.
            if (jumpCount >= jumpAmount / perJump)
            {
                jumping = false;
            }
        }
        Vector3 temp = t.position;
        // Random enemies use double progress, so they cross in half the time; Lerp clamps values
        // past 1 to the left bound.
        temp.x = Mathf.Lerp(cameraRightBound + spawnOffset, cameraLeftBound, isRandomEnemy ? k * 2 : k);
        t.position = temp;
        if (t.position.x <= cameraLeftBound && isActive)
        {
            if (!isRandomEnemy)
            {
                GameManager.Instance.LoseGame();
            }
            Despawn();
            jumping = false;
            k = 1;
        }
    }
    public virtual void Despawn()
    {
        gameObject.SetActive(false);
        isRandomEnemy = false;
    }
    public void RemoveImmediately()
    {
        gameObject.SetActive(false);
        isRandomEnemy = false;
    }
    float GetPerJumpDistance()
    {
        int tier = GameManager.Instance.UM.GetMonsterTierByType(UNLEASH_MONSTER_TYPE.ERROR_SPEED);
        if (tier < 0)
        {
            return perJump;
        }
        // A negative tier returns the base step. Otherwise the speed upgrade's value for that tier
        // shrinks each step: a value of 0.2 gives 0.008 per step.
        return perJump * (1 - GameManager.Instance.UM.allTypesOfMonsters[GameManager.Instance.UM.GetMonsterIndexFromType(UNLEASH_MONSTER_TYPE.ERROR_SPEED)].valuesChanges[tier]);
    }
}

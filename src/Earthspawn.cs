/*
 * An enemy the player taps, paired with a Netherspawn clone whose position it reports and which it
 * despawns along with itself. On enable it hides its own sprite renderer and its hint, and it
 * shows a tutorial hint once it passes x 1.5. A tap scores a hit through GameManager and despawns
 * both. A random enemy also opens a dialog offering its monster type, free for supporters and for
 * a rewarded ad otherwise.
 */
using UnityEngine;
public class Earthspawn : Enemy
{

    public GameObject hint;
    Netherspawn nether;

    void Update()
    {
        UpdateTutorial();
    }

    public void SetClone(Netherspawn clone)
    {
        // Must be called before any tap or Despawn, because both use nether.
        nether = clone;
    }

    void OnEnable()
    {
        GetComponent<SpriteRenderer>().enabled = false;
        hint.SetActive(false);
    }

    public void ShowHint()
    {
        // The hint appears only when GameManager allows hints, and nothing here hides it again
        // until the next OnEnable.
        if (GameManager.Instance.canShowHint)
            hint.SetActive(true);
    }

    public void OnClicked()
    {
        // halt touching of pqMonsters when on pause
        if (GameManager.Instance.IsPaused || GameManager.Instance.isGettingRandomMonster)
            return;

        // unlock monsters for free (ad stuff)
        if (isRandomEnemy)
        {
            // Blocks further taps until the dialogs resolve; each path through the dialogs below
            // ends by clearing it, including cancel.
            GameManager.Instance.isGettingRandomMonster = true;
            // enemyType counts from 1, so enemyType 1 names allTypesOfMonsters[0].
            string spooqName = (GameManager.Instance.UM.allTypesOfMonsters[enemyType - 1]).typeDescription;
            string tierName = string.Empty;
            switch (tier)
            {
                case 0:
                    tierName = "I";
                    break;
                case 1:
                    tierName = "II";
                    break;
                case 2:
                    tierName = "III";
                    break;
                default:
                    tierName = "Invalid tier la doi";
                    break;
            }

            // The two flags pick one of four dialogs: an ad to unleash, a free unleash, an ad only
            // to support, or a thank-you.
            bool supports = GameManager.HasSupportedUs;
            bool isUnlockable = !GameManager.Instance.UM.IsAllUnleashed();

            if (!supports && isUnlockable)
            {
                MessageBox.Instance.Init(MSG_TYPE.LUCKY, "Watch an ad to unleash " + spooqName + " " + tierName + "?",
                    () => {
                        // Subscribed before the ad is requested because Ads raises OnResult once
                        // and then clears it. Only 200 (finished) unleashes; skipped or failed
                        // shows the apology.
                        Ads.Instance.OnResult += (error) => {
                            if (error == 200)
                            {
                                GameManager.Instance.UM.UnleashMonster((GameManager.Instance.UM.allTypesOfMonsters[enemyType - 1]).type, true);
                                MessageBox.Instance.Init(MSG_TYPE.LUCKY, "UNLEASHED " + spooqName + " " + tierName, () => { GameManager.Instance.isGettingRandomMonster = false; });
                            }
                            else
                            {
                                MessageBox.Instance.Init(MSG_TYPE.LUCKY, "Sorry, we weren't able to unleash " + spooqName + " " + tierName + ".", () => { GameManager.Instance.isGettingRandomMonster = false; });
                            }
                        };
                        Ads.Instance.ShowRewardedAd();
                    },
                    () => { GameManager.Instance.isGettingRandomMonster = false; }
                    );
            }
            else if (supports && isUnlockable)
            {
                MessageBox.Instance.Init(MSG_TYPE.LUCKY, "Unleash " + spooqName + " " + tierName + " ?",
                () => { GameManager.Instance.UM.UnleashMonster((GameManager.Instance.UM.allTypesOfMonsters[enemyType - 1]).type, true); GameManager.Instance.isGettingRandomMonster = false; }, () => { GameManager.Instance.isGettingRandomMonster = false; });
            }
            else if (!supports && !isUnlockable)
            {
                MessageBox.Instance.Init(MSG_TYPE.LUCKY, "Wow, you have unlocked everything! Would you like to support us by watching an ad?",
                    () => { Ads.Instance.ShowRewardedAd(); GameManager.Instance.isGettingRandomMonster = false; },
                    () => { GameManager.Instance.isGettingRandomMonster = false; }
                    );
            }
            else
            {
                MessageBox.Instance.Init(MSG_TYPE.LUCKY, "This message is only for true fans of pq. THANK YOU!!!", () => { GameManager.Instance.isGettingRandomMonster = false; });
            }
        }

        // Runs right after a dialog opens, not after it closes, so the hit and the despawn happen
        // whatever the player picks.
        GameManager.Instance.HitOne(waveNum, nether.transform.position, isRandomEnemy);
        Despawn();
    }

    public override void Despawn()
    {
        GameManager.Instance.SpawnDieFx(transform.position, false);
        // The clone goes with this enemy whenever it despawns.
        nether.Despawn();
        base.Despawn();
    }

    void UpdateTutorial()
    {
        // Once the enemy is left of x 1.5, ShowHint is tried every frame.
        if (transform.position.x < 1.5f)
        {
            ShowHint();
        }
    }
}

/*
 * Shows the upgrade entry for one monster type in the chest screen: its name with the next tier
 * numeral, the upgrade cost, the next bonus, a preview monster and a buy button. Init picks the
 * monster and pulls tier, cost and bonus from UnleashManager. It then rebuilds the preview, sets
 * the texts and description image, rewires the button, and dims the entry when it can't be bought.
 * Buying goes through a confirmation box, and on confirm ChestController refreshes every entry.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class ChestItemDisplay : MonoBehaviour
{
    public Image box;
    public Text cost;
    public Transform holder;
    public TextMeshProUGUI spName;
    public TextMeshProUGUI bonus;
    public Button buy;
    public GameObject vfxPrefab;
    public GameObject[] descImages;

    bool CanBuy { get { return UnleashManager.Instance.GetCanUnleashMonster(monster.type); } }
    UnleashMonster[] AllMonsters { get { return UnleashManager.Instance.allTypesOfMonsters; } }

    int currTier;
    int upgradeCost;
    float nextBonus;
    GameObject descImg;
    GameObject monsterObj;
    UnleashMonster monster;

    bool isUpdated = true;

    string FormatBonus(UNLEASH_MONSTER_TYPE monsterType, float bonusValue)
    {
        string proper = string.Empty;

        switch (monsterType)
        {
            // Per-wave counts show as whole numbers, e.g. 3 gives "(3)"; other types are fractions
            // shown as a percent, e.g. 0.15 gives "(15%)".
            case UNLEASH_MONSTER_TYPE.MONSTER_PER_WAVE:
                proper = bonusValue.ToString("f0");
                break;
            default:
                proper = (bonusValue * 100).ToString("f0") + "%";
                break;
        }

        return string.Format("({0})", proper);
    }

    string GetSpookNameAtTier(int tier)
    {
        string proper = string.Empty;

        switch (tier)
        {
            // Tiers -1 and 0 both read I, and anything from 2 up reads III. Callers pass currTier
            // + 1, so a current tier of 0 shows II and a current tier of 2 or more still shows
            // III.
            case 0:
            case -1:
                proper = "I";
                break;
            case 1:
                proper = "II";
                break;
            default:
                proper = "III";
                break;
        }

        proper = string.Format("{0} {1}", monster.typeDescription, proper);
        return proper;
    }

    void GrabUpdatedValues()
    {
        // Must run before GrabMonsterPrefab, which passes currTier to the preview's animation
        // controller.
        currTier = UnleashManager.Instance.GetMonsterTierByType(monster.type);
        upgradeCost = UnleashManager.Instance.GetCostOfNextTier(currTier);
        nextBonus = UnleashManager.Instance.GetBonusOfNextTier(monster.type);
        spName.text = GetSpookNameAtTier(currTier + 1);
    }

    void GrabMonsterPrefab(int arrayIndex)
    {
        // isUpdated starts true and is never cleared here, so every Init destroys the old children
        // and instantiates a fresh monster under the holder.
        if (monsterObj == null || isUpdated)
        {
            if (AllMonsters[arrayIndex].prefab != null)
            {
                // Destroy takes effect at the end of the frame, so the children stay in place
                // while indexing up to childCount walks all of them.
                for (int i = 0; i < holder.childCount; i++)
                    Destroy(holder.GetChild(i).gameObject);

                var instance = Instantiate(AllMonsters[arrayIndex].prefab, holder);
                instance.transform.localScale = Vector3.one;
                instance.gameObject.SetActive(true);
                // Only the instantiated component is disabled; its GameObject stays active, so the
                // preview still shows.
                instance.enabled = false;

                var animCtrl = instance.GetComponent<MonsterAnimationController>();
                animCtrl.Init(currTier);

                monsterObj = instance.gameObject;
            }
        }
    }

    void UpdateTextDisplay(UNLEASH_MONSTER_TYPE monsterType, bool isActive)
    {
        // A current tier of 2 or more is the top, so the cost shows MAX instead of a number.
        cost.text = currTier >= 2 ? "MAX" : "" + upgradeCost;
        bonus.text = FormatBonus(monsterType, nextBonus);
    }

    void ToggleDescriptionImage(int index, bool isActive)
    {
        // descImg is chosen only on the first call; later calls keep that first image and leave
        // the other images as they were.
        if (descImg == null)
        {
            for (int i = 0; i < descImages.Length; i++)
            {
                descImages[i].SetActive(i == index);
                if (i == index)
                    descImg = descImages[i];
            }
        }
    }

    void AdjustUIColors(bool isActive)
    {
        Color targetClr = isActive ? Color.white : new Color(1, 1, 1, .25f);

        cost.color = targetClr;
        box.color = targetClr;
        bonus.color = targetClr;
        // Needs descImg, which Init sets through ToggleDescriptionImage before this runs.
        descImg.GetComponent<Image>().color = targetClr;
        if (monsterObj != null)
        {
            var monsterImgs = monsterObj.GetComponentsInChildren<SpriteRenderer>();
            for (int i = 0; i < monsterImgs.Length; i++)
            {
                monsterImgs[i].color = targetClr;
            }
        }
    }

    void OnConfirmBuy()
    {
        UnleashManager.Instance.UnleashMonster(monster.type, false);
        ChestController.Instance.RefreshDisplay();
        Instantiate(vfxPrefab, transform);
    }
    void OnBuyButton()
    {
        // At tier 2, or when UnleashManager says the monster can't be unleashed, the button does
        // nothing.
        if (CanBuy && currTier < 2)
            MessageBox.Instance.Init(
                MSG_TYPE.UNLEASH,
                "Unleash " + GetSpookNameAtTier(currTier + 1) + " ?",
                OnConfirmBuy,
                null);
    }

    public void Init(int arrayIndex)
    {
        // Out-of-range indices are pinned to the ends, e.g. with 4 monsters 7 becomes 3 and -1
        // becomes 0.
        arrayIndex = Mathf.Clamp(arrayIndex, 0, AllMonsters.Length - 1);

        monster = AllMonsters[arrayIndex];
        bool isActive = UnleashManager.Instance.GetMonsterTierByType(monster.type) < 2 && CanBuy;

        if (isUpdated)
        {
            GrabUpdatedValues();
            GrabMonsterPrefab(arrayIndex);
            UpdateTextDisplay(monster.type, isActive);
            ToggleDescriptionImage(arrayIndex, isActive);
            // Clearing first stops repeated Init calls from stacking OnBuyButton listeners, which
            // would open several boxes per click.
            buy.onClick.RemoveAllListeners();
            buy.onClick.AddListener(OnBuyButton);
        }
        AdjustUIColors(isActive);
    }
}

/*
 * Runs one row of the house-upgrade list. It reads the saved house tier and this slot's level from
 * ObscuredPrefs, shows the tier's reward and price, pays the tier reward the first time a slot is
 * maxed, and decides whether the button is usable. Slots below upgradeCount[tier] are ordinary
 * upgrades, and the slot at that index advances the tier. Click_UpgradeButton charges needMoney,
 * saves either the new level or the new tier, and for an ordinary upgrade re-runs SetSlot on every
 * entry of UIManager's arrSlot[3]. ShowRefresh then runs 0.6 s later to update the house object.
 * The houseData arrays get five entries each in Awake and are indexed by the tier.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;
using CodeStage.AntiCheat.ObscuredTypes;
using NS_BigInteger;

public class Slot_House : Slot
{
    /// <summary>
    /// Reloaded from "HouseLevel" on every SetSlot. It indexes upgradeCount, the houseData arrays
    /// and arrIcon, so it has to stay within 0–4.
    /// </summary>
    public int houseLevel = 0;

    /// <summary>
    /// Ordinary upgrade slots per tier. For example, at tier 2 slots 0–5 are upgrades, slot 6 is
    /// the tier-advance slot and slot 7 onward is hidden.
    /// </summary>
    public readonly int[] upgradeCount = new int[] { 3, 4, 6, 10, 17 };

    public string strUpgradeName;

    public HouseUpgradeData houseData;

    public Sprite[] arrIcon;

    protected override void Awake()
    {
        base.Awake();

        // One entry per tier, matching the five entries of upgradeCount.
        houseData = new HouseUpgradeData();

        houseData.strTitle = new string[5];
        houseData.strSubtitle = new string[5];
        houseData.arrBasePrice = new BigInteger[5];
        houseData.arrPriceRiseRate = new float[5];
        houseData.arrEffectType = new int[5];
        houseData.arrEffectValue = new BigInteger[5];
    }

    public override void SetSlot(int slotNum)
    {
        houseLevel = ObscuredPrefs.GetInt("HouseLevel", 0);

        // Slots past the tier's count are hidden, except the tier-advance slot at index
        // upgradeCount below tier 4. The parent shrinks 260 units per hidden slot so the scroll
        // area fits; Click_UpgradeButton resets the height to 4440 before re-running
        // SetSlot so the shrink does not pile up.
        if (upgradeCount[houseLevel] + (houseLevel < 4 ? 1 : 0) <= slotNum)
        {
            RectTransform parent = transform.parent.GetComponent<RectTransform>();
            Vector2 delta = parent.sizeDelta;
            delta.y = delta.y - 260;
            parent.sizeDelta = delta;
            gameObject.SetActive(false);
            return;
        }

        // The key includes the tier, so after a tier advance every slot starts again from level 0.
        level = ObscuredPrefs.GetInt(string.Format("House{0}_Slot{1}UpgradeLevel", houseLevel, slotNum), 0);
        data.num = slotNum;

        text_Title.text = houseData.strTitle[houseLevel];
       
        string strEffect = string.Empty;
        string strEffectValue = string.Empty;

        // An effect type outside 0–2 leaves both strings empty, so the subtitle shows only the
        // separator.
        switch(houseData.arrEffectType[houseLevel])
        {
            case 0:

                strEffect = "돈";
                strEffectValue = GameManager.instance.GetMoneyStr(houseData.arrEffectValue[houseLevel]);

                break;

            case 1:

                strEffect = "팔로워";
                strEffectValue = UIManager.instance.GetFollowerStr(houseData.arrEffectValue[houseLevel]);

                break;

            case 2:

                strEffect = "금괴";
                strEffectValue = houseData.arrEffectValue[houseLevel].ToString();

                break;
        }


        text_SubTitle.text = string.Format("{0} : {1} 획득", strEffect, strEffectValue);
      
        //Reward 처리
        needMoney = houseData.arrBasePrice[houseLevel];
        // The tier's base price is the price of the tier-advance slot. Ordinary slots overwrite
        // needMoney and the label just below.
        text_UpgradeButton.text = GameManager.instance.GetMoneyStr(needMoney);

        if (slotNum < upgradeCount[houseLevel])
        {
            // Price is basePrice × floor(rate^level × 100) / 100, so the multiplier keeps two
            // decimals in BigInteger math. For example, rate 1.5 at level 2 gives 225 × base /
            // 100, which is 2.25 × base.
            needMoney = (int)(Mathf.Pow(houseData.arrPriceRiseRate[houseLevel], level) * 100) * houseData.arrBasePrice[houseLevel];
            needMoney /= new BigInteger(100);

            // Maxed means level ≥ child count + 1, because level 1 maps to the upgrade object
            // itself and level n to child n-2. With 3 children the slot maxes at level 4.
            if (level >= GameManager.instance.arrHouse[houseLevel].arrUpgrade[slotNum].transform.childCount + 1)
            {
                text_UpgradeButton.text = "MAX";

                // The per-slot flag pays the tier reward only once. The payment happens during the
                // SetSlot refresh that first sees the slot maxed.
                if (ObscuredPrefs.GetBool(string.Format("House{0}Slot{1}Reward", houseLevel, slotNum), false) == false)
                {
                    ObscuredPrefs.SetBool(string.Format("House{0}Slot{1}Reward", houseLevel, slotNum), true);

                    switch (houseData.arrEffectType[houseLevel])
                    {
                        case 0:

                            GameManager.instance.money += houseData.arrEffectValue[houseLevel];

                            break;

                        case 1:

                            GameManager.instance.follower += houseData.arrEffectValue[houseLevel];

                            break;

                        case 2:

                            GameManager.instance.gold += houseData.arrEffectValue[houseLevel];

                            break;
                    }
                }
            }
            else
            {
                text_UpgradeButton.text = GameManager.instance.GetMoneyStr(needMoney);
            }
        }

        // At tier 4 every visible slot is an ordinary upgrade. Below tier 4, only the tier-advance
        // slot reaches the else branch.
        if (houseLevel == 4 || slotNum < upgradeCount[houseLevel])
        {
            button_Upgrade.interactable = (level < GameManager.instance.arrHouse[houseLevel].arrUpgrade[slotNum].transform.childCount + 1 && GameManager.instance.money >= needMoney);
        }
        else
        {
            // The tier-advance slot opens only if no earlier sibling currently has an interactable
            // button. So any earlier slot that is below max and affordable keeps it locked.
            bool isLockOpen = true;

            for (int i = 0; i < transform.parent.childCount; i++)
            {
                if (transform.parent.GetChild(i) == transform)
                {
                    break;
                }

                // Stopping at this slot's own transform limits the check to siblings above it.
                if (transform.parent.GetChild(i).GetComponentInChildren<Button>().interactable == true)
                {
                    isLockOpen = false;

                    break;
                }
            }

            button_Upgrade.interactable = (isLockOpen && GameManager.instance.money >= needMoney);
        }

        if (text_Level != null)
        {
            text_Level.text = string.Format("Lv.{0}", level);
        }

        // arrIcon needs one sprite per tier, five in all.
        image_Icon.sprite = arrIcon[houseLevel];
        image_Icon.SetNativeSize();

        if (UIManager.instance.isKorean == true)
        {
            TMP_FontAsset Font_KR = Resources.Load("Font/KR") as TMP_FontAsset;

            text_Title.font = Font_KR;
            text_Title.fontStyle = FontStyles.Normal;

            text_SubTitle.font = Font_KR;
            text_SubTitle.fontStyle = FontStyles.Normal;
        }
    }

    public override void Click_UpgradeButton()
    {
        // Uses the needMoney from the last SetSlot, which is the tier's base price for the
        // tier-advance slot.
        GameManager.instance.money -= needMoney;

        // data.num equal to upgradeCount[tier] identifies the tier-advance slot, for example slot
        // 3 at tier 0.
        if (houseLevel < 4 && upgradeCount[houseLevel] == data.num)
        {
            // The pre-increment saves the next tier. This branch does not rebuild the list itself.
            ObscuredPrefs.SetInt("HouseLevel", ++houseLevel);

            // houseLevel is already raised here, so subtracting 1 names the tier that was just
            // left.
            GameManager.instance.AddHipstagram(string.Format("HouseUpgrade{0}", houseLevel - 1));
        }
        else
        {
            // This local shadows the level field and is re-read from prefs, so the saved value is
            // incremented by exactly one.
            int level = ObscuredPrefs.GetInt(string.Format("House{0}_Slot{1}UpgradeLevel", houseLevel, data.num), 0);
            ObscuredPrefs.SetInt(string.Format("House{0}_Slot{1}UpgradeLevel", houseLevel, data.num), ++level);

            RectTransform parent = UIManager.instance.arrSlot[3][0].transform.parent.GetComponent<RectTransform>();
            Vector2 delta = parent.sizeDelta;
            delta.y = 4440;
            parent.sizeDelta = delta;

            // Refreshing every house slot updates affordability, the tier-advance lock and the
            // one-time reward payout.
            for (int i = 0; i < UIManager.instance.arrSlot[3].Length; i++)
            {
                UIManager.instance.arrSlot[3][i].SetSlot(i);
            }

            // Invoke finds the method by name, so renaming ShowRefresh would quietly stop the
            // refresh.
            Invoke("ShowRefresh", 0.6f);

            Transform upgrade;

            if (level == 1)
            {
                upgrade = GameManager.instance.arrHouse[houseLevel].arrUpgrade[data.num].transform;
            }
            else
            {
                upgrade = GameManager.instance.arrHouse[houseLevel].arrUpgrade[data.num].transform.GetChild(level - 2);
            }
        }

        SoundManager.instance.Play("sound_effect_upgrade");
        UIManager.instance.SetTextMoney();
    }

    private void ShowRefresh()
    {
        // houseLevel and data.num are read when this fires, not when Invoke was called.
        GameManager.instance.arrHouse[houseLevel].SetUpgrade(houseLevel);

        // Uses the same max-level rule as SetSlot, so the post is added once the slot reaches
        // child count + 1.
        if (ObscuredPrefs.GetInt(string.Format("House{0}_Slot{1}UpgradeLevel", houseLevel, data.num), 0) >= GameManager.instance.arrHouse[houseLevel].arrUpgrade[data.num].transform.childCount + 1)
        {
            GameManager.instance.AddHipstagram(string.Format("House{0}_{1}Upgrade", houseLevel, data.num));
        }

        GameManager.instance.arrHouse[houseLevel].SetOutside(false);
    }
}

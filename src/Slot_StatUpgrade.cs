/*
 * Runs one stat-upgrade slot. UpgradeData holds the slot's config, and the saved
 * "Stat{n}UpgradeLevel" sets a value of baseValue + valueFactor × level and a price of basePrice ×
 * priceFactor^level, capped at maxLevel. SetSlot formats the subtitle and price, and
 * SetUpgradeButton re-checks affordability whenever money changes. A click pays, saves level + 1
 * and calls Show(0), and slots below 7 also increment rapSkill.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;
using NS_BigInteger;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class UpgradeData
{
    public int num;

    public int maxLevel = 200;

    public string title;
    public string subTitle;

    public BigInteger basePrice;
    public BigInteger middlePrice;

    public float baseValue;
    public int middleLevel;

    public float priceFactor;
    public float valueFactor;
}

public class Slot_StatUpgrade : Slot
{
    private void Start()
    {
        // Subscribes once per Start, so the button re-checks affordability on each money change
        // without a rebuild.
        GameManager.instance.eventAddMoney += SetUpgradeButton;
    }

    public override void SetSlot(int slotNum)
    {
        level = ObscuredPrefs.GetInt("Stat" + slotNum + "UpgradeLevel", 0);
        data.num = slotNum;

        text_Title.text = data.title;

        finalValue = data.baseValue;

        if (level > 0)
        {
            // baseValue 1 with valueFactor 0.5 at level 4 gives 3.
            finalValue += (data.valueFactor * level);
        }

        switch (slotNum)
        {
            
            case 1:

                // Replace edits data.subTitle in place. Once "{0}" becomes "{0:F3}" later calls
                // find nothing to replace, so repeated SetSlot calls do not stack formats.
                data.subTitle = data.subTitle.Replace("{0}", "{0:F3}");
                text_SubTitle.text = string.Format(data.subTitle, finalValue);

                break;

            case 6:

                // Slot 6 splits the value into four percentages: 1 - v, then v × 0.666, 0.3 and
                // 0.033. For example, v 0.1 gives 90, 6.66, 3 and 0.33.
                text_SubTitle.text = string.Format(data.subTitle, (1 - finalValue) * 100, finalValue * 0.666f * 100, finalValue * 0.3f * 100, finalValue * 0.033f * 100);

                break;

            case 7:

                data.subTitle = data.subTitle.Replace("{0}", "{0:F1}");
                text_SubTitle.text = string.Format(data.subTitle, finalValue);

                break;

            default:

                data.subTitle = data.subTitle.Replace("{0}", "{0:F0}");

                text_SubTitle.text = string.Format(data.subTitle, finalValue);

                break;
        }

        // The ulong cast keeps two decimals of the multiplier. For example, rate 1.1 at level 10
        // gives 259, so the price is base × 2.59.
        needMoney = (ulong)(Mathf.Pow(data.priceFactor, level) * 100) * data.basePrice;
        needMoney /= new BigInteger(100);

        button_Upgrade.interactable = (level < data.maxLevel && GameManager.instance.money >= needMoney);

        if (text_Level != null)
        {
            text_Level.text = string.Format("LV.{0}", level);
        }

        image_Icon.sprite = icon;
        image_Icon.SetNativeSize();

        text_UpgradeButton.text = GameManager.instance.GetMoneyStr(needMoney);

        button_Upgrade.interactable = (level < data.maxLevel && GameManager.instance.money >= needMoney);
    }

    public void SetUpgradeButton()
    {
        button_Upgrade.interactable = (level < data.maxLevel && GameManager.instance.money >= needMoney);
    }

    public override void Click_UpgradeButton()
    {
        GameManager.instance.money -= needMoney;
        ObscuredPrefs.SetInt("Stat" + data.num + "UpgradeLevel", level + 1);
        UIManager.instance.Show(0);

        // Only slots 0–6 raise rapSkill, and slot 7 does not.
        if(data.num < 7)
        {
            GameManager.instance.rapSkill++;
        }

        SoundManager.instance.Play("sound_effect_click_1");

        UIManager.instance.SetTextMoney();
        PoolManager.instance.ActivateObject("ButtonEffect", button_Upgrade.transform.position + new Vector3(0f, 0.3f, -0.1f));
    }
}

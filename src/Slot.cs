/*
 * Abstract base for upgrade slots. Awake wires the upgrade button to the subclass's
 * Click_UpgradeButton. SetSlot fills the title, subtitle, level, icon and price text from data,
 * finalValue, level and needMoney, and enables the button only below maxLevel when money covers
 * needMoney.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using TMPro;
using NS_BigInteger;

public abstract class Slot : MonoBehaviour
{
    [Header("Object Link")]
    public GameObject objLocked;
    public TextMeshProUGUI text_Title;
    public TextMeshProUGUI text_SubTitle;
    public Button button_Upgrade;
    public TextMeshProUGUI text_UpgradeButton;
    public TextMeshProUGUI text_Level;
    public Image image_Icon;
    [HideInInspector] public bool isUnlocked;
    [HideInInspector] public UpgradeData data;
    public Sprite icon;
    public float finalValue;

    [HideInInspector] public int level;
    [HideInInspector] protected BigInteger needMoney;

    protected virtual void Awake()
    {
        button_Upgrade.onClick.AddListener(Click_UpgradeButton);
    }

    public virtual void SetSlot(int slotNum)
    {
        data.num = slotNum;

        text_Title.text = data.title;

        // From 1000 up, finalValue goes through GetMoneyStr; below that, slots 1 and 6 show no
        // decimals and the rest show one, so 12.34 shows as "12" on slot 1 and "12.3" on slot 3.
        text_SubTitle.text = string.Format(data.subTitle, finalValue >= 1000 ? GameManager.instance.GetMoneyStr(finalValue) :
            string.Format(slotNum == 1 || slotNum == 6 ? "{0:F0}" : "{0:F1}", finalValue));

        button_Upgrade.interactable = level < data.maxLevel && GameManager.instance.money >= needMoney;

        if (text_Level != null)
        {
            text_Level.text = string.Format("Lv.{0}", level);
        }

        image_Icon.sprite = icon;
        image_Icon.SetNativeSize();

        text_UpgradeButton.text = GameManager.instance.GetMoneyStr(needMoney);
    }

    public abstract void Click_UpgradeButton();
}

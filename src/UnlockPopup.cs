/*
 * Fills a purchase popup for a house or stage level and then applies the purchase. Set stores the
 * type (0 for house, anything else for stage) and the level, then picks the icon, name, price text
 * and button state from the parallel arrays. Click_Unlock reuses those stored values, so Set must
 * run first. Houses need money and earlier upgrades used up; stages need only a follower count.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UnlockPopup : MonoBehaviour
{
    public Image image_Icon;
    public Sprite[] arrSprite_House;
    public Sprite[] arrSprite_Stage;
    public Button button_Buy;
    public TextMeshProUGUI text_Title;
    public TextMeshProUGUI text_Name, text_Price;
    public TextMeshProUGUI text_BuyButton;

    [Header("Data")]
    public string[] KR_HouseName;
    public string[] KR_StageName;
    public string[] EN_HouseName;
    public string[] EN_StageName;
    public ulong[] housePrice;
    public ulong[] stagePrice;

    private int type;
    private int level;

    public void Set(int unlockType, int level)
    {
        type = unlockType;
        this.level = level;

        // Every array is indexed by level - 1, so level must be at least 1; for level 2, index 1
        // is used while the title reads LEVEL 3.
        image_Icon.sprite = unlockType == 0 ? arrSprite_House[level - 1] : arrSprite_Stage[level - 1];
        image_Icon.SetNativeSize();
        text_Title.text = string.Format("LEVEL {0} {1}", level + 1, unlockType == 0 ? "HOUSE" : "STAGE");


        NS_BigInteger.BigInteger price = new NS_BigInteger.BigInteger(unlockType == 0 ? housePrice[level - 1] : stagePrice[level - 1]);
        if (unlockType == 0)
            text_Price.text = string.Format("해제 금액 : {0}", GameManager.instance.GetMoneyStr(price));
        else
            text_Price.text = string.Format("해제 조건 : 팔로워 {0}명 이상", UIManager.instance.GetFollowerStr(price));


        // Korean names show only for a Korean system language; every other language uses the
        // English arrays.
        if (Application.systemLanguage == SystemLanguage.Korean)
            text_Name.text = unlockType == 0 ? KR_HouseName[level - 1] : KR_StageName[level - 1];
        else
            text_Name.text = unlockType == 0 ? EN_HouseName[level - 1] : EN_StageName[level - 1];



        bool canUnlock = true;
        if (unlockType == 0)
        {
            Transform tfSlot = UIManager.instance.arrSlot[3][0].transform.parent;
            // Walks the house slots in order, stopping at the child index given by
            // upgradeCount[level - 1]; if that value is 3, children 0 to 2 are checked, and any
            // upgrade button still clickable blocks the unlock.
            for(int i = 0; i < tfSlot.childCount; i++)
            {
                if (((Slot_House)UIManager.instance.arrSlot[3][0]).upgradeCount[level - 1] == i)
                    break;

                Button btnUpgrade = tfSlot.GetChild(i).GetComponentInChildren<Button>();
                if (btnUpgrade.interactable)
                {
                    Debug.Log(i);
                    canUnlock = false;
                    break;
                }
            }
        }
        else
            canUnlock = stagePrice[level - 1] <= GameManager.instance.follower;

        text_BuyButton.text = unlockType == 0 ? "구매" : "해제";
        // Houses also need the money; a stage needs only the followers, as it costs nothing.
        button_Buy.interactable = ((unlockType != 0 || GameManager.instance.money >= price) && canUnlock);
    }

    public void Click_Unlock()
    {
        if(type == 0)
        {
            // Relies on Set having made the buy button interactable only when money covered the
            // price.
            GameManager.instance.money -= housePrice[level - 1];
            UIManager.instance.SetTextMoney();
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("HouseLevel", level);

            for (int i = 0; i < GameManager.instance.arrHouse.Length; i++)
                GameManager.instance.arrHouse[i].SetUpgrade(level);
        }
        else
        {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("StageLevel", level);

            StageSelect[] arrSelect = GameManager.instance.arrHouse[0].transform.parent.GetComponentsInChildren<StageSelect>();
            for (int i = 0; i < arrSelect.Length; i++)
                arrSelect[i].Refresh();
        }
        // Fires the click listeners of a Button on this same object once the purchase is saved.
        GetComponent<Button>().onClick.Invoke();
    }
}

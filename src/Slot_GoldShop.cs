/*
 * A gold-priced shop entry. SetSlot shows the price, allows buying only when gold covers it, and
 * fills the localized title and subtitle. Click_BuyButton takes the gold, applies the effect
 * chosen by slotNum and refreshes every sibling entry. Slots 0 to 3 add a booster to the matching
 * skill button, 4 to 7 start money boosters, 8 resets all four skill buttons and 9 starts the auto
 * booster.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using CodeStage.AntiCheat.ObscuredTypes;
using NS_BigInteger;

public class Slot_GoldShop : MonoBehaviour
{
    public int slotNum;
    public int price;

    public TextMeshProUGUI text_Title;
    public TextMeshProUGUI text_Subtitle;
    public TextMeshProUGUI text_BuyButton;
    public Image image_BuyButtonIcon;

    public Button button_Buy;

    private void Start()
    {
        // Refreshes when gold changes, so a slot the gold can no longer pay is refused.
        GameManager.instance.eventAddGold += SetSlot;
    }

    private void OnEnable()
    {
        SetSlot();
    }

    public void SetSlot()
    {
        // 가격 변경
        text_BuyButton.text = price.ToString();

        // 골드 부족시
        button_Buy.interactable = GameManager.instance.gold >= price;

        // 스킬 부스터 슬롯이면 부스터 최대치 확인
        if (slotNum < 4)
        {
            // Skill booster slots also stop at 9 stored boosters: with 9 saved under
            // "Skill2Booster", slot 2 cannot be bought, however much gold there is.
            button_Buy.interactable = ObscuredPrefs.GetInt(string.Format("Skill{0}Booster", slotNum), 0) < 9 &&
                GameManager.instance.gold >= price;
        }

        // 이름, 서브타이틀
        if (UIManager.instance.jsonDataLanguage != null)
        {
            text_Title.text = UIManager.instance.jsonDataLanguage[0][string.Format("MENU4_SLOT{0}_TITLE", slotNum)].ToString();
            text_Subtitle.text = UIManager.instance.jsonDataLanguage[0][string.Format("MENU4_SLOT{0}_SUBTITLE", slotNum)].ToString();

            // For Korean, both labels switch to the font loaded from Resources at "Font/KR" and to
            // normal style.
            if (UIManager.instance.isKorean)
            {
                TMPro.TMP_FontAsset fa = Resources.Load("Font/KR") as TMPro.TMP_FontAsset;

                text_Title.font = fa;
                text_Title.fontStyle = FontStyles.Normal;

                text_Subtitle.font = fa;
                text_Subtitle.fontStyle = FontStyles.Normal;
            }
        }
    }

    /// <summary>
    /// Gold is taken before the effect is applied; whether the button can be pressed at all is
    /// decided in SetSlot.
    /// </summary>
    public void Click_BuyButton()
    {
        // 골드 제거
        GameManager.instance.gold -= price;

        SoundManager.instance.Play("sound_effect_click_1");

        switch (slotNum)
        {
            case 0:
            case 1:
            case 2:
            case 3:
                UIManager.instance.arrButtonSkill[slotNum].AddBooster(1);
                break;

            case 4:
                UIManager.instance.StartMoneyBooster(0, 1);
                break;

            case 5:
                UIManager.instance.StartMoneyBooster(0, 3);
                break;

            case 6:
                UIManager.instance.StartMoneyBooster(1, 1);
                break;

            case 7:
                UIManager.instance.StartMoneyBooster(1, 3);
                break;

            case 8:
                for (int i = 0; i < 4; i++)
                {
                    UIManager.instance.arrButtonSkill[i].Reset();
                }
                break;

            case 9:
                UIManager.instance.StartAutoBooster(5);
                break;

            default:
                break;
        }

        // Refreshes every Slot_GoldShop under the same parent, not only this one, since a purchase
        // changes the gold that all of them test.
        Slot_GoldShop[] arrShop = transform.parent.GetComponentsInChildren<Slot_GoldShop>();

        for (int i = 0; i < arrShop.Length; i++)
        {
            arrShop[i].SetSlot();
        }
    }
}

/*
 * Keeps the gacha button in one of two states. While the saved "Gotcha" count is above zero, the
 * button can always be pressed and shows that count with the bonus sprites. Otherwise it shows the
 * gold price and can only be pressed when gold covers it. Set runs on Start, on every enable, and
 * again whenever GameManager raises eventAddGold.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using CodeStage.AntiCheat.ObscuredTypes;
using NS_BigInteger;

public class Gotcha : MonoBehaviour
{
    public Button button_Gotcha;

    public Image image_Button;
    public Sprite[] arrSprite_Button;

    public Image image_PriceIcon;
    public Sprite[] arrSprite_PriceIcon;
    public TextMeshProUGUI text_Price;

    private void Start()
    {
        Set();

        GameManager.instance.eventAddGold += Set;
    }

    private void OnEnable()
    {
        Set();
    }

    /// <summary>
    /// 설정
    /// </summary>
    public void Set()
    {
        // A missing key reads as 1, so a fresh save starts in the bonus state showing a count of
        // 1.
        int gotchaBonus = ObscuredPrefs.GetInt("Gotcha", 1);

        // 가챠 버튼 활성화
        if (gotchaBonus > 0)
        {
            // 버튼 활성화
            button_Gotcha.interactable = true;

            // 버튼 이미지 설정
            image_Button.sprite = arrSprite_Button[2];
            image_Button.color = Color.white;

            // 버튼 스프라이트 설정
            SpriteState ss = new SpriteState();
            // Sprites 2 and 3 are the bonus look for normal and pressed, and 0 and 1 below are the
            // priced look; the disabled sprite reuses the normal one in both states.
            ss.highlightedSprite = arrSprite_Button[2];
            ss.pressedSprite = arrSprite_Button[3];
            ss.disabledSprite = arrSprite_Button[2];
            button_Gotcha.spriteState = ss;

            // 가격 이미지 설정
            image_PriceIcon.sprite = arrSprite_PriceIcon[1];
            image_PriceIcon.SetNativeSize();

            // 텍스트 설정
            text_Price.text = gotchaBonus.ToString();
        }

        // 기본 상태
        else
        {
            // 현 골드 > 가격
            button_Gotcha.interactable = GameManager.instance.gold >= UIManager.instance.gotchaPrice;

            // 버튼 이미지 설정
            image_Button.sprite = arrSprite_Button[0];
            // The gray tint repeats the interactable test above, so an unaffordable button also
            // looks dimmed.
            image_Button.color = GameManager.instance.gold >= UIManager.instance.gotchaPrice ? Color.white : Color.gray;

            // 버튼 스프라이트 설정
            SpriteState ss = new SpriteState();
            ss.highlightedSprite = arrSprite_Button[0];
            ss.pressedSprite = arrSprite_Button[1];
            ss.disabledSprite = arrSprite_Button[0];
            button_Gotcha.spriteState = ss;

            // 가격 이미지 설정
            image_PriceIcon.sprite = arrSprite_PriceIcon[0];
            image_PriceIcon.SetNativeSize();

            // 텍스트 설정
            text_Price.text = UIManager.instance.gotchaPrice.ToString();
        }
    }
}

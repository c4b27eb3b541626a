/*
 * Shows a cooldown-reset offer for skill 0–3, or for battle entry when the number is 4. After a
 * rewarded video it resets that cooldown and closes the window.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CooldownReset : MonoBehaviour
{
    public Image image_Icon;
    public TextMeshProUGUI text_title;
    public Sprite[] arrSprite_Icon;

    private int skillNum;

    public void Set(int skillNum)
    {
        this.skillNum = skillNum;
        // arrSprite_Icon needs an icon for every number passed, so five entries for 0–4.
        image_Icon.sprite = arrSprite_Icon[skillNum];
        if (skillNum < 4)
        {
            text_title.text = $"스킬{skillNum + 1} 쿨다운 초기화";
        } 
        else
        {
            text_title.text = "배틀 입장 쿨다운 초기화";
        }  
    }

    public void Click_ADButton()
    {
        // When ADManager.Instance is null, no video plays and nothing is reset.
        if (ADManager.Instance != null)
            ADManager.Instance.ShowRewardedVideo(Callback_AD);
    }

    public void Callback_AD()
    {
        switch (skillNum)
        {
            case 0:
            case 1:
            case 2:
            case 3:
                // Button_Skill.Reset clears the stored completion time and restores the ready
                // look.
                UIManager.instance.arrButtonSkill[skillNum].Reset();
                break;
            case 4:
                UIManager.instance.ResetBattleCooldown();
                break;
        }
        GetComponent<Button>().onClick.Invoke(); // 쿨타임 초기화창 띄우기전의 창 종료
    }
}

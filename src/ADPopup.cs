/*
 * Holds one ad reward offer: Set stores a title, message, reward type and count, the ad button
 * asks ADManager for a rewarded video, and ADManager then calls Callback_AD, which pays the reward
 * and afterwards fires the click listeners of this object's own Button.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using NS_BigInteger;

/// <summary>
/// 광고 보상 팝업. 광고를 끝까지 보면 돈을 주거나 스킬 쿨타임을 초기화한다.
/// </summary>
public class ADPopup : MonoBehaviour
{
    public TextMeshProUGUI text_Title;
    public TextMeshProUGUI text_Message;

    private AD_REWARD_TYPE type;
    private BigInteger count;

    /// <summary>
    /// Wraps the int count; the default 0 matters for SKILL, where count is the skill button index,
    /// so it picks button 0.
    /// </summary>
    public void Set(string title, string message, AD_REWARD_TYPE type, int count = 0)
    {
        Set(title, message, type, new BigInteger(count));
    }

    public void Set(string title, string message, AD_REWARD_TYPE type, BigInteger count)
    {
        text_Title.text = title;
        text_Message.text = message;
        this.type = type;
        this.count = count;
    }

    public void Click_ADButton()
    {
        ADManager.Instance.ShowRewardedVideo(Callback_AD);
    }

    /// <summary>
    /// 광고 시청 후 보상 지급, 팝업 닫기
    /// </summary>
    public void Callback_AD()
    {
        switch (type)
        {
            case AD_REWARD_TYPE.MONEY:
                GameManager.instance.money += count;
                break;

            case AD_REWARD_TYPE.SKILL:
                UIManager.instance.arrButtonSkill[BigInteger.ToInt32(count)].Reset();
                break;
        }
        GetComponent<Button>().onClick.Invoke();
    }
}

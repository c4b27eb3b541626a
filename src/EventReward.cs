using UnityEngine;
using UnityEngine.UI;
using TMPro;
using NS_BigInteger;

/// <summary>
/// Shows the result of one roulette event and applies its reward to the game state in the same
/// call.
/// </summary>
public class EventReward : MonoBehaviour
{
    public Color color_Get;
    public Color color_Lose;

    [Header("Icon")]
    public Image image_Icon;
    public GameObject[] arrObj_Icon;
    public Sprite[] arrSprite_Icon;

    [Header("Title")]
    public Image image_Title;
    public Sprite[] arrSprite_Title;
    public TextMeshProUGUI text_Title;

    [Header("Reward")]
    public Image image_Reward;
    public Sprite[] arrSprite_Reward;
    public TextMeshProUGUI text_Comment;
    public TextMeshProUGUI text_RewardCount;
    public Image image_RewardIcon;
    public Sprite[] arrSprite_RewardIcon;

    /// <summary>
    /// 이벤트 세팅
    /// </summary>
    /// <param name="value">이벤트 보상 정보</param>
    /// <param name="price">100% 기준가 (Historical_Maximum_Money)</param>
    public void Set(EventData.RewardValue value, BigInteger price, Sprite sprite)
    {
        // 보상이 기준가를 넘으면 Good
        bool isGood = value.count > price;

        // 팔로워, 가챠는 수치가 0보다 크면 무조건 Good
        switch (value.type)
        {
            // For these types any positive count is good, regardless of the reference price.
            case REWARDTYPE.FOLLOWER:
            case REWARDTYPE.GOTCHA:
                isGood = value.count > 0;
                break;
        }

        // 아이콘 텍스트
        arrObj_Icon[0].SetActive(isGood);
        // Index 0 is the good icon and index 1 the bad one, so exactly one of them is shown.
        arrObj_Icon[1].SetActive(!isGood);

        // 타이틀 하단 이미지
        image_Title.sprite = arrSprite_Title[isGood ? 0 : 1];

        // 아이콘 스프라이트
        image_Icon.sprite = sprite;

        // 타이틀
        text_Title.text = value.title;        

        // 코멘트: an event's reward has its own; a roulette draw's comes from its ROULETTE keys
        text_Comment.text = !string.IsNullOrEmpty(value.comment) ? value.comment : UIManager.instance.jsonDataLanguage[0][string.Format("ROULETTE{0}_{1}{2}", value.slotNum, isGood ? "GOOD" : "BAD", Random.Range(0, 3))].ToString();

        // 리워드 타이틀 이미지
        image_Reward.sprite = arrSprite_Reward[isGood ? 0 : 1];

        // 리워드 색상 설정
        text_RewardCount.color = isGood ? color_Get : color_Lose;

        // 아이콘 이미지 사이즈
        image_Icon.SetNativeSize();

        // 리워드 타입에 따라 분류
        switch (value.type)
        {
            // Each case both displays and credits the reward, so calling Set twice grants it
            // twice.
            case REWARDTYPE.MONEY:

                // 리워드 아이콘 변경
                image_RewardIcon.sprite = arrSprite_RewardIcon[0];

                // 리워드 텍스트 설정
                SetReward(true, value);

                // 진짜 활성화
                GameManager.instance.money += value.count;

                // Only money refreshes the money label here; the other currencies are not redrawn
                // by this method.
                UIManager.instance.SetTextMoney();

                break;

            case REWARDTYPE.FOLLOWER:

                // 리워드 아이콘 변경
                image_RewardIcon.sprite = arrSprite_RewardIcon[1];

                // 리워드 텍스트 설정
                SetReward(true, value);

                // 진짜 활성화
                GameManager.instance.follower += value.count;

                break;

            case REWARDTYPE.GOLDBAR:

                // 리워드 아이콘 변경
                image_RewardIcon.sprite = arrSprite_RewardIcon[2];

                // 리워드 텍스트 설정
                SetReward(true, value);

                // 진짜 활성화
                GameManager.instance.gold += value.count;

                break;

            // The BigInteger count is narrowed to an int, so gacha counts must fit in Int32.
            case REWARDTYPE.GOTCHA:

                // 리워드 아이콘 변경
                image_RewardIcon.sprite = arrSprite_RewardIcon[3];

                // 리워드 텍스트 설정
                SetReward(true, value);

                // 진짜 활성화
                GameManager.instance.gotcha += BigInteger.ToInt32(value.count);

                break;
        }

        // 리워드 색상 설정
        image_RewardIcon.color = isGood ? color_Get : color_Lose;

        // 리워드 이미지 사이즈
        image_RewardIcon.SetNativeSize();

        // The good/bad sound follows the same isGood flag as the colours and sprites above.
        if (isGood)
        {
            SoundManager.instance.Play("sound_effect_cheering");
        }

        else
        {
            SoundManager.instance.Play("sound_effect_boo");
        }
    }

    /// <summary>
    /// 리워드 텍스트 갱신
    /// </summary>
    /// <param name="isMoney">머니 여부</param>
    /// <param name="value">리워드 수치</param>
    private void SetReward(bool isMoney, EventData.RewardValue value)
    {
        // 돈이면
        if (isMoney)
        {
            // Only a positive count gets a "+" sign; zero and negative values are shown without
            // one.
            text_RewardCount.text = string.Format("{0}{1}", 
                value.count > 0 ? "+" : string.Empty,
                GameManager.instance.GetMoneyStr(value.count));
        }
    }
}

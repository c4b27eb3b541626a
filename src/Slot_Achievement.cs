/*
 * Shows an achievement's reward icon and count. Start makes the reward button non-interactable,
 * and SetAchievement changes only the icon and the count text.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using CodeStage.AntiCheat.ObscuredTypes;

public class Slot_Achievement : MonoBehaviour
{
    public TextMeshProUGUI Text_Title;
    public TextMeshProUGUI Text_SubTitle;
    public Image Image_RewardIcon;
    public TextMeshProUGUI Text_RewardCount;
    public Button Button_Reward;

    public Sprite[] arrSprite_RewardIcon;

    private void Start()
    {
        Button_Reward.interactable = false;
    }

    public void SetAchievement(REWARDTYPE type, int rewardCount)
    {
        // The REWARDTYPE value is used as the index into the icon array.
        Image_RewardIcon.sprite = arrSprite_RewardIcon[(int)type];
        // Native size keeps each reward icon at its own dimensions.
        Image_RewardIcon.SetNativeSize();
        Text_RewardCount.text = rewardCount.ToString();
    }
}

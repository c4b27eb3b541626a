/*
 * Shows an event text with two or three choices. Picking a choice draws a weighted random reward
 * from EventManager and shows it through UIManager. If the choice is marked for an ad, the reward
 * waits until after a rewarded video.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class EventPopup : MonoBehaviour
{
    public TextMeshProUGUI text;
    public GameObject[] arrObjChoice;
    public TextMeshProUGUI[] arrChoiceText;
    
    private int choiceCount;
    private bool[] isAD;
    private EventData.RewardValue callbackData;

    void Awake()
    {
        // Allocated in Awake, which runs when the popup is first shown, before SetEventPopup.
        isAD = new bool[2];
    }

    public void SetEventPopup(string dis, string[] choiceText)
    {
        text.text = dis;

        choiceCount = choiceText.Length;
        for (int i = 0; i < choiceCount; i++)
        {
            if (choiceCount == 2)
            {
                // With two choices, each text has the form label|flag, and flag 1 marks the choice
                // as ad-backed, so each text must contain |.
                string[] str = choiceText[i].Split(new char[] {'|'});
                arrChoiceText[i].text = str[0];
                isAD[i] = str[1].CompareTo("1") == 0;
            } else
            {
                // With three choices, texts are shown as given. isAD keeps its earlier values, and
                // Click_ChoiceButton reads it only when there are two choices.
                arrChoiceText[i].text = choiceText[i];
            }
        }

        // The third choice object shows only for three choices.
        arrObjChoice[2].SetActive(choiceText.Length == 3);
    }

    public void Click_ChoiceButton(int num)
    {
        EventManager em = EventManager.instance;

        List<EventData.RewardValue> list = em.GetReward(num);
        // Rewards are tried in order, and the first whose running total of percent exceeds the
        // draw wins. With weights 0.3 and 0.7, a draw of 0.5 picks the second. If the weights sum
        // below the draw, nothing is shown.
        float percent = Random.value;
        float cumulative = 0;
        for (int i = 0; i < list.Count; i++)
        {
            cumulative += list[i].percent;
            if (percent < cumulative)
            {
                // An ad-backed choice pays after the video, a plain one at once.
                if (choiceCount == 2 && isAD[num])
                {
                    // Kept so Callback_RewardAD can show this same reward once the video finishes.
                    callbackData = list[i];
                    ADManager.Instance.ShowRewardedVideo(Callback_RewardAD);
                }
                else
                {
                    UIManager.instance.ShowEventReward(list[i], 0, null);
                }
                return;
            }
        }
    }

    public void Callback_RewardAD()
    {
        UIManager.instance.ShowEventReward(callbackData, 0, null);
    }
}

/*
 * Loads choice events from a JSON resource and opens one at random intervals. Start parses the
 * Event text asset into EventData entries, then a coroutine waits a random time and asks the UI
 * event popup to show a random entry's text and choices. The chosen index stays in
 * currentEventNum, which GetReward reads when a choice is picked, so rewards come from the event
 * last opened.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using NS_BigInteger;

public class EventData
{
    public struct RewardValue
    {
        public int slotNum;
        public REWARDTYPE type;
        public BigInteger count;
        public float percent;
        public string title;
        public string comment;
    }

    public int choiceCount;
    public string text;
    public string[] arrChoiceText;
    /// <summary>
    /// Indexed by choice; the array has three slots, and slots past choiceCount stay null.
    /// </summary>
    public List<RewardValue>[] listChoiceReward;
}

public class EventManager : MonoBehaviour
{
    public static EventManager instance;

    public int currentEventNum;

    public float minEventTime;
    public float maxEventTime;

    public List<EventData> listEventData;

    private void Awake()
    {
        if (instance == null) instance = this;
    }

    private void Start()
    {
        ReadEventJson();

        StartCoroutine(RandomEventCoroutine());
    }

    private void ReadEventJson()
    {
        listEventData = new List<EventData>();

        TextAsset textAsset = Resources.Load("Event") as TextAsset;
        string json = textAsset.ToString();

        LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(json);

        for (int i = 0; i < jsonData.Count; i++)
        {
            EventData eventData = new EventData();
            eventData.choiceCount = int.Parse(jsonData[i]["ChoiceCount"].ToString());
            eventData.text = jsonData[i]["Text"].ToString();

            eventData.arrChoiceText = new string[eventData.choiceCount];
            for (int j = 0; j < eventData.choiceCount; j++)
            {
                eventData.arrChoiceText[j] = jsonData[i][string.Format("Choice{0}", j + 1)].ToString();
            }
            // Added before its rewards are filled in; as a reference type, the entry in the list
            // still receives them.
            listEventData.Add(eventData);

            eventData.listChoiceReward = new List<EventData.RewardValue>[3];
            for (int j = 0; j < eventData.choiceCount; j++)
            {
                eventData.listChoiceReward[j] = new List<EventData.RewardValue>();

                // Each ChoiceNReward value is a flat array read in groups of four: type name,
                // count, percent, comment. For example ["Money","100","0.5","x"] gives one Money
                // reward with count 100 and percent 0.5.
                for (int k = 0, num = jsonData[i][string.Format("Choice{0}Reward", j + 1)].Count; k < num; k += 4)
                {
                    EventData.RewardValue value = new EventData.RewardValue();

                    switch (jsonData[i][string.Format("Choice{0}Reward", j + 1)][k].ToString())
                    {
                        case "Money":
                            value.type = REWARDTYPE.MONEY;
                            break;
                        case "Goldbar":
                            value.type = REWARDTYPE.GOLDBAR;
                            break;
                        case "Follower":
                            value.type = REWARDTYPE.FOLLOWER;
                            break;
                        case "Gotcha":
                            value.type = REWARDTYPE.GOTCHA;
                            break;
                        // An unrecognised name leaves type at the enum's default value.
                        default:
                            break;
                    }
                    // The count is parsed as int, so the JSON value must fit in 32 bits.
                    value.count = int.Parse(jsonData[i][string.Format("Choice{0}Reward", j + 1)][k + 1].ToString());
                    value.percent = float.Parse(jsonData[i][string.Format("Choice{0}Reward", j + 1)][k + 2].ToString());
                    value.comment = jsonData[i][string.Format("Choice{0}Reward", j + 1)][k + 3].ToString();

                    eventData.listChoiceReward[j].Add(value);
                }
            }
        }
    }

    public void GetRandomEvent()
    {
        // While a popup is open the call does nothing, and currentEventNum keeps pointing at the
        // shown event.
        if (UIManager.instance.eventPopup.gameObject.activeSelf) return;

        // The int overload excludes the upper bound, so the index runs from 0 to Count − 1.
        currentEventNum = Random.Range(0, listEventData.Count);
        UIManager.instance.eventPopup.gameObject.SetActive(true);
        UIManager.instance.eventPopup.SetEventPopup(listEventData[currentEventNum].text, listEventData[currentEventNum].arrChoiceText);
    }

    public List<EventData.RewardValue> GetReward(int selectNum)
    {
        return listEventData[currentEventNum].listChoiceReward[selectNum];
    }

    IEnumerator RandomEventCoroutine()
    {
        while (true)
        {
            // The float overload waits between minEventTime and maxEventTime seconds, both ends
            // included.
            yield return new WaitForSeconds(Random.Range(minEventTime, maxEventTime));
            GetRandomEvent();
        }
    }
}

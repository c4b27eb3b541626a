/*
 * Runs one roulette-menu slot. Each press spends a saved attempt and, after a 1.18 s animation,
 * the slot's money or gold price, then rolls a reward chosen by slot number. Attempts left are
 * stored per slot under "Roulette{n}Count" and fall back to totalMaxCount when no value is saved.
 * ResetCount refills them. Slots 2 and 9 start a 60-second timed effect whose start and end times
 * are saved, so SetSlot can resume the countdown for slot 2. SetSlot subscribes SetButton once to
 * the money or gold change event, so affordability tracks balance changes without a rebuild.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using TMPro;
using CodeStage.AntiCheat.ObscuredTypes;
using NS_BigInteger;

public class Slot_Roulette : Slot
{
    /// <summary>
    /// maxCount is the base number of attempts before the stage and crew bonuses in totalMaxCount.
    /// </summary>
    [Header("Slot Data")]
    public int maxCount;
    /// <summary>
    /// Selects both the currency that is checked and deducted and the change event that SetButton
    /// is subscribed to.
    /// </summary>
    public REWARDTYPE needPriceType;
    /// <summary>
    /// Parsed into needPrice in Awake, so it has to be a plain integer string such as "1000".
    /// </summary>
    public string strNeedPrice;
    public BigInteger needPrice;
    public Image image_Cooldown;

    /// <summary>
    /// Assigned only in SetSlot. Until then it is 0, so SetButton, ResetCount and the prefs keys
    /// would address slot 0.
    /// </summary>
    private int slotNum;

    private DateTime pressedTime;
    private DateTime completeTime;

    /// <summary>
    /// SetSlot runs on every menu refresh, and this flag keeps SetButton from being added to the
    /// event more than once.
    /// </summary>
    private bool isEventAdded = false;

    /// <summary>
    /// maxCount 3 with a stage factor of 2 and a crew bonus of 1 gives 3 × 2 + 1 = 7 attempts.
    /// </summary>
    private int totalMaxCount
    {
        get
        {
            return (maxCount * GameManager.instance.stageValue_RouletteCountFactor + GameManager.instance.crewSkill_RouletteBonus);
        }
    }

    private void Start()
    {
    }

    protected override void Awake()
    {
        base.Awake();
        // Every slot's price is set before any SetSlot, because resuming slot 2's effect refreshes
        // slots 2 and 9.
        needPrice = new BigInteger(strNeedPrice);
        needMoney = needPrice;
    }

    public override void SetSlot(int slotNum)
    {
        this.slotNum = slotNum;

        text_Title.text = UIManager.instance.jsonDataLanguage[0][string.Format("MENU1_SLOT{0}_TITLE", slotNum)].ToString();
        text_SubTitle.text = UIManager.instance.jsonDataLanguage[0][string.Format("MENU1_SLOT{0}_SUBTITLE", slotNum)].ToString();

        switch (slotNum)
        {
            case 2:
                // isPress false means resume: the countdown restarts only if a saved window is
                // still running.
                SetEffect(1, false);
                break;

            case 6:
            case 7:

                // Slots 6 and 7 open only when both unlock flags are set, and Slot_StageObject
                // sets them from its slots 2 and 4.
                if (ObscuredPrefs.GetBool("Skill2Unlocked", false) && ObscuredPrefs.GetBool("Skill3Unlocked", false))
                {
                    text_Level.transform.parent.gameObject.SetActive(true);
                    button_Upgrade.gameObject.SetActive(true);
                    objLocked.SetActive(false);
                }
                else
                {
                    text_Level.transform.parent.gameObject.SetActive(false);
                    button_Upgrade.gameObject.SetActive(false);
                    objLocked.SetActive(true);
                    objLocked.GetComponentInChildren<TextMeshProUGUI>().text = UIManager.instance.jsonDataLanguage[0]["MENU1_SLOT6_LOCKED"].ToString();
                }
                
                break;

            case 8:
            case 9:
            case 10:

                // Slots 8–10 open after 3 concerts, and slot 11 after 5.
                if (ObscuredPrefs.GetInt("ConcertCount", 0) >= 3)
                {
                    text_Level.transform.parent.gameObject.SetActive(true);
                    button_Upgrade.gameObject.SetActive(true);
                    objLocked.SetActive(false);
                }
                else
                {
                    text_Level.transform.parent.gameObject.SetActive(false);
                    button_Upgrade.gameObject.SetActive(false);
                    objLocked.SetActive(true);
                    objLocked.GetComponentInChildren<TextMeshProUGUI>().text = UIManager.instance.jsonDataLanguage[0]["MENU1_SLOT8_LOCKED"].ToString();
                }
                
                break;

            case 11:

                if (ObscuredPrefs.GetInt("ConcertCount", 0) >= 5)
                {
                    text_Level.transform.parent.gameObject.SetActive(true);
                    button_Upgrade.gameObject.SetActive(true);
                    objLocked.SetActive(false);
                }
                else
                {
                    text_Level.transform.parent.gameObject.SetActive(false);
                    button_Upgrade.gameObject.SetActive(false);
                    objLocked.SetActive(true);
                    objLocked.GetComponentInChildren<TextMeshProUGUI>().text = UIManager.instance.jsonDataLanguage[0]["MENU1_SLOT11_LOCKED"].ToString();
                }
                
                break;
        }

        text_UpgradeButton.text = GameManager.instance.GetMoneyStr(needMoney);

        SetButton();

        if (isEventAdded == false)
        {
            isEventAdded = true;

            if (needPriceType == REWARDTYPE.MONEY)
            {
                GameManager.instance.eventAddMoney += SetButton;
            }
            else
            {
                GameManager.instance.eventAddGold += SetButton;
            }
        }
    }

    public void SetButton()
    {
        // A missing key counts as a full set, so a fresh slot with a total of 7 shows 7/7.
        int count = ObscuredPrefs.GetInt(string.Format("Roulette{0}Count", slotNum), totalMaxCount);

        text_Level.text = string.Format("{0}/{1}", count, totalMaxCount);

        if (needPriceType == REWARDTYPE.MONEY)
        {
            button_Upgrade.interactable = (GameManager.instance.money >= needMoney && count > 0);
        }
        else
        {
            button_Upgrade.interactable = (GameManager.instance.gold >= needMoney && count > 0);
        }

        // For slots 2 and 9 this replaces the check above. It blocks the button while a
        // gold-on-swipe effect is active and compares against money whatever needPriceType is.
        if (slotNum == 2 || slotNum == 9)
        {
            button_Upgrade.interactable = (GameManager.instance.rouletteValue_GetGoldOnSwipe == 0 && GameManager.instance.money >= needMoney && count > 0);
        }
    }

    /// <summary>
    /// Slot_StageObject calls this on every roulette slot after raising the attempt factor, so the
    /// counts match the new total.
    /// </summary>
    public void ResetCount()
    {
        ObscuredPrefs.SetInt(string.Format("Roulette{0}Count", slotNum), totalMaxCount);
    }

    public override void Click_UpgradeButton()
    {
        // The click only starts the coroutine and plays feedback. Attempts and price are handled
        // inside the coroutine.
        StartCoroutine(Click_UpgradeButtonCoroutine());
        PoolManager.instance.ActivateObject("ButtonEffect", button_Upgrade.transform.position + new Vector3(0f, 0.3f, -0.1f));
        SoundManager.instance.Play("sound_effect_click_1");
    }

    IEnumerator Click_UpgradeButtonCoroutine()
    {
        int count = ObscuredPrefs.GetInt(string.Format("Roulette{0}Count", slotNum), totalMaxCount);

        // The attempt is spent immediately, while the price is deducted only after the delay
        // below.
        ObscuredPrefs.SetInt(string.Format("Roulette{0}Count", slotNum), count - 1);

        UIManager.instance.Show(1);

        // Slot 11 has no roulette animation but still waits the same delay.
        if (slotNum < 11)
        {
            UIManager.instance.rouletteEffect.PlayRouletteEffect(slotNum);
        }
        yield return new WaitForSeconds(1.18f);

        if (needPriceType == REWARDTYPE.MONEY)
        {
            GameManager.instance.money -= needPrice;
        }
        else
        {
            GameManager.instance.gold -= needPrice;
        }
            
        // A single roll in [0, 1] drives whichever Lerp range the slot uses.
        float randomValue = UnityEngine.Random.value;

        float percent = 0f;

        EventData.RewardValue value = new EventData.RewardValue();
        value.slotNum = this.slotNum;

        switch (slotNum)
        {
            //팔로워 (-15 ~ +15 퍼)
            case 0:

                // A roll of 1.0 gives 0.15, so follower × 150 / 1000, a 15% gain. Rolls below 0.5
                // give a negative result, a loss.
                percent = Mathf.Lerp(-0.15f, 0.15f, randomValue);

                // Multiplying before the BigInteger division keeps the per-mille precision, and
                // the division truncates the remainder.
                BigInteger result = GameManager.instance.follower * (int)(percent * 1000) / 1000;

                value.type = REWARDTYPE.FOLLOWER;
                value.count = result;
                value.title = text_Title.text;

                UIManager.instance.ShowEventReward(value, needPrice, image_Icon.sprite);
                break;

            //공연 시작 돈 100 ~ 1천만
            case 1:

                // The float is truncated to int and then stored as a BigInteger, so the top value
                // 10,000,000 appears only on a roll of exactly 1.
                result = (int)Mathf.Lerp(100, 10000000, randomValue);
                value.type = REWARDTYPE.MONEY;
                value.count = result;
                value.title = text_Title.text;

                UIManager.instance.ShowEventReward(value, needPrice, image_Icon.sprite);
                break;

            //제스쳐시 돈 획득
            case 2:

                // Starts the 60-second effect and passes 1 as getGold to the cooldown, while slot
                // 9 passes 100. No reward popup is shown for this slot.
                SetEffect(1);

                break;

            //돈 (-10 ~ +10퍼)
            case 3:
                
                percent = Mathf.Lerp(-0.1f, 0.1f, randomValue);          

                // Same per-mille scheme as slot 0 but ±10% of current money. For example, a roll
                // of 0 gives money × -100 / 1000.
                result = GameManager.instance.money * (int)(percent * 1000) / 1000;

                value.type = REWARDTYPE.MONEY;
                value.count = result;
                value.title = text_Title.text;

                UIManager.instance.ShowEventReward(value, needPrice, image_Icon.sprite);
                break;

            case 4:
                value.type = REWARDTYPE.GOTCHA;
                // The upper bound of the int overload is exclusive, so the count is 0 or 1.
                value.count = UnityEngine.Random.Range(0, 2);
                value.title = text_Title.text;

                UIManager.instance.ShowEventReward(value, needPrice, image_Icon.sprite);
                break;

            //금괴 0 ~ +30
            case 5:

                result = (int)Mathf.Lerp(0, 30, randomValue);
                value.type = REWARDTYPE.GOLDBAR;
                value.count = result;
                value.title = text_Title.text;

                UIManager.instance.ShowEventReward(value, needPrice, image_Icon.sprite);
                break; 

            //스킬 리셋
            case 6:

                // Resets the first four skill buttons, so arrButtonSkill needs at least four
                // entries.
                for (int i = 0; i < 4; i++)
                {
                    UIManager.instance.arrButtonSkill[i].Reset();
                }

                break;

            //5분간 가속
            case 7:

                UIManager.instance.StartAutoBooster(5);

                break;

            //돈 1백만 ~ 10억
            case 8:

                // The upper end, 1,000,000,000, still fits in an int.
                int result_Int = (int)Mathf.Lerp(1000000, 1000000000, randomValue);

                value.type = REWARDTYPE.MONEY;
                value.count = result_Int;
                value.title = text_Title.text;

                UIManager.instance.ShowEventReward(value, needPrice, image_Icon.sprite);
                break;

            case 9:

               SetEffect(100);

                break;

            //금괴 200 ~ 2000
            case 10:

                result_Int = (int)Mathf.Lerp(200, 2000, randomValue);

                value.type = REWARDTYPE.GOLDBAR;
                value.count = result_Int;
                value.title = text_Title.text;

                UIManager.instance.ShowEventReward(value, needPrice, image_Icon.sprite);
                break;

            //다음 공연에서 리워드 2배
            case 11:
                // Only a saved flag is set here. Slots 2, 6, 7, 9 and 11 show no reward popup.
                ObscuredPrefs.SetBool("Goldx2", true);
                break;
        }

    }

    /// <summary>
    /// A press starts a new 60 s window and saves both times as strings, and a resume parses them
    /// back. If nothing is saved, CompleteTime falls back to DateTime.MinValue, which is in the
    /// past, so the resume returns early.
    /// </summary>
    public void SetEffect(int getGold, bool isPress = true)
    {
        if (isPress == true)
        {
            pressedTime = DateTime.Now;
            completeTime = DateTime.Now.AddSeconds(60d);

            ObscuredPrefs.SetString("Roulette" + slotNum + "PressedTime", pressedTime.ToString());
            ObscuredPrefs.SetString("Roulette" + slotNum + "CompleteTime", completeTime.ToString());
        }
        else
        {
            pressedTime = DateTime.Parse(ObscuredPrefs.GetString("Roulette" + slotNum + "PressedTime", DateTime.MaxValue.ToString()));
            completeTime = DateTime.Parse(ObscuredPrefs.GetString("Roulette" + slotNum + "CompleteTime", DateTime.MinValue.ToString()));

            // A negative remaining time means the window has ended, so nothing is restarted.
            if(completeTime.Subtract(DateTime.Now).TotalSeconds < 0)
            {
                return;
            }
        }

        PoolManager.instance.ActivateObject("ButtonEffect", button_Upgrade.transform.position + new Vector3(0f, 0.3f, -0.1f));
        SetCooltime(getGold);
    }

    public void SetCooltime(int getGold)
    {
        // An active cooldown image means a countdown is already running, so a resume or a repeat
        // press does not start a second coroutine.
        if (image_Cooldown.gameObject.activeInHierarchy == true)
        {
            return;
        }

        image_Cooldown.fillAmount = 1;
        UIManager.instance.StartRouletteCooldownCoroutine(completeTime, image_Cooldown, getGold);
    }
}

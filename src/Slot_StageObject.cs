/*
 * Runs one stage-object purchase slot, paid in gold. The saved purchase count
 * "StageObject{n}Count" runs up to maxCount, and each purchase can be locked until followers reach
 * needFollower[count]. Every SetSlot writes a value derived from the count into one GameManager
 * stageValue field or a skill unlock flag, so the bonuses are applied when the menu is built, not
 * when the purchase is made. A click pays, increments the count and rebuilds menu 3 so the new
 * value takes effect. Slot 17 also refills every roulette slot's attempts.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;
using NS_BigInteger;
using CodeStage.AntiCheat.ObscuredTypes;

public class Slot_StageObject : Slot
{
    /// <summary>
    /// valueFactor is the per-purchase step. For example, 5 with 3 purchases gives 15, or 0.15 for
    /// the rate slots that multiply by 0.01.
    /// </summary>
    [Header("Slot Data")]
    public int valueFactor = 1;
    public int maxCount;
    public string strNeedPrice = "1";
    public BigInteger needPrice;
    /// <summary>
    /// Follower thresholds indexed by the current purchase count. Counts at or beyond its length
    /// are never locked.
    /// </summary>
    public int[] needFollower;

    private int slotNum;

    public override void SetSlot(int slotNum)
    {
        this.slotNum = slotNum;

        text_Title.text = UIManager.instance.jsonDataLanguage[0][string.Format("MENU3_SLOT{0}_TITLE", slotNum)].ToString();

        string subTitle = UIManager.instance.jsonDataLanguage[0][string.Format("MENU3_SLOT{0}_SUBTITLE", slotNum)].ToString();

        int count = ObscuredPrefs.GetInt(string.Format("StageObject{0}Count", slotNum), 0);

        if(subTitle.Contains("{0}") == true)
        {
            // These four slots show a money-formatted amount. A count of 0 is shown as one
            // purchase's worth, so the preview is never zero.
            if(slotNum == 5 || slotNum == 13 || slotNum == 9 || slotNum == 14)
            {
                text_SubTitle.text = string.Format(subTitle, GameManager.instance.GetMoneyStr(new BigInteger(valueFactor * Mathf.Clamp(count == 0 ? 1 : count, 1, maxCount))));

            }
            else
            {
                // The clamp's lower bound of 1 also turns a count of 0 into valueFactor × 1 here.
                text_SubTitle.text = string.Format(subTitle, valueFactor * Mathf.Clamp(count == 0 ? 0 : count, 1, maxCount));

            }
        }
        else
        {
            text_SubTitle.text = subTitle;
        }

        

        text_Level.text = string.Format("{0}/{1}", count, maxCount); 

        needPrice = new BigInteger(strNeedPrice);
        text_UpgradeButton.text = GameManager.instance.GetMoneyStr(needPrice);
        // The button is usable only when gold covers the price and purchases remain.
        button_Upgrade.interactable = (GameManager.instance.gold >= needPrice && count < maxCount);

        // Swaps the button's child visuals for the maxed state, so the button needs at least five
        // children.
        if (count >= maxCount)
        {
            button_Upgrade.transform.GetChild(1).gameObject.SetActive(false);
            button_Upgrade.transform.GetChild(2).gameObject.SetActive(false);
            button_Upgrade.transform.GetChild(3).gameObject.SetActive(false);
            button_Upgrade.transform.GetChild(4).gameObject.SetActive(true);
        }

        // Runs after the interactable check, so a follower lock hides the button even when gold is
        // enough.
        SetLock(count);
        

        //이펙트 변경
        switch (slotNum)
        {
            case 0:

                // The integer slots store valueFactor × count directly, for example 2 × 3 = 6.
                GameManager.instance.stageValue_EndConcertStartUpgradeLevel = valueFactor * count;

                break;

            //스킬 쿨타임 rate
            case 1:

                // Rate slots scale by 0.01, so valueFactor 2 with 5 purchases gives 0.1.
                GameManager.instance.stageValue_SkillCooltimeFactor = valueFactor * count * 0.01f;

                break;

            //원더풀 스킬 해금
            case 2:

                // Together with slot 4's flag, this gates Slot_Roulette slots 6 and 7.
                ObscuredPrefs.SetBool("Skill2Unlocked", count > 0);
                UIManager.instance.arrButtonSkill[2].SetLock();

                break;

            //팔로워 획득 rate
            case 3:

                GameManager.instance.stageValue_GageFactor = valueFactor * count * 0.01f;

                break;

            //이펙트 스케일 스킬 해금
            case 4:

                ObscuredPrefs.SetBool("Skill3Unlocked", count > 0);
                UIManager.instance.arrButtonSkill[3].SetLock();

                break;

            //제스처시 돈 획득량 rate
            case 6:

                GameManager.instance.stageValue_CtoS = valueFactor * count * 0.01f;

                break;

            case 7:

                GameManager.instance.stageValue_EndConcertGatchaTicket = valueFactor * count;

                break;

            case 8:

                GameManager.instance.stageValue_EndConcertGoldFactor1 = valueFactor * count * 0.01f;

                break;

            //공연 시작시 팔로워 획득
            case 9:

                GameManager.instance.stageValue_EndConcertStartFollower1 = valueFactor * count;

                break;


            //공연 시작시 돈 획득 돈 획득
            case 5:

                GameManager.instance.stageValue_EndConcertStartMoney1 = valueFactor * count;

                break;

            //팔로워 러쉬 재생하는 확률(싸인 스톤 보는 비율) rate
            case 10:

                GameManager.instance.stageValue_FollowerRushPercent = valueFactor * count * 0.01f;

                break;

            //자동 스와이프 시간 rate
            case 11:

                // valueFactor is ignored here. 2 purchases give a factor of 3.
                GameManager.instance.stageValue_AutoSwipeTimeFactor = (1 + count);

                break;

            //스킬 의 이펙트 지속시간 변경
            case 12:

                GameManager.instance.stageValue_SkillEffectAddTime = valueFactor * count;

                break;

            //공연 시작시 돈 2 획득
            case 13:

                GameManager.instance.stageValue_EndConcertStartMoney2 = valueFactor * count;

                break;

            //공연 시작시 팔로워 2 획득
            case 14:

                GameManager.instance.stageValue_EndConcertStartFollower2 = valueFactor * count;

                break;

            //공연 시작시 금괴 1 획득 rate
            case 15:

                GameManager.instance.stageValue_EndConcertGoldFactor2 = valueFactor * count * 0.01f;

                break;

            //크루 경험치 2배 확률 rate
            case 16:

                GameManager.instance.stageValue_CrewEXPx2Percent = valueFactor * count * 0.01f;

                break;

            //룰렛 도전 횟수 증가
            case 17:

                // Multiplies Slot_Roulette.maxCount in totalMaxCount, so 1 purchase doubles the
                // attempts.
                GameManager.instance.stageValue_RouletteCountFactor = (1 + count);

                break;
        }
    }

    public void SetLock(int currentCount)
    {
       
        // With needFollower {0, 1000}, count 1 and 500 followers, the slot locks and shows 1000 as
        // the requirement.
        if (currentCount < needFollower.Length && GameManager.instance.follower < new BigInteger(needFollower[currentCount]))
        {
                objLocked.SetActive(true);
            objLocked.GetComponentInChildren<TextMeshProUGUI>().text = string.Format(UIManager.instance.jsonDataLanguage[0]["MENU3_LOCKED"].ToString(), GameManager.instance.GetMoneyStr(new BigInteger(needFollower[currentCount])));
        
            button_Upgrade.gameObject.SetActive(false);
            text_Level.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            objLocked.SetActive(false);
            
            button_Upgrade.gameObject.SetActive(true);
            text_Level.transform.parent.gameObject.SetActive(true);
        }
        
    }

    public override void Click_UpgradeButton()
    {
        GameManager.instance.gold -= needPrice;

        int count = ObscuredPrefs.GetInt(string.Format("StageObject{0}Count", slotNum), 0);
        // The count is re-read from prefs and saved as one more.
        ObscuredPrefs.SetInt(string.Format("StageObject{0}Count", slotNum), count + 1);

        UIManager.instance.Show(3);

        // Raising the roulette limit refills every roulette slot to the new total, which Show(3)
        // has just applied.
        if (slotNum == 17)
        {
            for(int i = 0; i < UIManager.instance.arrSlot[1].Length; i++)
            {
                // Each entry of arrSlot[1] must carry a Slot_Roulette component for this to work.
                UIManager.instance.arrSlot[1][i].GetComponent<Slot_Roulette>().ResetCount();
            }
        }

        UIManager.instance.Click_MenuButton(3);
        GameManager.instance.SetStageObject(true);
        PoolManager.instance.ActivateObject("ButtonEffect", button_Upgrade.transform.position + new Vector3(0f, 0.3f, -0.1f));
        SoundManager.instance.Play("sound_effect_click_1");
        SoundManager.instance.Play("sound_effect_crew_");
    }
}

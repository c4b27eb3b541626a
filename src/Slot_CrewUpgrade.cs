/*
 * CrewData holds a crew's configured values. Slot_CrewUpgrade reads that crew's level and card
 * count from ObscuredPrefs under "Crew{n}UpgradeLevel" and "Crew{n}CardCount", and level 0 means
 * locked. Upgrading needs a level below maxLevel and at least as many cards as the current level;
 * it spends that many cards and adds one level. GetCrew in this document writes the same keys and
 * calls GetSubtitleText, so both must agree on key names and formulas.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using CodeStage.AntiCheat.ObscuredTypes;
using NS_BigInteger;

[System.Serializable]
public class CrewData
{
    public int num;
    public int maxLevel;                        // 최대 레벨
    public string title;                        // 타이틀
    public string subTitle;                     // 서브 타이틀
    public int basePrice;                       // 기본 가격
    public float baseValue;                     // 기본 초기값
    public float priceRiseAmount;               // 가격 증가폭
    public float riseValue;                     // 강화치
}

public class Slot_CrewUpgrade : Slot
{
    public int num;
    public Image image_LockedIcon;
    public Sprite sprite_Icon_Locked;
    public GameObject objLevel;
    public CrewData crewData;
    public BigInteger finalAddValue;
    public Image image_StackFill;
    public TextMeshProUGUI text_Stack;
    public int cardCount;
    public TextMeshProUGUI text_LockTitle;
    public TextMeshProUGUI text_LockSubtitle;

    /// <summary>
    /// Format for the level key; the card-count key is written out inline in SetSlot and
    /// Click_UpgradeButton.
    /// </summary>
    private readonly string strUpgradeName = "Crew{0}UpgradeLevel";

    protected override void Awake()
    {
        base.Awake();

        if (crewData == null)
        {
            crewData = new CrewData();
        }
    }

    public override void SetSlot(int slotNum)
    {
        num = slotNum;
        // A missing key reads as 0, so a crew never obtained shows as locked.
        level = ObscuredPrefs.GetInt(string.Format(strUpgradeName, slotNum), 0);
        isUnlocked = level > 0;

        // finalValue = baseValue + riseValue * (level - 1), e.g. 10 + 2 * 2 = 14 at level 3.
        // needMoney = round(basePrice + priceRiseAmount * level), e.g. 100 + 50.5 * 2 = 201 at
        // level 2. At level 0 the subtitle call passes -1, which GetSubtitleText treats as the
        // current level, giving baseValue.
        crewData.num = slotNum;

        // 타이틀
        text_Title.text = crewData.title;               

        
        // 최종값 계산
        finalValue = crewData.baseValue + (crewData.riseValue * (level - 1));

        // 서브 타이틀
        text_SubTitle.text = GetSubtitleText(level - 1);

        // 필요 비용 계산        
        needMoney = Mathf.RoundToInt(crewData.basePrice + (crewData.priceRiseAmount * level));

        // 카드 개수 갱신
        cardCount = ObscuredPrefs.GetInt(string.Format("Crew{0}CardCount", slotNum), 0);
        // Cards are shown against the level because an upgrade costs as many cards as the current
        // level: 2/3 means one more card allows it.
        text_Stack.text = string.Format("{0}/{1}", cardCount, level);

        // Skipped at level 0, where the ratio would divide by zero; the bar then keeps whatever
        // fill it had.
        if (level > 0)
        {
            image_StackFill.fillAmount = (float)cardCount / level;
        }

        // 버튼 비활성화 여부
        button_Upgrade.interactable = level < crewData.maxLevel && cardCount >= level;

        // 현재 강화 레벨
        if (text_Level != null)
        {
            text_Level.text = string.Format("Lv.{0}", level);
        }        

        // 아이콘 갱신
        image_Icon.sprite = icon;
        image_Icon.SetNativeSize();


        // 해금 여부
        if (!isUnlocked)
        {
            objLocked.SetActive(true);
            image_LockedIcon.sprite = sprite_Icon_Locked;

            // At level 0, the locked view previews level 1: GetSubtitleText(0) gives baseValue +
            // riseValue * 0.
            text_LockSubtitle.text = GetSubtitleText(level);
        }

        else
        {
            objLocked.SetActive(false);
            image_Icon.sprite = icon;
        }
    }

    public void SetSkill()
    {
        if (level > 0)
        {
            switch (GameManager.instance.arrCrewMember[num].skill)
            {
                case CREW_SKILL.A_GRADE_BONUS:
                    break;

                case CREW_SKILL.B_GRADE_BONUS:
                    break;

                case CREW_SKILL.CRITICAL_FOLLOWER:
                    break;

                case CREW_SKILL.CRITICAL_GOLD:
                    break;

                case CREW_SKILL.CRITICAL_GOTCHA:
                    break;

                case CREW_SKILL.CRITICAL_GRADE_UPGRADE:
                    break;

                case CREW_SKILL.CRITICAL_MONEY:
                    break;

                case CREW_SKILL.GAGE_POWER:
                    break;

                case CREW_SKILL.MONEY_BONUS:
                    break;

                case CREW_SKILL.ROULETTE_BONUS:
                    break;

                case CREW_SKILL.RUSH_BONUS:
                    break;

                case CREW_SKILL.SKILL_1_2_POWER:
                    break;

                case CREW_SKILL.SKILL_COOLTIME:
                    break;

                case CREW_SKILL.SKILL_EFFECT_TIME:
                    break;

                case CREW_SKILL.SKILL_EFFECT_TIME_MULTIPLE:
                    break;

                case CREW_SKILL.START_FOLLOWER:
                    break;

                case CREW_SKILL.START_MONEY:
                    break;
            }
        }
    }

    /// <summary>
    /// Writes the new card count and level straight to prefs without changing this slot's fields;
    /// refreshed values appear once UIManager.instance.Show(2) runs. For example, 5 cards at level
    /// 3 become 2 cards at level 4.
    /// </summary>
    public override void Click_UpgradeButton()
    {
        // 카드 개수 차감
        ObscuredPrefs.SetInt(string.Format("Crew{0}CardCount", num), cardCount - level);

        // 강화한다
        ObscuredPrefs.SetInt(string.Format(strUpgradeName, num), level + 1);

        // 슬롯 강화 갱신
        UIManager.instance.Show(2);

        SoundManager.instance.Play("sound_effect_click_1");
    }

    /// <summary>
    /// 서브 텍스트 표시하기
    /// </summary>
    /// <param name="lvl">지정 레벨</param>
    /// <returns></returns>
    public string GetSubtitleText(int lvl = -1)
    {
        // For lvl below 0, level 0 gives baseValue and higher levels give baseValue + riseValue *
        // (level - 1); any lvl from 0 up gives baseValue + riseValue * lvl, so passing level - 1
        // matches the current level.
        string text = string.Empty;
        float value = 0;

        // 파라미터가 없으면 현재 레벨
        if (lvl < 0)
        {
            // 기본값
            if (level == 0)
            {
                value = crewData.baseValue;
            }

            // 기본값 + 강화수치 * (강화레벨 - 1)
            else
            {
                value = crewData.baseValue + (crewData.riseValue * (level - 1));
            }
        }

        else
        {
            value = crewData.baseValue + (crewData.riseValue * lvl);
        }

        // 최종 초 계산
        int finalCooltime = (int)GameManager.instance.arrCrewMember[num].cooltime;

        // 서브 타이틀
        text = string.Format(UIManager.instance.jsonDataLanguage[0]["MENU2_SLOT0_SUBTITLE"].ToString(), finalCooltime, value) + "\n";

        // The first line uses the cooltime cut to whole seconds. A nonzero percent picks a skill
        // format that takes the percent and then the factor; otherwise the format takes only the
        // factor. The factor is rounded to an int and shown through GetMoneyStr.
        if (GameManager.instance.arrCrewMember[num].percent != 0)
        {
            text += string.Format(UIManager.instance.jsonDataLanguage[0][GameManager.instance.arrCrewMember[num].skill.ToString()].ToString(),
                GameManager.instance.arrCrewMember[num].percent,
                GameManager.instance.GetMoneyStr(
                    new BigInteger(Mathf.RoundToInt(GameManager.instance.arrCrewMember[num].factor))));
        }

        else
        {
            text += string.Format(UIManager.instance.jsonDataLanguage[0][GameManager.instance.arrCrewMember[num].skill.ToString()].ToString(),
                    GameManager.instance.GetMoneyStr(
                    new BigInteger(Mathf.RoundToInt(GameManager.instance.arrCrewMember[num].factor))));
        }

        return text;
    }
}

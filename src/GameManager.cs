/*
 * Keeps the player's money, followers, gold and gacha count in ObscuredPrefs, and derives every
 * crew bonus from the CrewMember children of objCrew, counting a member only while its saved
 * Crew{i}UpgradeLevel is above 0. A swipe enters through AddFollower, which combines those bonuses
 * with slot values and random rolls and writes the results through the currency setters. Each
 * setter saves the new value, updates UIManager and raises its event, and the follower event
 * drives SetStageWithFollower to pick the audience level and camera size. SetBattle and SetNormal
 * switch the scene between battle and normal play, with SpawnEnemy sizing each opponent from the
 * Battle JSON resource. Awake must run before Start and before any crew getter, because it fills
 * instance and arrCrewMember, and the setters need UIManager.instance in place.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;
using NS_BigInteger;
using Percent;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake by the first GameManager to wake; a later one leaves it unchanged, so it
    /// stays null until that first Awake has run.
    /// </summary>
    public static GameManager instance;

    /// <summary>
    /// BATTLE is set by SetBattle only once a battle actually starts, and NORMAL by SetNormal.
    /// </summary>
    public GAME_TYPE gameType;
    public PlayerController playerController;
    public BackgroundController backgroundController;
    public int spawnCount;

    public House[] arrHouse;
    public CrewMember[] arrCrewMember;
    public int houseLevel = 0;

    public delegate void MoneyAdded();

    /// <summary>
    /// Each event starts with an empty delegate, so the setters can raise it without a null check
    /// even when nothing has subscribed. Start adds SetStageWithFollower to eventAddFollower.
    /// </summary>
    public event MoneyAdded eventAddMoney = delegate { };
    public event MoneyAdded eventAddFollower = delegate { };
    public event MoneyAdded eventAddGold = delegate { };

    [HideInInspector]
    public float stageValue_GageFactor = 1;
    [HideInInspector]
    public int stageValue_AutoSwipeTimeFactor = 1;
    [HideInInspector]
    public int stageValue_RouletteCountFactor = 1;
    [HideInInspector]
    public int stageValue_EndConcertStartUpgradeLevel = 0;
    [HideInInspector]
    public float stageValue_SkillCooltimeFactor;
    [HideInInspector]
    public float stageValue_CtoS;
    [HideInInspector]
    public int stageValue_EndConcertGatchaTicket = 0;
    [HideInInspector]
    public float stageValue_EndConcertGoldFactor1;
    [HideInInspector]
    public int stageValue_EndConcertStartFollower1;
    [HideInInspector]
    public int stageValue_EndConcertStartFollower2;
    [HideInInspector]
    public int stageValue_EndConcertStartMoney1 = 0;
    [HideInInspector]
    public int stageValue_EndConcertStartMoney2;
    /// <summary>
    /// AddFollower reads this as a chance from 0 to 1 against Random.value. On a hit it adds twice
    /// the swipe's base money on top of it, and at 0 the roll never hits.
    /// </summary>
    [HideInInspector]
    public float stageValue_FollowerRushPercent = 0;
    [HideInInspector]
    public float stageValue_SkillEffectAddTime = 0;
    [HideInInspector]
    public float stageValue_EndConcertGoldFactor2 = 0;
    [HideInInspector]
    public float stageValue_CrewEXPx2Percent = 0;
    [HideInInspector]
    public int rouletteValue_GetGoldOnSwipe;

    /// <summary>
    /// Each crewSkill property rescans arrCrewMember on every read, with one ObscuredPrefs lookup
    /// per member, and only members whose Crew{i}UpgradeLevel is above 0 count. Here i is the
    /// member's position in arrCrewMember, not a saved id. Most of these getters scale the sum by
    /// 0.01 to turn a percent into a fraction: two hired GAGE_POWER members with factor 10 and 5
    /// give 0.15, and none hired gives 0.
    /// </summary>
    [HideInInspector]
    public float crewSkill_GagePower // 게이지 쌓이는량 강화
    {
        get
        {
            float factor = 0f;
            for (int i = 0; i < arrCrewMember.Length; i++)
            {
                if (arrCrewMember[i].skill == CREW_SKILL.GAGE_POWER && ObscuredPrefs.GetInt(string.Format("Crew{0}UpgradeLevel", i), 0) > 0)
                {
                    factor += arrCrewMember[i].factor;
                }
            }
            return factor * 0.01f;
        }       
    }
    
    /// <summary>
    /// Unlike most crew getters, this sum is not scaled, so factors of 2 and 3 give 5 as they
    /// stand.
    /// </summary>
    [HideInInspector]
    public float crewSkill_SkillEffectTime
    {
        get
        {
            float addTime = 0.0f;
            for (int i = 0; i < arrCrewMember.Length; i++)
            {
                if (arrCrewMember[i].skill == CREW_SKILL.SKILL_EFFECT_TIME && ObscuredPrefs.GetInt(string.Format("Crew{0}UpgradeLevel", i), 0) > 0)
                {
                    addTime += arrCrewMember[i].factor;
                }
            }
            return addTime;
        }
    }

    /// <summary>
    /// Each factor is cast to int before it is added, so fractions are dropped per member: factors
    /// 2.7 and 1.5 give 3, not 4.
    /// </summary>
    [HideInInspector]
    public int crewSkill_StartMoney // 시작 머니량 강화
    {
        get
        {
            int startMoney = 0;  
            for (int i = 0; i < arrCrewMember.Length; i++)
            {
                if (arrCrewMember[i].skill == CREW_SKILL.START_MONEY && ObscuredPrefs.GetInt(string.Format("Crew{0}UpgradeLevel", i), 0) > 0)
                {
                    startMoney += (int)arrCrewMember[i].factor;
                }
            }
            return startMoney;
        }
    }

    /// <summary>
    /// Stops at the first hired CRITICAL_MONEY member, so only that member's percent counts.
    /// crewSkill_CriticalMoneyFactor, by contrast, sums the factor of every hired member with the
    /// same skill.
    /// </summary>
    [HideInInspector]
    public float crewSkill_CriticalMoneyPercent
    {
        get
        {
            float percent = 0f;
            for (int i = 0; i < arrCrewMember.Length; i++)
            {
                if (arrCrewMember[i].skill == CREW_SKILL.CRITICAL_MONEY && ObscuredPrefs.GetInt(string.Format("Crew{0}UpgradeLevel", i), 0) > 0)
                {
                    percent += arrCrewMember[i].percent;
                    break;
                }
            }
            return percent * 0.01f;
        }
    }

    /// <summary>
    /// AddFollower applies this as a share of the whole current money. The factor sum is scaled to
    /// a fraction, so 25 becomes 0.25.
    /// </summary>
    [HideInInspector]
    public float crewSkill_CriticalMoneyFactor
    {
        get
        {
            float factor = 0.0f;
            for (int i = 0; i < arrCrewMember.Length; i++)
            {
                if (arrCrewMember[i].skill == CREW_SKILL.CRITICAL_MONEY && ObscuredPrefs.GetInt(string.Format("Crew{0}UpgradeLevel", i), 0) > 0)
                {
                    factor += arrCrewMember[i].factor;
                }
            }
            return factor * 0.01f;
        }
    }

    /// <summary>
    /// Sums factor, not percent, and scales it, so factors 10 and 20 give 0.3.
    /// </summary>
    [HideInInspector]
    public float crewSkill_SkillCooltime    // 스킬쿨타임 %감소
    {
        get
        {
            float decreasePercent = 0.0f;
            for (int i = 0; i < arrCrewMember.Length; i++)
            {
                if (arrCrewMember[i].skill == CREW_SKILL.SKILL_COOLTIME && ObscuredPrefs.GetInt(string.Format("Crew{0}UpgradeLevel", i), 0) > 0)
                {
                    decreasePercent += arrCrewMember[i].factor;
                }
            }
            return decreasePercent * 0.01f;
        }
    }

    /// <summary>
    /// AddFollower multiplies the swipe's base money by this fraction and adds the rounded result
    /// as a separate bonus.
    /// </summary>
    [HideInInspector]
    public float crewSkill_MoneyBonus
    {
        get
        {
            float factor = 0.0f;
            for (int i = 0; i < arrCrewMember.Length; i++)
            {
                if (arrCrewMember[i].skill == CREW_SKILL.MONEY_BONUS && ObscuredPrefs.GetInt(string.Format("Crew{0}UpgradeLevel", i), 0) > 0)
                {
                    factor += arrCrewMember[i].factor;
                }
            }
            return factor * 0.01f;
        }
    }

    /// <summary>
    /// Like the other chance getters, the loop breaks at the first hired member, so the chance is
    /// never summed across members. AddFollower compares it with Random.value.
    /// </summary>
    [HideInInspector]
    public float crewSkill_CriticalFollowerPercent
    {
        get
        {
            float percent = 0.0f;
            for (int i = 0; i < arrCrewMember.Length; i++)
            {
                if (arrCrewMember[i].skill == CREW_SKILL.CRITICAL_FOLLOWER && ObscuredPrefs.GetInt(string.Format("Crew{0}UpgradeLevel", i), 0) > 0)
                {
                    percent += arrCrewMember[i].percent;
                    break;
                }
            }
            return percent * 0.01f;
        }
    }

    /// <summary>
    /// This is a flat follower count added on a critical roll. It is not scaled, and each member's
    /// factor is truncated to int before summing.
    /// </summary>
    [HideInInspector]
    public int crewSkill_CriticalFollowerFactor
    {
        get
        {
            int factor = 0;
            for (int i = 0; i < arrCrewMember.Length; i++)
            {
                if (arrCrewMember[i].skill == CREW_SKILL.CRITICAL_FOLLOWER && ObscuredPrefs.GetInt(string.Format("Crew{0}UpgradeLevel", i), 0) > 0)
                {
                    factor += (int)arrCrewMember[i].factor;
                }
            }
            return factor;
        }
    }

    /// <summary>
    /// Sums the percent of every hired member without breaking, unlike the critical chance getters.
    /// </summary>
    [HideInInspector]
    public float crewSkill_CriticalGradeUpgradePercent
    {
        get
        {
            float percent = 0.0f;
            for (int i = 0; i < arrCrewMember.Length; i++)
            {
                if (arrCrewMember[i].skill == CREW_SKILL.CRITICAL_GRADE_UPGRADE && ObscuredPrefs.GetInt(string.Format("Crew{0}UpgradeLevel", i), 0) > 0)
                {
                    percent += arrCrewMember[i].percent;
                }
            }
            return percent * 0.01f;
        }
    }

    /// <summary>
    /// Although it is built from factor, AddFollower uses this as the chance of a 20% money bonus,
    /// so a factor sum of 15 gives a 0.15 chance.
    /// </summary>
    [HideInInspector]
    public float crewSkill_RushBonusPercent
    {
        get
        {
            float percent = 0.0f;
            for (int i = 0; i < arrCrewMember.Length; i++)
            {
                if (arrCrewMember[i].skill == CREW_SKILL.RUSH_BONUS && ObscuredPrefs.GetInt(string.Format("Crew{0}UpgradeLevel", i), 0) > 0)
                {
                    percent += arrCrewMember[i].factor;
                }
            }
            return percent * 0.01f;
        }
    }

    /// <summary>
    /// AddFollower applies this only when swipeLevel is 1.
    /// </summary>
    [HideInInspector]
    public float crewSkill_GradeB_Bonus
    {
        get
        {
            float percent = 0.0f;
            for (int i = 0; i < arrCrewMember.Length; i++)
            {
                if (arrCrewMember[i].skill == CREW_SKILL.B_GRADE_BONUS && ObscuredPrefs.GetInt(string.Format("Crew{0}UpgradeLevel", i), 0) > 0)
                {
                    percent += arrCrewMember[i].factor;
                }
            }
            return percent * 0.01f;
        }
    }

    /// <summary>
    /// Factors are truncated to int per member, as in crewSkill_StartMoney.
    /// </summary>
    [HideInInspector]
    public int crewSkill_StartFollower  // 시작 팔로워 강화
    {
        get
        {
            int startFollower = 0;
            for (int i = 0; i < arrCrewMember.Length; i++)
            {
                if (arrCrewMember[i].skill == CREW_SKILL.START_FOLLOWER && ObscuredPrefs.GetInt(string.Format("Crew{0}UpgradeLevel", i), 0) > 0)
                {
                    startFollower += (int)arrCrewMember[i].factor;
                }
            }
            return startFollower;
        }
    }

    /// <summary>
    /// AddFollower applies this only when swipeLevel is 2.
    /// </summary>
    [HideInInspector]
    public float crewSkill_GradeA_Bonus
    {
        get
        {
            float percent = 0.0f;
            for (int i = 0; i < arrCrewMember.Length; i++)
            {
                if (arrCrewMember[i].skill == CREW_SKILL.A_GRADE_BONUS && ObscuredPrefs.GetInt(string.Format("Crew{0}UpgradeLevel", i), 0) > 0)
                {
                    percent += arrCrewMember[i].factor;
                }
            }
            return percent * 0.01f;
        }
    }

    /// <summary>
    /// Shared by the follower and money extras in AddFollower. A factor sum of 30 gives 0.3, so an
    /// active extra adds 1.3 times the base.
    /// </summary>
    [HideInInspector]
    public float crewSkill_Skill_1_2_Power
    {
        get
        {
            float multiple = 0.0f;
            for (int i = 0; i < arrCrewMember.Length; i++)
            {
                if (arrCrewMember[i].skill == CREW_SKILL.SKILL_1_2_POWER && ObscuredPrefs.GetInt(string.Format("Crew{0}UpgradeLevel", i), 0) > 0)
                {
                    multiple += arrCrewMember[i].factor;
                }
            }
            return multiple * 0.01f;
        }
    }

    /// <summary>
    /// This is the chance of the gold roll in AddFollower, and only the first hired CRITICAL_GOLD
    /// member's percent counts.
    /// </summary>
    [HideInInspector]
    public float crewSkill_CriticalGoldPercent // %확률로 스와이프시 금 획득.
    {
        get
        {
            float percent = 0.0f;
            for(int i=0;i<arrCrewMember.Length;i++)
            {
                if (arrCrewMember[i].skill == CREW_SKILL.CRITICAL_GOLD && ObscuredPrefs.GetInt(string.Format("Crew{0}UpgradeLevel", i), 0) > 0)
                {
                    percent += arrCrewMember[i].percent;
                    break;
                }
            }
            return percent * 0.01f;
        }
    }

    /// <summary>
    /// Gold added on a successful roll. Every hired CRITICAL_GOLD member's factor is truncated and
    /// summed, so two members with 3 give 6.
    /// </summary>
    [HideInInspector]
    public int crewSkill_CriticalGoldFactor // %확률로 스와이프시 금 획득
    {
        get
        {
            int factor = 0;
            for (int i = 0; i < arrCrewMember.Length; i++)
            {
                if (arrCrewMember[i].skill == CREW_SKILL.CRITICAL_GOLD && ObscuredPrefs.GetInt(string.Format("Crew{0}UpgradeLevel", i), 0) > 0)
                {
                    factor += (int)arrCrewMember[i].factor;
                }
            }
            return factor;
        }
    }

    /// <summary>
    /// AddFollower reads this chance when adding to gotcha. The loop breaks at the first hired
    /// member, as in the other chance getters.
    /// </summary>
    [HideInInspector]
    public float crewSkill_CriticalGotchaPercent
    {
        get
        {
            float percent = 0.0f;
            for (int i = 0; i < arrCrewMember.Length; i++)
            {
                if (arrCrewMember[i].skill == CREW_SKILL.CRITICAL_GOTCHA && ObscuredPrefs.GetInt(string.Format("Crew{0}UpgradeLevel", i), 0) > 0)
                {
                    percent += arrCrewMember[i].percent;
                    break;
                }
            }
            return percent * 0.01f;
        }
    }

    /// <summary>
    /// Added to gotcha on a successful roll; the value is summed across hired members without
    /// scaling.
    /// </summary>
    [HideInInspector]
    public int crewSkill_CriticalGotchaFactor
    {
        get
        {
            int factor = 0;
            for (int i = 0; i < arrCrewMember.Length; i++)
            {
                if (arrCrewMember[i].skill == CREW_SKILL.CRITICAL_GOTCHA && ObscuredPrefs.GetInt(string.Format("Crew{0}UpgradeLevel", i), 0) > 0)
                {
                    factor += (int)arrCrewMember[i].factor;
                }
            }
            return factor;
        }
    }

    [HideInInspector]
    public int crewSkill_RouletteBonus
    {
        get
        {
            int factor = 0;
            for (int i = 0; i < arrCrewMember.Length; i++)
            {
                if (arrCrewMember[i].skill == CREW_SKILL.ROULETTE_BONUS && ObscuredPrefs.GetInt(string.Format("Crew{0}UpgradeLevel", i), 0) > 0)
                {
                    factor += (int)arrCrewMember[i].factor;
                }
            }
            return factor;
        }
    }

    /// <summary>
    /// Starts from 1 and adds raw factors without scaling. With none hired the result is 1, and one
    /// member with factor 0.5 gives 1.5.
    /// </summary>
    [HideInInspector]
    public float crewSkill_SkillEffectTimeMultiple  // 스킬 사용 시간 증가
    {
        get
        {
            float multiple = 1f;
            for (int i = 0; i < arrCrewMember.Length; i++)
            {
                if (arrCrewMember[i].skill == CREW_SKILL.SKILL_EFFECT_TIME_MULTIPLE && ObscuredPrefs.GetInt(string.Format("Crew{0}UpgradeLevel", i), 0) > 0)
                {
                    multiple += arrCrewMember[i].factor;
                }
            }
            return multiple;
        }
    }

    /// <summary>
    /// Only the first hired CRITICAL_FOLLOWER_MULTIPLE member's percent counts.
    /// </summary>
    [HideInInspector]
    public float crewSkill_CriticalFollowerMultiplePercent
    {
        get
        {
            float percent = 0.0f;
            for (int i = 0; i < arrCrewMember.Length; i++)
            {
                if (arrCrewMember[i].skill == CREW_SKILL.CRITICAL_FOLLOWER_MULTIPLE && ObscuredPrefs.GetInt(string.Format("Crew{0}UpgradeLevel", i), 0) > 0)
                {
                    percent += arrCrewMember[i].percent;
                    break;
                }
            }
            return percent * 0.01f;
        }        
    }

    /// <summary>
    /// Starts at 1 and adds each hired member's truncated factor, so a factor of 2 multiplies
    /// followers by 3 in AddFollower.
    /// </summary>
    [HideInInspector]
    public int crewSkill_CriticalFollowerMultipleFactor
    {
        get
        {
            int factor = 1;
            for (int i = 0; i < arrCrewMember.Length; i++)
            {
                if (arrCrewMember[i].skill == CREW_SKILL.CRITICAL_FOLLOWER_MULTIPLE && ObscuredPrefs.GetInt(string.Format("Crew{0}UpgradeLevel", i), 0) > 0)
                {
                    factor += (int)arrCrewMember[i].factor;
                }
            }
            return factor;
        }
    }

    /// <summary>
    /// These backing values stay null until the matching getter first reads the saved decimal
    /// string. rapSkill is rebuilt from slot levels instead of being saved.
    /// </summary>
    private BigInteger _money = null;
    private BigInteger _follower = null;
    private BigInteger _rapSkill = null;
    private BigInteger _gold = null;
    private int _gotcha;

    /// <summary>
    /// Suffix letters for GetMoneyStr(float): index 0 stands for thousands, 1 for millions, and so
    /// on.
    /// </summary>
    private readonly string[] alphabet = { "a", "b", "c", "d", "e", "f", "g", "h", "i", "j", "k", "l", "m", "n", "o", "p", "q", "r", "s", "t", "u", "v", "w", "x", "y", "z" };

    /// <summary>
    /// SpawnEnemy recomputes maxGage for every enemy. Within this class, timeFactor changes only
    /// through SetTimeFactor.
    /// </summary>
    public float maxGage = 1f;
    public float timeFactor = 1f;

    public BigInteger money
    {
        get
        {
            // Loaded lazily with a default of "0", so a new save starts at zero.
            if (_money == null)
            {
                _money = new BigInteger(ObscuredPrefs.GetString("Money", "0"));
            }
            return _money;
        }
        set
        {
            // The change is measured against the old value before _money is replaced, so the add
            // label shows the difference, with + only for a gain. A loss gets its minus sign from
            // GetMoneyStr.
            UIManager.instance.text_MoneyAdd.text = string.Format("{0}{1}", value - _money > 0 ? "+" : string.Empty, GetMoneyStr(value - _money));
            _money = value;
            // Every assignment saves immediately as a decimal string, before the UI refresh and
            // eventAddMoney.
            ObscuredPrefs.SetString("Money", _money.ToString());
            UIManager.instance.SetTextMoney();
            UIManager.instance.ani_Money.SetTrigger("Effect");
            eventAddMoney();
        }
    }

    public BigInteger follower
    {
        get
        {
            if (_follower == null)
            {
                _follower = new BigInteger(ObscuredPrefs.GetString("Follower", "0"));
            }
            return _follower;
        }
        set
        {
            // Computed before the assignment, for both the label and the lifetime total.
            BigInteger added = value - _follower;
            UIManager.instance.text_FollowerAdd.text = string.Format("{0}{1}", added > 0 ? "+" : string.Empty, GetMoneyStr(added));
            _follower = value;
            ObscuredPrefs.SetString("Follower", _follower.ToString());

            // Only gains are added to the saved TotalFollower, so spending followers never lowers
            // that total.
            if (added > 0)
            {
                BigInteger totalFollower = new BigInteger(ObscuredPrefs.GetString("TotalFollower", "0"));
                ObscuredPrefs.SetString("TotalFollower", (totalFollower + added).ToString());
            }
            UIManager.instance.ani_Follower.SetTrigger("Effect");
            // After Start this also runs SetStageWithFollower, so every follower change recomputes
            // the audience level and camera size.
            eventAddFollower();
        }
    }
    
    public BigInteger rapSkill
    {
        get
        {
            if (_rapSkill == null)
            {
                // Built from UI state rather than prefs: the levels of every slot in the first row
                // except the last four are summed, so ten slots sum the first six.
                // UIManager.instance.arrSlot must be ready at the first read.
                _rapSkill = new BigInteger();
                Slot[] slots = UIManager.instance.arrSlot[0];
                for (int i = 0; i < slots.Length - 4; i++)
                {
                    _rapSkill += slots[i].level;
                }
            }
            return _rapSkill;
        }
        set
        {
            // The setter does not save anything; only the display changes.
            _rapSkill = value;
            UIManager.instance.SetTextRapSkill(_rapSkill);
        }
    }

    public BigInteger gold
    {
        get
        {
            if (_gold == null)
            {
                _gold = new BigInteger(ObscuredPrefs.GetString("Gold", "0"));
            }
            return _gold;
        }
        set
        {
            // Equal values return before any UI, save or event, so AddFollower's usual +0 gold
            // leaves the gold label and animation untouched. The money setter has no such check.
            if (_gold == value)
                return;
            UIManager.instance.text_GoldAdd.text = string.Format("{0}{1}", value - _gold > 0 ? "+" : string.Empty, GetMoneyStr(value - _gold));
            _gold = value;
            ObscuredPrefs.SetString("Gold", _gold.ToString());
            UIManager.instance.ani_Gold.SetTrigger("Effect");
            UIManager.instance.SetTextGold(_gold);
            eventAddGold();
        }
    }

    public int gotcha
    {
        get
        {
            // Read from prefs on every access, with a default of 1; the field only mirrors the
            // last value read or written.
            _gotcha = ObscuredPrefs.GetInt("Gotcha", 1);
            return _gotcha;
        }
        set
        {
            _gotcha = value;
            ObscuredPrefs.SetInt("Gotcha", _gotcha);
        }
    }
    
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        // Caps the frame rate at 10 per second.
        Application.targetFrameRate = 10;
        // Child order fixes each member's index, and that index keys its Crew{i}UpgradeLevel pref.
        // Every crew getter and SetCrew rely on this array, so it is filled here, before Start.
        arrCrewMember = objCrew.GetComponentsInChildren<CrewMember>();
    }

    public void Start()
    {
        // Shows only hired members and hides the rest.
        SetCrew();
        // 팔로워당 오디언스 레벨
        arrBN_NeedFollower = new BigInteger[arrString_NeedFollower.Length];
        // The thresholds come from strings, so they can exceed the range of int. They must be
        // parsed before SetStageWithFollower first runs, because it indexes this array.
        for (int i = 0; i < arrString_NeedFollower.Length; i++)
        {
            arrBN_NeedFollower[i] = new BigInteger(arrString_NeedFollower[i]);
        }
        
        // Only a save that has passed the opening sets the audience now; the subscription below
        // then covers every later follower change.
        if (ObscuredPrefs.GetBool("Opening", false))
        {
            SetStageWithFollower();
        }
        eventAddFollower += SetStageWithFollower;
        SetStageObject();

        // 로딩패널 닫고 배경음, CP 보여주기
        if (ObscuredPrefs.GetBool("Opening", false))
        {
            SoundManager.instance.PlayBGM("sound_bgm_stage1");
            if (!ObscuredPrefs.GetBool("BGM", true))
            {
                SoundManager.instance.PauseBGM();
            }
            // ShowCP runs after 0.1 seconds, invoked by name.
            Invoke("ShowCP", .1f);
            Destroy(objOpening);
        }
        else
        {
            // A first run shows the opening and hides both UI roots; the opening object is kept
            // rather than destroyed.
            objOpening.SetActive(true);
            objUI1.SetActive(false);
            objUI2.SetActive(false);
            SoundManager.instance.PlayBGM("Does_It_Float_01");
            if (!ObscuredPrefs.GetBool("BGM", true))
            {
                SoundManager.instance.PauseBGM();
            }
        }
    }

    public bool isCameraSizeInitialized;

    public void SetStageWithFollower()
    {
        // Counts how many thresholds, in ascending order, the follower total has reached, stopping
        // at the first one missed.
        int audienceLevel = 0;
        for(int i=0;i< arrBN_NeedFollower.Length; i++)
        {
            if (follower >= arrBN_NeedFollower[i])
            {
                audienceLevel++;
            }
            else
            {
                break;
            }
        }
        // arrBN_NeedFollower and arrFloat_CameraSize both need an entry at the resulting level,
        // since each is indexed by it below.
        audienceLevel = Mathf.Clamp(audienceLevel, 0, 9);
        // Progress within the level is (follower - previous threshold) / (next threshold -
        // previous threshold), with 0 as the previous threshold at level 0. For example,
        // thresholds 100 and 1000 with 550 followers give level 1 and (550 - 100) / 900 = 0.5. The
        // values pass through UInt64, so the follower total and the thresholds have to fit in that
        // range.
        AudienceManager.instance.SetAudience(audienceLevel, (float)(BigInteger.ToUInt64(follower) - (audienceLevel > 0 ? BigInteger.ToUInt64(arrBN_NeedFollower[audienceLevel - 1]) : 0)) / (float)(BigInteger.ToUInt64(arrBN_NeedFollower[audienceLevel]) - (audienceLevel > 0 ? BigInteger.ToUInt64(arrBN_NeedFollower[audienceLevel - 1]) : 0)));
        // The first call sets the camera size directly; later calls hand the size and level to
        // CameraController.SetSize.
        if(!isCameraSizeInitialized)
        {
            Camera.main.orthographicSize = arrFloat_CameraSize[audienceLevel];
            isCameraSizeInitialized = true;
        }
        else
        {
            Camera.main.GetComponent<CameraController>().SetSize(arrFloat_CameraSize[audienceLevel], audienceLevel);
        }
    }

    public void ShowCP()
    {
        CrossPromotion.addShowAdsToQueue();
        CrossPromotion.showPrivacyWindow(true);
        // The banner is shown only when IsNoAds returns false.
        if (!ADManager.Instance.IsNoAds())
        {
            ADManager.Instance.ShowBanner();
        }
    }

    public GameObject objStageObject;
    public GameObject objOldStageObject;    // 부족하면 생기는 방해물
    public GameObject objCrew;
    public GameObject objOpening;
    public GameObject objUI1;
    public GameObject objUI2;
    public GameObject objEnding;

    public void SetCrew(bool isShowCrew = true)
    {
        // true shows each member according to its saved upgrade level; false hides all of them, as
        // SetBattle does.
        if(isShowCrew)
        {
            for (int i = 0; i < arrCrewMember.Length; i++)
            {
                arrCrewMember[i].gameObject.SetActive(ObscuredPrefs.GetInt(string.Format("Crew{0}UpgradeLevel", i), 0) > 0);
            }
        }
        else
        {
            for (int i = 0; i < arrCrewMember.Length; i++)
            {
                arrCrewMember[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// SetBattle resets killEnemyCount. startWave stays -1 until the first SetBattle, which sets it
    /// and currentWave to the wave reached; later calls leave startWave alone, while SpawnEnemy
    /// updates currentWave.
    /// </summary>
    public int killEnemyCount = 0;
    public int currentWave = 0;
    public int startWave = -1;

    public void SpawnEnemy(JsonData json, bool isContinue = false)
    {
        int totalCount = ObscuredPrefs.GetInt("BattleLevel", 0);
        // The battle table is read from the first JSON entry. BossByWave holds one value per possible
        // crew count (0 to 10), eleven in all.
        int battleCountInWave = int.Parse(json[0]["EnemyInWave"].ToString());
        // Example: EnemyInWave 5 and BattleLevel 12 give wave 2, and 12 % 5 = 2 is the position
        // within that wave.
        int wave = totalCount / battleCountInWave;
        currentWave = wave;
        int[] arrBossWave = new int[11];
        for (int i = 0; i < 11; i++)
        {
            arrBossWave[i] = int.Parse(json[0]["BossByWave"][i].ToString());
        }

        int baseValue = int.Parse(json[0]["GageBaseValue"].ToString());
        int arg = int.Parse(json[0]["GageArg"].ToString());
        int battleTime = int.Parse(json[0]["BattleTime"].ToString());

        int crewCount = 0;
        // Reads the saved upgrade levels for slots 0 to 9 directly from prefs, not through
        // arrCrewMember, and stops at the first unhired slot. Hired slots 0, 1 and 3 therefore
        // count as 2.
        for (int i = 0; i < 10; i++)
        {
            if (ObscuredPrefs.GetInt(string.Format("Crew{0}UpgradeLevel", i), 0) > 0)
            {
                crewCount++;
            }
            else
            {
                break;
            }
        }

        // crewCount is the number of hired crew counted from slot 0 until the first gap, from 0 to
        // 10, and arrBossWave has an entry for each.
        int bossWave = arrBossWave[crewCount];
        // The gauge target grows linearly with the wave: base 100 and arg 20 at wave 2 give 140.
        maxGage = baseValue + arg * wave;
        // A boss comes every battleCountInWave * bossWave battles, never at 0, and only at the
        // first ten such points. With 5 per wave and bossWave 2, battles 10, 20 and so on up to
        // 100 are bosses, and 110 is not.
        if (totalCount > 0 && totalCount < battleCountInWave * bossWave * 11 && totalCount % (battleCountInWave * bossWave) == 0)
        {
            // A boss gets twice the gauge. Its fill rate is maxGage / battleTime raised by 15%,
            // then randomized within 10% either way.
            maxGage *= 2;
            Enemy enemy = PoolManager.instance.ActivateObject("Boss", new Vector3(-1.6f, .6f, 0f)).gameObject.GetComponent<Enemy>();
            float gage = maxGage / battleTime * 1.15f;
            float result = Random.Range(gage - gage * .1f, gage + gage * .1f);
            enemy.Initialize(result, crewCount);
            playerController.target = enemy;
            // A continued battle keeps the current music.
            if (!isContinue)
            {
                SoundManager.instance.ChangeBGM("sound_bgm_rapbattle_boss");
            }
        }
        else
        {
            Enemy enemy = PoolManager.instance.ActivateObject("Enemy", new Vector3(-1.6f, .6f, 0f)).gameObject.GetComponent<Enemy>();
            // Each later enemy in the wave takes half a second off the divisor, so its rate rises.
            // The random spread runs from 10% below to 30% above.
            float gage = maxGage / (battleTime - (totalCount % battleCountInWave) * .5f);
            float result = Random.Range(gage - gage * .1f, gage + gage * .3f);
            enemy.Initialize(result, totalCount % 5);
            playerController.target = enemy;
            if (!isContinue)
            {
                SoundManager.instance.ChangeBGM("sound_bgm_rapbattle");
            }
        }
        
    }

    /// <summary>
    /// Holds the running drop-money coroutine, so SetBattle starts at most one and SetNormal can
    /// stop it.
    /// </summary>
    IEnumerator dropMoneyIEnumerator;

    /// <summary>
    /// 배틀씬으로 전환 후 초기 설정. true면 시작
    /// </summary>
    public bool SetBattle(bool isContinue = false)
    {
        killEnemyCount = 0;
        // The Battle table is loaded and parsed again on every call.
        string str = (Resources.Load("Battle") as TextAsset).ToString();
        JsonData json = JsonMapper.ToObject(str);
        int totalCount = ObscuredPrefs.GetInt("BattleLevel", 0);
        int maxWave = totalCount / int.Parse(json[0]["EnemyInWave"].ToString());
        if (startWave < 0)
        {
            startWave = currentWave = maxWave;
        }

        float followerArgA = float.Parse(json[0]["FollowerArgA"].ToString());
        float followerArgB = float.Parse(json[0]["FollowerArgB"].ToString());
        // The followers needed grow geometrically with the wave: FollowerArgA 100 and FollowerArgB
        // 2 at wave 3 give 800. The float result is truncated to ulong.
        BigInteger requireFollower = (ulong)(followerArgA * Mathf.Pow(followerArgB, maxWave));
        // The auto booster is hidden before the check, so it stays hidden even when the battle is
        // refused.
        UIManager.instance.objAutoBooster.SetActive(false);
        // A continued battle skips the follower requirement.
        if (isContinue || follower >= requireFollower)
        {
            if (dropMoneyIEnumerator == null)
            {
                dropMoneyIEnumerator = DropMoneyCoroutine();
                StartCoroutine(dropMoneyIEnumerator);
            }

            instance.backgroundController.SetBackground(BACKGROUND.BATTLE);
            SetCrew(false);
            playerController.transform.position = new Vector3(1.8f, .6f, 0f);
            playerController.transform.localScale = new Vector3(1f, 1f, 1f);
            playerController.isBattleStarted = false;
            gameType = GAME_TYPE.BATTLE;
            // Spawning runs last, after the mode, crew and player position are set.
            SpawnEnemy(json, isContinue);
            return true;
        }
        else
        {
            // The popup tells the player how many followers are needed, and false tells the caller
            // that no battle started.
            UIManager.instance.ShowPopup("팔로워 " + requireFollower + "명 이상이 필요해요 ㅠㅠ");
            return false;
        }
    }

    public void SetNormal()
    {
        gameType = GAME_TYPE.NORMAL;
        UIManager.instance.objBattleButton.SetActive(true);
        UIManager.instance.objInstagramButton.SetActive(true);
        UIManager.instance.panel_Skill.SetActive(true);
        SetCrew(true);
        playerController.transform.position = new Vector3(0f, .598f, 0f);
        playerController.transform.localScale = new Vector3(1.3f, 1.3f, 1f);
        playerController.objPowerUp.SetActive(false);
        // CurrentStage serves as the BACKGROUND value and, plus one, as the stage music number, so
        // stage 0 plays sound_bgm_stage1.
        backgroundController.SetBackground((BACKGROUND)ObscuredPrefs.GetInt("CurrentStage", 0));
        SoundManager.instance.ChangeBGM(string.Format("sound_bgm_stage{0}", ObscuredPrefs.GetInt("CurrentStage", 0) + 1));

        // Stopping the coroutine and clearing the field lets the next SetBattle start a fresh one.
        if (dropMoneyIEnumerator != null)
        {
            StopCoroutine(dropMoneyIEnumerator);
            dropMoneyIEnumerator = null;
        }

        // The auto booster comes back only if auto play is on.
        UIManager.instance.objAutoBooster.SetActive(playerController.isAuto);
    }

    /// <summary>
    /// Returns the term at position count of the sequence that starts num0, num1 and then adds the
    /// two previous terms. For example, 1, 1 with count 4 runs 1, 1, 2, 3, 5 and gives 5. Every
    /// term up to count is kept in an array.
    /// </summary>
    public BigInteger GetFibonacci(BigInteger num0, BigInteger num1, long count)
    {
        if (count == 0)
        {
            return num0;
        }
        else if (count == 1)
        {
            return num1;
        }
        else if (count == 2)
        {
            return num0 + num1;
        }
        BigInteger[] bi = new BigInteger[count + 1];
        bi[0] = num0;
        bi[1] = num1;
        for (long i = 2; i <= count; i++)
        {
            bi[i] = bi[i - 2] + bi[i - 1];
        }
        return bi[count];
    }

    public string GetMoneyStr(BigInteger m)
    {
        string str = string.Empty;
        // A negative amount reads as the minus sign before the positive amount's text.
        if (m < 0)
            return "-" + GetMoneyStr(-m);
        // The unit system follows the UI language, not the amount.
        if(UIManager.instance.isKorean)
        {
            // The Korean units step every four digits (만 10^4, 억 10^8 …).
            int count = m.ToString().Length;
            string strUnit = string.Empty;
            int remain = 0;
            // remain is the digit count at which the unit begins, so the first count - remain + 1
            // digits form the number in that unit.
            if (count >= 25)
            {
                strUnit = "자";
                remain = 25;
            }
            else if (count >= 21)
            {
                strUnit = "해";
                remain = 21;
            }
            else if (count >= 17)
            {
                strUnit = "경";
                remain = 17;
            }
            else if (count >= 13)
            {
                strUnit = "조";
                remain = 13;
            }
            else if (count >= 9)
            {
                strUnit = "억";
                remain = 9;
            }
            else if (count >= 5)
            {
                strUnit = "만";
                remain = 5;
            }
            // Below 10,000 the plain number is shown, and strUnit is still empty.
            if (count < 5)
            {
                str = string.Format("{0}{1}", m, strUnit);
            }
            else
            {
                string digits = m.ToString();
                // One decimal digit follows unless it is 0 or the leading part already has four
                // digits: 123456 gives "12.3만", 120000 gives "12만", and 12345678 gives "1234만".
                // From 25 digits on, the 자 part keeps every leading digit.
                str = string.Format("{0}{1}{2}{3}"
                    , digits.Substring(0, count - remain + 1)
                    , (digits.ToCharArray()[count - remain + 1] == '0' || (count - remain + 1) == 4 ? string.Empty : ".")
                    , digits.Substring(count - remain + 1, (digits.ToCharArray()[count - remain + 1] == '0' || (count - remain + 1) == 4 ? 0 : 1))
                    , strUnit
                    );
            }
        }
        else
        {
            // English units step every three digits from 10,000 on, so 1,000 to 9,999 are shown in
            // full.
            int count = m.ToString().Length;
            if (count >= 25)
            {
                // The two largest units divide by BigInteger values built from strings, since
                // those powers of ten exceed the 64-bit literals used in the branches below.
                str = string.Format("{0}.{1:D1}S", m / new BigInteger("1000000000000000000000000"), (m % new BigInteger("1000000000000000000000000")) / new BigInteger("100000000000000000000000"));
            }
            else if (count >= 22)
            {
                str = string.Format("{0}.{1:D1}s", m / new BigInteger("1000000000000000000000"), (m % new BigInteger("1000000000000000000000")) / new BigInteger("100000000000000000000"));
            }
            else if (count >= 19)
            {
                str = string.Format("{0}.{1:D1}Q", m / 1000000000000000000, (m % 1000000000000000000) / 100000000000000000);
            }
            else if (count >= 16)
            {
                str = string.Format("{0}.{1:D1}q", m / 1000000000000000, (m % 1000000000000000) / 100000000000000);
            }
            else if (count >= 13)
            {
                str = string.Format("{0}.{1:D1}t", m / 1000000000000, (m % 1000000000000) / 100000000000);
            }
            else if (count >= 10)
            {
                str = string.Format("{0}.{1:D1}b", m / 1000000000, (m % 1000000000) / 100000000);
            }
            else if (count >= 7)
            {
                str = string.Format("{0}.{1:D1}m", m / 1000000, (m % 1000000) / 100000);
            }
            else if (count >= 5)
            {
                // The decimal is cut, not rounded: 12,399 gives "12.3k".
                str = string.Format("{0}.{1:D1}k", m / 1000, (m % 1000) / 100);
            }
            else
            {
                str = string.Format("{0}", m);
            }
        }
        return str;
    }

    public string GetMoneyStr(float m)
    {
        string str = string.Empty;
        // idx counts the divisions by 1000; -1 means the value stayed below 1000.
        int idx = -1;
        double n = m;
        // Each division by 1000 moves one letter along: 1,500 → "1.500a", 2,500,000 → "2.500b".
        // Above 26 steps the index leaves the alphabet array.
        while (n >= 1000f)
        {
            n *= .001f;
            idx++;
        }
        // Decimals shrink as the leading part grows, so the text keeps about four significant
        // digits: 123.4 keeps one decimal, 12.34 two, and 1.234 three.
        if (idx >= 0)
        {
            if (n >= 100)
            {
                str = string.Format("{0:F1}", n);
            }
            else if (n >= 10)
            {
                str = string.Format("{0:F2}", n);
            }
            else
            {
                str = string.Format("{0:F3}", n);
            }
            str += alphabet[idx];
        }
        else
        {
            // Below 1000 the original float is rounded to a whole number, with no letter.
            str = string.Format("{0:F0}", m);
        }
        return str;
    }

    public GameObject objAudience;
    public Color[] colorAudience;

    public Hipstagram hipstagram;

    public void SetTimeFactor(float factor)
    {
        timeFactor = factor;
    }

    /// <summary>
    /// arrFloat_CameraSize is indexed by audience level. arrString_NeedFollower holds the
    /// thresholds as text, and arrBN_NeedFollower holds their parsed values, filled in Start.
    /// </summary>
    public float[] arrFloat_CameraSize;
    public string[] arrString_NeedFollower;
    public BigInteger[] arrBN_NeedFollower;

    public void PlayCrewSkill()
    {
        StartCoroutine(PlayCrewSkillCoroutine());
    }

    /// <summary>
    /// Walks the crew in order. Each active member is switched on for three seconds, and the member
    /// just before it is switched off when the next index is reached. Inactive members are skipped
    /// without waiting.
    /// </summary>
    IEnumerator PlayCrewSkillCoroutine()
    {
        for (int i = 0; i < arrCrewMember.Length; i++)
        {
            int previousIdx = i - 1;
            // On the first pass previousIdx is -1, and the range check skips it.
            if(previousIdx > -1 && previousIdx < arrCrewMember.Length && arrCrewMember[previousIdx].gameObject.activeInHierarchy)
                arrCrewMember[previousIdx].SetState(false);
            if (arrCrewMember[i].gameObject.activeInHierarchy)
            {
                arrCrewMember[i].SetState(true);
                yield return new WaitForSeconds(3f);
            }
        }
    }

    private readonly float addFollowerDelay = 300;
    private readonly int addFollowerBaseCount = 1;

    public void AddHipstagram(string pictureName)
    {
        // Names not found in the picture dictionary are ignored.
        if (!hipstagram.dicPicture.ContainsKey(pictureName))
            return;
        string savedPosts = ObscuredPrefs.GetString("Hipstagram", string.Empty);
        StringBuilder builder = new StringBuilder(savedPosts);
        // A '|' is added only when a saved list already exists, so the first post has no leading
        // separator.
        if (!string.IsNullOrEmpty(savedPosts))
        {
            builder.Append('|');
        }
        // Each post is saved as the picture name followed by the fixed fields AAA, aaa, BBB and
        // bbb.
        builder.Append(string.Format("{0},AAA,aaa,BBB,bbb", pictureName));
        ObscuredPrefs.SetString("Hipstagram", builder.ToString());
        hipstagram.SetHipstagram();
        UIManager.instance.SetNewHipstagramIcon(true);
    }

    IEnumerator DropMoneyCoroutine()
    {
        // Spawns one DropMoney object each second at a random x from -2.3 to 2.3 and a height of
        // 5.6, until SetNormal stops the coroutine.
        while(true)
        {
            PoolManager.instance.ActivateObject("DropMoney", new Vector3(Random.Range(-2.3f, 2.3f), 5.6f, -1f));
            yield return new WaitForSeconds(1f);
        }
    }

    public void AddFollower(int swipeLevel)
    {
        // 팔로워
        int intPowerUnit = Mathf.RoundToInt(UIManager.instance.arrSlot[0][0].finalValue);
        // Rounded once, like the money bonus below. Example: 10 followers with a factor of 1.3
        // add 13.
        int factorRap = Mathf.RoundToInt(intPowerUnit * (playerController.isAddFollower ? 1f + crewSkill_Skill_1_2_Power : 0));
        // Each chance in this method draws a fresh Random.value, so every roll is independent of
        // the others.
        int factorCritical = Random.value < crewSkill_CriticalFollowerPercent ? crewSkill_CriticalFollowerFactor : 0;
        // With no multiple crew hired, the percent is 0 and the factor stays 1, so followers are
        // left unchanged.
        int factorMultiple = Random.value < crewSkill_CriticalFollowerMultiplePercent ? crewSkill_CriticalFollowerMultipleFactor : 1;
        // Example: base 10, no rap bonus, critical 5 and multiple 3 give (10 + 0 + 5) * 3 = 45.
        // When isAddFollower is off, factorRap is 10 * 0 = 0.
        int finalFollower = (intPowerUnit + factorRap + factorCritical) * factorMultiple;
        // The setter saves the total, adds the gain to TotalFollower and, through
        // eventAddFollower, updates the audience level.
        follower += finalFollower;

        // 머니
        // A running money booster doubles the grade's money: the gold booster S grade, the normal
        // booster the others.
        int money = Mathf.RoundToInt(UIManager.instance.arrSlot[0][swipeLevel + 2].finalValue * intPowerUnit) * (swipeLevel == 3 ? playerController.goldMoneyBoosterFactor : playerController.normalMoneyBoosterFactor);
        // Like factorRap, this is 0 unless its flag is on, and then adds (1 + power) times the
        // base money.
        int factorRap2 = Mathf.RoundToInt(money * (playerController.isMultipleMoney ? 1f + crewSkill_Skill_1_2_Power : 0));
        int factorRush = Mathf.RoundToInt(money * (Random.value < stageValue_FollowerRushPercent ? 2f : 0));
        // Unlike the other bonuses, this one is a share of the whole current money, not of the
        // swipe. The factor is cut to thousandths, so 0.2505 becomes 250, and 1,000,000 money adds
        // 250,000.
        BigInteger factorCritical2 = Random.value < crewSkill_CriticalMoneyPercent ? this.money * (int)(crewSkill_CriticalMoneyFactor*1000) / 1000 : 0;
        int factorMoney = Mathf.RoundToInt(money * crewSkill_MoneyBonus);
        int factorRushBonus = Mathf.RoundToInt(money * (Random.value < crewSkill_RushBonusPercent ? 0.2f : 0f));
        int factorB = swipeLevel == 1 ? Mathf.RoundToInt(money * crewSkill_GradeB_Bonus) : 0;
        int factorA = swipeLevel == 2 ? Mathf.RoundToInt(money * crewSkill_GradeA_Bonus) : 0;
        // All parts go in through one assignment, so each swipe saves money and raises
        // eventAddMoney once.
        this.money += money + factorRap2 + factorRush + factorCritical2 + factorMoney + factorRushBonus + factorB + factorA;

        // 금
        int addGold = Random.value < crewSkill_CriticalGoldPercent ? crewSkill_CriticalGoldFactor : 0;
        // When no roll hits, this adds 0, which the gold setter ignores.
        gold += addGold;

        // 가챠
        int addGotcha = Random.value < crewSkill_CriticalGotchaPercent ? crewSkill_CriticalGotchaFactor : 0;
        // The getter reads the saved count and the setter writes the sum back, even when 0 is
        // added.
        gotcha += addGotcha;

        UIManager.instance.SetTextMoney();
    }

    public void AddFollowerFromCrew(int addFollower)
    {
        // The follower setter already raises eventAddFollower; the explicit call updates the
        // audience level and camera size directly as well.
        follower += addFollower;
        SetStageWithFollower();
    }

    public void SetStageObject(bool isGetted = false)
    {
        // Group i of objStageObject is paired with group i of objOldStageObject, and its saved
        // StageObject{i}Count shows that many children from the start. A count of 2 out of 4 shows
        // children 0 and 1 and hides 2 and 3.
        for(int i=0;i<objStageObject.transform.childCount;i++)
        {
            Transform stageObj = objStageObject.transform.GetChild(i);
            Transform oldStageObj = objOldStageObject.transform.GetChild(i);
            int count = ObscuredPrefs.GetInt(string.Format("StageObject{0}Count", i), 0);
            for(int j = 0; j < stageObj.childCount; j++)
            {
                bool isEn = count > j;
                // When isGetted is true, a GetItem effect appears only at children turning on in
                // this call, not at those already shown.
                if(isGetted && isEn && !stageObj.GetChild(j).gameObject.activeSelf)
                {
                    PoolManager.instance.ActivateObject("GetItem", stageObj.GetChild(j).position);
                }
                stageObj.GetChild(j).gameObject.SetActive(isEn);
                // A non-empty old group mirrors the new one, showing child j exactly where the
                // stage object is hidden. It needs at least as many children as the new group.
                if (oldStageObj.childCount > 0)
                {
                    oldStageObj.GetChild(j).gameObject.SetActive(!isEn);
                }
            }
        }
    }
}

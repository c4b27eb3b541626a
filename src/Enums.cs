/// <summary>
/// 게임 모드. 일반 플레이는 NORMAL 과 MONEY 두 이름으로 불리지만 같은 값이다.
/// </summary>
public enum GAME_TYPE
{
    NORMAL,
    MONEY = NORMAL,
    BATTLE,
}

/// <summary>
/// 배경. 스테이지 번호 순서, 마지막이 배틀.
/// </summary>
public enum BACKGROUND
{
    STAGE1,
    STAGE2,
    STAGE3,
    STAGE4,
    BATTLE,
}

/// <summary>
/// 크루 스킬. 이름이 언어 테이블의 키로도 쓰인다.
/// </summary>
public enum CREW_SKILL
{
    GAGE_POWER,
    SKILL_EFFECT_TIME,
    START_MONEY,
    CRITICAL_MONEY,
    SKILL_COOLTIME,
    MONEY_BONUS,
    CRITICAL_FOLLOWER,
    CRITICAL_GRADE_UPGRADE,
    RUSH_BONUS,
    B_GRADE_BONUS,
    START_FOLLOWER,
    A_GRADE_BONUS,
    SKILL_1_2_POWER,
    CRITICAL_GOLD,
    CRITICAL_GOTCHA,
    ROULETTE_BONUS,
    SKILL_EFFECT_TIME_MULTIPLE,
    CRITICAL_FOLLOWER_MULTIPLE,
}

/// <summary>
/// 크루 등급. GetCrew.arrSprite_Grade 의 인덱스.
/// </summary>
public enum CREW_GRADE
{
    NORMAL,
    RARE,
    EPIC,
    LEGEND,
}

public enum REWARDTYPE
{
    MONEY,
    GOLDBAR,
    FOLLOWER,
    GOTCHA,
}

public enum AD_REWARD_TYPE
{
    MONEY,
    SKILL,
}

public enum BUTTON_OPTION
{
    BGM,
    SFX,
    VIBE,
    CREDIT,
    TERM_PRIVACY,
}

/// <summary>
/// 메뉴 번호. MONEY 는 0번 메뉴(업그레이드).
/// </summary>
public enum SLOT_SET_TYPE
{
    MONEY,
}

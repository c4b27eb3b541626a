/*
 * Turns touch and swipe input into gauge progress, follower rewards, money effects and battle
 * damage. LateUpdate reads the pointer each frame and calls Attack on a new press and on each
 * frame a held pointer moves. In auto mode during the money game, it calls Attack every 0.04 s
 * instead. Attack rolls a swipe grade, fills the gauge and awards a follower at each split
 * threshold. When the gauge is full, Attack rolls split grades, blocks touch attacks through
 * isPlaying, and schedules ResetGageWithLevelUp half a second later. In battle mode Attack only
 * pushes the battle gauge, and ShowEffect doubles that push for one second after falling money is
 * sliced.
 */
using System.Collections;
using NS_BigInteger;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using TMPro;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    public Enemy target;
    public Animator animator;
    public float damage = 1f;
    public bool isSwiping;
    /// <summary>
    /// This holds the last pointer position that triggered Attack; a held swipe attacks again only
    /// once the pointer has moved off it.
    /// </summary>
    private Vector2 startTouchPos;

    public int normalMoneyBoosterFactor = 1;
    public int goldMoneyBoosterFactor = 1;

    /// <summary>
    /// These three arrays are indexed with Random.Range(0, 3), so each needs at least three
    /// entries.
    /// </summary>
    public ParticleSystem[] normalMoneyParticle;
    public ParticleSystem[] goldMoneyParticle;
    public ParticleSystem[] normalGoldMoneyParticle;

    /// <summary>
    /// 카메라가 흔들릴 수 있도록 하기 위한 변수
    /// </summary>
    public CameraController cameraController;

    public Animator aniAudience;

    public float gagePowerFactor = 1f;

    /// <summary>
    /// The alpha rises by 0.8 per second while swiping and falls at the same rate otherwise, so a
    /// full fade takes 1.25 s.
    /// </summary>
    private Color color_Gradation = new Color(1f, 1f, 1f, 0f);

    public ParticleSystem ps_Light;

    /// <summary>
    /// This holds how long the pointer has been held since the last rap clip was picked; at 2.975 s
    /// a new random clip is chosen.
    /// </summary>
    private float animationTime = 0f;

    /// <summary>
    /// When set, each money particle burst emits 4 particles instead of 1.
    /// </summary>
    public bool isMultipleMoney;
    /// <summary>
    /// When set, grade S (index 3) is forced for every roll, and tap particles come from
    /// normalGoldMoneyParticle.
    /// </summary>
    public bool isAllS;
    public bool isAddFollower;

    public bool isBattleStarted;
    public GameObject prefSliceEffect;
    public GameObject objPowerUp;

    /// <summary>
    /// This only acts in the money game. There, LateUpdate replaces touch input with timed Attacks,
    /// and money text spawns near the origin rather than at the pointer.
    /// </summary>
    public bool isAuto;

    public Transform trail;

    public Animator[] arrAnimatorUI;

    #region ### GAGE VARIABLE

    /// <summary>
    /// This gives the gauge size for each grade index 0–3 (C, B, A, S), in the same units as
    /// touchCount.
    /// </summary>
    public float[] maxGageValue = { 100f, 200f, 300f, 500f };
    /// <summary>
    /// The grade index is re-rolled on every money-mode Attack. It also indexes arrStringSwipeLevel
    /// and arrImage_GageLevel.
    /// </summary>
    public int swipeLevel = 0;
    /// <summary>
    /// 게이지가 풀게이지되는 횟수를 체크하기 위한 변수
    /// </summary>
    private int followerTouchCount = 0;
    private int followerTouchSkillCount = 0;
    /// <summary>
    /// An attack fires on the first frame the total passes 0.04 s, and the remainder is dropped. At
    /// 60 fps, 2 frames give 0.033 s and 3 frames give 0.05 s, so auto attacks every third frame.
    /// </summary>
    private float autoTime = 0f;
    /// <summary>
    /// This is false from the moment the gauge fills until ResetGageWithLevelUp runs. While it is
    /// false, touches still spawn hit effects but neither attack nor animate.
    /// </summary>
    private bool isPlaying = true;
    private bool isGageDowning = true;
    public char[] arrStringSwipeLevel = { 'C', 'B', 'A', 'S' };
    private IEnumerator iEnumeratorGageLevel;
    /// <summary>
    /// This multiplies battle gauge pushes: it is 1 normally and 2 for one second after slicing
    /// falling money.
    /// </summary>
    private int battlePowerFactor = 1;

    public bool isControlEnable = false;

    /// <summary>
    /// A random "hey" voice plays after this many full gauges. The count is re-rolled to 5–9 each
    /// time it is reached, because the upper bound of the integer Random.Range is exclusive.
    /// </summary>
    private int fullgageMaxCount = 5;

    /// <summary>
    /// This is the index of the next gauge split to light. It is advanced once per threshold
    /// crossed and reset to 0 on a new gauge.
    /// </summary>
    private int checkedCount;
    /// <summary>
    /// This is the fill fraction at which the next split lights. It steps by 0.25 on a four-split
    /// gauge and by 0.1 on a ten-split rush gauge.
    /// </summary>
    private float checkedPercent = 0.25f;

    #endregion

    /// <summary>
    /// This counts money-mode ShowEffect calls since the last tap particle burst.
    /// </summary>
    private int moneyParticleCount = 0;

    #region ### ADDMONEYTEXT VARIABLE

    private IEnumerator StopEffectIEnumerator;

    /// <summary>
    /// 심사위원들이 fullgageMaxCount번 누를때마다 말하기 위함
    /// </summary>
    private int fullgageCount = 0;

    #endregion

    /// <summary>
    /// 스와이프 강도 before
    /// </summary>
    private float touchCount = 0f;

    #region ### PROPERTIES
    /// <summary>
    /// These properties read slot row 0 on each access. The uint cast drops the fractional part.
    /// </summary>
    private uint addMoney
    {
        get
        {
            return (uint)UIManager.instance.arrSlot[0][0].finalValue;
        }
    }
    private float goldMoneyPercent
    {
        get
        {
            return UIManager.instance.arrSlot[0][1].finalValue;
        }
    }
    /// <summary>
    /// This is rolled by ResetGageWithLevelUp. A rush gauge has ten splits, lights splits 0–8 when
    /// full, and steps thresholds by 0.1.
    /// </summary>
    public bool isRush;
    private float criticalPercent
    {
        get
        {
            return UIManager.instance.arrSlot[0][3].finalValue;
        }
    }
    private float criticalPower
    {
        get
        {
            return UIManager.instance.arrSlot[0][4].finalValue;
        }
    }
    #endregion

    private void Awake()
    {
        // Touch control stays off until the opening has been finished once; on the first run,
        // Opening enables it directly.
        isControlEnable = ObscuredPrefs.GetBool("Opening", false);
    }

    private void LateUpdate()
    {
        if (!isControlEnable)
        {
            return;
        }

        // 오토플레이일 때
        if (isAuto && GameManager.instance.gameType == GAME_TYPE.MONEY)
        {
            autoTime += Time.deltaTime;

            if (autoTime > 0.04f)
            {
                autoTime = 0f;
                Attack(false);
            }

            // Returning here skips all touch handling while auto play runs.
            return;
        }

        if (Input.GetMouseButton(0))
        {
            // While the pointer is held and moving, a hit effect follows it every frame, even when
            // isPlaying is false.
            if (isSwiping && startTouchPos != (Vector2)Input.mousePosition)
            {
                // Input.mousePosition has z = 0, so adding 5.5 forward gives ScreenToWorldPoint a
                // depth of 5.5 units in front of the UI camera.
                Vector3 v_TouchWorldPos = UIManager.instance.uiCamera.ScreenToWorldPoint(Input.mousePosition + Vector3.forward * 5.5f);
                PoolManager.instance.ActivateObject("HitEffect", v_TouchWorldPos);
            }

            if (!isPlaying)
            {
                return;
            }

            animationTime += Time.deltaTime;

            if (animationTime >= 2.975f)
            {
                animationTime = 0f;
                animator.SetInteger("Rap", Random.Range(0, 3));
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            // A press over any UI element, including touch id 0, is ignored entirely: no effect,
            // no attack.
            if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject() ||
                UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(0))
            {
                return;
            }

            #region 터치시 효과 출력
            // 터치 잉크 이펙트 스폰
            Vector3 v_TouchWorldPos = UIManager.instance.uiCamera.ScreenToWorldPoint(Input.mousePosition + Vector3.forward * 5.5f);
            PoolManager.instance.ActivateObject("HitEffect", v_TouchWorldPos);

            #endregion

            if (!isPlaying)
            {
                return;
            }

            // #### TOUCH EVENT
            startTouchPos = Input.mousePosition;
            isSwiping = true;
            isGageDowning = false;

            // 스와이프 로직 처리
            Attack();

            // 애니메이션 처리
            animator.SetInteger("Rap", Random.Range(0, 3));
            animationTime = 0f;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            isSwiping = false;
            isGageDowning = true;
            animator.SetInteger("Rap", -1);
        }

        if (isSwiping)
        {
            // A held swipe attacks once per frame in which the pointer moved, so a still finger
            // does not attack. The position is updated after the attack, so the next frame is
            // compared against it.
            if (startTouchPos != (Vector2)Input.mousePosition)
            {
                Attack();
                startTouchPos = Input.mousePosition;
            }

            color_Gradation.a = Mathf.Clamp01(color_Gradation.a + 0.8f * Time.deltaTime);
            UIManager.instance.image_Gradation.color = color_Gradation;
        }
        else
        {
            color_Gradation.a = Mathf.Clamp01(color_Gradation.a - 0.8f * Time.deltaTime);
            UIManager.instance.image_Gradation.color = color_Gradation;
        }
    }

    /// <summary>
    /// 화면위치에 머니 텍스트 추가
    /// </summary>
    public void ShowEffect(BigInteger m, bool isCritical = false, bool isShowTouchEffect = true)
    {
        if (isShowTouchEffect && isCritical)
        {
            Vector3 v_TouchWorldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition) + Vector3.forward;
            PoolManager.instance.ActivateObject("CriticalEffect", v_TouchWorldPos);
        }

        // In battle, no money text or particles appear. The only effect is a raycast from the
        // pointer against the DropMoney layer, within 15 units.
        if (GameManager.instance.gameType == GAME_TYPE.BATTLE)
        {
            RaycastHit hitInfo;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitInfo, 15f, 1 << LayerMask.NameToLayer("DropMoney")))
            {
                hitInfo.transform.GetComponent<DropMoney>().Slice();
                Instantiate(prefSliceEffect, hitInfo.transform.position, Quaternion.identity);

                ps_Light.Play();

                battlePowerFactor = 2;
                objPowerUp.SetActive(true);

                // Any running timer is stopped before a new one starts, so repeated slices keep
                // the factor at 2 until one second after the last slice.
                if (StopEffectIEnumerator != null)
                {
                    StopCoroutine(StopEffectIEnumerator);
                }

                StopEffectIEnumerator = StopEffectCoroutine();
                StartCoroutine(StopEffectIEnumerator);
            }

            return;
        }

        moneyParticleCount++;
        // The burst interval shrinks with the slot 0 level, and Lerp clamps t. Level 0 bursts
        // every 20th call. Level 100 gives Lerp(20, 1, 0.5) = 10.5, which truncates to every 10th
        // call. Level 200 or more bursts on every call.
        int count = (int)Mathf.Lerp(20f, 1f, UIManager.instance.arrSlot[0][0].level / 200f);
        if (moneyParticleCount >= count)
        {
            moneyParticleCount = 0;

            if (isAllS)
            {
                normalGoldMoneyParticle[Random.Range(0, 3)].Emit(isMultipleMoney ? 4 : 1);
            }
            else
            {
                normalMoneyParticle[Random.Range(0, 3)].Emit(isMultipleMoney ? 4 : 1);
            }
        }

        ShowAddMoneyText(m, isCritical);
    }

    /// <summary>
    /// 사성보드 빛 등장 코루틴
    /// </summary>
    private IEnumerator StopEffectCoroutine()
    {
        yield return new WaitForSeconds(1f);
        ps_Light.Stop();
        battlePowerFactor = 1;
        objPowerUp.SetActive(false);
    }

    public void ShowGoldEffect(BigInteger m, bool isCritical = false)
    {
        // Unlike ShowEffect, this emits on every call, with no counter and no game-type check. The
        // text still appears only in money mode.
        goldMoneyParticle[Random.Range(0, 3)].Emit(isMultipleMoney ? 4 : 1);

        ShowAddMoneyText(m, isCritical);
    }

    public void ShowAddMoneyText(BigInteger m, bool isCritical = false)
    {
        // Money text appears only in the money game; in other modes this method does nothing.
        if (GameManager.instance.gameType == GAME_TYPE.MONEY)
        {
            Vector3 v_pos;

            if (isAuto)
            {
                // In auto mode no pointer position is used, so the text scatters within 1.5 units
                // of the origin, one unit forward.
                v_pos = Vector3.zero + Vector3.forward + (Vector3)Random.insideUnitCircle * 1.5f;
            }
            else
            {
                v_pos = Camera.main.ScreenToWorldPoint(Input.mousePosition) + Vector3.forward + (Vector3)Random.insideUnitCircle;
            }

            Transform textObject = PoolManager.instance.ActivateObject("AddMoneyText", v_pos);
            // If the pool returns null, no text is shown.
            if (textObject != null)
            {
                TextMeshPro tmp = textObject.GetComponentInChildren<TextMeshPro>();
                tmp.text = string.Format("+{0}", GameManager.instance.GetMoneyStr(m));
                // Critical hits show orange text at full scale; other hits show white text at half
                // scale.
                tmp.color = isCritical ? new Color(1f, 0.69f, 0.01f) : Color.white;
                textObject.localScale = isCritical ? Vector3.one : Vector3.one * 0.5f;
            }
        }
    }

    /// <summary>
    /// 스와이프 시 호출되는 함수
    /// </summary>
    public void Attack(bool isShowTouchEffect = true)
    {
        // 배틀중에는 플레이어 게이지만 채운다. 떨어지는 돈을 자르면 1초간 2배.
        if (GameManager.instance.gameType == GAME_TYPE.BATTLE)
        {
            // A battle swipe needs the battle to have started and a target. It pushes rapSkill
            // times battlePowerFactor, and when SetGage returns true the target's Death is called.
            if (isBattleStarted && target != null)
            {
                // Zero money is passed because, in battle mode, ShowEffect only runs the slice
                // raycast.
                ShowEffect(0, false, isShowTouchEffect);
                if (GameManager.instance.backgroundController.battleGage_Player.SetGage(GameManager.instance.rapSkill * battlePowerFactor))
                {
                    target.Death();
                }
            }
            return;
        }

        // 스와이프 레벨
        #region ### SWIPE LEVEL SET
        if (isAllS)
        {
            swipeLevel = 3;
        }
        else
        {
            // One uniform draw is checked against cumulative thresholds from slot 6's value v.
            // Below 0.033v gives S, below 0.333v gives A, and below v gives B. Otherwise a second
            // draw against stageValue_CtoS plus the crew bonus gives S, else C. For v = 0.3, a
            // draw of 0.005 gives S, 0.05 gives A, 0.2 gives B, and 0.5 goes to the second draw.
            float f_Rand = Random.value;
            if (f_Rand < UIManager.instance.arrSlot[0][6].finalValue * 0.033f)
            {
                swipeLevel = 3;
            }
            else if (f_Rand < UIManager.instance.arrSlot[0][6].finalValue * 0.333f)
            {
                swipeLevel = 2;
            }
            else if (f_Rand < UIManager.instance.arrSlot[0][6].finalValue)
            {
                swipeLevel = 1;
            }
            else
            {
                swipeLevel = (Random.value < GameManager.instance.stageValue_CtoS + GameManager.instance.crewSkill_CriticalGradeUpgradePercent) ? 3 : 0;
            }
        }
        #endregion

        // 현제 스와이프 레벨 이후 처리
        #region ### WHEN CURRENT SWIPELEVEL IS CHECKED.
        float f_currentMax = maxGageValue[swipeLevel];

        if (touchCount < f_currentMax)
        {
            // Each attack adds slot 1's value times the sum of gagePowerFactor, the stage gauge
            // factor and the crew gauge power, times frame time and 20. With value 2, factors 1 +
            // 0.5 + 0 and a 1/60 s frame, that is 2 × 1.5 × (1/60) × 20 = 1 unit. Because of the
            // frame-time term, the gain per attack depends on the frame rate.
            touchCount += (UIManager.instance.arrSlot[0][1].finalValue * gagePowerFactor +
                            UIManager.instance.arrSlot[0][1].finalValue * GameManager.instance.stageValue_GageFactor +
                            UIManager.instance.arrSlot[0][1].finalValue * GameManager.instance.crewSkill_GagePower) * Time.deltaTime * 20f;

            UIManager.instance.image_GageFill.fillAmount = touchCount / f_currentMax;

            if (touchCount >= f_currentMax)
            {
                // On a full gauge, a grade is rolled for splits 0–2, or 0–8 on a rush gauge. Each
                // roll uses the same rules as swipeLevel, and each split is lit with its letter.
                for (int i = 0; i < (isRush ? 9 : 3); i++)
                {
                    int level = 0;
                    if (isAllS)
                    {
                        level = 3;
                    }
                    else
                    {
                        float f_Rand = Random.value;
                        if (f_Rand < UIManager.instance.arrSlot[0][6].finalValue * 0.033f)
                        {
                            level = 3;
                        }
                        else if (f_Rand < UIManager.instance.arrSlot[0][6].finalValue * 0.333f)
                        {
                            level = 2;
                        }
                        else if (f_Rand < UIManager.instance.arrSlot[0][6].finalValue)
                        {
                            level = 1;
                        }
                        else
                        {
                            level = (Random.value < GameManager.instance.stageValue_CtoS + GameManager.instance.crewSkill_CriticalGradeUpgradePercent) ? 3 : 0;
                        }
                    }
                    UIManager.instance.SetGageSplitOn(i, arrStringSwipeLevel[level].ToString(), true);
                }

                // Touch attacks are blocked until ResetGageWithLevelUp runs 0.5 s later.
                isPlaying = false;

                UIManager.instance.ps_GageFull.Play();

                UIManager.instance.obj_GageFullLevel.SetActive(true);
                // The full-gauge badge shows the grade of the attack that filled the gauge, not
                // the split grades rolled above.
                UIManager.instance.obj_GageFullLevel.GetComponent<Image>().sprite = UIManager.instance.arrImage_GageLevel[swipeLevel];
                UIManager.instance.obj_GageFullLevel.GetComponent<Image>().SetNativeSize();

                Vector3 v_Pos = UIManager.instance.ps_GageFull.transform.position;

                // Grade S emits 15 gold particles. Other grades emit normal particles: 5 for C, 10
                // for B and 20 for A.
                if (swipeLevel == 3)
                {
                    ParticleSystem ps = PoolManager.instance.ActivateObject("GoldMoneyParticle", v_Pos).GetComponent<ParticleSystem>();
                    ps.randomSeed = (uint)Random.Range(0, int.MaxValue);
                    ps.Emit(15);

                    SoundManager.instance.Play("sound_effect_beat_1");
                    SoundManager.instance.PlayOnlyOnce("sound_effect_cheering", false);
                }
                else
                {
                    int count = 5;
                    switch (swipeLevel)
                    {
                        case 1:
                            count = 10;
                            break;
                        case 2:
                            count = 20;
                            break;
                    }

                    ParticleSystem ps = PoolManager.instance.ActivateObject("NormalMoneyParticle", v_Pos).GetComponent<ParticleSystem>();
                    ps.randomSeed = (uint)Random.Range(0, int.MaxValue);
                    ps.Emit(count);

                    SoundManager.instance.Play("sound_effect_beat_2");
                }

                // Vibration defaults to on. Its strength follows the grade: light for C, medium
                // for B and A, heavy for S.
                if (ObscuredPrefs.GetBool("VIBE", true))
                {
                    switch (swipeLevel)
                    {
                        case 0:
                            iOSHapticController.instance.TriggerImpactLight();
                            break;
                        case 1:
                        case 2:
                            iOSHapticController.instance.TriggerImpactMedium();
                            break;
                        case 3:
                            iOSHapticController.instance.TriggerImpactHeavy();
                            break;
                    }
                }

                // The filling attack also awards a follower of its own grade.
                GameManager.instance.AddFollower(swipeLevel);
                cameraController.Shake(0.3f);

                if (GetGoldOnRouletteBuff())
                {
                    Vector3 goldPos = UIManager.instance.arrImage_GageSplit[checkedCount].transform.position;
                    PoolManager.instance.ActivateObject("Gold", goldPos);
                }

                // Invoke looks the method up by its string name, so renaming ResetGageWithLevelUp
                // would stop the delayed reset without a compile error.
                Invoke("ResetGageWithLevelUp", 0.5f);

                if (iEnumeratorGageLevel != null)
                {
                    // 꽉찼으므로, 게이지 레벨 갱신 코루틴 일시정지
                    StopCoroutine(iEnumeratorGageLevel);
                    iEnumeratorGageLevel = null;
                }

                SoundManager.instance.Play("sound_effect_beat_3");
                fullgageCount++;

                if (fullgageCount >= fullgageMaxCount)
                {
                    fullgageMaxCount = Random.Range(5, 10);
                    fullgageCount = 0;

                    SoundManager.instance.PlayRandom("hey", false);
                }
            }
            else if (touchCount >= f_currentMax * checkedPercent)
            {
                // Each Attack lights at most one split, because of the else-if. A large jump past
                // several thresholds lights them over the following attacks. Follower, shake,
                // threshold step and effects happen only when SetGageSplitOn returns true.
                if (UIManager.instance.SetGageSplitOn(checkedCount, arrStringSwipeLevel[swipeLevel].ToString(), true))
                {
                    GameManager.instance.AddFollower(swipeLevel);
                    cameraController.Shake(0.3f);

                    // The step must match the values set in ResetGageWithLevelUp.
                    checkedPercent += isRush ? 0.1f : 0.25f;
                    // On a normal gauge, splits light at 0.25, 0.5 and 0.75 of the rolled size.
                    // The step to 1.0 is never reached here, because the full-gauge branch takes
                    // that case first.
                    checkedCount++;
                    
                    if (GetGoldOnRouletteBuff())
                    {
                        // checkedCount is read after the increment, so the gold appears at the
                        // position of the next split, not the one just lit.
                        Vector3 goldPos = UIManager.instance.arrImage_GageSplit[checkedCount].transform.position;
                        PoolManager.instance.ActivateObject("Gold", goldPos);
                    }

                    switch (swipeLevel)
                    {
                        case 0:
                        case 1:
                        case 2:
                            SoundManager.instance.Play("sound_effect_beat_2");
                            break;
                        case 3:
                            SoundManager.instance.Play("sound_effect_beat_1");
                            SoundManager.instance.PlayOnlyOnce("sound_effect_cheering", false);
                            break;
                    }

                    if (ObscuredPrefs.GetBool("VIBE", true))
                    {
                        switch (swipeLevel)
                        {
                            case 0:
                                iOSHapticController.instance.TriggerImpactLight();
                                break;
                            case 1:
                            case 2:
                                iOSHapticController.instance.TriggerImpactMedium();
                                break;
                            case 3:
                                iOSHapticController.instance.TriggerImpactHeavy();
                                break;
                        }
                    }
                }
            }
        }
        #endregion
    }

    public bool GetGoldOnRouletteBuff()
    {
        // Zero means the buff is absent. Values above 10 give a 3% chance per call, and positive
        // values up to 10 give 4%. Any other value returns false. This is rolled once per split
        // lit and once per full gauge.
        if (GameManager.instance.rouletteValue_GetGoldOnSwipe == 0)
        {
            return false;
        }

        float r = Random.value;

        if (GameManager.instance.rouletteValue_GetGoldOnSwipe > 10)
        {
            if (r < 0.03f)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (GameManager.instance.rouletteValue_GetGoldOnSwipe > 0)
        {
            if (r < 0.04f)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        
        return false;
    }

    /// <summary>
    /// This runs 0.5 s after a full gauge. Rush is rolled with a chance of slot 7's value as a
    /// percent, so a value of 5 gives 5%. The method then rebuilds 10 or 4 splits, swaps the frame
    /// sprite, plays the matching frame animation, and resets the threshold state to suit the new
    /// gauge.
    /// </summary>
    private void ResetGageWithLevelUp()
    {
        swipeLevel = 3;
        touchCount = 0f;
        UIManager.instance.image_GageFill.fillAmount = 0f;

        // 레어게이지, 노말게이지
        isRush = Random.value < UIManager.instance.arrSlot[0][7].finalValue * 0.01f;

        UIManager.instance.SetGageSplit(isRush ? 10 : 4);

        UIManager.instance.obj_GageFullLevel.SetActive(false);

        UIManager.instance.image_GageFrame.sprite = UIManager.instance.arrSprite_GageFrame[isRush ? 1 : 0];

        if (isRush)
        {
            UIManager.instance.ps_GageRush.Play();
            UIManager.instance.image_GageFrame.transform.parent.GetComponent<Animator>().SetTrigger("BBoing");

            UIManager.instance.PlayMoveText();
        }
        else
        {
            UIManager.instance.image_GageFrame.transform.parent.GetComponent<Animator>().SetTrigger("Reverse");
        }

        checkedPercent = isRush ? 0.1f : 0.25f;
        checkedCount = 0;
        // This is set last, after all gauge state is reset, so the next touch attack starts on a
        // fresh gauge.
        isPlaying = true;
    }

    /// <summary>
    /// This resets fill and shows ten splits but leaves isRush, checkedPercent, checkedCount and
    /// isPlaying unchanged.
    /// </summary>
    private void ResetGageWithLevelDown()
    {
        swipeLevel = 3;
        touchCount = 0f;
        UIManager.instance.image_GageFill.fillAmount = 0f;

        UIManager.instance.SetGageSplit(10);

        UIManager.instance.obj_GageFullLevel.SetActive(false);
    }

    public void SetAnimationController(int skinLevel)
    {
        // The controller is loaded from a Resources path built from skinLevel. If nothing is
        // found, the as-cast yields null and the animator gets no controller.
        string animPath = string.Format("Animation/PlayerController{0}", skinLevel);

        animator.runtimeAnimatorController = Resources.Load(animPath) as RuntimeAnimatorController;
    }
}

/*
 * Runs one skill button. Pressing it turns on a flag on GameManager.instance.playerController for
 * an effect period, then shows a cooldown sweep until a stored completion time. Press and
 * completion times are kept in ObscuredPrefs as strings, so IsCooltime can resume a cooldown when
 * the button is enabled again. EffectCoroutine and CooltimeCoroutine run side by side, and the
 * cooldown one waits for the effect length first. Reset clears the stored completion time and ends
 * the effect. Each skill also keeps a booster count clamped to 0–9.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using TMPro;

public class Button_Skill : MonoBehaviour
{
    public int skillNum;
    public float cooltime;
    public float skillEffectTime = 10;

    [Header("Link")]
    public Button button;
    public GameObject objHilight;
    public GameObject objWhiteBackground;
    public GameObject objCooldownCompleteBackground;
    public GameObject objLock;
    public GameObject objAD;
    public Image image_Background;
    public Image image_FillAmount;
    public TextMeshProUGUI text;
    public ParticleSystem ps_Heart;
    public ParticleSystem ps_DropMoney;
    public TextMeshProUGUI text_Booster;

    DateTime pressedTime;
    DateTime completeTime;

    /// <summary>
    /// If the stored completion time is still ahead, this restarts only the cooldown sweep, with no
    /// delay; the effect is not restarted.
    /// </summary>
    private void OnEnable()
    {
        if (this.IsCooltime())
        {
            SetCooltime(cooltime);
        }
        SetLock();
        SetBoosterCount();
    }

    /// <summary>
    /// Skills 0 and 1 are always usable. Skills 2 and 3 follow the Skill{n}Unlocked pref and show
    /// the white background only when unlocked and not cooling down. Any other skill number is left
    /// untouched.
    /// </summary>
    public void SetLock()
    {
        switch (skillNum)
        {
            case 0:
            case 1:
                objLock.SetActive(false);
                button.interactable = true;
                objWhiteBackground.SetActive(true);
                break;
            case 2:
            case 3:
                bool isUnlocked = ObscuredPrefs.GetBool($"Skill{skillNum}Unlocked", false);
                objLock.SetActive(!isUnlocked);
                button.interactable = isUnlocked;
                objWhiteBackground.SetActive(isUnlocked && !IsCooltime());
                break;
        }   
    }

    public void AddBooster(int count)
    {
        // Clamping after the add also floors the count at 0. For example, 8 + 3 stores 9 and 2 − 5
        // stores 0.
        int boosterCount = ObscuredPrefs.GetInt($"Skill{skillNum}Booster", 0);
        boosterCount += count;
        boosterCount = Mathf.Clamp(boosterCount, 0, 9); // 최대 수량은 9개로
        ObscuredPrefs.SetInt($"Skill{skillNum}Booster", boosterCount);
        SetBoosterCount();
    }

    public void SetBoosterCount()
    {
        int count = ObscuredPrefs.GetInt($"Skill{skillNum}Booster", 0);
        text_Booster.text = count.ToString();
    }

    /// <summary>
    /// Also reloads the pressedTime and completeTime fields from prefs, which SetCooltime then
    /// passes to the sweep, so OnEnable must call this first.
    /// </summary>
    bool IsCooltime()
    {
        pressedTime = DateTime.Parse(ObscuredPrefs.GetString("Skill" + skillNum + "PressedTime", DateTime.MaxValue.ToString()));
        completeTime = DateTime.Parse(ObscuredPrefs.GetString("Skill" + skillNum + "CompleteTime", DateTime.MinValue.ToString()));

        // A missing key defaults to DateTime.MinValue, and Reset writes that same value, so a
        // MinValue year means no cooldown.
        if (completeTime.Year == DateTime.MinValue.Year)
        {
            return false;
        }
        else
        {
            if (DateTime.Now.Subtract(completeTime).TotalSeconds < 0)
                return true;
            else
                return false;
        }
    }

    /// <summary>
    /// startTime takes that many seconds off the cooldown. A press during a cooldown only opens the
    /// reset offer.
    /// </summary>
    public void Press(float startTime = 0)
    {
        if (IsCooltime())
        {
            UIManager.instance.ShowCooldownReset(skillNum);
            return;
        }

        pressedTime = DateTime.Now;
        // The cooldown is cooltime minus startTime minus the two factor shares. With cooltime 60,
        // startTime 0, stage factor 0.1 and crew 0.2, it is 60 − 6 − 12 = 42 seconds.
        completeTime = DateTime.Now.AddSeconds(cooltime - startTime - cooltime * GameManager.instance.stageValue_SkillCooltimeFactor - cooltime * GameManager.instance.crewSkill_SkillCooltime);
        // Times are written with DateTime.ToString and read back with DateTime.Parse, and both use
        // the current culture.
        ObscuredPrefs.SetString("Skill" + skillNum + "PressedTime", pressedTime.ToString());
        ObscuredPrefs.SetString("Skill" + skillNum + "CompleteTime", completeTime.ToString());
        // The delay equals the effect length that EffectCoroutine computes with its default
        // booster of 1, so the sweep starts as the effect ends.
        SetCooltime(cooltime, startTime, (skillEffectTime + GameManager.instance.stageValue_SkillEffectAddTime + GameManager.instance.crewSkill_SkillEffectTime) * GameManager.instance.crewSkill_SkillEffectTimeMultiple);
        StartCoroutine(EffectCoroutine());

        SoundManager.instance.PlayOnlyOnce("sound_effect_multiple_airhorn");
    }

    /// <summary>
    /// Hides the ready backgrounds and starts the sweep from the pressedTime and completeTime
    /// fields, which Press or IsCooltime must set first.
    /// </summary>
    public void SetCooltime(float totalTime, float startTime = 0, float delay = 0)
    {
        image_Background.gameObject.SetActive(true);
        objWhiteBackground.SetActive(false);
        objCooldownCompleteBackground.SetActive(false);
        StartCoroutine(this.CooltimeCoroutine(pressedTime, completeTime, delay));
    }

    /// <summary>
    /// Called by CooldownReset after a rewarded video. It writes MinValue as the completion time so
    /// IsCooltime returns false, and restores the ready look.
    /// </summary>
    public void Reset()
    {
        // This also stops a running effect loop, so EndEffect below clears its flag. SetLock then
        // re-enables the button that EffectCoroutine disabled.
        StopAllCoroutines();

        ObscuredPrefs.SetString("Skill" + skillNum + "CompleteTime", DateTime.MinValue.ToString());
        SetLock();
        image_FillAmount.fillAmount = 0;
        text.gameObject.SetActive(false);
        objAD.SetActive(false);
        image_Background.gameObject.SetActive(false);
        objCooldownCompleteBackground.SetActive(true);

        EndEffect();
    }

    IEnumerator CooltimeCoroutine(DateTime pressedTime, DateTime completeTime, float delay = 0)
    {
        if (delay > 0) // 스킬 발동 이후 쿨타임 시작 시간 딜레이 체크
            yield return new WaitForSeconds(delay);

        objAD.SetActive(true);

        float t = 0f;
        // Remaining time is divided by the full length, so after a delay the fill starts part-way.
        // With a 42 s cooldown and a 10 s delay, it starts near 32/42 ≈ 0.76 and falls to 0.
        float totalTime = (float)completeTime.Subtract(pressedTime).TotalSeconds;
        // t starts at 0, so the loop runs at least once. It ends on the first frame after the
        // completion time has passed.
        while (t >= 0f)
        {
            t = (float)completeTime.Subtract(DateTime.Now).TotalSeconds;
            image_FillAmount.fillAmount = t / totalTime;
            yield return null;
        }

        image_FillAmount.fillAmount = 0;
        objAD.SetActive(false);
        image_Background.gameObject.SetActive(false);
        objWhiteBackground.SetActive(true);
        objCooldownCompleteBackground.SetActive(true);
    }

    /// <summary>
    /// Disables the button, turns on this skill's flag, fills the bar from 0 toward 1 over the
    /// effect period, then undoes the flag and re-enables the button.
    /// </summary>
    IEnumerator EffectCoroutine(float boosterTime = 1f)
    {
        button.interactable = false;
        switch (skillNum)
        {
            case 0:
                GameManager.instance.playerController.isMultipleMoney = true;
                ps_DropMoney.Play();
                break;
            case 1:
                GameManager.instance.playerController.isAddFollower = true;
                break;
            case 2:
                GameManager.instance.playerController.isAllS = true;
                break;
            case 3:
                // Skill 3 triples gagePowerFactor, and EndEffect sets it back to 1.
                GameManager.instance.playerController.gagePowerFactor = 3.0f;
                break;
        }

        float t = 0;
        // Multiplies the field itself, so any change carries over to later presses. With the
        // default of 1, it stays the same.
        skillEffectTime *= boosterTime;
        float totalEffectTime = (skillEffectTime + GameManager.instance.stageValue_SkillEffectAddTime + GameManager.instance.crewSkill_SkillEffectTime) * GameManager.instance.crewSkill_SkillEffectTimeMultiple; //  스테이지 지속시간 증가 버프+ 스킬 지속시간 증가 + 스킬지속시간 배율
        // Example: a base of 10, a stage bonus of 2, a crew bonus of 3 and a multiple of 1.5 give
        // (10 + 2 + 3) × 1.5 = 22.5 seconds.
        while (t < totalEffectTime)
        {
            image_FillAmount.fillAmount = t / totalEffectTime;
            t += Time.deltaTime;
            yield return null;
        }

        EndEffect();
        button.interactable = true;
    }

    private void OnDisable()
    {
        // Hiding the button stops its effect coroutine, so the effect ends here too.
        EndEffect();
    }

    /// <summary>
    /// Writes the off value for this skill's flag whether or not an effect is running, as happens
    /// from OnDisable or Reset.
    /// </summary>
    void EndEffect()
    {
        switch (skillNum)
        {
            case 0:
                GameManager.instance.playerController.isMultipleMoney = false;
                ps_DropMoney.Stop();
                break;
            case 1:
                GameManager.instance.playerController.isAddFollower = false;
                break;
            case 2:
                GameManager.instance.playerController.isAllS = false;
                break;
            case 3:
                GameManager.instance.playerController.gagePowerFactor = 1.0f;
                break;
        }
    }
}

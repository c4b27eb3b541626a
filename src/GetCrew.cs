using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using CodeStage.AntiCheat.ObscuredTypes;
using NS_BigInteger;

/// <summary>
/// Plays the crew-card reveal animation and, after its delays, saves the new card count and level.
/// </summary>
public class GetCrew : MonoBehaviour
{
    public Animator ani;

    [Header("Link")]
    public GameObject[] arrObj_Crew;
    public Image image_Grade;
    public Sprite[] arrSprite_Grade;
    public TextMeshProUGUI text_Name;
    public TextMeshProUGUI text_Subtitle;
    public TextMeshProUGUI text_Level;
    public TextMeshProUGUI text_Count;
    public Image image_StackFill;

    /// <summary>
    /// 크루 카드 획득 세팅
    /// </summary>
    /// <param name="num">슬롯 번호</param>
    /// <param name="level">현 강화레벨</param>
    /// <param name="count">현재 소지 개수</param>
    /// <param name="addCount">추가 획득 개수</param>
    public void Set(int num, int level, int count, int addCount)
    {
        // Stops coroutines from a previous reveal so that two fills do not race to save the same
        // crew.
        StopAllCoroutines();

        for (int i = 0; i < arrObj_Crew.Length; i++)
        {
            arrObj_Crew[i].SetActive(i == num);
        }

        // 등급 이미지
        image_Grade.sprite = arrSprite_Grade[(int)GameManager.instance.arrCrewMember[num].grade];

        // 등급 이미지 사이즈
        image_Grade.SetNativeSize();

        // 크루 이름
        text_Name.text = UIManager.instance.jsonDataLanguage[0][string.Format("MENU2_SLOT{0}_TITLE", num)].ToString();

        // 크루 서브 타이틀
        text_Subtitle.text = ((Slot_CrewUpgrade)UIManager.instance.arrSlot[2][num]).GetSubtitleText();

        // 레벨
        text_Level.text = string.Format("LV.{0}", level == 0 ? 1 : level);

        // 카드 숫자
        text_Count.text = string.Format("{0}/{1}", count, level == 0 ? 1 : level);

        // 채워진 량
        image_StackFill.fillAmount = (float)count / (level == 0 ? 1 : level);

        // 현재 강화된 상태이면
        if (level > 0)
        {
            // New crews take a separate path with no bar animation.
            StartCoroutine(FillamountCoroutine(num, count, level, addCount));
        }

        // 신규 확보면
        else
        {
            StartCoroutine(NewCrewCoroutine());
        }

        // 사운드 재생
        StartCoroutine(PlaySoundCoroutine(num));

        // 애니메이션 재생
        ani.SetTrigger("Get");
    }

    /// <summary>
    /// Example: count 2, level 3, addCount 2 animates 2/3 to 4/3, then levels up to 1/4.
    /// </summary>
    private IEnumerator FillamountCoroutine(int num, int count, int level, int addCount)
    {
        // 채워지기 전 대기 시간
        yield return new WaitForSeconds(5.5f);

        float t = 0;
        float value1 = (float)count / level;
        // From here on, count holds the total after the new cards are added.
        count += addCount;
        float value2 = (float)count / level;

        // The lerp runs for about one second, at the game's frame rate.
        while (t < 1.0f)
        {
            t += Time.deltaTime;

            // 숫자 표기
            text_Count.text = string.Format("{0}/{1}", Mathf.FloorToInt(Mathf.Lerp(count - addCount, count, t)), level);

            // 게이지 채우기
            image_StackFill.fillAmount = Mathf.Lerp(value1, value2, t);

            yield return null;
        }

        // 게이지 채우기 보정
        image_StackFill.fillAmount = value2;

        // 만땅 되면
        if (count >= level && level < ((Slot_CrewUpgrade)UIManager.instance.arrSlot[2][num]).crewData.maxLevel)
        {
            // 강화해주고
            count -= level;
            // At most one level-up per reveal; leftover cards stay stored even if they reach the
            // new level.
            level++;

            // 게이지 채우기
            image_StackFill.fillAmount = (float)count / level;

            // 레벨 표시
            text_Level.text = string.Format("LV.{0}", level);

            // 서브 타이틀 갱신
            text_Subtitle.text = ((Slot_CrewUpgrade)UIManager.instance.arrSlot[2][num]).GetSubtitleText();
        }

        // 숫자 표기
        text_Count.text = string.Format("{0}/{1}", count, level);

        // 최종 강화 데이터 저장
        ObscuredPrefs.SetInt(string.Format("Crew{0}CardCount", num), count);
        // Saving happens only after the wait and the animation, so closing the view early skips
        // the save.
        ObscuredPrefs.SetInt(string.Format("Crew{0}UpgradeLevel", num), level);

        // 크루 이미지 갱신
        GameManager.instance.SetCrew(true);

        // 크루 활성화 이미지 갱신
        UIManager.instance.Show(2);
    }

    /// <summary>
    /// A new crew saves nothing here; it only refreshes the crew display after the animation.
    /// </summary>
    private IEnumerator NewCrewCoroutine()
    {
        // 대기 시간
        yield return new WaitForSeconds(4.2f);

        // 크루 이미지 갱신
        GameManager.instance.SetCrew(true);

        // 크루 활성화 이미지 갱신
        UIManager.instance.Show(2);
    }

    /// <summary>
    /// Crew numbers below 14 get the single airhorn and the rest get the multiple airhorn.
    /// </summary>
    private IEnumerator PlaySoundCoroutine(int crewNum)
    {
        // 재생 전 대기 시간
        yield return new WaitForSeconds(4.0f);

        // 크루별 사운드
        if (crewNum < 14)
        {
            // 호출형 크루
            SoundManager.instance.Play("sound_effect_airhorn");
        }
        else
        {
            // 보스 크루
            SoundManager.instance.Play("sound_effect_multiple_airhorn");
        }
    }

    /// <summary>
    /// Has no callers in these files and plays a fixed sound.
    /// </summary>
    public void PlayBeatSound()
    {
        SoundManager.instance.Play("sound_effect_beat_2");
    }
}

/*
 * Shows a stage marker in one of three states, based on the saved StageLevel, and turns a tap on
 * it into a stage switch or an unlock popup. Refresh runs on each enable. A stageNum at or below
 * StageLevel is unlocked, exactly one above is the next unlockable stage with a lock icon and
 * orange outline, and anything higher is greyed out. OnMouseDown records the press position, and
 * OnMouseUp acts only if the pointer moved less than 10 pixels, so drags are ignored.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class StageSelect : MonoBehaviour
{
    /// <summary>
    /// 스테이지 잠금 확인 변수
    /// </summary>
    public bool isUnlocked;

    /// <summary>
    /// 스테이지 숫자
    /// </summary>
    public int stageNum;

    

    /// <summary>
    /// 잠금 해제 이미지
    /// </summary>
    public Sprite sprite_Unlock;

    /// <summary>
    /// 잠금 이미지
    /// </summary>
    public Sprite sprite_Lock;

    /// <summary>
    /// 외곽선 object
    /// </summary>
    public GameObject objOutline;

    /// <summary>
    /// 잠금 object
    /// </summary>
    public GameObject objLock;

    private void OnEnable()
    {
        Refresh();
    }

    /// <summary>
    /// 스테이지 잠금 업데이트
    /// </summary>
    public void Refresh()
    {
        // With StageLevel 2, stages 0–2 are unlocked, stage 3 is next-unlockable, and stage 4 and
        // up are greyed. A missing key counts as 0.
        isUnlocked = ObscuredPrefs.GetInt("StageLevel", 0) >= stageNum;

        if (isUnlocked)
        {
            GetComponent<SpriteRenderer>().color = Color.white;

            objOutline.SetActive(true);
            objOutline.GetComponent<SpriteRenderer>().color = Color.white;

            objLock.SetActive(false);

            isNextUnlockStage = false;
        }
        else if (ObscuredPrefs.GetInt("StageLevel", 0) == stageNum - 1)
        {
            GetComponent<SpriteRenderer>().color = Color.white;

            objLock.SetActive(true);

            objOutline.SetActive(true);
            objOutline.GetComponent<SpriteRenderer>().color = new Color(1f, 0.69f, 0.01f);

            isNextUnlockStage = true;
        }
        else
        {
            GetComponent<SpriteRenderer>().color = Color.gray;
            objLock.SetActive(false);
            objOutline.SetActive(false);

            isNextUnlockStage = false;
        }
    }

    private Vector3 touchPos;
    /// <summary>
    /// This is written by Refresh and read by OnMouseUp. It is true only for the stage directly
    /// after the highest unlocked one.
    /// </summary>
    private bool isNextUnlockStage = false;

    private void OnMouseDown()
    {
        // A press is ignored when the pointer, touch 0 or touch 1 is over a UI element.
        if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject() ||
            UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(0) ||
            UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(1))
        {
            return;
        }

        touchPos = Input.mousePosition;
    }

    private void OnMouseUp()
    {
        if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject() ||
            UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(0) ||
            UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(1))
        {
            return;
        }

        // 10 pixels is the tap tolerance. A release farther from the press is treated as a drag
        // and does nothing.
        if (Vector3.Distance(touchPos, Input.mousePosition) < 10f)
        {
            if (isUnlocked)
            {
                GameManager.instance.backgroundController.SetBackground((BACKGROUND)stageNum);
                UIManager.instance.SetMenuSlots((int)SLOT_SET_TYPE.MONEY);

                // The music name uses stageNum + 1, so stage 0 plays sound_bgm_stage1. The chosen
                // stage is saved as CurrentStage.
                SoundManager.instance.ChangeBGM(string.Format("sound_bgm_stage{0}", stageNum + 1));
                ObscuredPrefs.SetInt("CurrentStage", stageNum);
            }
            else if (isNextUnlockStage)
            {
                // Only the next-unlockable stage opens the unlock popup; greyed stages ignore
                // taps.
                UIManager.instance.panel_PopupUnlock.SetActive(true);
                UIManager.instance.panel_PopupUnlock.GetComponent<UnlockPopup>().Set(1, stageNum);
            }
        }
    }
}

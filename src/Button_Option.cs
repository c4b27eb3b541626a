/*
 * Drives an on/off toggle for one option, chosen by eOption, whose value is stored in
 * ObscuredPrefs under BGM, SFX or VIBE and defaults to on. OnEnable loads the stored value into
 * the visuals. Click_Button flips the stored value and redraws, and for BGM it also pauses or
 * resumes music through SoundManager. CREDIT and TERM_PRIVACY clicks change nothing here.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;
using TMPro;

public class Button_Option : MonoBehaviour
{
    public BUTTON_OPTION eOption;
    public Image image_Background;
    public GameObject objOn;
    public GameObject objOff;
    /// <summary>
    /// Holds the displayed state. OnEnable and Click_Button overwrite it from the stored pref.
    /// </summary>
    private bool isOn = true;
    public TextMeshProUGUI text;

    /// <summary>
    /// CREDIT and TERM_PRIVACY have no case, so their visuals stay as the scene sets them.
    /// </summary>
    private void OnEnable()
    {
        switch (eOption)
        {
            case BUTTON_OPTION.BGM:
                isOn = ObscuredPrefs.GetBool("BGM", true);
                SetButton(isOn);
                break;
            case BUTTON_OPTION.SFX:
                isOn = ObscuredPrefs.GetBool("SFX", true);
                SetButton(isOn);
                break;
            case BUTTON_OPTION.VIBE:
                isOn = ObscuredPrefs.GetBool("VIBE", true);
                SetButton(isOn);
                break;
        }
    }

    public void Click_Button()
    {
        bool wasOn = false;
        switch (eOption)
        {
            case BUTTON_OPTION.BGM:
                wasOn = ObscuredPrefs.GetBool("BGM", true);
                ObscuredPrefs.SetBool("BGM", !wasOn);

                // wasOn is the old value, so false here means music was just turned on and resumes;
                // true means it was just turned off and pauses.
                if (!wasOn)
                {
                    SoundManager.instance.ResumeBGM();
                }
                else
                {
                    SoundManager.instance.PauseBGM();
                }

                SetButton(!wasOn);
                break;

            case BUTTON_OPTION.SFX:
                wasOn = ObscuredPrefs.GetBool("SFX", true);
                ObscuredPrefs.SetBool("SFX", !wasOn);
                SetButton(!wasOn);
                break;

            case BUTTON_OPTION.VIBE:
                wasOn = ObscuredPrefs.GetBool("VIBE", true);
                ObscuredPrefs.SetBool("VIBE", !wasOn);
                SetButton(!wasOn);
                break;

            case BUTTON_OPTION.CREDIT:
                break;

            case BUTTON_OPTION.TERM_PRIVACY:
                break;
        }
    }

    /// <summary>
    /// Flips only the visuals and isOn without writing the pref, so the next OnEnable reloads the
    /// stored value.
    /// </summary>
    public void SetButton()
    {
        isOn = !isOn;
        SetButton(isOn);
    }

    public void SetButton(bool on)
    {
        isOn = on;
        objOn.SetActive(isOn);
        objOff.SetActive(!isOn);
        text.text = isOn ? "ON" : "OFF";
        // The label moves with the state: ON sits left and OFF sits right.
        text.alignment = isOn ? TextAlignmentOptions.MidlineLeft : TextAlignmentOptions.MidlineRight;
    }
}

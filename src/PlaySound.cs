/*
 * Forwards sound names to SoundManager, giving one scream clip its own extra arguments while every
 * other name uses the defaults.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour
{
    /// <summary>
    /// 애니메이션에서 효과음 재생하기 위한 함수
    /// </summary>
    public void Play(string name)
    {
        if (name.CompareTo("sound_effect_ending_male_scream") == 0)
        {
            SoundManager.instance.Play(name, false, 1f, 0.5f);
        }
        else
        {
            SoundManager.instance.Play(name);
        }
    }
}

/*
 * Shows the icon picked by num at its native size, fires the animator's "Effect" trigger and plays
 * the scratch sound.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RouletteEffect : MonoBehaviour
{
    public Animator animator;

    public Image image_Icon;
    public Sprite[] arrSprite_Icon;

    public void PlayRouletteEffect(int num)
    {
        image_Icon.sprite = arrSprite_Icon[num];
        image_Icon.SetNativeSize();

        animator.SetTrigger("Effect");

        SoundManager.instance.Play("sound_effect_eventscratch");
    }
}

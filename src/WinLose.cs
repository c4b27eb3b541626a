/*
 * Hides its own object, or shakes the main camera for 0.3 and plays an effect sound.
 */
using UnityEngine;

public class WinLose : MonoBehaviour
{
    public void Deactive()
    {
        gameObject.SetActive(false);
    }

    public void CameraShake()
    {
        Camera.main.GetComponent<CameraController>().Shake(0.3f);
        SoundManager.instance.Play("sound_effect_DTB");
    }
}

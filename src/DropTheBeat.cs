/*
 * Triggers for the battle start: a short main-camera shake with its sound, and starting the battle
 * of the player's current target.
 */
using UnityEngine;

public class DropTheBeat : MonoBehaviour
{
    public void CameraShake()
    {
        Camera.main.GetComponent<CameraController>().Shake(0.3f);
        SoundManager.instance.Play("sound_effect_DTB");
    }

    public void BattleStart()
    {
        GameManager.instance.playerController.isBattleStarted = true;
        GameManager.instance.playerController.target.StartBattle();
    }
}

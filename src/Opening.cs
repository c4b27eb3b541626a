/*
 * Steps an intro sequence forward one click at a time and then hands control to the game.
 * SetSceneEnd or TouchEnable set isSceneEnd, and Update reacts only to a click while it is set.
 * The value of sceneCount picks the step: below 2 advances the animator, 2 swaps the third scene
 * for the first tutorial panel, and 3 swaps the tutorial panels. At 4 or more it starts the stage,
 * saves the "Opening" flag and destroys this object.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Opening : MonoBehaviour
{
    #region Scene
    public Animator ani;
    public GameObject scene3;

    public GameObject tutorial1;
    public GameObject tutorial2;

    public int sceneCount;

    #endregion

    private bool isSceneEnd;

    void Update()
    {
        if (isSceneEnd && Input.GetMouseButtonDown(0))
        {
            if (sceneCount == 2)
            {
                ani.SetTrigger("Stop");
                scene3.SetActive(false);
                tutorial1.SetActive(true);
                isSceneEnd = false;
                // Input is re-armed only after one second, so a quick second click cannot skip the
                // tutorial panel just shown.
                Invoke("TouchEnable", 1f);
            }
            else if (sceneCount == 3)
            {
                tutorial1.SetActive(false);
                tutorial2.SetActive(true);
                isSceneEnd = false;
                Invoke("TouchEnable", 1f);
            }
            else if (sceneCount >= 4)
            {
                tutorial1.SetActive(false);
                tutorial2.SetActive(false);
                // PlayerController.Awake reads this flag into isControlEnable, so on later
                // launches control is enabled without the opening.
                ObscuredPrefs.SetBool("Opening", true);

                // Start
                GameManager.instance.objUI1.SetActive(true);
                GameManager.instance.objUI2.SetActive(true);
                GameManager.instance.isCameraSizeInitialized = true;
                GameManager.instance.SetStageWithFollower();
                SoundManager.instance.PlayBGM("sound_bgm_stage1");
                // The BGM preference defaults to on. When it is off, the track is started and then
                // paused at once.
                if (!ObscuredPrefs.GetBool("BGM", true))
                {
                    SoundManager.instance.PauseBGM();
                }
                GameManager.instance.ShowCP();
                GameManager.instance.playerController.isControlEnable = true;
                Destroy(gameObject);
            }
            else
            {
                ani.SetTrigger("Next");
                // No timer is set here, so input stays disarmed until SetSceneEnd is called again.
                isSceneEnd = false;
            }
            // This is incremented after every handled click, so each branch sees the count as it
            // was when the click arrived.
            sceneCount++;
        }
    }

    public void SetSceneEnd()
    {
        isSceneEnd = true;
    }

    public void TouchEnable()
    {
        isSceneEnd = true;
    }
}

/*
 * Switches the backdrop sprite, spotlight and audience crowd to match a background, sizing the
 * crowd by the follower count and tinting it per background.
 */
using UnityEngine;

public class BackgroundController : MonoBehaviour
{
    public SpriteRenderer sr;
    public Sprite[] arrBG;
    public GameObject objSpotlight;

    [Header("Audience")]
    public GameObject objAudience;
    public SpriteRenderer[] arrAudience;
    public Color[] colorAudience;

    [Header("Gage")]
    public BattleGage battleGage_Player;
    public BattleGage battleGage_Enemy;

    [Space]
    public GameObject objWin;
    public GameObject objLose;

    public void SetBackground(BACKGROUND bg)
    {
        sr.sprite = arrBG[(int)bg];
        objSpotlight.SetActive(bg == BACKGROUND.BATTLE);
        // The background's enum value doubles as the audience color index, so colorAudience needs
        // an entry for each BACKGROUND.
        SetAudience((int)bg);
    }

    public void SetAudience(int level)
    {
        int[] arrLimit = { 100, 500, 2500, 10000 };
        int count = 0;

        for (int i = 0; i < 4; i++)
            if (GameManager.instance.follower >= arrLimit[i])
                count++;

        // Meeting all four thresholds gives 4, so clamping keeps the child index at 0–3: 12000
        // followers and 3000 followers both pick child 3.
        count = Mathf.Clamp(count, 0, 3);

        for (int i = 0; i < objAudience.transform.childCount; i++)
            objAudience.transform.GetChild(i).gameObject.SetActive(i == count);

        arrAudience = objAudience.transform.GetChild(count).GetComponentsInChildren<SpriteRenderer>();

        for (int i = 0; i < arrAudience.Length; i++)
            arrAudience[i].color = colorAudience[level];
    }
}

/*
 * Each time the panel is enabled, it opens on the options view with the credits view hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_Option : MonoBehaviour
{
    public GameObject objOption;
    public GameObject objCredits;

    // 오픈
    private void OnEnable()
    {
        objOption.SetActive(true);
        objCredits.SetActive(false);
    }
}

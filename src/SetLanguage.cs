/*
 * On Start, sets the attached text once to the first language table's entry for key.
 */
using UnityEngine;
using TMPro;

[RequireComponent(typeof(TextMeshProUGUI))]
public class SetLanguage : MonoBehaviour
{
    public string key;

    private void Start()
    {
        GetComponent<TextMeshProUGUI>().text = UIManager.instance.jsonDataLanguage[0][key].ToString();
    }
}

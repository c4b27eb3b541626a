/*
 * Fills a battle result panel with money formatted by GameManager, gold, kill count and per-skill
 * counts, and shows a skill's entry only when its count is positive.
 */
using UnityEngine;
using TMPro;
using NS_BigInteger;

public class BattleResult : MonoBehaviour
{
    public TextMeshProUGUI text_Title;
    public TextMeshProUGUI text_reward;
    public TextMeshProUGUI text_kill;
    public TextMeshProUGUI text_money;
    public TextMeshProUGUI text_goldbar;
    public GameObject[] arrObjSkill;
    public TextMeshProUGUI[] arrText_Skill;

    public void SetText(BigInteger money, int gold, int kill, int[] skill)
    {
        text_money.text = GameManager.instance.GetMoneyStr(money);
        text_goldbar.text = gold.ToString();
        text_kill.text = kill.ToString();
        // Reads exactly four entries, so skill, arrObjSkill and arrText_Skill each need at least
        // four elements.
        for (int i = 0; i < 4; i++)
        {
            arrObjSkill[i].SetActive(skill[i] > 0);
            if (skill[i] > 0)
            {
                arrText_Skill[i].text = skill[i].ToString();
            }
        }
    }
}

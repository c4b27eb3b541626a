/*
 * Adds each SetGage amount to a running total, shows it as a share of GameManager.instance.maxGage
 * by lighting that fraction of the tower objects, and returns true once the gauge is full.
 */
using UnityEngine;
using TMPro;

public class BattleGage : MonoBehaviour
{
    public float t;
    public GameObject[] arrMoneyTower;
    public TextMeshPro tmpScore;

    private void OnEnable()
    {
        Reset();
    }

    public void Reset()
    {
        t = 0;
        tmpScore.text = "0";
        SetGage(0);
    }
    
    public bool SetGage(float g)
    {
        t += g;
        float percent = Mathf.Clamp01(t / GameManager.instance.maxGage);
        for (int i = 0; i < arrMoneyTower.Length; i++)
        {
            // With 5 towers and a fraction of 0.5, towers 0 to 2 light because i < 2.5.
            arrMoneyTower[i].SetActive(i < percent * arrMoneyTower.Length);
        }
        tmpScore.text = string.Format("{0}", (ulong)t);
        return percent >= 1;
    }

    public bool SetGage(NS_BigInteger.BigInteger g)
    {
        return SetGage(NS_BigInteger.BigInteger.ToInt32(g));
    }
}

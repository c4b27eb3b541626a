/*
 * Serializable data for a house upgrade slot: titles, subtitles, base prices, price rise rates,
 * effect types and effect values, each held in its own array.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using NS_BigInteger;

[System.Serializable]
public class HouseUpgradeData
{
    public int slotNum;

    public string[] strTitle;
    public string[] strSubtitle;

    public BigInteger[] arrBasePrice;
    public float[] arrPriceRiseRate;

    public int[] arrEffectType;
    public BigInteger[] arrEffectValue;
}

/*
 * Moves this object toward targetPos after it is enabled, and after about 0.95 seconds of frames
 * adds GameManager's swipe roulette gold value to the player's gold, once per enable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using NS_BigInteger;

public class GetGoldFromGage : MonoBehaviour
{
    public Vector3 targetPos;

    private void OnEnable()
    {
        StopAllCoroutines();
        StartCoroutine(Go());
    }

    private IEnumerator Go()
    {
        float t = 0;

        while (t < 0.95f)
        {
            t += Time.deltaTime;

            transform.position = Vector3.Lerp(transform.position, targetPos, Time.deltaTime * 4f);

            yield return null;
        }

        GameManager.instance.gold += GameManager.instance.rouletteValue_GetGoldOnSwipe;
    }
}

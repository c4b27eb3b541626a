/*
 * Runs a timed flying pickup. A coroutine keeps it idle for cooltime − 12 seconds, then plays its
 * fly animation for 12 seconds. During that window a tap that is off the UI and hits the FlyMoney
 * layer offers a money reward through the ad popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using NS_BigInteger;

public class FlyMoney : MonoBehaviour
{
    public Animator ani;
    public Camera cam;

    private bool isFlying;

    public float cooltime = 300;

    private void Start()
    {
        StartCoroutine(FlyCoroutine());
    }

    private void Update()
    {
        if (isFlying && Input.GetMouseButtonDown(0))
        {
            if (EventSystem.current.IsPointerOverGameObject() || EventSystem.current.IsPointerOverGameObject(0))
                return;

            Ray ray = cam.ScreenPointToRay(Input.mousePosition + Vector3.forward);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit, 100, 1 << LayerMask.NameToLayer("FlyMoney")))
            {
                ani.Play("Empty");

                // Reward is (slots 2–5 as ints + slot 0 × 9000) × 160; slots 2–5 at 1 and slot 0
                // at 2 give (4 + 18000) × 160 = 2,880,640.
                BigInteger count = new BigInteger(((int)UIManager.instance.arrSlot[0][2].finalValue + (int)UIManager.instance.arrSlot[0][3].finalValue + (int)UIManager.instance.arrSlot[0][4].finalValue + (int)UIManager.instance.arrSlot[0][5].finalValue + (long)UIManager.instance.arrSlot[0][0].finalValue * 9000) * 160);

                UIManager.instance.ShowADPopup(UIManager.instance.jsonDataLanguage[0]["AD_TITLE"].ToString(), string.Format(UIManager.instance.jsonDataLanguage[0]["AD_MESSAGE_MONEY"].ToString(), GameManager.instance.GetMoneyStr(count)), AD_REWARD_TYPE.MONEY, count);
            }
        }
    }

    IEnumerator FlyCoroutine()
    {
        while (true)
        {
            isFlying = false;
            // With the default cooltime of 300, the idle wait is 288 seconds.
            yield return new WaitForSeconds(cooltime - 12);

            isFlying = true;
            ani.SetTrigger("Fly");
            yield return new WaitForSeconds(12);
        }
    }
}

/*
 * Runs a loop on each crew member that periodically adds followers taken from the third slot row
 * of the UI, and switches its rap animation while swiping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CrewMember : MonoBehaviour {

    public Animator ani;
    public int crewNumber;
    public CREW_GRADE grade;

    [Header ("Skill")]
    public CREW_SKILL skill;
    public float factor;
    [Header ("AddMoney")]
    public float addMoneyPerSecond;
    public float addMoneyFactor = 1f;

    public float cooltime = 60f;
    public float percent = 0.01f;

    private void OnEnable ()
    {
        StartAddMoneyCoroutine ();
    }

    private void Start ()
    {
         StartAddMoneyCoroutine ();
    }

    public void StartAddMoneyCoroutine () {
        // OnEnable and Start both call this on first activation, so stopping first keeps only one
        // loop running.
        StopAllCoroutines ();
        if (UIManager.instance != null) {
            StartCoroutine (AddMoneyCoroutine ());
        }
    }

    IEnumerator AddMoneyCoroutine () {

        yield return new WaitForEndOfFrame ();
        // The wait is built once from cooltime, so later cooltime changes apply only after the
        // loop restarts.
        WaitForSeconds wait = new WaitForSeconds (cooltime);



        if (!gameObject.activeInHierarchy) {
            yield break;
        }

        while (true) {
            yield return wait;
            // Reads the slot value each tick, so upgrades to that slot change later payouts; 2.5
            // rounds to 2 (banker's rounding).
            int addFollower = Mathf.RoundToInt (UIManager.instance.arrSlot[2][crewNumber].finalValue);
            GameManager.instance.AddFollowerFromCrew(addFollower);
        }
    }

    public void SetState (bool isSwiping) {
        // While inactive, the call is ignored and the factor keeps its last value.
        if (gameObject.activeInHierarchy)
        {
            if (isSwiping)
            {
                ani.SetBool("Rap", true);
                addMoneyFactor = 10f;
            }
            else
            {
                ani.SetBool("Rap", false);
                addMoneyFactor = 1f;
            }
        }
        
    }
}

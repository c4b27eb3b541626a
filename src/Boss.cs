/*
 * Controls a boss enemy that slides in from the left and starts its battle after a short delay.
 * When defeated, it records the kill, shows the win object and unlocks the crew member whose index
 * equals its animation number.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Boss : Enemy {

    public int num;
    public override void Initialize (float _power, int animationNum)
    {
        power = _power;
        GetComponentInChildren<Animator> ().SetInteger ("Num", animationNum);
        // MoveFrom starts 3 units left and slides back to the placed position over one second.
        iTween.MoveFrom (gameObject, transform.position - Vector3.right * 3f, 1f);
        num = animationNum;
        Invoke ("StartBattle", 0.65f);
    }

    public override void Win ()
    {
        base.Win ();
    }

    public override void Death ()
    {
        GameManager.instance.killEnemyCount ++;
        StopAllCoroutines ();
        StartCoroutine (PlayBattleEndSound (false));
        GameManager.instance.backgroundController.objWin.SetActive (true);
        // num is the crew index here, so a boss set up with animationNum 2 writes
        // Crew2UpgradeLevel = 1.
        ObscuredPrefs.SetInt (string.Format ("Crew{0}UpgradeLevel", num), 1);
        GameManager.instance.AddHipstagram (string.Format("AddCrew{0}", num));

        iTween.MoveTo (gameObject, transform.position - Vector3.right * 3f, 1f);
        NextBattle ();
    }
}

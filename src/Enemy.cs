/*
 * Drives one pooled enemy through a battle. Initialize slides it in and calls StartBattle, which
 * resets both gauges, makes it the player's target and runs AttackCoroutine to fill the enemy
 * gauge each frame. If that gauge fills first, Win plays the end sounds and then BattleEnd pays
 * out the run through ShowResult. If the enemy dies first, Death records the kill, and NextBattle
 * slides it away and returns it to the pool after calling GameManager.SetBattle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NS_BigInteger;
using CodeStage.AntiCheat.ObscuredTypes;

public class Enemy : MonoBehaviour
{
    [HideInInspector]
    public float hp;
    public float originHP = 20.0f;
    public float power;

    public Sprite image;
    public string poolName;

    public Animator ani;
    public Sprite[] arrCharacter;

    public virtual void Initialize(float _power, int animationNum)
    {
        power = _power;

        ani.SetInteger("Num", animationNum);
        // MoveFrom starts 3 units to the left and ends at the current position over one second.
        iTween.MoveFrom(gameObject, transform.position - Vector3.right * 3.0f, 1.0f);

        GetComponentInChildren<SpriteRenderer>().sprite = arrCharacter[animationNum];

        // StartBattle runs 0.65 s after this call, while the one-second slide is still under way.
        Invoke("StartBattle", 0.65f);
    }

    public void StartBattle()
    {
        GameManager.instance.backgroundController.battleGage_Player.Reset();
        GameManager.instance.backgroundController.battleGage_Enemy.Reset();

        StartCoroutine(AttackCoroutine());

        GameManager.instance.playerController.target = this;
        GameManager.instance.playerController.isBattleStarted = true;

        SoundManager.instance.Play("sound_effect_landing");

        SoundManager.instance.PlayRandom("yo", false);
    }

    public virtual void Death()
    {
        GameManager.instance.killEnemyCount++;
        // Stops AttackCoroutine, so the enemy gauge can no longer fill after the kill.
        StopAllCoroutines();
        StartCoroutine(PlayBattleEndSound(false));

        GameManager.instance.backgroundController.objWin.SetActive(true);
        Debug.Log("Player Win!");

        // The saved battle level rises by one per kill, starting from 0 if unset.
        int battleLevel = ObscuredPrefs.GetInt("BattleLevel", 0);
        ObscuredPrefs.SetInt("BattleLevel", ++battleLevel);

        NextBattle();
    }

    public virtual void Win()
    {
        GameManager.instance.playerController.isBattleStarted = false;
        GameManager.instance.playerController.target = null;

        StartCoroutine(PlayBattleEndSound(true));

        Debug.Log("Enemy Win!");
        GameManager.instance.backgroundController.objLose.SetActive(true);
    }

    public void ShowResult()
    {
        if (GameManager.instance.currentWave > GameManager.instance.startWave)
        {
            BigInteger earnedMoney = 0;
            for (int i = GameManager.instance.startWave; i < GameManager.instance.currentWave; i++)
            {
                // Per wave i: 1.02^i times 100, truncated, times 300, integer-divided by 100. For
                // i = 10, 1.219 × 100 becomes 121, and 300 × 121 / 100 = 363.
                earnedMoney += 300ul * (ulong)(Mathf.Pow(1.02f, i) * 100) / 100ul;
            }

            GameManager.instance.money += earnedMoney;

            // Counts the multiples of 5 crossed between startWave and currentWave, 3 gold each:
            // startWave 3 and currentWave 12 give 12/5 − 3/5 = 2, so 6 gold.
            int earnedGold = (GameManager.instance.currentWave / 5 - GameManager.instance.startWave / 5) * 3;
            GameManager.instance.gold += earnedGold;

            int[] arrBooster = new int[4];
            // Booster counts use the same boundary count with divisors 9, 13, 14 and 11, one per
            // skill button.
            arrBooster[0] = GameManager.instance.currentWave / 9 - GameManager.instance.startWave / 9;
            arrBooster[1] = GameManager.instance.currentWave / 13 - GameManager.instance.startWave / 13;
            arrBooster[2] = GameManager.instance.currentWave / 14 - GameManager.instance.startWave / 14;
            arrBooster[3] = GameManager.instance.currentWave / 11 - GameManager.instance.startWave / 11;

            for (int i = 0; i < arrBooster.Length; i++)
                UIManager.instance.arrButtonSkill[i].AddBooster(arrBooster[i]);

            UIManager.instance.ShowBattleResult(earnedMoney, earnedGold, GameManager.instance.currentWave - GameManager.instance.startWave, arrBooster);

            GameManager.instance.startWave = -1;
        }
    }

    protected IEnumerator PlayBattleEndSound(bool isWin)
    {
        SoundManager.instance.Play("sound_effect_fullgage");
        yield return new WaitForSeconds(0.35f);

        if (isWin)
        {
            SoundManager.instance.StopBGM();
            SoundManager.instance.Play("sound_effect_punch");

            // After 0.35 s plus 1.5 s the result is shown and the enemy is returned to the pool.
            yield return new WaitForSeconds(1.5f);
            BattleEnd();
        }
        else
        {
            SoundManager.instance.Play("sound_effect_cheering");
        }
    }

    public void NextBattle()
    {
        iTween.MoveTo(gameObject, transform.position - Vector3.right * 3.0f, 1.0f);

        GameManager.instance.playerController.isBattleStarted = false;
        GameManager.instance.playerController.target = null;

        Invoke("Deactive", 0.8f);
    }

    public void Deactive()
    {
        GameManager.instance.SetBattle(true);
        PoolManager.instance.DeactivateObject(poolName, gameObject.name);
    }

    public void BattleEnd()
    {
        ShowResult();

        GameManager.instance.playerController.isBattleStarted = false;
        GameManager.instance.playerController.target = null;

        PoolManager.instance.DeactivateObject(poolName, gameObject.name);

        GameManager.instance.SetNormal();
    }

    IEnumerator AttackCoroutine()
    {
        while (true)
        {
            // A true result from SetGage ends the loop and hands the win to the enemy; each frame
            // adds power × timeFactor × deltaTime.
            if (GameManager.instance.backgroundController.battleGage_Enemy.SetGage(power * GameManager.instance.timeFactor * Time.deltaTime))
            {
                Win();
                break;
            }
            yield return null;
        }
    }
}

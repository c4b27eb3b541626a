/*
 * Runs battle mode the way a player enters it: each test seeds saved prefs through Ready, presses
 * the battle button, then checks the game type, UI panels, music and stored prefs. Ready starts a
 * returning player with seed 3, 1000 followers and stat 0 at level 40. The optional prefs action
 * runs after those defaults, so it can override either one. BeatEnemy waits for a live target and
 * swipes three frames. It then expects the target to be cleared and the win object shown. Several
 * tests rely on the stored "BattleLevel" going up by one for each enemy beaten.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class BattleTests
{
    /// <summary>
    /// The prefs action is optional and runs last inside the setup, so a test can lower followers
    /// or the stat level that the defaults set.
    /// </summary>
    static Scene Ready(Action prefs = null)
    {
        // The fixed seed makes every Random-driven roll repeat from run to run, so exact counts
        // and enemy types can be asserted.
        return Play.Returning(3, () =>
        {
            ObscuredPrefs.SetString("Follower", "1000");
            ObscuredPrefs.SetInt("Stat0UpgradeLevel", 40);
            prefs?.Invoke();
        });
    }

    /// <summary>Swipes in the battle until the current enemy is beaten and the next one has started.</summary>
    static void BeatEnemy(Scene scene)
    {
        // The battle does not begin on the click itself, so frames run for up to 3 game seconds
        // until both the battle flag and a target exist. If they never appear, the helper fails
        // here.
        Play.Until(() => scene.player.isBattleStarted && scene.player.target != null, 3);
        // With the default stat level, a swipe of three drag frames is expected to beat one enemy.
        // The two checks below confirm the target was cleared and the win object is showing.
        Play.Swipe(3);
        Assert.Null(scene.player.target);
        Assert.True(scene.background.objWin.activeSelf);
    }

    [Fact]
    public void BattleButtonStartsABattleAndSwipesBeatEnemiesInTurn()
    {
        var scene = Ready();
        scene.battleButton.onClick.Invoke();
        Assert.Equal(GAME_TYPE.BATTLE, scene.gameManager.gameType);
        Assert.False(scene.ui.objBattleButton.activeSelf || scene.ui.objInstagramButton.activeSelf || scene.ui.panel_Skill.activeSelf);
        // DateTime.Parse throws on the empty default, so this line also fails if no cooldown was
        // stored. The stored end must be more than 9 minutes ahead.
        Assert.True(DateTime.Parse(ObscuredPrefs.GetString("BattleCooltime", "")) > DateTime.Now.AddMinutes(9));
        Assert.Equal("sound_bgm_rapbattle", SoundManager.instance.bgm.clip.name);
        // The battle icon is read after one frame. Its fill must lie between 0 and 0.01, so the
        // cooldown shows as just begun.
        Host.Frame();
        Assert.InRange(scene.ui.image_BattleIcon.fillAmount, 0f, 0.01f);

        // Starting from no stored wave (0), each beaten enemy raises BattleLevel by one: 0 to 1,
        // then 1 to 2.
        BeatEnemy(scene);
        Assert.Equal(1, ObscuredPrefs.GetInt("BattleLevel", 0));
        BeatEnemy(scene);
        Assert.Equal(2, ObscuredPrefs.GetInt("BattleLevel", 0));
        Play.NoErrors();
    }

    [Fact]
    public void BattleNeedsFollowersGrowingWithTheWave()
    {
        // At wave 5, 150 followers are too few. The popup names 200, no battle starts, the button
        // stays visible and no cooldown is written.
        var scene = Ready(() => { ObscuredPrefs.SetString("Follower", "150"); ObscuredPrefs.SetInt("BattleLevel", 5); });
        scene.battleButton.onClick.Invoke();
        Assert.Equal(GAME_TYPE.NORMAL, scene.gameManager.gameType);
        Assert.True(scene.ui.panel_Popup.activeSelf);
        Assert.Contains("200", scene.ui.panel_Popup.GetComponentInChildren<TMPro.TextMeshProUGUI>().text);
        Assert.True(scene.ui.objBattleButton.activeSelf);
        Assert.Equal("", ObscuredPrefs.GetString("BattleCooltime", ""));
    }

    [Fact]
    public void SlicingAFallingNoteDoublesTheFillForASecond()
    {
        // Stat 0 at level 1 gives one gauge point per plain tap. The trace is: tap, 0 to 1;
        // slicing the note, 1 to 3, with the power-up on; tap during the power-up, 3 to 5; after
        // 1.1 s the power-up is off and a tap adds only 1, 5 to 6.
        var scene = Ready(() => ObscuredPrefs.SetInt("Stat0UpgradeLevel", 1));
        scene.battleButton.onClick.Invoke();
        Play.Until(() => scene.player.isBattleStarted, 3);
        var gage = scene.background.battleGage_Player;
        Host.Tap(new Vector2(100, 300));
        Assert.Equal(1f, gage.t);

        // The note is a pooled "DropMoney" object placed at a fixed world point. ScreenOf maps
        // that point through the main orthographic camera, so the tap lands on it.
        Transform note = PoolManager.instance.ActivateObject("DropMoney", new Vector3(1f, 2f, -1f));
        Host.Tap(Play.ScreenOf(note.position));
        Assert.Equal(3f, gage.t);
        Assert.False(note.gameObject.activeSelf);
        Assert.True(scene.player.objPowerUp.activeSelf);
        Host.Tap(new Vector2(100, 300));
        Assert.Equal(5f, gage.t);
        Host.Seconds(1.1f);
        Assert.False(scene.player.objPowerUp.activeSelf);
        Host.Tap(new Vector2(100, 300));
        Assert.Equal(6f, gage.t);
    }

    [Fact]
    public void ABossWaveBossUnlocksTheNextCrewAndPostsToTheFeed()
    {
        // Wave 5 brings a boss, as the boss music and target type show. Stat 0 at 100 lets the
        // three-frame swipe beat it. The win then unlocks crew 0 and stores one comma-joined feed
        // record, which adds one feed child and the new-post marker.
        var scene = Ready(() => { ObscuredPrefs.SetInt("BattleLevel", 5); ObscuredPrefs.SetInt("Stat0UpgradeLevel", 100); });
        scene.battleButton.onClick.Invoke();
        Assert.Equal("sound_bgm_rapbattle_boss", SoundManager.instance.bgm.clip.name);
        Assert.IsType<Boss>(scene.player.target);
        BeatEnemy(scene);
        Assert.Equal(1, ObscuredPrefs.GetInt("Crew0UpgradeLevel", 0));
        Assert.Equal("AddCrew0,AAA,aaa,BBB,bbb", ObscuredPrefs.GetString("Hipstagram", ""));
        Assert.Equal(1, scene.hipstagram.rtContent.childCount);
        Assert.True(scene.ui.objNewHipstagram.activeSelf);
    }

    [Fact]
    public void ALostBattleShowsTheResultAndReturnsToThePickedStageWhereAutoPlayWorks()
    {
        var scene = Ready(() =>
        {
            // Wave 4 makes the first enemy normal and the second a boss. With the default stat
            // level the boss is not beaten, so the battle ends as a loss.
            ObscuredPrefs.SetInt("BattleLevel", 4);
            ObscuredPrefs.SetInt("StageLevel", 2);
            ObscuredPrefs.SetInt("CurrentStage", 1);
            // A booster end time 10 minutes ahead turns on auto play at load, before any battle.
            ObscuredPrefs.SetString("AutoBoosterEndTime", DateTime.Now.AddMinutes(10).ToString());
        });
        Assert.True(scene.player.isAuto);
        scene.battleButton.onClick.Invoke();
        BeatEnemy(scene);
        Play.Until(() => scene.player.target is Boss && scene.player.isBattleStarted, 3);
        // Money and followers are saved just before the loss, so the reward can be checked as a
        // difference: one kill paying 300.
        var money = scene.gameManager.money;
        var follower = scene.gameManager.follower;
        // Up to 40 game seconds pass until the game type returns to normal. That return marks the
        // lost battle ending.
        Play.Until(() => scene.gameManager.gameType == GAME_TYPE.NORMAL, 40);

        Assert.True(scene.ui.panel_PopupBattleResult.activeSelf);
        var result = scene.ui.panel_PopupBattleResult.GetComponent<BattleResult>();
        Assert.Equal("1", result.text_kill.text);
        Assert.Equal("300", result.text_money.text);
        Assert.Equal(money + 300, scene.gameManager.money);
        // CurrentStage 1 selects the second background and the stage-2 music, so the player goes
        // back to the chosen stage rather than the highest one.
        Assert.Same(scene.background.arrBG[1], scene.background.sr.sprite);
        Assert.Equal("sound_bgm_stage2", SoundManager.instance.bgm.clip.name);
        Assert.True(scene.ui.objBattleButton.activeSelf && scene.ui.panel_Skill.activeSelf);

        // Two seconds of auto play after returning must add followers, which shows auto play still
        // runs.
        Host.Seconds(2f);
        Assert.True(scene.gameManager.follower > follower);
        Play.NoErrors();
    }

    [Fact]
    public void DuringTheCooldownTheBattleButtonOffersTheAdReset()
    {
        // A cooldown ending 5 minutes ahead blocks the battle and opens the reset panel instead.
        var scene = Ready(() => ObscuredPrefs.SetString("BattleCooltime", DateTime.Now.AddMinutes(5).ToString()));
        scene.battleButton.onClick.Invoke();
        Assert.Equal(GAME_TYPE.NORMAL, scene.gameManager.gameType);
        Assert.True(scene.ui.panel_CooldownReset.activeSelf);
        Assert.Equal("배틀 입장 쿨다운 초기화", scene.ui.panel_CooldownReset.GetComponent<CooldownReset>().text_title.text);

        // After the ad button and half a second, the panel is closed. The next press then starts a
        // battle, so the ad cleared the cooldown.
        scene.cooldownResetAd.onClick.Invoke();
        Host.Seconds(0.5f);
        Assert.False(scene.ui.panel_CooldownReset.activeSelf);
        scene.battleButton.onClick.Invoke();
        Assert.Equal(GAME_TYPE.BATTLE, scene.gameManager.gameType);
    }

    [Fact]
    public void WithCrewZeroToNineHiredNoMoreBossesCome()
    {
        var scene = Ready(() =>
        {
            // With crews 0 to 9 all hired, wave 25 brings a normal enemy. Beating it moves to wave
            // 26 and leaves crew 10 at level 5, so no crew reward is given.
            for (int i = 0; i < 10; i++) ObscuredPrefs.SetInt($"Crew{i}UpgradeLevel", 1);
            ObscuredPrefs.SetInt("Crew10UpgradeLevel", 5);
            ObscuredPrefs.SetInt("BattleLevel", 25);
            ObscuredPrefs.SetInt("Stat0UpgradeLevel", 100);
            ObscuredPrefs.SetString("Follower", "100000");
        });
        scene.battleButton.onClick.Invoke();
        Assert.Equal(GAME_TYPE.BATTLE, scene.gameManager.gameType);
        Assert.IsNotType<Boss>(scene.player.target);
        BeatEnemy(scene);
        Assert.Equal(26, ObscuredPrefs.GetInt("BattleLevel", 0));
        Assert.Equal(5, ObscuredPrefs.GetInt("Crew10UpgradeLevel", 0));
        Play.NoErrors();
    }

    [Fact]
    public void HidingASkillEndsItsEffectAndAnAdResetLightsItAgain()
    {
        // Owning one of stage object 2 makes skill 2 usable. After its 10.2 s run, pressing it
        // again and confirming the ad must light its white background.
        var scene = Ready(() => ObscuredPrefs.SetInt("StageObject2Count", 1));
        var skills = scene.ui.arrButtonSkill;
        skills[2].button.onClick.Invoke();
        Host.Seconds(10.2f);
        skills[2].button.onClick.Invoke();
        scene.adOk.onClick.Invoke();
        Assert.True(skills[2].objWhiteBackground.activeSelf);

        // Skill 0 is started and the battle button is pressed at once. Entering battle must leave
        // the player's multiplied-money flag off.
        skills[0].button.onClick.Invoke();
        scene.battleButton.onClick.Invoke();
        Assert.False(scene.player.isMultipleMoney);
    }
}

/*
 * Checks the main loop for a returning player. It covers a save loading into texts, crew and perk
 * objects; swipes and direct Player.Attack calls turning into followers; grade rolls; boosters;
 * audience and camera growth; number formatting; and the menu and back-key handling. Several tests
 * call Attack in a loop with no input and read exact follower totals, so those totals depend on
 * the seed and the stat prefs given. The culture test changes process-wide state and restores it
 * in finally.
 */
using System;
using System.Globalization;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using NS_BigInteger;
using UnityEngine;
using Xunit;

public class PlayTests
{
    [Fact]
    public void ReturningPlayerStartsAtOnceWithTheSave()
    {
        // The promotion counter is static and carries over between tests, so it is read before
        // loading and compared as one more.
        int promotions = CrossPromotion.queued;
        var scene = Play.Returning(1, () => Play.Prefs(("Money", "500"), ("Follower", "120"), ("Gold", "30"),
            ("Crew3UpgradeLevel", 1), ("StageObject0Count", 2), ("Stat0UpgradeLevel", 2), ("Stat7UpgradeLevel", 3)));
        Host.Seconds(0.2f);

        Assert.True(scene.opening == null);
        Assert.True(scene.gameManager.objUI1.activeSelf && scene.player.isControlEnable);
        // Rap skill is 2 because only stat 0 (level 2) counts. Stat 7 at level 3 is a stat above
        // six and adds nothing.
        Assert.Equal(("500", "120", "30", "2"), (scene.ui.text_Money.text, scene.ui.text_Follower.text, scene.ui.text_Gold.text, scene.ui.text_rapSkill.text));
        Assert.True(scene.gameManager.arrCrewMember[3].gameObject.activeSelf);
        Assert.False(scene.gameManager.arrCrewMember[0].gameObject.activeSelf);
        Transform perk = scene.gameManager.objStageObject.transform.GetChild(0), old = scene.gameManager.objOldStageObject.transform.GetChild(0);
        // Two of perk 0 show its first two children in the new stage object. The old stage object
        // shows only the third.
        Assert.Equal(new[] { true, true, false }, new[] { 0, 1, 2 }.Select(i => perk.GetChild(i).gameObject.activeSelf));
        Assert.Equal(new[] { false, false, true }, new[] { 0, 1, 2 }.Select(i => old.GetChild(i).gameObject.activeSelf));
        Assert.Equal("sound_bgm_stage1", SoundManager.instance.bgm.clip.name);
        Assert.Equal(promotions + 1, CrossPromotion.queued);
        Play.NoErrors();
    }

    [Fact]
    public void SwipeHapticsFollowTheVibrationOption()
    {
        // With vibration off, a 40-frame swipe still earns followers but records no haptic impact.
        // With the option at its default, an impact is recorded.
        var scene = Play.Returning(2, () => Play.Prefs(("VIBE", false)));
        iOSHapticController.instance.lastImpact = null;
        Play.Swipe(40);
        Assert.True(scene.gameManager.follower > 0);
        Assert.Null(iOSHapticController.instance.lastImpact);

        scene = Play.Returning(2);
        Play.Swipe(40);
        Assert.NotNull(iOSHapticController.instance.lastImpact);
    }

    [Fact]
    public void CheckpointsPayEveryQuarterAndRushGaugesEveryTenth()
    {
        // Rush stat at 100%: the gauge after the first is a rush gauge.
        var scene = Play.Returning(4, () => Play.Prefs(("Stat7UpgradeLevel", 190)));
        // Stat 7 at level 190 makes the next gauge a rush gauge.
        var p = scene.player;
        p.isAllS = true;
        // Attacks returns the running follower total, not the gain from this call.
        int Attacks(int n) { for (int i = 0; i < n; i++) p.Attack(); return BigInteger.ToInt32(scene.gameManager.follower); }

        // Totals after 31, 32, 63 and 125 attacks are 0, 1, 2 and 4. After 0.6 s the rush gauge
        // shows 9 split marks. Twelve more attacks leave 4 and the next one makes 5.
        Assert.Equal(0, Attacks(31));
        Assert.Equal(1, Attacks(1));
        Assert.Equal(2, Attacks(31));
        Assert.Equal(4, Attacks(62));
        Host.Seconds(0.6f);
        Assert.True(p.isRush);
        Assert.Equal(9, scene.ui.arrImage_GageSplit.Count(s => s.gameObject.activeSelf));
        Assert.Equal(4, Attacks(12));
        Assert.Equal(5, Attacks(1));
    }

    [Fact]
    public void GradeRollsFollowTheGradeStatAndTheCToSChance()
    {
        int[] Roll(Scene scene)
        {
            var counts = new int[4];
            // Counts are indexed by the swipe grade 0 to 3 after each of 400 attacks. The
            // scheduled gauge reset is cancelled after every attack.
            for (int i = 0; i < 400; i++) { scene.player.Attack(); counts[scene.player.swipeLevel]++; scene.player.CancelInvoke("ResetGageWithLevelUp"); }
            return counts;
        }

        var c = Roll(Play.Returning(5));
        // With no stat, lower grades come more often and grade 2 still appears. Stat 6 at 140
        // removes grade 0. CtoS at 1 also removes grade 0 and makes grade 3 outnumber grade 1.
        Assert.True(c[0] > c[1] && c[1] > c[2] && c[2] > 0, string.Join(",", c));
        c = Roll(Play.Returning(5, () => Play.Prefs(("Stat6UpgradeLevel", 140))));
        Assert.Equal(0, c[0]);
        var s = Play.Returning(5);
        s.gameManager.stageValue_CtoS = 1;
        c = Roll(s);
        Assert.Equal(0, c[0]);
        Assert.True(c[3] > c[1]);
    }

    [Fact]
    public void AutoBoosterAttacksByItself()
    {
        var scene = Play.Returning();
        // A 5-minute auto booster shows a timer starting with "04:" after 3 s and attacks with no
        // input.
        scene.ui.StartAutoBooster(5);
        Assert.True(scene.player.isAuto && scene.ui.objAutoBooster.activeSelf);
        Host.Seconds(3f);
        Assert.True(scene.gameManager.follower > 0);
        Assert.StartsWith("04:", scene.ui.textAutoBooster.text);
    }

    [Fact]
    public void AudienceAndCameraGrowWithFollowers()
    {
        var scene = Play.Returning();
        Assert.Equal(5f, scene.mainCamera.orthographicSize);
        // 600 followers from crews turn on audience levels up to index 3, but not 4, and level 2's
        // eighth child. The camera size goes from 5 to 6.5.
        scene.gameManager.AddFollowerFromCrew(600);
        Host.Seconds(1.1f);
        var levels = AudienceManager.instance.arrTS_Level;
        Assert.True(levels[3].gameObject.activeSelf && !levels[4].gameObject.activeSelf);
        Assert.True(levels[2].GetChild(7).gameObject.activeSelf);
        Assert.Equal(6.5f, scene.mainCamera.orthographicSize);
        // The stage-2 background shows its third audience group and uses the second audience
        // color.
        scene.background.SetBackground(BACKGROUND.STAGE2);
        Assert.True(scene.background.objAudience.transform.GetChild(2).gameObject.activeSelf);
        Assert.Equal(scene.background.colorAudience[1], scene.background.arrAudience[0].color);
    }

    [Fact]
    public void NumberTextsUseEnglishUnits()
    {
        var scene = Play.Returning();
        scene.gameManager.money = new BigInteger(1234567);
        // Money is shortened to one decimal, while followers show every digit with commas. A
        // change text stays raw below 10,000 (-1200) and is shortened from there (-15.0k).
        Assert.Equal("1.2m", scene.ui.text_Money.text);
        scene.gameManager.follower = new BigInteger(1234567);
        Assert.Equal("1,234,567", scene.ui.text_Follower.text);
        scene.gameManager.money -= 1200;
        Assert.Equal("-1200", scene.ui.text_MoneyAdd.text);
        scene.gameManager.money -= 15000;
        Assert.Equal("-15.0k", scene.ui.text_MoneyAdd.text);

        var gm = scene.gameManager;
        // The decimal is cut, not rounded: 999,999 gives 999.9k. Each next unit is 1000 times the
        // last.
        string[] expected = { "9999", "10.0k", "999.9k", "1.0m", "1.0b", "1.0t", "1.0q", "1.0Q", "1.0s", "1.0S" };
        string[] values = { "9999", "10000", "999999", "1000000", "1000000000", "1000000000000", "1000000000000000", "1000000000000000000", "1000000000000000000000", "1000000000000000000000000" };
        Assert.Equal(expected, values.Select(v => gm.GetMoneyStr(new BigInteger(v))));
    }

    [Fact]
    public void KoreanUnitsStepEveryFourDigits()
    {
        var culture = CultureInfo.CurrentUICulture;
        try
        {
            // In Korean culture, units step every four digits and keep the sign. 12345 gives 1.2
            // of the first unit, 123456 gives 12.3, and 12345678 gives 1234 with no decimal.
            CultureInfo.CurrentUICulture = new CultureInfo("ko-KR");
            var gm = Play.Returning().gameManager;
            string[] values = { "9999", "10000", "12345", "123456", "12345678", "-12345678", "-12345", "100000000", "1000000000000", "10000000000000000", "100000000000000000000", "1000000000000000000000000" };
            string[] expected = { "9999", "1만", "1.2만", "12.3만", "1234만", "-1234만", "-1.2만", "1억", "1조", "1경", "1해", "1자" };
            Assert.Equal(expected, values.Select(v => gm.GetMoneyStr(new BigInteger(v))));
        }
        finally { CultureInfo.CurrentUICulture = culture; }
    }

    [Fact]
    public void BottomMenusOpenSwitchAndClose()
    {
        var scene = Play.Returning();
        var ui = scene.ui;
        // An open menu slides to y 0 within 0.6 s. Another menu button switches the viewport and
        // title. Pressing the open menu's button again slides it back to -1065.
        scene.menuButtons[0].onClick.Invoke();
        Host.Seconds(0.6f);
        Assert.Equal(0f, ui.parent.anchoredPosition.y);
        Assert.Equal("UPGRADE", ui.text_MenuTitle.text);
        scene.menuButtons[1].onClick.Invoke();
        Assert.True(ui.objMenuViewport[1].activeSelf && !ui.objMenuViewport[0].activeSelf);
        Assert.Equal("ROULETTE", ui.text_MenuTitle.text);
        scene.menuButtons[1].onClick.Invoke();
        Host.Seconds(0.6f);
        Assert.Equal(-1065f, ui.parent.anchoredPosition.y);

        scene.menuButtons[2].onClick.Invoke();
        Host.Seconds(0.6f);
        // A tap in the upper screen, away from the panel, closes an open menu.
        Host.Tap(new Vector2(540, 1500));
        Host.Seconds(0.6f);
        Assert.Equal(-1065f, ui.parent.anchoredPosition.y);

        scene.menuButtons[0].onClick.Invoke();
        Host.Seconds(0.6f);
        // With a menu open, the first Escape only closes the menu. With nothing open, the next
        // Escape shows the exit panel, and its OK button requests quit.
        Host.KeyDown(KeyCode.Escape);
        Host.Seconds(0.6f);
        Assert.Equal(-1065f, ui.parent.anchoredPosition.y);
        Assert.False(ui.panel_Exit.activeSelf);

        Host.KeyDown(KeyCode.Escape);
        Host.Frame();
        Assert.True(ui.panel_Exit.activeSelf);
        scene.exitOk.onClick.Invoke();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void BackKeyClosesThePopupFirstAndWaitsForTheCrewReveal()
    {
        var scene = Play.Returning();
        var ui = scene.ui;
        scene.optionButton.onClick.Invoke();
        // Escape closes the option popup first and does not open the exit panel.
        Host.KeyDown(KeyCode.Escape);
        Host.Seconds(0.4f);
        Assert.False(ui.panel_PopupOption.activeSelf);
        Assert.False(ui.panel_Exit.activeSelf);

        var reveal = ui.getCrew.GetComponent<Animator>();
        reveal.Play("GetCrew");
        // While the crew reveal plays, Escape sets no trigger. A second later, Escape fires "Out"
        // on the reveal and still leaves the exit panel closed.
        Host.KeyDown(KeyCode.Escape);
        Host.Frame();
        Assert.Null(reveal.lastTrigger);
        Host.Seconds(1f);
        Host.KeyDown(KeyCode.Escape);
        Host.Frame();
        Assert.Equal("Out", reveal.lastTrigger);
        Assert.False(ui.panel_Exit.activeSelf);

        // During a battle, a menu button must not open the menu background.
        scene.gameManager.gameType = GAME_TYPE.BATTLE;
        scene.menuButtons[0].onClick.Invoke();
        Assert.False(ui.objMenuBG[0].activeSelf);
    }
}

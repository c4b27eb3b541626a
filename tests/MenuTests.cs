/*
 * Drives the five bottom menus (upgrade, roulette, crew, stage perks, shop) and the cash store by
 * invoking the same buttons a player presses. Slots are read by menu index and slot index.
 * Afterwards the tests check money, gold, followers and stored prefs. Each test loads a fresh
 * returning save, because Play.Start deletes all prefs first. Prices, payouts and counts are
 * written as literals, so any change to a formula shows up as a failed equality. Roulette and crew
 * draws depend on the seed and on game time passed with Host.Seconds. The store tests switch
 * IapManager.Instance between paid and unpaid answers and reset it in finally, because the same
 * instance is used across scene reloads.
 */
using System;
using System.Linq;
using System.Threading;
using CodeStage.AntiCheat.ObscuredTypes;
using NS_BigInteger;
using TMPro;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// ui.arrSlot is indexed first by menu, then by slot within that menu.
    /// </summary>
    static Slot Slot(Scene scene, int menu, int i) => scene.ui.arrSlot[menu][i];

    [Fact]
    public void StatUpgradeBuysALevelWithMoney()
    {
        // With 100 money, stat 0 costs 10 at level 0. Buying it leaves 90, stores level 1, shows
        // rap skill 1, raises the price to 11 and sets the slot value to 2.
        var scene = Play.Returning(1, () => Play.Prefs(("Money", "100")));
        scene.menuButtons[0].onClick.Invoke();
        var slot = Slot(scene, 0, 0);
        Assert.False(slot.objLocked.activeSelf);
        Assert.Equal("10", slot.text_UpgradeButton.text);
        slot.button_Upgrade.onClick.Invoke();
        Assert.Equal(new BigInteger(90), scene.gameManager.money);
        Assert.Equal(1, ObscuredPrefs.GetInt("Stat0UpgradeLevel", 0));
        Assert.Equal("1", scene.ui.text_rapSkill.text);
        Assert.Equal("11", slot.text_UpgradeButton.text);
        Assert.Equal(2f, slot.finalValue);
    }

    [Fact]
    public void UpgradePricesGrowAndOnlyStatsBelowSevenRaiseRapSkill()
    {
        // Rap skill adds up only stats below seven: stat 0 at level 3 plus stat 6 at level 1 gives
        // 4. Buying stat 7 (100) leaves it at 4. Buying stat 6 (60) makes it 5. Money ends at 1000
        // - 100 - 60 = 840.
        var scene = Play.Returning(1, () => Play.Prefs(("Money", "1000"), ("Stat0UpgradeLevel", 3), ("Stat6UpgradeLevel", 1)));
        scene.ui.Show(0);
        Assert.Equal("15", Slot(scene, 0, 0).text_UpgradeButton.text);
        Assert.Equal("60", Slot(scene, 0, 6).text_UpgradeButton.text);
        Assert.Equal("4", scene.ui.text_rapSkill.text);
        Slot(scene, 0, 7).button_Upgrade.onClick.Invoke();
        Assert.Equal("4", scene.ui.text_rapSkill.text);
        Slot(scene, 0, 6).button_Upgrade.onClick.Invoke();
        Assert.Equal("5", scene.ui.text_rapSkill.text);
        Assert.Equal(new BigInteger(1000 - 100 - 60), scene.gameManager.money);
        // Assigning money directly must refresh the slots with no frame run. At 10 money, the
        // 15-cost stat 0 button turns off.
        scene.gameManager.money = 10;
        Assert.False(Slot(scene, 0, 0).button_Upgrade.interactable);
    }

    /// <summary>
    /// Reward texts start with '+', which must be stripped before the number can be compared.
    /// </summary>
    static int Parse(string shown) => int.Parse(shown.TrimStart('+'));

    [Fact]
    public void RouletteDrawSpendsACountAndPaysTheRewardShown()
    {
        // Roulette slot 0 starts with 3 of 3 draws. One draw shows 2/3 and has taken 1000 of the
        // 5000 money after 1.2 s. Once the reward panel is up, its count must equal the followers
        // gained over the starting 1000.
        var scene = Play.Returning(7, () => Play.Prefs(("Money", "5000"), ("Follower", "1000")));
        scene.menuButtons[1].onClick.Invoke();
        var slot = Slot(scene, 1, 0);
        Assert.Equal("3/3", slot.text_Level.text);
        slot.button_Upgrade.onClick.Invoke();
        Assert.Equal("2/3", slot.text_Level.text);
        Host.Seconds(1.2f);
        Assert.Equal(new BigInteger(4000), scene.gameManager.money);
        Host.Seconds(0.6f);
        var reward = scene.ui.panel_EventReward.GetComponent<EventReward>();
        Assert.True(scene.ui.panel_EventReward.activeSelf);
        Assert.Equal(Parse(reward.text_RewardCount.text), BigInteger.ToInt32(scene.gameManager.follower) - 1000);
        Play.NoErrors();
    }

    [Fact]
    public void GoldOnSwipeRunsOnceAndEndsAtItsTimeAfterARestart()
    {
        var scene = Play.Returning(1, () => Play.Prefs(("Money", "100000")));
        scene.menuButtons[1].onClick.Invoke();
        Slot(scene, 1, 2).button_Upgrade.onClick.Invoke();
        Host.Seconds(1.3f);
        // Switching menus back and forth four times must not apply the gold-on-swipe result again,
        // so the value stays 1.
        foreach (int menu in new[] { 0, 1, 0, 1 }) scene.menuButtons[menu].onClick.Invoke();
        Assert.Equal(1, scene.gameManager.rouletteValue_GetGoldOnSwipe);
        scene.ui.StartMoneyBooster(1, 1);
        Assert.Equal(2, scene.player.goldMoneyBoosterFactor);

        // A restart with the completion time 2 s ahead and money booster 1 an hour ahead must
        // restore gold-on-swipe, and it must raise no errors when loading.
        scene = Play.Returning(1, () => Play.Prefs(("Money", "100000"), ("Roulette2CompleteTime", DateTime.Now.AddSeconds(2).ToString()), ("MoneyBooster1EndTime", DateTime.Now.AddHours(1).ToString())));
        Play.NoErrors();
        Assert.Equal(1, scene.gameManager.rouletteValue_GetGoldOnSwipe);
        // The completion time was stored from DateTime.Now, so real time has to pass, not only
        // game frames. After that, 1.1 game seconds run. Then the effect must be 0 and the slot
        // usable again, while booster 1 still shows.
        Thread.Sleep(2100);
        Host.Seconds(1.1f);
        Assert.Equal(0, scene.gameManager.rouletteValue_GetGoldOnSwipe);
        Assert.True(Slot(scene, 1, 2).button_Upgrade.interactable);
        Assert.True(scene.ui.arrObjMoneyBooster[1].activeSelf);
    }

    [Fact]
    public void RouletteLocksAndCountsLimitTheDraws()
    {
        // With zero draws left, slot 0 is off. Slot 6 shows the lock text naming skills 3 and 4.
        // With ConcertCount 3, slot 8 is open while slot 11 stays locked.
        var scene = Play.Returning(1, () => Play.Prefs(("Money", "100000"), ("Gold", "1000"), ("Roulette0Count", 0), ("ConcertCount", 3)));
        scene.ui.Show(1);
        Assert.False(Slot(scene, 1, 0).button_Upgrade.interactable);
        Assert.True(Slot(scene, 1, 1).button_Upgrade.interactable);
        var locked = Slot(scene, 1, 6);
        Assert.True(locked.objLocked.activeSelf && !locked.button_Upgrade.gameObject.activeSelf);
        Assert.Equal("Unlock skills 3 and 4 first", locked.objLocked.GetComponentInChildren<TextMeshProUGUI>().text);
        Assert.False(Slot(scene, 1, 8).objLocked.activeSelf);
        Assert.True(Slot(scene, 1, 11).objLocked.activeSelf);
    }

    [Theory]
    [InlineData(8)]
    [InlineData(10)]
    public void BigRouletteDrawsCreditTheShownAmountOnce(int draw)
    {
        // Slot 8 pays money and slot 10 pays gold. The shown reward must match the amount credited
        // exactly once.
        var scene = Play.Returning(9, () => Play.Prefs(("Money", "200000000"), ("Gold", "1000"), ("ConcertCount", 3)));
        scene.ui.Show(1);
        BigInteger money = scene.gameManager.money, gold = scene.gameManager.gold;
        Slot(scene, 1, draw).button_Upgrade.onClick.Invoke();
        Host.Seconds(1.8f);
        var shown = scene.ui.panel_EventReward.GetComponent<EventReward>().text_RewardCount.text;
        // For slot 8, adding 100 back cancels the 100 money the draw itself takes from the money
        // difference. For slot 10, the gold difference is used as is.
        BigInteger gained = draw == 8 ? scene.gameManager.money - money + 100 : scene.gameManager.gold - gold;
        Assert.Equal(shown, "+" + scene.gameManager.GetMoneyStr(gained));
        Assert.True(gained > 0);
    }

    [Fact]
    public void GoldOnSwipeDrawPaysGoldFromTheGaugeForAMinute()
    {
        var scene = Play.Returning(1, () => Play.Prefs(("Money", "100000")));
        scene.ui.Show(1);
        // After the draw, gold-on-swipe is 1 and its slot is off. A pooled "Gold" object placed at
        // the origin adds exactly 1 gold within a second.
        Slot(scene, 1, 2).button_Upgrade.onClick.Invoke();
        Host.Seconds(1.2f);
        Assert.Equal(1, scene.gameManager.rouletteValue_GetGoldOnSwipe);
        Assert.False(Slot(scene, 1, 2).button_Upgrade.interactable);
        var gold = PoolManager.instance.ActivateObject("Gold", Vector3.zero);
        Host.Seconds(1f);
        Assert.Equal(new BigInteger(1), scene.gameManager.gold);
    }

    [Fact]
    public void FirstCrewDrawIsFreeThenCostsGold()
    {
        // Seed 3 fixes which crew the free first draw picks. It must be exactly one of crews 0 to
        // 18, with an index below 16. The draw fires the reveal's "Get" trigger, hides the free
        // label and sets the price to 150.
        var scene = Play.Returning(3);
        scene.menuButtons[2].onClick.Invoke();
        var gotcha = scene.ui.objGatcha.GetComponent<Gotcha>();
        Assert.Equal("1", gotcha.text_Price.text);
        gotcha.button_Gotcha.onClick.Invoke();
        int drawn = Enumerable.Range(0, 19).Single(i => ObscuredPrefs.GetInt($"Crew{i}UpgradeLevel", 0) == 1);
        Assert.True(drawn < 16);
        Assert.Equal("Get", scene.ui.getCrew.ani.lastTrigger);
        Assert.False(scene.ui.text_FirstGotchaFree.gameObject.activeSelf);
        Assert.Equal("150", gotcha.text_Price.text);
        Assert.False(gotcha.button_Gotcha.interactable);

        // UnityEvent.Invoke calls the listener even on a button that is not interactable. So the
        // draw code itself must refuse when gold is 0, and the hired-crew count must stay at one.
        gotcha.button_Gotcha.onClick.Invoke();
        Assert.Single(Enumerable.Range(0, 19), i => ObscuredPrefs.GetInt($"Crew{i}UpgradeLevel", 0) > 0);
        scene.gameManager.gold = 150;
        gotcha.button_Gotcha.onClick.Invoke();
        Assert.Equal(new BigInteger(0), scene.gameManager.gold);
        Host.Seconds(7f);
        // A repeat draw can add a card instead of a level. The sum of levels plus cards over all
        // 19 crews therefore counts both draws.
        Assert.True(Enumerable.Range(0, 19).Sum(i => ObscuredPrefs.GetInt($"Crew{i}UpgradeLevel", 0) + ObscuredPrefs.GetInt($"Crew{i}CardCount", 0)) >= 2);
        Play.NoErrors();
    }

    [Fact]
    public void CrewRevealLevelsUpWhenTheCardsFillTheLevel()
    {
        var scene = Play.Returning(1, () => Play.Prefs(("Crew2UpgradeLevel", 2), ("Crew2CardCount", 1)));
        // Crew 2 at level 2 has 1 card and is given 1 more, which fills level 2. The level is
        // unchanged at 5 s and becomes 3 with 0 cards by 7 s, and the label reads LV.3.
        scene.ui.getCrew.Set(2, 2, 1, 1);
        Host.Seconds(5f);
        Assert.Equal(2, ObscuredPrefs.GetInt("Crew2UpgradeLevel", 0));
        Host.Seconds(2f);
        Assert.Equal((3, 0), (ObscuredPrefs.GetInt("Crew2UpgradeLevel", 0), ObscuredPrefs.GetInt("Crew2CardCount", 0)));
        Assert.Equal("LV.3", scene.ui.getCrew.text_Level.text);

        Play.Prefs(("Crew2UpgradeLevel", 10), ("Crew2CardCount", 9));
        // At level 10, a ninth card plus one does not raise the level. The card is still stored,
        // giving level 10 with 10 cards.
        scene.ui.getCrew.Set(2, 10, 9, 1);
        Host.Seconds(7f);
        Assert.Equal((10, 10), (ObscuredPrefs.GetInt("Crew2UpgradeLevel", 0), ObscuredPrefs.GetInt("Crew2CardCount", 0)));
    }

    [Fact]
    public void CrewUpgradeSpendsCards()
    {
        var scene = Play.Returning(1, () => Play.Prefs(("Crew0UpgradeLevel", 2), ("Crew0CardCount", 3), ("Crew1UpgradeLevel", 2), ("Crew1CardCount", 1), ("Crew2UpgradeLevel", 10), ("Crew2CardCount", 10)));
        scene.menuButtons[2].onClick.Invoke();
        var slot = (Slot_CrewUpgrade)Slot(scene, 2, 0);
        // The stack shows cards over the level's need: 3/2 at level 2. Crew 1 with 1 of 2 cards
        // and crew 2 at level 10 both stay off. Upgrading crew 0 spends 2 cards, giving level 3, 1
        // card, 1/3 and a value of 3.
        Assert.Equal("3/2", slot.text_Stack.text);
        Assert.False(Slot(scene, 2, 1).button_Upgrade.interactable);
        Assert.False(Slot(scene, 2, 2).button_Upgrade.interactable);
        slot.button_Upgrade.onClick.Invoke();
        Assert.Equal((3, 1), (ObscuredPrefs.GetInt("Crew0UpgradeLevel", 0), ObscuredPrefs.GetInt("Crew0CardCount", 0)));
        Assert.Equal("1/3", slot.text_Stack.text);
        Assert.Equal(3f, slot.finalValue);
    }

    [Fact]
    public void StagePerksAreBoughtWithGoldOnceFollowersAllow()
    {
        // Perk 0 costs 10 gold and shows a count out of 5. Buying it sets the related stage value
        // to 1 and shows the perk's first child in the new stage object, while the old stage
        // object hides it.
        var scene = Play.Returning(1, () => Play.Prefs(("Gold", "100")));
        scene.menuButtons[3].onClick.Invoke();
        var slot = Slot(scene, 3, 0);
        slot.button_Upgrade.onClick.Invoke();
        Assert.Equal(new BigInteger(90), scene.gameManager.gold);
        Assert.Equal(1, ObscuredPrefs.GetInt("StageObject0Count", 0));
        Assert.Equal("1/5", slot.text_Level.text);
        Assert.Equal(1, scene.gameManager.stageValue_EndConcertStartUpgradeLevel);
        Assert.True(scene.gameManager.objStageObject.transform.GetChild(0).GetChild(0).gameObject.activeSelf);
        Assert.False(scene.gameManager.objOldStageObject.transform.GetChild(0).GetChild(0).gameObject.activeSelf);

        var locked = Slot(scene, 3, 1);
        Assert.True(locked.objLocked.activeSelf && !locked.button_Upgrade.gameObject.activeSelf);
        Assert.Equal("Needs 100 followers", locked.objLocked.GetComponentInChildren<TextMeshProUGUI>().text);
    }

    [Fact]
    public void APerkBoughtAfterAShopVisitIsGrantedAndPaidOnce()
    {
        // Opening the shop and running one frame before buying must still charge 10 gold only once
        // and store a count of 1.
        var scene = Play.Returning(1, () => Play.Prefs(("Gold", "100")));
        scene.menuButtons[4].onClick.Invoke();
        Host.Frame();
        scene.menuButtons[3].onClick.Invoke();
        Slot(scene, 3, 0).button_Upgrade.onClick.Invoke();
        Play.NoErrors();
        Assert.Equal(new BigInteger(90), scene.gameManager.gold);
        Assert.Equal(1, ObscuredPrefs.GetInt("StageObject0Count", 0));
    }

    [Fact]
    public void PerksUnlockSkillsAndRaiseTheRouletteCounts()
    {
        // Perk 2 unlocks skill 2 and its own slot turns off after one purchase. Perk 17 doubles
        // the roulette counts: slot 0's count of 3 becomes 6.
        var scene = Play.Returning(1, () => Play.Prefs(("Gold", "1000"), ("Follower", "5000")));
        scene.ui.Show(3);
        Assert.False(scene.ui.arrButtonSkill[2].button.interactable);
        Slot(scene, 3, 2).button_Upgrade.onClick.Invoke();
        Assert.True(scene.ui.arrButtonSkill[2].button.interactable && !scene.ui.arrButtonSkill[2].objLock.activeSelf);
        Assert.False(Slot(scene, 3, 2).button_Upgrade.interactable);

        Slot(scene, 3, 17).button_Upgrade.onClick.Invoke();
        Assert.Equal(2, scene.gameManager.stageValue_RouletteCountFactor);
        Assert.Equal(6, ObscuredPrefs.GetInt("Roulette0Count", 0));
    }

    [Fact]
    public void GoldShopSellsBoostersResetsAndGoldToMoney()
    {
        var scene = Play.Returning(1, () => Play.Prefs(("Gold", "500")));
        scene.menuButtons[4].onClick.Invoke();
        var shop = scene.goldShop;
        // The first shop item costs 30, so two purchases leave 440 and show a skill-0 booster
        // count of 2. Item 4 starts money booster 0 at factor 2, item 9 turns on auto play, and
        // the first gold-to-money button pays 15,000,000. Gold ends at 300.
        Assert.Equal(("30", "Money Booster"), (shop[0].text_BuyButton.text, shop[4].text_Title.text));
        shop[0].button_Buy.onClick.Invoke();
        shop[0].button_Buy.onClick.Invoke();
        Assert.Equal(new BigInteger(440), scene.gameManager.gold);
        Assert.Equal("2", scene.ui.arrButtonSkill[0].text_Booster.text);
        shop[4].button_Buy.onClick.Invoke();
        Assert.True(scene.ui.arrObjMoneyBooster[0].activeSelf);
        Assert.Equal(2, scene.player.normalMoneyBoosterFactor);
        shop[9].button_Buy.onClick.Invoke();
        Assert.True(scene.player.isAuto);
        scene.cashShop.arrButton_GoldToMoney[0].onClick.Invoke();
        Assert.Equal(new BigInteger(15000000), scene.gameManager.money);
        Assert.Equal(new BigInteger(500 - 60 - 50 - 40 - 50), scene.gameManager.gold);
    }

    [Fact]
    public void GoldShopSlotsFollowEveryGoldChange()
    {
        // The shop buttons must follow every gold change, whether it comes from an exchange or a
        // direct += with no frame. Slot 5 goes off after the exchange and on again with 20 more
        // gold.
        var scene = Play.Returning(1, () => Play.Prefs(("Gold", "150")));
        scene.menuButtons[4].onClick.Invoke();
        Host.Frame();
        Assert.True(scene.goldShop[5].button_Buy.interactable);
        scene.cashShop.arrButton_GoldToMoney[0].onClick.Invoke();
        Assert.False(scene.goldShop[5].button_Buy.interactable);
        Assert.True(scene.goldShop[4].button_Buy.interactable);
        scene.gameManager.gold += 20;
        Assert.True(scene.goldShop[5].button_Buy.interactable);
    }

    [Fact]
    public void MoneyBoostersDoubleThePayoutOfTheirGrade()
    {
        // Payout measures the money that one AddFollower call adds for a given grade.
        BigInteger Payout(Scene scene, int grade) { var before = scene.gameManager.money; scene.gameManager.AddFollower(grade); return scene.gameManager.money - before; }
        var s = Play.Returning();
        // Base payouts are 1 for grade 0 and 10 for grade 3. Booster 0 doubles only grade 0 (2,
        // with grade 3 still 10). Booster 1 then doubles grade 3 to 20.
        Assert.Equal((new BigInteger(1), new BigInteger(10)), (Payout(s, 0), Payout(s, 3)));
        s.ui.StartMoneyBooster(0, 1);
        Assert.Equal((new BigInteger(2), new BigInteger(10)), (Payout(s, 0), Payout(s, 3)));
        s.ui.StartMoneyBooster(1, 1);
        Assert.Equal(new BigInteger(20), Payout(s, 3));
    }

    [Fact]
    public void SkillBoostersStopAtNineAndTheSkillResetClearsCooldowns()
    {
        // Skill 1 already holds 9 boosters, so its shop item is off while skill 0's stays on.
        // Pressing skill 0 starts its cooldown. Shop item 8 resets it by storing DateTime.MinValue
        // as the completion time.
        var scene = Play.Returning(1, () => Play.Prefs(("Gold", "500"), ("Skill1Booster", 9)));
        scene.ui.arrButtonSkill[0].Press();
        scene.menuButtons[4].onClick.Invoke();
        Assert.False(scene.goldShop[1].button_Buy.interactable);
        Assert.True(scene.goldShop[0].button_Buy.interactable);
        scene.goldShop[8].button_Buy.onClick.Invoke();
        Assert.Equal(DateTime.MinValue.ToString(), ObscuredPrefs.GetString("Skill0CompleteTime", ""));
    }

    [Fact]
    public void CashShopPacksGrantNothingWhileTheStoreAnswersUnpaid()
    {
        // The store answers unpaid by default. Starter pack, VIP and gold packs must then leave
        // gold at 5, store neither flag and keep the starter button enabled.
        var scene = Play.Returning(1, () => Play.Prefs(("Gold", "5")));
        scene.menuButtons[4].onClick.Invoke();
        Assert.Equal("", scene.cashShop.button_StarterPack.GetComponentInChildren<TextMeshProUGUI>().text);
        scene.cashShop.button_StarterPack.onClick.Invoke();
        scene.cashShop.button_VIP.onClick.Invoke();
        scene.cashShop.arrButton_BuyGold[2].onClick.Invoke();
        Assert.Equal(new BigInteger(5), scene.gameManager.gold);
        Assert.False(ObscuredPrefs.GetBool("StarterPack", false) || ObscuredPrefs.GetBool("NoAds", false));
        Assert.True(scene.cashShop.button_StarterPack.interactable);

        // Stored pack flags alone, without any purchase, must set the owned labels on the next
        // load.
        scene = Play.Returning(1, () => Play.Prefs(("StarterPack", true), ("NoAds", true)));
        Play.NoErrors();
        scene.menuButtons[4].onClick.Invoke();
        Assert.Equal(("Owned", "No ads"), (scene.cashShop.button_StarterPack.GetComponentInChildren<TextMeshProUGUI>().text,
            scene.cashShop.button_VIP.GetComponentInChildren<TextMeshProUGUI>().text));
    }

    [Fact]
    public void RestoreWithNothingBoughtRestoresNothing()
    {
        // With no purchases recorded, a restore grants no gold and no ad removal.
        var scene = Play.Returning();
        scene.optionButton.onClick.Invoke();
        scene.restoreButton.onClick.Invoke();
        Assert.Equal(new BigInteger(0), scene.gameManager.gold);
        Assert.False(ObscuredPrefs.GetBool("NoAds", false));
    }

    [Fact]
    public void APaidPackGrantsOnceAndARestoreOnANewInstallGrantsAgain()
    {
        var store = IapManager.Instance;
        try
        {
            var scene = Play.Returning();
            scene.menuButtons[4].onClick.Invoke();
            Host.Frame();
            store.answerPaid = true;
            // With paid answers, the two packs add 777 + 500 gold and 11 draws, and show crew 18.
            // A restore on the same save must not grant them again.
            scene.cashShop.button_StarterPack.onClick.Invoke();
            scene.cashShop.button_VIP.onClick.Invoke();
            Assert.Equal(new BigInteger(777 + 500), scene.gameManager.gold);
            Assert.Equal(11, scene.gameManager.gotcha);
            Assert.True(scene.gameManager.arrCrewMember[18].gameObject.activeSelf);
            Assert.False(scene.cashShop.button_StarterPack.interactable);
            Assert.Equal("Owned", scene.cashShop.button_StarterPack.GetComponentInChildren<TextMeshProUGUI>().text);
            scene.restoreButton.onClick.Invoke();
            Assert.Equal(new BigInteger(777 + 500), scene.gameManager.gold);

            // After switching back to unpaid and reloading with wiped prefs, only the restore can
            // grant. It must bring back the gold and both flags.
            store.answerPaid = false;
            scene = Play.Returning();
            scene.restoreButton.onClick.Invoke();
            Assert.Equal(new BigInteger(777 + 500), scene.gameManager.gold);
            Assert.True(ObscuredPrefs.GetBool("NoAds", false) && ObscuredPrefs.GetBool("StarterPack", false));
        }
        finally
        {
            store.answerPaid = false;
            // Clearing the owned list keeps this purchase out of later restores, such as the test
            // expecting a restore to find nothing.
            store.owned.Clear();
        }
    }
}

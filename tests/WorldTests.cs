/*
 * Exercises the running game end to end through the Play and Host harness. Each test builds a
 * scene with Play.Returning, often seeding ObscuredPrefs first, then drives it with button onClick
 * calls, simulated taps and pointers, and Host.Seconds or Host.Frame to advance time. Checks read
 * back scene objects, the ObscuredPrefs save, and the SoundManager, PoolManager, EventManager and
 * ADManager singletons. Helpers tap map objects through the map camera, run a full end-concert
 * sequence, sum every currency, and list playing effect sounds.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using CodeStage.AntiCheat.ObscuredTypes;
using NS_BigInteger;
using TMPro;
using UnityEngine;
using Xunit;

public class WorldTests
{
    [Fact]
    public void HiredCrewShowAndAddFollowersEveryCooltime()
    {
        var scene = Play.Returning(1, () => Play.Prefs(("Crew0UpgradeLevel", 1), ("Crew6UpgradeLevel", 2)));
        Assert.True(scene.gameManager.arrCrewMember[0].gameObject.activeSelf && !scene.gameManager.arrCrewMember[1].gameObject.activeSelf);
        // No follower arrives in the first 29 seconds; the extra 1.5 seconds crosses the first
        // cooltime, and the count reaches 1 + 5.
        Host.Seconds(29f);
        Assert.Equal(new BigInteger(0), scene.gameManager.follower);
        Host.Seconds(1.5f);
        Assert.Equal(new BigInteger(1 + 5), scene.gameManager.follower);
        Assert.Equal(0.1f, scene.gameManager.crewSkill_GagePower, 3);
    }

    [Fact]
    public void CrewSkillsChangeTheGains()
    {
        // Measures the money a single AddFollower(0) call adds as a difference, so the scene's
        // starting money does not matter.
        BigInteger Money(Scene s) { var before = s.gameManager.money; s.gameManager.AddFollower(0); return s.gameManager.money - before; }
        // With Stat2 at level 9, one call pays 10; adding Crew5 at level 1 raises that to 12.
        Assert.Equal(new BigInteger(10), Money(Play.Returning(1, () => Play.Prefs(("Stat2UpgradeLevel", 9)))));
        Assert.Equal(new BigInteger(12), Money(Play.Returning(1, () => Play.Prefs(("Stat2UpgradeLevel", 9), ("Crew5UpgradeLevel", 1)))));

        // The multiple-follower crew (5%) doubles a payout now and then, not every time.
        var scene = Play.Returning(1, () => Play.Prefs(("Crew17UpgradeLevel", 1)));
        int doubled = 0;
        for (int i = 0; i < 200; i++)
        {
            var before = scene.gameManager.follower;
            scene.gameManager.AddFollower(0);
            // A doubled payout shows as a follower gain of exactly 2.
            if (scene.gameManager.follower - before == 2) doubled++;
        }
        // Of 200 calls at 5%, about 10 are expected; the window of 1 to 30 proves doubling happens
        // but not on every call, without failing on an unlucky run.
        Assert.InRange(doubled, 1, 30);
    }

    /// <summary>
    /// Converts the target's world position to a screen point through the map camera, not the main
    /// camera, so the tap lands on that map object.
    /// </summary>
    static void TapOnMap(Scene scene, Component target)
    {
        Host.Tap(Play.ScreenOf(target.transform.position, scene.mapCamera.cam));
    }

    [Fact]
    public void MapTapSwitchesStageAndUnlocksTheNext()
    {
        var scene = Play.Returning(1, () => Play.Prefs(("StageLevel", 1), ("Follower", "20000"), ("Money", "20000")));
        scene.mapButton.onClick.Invoke();
        // Opening the map hides the player and the skill panel; choosing a stage brings both back.
        Assert.False(scene.player.gameObject.activeSelf || scene.ui.panel_Skill.activeSelf);
        TapOnMap(scene, scene.stages[1]);
        Assert.True(scene.player.gameObject.activeSelf && scene.ui.panel_Skill.activeSelf);
        Assert.Same(scene.background.arrBG[1], scene.background.sr.sprite);
        Assert.Equal("sound_bgm_stage2", SoundManager.instance.bgm.clip.name);
        Assert.Equal(1, ObscuredPrefs.GetInt("CurrentStage", 0));

        // With StageLevel 1, a tap on stage 3 is ignored, while stage 2 opens the unlock popup
        // titled "LEVEL 3 STAGE"; buying it raises StageLevel to 2.
        TapOnMap(scene, scene.stages[3]);
        Assert.False(scene.ui.panel_PopupUnlock.activeSelf);
        TapOnMap(scene, scene.stages[2]);
        Assert.True(scene.ui.panel_PopupUnlock.activeSelf);
        var popup = scene.ui.panel_PopupUnlock.GetComponent<UnlockPopup>();
        Assert.Equal(("LEVEL 3 STAGE", "Hall"), (popup.text_Title.text, popup.text_Name.text));
        Assert.True(popup.button_Buy.interactable);
        scene.unlockBuy.onClick.Invoke();
        Assert.Equal(2, ObscuredPrefs.GetInt("StageLevel", 0));
        Assert.True(scene.stages[2].isUnlocked);
        // After the purchase, the popup closes by itself within 0.4 seconds.
        Host.Seconds(0.4f);
        Assert.False(scene.ui.panel_PopupUnlock.activeSelf);
        scene.mapCloseButton.onClick.Invoke();
        Assert.False(scene.map.activeSelf);
        Assert.True(scene.mapButton.gameObject.activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void StageUnlockNeedsTheFollowers()
    {
        // Stage 1's buy button needs 1000 followers: 999 leaves it disabled and 1000 enables it. A
        // fresh scene is built for each case.
        var scene = Play.Returning(1, () => Play.Prefs(("Follower", "999"), ("Money", "20000")));
        scene.mapButton.onClick.Invoke();
        TapOnMap(scene, scene.stages[1]);
        Assert.False(scene.ui.panel_PopupUnlock.GetComponent<UnlockPopup>().button_Buy.interactable);

        scene = Play.Returning(1, () => Play.Prefs(("Follower", "1000")));
        scene.mapButton.onClick.Invoke();
        TapOnMap(scene, scene.stages[1]);
        Assert.True(scene.ui.panel_PopupUnlock.GetComponent<UnlockPopup>().button_Buy.interactable);
    }

    [Fact]
    public void HousesToggleOnTapsAndTheMapCameraPansZoomsAndMoves()
    {
        var scene = Play.Returning(1, () => Play.Prefs(("HouseLevel", 1), ("House0_Slot0UpgradeLevel", 2)));
        scene.mapButton.onClick.Invoke();
        var houses = scene.houses;
        // After a tap on an empty point at (200, 200), house 2 is the only one of the first three
        // showing its outside.
        Host.Tap(new Vector2(200, 200));
        Assert.Equal(new[] { false, false, true }, houses.Take(3).Select(h => h.outside.activeSelf));

        // After SetUpgrade(1), house 2 shows its lock and house 3 is tinted gray, while house 0
        // stays white. House 0 is seeded at slot level 2, and its first slot shows only its first
        // child while the second slot stays hidden.
        houses[0].SetUpgrade(1);
        houses[2].SetUpgrade(1);
        houses[3].SetUpgrade(1);
        Assert.True(houses[2].outside_Lock.activeSelf && houses[2].lockimage.activeSelf);
        Assert.Equal(Color.gray, houses[3].outside.GetComponent<SpriteRenderer>().color);
        Assert.Equal(Color.white, houses[0].outside.GetComponent<SpriteRenderer>().color);
        Assert.True(houses[0].arrUpgrade[0].activeSelf && houses[0].arrUpgrade[0].transform.GetChild(0).gameObject.activeSelf);
        Assert.False(houses[0].arrUpgrade[0].transform.GetChild(1).gameObject.activeSelf || houses[0].arrUpgrade[1].activeSelf);

        var cam = scene.mapCamera.cam;
        float x = cam.transform.position.x;
        // A 100-pixel drag to the left moves the camera 0.45 units to the right on x.
        Host.PointerDown(new Vector2(500, 900)); Host.Frame();
        Host.PointerMove(new Vector2(400, 900)); Host.Frame();
        Host.PointerUp(); Host.Frame();
        Assert.Equal(x + 0.45f, cam.transform.position.x, 3);

        // For the pinch, a second finger goes down 200 pixels from the first and then moves in to
        // 180, which sets the orthographic size to 6; Zoom(false) afterwards adds 0.1.
        Host.Touches(new Vector2(400, 900), new Vector2(600, 900));
        Host.PointerDown(new Vector2(400, 900), 1); Host.Frame();
        Host.Touches(new Vector2(400, 900), new Vector2(580, 900)); Host.Frame();
        Assert.Equal(6f, cam.orthographicSize, 3);
        Host.PointerUp(1); Host.Frame();
        scene.mapCamera.Zoom(false);
        Assert.Equal(6.1f, cam.orthographicSize, 3);

        // MovePosition brings the camera to the given point within 1.1 seconds and sets the size
        // back to 5.
        scene.mapCamera.MovePosition(new Vector3(101, 1, -10));
        Host.Seconds(1.1f);
        Assert.Equal(new Vector3(101, 1, -10), cam.transform.position);
        Assert.Equal(5f, cam.orthographicSize);
    }

    [Fact]
    public void SkillsRunTheirEffectThenCoolDownAndOfferTheAdReset()
    {
        var scene = Play.Returning();
        var skills = scene.ui.arrButtonSkill;
        // In a returning session, skills 2 and 3 start disabled.
        Assert.False(skills[2].button.interactable || skills[3].button.interactable);
        // Skill 0 turns on the money multiplier with its particle drop, and the effect is over by
        // 10.2 seconds.
        skills[0].button.onClick.Invoke();
        Assert.True(scene.player.isMultipleMoney && skills[0].ps_DropMoney.isPlaying);
        Host.Seconds(10.2f);
        Assert.False(scene.player.isMultipleMoney);

        skills[1].button.onClick.Invoke();
        Assert.True(scene.player.isAddFollower);
        // Pressing skill 1 again while it runs opens the ad popup. Accepting the ad stops the
        // effect and writes DateTime.MinValue as skill 1's complete time, while skill 0 keeps its
        // saved time.
        skills[1].button.onClick.Invoke();
        Assert.True(scene.ui.panel_ADPopup.activeSelf);
        scene.adOk.onClick.Invoke();
        Assert.False(scene.player.isAddFollower);
        Assert.Equal(DateTime.MinValue.ToString(), ObscuredPrefs.GetString("Skill1CompleteTime", ""));
        Assert.NotEqual(DateTime.MinValue.ToString(), ObscuredPrefs.GetString("Skill0CompleteTime", ""));
        Host.Seconds(0.4f);
        Assert.False(scene.ui.panel_ADPopup.activeSelf);
    }

    [Fact]
    public void SkillCooldownIsCutByStageAndCrew()
    {
        // Two of stage object 1 plus crew 4 at level 1 bring skill 0's cooldown, measured between
        // its saved pressed and complete times, into 47 to 49 seconds.
        var scene = Play.Returning(1, () => Play.Prefs(("StageObject1Count", 2), ("Crew4UpgradeLevel", 1)));
        var skill = scene.ui.arrButtonSkill[0];
        skill.Press();
        var seconds = (DateTime.Parse(ObscuredPrefs.GetString("Skill0CompleteTime", "")) - DateTime.Parse(ObscuredPrefs.GetString("Skill0PressedTime", ""))).TotalSeconds;
        Assert.InRange(seconds, 47, 49);
    }

    [Fact]
    public void TappingTheFlyingMoneyOffersAnAdForMoney()
    {
        var scene = Play.Returning(1, null, s => s.flyMoney.cooltime = 13);
        // The setup hook sets the cooltime before play starts. This first tap opens nothing; after
        // 1.1 more seconds the same tap opens the ad offer, and accepting it pays the money.
        Host.Tap(Play.ScreenOf(scene.flyMoney.transform.position));
        Assert.False(scene.ui.panel_ADPopup.activeSelf);
        Host.Seconds(1.1f);
        Host.Tap(Play.ScreenOf(scene.flyMoney.transform.position));
        Assert.True(scene.ui.panel_ADPopup.activeSelf);
        Assert.Equal("Watch an ad and get 1.4m money!", scene.ui.panel_ADPopup.GetComponent<ADPopup>().text_Message.text);
        scene.adOk.onClick.Invoke();
        Assert.True(scene.gameManager.money >= 1442880);
    }

    /// <summary>
    /// Runs the full end-concert sequence shared by both concert tests: confirm, then wait, tap and
    /// wait again so each timed step finishes before the next input.
    /// </summary>
    static void EndConcert(Scene scene)
    {
        scene.ui.button_EndConcert.onClick.Invoke();
        scene.endConcertOk.onClick.Invoke();
        Host.Seconds(3.6f);
        Host.Tap(Play.Center);
        Host.Seconds(8.1f);
    }

    [Fact]
    public void EndConcertPaysGoldAndResetsToTheStartValues()
    {
        // 25999 followers show a reward of +25 and pay 25 gold. The concert then zeroes followers
        // and money, resets the stat level and rap skill, counts one concert and opens the review
        // popup.
        var scene = Play.Returning(1, () => Play.Prefs(("Follower", "25999"), ("Money", "999"), ("Stat0UpgradeLevel", 3)));
        Assert.True(scene.ui.button_EndConcert.interactable);
        Assert.Equal("+25", scene.ui.text_EndConcertButtonReward.text);
        EndConcert(scene);
        Assert.Equal(new BigInteger(25), scene.gameManager.gold);
        Assert.Equal((new BigInteger(0), new BigInteger(0)), (scene.gameManager.follower, scene.gameManager.money));
        Assert.Equal((1, 0), (ObscuredPrefs.GetInt("ConcertCount", 0), ObscuredPrefs.GetInt("Stat0UpgradeLevel", 0)));
        Assert.Equal((new BigInteger(0), "0"), (scene.gameManager.rapSkill, scene.ui.text_rapSkill.text));
        Assert.True(scene.ui.panel_Review.activeSelf);
        Assert.Equal(("Enjoying the show? Leave a review!", "Review"), (scene.ui.text_ReviewTitle.text, scene.ui.text_ReviewOk.text));
        Assert.False(scene.gameManager.objEnding.activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void ConcertThresholdGrowsAndDoubleGoldPaysOnlyOnce()
    {
        var scene = Play.Returning(1, () => Play.Prefs(("Follower", "10000"), ("Goldx2", true)));
        // The first concert, with Goldx2 set, pays 20 for 10000 followers. Afterwards the
        // requirement rises: 11499 keeps the button disabled and 11500 pays +11, for a total of 20
        // + 11 = 31. No review popup follows the second concert.
        Assert.Equal("+20", scene.ui.text_EndConcertButtonReward.text);
        EndConcert(scene);
        Assert.Equal(new BigInteger(20), scene.gameManager.gold);
        scene.gameManager.follower = 11499;
        Assert.False(scene.ui.button_EndConcert.interactable);
        scene.gameManager.follower = 11500;
        Assert.Equal("+11", scene.ui.text_EndConcertButtonReward.text);
        EndConcert(scene);
        Assert.Equal(new BigInteger(31), scene.gameManager.gold);
        Assert.False(scene.ui.panel_Review.activeSelf);
    }

    [Fact]
    public void FeedIsRebuiltFromTheSaveAndGrows()
    {
        // Posts are separated by '|' and fields by ','. "StageUpgrade1" picks arrStageUpgrade[1]
        // as the picture, and the fourth and fifth fields become the comment, with the name in
        // bold.
        var scene = Play.Returning(1, () => Play.Prefs(("Hipstagram", "AddCrew0,AAA,aaa,BBB,bbb|StageUpgrade1,CCC,ccc,DDD,ddd")));
        var content = scene.hipstagram.rtContent;
        Assert.Equal(2, content.childCount);
        var post = content.GetChild(1).GetComponent<Slot_Hipstagram>();
        Assert.Same(scene.hipstagram.arrStageUpgrade[1], post.image_Picture.sprite);
        Assert.Equal("<b>DDD</b> ddd", post.trComment.GetChild(1).GetComponent<TextMeshProUGUI>().text);
        scene.gameManager.AddHipstagram("AddCrew1");
        // "Nothing" adds no post, so three children remain, and the height is 1200 * 3 + 30 * 4 =
        // 3720.
        scene.gameManager.AddHipstagram("Nothing");
        Assert.Equal(3, content.childCount);
        Assert.Equal(1200 * 3 + 30 * 4, content.sizeDelta.y);
        Assert.True(scene.ui.objNewHipstagram.activeSelf);
        scene.hipstagramButton.onClick.Invoke();
        Assert.False(scene.ui.objNewHipstagram.activeSelf);
        // Liking post 1 swaps its button to the second sprite, while post 0 stays unliked.
        post.image_Button_Like.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Assert.Same(post.arrSprite_Like[1], post.image_Button_Like.sprite);
        Assert.False(content.GetChild(0).GetComponent<Slot_Hipstagram>().isLiked);
    }

    /// <summary>
    /// Sums all four currencies, so an event reward shows up here whatever type it pays.
    /// </summary>
    static BigInteger Wealth(Scene s) => s.gameManager.money + s.gameManager.follower + s.gameManager.gold + s.gameManager.gotcha;

    [Fact]
    public void RandomEventPopupPaysThePlainChoice()
    {
        // With both event times set to 1, the popup is showing after 1.1 seconds.
        var scene = Play.Returning(2, null, s => EventManager.instance.minEventTime = EventManager.instance.maxEventTime = 1);
        Host.Seconds(1.1f);
        Assert.True(scene.ui.eventPopup.gameObject.activeSelf);
        var before = Wealth(scene);
        scene.eventChoices[0].onClick.Invoke();
        Host.Seconds(0.6f);
        Assert.False(scene.ui.eventPopup.gameObject.activeSelf);
        Assert.True(scene.ui.panel_EventReward.activeSelf);
        var reward = scene.ui.panel_EventReward.GetComponent<EventReward>();
        // The "+N" on the reward panel must equal the change in Wealth, and its comment must be
        // one of those listed for choice 0.
        Assert.Equal(int.Parse(reward.text_RewardCount.text.TrimStart('+')), BigInteger.ToInt32(Wealth(scene) - before));
        var em = EventManager.instance;
        Assert.Contains(reward.text_Comment.text, em.listEventData[em.currentEventNum].listChoiceReward[0].Select(r => r.comment));
        Play.NoErrors();
    }

    [Fact]
    public void AnAdBackedEventChoicePaysAfterTheVideo()
    {
        var scene = Play.Returning(2, null, s => EventManager.instance.minEventTime = EventManager.instance.maxEventTime = 1);
        var em = EventManager.instance;
        do
        {
            // Hides each popup and waits for the next one until an event with two choices appears,
            // so that choice 1 exists.
            scene.ui.eventPopup.gameObject.SetActive(false);
            Play.Until(() => scene.ui.eventPopup.gameObject.activeSelf, 2);
        } while (em.listEventData[em.currentEventNum].choiceCount != 2);
        int videos = ADManager.Instance.rewardedVideos;
        // The reward is read before the click; choice 1 plays one rewarded video and then pays
        // that reward's count.
        var reward = em.GetReward(1)[0];
        var before = Wealth(scene);
        scene.eventChoices[1].onClick.Invoke();
        Host.Seconds(0.6f);
        Assert.Equal(videos + 1, ADManager.Instance.rewardedVideos);
        Assert.Equal(reward.count, Wealth(scene) - before);
    }

    [Fact]
    public void BoosterTimersResumeAfterARestartAndEndAtTheirTime()
    {
        // Money booster 0 ends in an hour and the auto booster ends in 1.5 seconds, both as
        // wall-clock times.
        var scene = Play.Returning(1, () => Play.Prefs(("MoneyBooster0EndTime", DateTime.Now.AddHours(1).ToString()), ("AutoBoosterEndTime", DateTime.Now.AddSeconds(1.5).ToString())));
        Assert.True(scene.ui.arrObjMoneyBooster[0].activeSelf && scene.player.normalMoneyBoosterFactor == 2);
        Assert.True(scene.player.isAuto && scene.ui.objAutoBooster.activeSelf);
        // The end times come from DateTime.Now, so real time must pass the auto booster's end
        // before Host.Seconds lets the check run. Auto then turns off, while the money booster
        // keeps running.
        Thread.Sleep(2000);
        Host.Seconds(1.1f);
        Assert.False(scene.player.isAuto || scene.ui.objAutoBooster.activeSelf);
        Assert.True(scene.ui.arrObjMoneyBooster[0].activeSelf);
    }

    [Fact]
    public void BuyingMoreBoosterTimeExtendsARunningBooster()
    {
        var end = DateTime.Now.AddMinutes(30);
        var scene = Play.Returning(1, () => Play.Prefs(("MoneyBooster1EndTime", end.ToString())));
        // With 30 minutes left, a count of 1 extends the existing end by one hour. Booster 0 has
        // no saved end, so a count of 3 ends about 180 minutes from now.
        scene.ui.StartMoneyBooster(1, 1);
        Assert.Equal(end.AddHours(1).ToString(), ObscuredPrefs.GetString("MoneyBooster1EndTime", ""));
        scene.ui.StartMoneyBooster(0, 3);
        Assert.InRange((DateTime.Parse(ObscuredPrefs.GetString("MoneyBooster0EndTime", "")) - DateTime.Now).TotalMinutes, 179, 181);
    }

    [Fact]
    public void OptionsToggleSaveAndApply()
    {
        var scene = Play.Returning();
        scene.optionButton.onClick.Invoke();
        var sfx = scene.options[1];
        Assert.Equal("ON", sfx.text.text);
        sfx.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Assert.False(ObscuredPrefs.GetBool("SFX", true));
        Assert.True(sfx.objOff.activeSelf && sfx.text.text == "OFF");
        // Turning BGM off stops the music, and turning it on again restarts it.
        scene.options[0].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Assert.False(ObscuredPrefs.GetBool("BGM", true) || SoundManager.instance.bgm.isPlaying);
        scene.options[0].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Assert.True(SoundManager.instance.bgm.isPlaying);
        scene.options[2].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Assert.False(ObscuredPrefs.GetBool("VIBE", true));

        // A save with BGM off starts without music.
        scene = Play.Returning(1, () => Play.Prefs(("BGM", false)));
        Assert.False(SoundManager.instance.bgm.isPlaying);
        scene.ui.ShowReviewPopup();
        Assert.Equal("Review", scene.ui.text_ReviewOk.text);
    }

    [Fact]
    public void KoreanSystemLanguageUsesTheKoreanTables()
    {
        // The culture is restored in finally, so a failing assert cannot leave later tests running
        // in Korean.
        var culture = CultureInfo.CurrentUICulture;
        try
        {
            CultureInfo.CurrentUICulture = new CultureInfo("ko-KR");
            var scene = Play.Returning(1, () => Play.Prefs(("Money", "123456")));
            Assert.True(scene.ui.isKorean);
            // 123456 money shows as "12.3만".
            Assert.Equal("12.3만", scene.ui.text_Money.text);
            Assert.Equal("업그레이드", scene.menuButtons[0].GetComponentInChildren<TextMeshProUGUI>().text);
            scene.menuButtons[4].onClick.Invoke();
            Assert.Equal("스킬 1 부스터", scene.goldShop[0].text_Title.text);
            Assert.Equal(FontStyles.Normal, scene.goldShop[0].text_Title.fontStyle);
            Play.NoErrors();
        }
        finally { CultureInfo.CurrentUICulture = culture; }
        // Once the culture is restored, a fresh scene shows English labels again.
        Assert.Equal("UPGRADE", Play.Returning().menuButtons[0].GetComponentInChildren<TextMeshProUGUI>().text);
    }

    /// <summary>
    /// Lists the playing effect sources under SoundManager, leaving out the music source.
    /// </summary>
    static AudioSource[] Effects() => SoundManager.instance.GetComponentsInChildren<AudioSource>().Where(a => a != SoundManager.instance.bgm && a.isPlaying).ToArray();

    [Fact]
    public void SoundPlaysEffectsOnceOnlyAndRandomClips()
    {
        Play.Returning();
        var sound = SoundManager.instance;
        // Calling PlayOnlyOnce twice with the same clip leaves a single playing effect.
        sound.PlayOnlyOnce("sound_effect_cheering");
        sound.PlayOnlyOnce("sound_effect_cheering");
        Assert.Single(Effects());
        // PlayRandom picks a clip whose name starts with the given prefix.
        sound.PlayRandom("hey", false);
        Assert.StartsWith("hey", Effects()[1].clip.name);
        // Changing the track while it is paused keeps the music paused.
        sound.PauseBGM();
        sound.ChangeBGM("sound_bgm_stage3");
        Assert.Equal("sound_bgm_stage3", sound.bgm.clip.name);
        Assert.False(sound.bgm.isPlaying);

        GameManager.instance.objEnding.GetComponent<PlaySound>().Play("sound_effect_ending_male_scream");
        Assert.Equal(0.5f, Effects().Single(a => a.clip.name == "sound_effect_ending_male_scream").pitch);

        // With SFX off, neither a direct Play call nor the swipe leaves any effect playing.
        Play.Returning(1, () => Play.Prefs(("SFX", false)));
        SoundManager.instance.Play("sound_effect_click_1");
        Play.Swipe(30);
        Assert.Empty(Effects());
    }

    [Fact]
    public void TableLoaderKeepsEachRowsColumns()
    {
        Play.Returning();
        // Load keeps only the requested columns: the Upgrade table yields 11 rows, each with
        // exactly these two keys and string values.
        JsonManager.instance.Load("Upgrade", new[] { "Num", "BasePrice" });
        var rows = JsonManager.instance.dic_Data["Upgrade"];
        Assert.Equal(11, rows.Count);
        Assert.Equal(("2", "10"), (rows[2]["Num"], rows[2]["BasePrice"]));
        Assert.Equal(2, rows[0].Count);
    }

    [Fact]
    public void EffectsShakeZoomColourExpireAndPool()
    {
        var scene = Play.Returning();
        var cam = scene.mainCamera.GetComponent<CameraController>();
        // Shake moves the camera on the next frame and returns it to (0, 0, -10) by 0.6 seconds.
        // SetSize reaches size 8 within 1.1 seconds.
        cam.Shake();
        Host.Frame();
        Assert.NotEqual(new Vector3(0, 0, -10), cam.transform.position);
        Host.Seconds(0.6f);
        Assert.Equal(new Vector3(0, 0, -10), cam.transform.position);
        cam.SetSize(8, 3);
        Host.Seconds(1.1f);
        Assert.Equal(8f, scene.mainCamera.orthographicSize);

        // The color changer's first entry supplies the gradient of the money particles.
        Assert.Same(scene.colorChanger.colorChangeList[0].customer_Gradient, scene.player.normalMoneyParticle[0].colorOverLifetime.color.gradient);
        var slice = UnityEngine.Object.Instantiate(scene.player.prefSliceEffect, Vector3.zero, Quaternion.identity);
        Host.Seconds(1.1f);
        // The slice effect destroys itself within 1.1 seconds, and Unity's overloaded == reports a
        // destroyed object as null.
        Assert.True(slice == null);

        // An unknown pool key returns null. Four activations give four distinctly named objects,
        // and deactivating one by name makes it the next one handed out.
        Assert.Null(PoolManager.instance.ActivateObject("Nothing", Vector3.zero));
        var items = Enumerable.Range(0, 4).Select(i => PoolManager.instance.ActivateObject("GetItem", Vector3.one)).ToArray();
        Assert.Equal(4, items.Select(t => t.name).Distinct().Count());
        PoolManager.instance.DeactivateObject("GetItem", items[0].name);
        Assert.Same(items[0], PoolManager.instance.ActivateObject("GetItem", Vector3.zero));

        scene.background.objWin.SetActive(true);
        // Deactive hides the win object; BattleStart with a pooled enemy as target starts the
        // player's battle.
        scene.background.objWin.GetComponent<WinLose>().Deactive();
        Assert.False(scene.background.objWin.activeSelf);
        scene.gameManager.playerController.target = PoolManager.instance.ActivateObject("Enemy", Vector3.zero).GetComponent<Enemy>();
        scene.dropTheBeat.BattleStart();
        Assert.True(scene.player.isBattleStarted);
        scene.achievementButton.onClick.Invoke();
        Assert.True(scene.ui.panel_PopupAchievement.activeSelf);
        // A GOLDBAR reward shows the second reward icon.
        scene.achievement.SetAchievement(REWARDTYPE.GOLDBAR, 5);
        Assert.Same(scene.achievement.arrSprite_RewardIcon[1], scene.achievement.Image_RewardIcon.sprite);
    }

    [Fact]
    public void TextBenchmarkSpawnsLabels()
    {
        Play.Returning();
        // On its first frame, Benchmark03 spawns 12 TextMeshPro labels reading "@". With SpawnType
        // 1 it makes legacy TextMesh objects that use TheFont's material.
        var bench = new GameObject("Bench").AddComponent<TMPro.Examples.Benchmark03>();
        Host.Frame();
        Assert.Equal(12, Host.objects.Count(o => o != null && o.GetComponent<TextMeshPro>() != null && o.GetComponent<TextMeshPro>().text == "@"));
        var font = new Font { material = new Material() };
        var legacy = new GameObject("Legacy").AddComponent<TMPro.Examples.Benchmark03>();
        legacy.SpawnType = 1;
        legacy.TheFont = font;
        Host.Frame();
        var mesh = Host.objects.Select(o => o.GetComponent<TextMesh>()).First(t => t != null);
        Assert.Same(font.material, mesh.GetComponent<Renderer>().sharedMaterial);
    }
}

/*
 * Drives the game's first launch and a returning session through the Play and Host harness. It
 * checks that a new save shows the opening over the hidden play UI until it is tapped through and
 * then hands over to play, and that swiping earns followers and money.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void OpeningForANewSaveAdvancesOnTapsThenPlayBegins()
    {
        var scene = Play.Start();
        Assert.True(scene.opening.gameObject.activeSelf);
        Assert.False(scene.gameManager.objUI1.activeSelf);
        Assert.Equal("Does_It_Float_01", SoundManager.instance.bgm.clip.name);

        // Each of the five steps marks the current opening scene as ended and taps; the saved flag
        // stays false until the last step is done.
        for (int step = 0; step < 5; step++)
        {
            Assert.False(ObscuredPrefs.GetBool("Opening", false));
            scene.opening.SetSceneEnd();
            Host.Tap(Play.Center);
            Host.Seconds(1.1f);
        }

        Assert.True(ObscuredPrefs.GetBool("Opening", false));
        Assert.True(scene.opening == null);
        Assert.True(scene.gameManager.objUI1.activeSelf && scene.gameManager.objUI2.activeSelf);
        Assert.True(scene.player.isControlEnable);
        Assert.Equal("sound_bgm_stage1", SoundManager.instance.bgm.clip.name);
        Assert.True(ADManager.Instance.isShowBanner);
        Play.NoErrors();
    }

    [Fact]
    public void SwipeFillsTheGaugeAndPaysFollowersAndMoney()
    {
        var scene = Play.Returning();
        Play.Swipe(40);
        Assert.True(scene.gameManager.follower > 0);
        Assert.True(scene.gameManager.money > 0);
        Assert.NotEqual("0", scene.ui.text_Follower.text);
        Play.NoErrors();
    }
}

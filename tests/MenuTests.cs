/*
 * Drives the menus through GameTest's helpers: the splash in two languages, the main screen's
 * entrance, the settings panel and its two ways back, the saved sound toggle, the links, and
 * quitting. Each test calls Start, then advances time and input with Run or Engine.Frame. It then
 * reads scene objects, the captured console text and Engine.quit.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void SplashGoesStraightToMainInEnglishAndWaitsForATapInJapanese()
    {
        Start();
        Assert.True(scene.mainScreen.activeSelf);
        Assert.False(scene.startScreen.activeSelf);

        // A second Start builds a new scene on the same save folder. With Japanese set, the splash
        // waits for a tap instead of going straight to the main screen.
        Start("ja_JP.UTF-8");
        Run("wait 2");
        Assert.True(scene.startScreen.activeSelf);
        Assert.True(PlayGameServices.isSignedIn());
        Run("tap");
        Assert.True(scene.mainScreen.activeSelf);
        Assert.False(scene.startScreen.activeSelf);
    }

    [Fact]
    public void MainScreenDropsTheSavedWrestlerBouncesTheTitleThenPulsesTapToPlay()
    {
        // With level_sumo 3, the third body is the one shown. It starts at y 12.42 and has dropped
        // to about -6.93 after 0.8 seconds.
        Start(saved: new[] { ("level_sumo", 3), ("best_perfect", 7), ("total_perfect", 30) });
        GameObject body = scene.main.bodyLevel3;
        Assert.Equal(12.42f, body.transform.position.y);
        Assert.Equal("7", scene.main.txtBestPoint.text);
        Assert.Equal("30", scene.main.txtTotalPoint.text);
        Run("wait 0.8");
        Assert.Equal(-6.93f, body.transform.position.y, 2);
        Assert.False(scene.main.bodyLevel1.activeSelf);
        Assert.True(scene.main.imgTitle.transform.localScale.x > 0);
        // The button stays unclickable while the title grows. At 1.4 seconds in all, the title is
        // at scale 1 and the button opens.
        Assert.False(Clickable("btnTapToPlay"));
        Run("wait 0.6");
        Assert.Equal(1, scene.main.imgTitle.transform.localScale.x);
        Assert.True(Clickable("btnTapToPlay"));
        Assert.Equal(1, scene.main.imgTapToPlay.canvasRenderer.alpha);
        float smallest = 1;
        // The loop samples the image's scale each frame. It expects the scale to dip to 0.75 and
        // to be exactly 1 on the last of the 150 frames.
        for (int frame = 0; frame < 150; frame++)
        {
            Engine.Frame();
            smallest = Mathf.Min(smallest, scene.main.imgTapToPlay.transform.localScale.x);
        }
        Assert.Equal(0.75f, smallest, 2);
        Assert.Equal(1, scene.main.imgTapToPlay.transform.localScale.x);
    }

    [Fact]
    public void SettingsOpenAndTheBackButtonOrKeyReturns()
    {
        Start();
        Run("wait 3");
        // Escape must close settings here, not quit.
        foreach (string back in new[] { "click btnBack", "escape" })
        {
            Run("click btnSetting", "wait 1");
            Assert.False(scene.main.panelMain.gameObject.activeSelf);
            Assert.True(Clickable("btnBack") && Clickable("btnVote") && Clickable("btnSound") && Clickable("btnMail"));
            Assert.False(Clickable("btnTapToPlay"));
            Run(back, "wait 1.5");
            Assert.True(scene.main.panelMain.gameObject.activeSelf);
            Assert.False(Clickable("btnBack"));
            Assert.True(Clickable("btnTapToPlay") && Clickable("btnSetting"));
            Assert.False(Engine.quit);
        }
    }

    [Fact]
    public void SoundTogglesIsSavedAndSilencesClicksAndCuts()
    {
        Start();
        Run("wait 3", "click btnSetting", "wait 1", "click btnSound");
        Assert.Equal("spriteSoundOFF", scene.main.btnSound.GetComponent<Image>().sprite.name);
        // The off sprite survives a new Start, so the setting is kept in PlayerPrefs.
        Start();
        Assert.Equal("spriteSoundOFF", scene.main.btnSound.GetComponent<Image>().sprite.name);
        Printed();
        Play();
        Cut(0);
        Cut(1);
        AwaitResult();
        // Through a full round, the result and settings, no sound line may be printed while sound
        // is off.
        Run("click btnDetectTouch", "wait 2", "click btnSetting", "wait 1", "click btnMail");
        Assert.DoesNotContain("sound:", Printed());
        Run("click btnSound");
        Assert.Equal("spriteSoundON", scene.main.btnSound.GetComponent<Image>().sprite.name);
        Assert.Contains("sound: clickButton", Printed());
        Assert.Equal(0, scene.main.soundOn);
    }

    [Fact]
    public void MailAndVoteOpenTheirAddresses()
    {
        Start();
        Run("wait 3", "click btnSetting", "wait 1", "click btnMail", "click btnVote");
        string printed = Printed();
        Assert.Contains("open mailto:", printed);
        Assert.Contains("open https://play.google.com/store/apps/details?id=", printed);
    }

    [Fact]
    public void TheBackKeyOnTheMainScreenQuits()
    {
        Start();
        // On the main screen, escape sets Engine.quit.
        Run("wait 3", "escape");
        Assert.True(Engine.quit);
    }
}

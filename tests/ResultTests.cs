/*
 * Checks the result screen after a round. This covers the counted-up total and best, what lands in
 * PlayerPrefs and the save folder, the Japanese labels, the picker's snapping and unlock
 * requirements, ads every sixth round, and leaderboard and share output. Rounds end with a cut at
 * ±1.5, which scores nothing.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ResultTests : GameTest
{
    MainController Main
    {
        get { return scene.main; }
    }

    [Fact]
    public void TheResultCountsUpToANewBestSavesOnceAndTheTouchStartsANewRound()
    {
        // Best 1 and total 10 at the start. Two cuts at 0 score 2 and the cut at 1.5 adds nothing,
        // so the new best is 2 and the total becomes 12.
        Start(saved: new[] { ("best_perfect", 1), ("total_perfect", 10) });
        Play();
        Cut(0);
        Cut(0);
        Cut(1.5f);
        Printed();
        // Frames run until the panel appears. One second later the total reads 11, not 12, so it
        // counts up over time.
        for (int i = 0; i < 600 && !Main.panelResult.gameObject.activeSelf; i++)
        {
            Engine.Frame();
        }
        Run("wait 1");
        Assert.Equal("11", Main.txtTotalPoint.text);
        AwaitResult();
        Assert.Equal("12", Main.txtTotalPoint.text);
        Assert.Equal("2", Main.txtBestPoint.text);
        Assert.Equal(1, Main.imgNew.transform.localScale.x);
        Assert.Contains("sound: highScore", Printed());
        Assert.Equal(12, PlayerPrefs.GetInt("total_perfect"));
        Assert.Equal(2, PlayerPrefs.GetInt("best_perfect"));
        // The screenshot lands in the save folder; ShareSharesTheSavedScreenshot expects this same
        // path.
        Assert.True(File.Exists(Path.Combine(data, "image.png")));

        Run("click btnDetectTouch", "wait 2");
        Assert.False(Main.panelResult.gameObject.activeSelf);
        Assert.Equal(0, Main.bodyLevel1.transform.position.x);
        Assert.True(Clickable("btnTapToPlay"));
        Assert.Equal(1, Main.imgTapToPlay.canvasRenderer.alpha);
        // A round scoring 0 leaves the saved total at 12.
        Round(1.5f);
        Assert.Equal("0", Main.txtCurrentPoint.text);
        Assert.Equal(12, PlayerPrefs.GetInt("total_perfect"));
    }

    [Fact]
    public void WithoutANewBestTheBestStaysAndTheScoreIsAddedToTheTotal()
    {
        Start(saved: new[] { ("best_perfect", 5), ("total_perfect", 10) });
        // A score of 1 does not beat 5, so imgNew stays at scale 0 and only the total grows, from
        // 10 to 11.
        Round(0, 1.5f);
        Assert.Equal("5", Main.txtBestPoint.text);
        Assert.Equal("11", Main.txtTotalPoint.text);
        Assert.Equal(0, Main.imgNew.transform.localScale.x);
        Assert.Equal(5, PlayerPrefs.GetInt("best_perfect"));
        Assert.Equal(11, PlayerPrefs.GetInt("total_perfect"));
    }

    [Fact]
    public void AScoreOfZeroStillSavesFreesTheTouchCatcherAndTheBackKeyReturns()
    {
        Start(saved: ("level_sumo", 2));
        Round(-1.5f);
        Assert.Equal(2, PlayerPrefs.GetInt("level_sumo"));
        // The prefs file is written even for a score of 0. Escape on the result screen returns to
        // the main screen without quitting.
        Assert.True(File.Exists(Path.Combine(data, "PlayerPrefs.txt")));
        Run("escape", "wait 2");
        Assert.True(Main.panelMain.gameObject.activeSelf);
        Assert.True(Clickable("btnTapToPlay"));
        Assert.False(Engine.quit);
    }

    [Fact]
    public void InJapaneseANewBestShowsAGoldLabelAndTheNamesAreJapanese()
    {
        Start("ja_JP.UTF-8");
        // In Japanese the splash needs a tap first.
        Run("tap");
        Round(0, 1.5f);
        // Here a new best changes the label's text and colour (green 0.76), while imgNew stays at
        // scale 0.
        Assert.Equal("新記録", Main.txtBest.text);
        Assert.Equal(0.76f, Main.txtBest.color.g);
        Assert.Equal("合計成績", Main.txtTotal.text);
        Assert.Equal("小結", Main.nameSumo1.text);
        Assert.Equal(0, Main.imgNew.transform.localScale.x);
    }

    [Fact]
    public void ThePickerSnapsToTheNearestWrestlerAndShowsWhatUnlocksIt()
    {
        Start();
        Round(1.5f);
        // The picker settles on the nearest of four stops: 0, 0.33, 0.66 and 1. For example, 0.58
        // goes to 0.66 (third wrestler) and 0.2 goes to 0.33.
        Run("drag 0.58", "wait 0.5");
        Assert.Equal(0.66f, scene.scrollRect.horizontalNormalizedPosition, 2);
        Assert.True(Main.nameSumo3.enabled);
        Assert.False(Main.nameSumo1.enabled);
        Assert.Equal("50", Main.txtBestPointRequest.text);
        Assert.Equal("1200", Main.txtTotalPointRequest.text);
        Run("drag 0.9", "wait 0.5");
        Assert.Equal(1, scene.scrollRect.horizontalNormalizedPosition, 2);
        Assert.True(Main.nameSumo4.enabled);
        Assert.Equal("3000", Main.txtTotalPointRequest.text);
        Run("drag 0.2", "wait 0.5");
        Assert.Equal(0.33f, scene.scrollRect.horizontalNormalizedPosition, 2);
        Assert.Equal("200", Main.txtTotalPointRequest.text);
        Run("drag 0.1", "wait 0.5");
        Assert.Equal(0, scene.scrollRect.horizontalNormalizedPosition, 2);
        Assert.True(Main.nameSumo1.enabled);
        Assert.False(Main.txtTotalPointRequest.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(5, "ad: interstitial")]
    [InlineData(2, "ad: video")]
    public void EverySixthRoundShowsAnAdBeforeTheResultScreen(int seed, string ad)
    {
        // count_play starts at 4, so the first round shows no ad and the second does. The seed
        // picks which kind is shown, and the counter ends at 1.
        Start(saved: ("count_play", 4));
        UnityEngine.Random.InitState(seed);
        Round(1.5f);
        Assert.DoesNotContain("ad:", Printed());
        Run("click btnDetectTouch", "wait 2");
        Round(1.5f);
        Assert.Contains(ad, Printed());
        Assert.Equal(1, PlayerPrefs.GetInt("count_play"));
    }

    [Fact]
    public void AfterARoundTheTotalAndTheBestAreOnTheLeaderboards()
    {
        Start(saved: ("total_perfect", 10));
        Round(0, 1.5f);
        Printed();
        Run("click leaderboard");
        string printed = Printed();
        // The total is posted as 10 + 1 = 11, and the best as 1.
        Assert.Contains("leaderboard YOUR_LEADERBOARD_TOTAL_PERFECT_ID: 11", printed);
        Assert.Contains("leaderboard YOUR_LEADERBOARD_BEST_PERFECT_ID: 1", printed);
    }

    [Fact]
    public void ShareSharesTheSavedScreenshot()
    {
        Start();
        Round(1.5f);
        Printed();
        Run("click share");
        // Carriage returns are dropped so the expected newline matches on any platform.
        Assert.Contains("share: text \"\", url \"\", image " + Path.Combine(data, "image.png") + "\n", Printed().Replace("\r", ""));
    }
}

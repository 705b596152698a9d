/*
 * Plays rounds cut by cut. This covers the Go count into the moving dish, how the cut's distance
 * from centre picks perfect, normal or miss, the wrestler's tilt and fall, and the levels that
 * totals and perfect streaks unlock. Tap places the dish so it reaches the given x on the tap's
 * frame, which makes each distance exact.
 */
using UnityEngine;
using Xunit;

public class RoundTests : GameTest
{
    MainController Main
    {
        get { return scene.main; }
    }

    [Fact]
    public void ARoundGoesThroughGoToTheDishAndEndsOnTheResultScreen()
    {
        Start();
        // Half a second after the tap, Go is growing. By two seconds the play screen has replaced
        // the main screen.
        Run("wait 3", "click btnTapToPlay", "wait 0.5");
        Assert.True(Main.imgGo.transform.localScale.x > 0);
        Run("wait 1.5");
        Assert.True(scene.playScreen.activeSelf);
        Assert.False(scene.mainScreen.activeSelf);
        float x = scene.food.transform.position.x;
        Run("wait 0.2");
        Assert.NotEqual(x, scene.food.transform.position.x);
        Cut(0);
        Assert.Equal("1", scene.play.txtScore.text);
        Cut(1.5f);
        AwaitResult();
        Assert.True(Main.panelResult.gameObject.activeSelf);
        Assert.Equal("1", Main.txtCurrentPoint.text);
    }

    [Fact]
    public void ACutIsPerfectWithinPointThreeNormalWithinTheDishAndAMissBeyond()
    {
        Start();
        Play();
        Printed();
        // 0.2 is within 0.3 of centre, so the cut is perfect and scores 1.
        Tap(0.2f);
        Assert.Equal("1", scene.play.txtScore.text);
        Assert.Contains("sound: cutPerfect", Printed());
        Run("wait 0.1");
        Assert.True(scene.play.imgPerfect.transform.localScale.x > 0);
        Run("wait 1.1");

        // A normal cut at 1 splits the dish into two play-screen children. These slide onto the
        // plates and add no point.
        Tap(1);
        Assert.Contains("sound: cutNormal", Printed());
        Assert.False(scene.food.activeSelf);
        Transform left = scene.playScreen.transform.Find("food left"), right = scene.playScreen.transform.Find("food right");
        Assert.Equal(-0.31f, left.position.x, 2);
        Assert.Equal(1.31f, right.position.x, 2);
        Run("wait 0.4");
        Assert.Equal(scene.play.plate_food_left.transform.position.x, left.position.x, 2);
        Assert.Equal(scene.play.plate_food_right.transform.position.x, right.position.x, 2);
        Run("wait 0.8");

        // At -2 the dish is missed. The whole dish goes to the left plate and the score stays 1.
        Tap(-2);
        Assert.Contains("sound: cutMiss", Printed());
        Run("wait 0.4");
        Assert.Equal(scene.play.plate_food_left.transform.position.x, scene.food.transform.position.x, 2);
        Assert.Equal("1", scene.play.txtScore.text);
    }

    [Theory]
    [InlineData(1.2f, "fall_right", 15)]
    [InlineData(-1.2f, "fall_left", -15)]
    public void OffCentreCutsTiltTheWrestlerUntilHeFallsToThatSide(float x, string state, float exit)
    {
        Start();
        Play();
        Cut(x);
        // Soon after a cut at ±1.2, the animator is early in that side's fall. By the result, the
        // wrestler is at x ±15 with the animation finished.
        Animator animator = Main.bodyLevel1.GetComponent<Animator>();
        Assert.Equal(state, animator.state);
        Assert.InRange(animator.normalizedTime, 0.01f, 0.5f);
        AwaitResult();
        Assert.Equal(exit, Main.bodyLevel1.transform.position.x);
        Assert.Equal(1, animator.normalizedTime, 2);
    }

    [Fact]
    public void ATotalReaching200LevelsUpAndTheNewWrestlerShowsOnTheNextStart()
    {
        // 199 + 1 reaches 200, which steps to level 2 mid-round. The next Start keeps the second
        // wrestler.
        Start(saved: ("total_perfect", 199));
        Play();
        Printed();
        Cut(0);
        Assert.Equal(2, Main.levelSumo);
        Assert.Contains("sound: upLevel", Printed());
        Assert.True(Main.bodyLevel2.activeSelf);
        Assert.False(Main.bodyLevel1.activeSelf);
        Cut(1.5f);
        AwaitResult();
        Start();
        Assert.True(Main.bodyLevel2.activeSelf);
        Assert.False(Main.bodyLevel1.activeSelf);
    }

    [Fact]
    public void TwentyPerfectCutsInARoundStepOneLevelEvenWhenTheTotalReaches1200Too()
    {
        // 1180 + 20 reaches 1200, yet the twentieth perfect cut yields level 2, not 3.
        Start(saved: ("total_perfect", 1180));
        Play();
        for (int i = 0; i < 19; i++)
        {
            Cut(0);
        }
        Assert.Equal(1, Main.levelSumo);
        Cut(0);
        Assert.Equal(2, Main.levelSumo);
    }

    [Fact]
    public void ALevelStepsOnlyFromTheLevelBelow()
    {
        // 1199 + 1 reaches 1200 from level 1, and the level stays 1.
        Start(saved: ("total_perfect", 1199));
        Play();
        Cut(0);
        Assert.Equal(1, Main.levelSumo);
    }
}

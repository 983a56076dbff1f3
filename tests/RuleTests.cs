// The rules that the jobs rest on, related cases together.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
    [Fact]
    public void SteeringMovesAtMostTwoAFrameKeepsToTheTrackAndGoesStraightWithNoFinger()
    {
        using Player player = new Player("5");
        player.Play();
        Input.touching = true;
        player.Scene.Wait(Scene.FrameTime);
        Input.mousePosition.x += 1000;
        player.Scene.Wait(Scene.FrameTime);
        // A 1000-pixel jump moves the ball only 2 in one frame; the next one stops it at the track
        // edge, 2.8, and a further push leaves it there.
        Assert.Equal(2, player.BallX, 3);
        Input.mousePosition.x += 1000;
        player.Scene.Wait(Scene.FrameTime);
        Assert.Equal(2.8f, player.BallX, 3);
        Input.mousePosition.x += 100;
        player.Scene.Wait(Scene.FrameTime);
        Assert.Equal(2.8f, player.BallX, 3);
        // From 2.8 to -2.8 is 5.6, three frames at 2 a frame; five frames leave room, and the ball
        // stops at the other edge.
        for (int frame = 0; frame < 5; frame++)
        {
            Input.mousePosition.x -= 1000;
            player.Scene.Wait(Scene.FrameTime);
        }
        Assert.Equal(-2.8f, player.BallX, 3);
        Input.touching = false;
        Input.mousePosition.x += 1000;
        player.Scene.Wait(0.2f);
        Assert.Equal(-2.8f, player.BallX, 3);
    }

    [Fact]
    public void TheTutorialWaitsForTheFingerWithNoObstaclesWhileTheBallSpeedsUpToItsCap()
    {
        using Player player = new Player(null);
        player.Play();
        player.Scene.Wait(1);
        // A second in, the ball runs 0.1 to 0.11 a frame; 20 seconds later it is at its cap of
        // 0.18, with no obstacle and no second voice while no finger came down.
        Assert.InRange(player.Stride(), 0.1f, 0.11f);
        player.Scene.Wait(20);
        Assert.Equal(0.18f, player.Stride(), 3);
        Assert.Empty(player.Scene.Ahead());
        Assert.DoesNotContain("audioTutorial2", player.Lines);
    }

    [Fact]
    public void PlayIsIgnoredInTheFirstHalfSecondAndWhileARunEndsThenStartsAfresh()
    {
        using Player player = new Player("5");
        // Press returns true because the button is found, yet within the first 0.2 s nothing
        // happens: the menu stays and the ball stays at z 0.
        Assert.True(player.Scene.Press("play"));
        player.Scene.Wait(0.2f);
        Assert.True(player.Scene.PlayButton.activeSelf);
        Assert.Equal(0, player.Scene.Ball.transform.position.z);
        player.Play();
        Assert.True(player.SteerUntil(() => player.Score >= 1, 30));
        player.Crash();
        Assert.True(player.Scene.Press("nothanks"));
        // Play pressed right after declining is ignored too; the next Play starts afresh at a
        // score of 0.
        Assert.True(player.Scene.Press("play"));
        Assert.True(player.Scene.PlayButton.activeSelf);
        player.Play();
        player.Scene.Wait(Scene.FrameTime);
        Assert.Equal("0", player.Scene.ScoreText.text);
    }

    [Fact]
    public void LossesTurnTheColourInOrderTakeTheVoicesInTurnShowTheInterstitialEveryThirdAndKeepTheBest()
    {
        using Player player = new Player("50");
        List<string> colours = new List<string>();
        for (int loss = 0; loss < 7; loss++)
        {
            player.Play();
            player.Crash();
            Assert.True(player.Scene.Press("nothanks"));
            colours.Add(player.BallColour);
        }
        // Each loss moves the colour one step along a cycle of six, back to blue on the seventh.
        Assert.Equal(new[] { "blue", "yellow", "violet", "pink", "green", "orange", "blue" }, colours);
        string[] voices = player.Lines.Split('\n').Where(l => l.StartsWith("sound: audioGameOver") || l.StartsWith("sound: audioHighscore")).ToArray();
        // The game-over voices go 1, 2, 3 and start over, with no highscore voice among them;
        // seven losses play the interstitial to its end exactly twice.
        Assert.Equal(new[] { 1, 2, 3, 1, 2, 3, 1 }.Select(n => "sound: audioGameOver" + n), voices);
        Assert.Equal(2, player.Lines.Split('\n').Count(l => l == "ad: interstitial played to its end"));
        Assert.Equal("50", File.ReadAllText(player.SaveFile));
        player.Play();
        Assert.InRange(player.Stride(), 0.1f, 0.101f);
    }

    [Fact]
    public void ARubbishSaveIsReadAsNoBest()
    {
        using Player player = new Player("rubbish");
        // A save that is not a number reads as a best of 0, and the file is rewritten as "0".
        Assert.Equal("0", player.Scene.BestText.text);
        Assert.Equal("0", File.ReadAllText(player.SaveFile));
    }

    [Fact]
    public void ADeclinedContinueOrAnUnfinishedAdEndsTheRun()
    {
        using Player player = new Player("5");
        player.Play();
        player.Crash();
        Assert.True(player.Scene.Press("nothanks"));
        Assert.True(player.Scene.PlayButton.activeSelf);
        Assert.Contains("sound: audioGameOver1", player.Lines);

        player.Play();
        player.Crash();
        Assert.True(player.Scene.ContinueButton.activeSelf);
        // Setting onAdFinished false and calling ContinueAdClosed is what AdManager.ShowPlayerAd
        // does for an unloaded video, so the run ends as if declined, with the second voice and
        // the second colour, yellow.
        AdManager.onAdFinished = false;
        player.Scene.Movements.ContinueAdClosed();
        Assert.True(player.Scene.PlayButton.activeSelf);
        Assert.Equal("yellow", player.BallColour);
        Assert.Contains("sound: audioGameOver2", player.Lines);
    }

    [Fact]
    public void LivesStopAtThreeHeartsAndEachCrashCostsOne()
    {
        using Player player = new Player("5");
        player.Play();
        // Four pickups still light only the three hearts; the crash spends one, leaving two, and
        // the run goes on with neither continue nor menu shown.
        for (int pickup = 0; pickup < 4; pickup++)
            player.Scene.Movements.HealthUpdate();
        Assert.All(player.Scene.Hearts, heart => Assert.True(heart.enabled));
        player.Crash();
        Assert.Equal(2, player.Scene.Hearts.Count(heart => heart.enabled));
        Assert.False(player.Scene.ContinueButton.activeSelf);
        Assert.False(player.Scene.PlayButton.activeSelf);
    }

    [Fact]
    public void RowsComeCloserAndReachFurtherWithTheScoreAndGatesAndSpinnersWaitForTen()
    {
        using Player player = new Player("5");
        player.Play();
        Dictionary<GameObject, int> seenAt = new Dictionary<GameObject, int>();
        Dictionary<int, int> scoreAt = new Dictionary<int, int>();
        Assert.True(player.SteerUntil(() =>
        {
            // Each obstacle is recorded at the frame it first appears and the score at every
            // frame, so a batch is the obstacles that appeared together.
            foreach (GameObject o in player.Scene.Ahead().Where(o => o.tag == "Obstacles" && !seenAt.ContainsKey(o)))
                seenAt[o] = player.Scene.Frames;
            scoreAt[player.Scene.Frames] = player.Score;
            return player.Score >= 35;
        }, 120));
        int rowBatchesFromFive = 0;
        foreach (IGrouping<int, GameObject> batch in seenAt.Keys.GroupBy(o => seenAt[o]))
        {
            int score = scoreAt[batch.Key];
            if (batch.Any(o => o.transform.localScale.x == 9))
                Assert.True(score >= 10);
            float[] rows = batch.GroupBy(o => o.transform.position.z).Where(row => row.Count() == 4).Select(row => row.Key).OrderBy(z => z).ToArray();
            if (rows.Length == 0)
                continue;
            // At score 5, apart is max(4, 4.75) = 4.75 and reach is 15 + 5 = 20, so (20 - 10) /
            // 4.75 = 2.1 gives 3 rows; at score 0, 5 / 5 = 1 gives 2 rows, and the 0.001 keeps a
            // quotient just under a whole number from truncating down.
            float apart = System.Math.Max(4, 5 - 0.05f * score);
            int reach = 15 + 5 * new[] { 5, 15, 30 }.Count(step => score >= step);
            Assert.Equal((int)((reach - 10) / apart + 0.001f) + 1, rows.Length);
            for (int row = 1; row < rows.Length; row++)
                Assert.Equal(apart, rows[row] - rows[row - 1], 2);
            rowBatchesFromFive += score >= 5 ? 1 : 0;
        }
        Assert.True(rowBatchesFromFive > 0);
    }
}

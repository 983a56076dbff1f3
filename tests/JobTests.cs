// One test a job of the game, played through the scene that the start builds.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds its own Player, which brings a fresh scene, a temporary save folder and the
/// captured console lines; the using declaration puts the console back and deletes the folder at
/// the end.
/// </summary>
public class JobTests
{
    [Fact]
    public void StartScreenShowsPlayAndTheSavedBest()
    {
        using Player player = new Player("12");
        // The Player constructor wrote "12" to the save file before building the scene, so the
        // best shown is read from that file.
        Assert.True(player.Scene.PlayButton.activeSelf);
        Assert.False(player.Scene.ContinueButton.activeSelf);
        Assert.Equal("12", player.Scene.BestText.text);
    }

    [Fact]
    public void PlayHidesTheMenuAndTheBallRunsWithTheCameraBehindIt()
    {
        using Player player = new Player("5");
        player.Play();
        player.Scene.Wait(0.5f);
        Vector3 ball = player.Scene.Ball.transform.position;
        // Half a second after Play the ball is between 3 and 3.3 along z, and the camera keeps
        // exactly 3 ahead of it, compared to three decimals.
        Assert.InRange(ball.z, 3, 3.3f);
        Assert.Equal(ball.z + 3, Camera.main.transform.position.z, 3);
        Assert.Contains("ad: rewarded video loaded", player.Lines);
    }

    [Fact]
    public void ADragSteersTheBallSideways()
    {
        using Player player = new Player("5");
        player.Play();
        // At the 1080-pixel screen width, 135 pixels is the eighth of the width that SteerUntil
        // also moves the finger for one unit; this leftward drag leaves the ball at x -1.
        player.Scene.Drag(-135);
        Assert.Equal(-1, player.BallX, 3);
    }

    [Fact]
    public void ObstaclesComeWithTheBallsColourToPassAndGoOnceBehind()
    {
        using Player player = new Player("5");
        player.Play();
        Assert.True(player.WaitUntil(() => player.Scene.Ahead().Count > 0, 2));
        List<GameObject> batch = player.Scene.Ahead();
        // Obstacles at one z form a row: a row of four holds exactly one trigger collider, the one
        // the ball passes through, in the ball's colour, and any other row holds none.
        foreach (IGrouping<float, GameObject> row in batch.GroupBy(o => o.transform.position.z))
        {
            List<GameObject> passing = row.Where(o => o.GetComponent<BoxCollider>().isTrigger).ToList();
            if (row.Count() == 4)
                Assert.Equal(player.BallColour, Scene.ColorName(Assert.Single(passing).GetComponent<Renderer>().material.color));
            else
                Assert.Empty(passing);
        }
        GameObject first = batch[0];
        // Once the ball is 3.1 past the first obstacle, that obstacle is no longer among the
        // objects found by the Obstacles tag.
        Assert.True(player.SteerUntil(() => player.Scene.Ball.transform.position.z > first.transform.position.z + 3.1f, 10));
        Assert.DoesNotContain(first, GameObject.FindGameObjectsWithTag("Obstacles"));
    }

    [Fact]
    public void EachObstaclePassedAddsOneAndTheBestMakesRoomForTheDigits()
    {
        using Player player = new Player("5");
        player.Play();
        Assert.True(player.WaitUntil(() => player.Scene.Ahead().Count > 0, 2));
        float first = player.Scene.Ahead()[0].transform.position.z;
        // Passing the first obstacle by 0.2 scores one; the best text then sits at x 1, and at
        // 1.25 once the score has two digits.
        Assert.True(player.SteerUntil(() => player.Scene.Ball.transform.position.z > first + 0.2f, 10));
        Assert.Equal("1", player.Scene.ScoreText.text);
        Assert.Equal(1, player.Scene.BestText.transform.position.x, 3);
        Assert.True(player.SteerUntil(() => player.Score >= 10, 60));
        Assert.Equal(1.25f, player.Scene.BestText.transform.position.x, 3);
    }

    [Fact]
    public void ACrashExplodesSavesTheBestAndEndsInTheMenuWithTheNextColour()
    {
        using Player player = new Player("1");
        player.Play();
        Assert.True(player.SteerUntil(() => player.Score >= 2, 30));
        player.Crash();
        Assert.True(player.Scene.Explosion.isPlaying);
        Assert.Equal(player.Scene.ScoreText.text, File.ReadAllText(player.SaveFile));
        Assert.Equal(player.Scene.ScoreText.text, player.Scene.BestText.text);
        // The first crash offers a continue; after it, the second crash ends in the menu with no
        // continue, and the ball is two colours on from orange, at yellow.
        Assert.True(player.Scene.Press("continue"));
        player.Crash();
        Assert.True(player.Scene.PlayButton.activeSelf);
        Assert.False(player.Scene.ContinueButton.activeSelf);
        Assert.Equal("yellow", player.BallColour);
        Assert.Contains("sound: audioHighscore", player.Lines);
    }

    [Fact]
    public void ContinueAfterTheAdGoesOnWithTheScoreAndTheNextColour()
    {
        using Player player = new Player("5");
        player.Play();
        Assert.True(player.SteerUntil(() => player.Score >= 1, 30));
        player.Crash();
        Assert.True(player.Scene.ContinueButton.activeSelf);
        Assert.Contains("sound: audioSecond", player.Lines);
        int score = player.Score;
        Assert.True(player.Scene.Press("continue"));
        Assert.Contains("ad: rewarded video played to its end", player.Lines);
        Assert.False(player.Scene.ContinueButton.activeSelf);
        Assert.False(player.Scene.PlayButton.activeSelf);
        // The ball starts orange, so one colour step gives blue; the score keeps rising from where
        // the crash left it.
        Assert.Equal("blue", player.BallColour);
        Assert.True(player.SteerUntil(() => player.Score > score, 10));
    }

    [Fact]
    public void APickupAfterAMinuteAtScoreOverTenAddsALifeThatACrashCosts()
    {
        using Player player = new Player("5");
        player.Play();
        Assert.True(player.SteerUntil(() => player.Scene.Ahead().Any(o => o.name == "ObjectHealth"), 120));
        Assert.True(player.Scene.Frames >= 61 * 60);
        Assert.True(player.Score > 10);
        // SafeX steers onto a health pickup lying before the next obstacle, so the run collects it
        // and the first heart lights.
        Assert.True(player.SteerUntil(() => player.Scene.Hearts[0].enabled, 10));
        string colour = player.BallColour;
        player.Crash();
        // A crash with a heart spends it instead of ending the run: no menu, a new colour, and the
        // game still started.
        Assert.False(player.Scene.Hearts[0].enabled);
        Assert.False(player.Scene.PlayButton.activeSelf);
        Assert.NotEqual(colour, player.BallColour);
        Assert.True(movements.GameStarted);
    }

    [Fact]
    public void TheColourGateTurnsTheBallTrailAndExplosionToItsColour()
    {
        using Player player = new Player("5");
        player.Play();
        GameObject gate = null;
        Assert.True(player.SteerUntil(() => (gate = player.Scene.Ahead().FirstOrDefault(o => o.name == "ObjectColor")) != null, 120));
        Assert.True(player.Score >= 10);
        Color colour = gate.GetComponent<Renderer>().material.color;
        Assert.True(player.SteerUntil(() => player.Scene.InfoText.text != "", 5));
        player.Scene.Wait(Scene.FrameTime);
        Assert.StartsWith("Color changed", player.Scene.InfoText.text);
        Assert.Contains("sound: audioColor", player.Lines);
        Assert.Equal(colour, player.Scene.Ball.GetComponent<Renderer>().material.color);
        // The first key of the trail's gradient and of the explosion's colour over lifetime both
        // take the gate's colour, not only the ball.
        Assert.Equal(colour, player.Scene.Trail.GetComponent<TrailRenderer>().colorGradient.colorKeys[0].color);
        Assert.Equal(colour, player.Scene.Explosion.colorOverLifetime.color.colorKeys[0].color);
    }

    [Fact]
    public void AFirstTimePlayerIsTaughtStepByStepWithOnlyAPracticeRow()
    {
        using Player player = new Player(null);
        // Passing null writes no save file, so the game meets a first-time player.
        player.Play();
        player.Scene.Wait(Scene.FrameTime);
        Assert.Contains("sound: audioTutorial1", player.Lines);
        Assert.Contains("put your finger on the screen", player.Scene.InfoText.text);
        player.Scene.Wait(6);
        // A drag of 0 only puts the finger down, and that brings the second voice; the sideways
        // drag after it brings the third.
        player.Scene.Drag(0);
        Assert.Contains("sound: audioTutorial2", player.Lines);
        player.Scene.Wait(5);
        player.Scene.Drag(100);
        Assert.Contains("sound: audioTutorial3", player.Lines);
        Assert.True(player.WaitUntil(() => player.Scene.Ahead().Count > 0, 8));
        // The tutorial sends exactly four obstacles; passing them scores one and ends with the
        // congratulations text.
        Assert.Equal(4, player.Scene.Ahead().Count);
        Assert.True(player.SteerUntil(() => player.Lines.Contains("sound: audioTutorial4"), 10));
        Assert.Equal(1, player.Score);
        Assert.StartsWith("Congratulations", player.Scene.InfoText.text);
    }

    [Fact]
    public void AVoiceLowersTheMusicAndItsInfoTextClearsAfterItsTime()
    {
        using Player player = new Player(null);
        player.Play();
        // At 5.4 s after Play a voice is playing: the music is at 0.1 and its text is shown; by
        // 5.6 s the music is back at 1, and by 6.1 s the text is cleared.
        player.Scene.Wait(5.4f);
        Assert.Equal(0.1f, player.Scene.Music.audioSource.volume);
        Assert.NotEqual("", player.Scene.InfoText.text);
        player.Scene.Wait(0.2f);
        Assert.Equal(1, player.Scene.Music.audioSource.volume);
        player.Scene.Wait(0.5f);
        Assert.Equal("", player.Scene.InfoText.text);
    }

    [Fact]
    public void TheTrailAndExplosionTakeTheBallsColour()
    {
        using Player player = new Player("5");
        // Before any play the trail is orange like the ball; one frame after declining the
        // continue it is blue, as is the explosion.
        Assert.Equal("orange", Scene.ColorName(player.Scene.Trail.GetComponent<TrailRenderer>().colorGradient.colorKeys[0].color));
        player.Play();
        player.Crash();
        Assert.True(player.Scene.Press("nothanks"));
        player.Scene.Wait(Scene.FrameTime);
        Assert.Equal("blue", Scene.ColorName(player.Scene.Trail.GetComponent<TrailRenderer>().colorGradient.colorKeys[0].color));
        Assert.Equal("blue", Scene.ColorName(player.Scene.Explosion.colorOverLifetime.color.colorKeys[0].color));
    }

    [Fact]
    public void APickupTurnsByItsRotationEachSecond()
    {
        using Player player = new Player("5");
        float before = Scene.Turn(player.Scene.Pickup);
        player.Scene.Wait(1);
        Assert.Equal(90, Scene.Turn(player.Scene.Pickup) - before, 1);
    }
}

// Plays the game as a person would: a fresh scene with a save folder of its own, the finger on
// the screen, frames passing, and eyes on the track. Collects the lines the game writes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Player : IDisposable
{
    public readonly Scene Scene;
    readonly StringWriter lines = new StringWriter();
    readonly TextWriter console = Console.Out;
    /// <summary>
    /// Each player gets a folder of its own, so saves never leak between tests.
    /// </summary>
    readonly string folder = Path.Combine(Path.GetTempPath(), "belvilio-test-" + Guid.NewGuid());
    readonly Dictionary<GameObject, Vector3> lastSeen = new Dictionary<GameObject, Vector3>();

    public Player(string save)
    {
        Directory.CreateDirectory(folder);
        // A null save writes no file, which gives a first-time player.
        if (save != null)
            File.WriteAllText(SaveFile, save);
        // These are set before Build, so the scene reads its save from this folder and its lines
        // are collected from the start.
        Application.persistentDataPath = folder;
        Console.SetOut(lines);
        Scene = Scene.Build();
    }

    public string SaveFile { get { return Path.Combine(folder, "playerData.dat"); } }
    public string Lines { get { return lines.ToString(); } }
    /// <summary>
    /// This throws if the score text is not a whole number.
    /// </summary>
    public int Score { get { return int.Parse(Scene.ScoreText.text); } }
    public bool BallShown { get { return Scene.Ball.GetComponent<Renderer>().enabled; } }
    public float BallX { get { return Scene.Ball.transform.position.x; } }

    public string BallColour { get { return Scene.ColorName(Scene.Ball.GetComponent<Renderer>().material.color); } }

    /// <summary>How far the ball runs in the next frame.</summary>
    public float Stride()
    {
        float z = Scene.Ball.transform.position.z;
        Scene.Wait(Scene.FrameTime);
        return Scene.Ball.transform.position.z - z;
    }

    /// <summary>Waits a moment on the menu, then presses Play.</summary>
    public void Play()
    {
        Scene.Wait(0.7f);
        Assert.True(Scene.Press("play"));
        Assert.False(Scene.PlayButton.activeSelf);
    }

    /// <summary>Lets the ball run into the next obstacle, then waits for what the screen offers.</summary>
    public void Crash()
    {
        Assert.True(WaitUntil(() => !BallShown, 10));
        // Up to 2 s for either outcome: the ball comes back (a life was spent) or the continue is
        // offered.
        Assert.True(WaitUntil(() => BallShown || Scene.ContinueButton.activeSelf, 2));
    }

    /// <summary>Frames pass, no finger, until the condition holds; false if it doesn't within the seconds.</summary>
    public bool WaitUntil(Func<bool> condition, float seconds)
    {
        // The loop allows seconds * 60 frames, so 10 seconds means 600 frames. The condition is
        // checked once more after the last frame.
        for (int frame = 0; frame < seconds * 60; frame++)
        {
            if (condition())
                return true;
            // With the finger lifted every frame, the ball goes straight.
            Input.touching = false;
            Scene.Wait(Scene.FrameTime);
        }
        return condition();
    }

    /// <summary>Steers through the track, a frame at a time, taking the continue offered after a crash,
    /// until the condition holds or the seconds are up.</summary>
    public bool SteerUntil(Func<bool> condition, float seconds)
    {
        for (int frame = 0; frame < seconds * 60; frame++)
        {
            if (condition())
                return true;
            // This is ignored when no continue is shown.
            Scene.Press("continue");
            Vector3 ball = Scene.Ball.transform.position;
            List<GameObject> ahead = Scene.Ahead();
            // Steering moves at most 2 a frame, so a larger wish is pointless.
            float move = Math.Clamp(SafeX(ball, ahead) - ball.x, -2, 2);
            Input.touching = true;
            // A shift of move / 8 of the screen width is one unit of x per 135 pixels when the
            // width is 1080.
            Input.mousePosition.x += move / 8 * Screen.width;
            foreach (GameObject o in ahead)
                lastSeen[o] = Pose(o);
            Scene.Wait(Scene.FrameTime);
        }
        return condition();
    }

    // Where the ball should be: on a pickup ahead of the next obstacle, else where none of the
    // obstacles, moving as they have moved since the last frame, will meet it soonest.
    float SafeX(Vector3 ball, List<GameObject> ahead)
    {
        // A pickup counts until it is 0.5 behind the ball.
        GameObject pickup = ahead.FirstOrDefault(o => o.name == "ObjectHealth" && o.transform.position.z > ball.z - 0.5f);
        // Triggers are the passable ones, so only solid boxes block.
        GameObject block = ahead.FirstOrDefault(o => o.GetComponent<BoxCollider>() != null && !o.GetComponent<BoxCollider>().isTrigger);
        if (pickup != null && (block == null || pickup.transform.position.z < block.transform.position.z))
            return pickup.transform.position.x;
        // The lane that stays clear longest wins. Ties go to the lane nearest the ball. The outer
        // lanes are the track limits of ±2.8.
        return new[] { -2.8f, -1, 0, 1, 2.8f }.OrderByDescending(x => FramesClear(x, ball, ahead)).ThenBy(x => Math.Abs(x - ball.x)).First();
    }

    int FramesClear(float x, Vector3 ball, List<GameObject> ahead)
    {
        // The look-ahead covers 39 frames; 40 means no hit within that time.
        for (int frame = 1; frame < 40; frame++)
        {
            foreach (GameObject o in ahead)
            {
                BoxCollider box = o.GetComponent<BoxCollider>();
                if (box == null || box.isTrigger)
                    continue;
                Vector3 now = Pose(o);
                // An obstacle not seen before is taken to stand still.
                Vector3 step = lastSeen.ContainsKey(o) ? now - lastSeen[o] : Vector3.zero;
                Vector3 then = now + step * frame;
                // An obstacle moving past ±2 is mirrored back, so 2.5 becomes 1.5 and -2.5 becomes
                // -1.5.
                if (step.x != 0 && Math.Abs(then.x) > 2)
                    then.x = Math.Sign(then.x) * 4 - then.x;
                // This is where the ball can be after this many frames at 2 a frame.
                float ballX = ball.x + Math.Clamp(x - ball.x, -2 * frame, 2 * frame);
                // The ball gains zSpeed in z each frame while the obstacle's z is kept. The y slot
                // holds the turn in radians.
                if (Touches(ballX - then.x, ball.z + movements.zSpeed * frame - now.z, then.y, o.transform.localScale))
                    return frame;
            }
        }
        return 40;
    }

    // x, z and the turn about y (in y) of an obstacle.
    static Vector3 Pose(GameObject o)
    {
        // The turn goes in radians, so 90 degrees becomes about 1.571.
        return new Vector3(o.transform.position.x, Scene.Turn(o) * (float)Math.PI / 180, o.transform.position.z);
    }

    static bool Touches(float dx, float dz, float turn, Vector3 scale)
    {
        // The offset is turned into the box's frame and the half sizes are taken off. A gap under
        // 0.6 from the box counts as a hit.
        float across = Math.Abs(dx * (float)Math.Cos(turn) - dz * (float)Math.Sin(turn)) - scale.x / 2;
        float along = Math.Abs(dx * (float)Math.Sin(turn) + dz * (float)Math.Cos(turn)) - scale.z / 2;
        float margin = 0.6f;
        return Math.Max(across, 0) * Math.Max(across, 0) + Math.Max(along, 0) * Math.Max(along, 0) < margin * margin;
    }

    public void Dispose()
    {
        // Input and Console are shared by every test, which is why the tests don't run in
        // parallel. Both are reset here for the next test.
        Input.touching = false;
        Console.SetOut(console);
        Directory.Delete(folder, true);
    }
}

// Unity's part, which runs nowhere here: the scene it would load, with every public field wired as
// the scripts expect (missing art and sounds are blank placeholders named after their field), the
// buttons' clicks, the finger, frames at 60 a second, and one line of what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps a reference to each object it builds, so that commands and Screenshot can reach them. The
/// objects themselves live in Engine's static scene list, and that list is shared by every Scene
/// ever built.
/// </summary>
public class Scene
{
    /// <summary>
    /// Each frame advances Time.deltaTime by this, which is 1/60 of a second. The shown clock is
    /// Frames * FrameTime.
    /// </summary>
    public const float FrameTime = 1f / 60;

    public GameObject Ball;
    public movements Movements;
    public trail Trail;
    public GameObject Obstacle;
    public GameObject Pickup;
    public ParticleSystem Explosion;
    public TextMesh ScoreText;
    public TextMesh BestText;
    public Text InfoText;
    public Image[] Hearts;
    public GameObject PlayButton;
    public GameObject ContinueButton;
    public Audio AudioScript;
    public music Music;
    /// <summary>
    /// Counts the frames run through Wait since Build, including Build's first frame.
    /// </summary>
    public int Frames;

    /// <summary>
    /// Names for the game's colours, used on screen. A match has to be exact under Equals, and any
    /// colour not listed here shows as "white".
    /// </summary>
    static readonly Dictionary<string, Color> palette = new Dictionary<string, Color>
    {
        { "orange", colors.colorOrange }, { "blue", colors.colorBlue }, { "yellow", colors.colorYellow },
        { "violet", colors.colorViolet }, { "pink", colors.colorPink }, { "green", colors.colorGreen },
    };

    /// <summary>Builds a fresh scene and runs its first frame, as Unity loads it.</summary>
    public static Scene Build()
    {
        // Each new GameObject adds itself to Engine's static scene list. Without this clear,
        // objects from an earlier build would keep getting Start and Update, and would be found by
        // tag.
        Engine.ClearScene();
        Scene scene = new Scene();

        scene.Ball = new GameObject("Ball");
        scene.Movements = scene.Ball.AddComponent<movements>();
        ball ballScript = scene.Ball.AddComponent<ball>();
        scene.Ball.AddComponent<Rigidbody>();
        scene.Ball.AddComponent<Renderer>().material.color = colors.colorOrange;

        GameObject trailObject = new GameObject("Trail");
        trailObject.AddComponent<TrailRenderer>();
        scene.Trail = trailObject.AddComponent<trail>();

        GameObject cameraObject = new GameObject("Main Camera");
        // Camera.main finds the camera by this tag.
        cameraObject.tag = "MainCamera";
        cameraObject.transform.rotation = Quaternion.Euler(new Vector3(60, 0, 0));
        cameraObject.AddComponent<Camera>();
        cameraObject.AddComponent<camera>().target = scene.Ball.transform;

        // Obstacle and Pickup are kept off the track at x 20 and -20. Ahead leaves them out by
        // reference, so only their copies appear on screen.
        scene.Obstacle = new GameObject("Obstacle");
        scene.Obstacle.tag = "Obstacles";
        scene.Obstacle.transform.position = new Vector3(20, 0, 0);
        // In Overlaps a box's half extents come from its scale, so this box reaches 1 unit along
        // its x and 0.25 along its z.
        scene.Obstacle.transform.localScale = new Vector3(2, 1, 0.5f);
        scene.Obstacle.AddComponent<BoxCollider>();
        scene.Obstacle.AddComponent<Renderer>();

        scene.Pickup = new GameObject("Pickup");
        scene.Pickup.tag = "Pickup";
        scene.Pickup.transform.position = new Vector3(-20, 0, 0);
        scene.Pickup.AddComponent<Renderer>();
        // The pickup has no BoxCollider. Contacts therefore never reports it, and Describe labels
        // it "pickup".
        scene.Pickup.AddComponent<Rotater>().RotationPerSecond = new Vector3(0, 90, 0);

        GameObject explosionObject = new GameObject("Explosion");
        scene.Explosion = explosionObject.AddComponent<ParticleSystem>();
        scene.Trail.explosion = scene.Explosion;

        scene.ScoreText = new GameObject("Score").AddComponent<TextMesh>();
        scene.ScoreText.text = "0";
        scene.BestText = new GameObject("Best").AddComponent<TextMesh>();
        scene.BestText.text = "0";
        scene.BestText.transform.position = new Vector3(1, 4, 0);
        PlayerData playerData = new GameObject("PlayerData").AddComponent<PlayerData>();
        playerData.HighScoreText = scene.BestText.gameObject;
        ballScript.playerData = playerData;

        scene.InfoText = new GameObject("Info").AddComponent<Text>();
        scene.Hearts = new Image[3];
        for (int i = 0; i < 3; i++)
            scene.Hearts[i] = new GameObject("Heart" + (i + 1)).AddComponent<Image>();
        scene.PlayButton = new GameObject("Play");
        scene.ContinueButton = new GameObject("Continue");

        GameObject musicObject = new GameObject("Music");
        scene.Music = musicObject.AddComponent<music>();
        scene.Music.audioSource = musicObject.AddComponent<AudioSource>();

        GameObject audioObject = new GameObject("Audio");
        scene.AudioScript = audioObject.AddComponent<Audio>();
        scene.AudioScript.audioSource = audioObject.AddComponent<AudioSource>();
        scene.AudioScript.musicScript = scene.Music;
        scene.AudioScript.infoText = scene.InfoText;
        // Every public AudioClip field of Audio gets a placeholder named after the field, so each
        // sound line printed by PlayOneShot names that field.
        foreach (FieldInfo field in typeof(Audio).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            field.SetValue(scene.AudioScript, new AudioClip { name = field.Name });

        AdManager ads = new GameObject("AdManager").AddComponent<AdManager>();
        ads.Movements = scene.Movements;

        spawner spawnerScript = new GameObject("Spawner").AddComponent<spawner>();
        spawnerScript.sphere = scene.Ball.transform;
        spawnerScript.obj = scene.Obstacle;
        spawnerScript.health = scene.Pickup;
        spawnerScript.ballObj = scene.Ball;
        spawnerScript.Movements = scene.Movements;
        spawnerScript.AudioScript = scene.AudioScript;

        movements m = scene.Movements;
        m.scoreText = scene.ScoreText.gameObject;
        m.playerData = playerData;
        m.highScoreText = scene.BestText.gameObject;
        m.explosionParticle = scene.Explosion;
        m.explosionObject = explosionObject;
        m.ballObj = scene.Ball;
        m.healthImage1 = scene.Hearts[0];
        m.healthImage2 = scene.Hearts[1];
        m.healthImage3 = scene.Hearts[2];
        m.AudioScript = scene.AudioScript;
        m.ads = ads;
        m.PlayButton = scene.PlayButton;
        m.spawnerScript = spawnerScript;
        m.ContinueButton = scene.ContinueButton;

        // One frame runs every behaviour's Start and its first Update, as loading a scene would.
        // The first screenshot shows that started state.
        scene.Wait(FrameTime);
        return scene;
    }

    /// <summary>Runs frames for the given seconds, at 60 a second.</summary>
    public void Wait(float seconds)
    {
        // The frame count is rounded: wait 0.5 runs 30 frames, and wait 0.01 (0.6 frames) runs 1.
        // Math.Round rounds halves to even, so wait 1/120 (0.5 frames) runs none.
        for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
        {
            Engine.Frame(FrameTime);
            Frames++;
        }
    }

    /// <summary>Finger down mid-screen, slid sideways by the given pixels, 90 a frame, then up.</summary>
    public void Drag(float pixels)
    {
        Input.touching = true;
        // The finger goes down at half the screen's width and a third of its height. It then stays
        // still for one frame, so the scripts see the touch begin before it slides.
        Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 3f, 0);
        Wait(FrameTime);
        // Drag -200 moves -90, -90, then -20, one frame each, and lifts the finger on a fifth
        // frame. Drag 0 skips the loop and runs only 2 frames.
        for (float moved = 0; moved < Math.Abs(pixels); moved += 90)
        {
            Input.mousePosition.x += Math.Sign(pixels) * Math.Min(90, Math.Abs(pixels) - moved);
            Wait(FrameTime);
        }
        Input.touching = false;
        Wait(FrameTime);
    }

    /// <summary>Clicks a button when it shows, as Unity's button would; false when it does not show.</summary>
    public bool Press(string button)
    {
        // Any name but "play" checks the Continue button, so "continue" and "nothanks" both need
        // it shown.
        GameObject shown = button == "play" ? PlayButton : ContinueButton;
        if (!shown.activeSelf)
            return false;
        if (button == "play")
            Movements.Play();
        else if (button == "continue")
            Movements.ContinueAd();
        else
            Movements.NoThanks();
        return true;
    }

    /// <summary>Carries out one typed command; what it answers when the command can't be done.</summary>
    public string Command(string line)
    {
        // Repeated spaces give no empty words, so "wait   2" still has two words.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float amount;
        // Button commands take no number. "play 1" falls through to the usage text.
        if (words.Length == 1 && (words[0] == "play" || words[0] == "continue" || words[0] == "nothanks"))
            return Press(words[0]) ? null : "the " + words[0] + " button is not shown";
        // The invariant culture makes "0.5" parse the same in every locale. Drag accepts negative
        // pixels, but a negative wait falls through to the usage text.
        if (words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out amount))
        {
            if (words[0] == "drag")
            {
                Drag(amount);
                return null;
            }
            if (words[0] == "wait" && amount >= 0)
            {
                Wait(amount);
                return null;
            }
        }
        // Unknown words, missing numbers and rejected amounts all end here, without running a
        // frame.
        return "commands: play, continue, nothanks, drag PX, wait S";
    }

    public static string ColorName(Color color)
    {
        foreach (KeyValuePair<string, Color> entry in palette)
        {
            if (entry.Value.Equals(color))
                return entry.Key;
        }
        return "white";
    }

    /// <summary>The obstacles and pickups on the track that the ball has not yet left behind, nearest first.</summary>
    public List<GameObject> Ahead()
    {
        // Tag search finds only active objects. Anything less than one unit behind the ball in z
        // still counts. Objects are sorted by z, and ties by x.
        return GameObject.FindGameObjectsWithTag("Obstacles").Concat(GameObject.FindGameObjectsWithTag("Pickup"))
            .Where(o => o != Obstacle && o != Pickup && o.transform.position.z > Ball.transform.position.z - 1)
            .OrderBy(o => o.transform.position.z).ThenBy(o => o.transform.position.x).ToList();
    }

    /// <summary>How far an object is turned about y, in degrees.</summary>
    public static float Turn(GameObject o)
    {
        // A turn of θ about y alone is (0, sin θ/2, 0, cos θ/2), so twice atan2(y, w) gives θ
        // back. For Euler(0, 90, 0), y = w = 0.7071, atan2 is 45, and the result is 90.
        return 2 * (float)Math.Atan2(o.transform.rotation.y, o.transform.rotation.w) * 180 / (float)Math.PI;
    }

    /// <summary>An obstacle or pickup as the screen shows it: name, colour, where, and whether the ball passes.</summary>
    static string Describe(GameObject o)
    {
        BoxCollider box = o.GetComponent<BoxCollider>();
        // A box looks the same after half a turn, so turns are folded into 0 to 180. For example,
        // -90 gives (-90 + 180) % 180 = 90, 270 gives 90, and 180 gives 0, which shows no
        // "turned".
        double degrees = (Math.Round(Turn(o)) % 180 + 180) % 180;
        return string.Format(CultureInfo.InvariantCulture, "{0} {1} x {2:0.0} z {3:0.0} {4}{5}",
            o.name, ColorName(o.GetComponent<Renderer>().material.color), o.transform.position.x, o.transform.position.z,
            box == null ? "pickup" : box.isTrigger ? "pass" : "block", degrees == 0 ? "" : " turned " + degrees);
    }

    /// <summary>One line of what the screen shows.</summary>
    public string Screenshot()
    {
        Vector3 ballPosition = Ball.transform.position;
        // The Continue button stands for both the Continue and NoThanks labels.
        string buttons = (PlayButton.activeSelf ? "Play " : "") + (ContinueButton.activeSelf ? "Continue NoThanks" : "");
        // At most the eight nearest objects are listed.
        string ahead = string.Join(", ", Ahead().Take(8).Select(Describe));
        // Hearts counts the enabled heart images. The ball shows as "hidden" while its renderer is
        // disabled, the trail shows its first colour key, and line breaks in the info text become
        // " / ".
        return string.Format(CultureInfo.InvariantCulture,
            "t {0:0.00}s | score {1} | best {2} | hearts {3} | ball {4} x {5:0.00} z {6:0.00} trail {7} | buttons: {8} | info: {9} | music {10:0.0} | ahead: {11}",
            Frames * FrameTime, ScoreText.text, BestText.text, Hearts.Count(h => h.enabled),
            Ball.GetComponent<Renderer>().enabled ? ColorName(Ball.GetComponent<Renderer>().material.color) : "hidden",
            ballPosition.x, ballPosition.z, ColorName(Trail.GetComponent<TrailRenderer>().colorGradient.colorKeys[0].color),
            buttons.Trim() == "" ? "none" : buttons.Trim(), InfoText.text.Replace("\n", " / "), Music.audioSource.volume, ahead == "" ? "none" : ahead);
    }
}

/*
 * Runs the player ball and the round flow. Update moves the ball along z at a speed that ramps
 * every tenth of a second and steers it sideways from finger drags. A hit on an object named
 * ObjectCol stops the run and starts an explosion countdown. When the countdown ends, a spare life
 * resumes the run; failing that, an ad-based continue is offered once per run; otherwise the round
 * ends and the menu returns. Audio reads the static GameStarted and playerScore. Each resume or
 * reset advances the shared ball color.
 */
using UnityEngine;
using UnityEngine.UI;

public class movements : MonoBehaviour
{
    /// <summary>
    /// Spawn position; the idle state and every reset put the ball back here.
    /// </summary>
    private Vector3 startPos;
    private Rigidbody rb;
    private Vector3 mousePos;
    /// <summary>
    /// Finger position from the previous held frame; steering moves the ball by the difference from
    /// it.
    /// </summary>
    private Vector3 oldMousePosActive;
    /// <summary>
    /// True once the button has been held for a frame, so the first frame of a press only records a
    /// position.
    /// </summary>
    private bool moved;
    private Camera cam;

    /// <summary>
    /// True while the run is live; a hit clears it, and Play, a spare life or a finished continue
    /// ad set it again.
    /// </summary>
    public static bool GameStarted;

    /// <summary>
    /// Forward distance added to z each frame; starts at 0.1 and ramps to at most 0.18.
    /// </summary>
    public static float zSpeed;

    public static bool destroyObjects;

    public static int playerScore;
    public GameObject scoreText;
    private TextMesh ScoreText;
    /// <summary>
    /// Countdown to the next speed step, reloaded to 0.1 seconds.
    /// </summary>
    private float houndredMS;
    /// <summary>
    /// While positive, Update skips movement and Play is ignored: 0.5 s after Start and 1.5 s after
    /// a hit.
    /// </summary>
    private float waitGameOver;

    public PlayerData playerData;
    public GameObject highScoreText;

    /// <summary>
    /// Countdown set to 1 s on a hit; the loss is resolved once it lands between 0 and 0.1, after
    /// which it is parked at -1 and keeps falling, so it never re-enters that window while idle.
    /// </summary>
    public static float WaitExplosion;
    public ParticleSystem explosionParticle;
    public GameObject explosionObject;
    public GameObject ballObj;
    /// <summary>
    /// One-shot timer: one second after Start it moves explosionObject to y = 0.
    /// </summary>
    private float TimerExplosion;

    /// <summary>
    /// Spare lives from 0 to 3; with n lives the first n health icons are shown.
    /// </summary>
    public static int healths;
    public Image healthImage1;
    public Image healthImage2;
    public Image healthImage3;

    public Audio AudioScript;

    public AdManager ads;

    public GameObject PlayButton;
    public spawner spawnerScript;

    /// <summary>
    /// Game overs since ad slot 1 was last shown from here; every third one shows it.
    /// </summary>
    private int lostTimes;

    public static bool startGameAd;
    /// <summary>
    /// Allows one continue offer per run: Play sets it, and showing the Continue button clears it.
    /// </summary>
    private bool canContinue;

    public GameObject ContinueButton;

    // Use this for initialization
    void Start()
    {
        waitGameOver = 0.5f;
        houndredMS = 0.1f;
        GameStarted = false;
        moved = false;
        destroyObjects = false;
        startPos = transform.position;
        rb = GetComponent<Rigidbody>();
        cam = Camera.main;
        ScoreText = scoreText.GetComponent<TextMesh>();
        playerScore = 0;
        zSpeed = 0.1f;

        WaitExplosion = -1;
        explosionParticle.Stop();

        TimerExplosion = 1f;
        healths = 0;
        healthImage1.enabled = false;
        healthImage2.enabled = false;
        healthImage3.enabled = false;

        ShowMenu();

        lostTimes = 0;

        startGameAd = false;
        // Only ad slot 1 is preloaded at launch; Play preloads both slots.
        ads.LoadPlayerAd(1);
        canContinue = false;
    }

    // Update is called once per frame
    void Update()
    {
        WaitExplosion = WaitExplosion - Time.deltaTime;

        if(TimerExplosion>0)
        {
            TimerExplosion = TimerExplosion - Time.deltaTime;
            if(TimerExplosion<=0)
            {
                explosionObject.transform.position = new Vector3(explosionObject.transform.position.x, 0, explosionObject.transform.position.z);
            }
        }

        // Fires once per hit, about 0.9 s after it, and picks in order: spend a spare life, offer
        // a continue, or end the round.
        if (WaitExplosion >= 0 && WaitExplosion <= 0.1f)
        {
            WaitExplosion = -1;
            healthImage1.enabled = false;
            healthImage2.enabled = false;
            healthImage3.enabled = false;

            // Spending a life resumes from where the ball crashed; position and speed are kept,
            // and only the color and the icons change.
            if (healths >0)
            {
                GameStarted = true;
                healths--;
                ballObj.GetComponent<Renderer>().enabled = true;

                // Advances the shared color index with wrap-around; for example, lastBallColor 5
                // gives 6, which wraps to 0 (orange). Every resume and reset path repeats this
                // cycle.
                int index = ball.lastBallColor + 1;
                if(index>=6)
                {
                    index = 0;
                }

                ball.lastBallColor = index;

                if (index == 0)
                {
                    GetComponent<Renderer>().material.color = colors.colorOrange;
                    ball.BallColor = colors.colorOrange;
                }
                if (index == 1)
                {
                    GetComponent<Renderer>().material.color = colors.colorBlue;
                    ball.BallColor = colors.colorBlue;
                }
                if (index == 2)
                {
                    GetComponent<Renderer>().material.color = colors.colorYellow;
                    ball.BallColor = colors.colorYellow;
                }
                if (index == 3)
                {
                    GetComponent<Renderer>().material.color = colors.colorViolet;
                    ball.BallColor = colors.colorViolet;
                }
                if (index == 4)
                {
                    GetComponent<Renderer>().material.color = colors.colorPink;
                    ball.BallColor = colors.colorPink;
                }
                if (index == 5)
                {
                    GetComponent<Renderer>().material.color = colors.colorGreen;
                    ball.BallColor = colors.colorGreen;
                }

                // All icons were hidden above, so this shows the first n for n remaining lives;
                // with 0 left, none appear.
                if (healths == 1)
                    healthImage1.enabled = true;
                if (healths == 2)
                {
                    healthImage1.enabled = true;
                    healthImage2.enabled = true;
                }
                if (healths == 3)
                {
                    healthImage1.enabled = true;
                    healthImage2.enabled = true;
                    healthImage3.enabled = true;
                }
            }
            else
            {
                // Offered only once per run and only if the reward video is loaded; the run then
                // stays stopped until ContinueAd or NoThanks is used.
                if (canContinue == true && ads.IsRewardVideoLoaded())
                {
                    ContinueButton.SetActive(true);
                    canContinue = false;
                    AudioScript.SendAudio("second");
                }
                else
                {
                    // Full game over: the menu returns with starting speed and position. NoThanks
                    // and ContinueAdClosed repeat the same steps.
                    ShowMenu();
                    zSpeed = 0.1f;
                    transform.position = startPos;
                    ballObj.GetComponent<Renderer>().enabled = true;

                    int index = ball.lastBallColor + 1;
                    if (index >= 6)
                    {
                        index = 0;
                    }

                    ball.lastBallColor = index;

                    if (index == 0)
                    {
                        GetComponent<Renderer>().material.color = colors.colorOrange;
                        ball.BallColor = colors.colorOrange;
                    }
                    if (index == 1)
                    {
                        GetComponent<Renderer>().material.color = colors.colorBlue;
                        ball.BallColor = colors.colorBlue;
                    }
                    if (index == 2)
                    {
                        GetComponent<Renderer>().material.color = colors.colorYellow;
                        ball.BallColor = colors.colorYellow;
                    }
                    if (index == 3)
                    {
                        GetComponent<Renderer>().material.color = colors.colorViolet;
                        ball.BallColor = colors.colorViolet;
                    }
                    if (index == 4)
                    {
                        GetComponent<Renderer>().material.color = colors.colorPink;
                        ball.BallColor = colors.colorPink;
                    }
                    if (index == 5)
                    {
                        GetComponent<Renderer>().material.color = colors.colorGreen;
                        ball.BallColor = colors.colorGreen;
                    }

                    // Every third game over shows ad slot 1 and restarts the count.
                    lostTimes++;

                    if (lostTimes >= 3)
                    {
                        ads.ShowPlayerAd(1);
                        lostTimes = 0;
                    }

                    AudioScript.SendAudio("GameOver");
                }
            }


        }

        waitGameOver = waitGameOver-Time.deltaTime;
        // Redrawn every frame, even while idle or locked out.
        ScoreText.text = string.Empty + playerScore;
        string spacePush = string.Empty + playerScore;
        // Shifts the high score label right by 0.25 per extra digit of the score; for example,
        // score 123 (3 digits) puts it at x = 1.5.
        highScoreText.transform.position = new Vector3(1 + 0.25f * (spacePush.Length - 1), highScoreText.transform.position.y, highScoreText.transform.position.z);

        if (waitGameOver>0)
        { return; }

        if (GameStarted==false)
        {
            // While idle, the body is stopped and pinned at the spawn point every frame, so
            // nothing drifts before Play.
            rb.velocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;
            transform.position = startPos;
            return;
        }

         // Adds 0.0005 every 0.1 s; starting from 0.1, the 0.18 cap is reached after 160 steps,
         // about 16 seconds of play.
         houndredMS = houndredMS-Time.deltaTime;
        if (houndredMS<=0)
        {
            houndredMS = 0.1f;
            zSpeed = zSpeed + 0.0005f;
            if (zSpeed > 0.18f)
                zSpeed = 0.18f;
        }

        if (Input.GetMouseButton(0))
        {
            mousePos = Input.mousePosition;
            
            // Steers only on the second and later frames of a press, when a previous position
            // exists.
            if(moved==true)
            {
                float xCoordinate = mousePos.x;
                float xCoordinateOld = oldMousePosActive.x;

                float meusure = 20;

                xCoordinate = xCoordinate / 100f * meusure + (xCoordinate - (xCoordinate / 100f * meusure));
                xCoordinateOld = xCoordinateOld / 100f * meusure + (xCoordinateOld - (xCoordinateOld / 100f * meusure));
                

                float distx = xCoordinate > xCoordinateOld ? xCoordinate - xCoordinateOld : -(xCoordinateOld - xCoordinate);
                

                // Finger travel since the last frame, in pixels, becomes world units: a full
                // screen-width drag equals 8 units, clamped to ±2 per frame. For example, 135 px
                // on a 1080 px screen gives 1.0.
                distx = distx / Screen.width;
                distx = distx * 8f;
                if (distx < -2)
                    distx = -2;
                if (distx > 2)
                    distx = 2;

                // At the soft edge of ±2.7, further outward movement is dropped, while moving back
                // inward still works.
                if (rb.transform.position.x >= 2.7f && distx>0)
                    distx = 0;

                if (rb.transform.position.x <= -2.7f && distx < 0)
                    distx = 0;

                Vector3 worldPos = cam.ScreenToWorldPoint(new Vector3(mousePos.x, mousePos.y, cam.nearClipPlane));

                transform.position = new Vector3(transform.position.x + distx, transform.position.y, transform.position.z);

                // A step that overshoots ±2.9 is pulled back to ±2.8; for example, x 2.6 plus 0.5
                // gives 3.1, which becomes 2.8.
                if (rb.transform.position.x >= 2.9f)
                {
                    rb.transform.position = new Vector3(2.8f, rb.transform.position.y, rb.transform.position.z);
                }

                if (rb.transform.position.x <= -2.9f)
                {
                    rb.transform.position = new Vector3(-2.8f, rb.transform.position.y, rb.transform.position.z);
                }
            }

             // Saved on each held frame so the next frame measures only the new travel.
             oldMousePosActive = mousePos;

            moved = true;
        }
        else
        {
            // Releasing clears the flag, so the next press starts from its own position instead of
            // jumping by the gap since the last touch.
            moved = false;
        }

        // Pins y to 0 and advances z by zSpeed once per frame.
        transform.position = new Vector3(transform.position.x, 0, transform.position.z + zSpeed);
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Only objects named ObjectCol end the run; other collisions are ignored.
        if (collision.gameObject.name == "ObjectCol")
        {
            ballObj.GetComponent<Renderer>().enabled = false;
            explosionParticle.Play();
            // Saves before any reset of the score, so a new high score is stored at the moment of
            // the hit.
            playerData.Save();
            
            // The 1 s explosion countdown is shorter than the 1.5 s lockout, so a spare life
            // resumes the run before input is accepted again.
            WaitExplosion = 1.0F;
            waitGameOver = 1.5f;
            destroyObjects = true;
            GameStarted = false;
        }
    }

    /// <summary>
    /// Adds a spare life up to a cap of 3 and shows one more icon; at 3 it does nothing.
    /// </summary>
    public void HealthUpdate()
    {
        if(healths<3)
        {
            healths++;

            if (healths == 1)
                healthImage1.enabled = true;
            if (healths == 2)
            {
                healthImage1.enabled = true;
                healthImage2.enabled = true;
            }
            if (healths == 3)
            {
                healthImage1.enabled = true;
                healthImage2.enabled = true;
                healthImage3.enabled = true;
            }
        }
    }

    private void ShowMenu()
    {
        PlayButton.SetActive(true);
        ContinueButton.SetActive(false);
    }
    private void HideMenu()
    {
        PlayButton.SetActive(false);
        ContinueButton.SetActive(false);
    }

    /// <summary>
    /// Starts a run only when idle and past the lockout; it resets score and lives, arms the single
    /// continue offer and preloads both ad slots.
    /// </summary>
    public void Play()
    {
        if (waitGameOver > 0)
        {
            return;
        }
        if (GameStarted == false)
        {
            GameStarted = true;

            playerScore = 0;

            healths = 0;

            canContinue = true;

            healthImage1.enabled = false;
            healthImage2.enabled = false;
            healthImage3.enabled = false;

            HideMenu();

            ads.LoadPlayerAd(0);
            ads.LoadPlayerAd(1);
        }
    }

    /// <summary>
    /// The player declined the continue: ends the round with the same reset, color step, ad count
    /// and game-over sound as the Update path.
    /// </summary>
    public void NoThanks()
    {
        ContinueButton.SetActive(false);

        ShowMenu();
        zSpeed = 0.1f;
        transform.position = startPos;
        ballObj.GetComponent<Renderer>().enabled = true;

        int index = ball.lastBallColor + 1;
        if (index >= 6)
        {
            index = 0;
        }

        ball.lastBallColor = index;

        if (index == 0)
        {
            GetComponent<Renderer>().material.color = colors.colorOrange;
            ball.BallColor = colors.colorOrange;
        }
        if (index == 1)
        {
            GetComponent<Renderer>().material.color = colors.colorBlue;
            ball.BallColor = colors.colorBlue;
        }
        if (index == 2)
        {
            GetComponent<Renderer>().material.color = colors.colorYellow;
            ball.BallColor = colors.colorYellow;
        }
        if (index == 3)
        {
            GetComponent<Renderer>().material.color = colors.colorViolet;
            ball.BallColor = colors.colorViolet;
        }
        if (index == 4)
        {
            GetComponent<Renderer>().material.color = colors.colorPink;
            ball.BallColor = colors.colorPink;
        }
        if (index == 5)
        {
            GetComponent<Renderer>().material.color = colors.colorGreen;
            ball.BallColor = colors.colorGreen;
        }

        lostTimes++;

        if (lostTimes >= 3)
        {
            ads.ShowPlayerAd(1);
            lostTimes = 0;
        }

        AudioScript.SendAudio("GameOver");
    }

    /// <summary>
    /// Hides the Continue button and the menu, then shows ad slot 0.
    /// </summary>
    public void ContinueAd()
    {
        ContinueButton.SetActive(false);
        ads.ShowPlayerAd(0);
        HideMenu();
    }

    /// <summary>
    /// If AdManager reports the ad finished, the flag is cleared and the run resumes; otherwise the
    /// round ends as a normal game over, with the sound played first.
    /// </summary>
    public void ContinueAdClosed()
    {
        
        if (AdManager.onAdFinished == true)
        {
            AdManager.onAdFinished = false;
            OnContinueAdFinished();
            HideMenu();
        }
        else
        {
            AudioScript.SendAudio("GameOver");

            ShowMenu();
            zSpeed = 0.1f;
            transform.position = startPos;
            ballObj.GetComponent<Renderer>().enabled = true;

            int index = ball.lastBallColor + 1;
            if (index >= 6)
            {
                index = 0;
            }

            ball.lastBallColor = index;

            if (index == 0)
            {
                GetComponent<Renderer>().material.color = colors.colorOrange;
                ball.BallColor = colors.colorOrange;
            }
            if (index == 1)
            {
                GetComponent<Renderer>().material.color = colors.colorBlue;
                ball.BallColor = colors.colorBlue;
            }
            if (index == 2)
            {
                GetComponent<Renderer>().material.color = colors.colorYellow;
                ball.BallColor = colors.colorYellow;
            }
            if (index == 3)
            {
                GetComponent<Renderer>().material.color = colors.colorViolet;
                ball.BallColor = colors.colorViolet;
            }
            if (index == 4)
            {
                GetComponent<Renderer>().material.color = colors.colorPink;
                ball.BallColor = colors.colorPink;
            }
            if (index == 5)
            {
                GetComponent<Renderer>().material.color = colors.colorGreen;
                ball.BallColor = colors.colorGreen;
            }

            lostTimes++;

            if (lostTimes >= 3)
            {
                ads.ShowPlayerAd(1);
                lostTimes = 0;
            }

        }
    }

    /// <summary>
    /// Resumes the same way as spending a spare life: healths is set to 1 and spent at once, so the
    /// run continues with 0 lives, a new color and no icons.
    /// </summary>
    public void OnContinueAdFinished()
    {
        

        HideMenu();
        healths = 1;
        {
            GameStarted = true;
            healths--;
            ballObj.GetComponent<Renderer>().enabled = true;

            int index = ball.lastBallColor + 1;
            if (index >= 6)
            {
                index = 0;
            }

            ball.lastBallColor = index;

            if (index == 0)
            {
                GetComponent<Renderer>().material.color = colors.colorOrange;
                ball.BallColor = colors.colorOrange;
            }
            if (index == 1)
            {
                GetComponent<Renderer>().material.color = colors.colorBlue;
                ball.BallColor = colors.colorBlue;
            }
            if (index == 2)
            {
                GetComponent<Renderer>().material.color = colors.colorYellow;
                ball.BallColor = colors.colorYellow;
            }
            if (index == 3)
            {
                GetComponent<Renderer>().material.color = colors.colorViolet;
                ball.BallColor = colors.colorViolet;
            }
            if (index == 4)
            {
                GetComponent<Renderer>().material.color = colors.colorPink;
                ball.BallColor = colors.colorPink;
            }
            if (index == 5)
            {
                GetComponent<Renderer>().material.color = colors.colorGreen;
                ball.BallColor = colors.colorGreen;
            }

            if (healths == 1)
                healthImage1.enabled = true;
            if (healths == 2)
            {
                healthImage1.enabled = true;
                healthImage2.enabled = true;
            }
            if (healths == 3)
            {
                healthImage1.enabled = true;
                healthImage2.enabled = true;
                healthImage3.enabled = true;
            }
        }
    }
}

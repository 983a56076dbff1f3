/*
 * Plays voice clips and shows timed hint text for a first-run tutorial and for game events,
 * lowering the music through music.MusicWait while each clip plays. Update counts down the hint
 * text and watches movements.GameStarted and movements.playerScore. When a run starts at score 0
 * with no stored high score, it runs the tutorial. The tutorial advances on a touch, then a
 * horizontal drag, then the first point, and a timer gates each step. SendAudio takes an event
 * name from movements and picks the clip: a record clip, one of three rotating game-over clips, a
 * color-change hint or a short cue.
 */
using UnityEngine;
using UnityEngine.UI;

public class Audio : MonoBehaviour
{
    //Game Audio
    public AudioClip audioScore;
    public AudioClip audioExplosion;
    public AudioSource audioSource;
    public AudioClip audioTutorial1;
    public AudioClip audioTutorial2;
    public AudioClip audioTutorial3;
    public AudioClip audioTutorial4;
    public AudioClip audioGameOver1;
    public AudioClip audioGameOver2;
    public AudioClip audioGameOver3;
    public AudioClip audioStart1;
    public AudioClip audioHighscore;
    public AudioClip audioColor;
    public AudioClip audioSecond;
    private int lastScore;
    /// <summary>
    /// Tutorial stage: -1 off, 1 waiting for a touch, 2 waiting for a drag, 3 waiting out its clip,
    /// 4 waiting for a point; reset to -1 whenever no run is active.
    /// </summary>
    public static int TutorialStep;
    /// <summary>
    /// Seconds until the current tutorial clip ends; each step waits for this to reach zero before
    /// it reacts to input.
    /// </summary>
    private float tutorialWait;
    private int tutorialPlayShot;
    private Vector3 lastMousePos;
    public music musicScript;
    public Text infoText;
    /// <summary>
    /// Seconds left for the hint text; -1 means no countdown, and the text is cleared when it
    /// reaches zero.
    /// </summary>
    public static float infoTextTime;
    /// <summary>
    /// Counts non-record game overs from 1 to 3 to rotate through the three game-over clips.
    /// </summary>
    private int gameOverAudioOffset;


    private bool gameStarted;

    /// <summary>
    /// High score taken when a run starts at 0; the final score is compared with it to detect a new
    /// record.
    /// </summary>
    private int lastHighscore;


    // Use this for initialization
    void Start()
    {
        lastHighscore = 0;
        infoTextTime = -1;
        // Starting at -1 makes the first reading of a run, score 0, count as a change.
        lastScore = -1;
        TutorialStep = -1;
        tutorialWait = -1;
        tutorialPlayShot = -1;
        gameOverAudioOffset = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (infoTextTime >= 0)
        {
            infoTextTime = infoTextTime - Time.deltaTime;
            if (infoTextTime <= 0)
            {
                infoTextTime = -1;
                infoText.text = string.Empty;
            }
        }

        // Any stop, including the pause right after a hit, cancels the tutorial.
        if (movements.GameStarted == false)
        {
            TutorialStep = -1;
            return;
        }

        if (movements.playerScore != lastScore)
        {
            lastScore = movements.playerScore;

            // Score 0 with no stored high score is treated as a first play and starts the
            // tutorial; otherwise a run starting at 0 records the current high score for the
            // game-over check.
            if (lastScore == 0 && ball.highScore == 0)
            {
                audioSource.PlayOneShot(audioTutorial1, 1);
                TutorialStep = 1;
                tutorialWait = 6;
                musicScript.MusicWait(tutorialWait);
                ShowInfoText("Looks that you are new...\nLet me teach you how to play,\nput your finger on the screen!", tutorialWait);
            }
            else
            {
                if (lastScore == 0)
                    lastHighscore = ball.highScore;

            }
        }

        tutorialWait = tutorialWait - Time.deltaTime;

        if (TutorialStep == 1)
        {
            if (Input.GetMouseButton(0) && tutorialWait <= 0)
            {
                audioSource.PlayOneShot(audioTutorial2, 1);
                tutorialWait = 5;
                TutorialStep++;
                musicScript.MusicWait(tutorialWait);
                ShowInfoText("Good!\nNow move your finger around!", tutorialWait);
            }
        }
        else if (TutorialStep == 2)
        {
            if (tutorialPlayShot == -1)
            {
                if (Input.GetMouseButton(0))
                {
                    Vector3 mousePos = Input.mousePosition;

                    // x = 0 marks that no start position is stored, so the first held frame
                    // records where the press began; releasing the touch clears it again.
                    if(lastMousePos.x==0)
                    {
                        lastMousePos = mousePos;
                    }

                    // The comparison is against the press start, not the previous frame, so any
                    // drift of more than one pixel while held counts as moving.
                    if (mousePos.x - lastMousePos.x > 1 || lastMousePos.x - mousePos.x > 1)
                    {
                        if (tutorialWait <= 0)
                        {
                            audioSource.PlayOneShot(audioTutorial3, 1);
                            tutorialWait = 5;
                            musicScript.MusicWait(tutorialWait);
                            TutorialStep++;
                            ShowInfoText("Very Good!\nNow you just need to go into the right color!", tutorialWait);
                        }
                    }
                }
                else
                {
                    lastMousePos = new Vector3(0, 0, 0);
                }
            }

        }
        else if (TutorialStep == 4 && tutorialPlayShot==-1 && movements.playerScore>0)
        {
            if (tutorialWait <= 0)
            {
                audioSource.PlayOneShot(audioTutorial4, 1);
                tutorialWait = 5;
                musicScript.MusicWait(tutorialWait);
                ShowInfoText("Congratulations!\nYou made it!", tutorialWait);
                TutorialStep = -1;
            }
        }

        // Step 3 needs no input; it becomes 4 once its clip time runs out.
        if(tutorialWait<=0 && TutorialStep==3)
        {
            TutorialStep = 4;
        }

       
    }

    /// <summary>
    /// Send audio to be played
    /// </summary>
    /// <param name="audio"></param>
    public void SendAudio(string audio)
    {
        

        if (audio == "GameOver")
        {
            // A final score above the run's starting high score plays the record clip and stores
            // the new record for the next comparison.
            if (movements.playerScore > lastHighscore)
            {
                lastHighscore = ball.highScore;
                audioSource.PlayOneShot(audioHighscore, 1);
                musicScript.MusicWait(3);
            }
            else {
                // Cycles 1, 2, 3 and then resets, so the fourth non-record loss plays the first
                // clip again.
                gameOverAudioOffset++;

                if(gameOverAudioOffset==1)
                {
                    audioSource.PlayOneShot(audioGameOver1, 1);
                }
                if (gameOverAudioOffset == 2)
                {
                    audioSource.PlayOneShot(audioGameOver2, 1);
                }
                if (gameOverAudioOffset == 3)
                {
                    audioSource.PlayOneShot(audioGameOver3, 1);
                    gameOverAudioOffset = 0;
                }

                musicScript.MusicWait(3);
            }
               

           

        }
        // Plays the color hint and keeps the music low for 5 seconds while the warning text shows.
        if (audio == "color")
        {
            audioSource.PlayOneShot(audioColor, 1);
            musicScript.MusicWait(5);
            ShowInfoText("Color changed, this can trick your mind!\nPay attention!", 5f);
        }
        if(audio=="second")
        {
            audioSource.PlayOneShot(audioSecond, 1);
            musicScript.MusicWait(2);
        }
    }

    private void ShowInfoText(string text, float displaytime)
    {
        infoText.text = text;
        infoTextTime = displaytime;
    }
}

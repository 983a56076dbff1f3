/*
 * Holds the shared ball color, its palette index and the high score, and resets them at start
 * before loading the saved score.
 */
using UnityEngine;


public class ball : MonoBehaviour
{

    public static Color BallColor;
    public static int lastBallColor;
    public static int highScore;

    public PlayerData playerData;

    void Start()
    {
        lastBallColor = 0;
        BallColor = new Color(215f / 255f, 49f / 255f, 0f / 255f);
        highScore = 0;

        playerData.Load();
    }

   


    void Update()
    {

    }
}

/*
 * Stores the high score as invariant-culture text in playerData.dat under the persistent data
 * path. Save writes the larger of the current score and the shared high score, and updates the
 * shared value and its label when the score is higher. Load reads the file, treats unparsable text
 * as 0, shows the value and writes it back through Save.
 */
using System.Globalization;
using System.IO;
using UnityEngine;

[System.Serializable]
public class PlayerData : MonoBehaviour
{
    public GameObject HighScoreText;

    public void Save()
    {
        PlayerInfo data = new PlayerInfo();
       

        if(movements.playerScore>ball.highScore)
        {
            data.highScore = movements.playerScore;
            ball.highScore = movements.playerScore;
            HighScoreText.GetComponent<TextMesh>().text = string.Empty + ball.highScore;
        }
        else
        {
            data.highScore = ball.highScore;
        }
            
        

        File.WriteAllText(Application.persistentDataPath + "/playerData.dat", data.highScore.ToString(CultureInfo.InvariantCulture));
    }

    public void Load()
    {
        if (File.Exists(Application.persistentDataPath + "/playerData.dat"))
        {
            int savedScore;
            // Non-numeric or empty file content falls back to a high score of 0 instead of
            // throwing.
            if (!int.TryParse(File.ReadAllText(Application.persistentDataPath + "/playerData.dat"), NumberStyles.Integer, CultureInfo.InvariantCulture, out savedScore))
                savedScore = 0;
            ball.highScore = savedScore;
            HighScoreText.GetComponent<TextMesh>().text = string.Empty + ball.highScore;

            Save();
           
        }
    }


}

[System.Serializable]
class PlayerInfo
{

    public int highScore;

}

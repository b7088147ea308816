using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the downloaded leaderboard, one entry a Text field, in the order given; fields without an
/// entry are cleared.
/// </summary>
public class DisplayHighScores : MonoBehaviour
{
    public Text[] highscoreFields;

    public void OnHighScoresDownloaded(Highscore[] highscoreList)
    {
        for (int i = 0; i < highscoreFields.Length; i++)
        {
            if (i < highscoreList.Length)
            {
                highscoreFields[i].text = (i + 1) + ". " + highscoreList[i].username + " - " + highscoreList[i].score;
            }
            else
            {
                highscoreFields[i].text = string.Empty;
            }
        }
    }
}

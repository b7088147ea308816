/*
 * Sends scores to the dreamlo leaderboard web service and reads them back. The static
 * AddNewHighscore routes through the instance stored in Awake. A successful upload triggers a
 * download, whose text reply is parsed into highscoresList and passed to the DisplayHighScores
 * component on the same object.
 */
using UnityEngine;
using System.Collections;

public struct Highscore
{
    public string username;
    public int score;

    public Highscore(string _username, int _score)
    {
        username = _username;
        score = _score;
    }
}
public class HighScores : MonoBehaviour
{

    const string privateCode = "YOUR_DREAMLO_PRIVATE_CODE";
    const string publicCode = "YOUR_DREAMLO_PUBLIC_CODE";
    const string webURL = "http://dreamlo.com/lb/";

    public Highscore[] highscoresList;
    /// <summary>
    /// Set in Awake, so AddNewHighscore works only after a HighScores object has woken. A later
    /// Awake replaces it.
    /// </summary>
    static HighScores instance;

    DisplayHighScores highscoresDisplay;

    void Awake()
    {
        instance = this;
        highscoresDisplay = GetComponent<DisplayHighScores>();
    }

    public static void AddNewHighscore(string username, int score)
    {
        instance.StartCoroutine(instance.UploadNewHighScore(username, score));
    }

    IEnumerator UploadNewHighScore(string username, int score)
    {
        // The username is URL-escaped, while the score is appended as its plain integer text.
        WWW www = new WWW(webURL + privateCode + "/add/" + WWW.EscapeURL(username) + "/" + score);
            
        // Yielding the WWW request suspends the coroutine until the request completes,
        // successfully or not.
        yield return www;

        if(string.IsNullOrEmpty(www.error))
        {
            print("Upload successful");
            DownloadHighScores();
        }
        else
        {
            print("Error uploading:" + www.error);
        }
    }

    IEnumerator DownloadHighscoresFromDatabase()
    {
        WWW www = new WWW(webURL + publicCode + "/pipe/0/10");
        yield return www;

        if(string.IsNullOrEmpty(www.error))
        {
            // highscoresList is filled before the display is notified, so OnHighScoresDownloaded
            // receives the new array.
            FormatHighscores(www.text);
            highscoresDisplay.OnHighScoresDownloaded(highscoresList);
        }
        else
        {
            print("Error downloading:" + www.error);
        }
    }

    void FormatHighscores(string textStream)
    {
        // Empty lines are dropped. Only the first two '|'-separated fields are read: "bob|120|..."
        // yields username "bob" and score 120. int.Parse throws if the second field is not a
        // number.
        string[] lines = textStream.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);

        // A new array sized to the line count replaces the previous list on every download.
        highscoresList = new Highscore[lines.Length];

        for(int i = 0; i < lines.Length; i++)
        {
            string[] lineContent = lines[i].Split(new char[] { '|' });
            string username = lineContent[0];
            int score = int.Parse(lineContent[1]);

            highscoresList[i] = new Highscore(username, score);
        }
    }

    public void DownloadHighScores()
    {
        // The coroutine is started by its name string, so renaming the method requires changing
        // this string too.
        StartCoroutine("DownloadHighscoresFromDatabase");
    }
}   

/*
 * Keeps the running score, a doubling multiplier that lapses after three quiet seconds, and a
 * short-lived pickup label, and switches the highscore, submit and restart canvases. The best
 * score is stored in PlayerPrefs under "highestScore" and mirrored in a PlayerProgress object.
 * LoadPlayerProgress rebuilds that object from storage but keeps its unlocked-achievements string,
 * which SkinMaster reads and writes. SubmitPlayerScore compares the run's score with the stored
 * best before saving it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScoreController : MonoBehaviour
{
    public Text scoreText;
    public Text addedScoretext;

    public float startTime;

    /// <summary>
    /// Time of the last incMultiplier call. Update ends the chain once more than 3 seconds have
    /// passed since then.
    /// </summary>
    public float lastTriggerTime;

    /// <summary>
    /// A value of 1 means no chain is running. Each incMultiplier call doubles it.
    /// </summary>
    public int currentMultiplier;

    public int score;

    public PlayerProgress playerProgress;

    public Canvas highscoreCanvas;
    public Canvas mainMenuCanvas;

    public Canvas submitScoreCanvas;

    public Canvas restartCanvas;

    public Text submitScoreText;

    public Text pickUpScoreText;

    public Text myhs;

    public InputField inputField;

    // Start is called before the first frame update
    void Start()
    {
        scoreText.text = "0";

        pickUpScoreText.text = string.Empty;

        startTime = Time.time;
        lastTriggerTime = startTime;

        currentMultiplier = 1;

        submitScoreText.enabled = false;

        LoadPlayerProgress();
    }

    // Update is called once per frame
    void Update()
    {
        // This runs every frame, so the added-score label clears as soon as the 3-second window
        // lapses, even when nothing else happens.
        if (Time.time - lastTriggerTime > 3.0)
        {
            currentMultiplier = 1;

            addedScoretext.text = string.Empty;
        }
    }

    public void incMultiplier()
    {
        // The hit is scored before the doubling. A chain adds 2, 2, 4, 8 and so on. The doubling
        // stops once the value reaches 200 or more: 128 becomes 256, and 256 then stays.
        incScore();

        if (currentMultiplier < 200)
        {
            currentMultiplier *= 2;
        }

        lastTriggerTime = Time.time;
    }

    public void incScore()
    {
        // At multiplier 1 the award is a flat 2 rather than 1, so the first two hits of a chain
        // both give 2.
        if (currentMultiplier != 1) //we have mp
        {
            addedScoretext.text = string.Empty + currentMultiplier;

            score += currentMultiplier;
        }
        else //we do not have an mp
        {
            addedScoretext.text = string.Empty + 2;
            score += 2;
        }


        scoreText.text = score.ToString();
    }

    public void incScoreByPickup(int value)
    {
        incScoreBy(value);
        pickUpScoreText.text = "+" + value;

        // Started by name so the coroutine can be looked up by its string; a second pickup within
        // 2 seconds stops the earlier copy, so the newer label shows its full 2 seconds.
        StopCoroutine("HidePickupText");
        StartCoroutine("HidePickupText");       
    }

    IEnumerator HidePickupText()
    {
        // Realtime wait, so the label clears after 2 real seconds even when Time.timeScale is
        // slowed or zero.
        yield return new WaitForSecondsRealtime(2);
        pickUpScoreText.text = string.Empty;
    }

    /// <summary>
    /// Adds the raw amount with no multiplier and leaves addedScoretext untouched.
    /// </summary>
    public void incScoreBy(int i) //for cube powerups
    {
        score += i;
        scoreText.text = score.ToString();
    }

    public void enterSubmitScoreCanvas()
    {
        submitScoreCanvas.enabled = true;
        restartCanvas.enabled = false;
        submitScoreText.enabled = false;

    }

    public void UploadMyNewHighscore()
    {
        // "...." counts as no name entered. Nothing is uploaded and the submit canvas stays open.
        if (!inputField.text.Equals("...."))
        {
            HighScores.AddNewHighscore(inputField.text, score);
            submitScoreCanvas.enabled = false;
            restartCanvas.enabled = true;
        }
    }

    public void enterHighscoreCanvas()
    {
        highscoreCanvas.enabled = true;
        mainMenuCanvas.enabled = false;


        // Reloads first so the label shows the latest saved best. If the key is missing, myhs
        // keeps its previous text.
        LoadPlayerProgress();

        if (PlayerPrefs.HasKey("highestScore"))
        {
            myhs.text = PlayerPrefs.GetInt("highestScore").ToString();
        }
    }

    public void goBackFromHighscoreCanvas()
    {
        highscoreCanvas.enabled = false;
        mainMenuCanvas.enabled = true;
    }

    public void SubmitPlayerScore()
    {
        // With no progress object, the first submission is always saved, even a score of 0.
        // Otherwise the score must be strictly higher: with a stored 120, a score of 120 changes
        // nothing and 121 is saved.
        if (playerProgress == null)
        {
            playerProgress = new PlayerProgress();
            playerProgress.myHighscore = score;
            SavePlayerProgress();
            submitScoreText.enabled = true;
        } else {
            if (score > playerProgress.myHighscore)
            {
                playerProgress.myHighscore = score;
                SavePlayerProgress();

                submitScoreText.enabled = true;
            }
        }
    }

    public int GetHighestPlayerScore()
    {
        // Start always assigns playerProgress through LoadPlayerProgress before this is reached.
        return playerProgress.myHighscore;
    }

    private void SavePlayerProgress()
    {
        // Only the highscore is written here. SkinMaster saves the achievements string itself.
        PlayerPrefs.SetInt("highestScore", playerProgress.myHighscore);
        
    }

    /// <summary>
    /// Replaces the progress object with the stored best and carries over the unlocked
    /// achievements that SkinMaster reads from it.
    /// </summary>
    private void LoadPlayerProgress()
    {
        // The string is read before the object is replaced, then copied onto the new one.
        string unlockedAchievements = playerProgress == null ? null : playerProgress.myUnlockedAchievements;
        playerProgress = new PlayerProgress();
        playerProgress.myUnlockedAchievements = unlockedAchievements;

        if (PlayerPrefs.HasKey("highestScore"))
        {
            this.playerProgress.myHighscore = PlayerPrefs.GetInt("highestScore");
        } 
    }

    public void DeletePlayerProgress()
    {
        // DeleteAll removes every key, including SkinMaster's "lastEquippedSkin" and
        // "myUnlockedAchievements". The in-memory playerProgress stays as it is until the next
        // load.
        PlayerPrefs.DeleteAll();
    }
}

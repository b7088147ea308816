/*
 * Checks scoring: cylinders passed beside the ball pay points plus a doubling combo that lapses,
 * the stored best and its deletion, and submitting scores to a local leaderboard server, which
 * then returns them in order. It also covers the printed error when the server is gone.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScoreTests : SceneTest
{
    [Fact]
    public void PassedCylindersPayCylValueAndPhantomsPayADoublingComboThatLapses()
    {
        StartOnClearTrack();
        // Four cylinders lie 4, 8, 12 and 16 units ahead, each .7 off the ball's line, so the ball
        // passes beside them.
        for (int i = 1; i <= 4; i++) CylinderAhead(4 * i, At.z + .7f);
        Run("wait 0.55");
        // 12 is the first cylinder's 10 plus a combo payment of 2. After all four, the total is 4
        // * 10 plus combo payments of 2, 2, 4 and 8, which is 56. The multiplier has reached 16,
        // and the bonus label shows the last payment of 8.
        Assert.Equal(12, Score.score);
        Run("wait 1.5");
        Assert.Equal(2 + 2 + 4 + 8 + 4 * 10, Score.score);
        Assert.Equal("8", Find<Text>("bonusText").text);
        Assert.Equal(16, Score.currentMultiplier);
        // About three seconds without a pass resets the multiplier to 1 and clears the label.
        Run("wait 3.1");
        Assert.Equal(1, Score.currentMultiplier);
        Assert.Equal("", Find<Text>("bonusText").text);
        Assert.False(Ball.GetComponent<BallController>().isDead);
    }

    [Fact]
    public void ThePersonalBestShowsTheStoredBestAndDeletingClearsAllThatIsStored()
    {
        StartOnClearTrack();
        Score.incScoreBy(70);
        Ball.GetComponent<BallController>().isHit();
        Run("click GameMaster restartGameFromMainMenu", "click ScoreMaster enterHighscoreCanvas");
        Assert.True(Find<Canvas>("HighscoreCanvas").enabled);
        Assert.False(Find<Canvas>("MainMenuCanvas").enabled);
        Assert.Equal("70", Find<Text>("myhs").text);
        Run("click ScoreMaster goBackFromHighscoreCanvas");
        Assert.True(Find<Canvas>("MainMenuCanvas").enabled);
        Assert.False(Find<Canvas>("HighscoreCanvas").enabled);
        Run("click ScoreMaster DeletePlayerProgress");
        Assert.False(PlayerPrefs.HasKey("highestScore"));
        Assert.False(PlayerPrefs.HasKey("myUnlockedAchievements"));
    }

    [Fact]
    public void SubmittedScoresGoToTheLeaderboardAndComeBackInOrder()
    {
        // The game's requests are sent through a local test server by setting http_proxy to its
        // port.
        var server = new LeaderboardServer(0);
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + server.Port);
        try
        {
            foreach (var (name, score) in new[] { ("Ann Lee", 300), ("Bob", 500) })
            {
                Run("click GameMaster restartGameFromMainMenu");
                StartOnClearTrack();
                Score.incScoreBy(score);
                Ball.GetComponent<BallController>().isHit();
                // Uploading with no name typed leaves the submit canvas open. After a name is
                // typed, the upload closes it and shows RestartCanvas.
                Run("click ScoreMaster enterSubmitScoreCanvas", "click ScoreMaster UploadMyNewHighscore");
                Assert.True(Find<Canvas>("SubmitScoreCanvas").enabled);
                Run("type " + name, "click ScoreMaster UploadMyNewHighscore", "wait 0.1");
                Assert.False(Find<Canvas>("SubmitScoreCanvas").enabled);
                Assert.True(Find<Canvas>("RestartCanvas").enabled);
            }
            // The higher score is listed first, and the unused third row is empty.
            Assert.Equal("1. Bob - 500", Find<Text>("highscore1").text);
            Assert.Equal("2. Ann Lee - 300", Find<Text>("highscore2").text);
            Assert.Equal("", Find<Text>("highscore3").text);

            server.Stop();
            // Once the server is stopped, the upload prints an error, and a restart still starts a
            // running round.
            Assert.Contains("Error uploading:", Printed("click ScoreMaster enterSubmitScoreCanvas", "type Cy", "click ScoreMaster UploadMyNewHighscore", "wait 0.1"));
            Run("click GameMaster RestartGameButtonIsClicked", "wait 0.2");
            Assert.True(Master.gameIsRunning);
        }
        finally
        {
            server.Stop();
        }
    }
}

/*
 * Checks the course of a round: starting it, steering with taps, building and clearing the track,
 * dying by collision or by falling off, saving the best score, restarting, and reloading from the
 * main menu.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests : SceneTest
{
    [Fact]
    public void StartGameShowsTheScoreStartsTheMusicAndReleasesTheBall()
    {
        StartOnClearTrack();
        Assert.False(Find<Canvas>("MainMenuCanvas").enabled);
        Assert.True(Find<Canvas>("ScoreMenuCanvas").enabled);
        var audio = Find<AudioSource>("SoundController");
        Assert.True(audio.isPlaying && audio.clip.name == "GameMusic");
        Run("wait 1");
        // After one second the ball has rolled about 8 units toward negative x, and travelDist
        // reads 7 to 8.
        Assert.InRange(At.x, -8.5f, -7.5f);
        Assert.InRange(Master.travelDist, 7, 8);
    }

    [Fact]
    public void EachTapTurnsTheBallTheOtherWayExceptOnTheUiBeforeARoundOrAfterDeath()
    {
        // A tap before the round leaves the ball still. The first tap in a round sends it to z
        // speeds below -2.
        Run("tap");
        Assert.Equal(0f, Body.velocity.z);
        StartOnClearTrack();
        Run("tap");
        Assert.True(Body.velocity.z < -2);
        // A press and release over the UI, each followed by one frame, does not turn the ball.
        Input.Press(onUI: true);
        Engine.Frame();
        Input.Release();
        Engine.Frame();
        Assert.True(Body.velocity.z < -2);
        Run("tap");
        Assert.True(Body.velocity.z > 2);
        // After isHit, a tap leaves the z speed at 0.
        Ball.GetComponent<BallController>().isHit();
        Run("tap");
        Assert.Equal(0f, Body.velocity.z);
    }

    [Fact]
    public void TheTrackIsBuiltAheadWithTheCentreLaneClearWhileIdleAndClearedBehind()
    {
        // While idle, the track is built up to x = -70 with seven planes, and no cylinder, box or
        // jump pad sits in the centre lane.
        Run("wait 1");
        Assert.Equal(-70, Spawner.currentXPosToSpawnAt);
        Assert.Equal(7, Spawner.planeList.Count(p => p.activeInHierarchy));
        var cylinders = GameObject.FindGameObjectsWithTag("cylinder");
        Assert.NotEmpty(cylinders);
        Assert.DoesNotContain(cylinders, c => c.transform.position.z == 0);
        Assert.DoesNotContain(GameObject.FindGameObjectsWithTag("powerupbox"), c => c.transform.position.z == 0);
        Assert.DoesNotContain(GameObject.FindGameObjectsWithTag("jumpplatform"), c => Mathf.Abs(c.transform.position.z) < 1.5f);

        PassThroughCylinders();
        SegmentWithEveryPooledCylinderTaken();
        // Four seconds into a round the first track piece is gone. Tracks lie between 80 units
        // ahead and 21 behind, no cylinder is more than 19 units behind, and cylinders now appear
        // in the centre lane.
        Run("click GameMaster StartGame", "wait 4");
        Assert.Null(GameObject.FindWithTag("firstTrack"));
        Assert.All(GameObject.FindGameObjectsWithTag("track"), t => Assert.InRange(t.transform.position.x, At.x - 80, At.x + 21));
        Assert.All(GameObject.FindGameObjectsWithTag("cylinder"), c => Assert.True(c.transform.position.x < At.x + 19));
        Assert.Contains(GameObject.FindGameObjectsWithTag("cylinder"), c => c.transform.position.z == 0);

        // Moving the start time back 120 s makes the spawner add 12 extra cylinders, and the
        // exhausted-pool check is repeated with them.
        Spawner.startTime -= 120;
        Run("wait 0.1");
        Assert.Equal(12, Spawner.extraCyls);
        SegmentWithEveryPooledCylinderTaken();

        // A segment asked for while every pooled cylinder is out is built without throwing.
        static void SegmentWithEveryPooledCylinderTaken()
        {
            // Every idle pooled cylinder is activated, and the spawn point is moved 10 units to
            // request a segment. Afterwards the same cylinders are deactivated again, so the pool
            // is left as it was.
            var pool = Spawner.cylinderList.FindAll(c => !c.activeSelf);
            pool.ForEach(c => c.SetActive(true));
            Spawner.currentXPosToSpawnAt += 10;
            Assert.DoesNotContain("Exception", Printed("wait 0.02"));
            pool.ForEach(c => c.SetActive(false));
        }
    }

    [Fact]
    public void HittingACylinderEndsTheRoundAndSavesOnlyABeatenBest()
    {
        // The stored best of 50 is read when the scene restarts. The power sound puts up the
        // PowerUpCanvas, whose removal on death is checked below.
        PlayerPrefs.SetInt("highestScore", 50);
        Run("click GameMaster restartGameFromMainMenu");
        StartOnClearTrack();
        Find<SoundMaster>("SoundController").PlayPowerUpSound();
        CylinderAhead(3, At.z);
        Score.incScoreBy(40);
        Run("wait 1");
        Assert.True(Ball.GetComponent<BallController>().isDead);
        Assert.True(Body.isKinematic && Body.velocity.x == 0);
        Assert.True(Find<Canvas>("RestartCanvas").enabled);
        Assert.Null(GameObject.Find("PowerUpCanvas"));
        Assert.Contains("Explosion", Sounds);
        // A score of 40 does not beat 50, so the best stays at 50 and the new-best text stays off.
        Assert.Equal(50, PlayerPrefs.GetInt("highestScore"));
        Assert.False(Find<UnityEngine.UI.Text>("newHighscoreText").enabled);
        Assert.NotEqual(0f, Camera.main.transform.eulerAngles.x);

        Run("click GameMaster RestartGameButtonIsClicked");
        Score.incScoreBy(60);
        // Moving the ball to z 7 takes it off the track, so it dies with the Abyss sound, and the
        // score of 60 replaces the best of 50.
        Ball.transform.position = new Vector3(At.x, At.y, 7);
        Run("wait 1");
        Assert.True(Ball.GetComponent<BallController>().isDead);
        Assert.Contains("Abyss", Sounds);
        Assert.Equal(60, PlayerPrefs.GetInt("highestScore"));
        Assert.True(Find<UnityEngine.UI.Text>("newHighscoreText").enabled);
    }

    [Fact]
    public void RestartGivesACleanRoundAndTheMainMenuButtonLoadsTheSceneAnew()
    {
        StartOnClearTrack();
        CylinderAhead(14, At.z);
        Score.incScoreBy(40);
        Run("wait 2");
        // The ball is blackened so the restart can be shown to restore its green.
        Ball.GetComponent<MeshRenderer>().material.color = Color.black;

        Run("click GameMaster RestartGameButtonIsClicked");
        Assert.False(Ball.GetComponent<BallController>().isDead);
        Assert.True(Master.gameIsRunning);
        Assert.Equal(0, Score.score);
        Assert.Equal("0", Find<UnityEngine.UI.Text>("scoreText").text);
        // The restart puts the ball back near x 0 on two track pieces with a level camera. Within
        // half a second it is rolling at height .25.
        Assert.InRange(At.x, -0.5f, 0);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("track").Length);
        Assert.Equal(0f, Camera.main.transform.eulerAngles.x, 3);
        Assert.Equal(1f, Ball.GetComponent<MeshRenderer>().sharedMaterial.color.g);
        Run("wait 0.5");
        Assert.True(At.x < -3);
        Assert.Equal(.25f, At.y, 2);

        var ball = Ball;
        Run("click GameMaster restartGameFromMainMenu");
        // The main-menu button reloads the scene, so Sphere is now a different object and no round
        // is running.
        Assert.NotSame(ball, Ball);
        Assert.True(Find<Canvas>("MainMenuCanvas").enabled);
        Assert.False(Master.gameIsRunning);
    }
}

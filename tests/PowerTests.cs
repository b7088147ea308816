/*
 * Drives the game scene through scripted commands and checks the power-ups: pickups that pay
 * points and then offer one power button, the box powers, the special powers, and jump pads and
 * bumpers. Each test clears the track, places objects in front of the ball with Ahead or
 * CylinderAhead, advances time with waits, and then reads the scene, the score and the recorded
 * one-shot sounds. The ball rolls toward negative x, so "ahead" means At.x minus a distance.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PowerTests : SceneTest
{
    /// <summary>
    /// Single throws unless exactly one button has this name, so a renamed or duplicated button
    /// fails the test instead of reading as hidden.
    /// </summary>
    static bool Shown(string button) => GameScene.Buttons.Single(b => b.name == button).activeInHierarchy;
    static string Label(string name) => Find<UnityEngine.UI.Text>(name).text;

    [Fact]
    public void APowerBoxPaysAHundredAndOffersOneOfThreeBoxPowers()
    {
        StartOnClearTrack();
        // The box is 2 units ahead at height .34 in the ball's own lane, so the ball collects it
        // within the half-second wait.
        var box = Ahead(Spawner.powerBoxPrefab, 2, .34f, At.z);
        Run("wait 0.5");
        Assert.Equal(100, Score.score);
        Assert.Equal("+100", Label("pickUpScoreText"));
        Assert.Contains("PowerUp", Sounds);
        Assert.NotNull(GameObject.Find("PowerUpCanvas"));
        Assert.DoesNotContain(box, GameObject.FindGameObjectsWithTag("powerupbox"));
        // No power button shows at the moment of pickup; after two more seconds the points label
        // is cleared and exactly one of the three buttons is shown.
        Assert.False(Shown("jumpButton") || Shown("shrinkCylButton") || Shown("shrinkBallButton"));
        Run("wait 2");
        Assert.Equal("", Label("pickUpScoreText"));
        Assert.Equal(1, new[] { "jumpButton", "shrinkCylButton", "shrinkBallButton" }.Count(Shown));
    }

    [Fact]
    public void BoxPowersJumpShrinkTheCylindersAndShrinkTheBallForAWhile()
    {
        // Cylinders are made passable so the long waits below cannot end the round.
        PassThroughCylinders();
        StartOnClearTrack();
        // The power methods are clicked directly, without a pickup; 0.3 s after the jump the ball
        // is above y 1 and PowerUpCanvas is gone.
        Run("click SoundController PlayPowerUpSound", "click PowerUpCanvas jumpIsClicked", "wait 0.3");
        Assert.True(At.y > 1);
        Assert.Null(GameObject.Find("PowerUpCanvas"));

        // At z 3 this cylinder is off the cleared lane and serves only to measure its scale.
        var cylinder = CylinderAhead(40, 3);
        Run("click SoundController PlayPowerUpSound", "click PowerUpCanvas shrinkCylIsClicked");
        Run("click SoundController PlayPowerUpSound", "click PowerUpCanvas shrinkBallIsClicked");
        Assert.Equal(.25f, cylinder.transform.localScale.x);
        Assert.Equal(.5f, cylinder.transform.localScale.y);
        Assert.Equal(.25f, Ball.transform.localScale.x);
        // The shrink ends between 6.5 and 7.5 s: a Warning sound plays at 6.5 s while the ball is
        // still .25, and by 7.5 s the ball and cylinder are both back to .5.
        Run("wait 6.5");
        Assert.Contains("Warning", Sounds);
        Assert.Equal(.25f, Ball.transform.localScale.x);
        Run("wait 1");
        Assert.Equal(.5f, cylinder.transform.localScale.x);
        Assert.Equal(.5f, Ball.transform.localScale.x);
    }

    [Fact]
    public void ABalloonPaysTwoHundredFiftyAndSpinsTheSpecialBoxBeforeOfferingOneSpecialPower()
    {
        StartOnClearTrack();
        var balloon = Ahead(Spawner.balloonPrefab, 30, 3, 2);
        // The spawner's sky check finds the balloon at its x, height 3 and z 2.
        Assert.True(Spawner.containsObjectAtSky(balloon.transform.position.x, 3, 2));
        Ahead(Spawner.balloonPrefab, 2, .5f, At.z);
        Run("wait 0.5");
        Assert.Equal(250, Score.score);
        Assert.Contains("PowerUp", Sounds);
        // transform.Find is used because it can reach the rotation box after it is deactivated,
        // which GameObject.Find cannot, and the box is read again once inactive.
        var box = GameObject.Find("SuperPowerUpCanvas").transform.Find("specialPowerUpRotationBox").gameObject;
        Assert.True(box.activeSelf);
        Run("wait 2");
        Assert.False(box.activeSelf);
        Assert.Equal(1, new[] { "bounceButton", "invisButton", "scatterButton" }.Count(Shown));
    }

    [Fact]
    public void ScatterThrowsTheCylindersAheadThenGoes()
    {
        StartOnClearTrack();
        var cylinder = CylinderAhead(4, 3);
        // Clicked without a pickup; within 0.6 s the cylinder, placed at y .5, has been thrown
        // above .6. The scatter plane is gone 5 s later.
        Run("click specialPowerUpMaster scatterPowerIsClicked");
        Assert.Contains("Scatter", Sounds);
        Run("wait 0.6");
        Assert.True(cylinder.transform.position.y > .6f);
        Assert.NotNull(GameObject.FindWithTag("scatterPlane"));
        Run("wait 5");
        Assert.Null(GameObject.FindWithTag("scatterPlane"));
    }

    [Fact]
    public void BounceLiftsTheBallFromTheTrackFiveTimesEachLowerThenTheGlassGoes()
    {
        PassThroughCylinders();
        StartOnClearTrack();
        Run("click specialPowerUpMaster bouncePowerIsClicked", "wait 0.5");
        var glass = GameObject.FindWithTag("bouncySphere").GetComponent<glassSphereMaster>();
        // Bounces are counted over time: 0 at 0.5 s, 1 at 0.7 s with an upward speed of 8 to 10, 2
        // by 3.2 s, and 5 by 13.2 s, when the glass sphere is also gone.
        Assert.Equal(0, glass.bounces);
        Run("wait 0.2");
        Assert.Equal(1, glass.bounces);
        Assert.InRange(Body.velocity.y, 8, 10);
        Run("wait 2.5");
        Assert.Equal(2, glass.bounces);
        Run("wait 10");
        Assert.Equal(5, glass.bounces);
        Assert.Null(GameObject.FindWithTag("bouncySphere"));
    }

    [Fact]
    public void InvisibilityLetsTheBallThroughCylindersForAboutSevenSeconds()
    {
        StartOnClearTrack();
        Run("click specialPowerUpMaster invisPowerIsClicked");
        // While invisible the ball is on layer 12 and uses the Glass material, so a cylinder 3
        // units ahead in its lane does not kill it.
        Assert.Equal(12, Ball.layer);
        Assert.Equal("Glass", Ball.GetComponent<Renderer>().sharedMaterial.name);
        CylinderAhead(3, At.z);
        Run("wait 1");
        Assert.False(Ball.GetComponent<BallController>().isDead);
        Run("wait 6.2");
        Assert.Equal(9, Ball.layer);
        Assert.StartsWith("Skin1", Ball.GetComponent<Renderer>().sharedMaterial.name);

        // The second click comes 1 s after the first, and the check is made 7.2 s after that
        // second click, when the ball is back on layer 9 with the Skin1 material.
        Run("click specialPowerUpMaster invisPowerIsClicked", "wait 1", "click specialPowerUpMaster invisPowerIsClicked", "wait 7.2");
        Assert.Equal(9, Ball.layer);
        Assert.StartsWith("Skin1", Ball.GetComponent<Renderer>().sharedMaterial.name);
    }

    [Fact]
    public void JumpPadsThrowTheBallUpAndBumpersPushItBackOntoTheTrack()
    {
        StartOnClearTrack();
        Ahead(Spawner.jumpPlatformPrefab, 2, .09f, At.z);
        Run("wait 0.5");
        Assert.True(At.y > 1);
        Assert.Contains("Jump", Sounds);

        Run("wait 2");
        // The ball is set near the z = 4.6 edge, moving outward at 1. Within 0.2 s a bumper has
        // set its z speed to -2, back toward the centre.
        Ball.transform.position = new Vector3(At.x, .25f, 4.6f);
        Body.velocity = new Vector3(Body.velocity.x, 0, 1);
        Run("wait 0.2");
        Assert.Equal(-2f, Body.velocity.z);
        Ball.transform.position = new Vector3(At.x, .25f, 4.6f);
        Body.velocity = new Vector3(Body.velocity.x, 0, 1);
        // A tap 0.14 s into the same push still leaves the ball alive and within z ±5.
        Run("wait 0.14", "tap", "wait 1");
        Assert.False(Ball.GetComponent<BallController>().isDead);
        Assert.InRange(At.z, -5, 5);
        // This is the mirror of the first push: at z = -4.6 moving at -1, the bumper gives +2 and
        // plays Bump.
        Ball.transform.position = new Vector3(At.x, .25f, -4.6f);
        Body.velocity = new Vector3(Body.velocity.x, 0, -1);
        Run("wait 0.2");
        Assert.Equal(2f, Body.velocity.z);
        Assert.Contains("Bump", Sounds);
    }
}

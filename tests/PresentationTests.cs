/*
 * Checks the music and sound-effect toggles, their ON/OFF labels and what they silence. It also
 * checks where the camera and horizon sit relative to the ball, how big the backdrop is, and how
 * the card sphere turns on the achievement canvas.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PresentationTests : SceneTest
{
    [Fact]
    public void MusicAndSoundTogglesShowOnOffAndSilenceWhatTheyTurnOff()
    {
        var audio = Find<AudioSource>("SoundController");
        Assert.True(audio.isPlaying && audio.clip.name == "MenuMusic" && audio.volume == .3f);
        Run("click SoundController setMusic");
        Assert.Equal("OFF", Find<Text>("musicOnOff").text);
        Assert.False(audio.isPlaying);
        StartOnClearTrack();
        // Starting a round while music is off keeps the menu clip, so the GameMusic switch seen
        // with music on does not happen here.
        Assert.Equal("MenuMusic", audio.clip.name);
        Run("click SoundController setMusic");
        Assert.Equal("ON", Find<Text>("musicOnOff").text);
        Assert.True(audio.isPlaying);

        Run("click SoundController setSoundEffects");
        Assert.Equal("OFF", Find<Text>("soundOnOff").text);
        Ahead(Spawner.jumpPlatformPrefab, 2, .09f, At.z);
        Run("wait 0.5");
        // With effects off, the jump pad adds nothing to the one-shot list. After turning effects
        // back on, the success sound is the only entry.
        Assert.Empty(Sounds);
        Run("click SoundController setSoundEffects");
        Assert.Equal("ON", Find<Text>("soundOnOff").text);
        Run("click SoundController PlaySuccessSound");
        Assert.Equal(new[] { "Success" }, Sounds);
    }

    [Fact]
    public void TheCameraFollowsTheBallWithTheHorizonAheadAndTheBackdropFitsTheScreen()
    {
        // The expected x is 5 * 2 * 1080 / 1920 + 1 = 6.625, with y .1 and z 11.
        Assert.Equal(new Vector3(5 * 2f * 1080 / 1920 + 1, .1f, 11).ToString(), GameObject.Find("Backdrop").transform.localScale.ToString());
        StartOnClearTrack();
        Run("wait 1");
        var camera = Camera.main.transform.position;
        // The camera follows 6 units behind the ball in x and 3 units above it. The horizon line
        // stays 76 units ahead.
        Assert.Equal(At.x + 6, camera.x, 3);
        Assert.Equal(At.y + 3, camera.y, 3);
        Assert.Equal(At.x - 76, GameObject.Find("HorizonLine").transform.position.x, 3);

        Run("click SkinMaster showAchievementCanvas", "wait 1");
        Assert.InRange(GameObject.Find("sphere1").transform.eulerAngles.y, 29, 32);
    }
}

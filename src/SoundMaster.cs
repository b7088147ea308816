/*
 * Plays both the looping music and the one-shot effects through a single AudioSource, gated by two
 * flags. musicActive decides whether setMenuMusic and setGameMusic start their clip, and
 * soundActive decides whether each Play method fires its effect. setMusic and setSoundEffects flip
 * these flags and update the ON/OFF labels. PlayPowerUpSound also gives the player one of three
 * regular power-ups at random through powerUpMaster.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundMaster : MonoBehaviour
{
    /// <summary>
    /// PlayOneShot layers effects over the looping clip without replacing it. One-shots are scaled
    /// by the source volume, so effects sound quieter under menu music (0.3) than during the game
    /// (1).
    /// </summary>
    public AudioSource mpPlayer;

    public AudioClip firstClip;

    public AudioClip menuMusic;
    public AudioClip successSound;
    public AudioClip invisSound;
    public AudioClip bumpSound;
    public AudioClip explosionSound;

    public AudioClip powerUpSound;
    public AudioClip abyssSound;
    public AudioClip shrinkSound;
    public AudioClip jumpSound;

    public AudioClip warningSound;
    public AudioClip bounceSound;
    public AudioClip scatterPlaneSound;

    public Text musicOnOff;
    public Text soundOnOff;

    //click OnOff
    public bool gameIsStarted;
    public bool musicActive;
    public bool soundActive;

    public GameObject powerUpCanvas;
    public powerUpMaster pum;

    public GameObject sphere;


    // Start is called before the first frame update
    void Start()
    {
        // The flags are not loaded from storage, so music and sound start on at every load.
        gameIsStarted = false;
        musicActive = true;
        soundActive = true;

        setMenuMusic();
    }


    public void setMenuMusic()
    {
        if (musicActive)
        {
            mpPlayer.clip = menuMusic;
            mpPlayer.loop = true;
            mpPlayer.Play();
            mpPlayer.volume = 0.3f;
        }
    }

    public void setGameMusic()
    {
        // gameIsStarted latches after the first switch, so later calls do not restart the game
        // track. If music is off at that moment, the flag stays false and a later call can still
        // switch.
        if (!gameIsStarted && musicActive)
        {
            mpPlayer.clip = firstClip;
            mpPlayer.loop = true;
            mpPlayer.Play();
            mpPlayer.volume = 1f;

            gameIsStarted = true;
        }
    }

    public void PlaySuccessSound()
    {
        if (soundActive)
        {
            mpPlayer.PlayOneShot(successSound);
        }
    }

    public void PlayInvisSound()
    {
        if (soundActive)
        {
            mpPlayer.PlayOneShot(invisSound);
        }
    }

    public void PlayBumpSound()
    {
        if (soundActive)
        {
            // A volumeScale of 2.2 makes the bump louder than the other effects, which use the
            // default scale.
            mpPlayer.PlayOneShot(bumpSound, 2.2f);
        }
    }

    public void PlayExplosionSound()
    {
        if (soundActive)
        {
            mpPlayer.PlayOneShot(explosionSound);
        }
    }

    public void PlayScatterPlaneSound()
    {
        if (soundActive)
        {
            mpPlayer.PlayOneShot(scatterPlaneSound);
        }
    }


    public void PlayShrinkSound()
    {
        if (soundActive)
        {
            mpPlayer.PlayOneShot(shrinkSound);
        }
    }

    public void PlayBounceSound()
    {
        if (soundActive)
        {
            mpPlayer.PlayOneShot(bounceSound);
        }
    }



    public void PlayJumpSound()
    {
        if (soundActive)
        {
            mpPlayer.PlayOneShot(jumpSound);
        }
    }

    public void PlayAbyssSound()
    {
        if (soundActive)
        {
            mpPlayer.PlayOneShot(abyssSound);
        }
    }

    public void PlayWarningSound()
    {
        if (soundActive)
        {
            mpPlayer.PlayOneShot(warningSound);
        }
    }

    /// <summary>
    /// Same clip as PlayPowerUpSound, but it grants no power-up.
    /// </summary>
    public void PlaySpecialPowerUpSound()
    {
        if (soundActive)
        {
            mpPlayer.PlayOneShot(powerUpSound);
        }
    }

    public void PlayPowerUpSound()
    {
        if (soundActive)
        {
            mpPlayer.PlayOneShot(powerUpSound);
        }

        // The canvas and the power-up grant happen even when sound effects are off.
        powerUpCanvas.SetActive(true);

        

        // Random.Range with integers excludes the upper bound, so only 0, 1 or 2 can come up and
        // the default case is never reached. Each case clears the other two power flags, hides all
        // three buttons and sets one flag; for example, 1 leaves only the shrink-cylinder power.
        switch (Random.Range(0, 3))
        {
            case 0:
                pum.hasShrinkBallPower = false;
                pum.hasShrinkCylPower = false;
                pum.shrinkBallButton.SetActive(false); pum.shrinkCylButton.SetActive(false); pum.jumpButton.SetActive(false);
                pum.hasJumpPower = true;
                break;
            case 1:
                pum.hasJumpPower = false;
                pum.hasShrinkBallPower = false;
                pum.shrinkBallButton.SetActive(false); pum.jumpButton.SetActive(false); pum.shrinkCylButton.SetActive(false);
                pum.hasShrinkCylPower = true;
                break;
            case 2:
                pum.hasJumpPower = false;
                pum.hasShrinkCylPower = false;
                pum.jumpButton.SetActive(false); pum.shrinkCylButton.SetActive(false); pum.shrinkBallButton.SetActive(false);
                pum.hasShrinkBallPower = true;
                break;
            default:

                break;
        }
        pum.ActivatePowerUpBoxRotation();
    }

    public void setMusic()
    {
        // Turning music back on replays whichever clip is currently assigned, menu or game, from
        // its start and at 0.3 volume.
        if (musicActive) //we want to turn music off
        {
            musicOnOff.text = "OFF";
            mpPlayer.Stop();

            musicActive = false;
        } else if (!musicActive)// we want to turn music on !
        {
            musicOnOff.text = "ON";
            mpPlayer.Play();
            mpPlayer.volume = 0.3f;

            musicActive = true;
        }
    }

    public void setSoundEffects()
    {
        // Only the flag and the label change. Effects that are already playing carry on.
        if (soundActive) //we want to turn sound effects off
        {
            soundOnOff.text = "OFF";

            soundActive = false;
        }
        else if (!soundActive)// we want to turn sound effects on !
        {
            soundOnOff.text = "ON";

            soundActive = true;
        }
    }

}

/*
 * Applies one of five ball skins to the player sphere and tracks which skins are unlocked. Unlock
 * state is a five-character string of '0' and '1' flags, one per skin index. It is stored in
 * PlayerPrefs under "myUnlockedAchievements" and held on ScoreController's PlayerProgress, whose
 * reloads carry it over. Start restores the last equipped skin and the flags. Update polls travel
 * distance and score, and flips a flag once its threshold is passed, which saves the string and
 * shows a five-second message with a sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkinMaster : MonoBehaviour
{
    /// <summary>
    /// Index 0 to 4. It selects the equipSkin case and is the position of that skin's flag.
    /// </summary>
    public int activeSkin;
    /// <summary>
    /// The same flags as integers, filled by Start.
    /// </summary>
    public int[] unlockedSkinsArray;

    public Canvas achievementCanvas;
    public Canvas mainMenuCanvas;

    public Text achievementText;

    public List<GameObject> cardSpheresList;

    public ScoreController sc;
    public PlayerSpawner ps;

    public GameObject playerSphere;
    public GameObject s1, s2, s3, s4, s5;


    // Start is called before the first frame update
    void Start()
    {
        if (PlayerPrefs.HasKey("lastEquippedSkin"))
        {
            activeSkin = PlayerPrefs.GetInt("lastEquippedSkin");
            equipSkin(activeSkin);

            // Both branches end on the main menu with the achievement canvas and the card spheres
            // hidden.
            goBackFromAchievementCanvas();
        }
        else
        {
            activeSkin = 0;
            equipSkin(activeSkin);

            // Saving the default lets later launches take the first branch.
            PlayerPrefs.SetInt("lastEquippedSkin", 0);

            goBackFromAchievementCanvas();
        }


        // Five entries, one per skin, matching the five characters of the flag string read below.
        unlockedSkinsArray = new int[5];

        if (!PlayerPrefs.HasKey("myUnlockedAchievements")) //write into player prefs
        {
            //per default we only have the first ball item unlocked.
            sc.playerProgress.myUnlockedAchievements = "10000";
            // This needs sc.playerProgress to exist already. ScoreController.Start creates it
            // through LoadPlayerProgress.
            PlayerPrefs.SetString("myUnlockedAchievements", sc.playerProgress.myUnlockedAchievements);

            for (int i = 1; i < unlockedSkinsArray.Length; i++)
            {
                unlockedSkinsArray[i] = 0;
            }

            unlockedSkinsArray[0] = 1;

        }
        else if (PlayerPrefs.HasKey("myUnlockedAchievements")) //read stuff
        {
            sc.playerProgress.myUnlockedAchievements = PlayerPrefs.GetString("myUnlockedAchievements");

            for (int i = 0; i < unlockedSkinsArray.Length; i++)
            {
                // Each character is parsed as a single digit, so "10100" gives [1, 0, 1, 0, 0].
                unlockedSkinsArray[i] = int.Parse(PlayerPrefs.GetString("myUnlockedAchievements")[i].ToString());
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Checked every frame. The '0' test makes each unlock fire only once, because
        // activateAchievement writes a '1'. Distance over 500 unlocks index 2, score over 5000
        // unlocks index 1, and distance over 1000 unlocks index 4. No check here unlocks index 3.
        if(ps.travelDist > 500)
        {
            if(sc.playerProgress.myUnlockedAchievements[2] == '0')
            {
                activateAchievement(2);
            }
        }

        if (sc.score > 5000)
        {
            if (sc.playerProgress.myUnlockedAchievements[1] == '0')
            {
                activateAchievement(1);
            }
        }

        if (ps.travelDist > 1000)
        {
            if (sc.playerProgress.myUnlockedAchievements[4] == '0')
            {
                activateAchievement(4);
            }
        }
    }

    /// <summary>
    /// Copies the sample object's material, then sets mass and scale and outlines the matching demo
    /// card as equipped; index 3, for example, gives scale 0.25 and mass 1. It does not clear the
    /// previous card. sphereCardMaster.DeactivateCurrentEquippedCard clears the card for
    /// activeSkin, so it must run before setActiveSkin changes that index.
    /// </summary>
    public void equipSkin(int i)
    {
        switch (i)
        {
            case 0:
                playerSphere.GetComponent<MeshRenderer>().material = s1.GetComponent<MeshRenderer>().material;
                playerSphere.GetComponent<Rigidbody>().mass = 1;
                playerSphere.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

                GameObject.Find("democard1").GetComponent<Outline>().enabled = true;

                GameObject.Find("democard1").GetComponent<cardSizer>().isEquipped = true;
                break;
            case 1:
                playerSphere.GetComponent<MeshRenderer>().material = s2.GetComponent<MeshRenderer>().material;
                playerSphere.GetComponent<Rigidbody>().mass = .9f;
                playerSphere.transform.localScale = new Vector3(0.45f, 0.45f, 0.45f);

                GameObject.Find("democard2").GetComponent<Outline>().enabled = true;

                GameObject.Find("democard2").GetComponent<cardSizer>().isEquipped = true;
                break;
            case 2:
                playerSphere.GetComponent<MeshRenderer>().material = s3.GetComponent<MeshRenderer>().material;
                playerSphere.GetComponent<Rigidbody>().mass = 1.25f;
                playerSphere.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

                GameObject.Find("democard3").GetComponent<Outline>().enabled = true;

                GameObject.Find("democard3").GetComponent<cardSizer>().isEquipped = true;
                break;
            case 3:
                playerSphere.GetComponent<MeshRenderer>().material = s4.GetComponent<MeshRenderer>().material;
                playerSphere.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
                playerSphere.GetComponent<Rigidbody>().mass = 1f;

                GameObject.Find("democard4").GetComponent<Outline>().enabled = true;

                GameObject.Find("democard4").GetComponent<cardSizer>().isEquipped = true;
                break;

            case 4:
                playerSphere.GetComponent<MeshRenderer>().material = s5.GetComponent<MeshRenderer>().material;
                playerSphere.transform.localScale = new Vector3(0.35f, 0.35f, 0.35f);
                playerSphere.GetComponent<Rigidbody>().mass = 1.15f;

                GameObject.Find("democard5").GetComponent<Outline>().enabled = true;

                GameObject.Find("democard5").GetComponent<cardSizer>().isEquipped = true;
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Only stores the index. It neither equips the skin nor writes "lastEquippedSkin".
    /// </summary>
    public void setActiveSkin(int i)
    {
        activeSkin = i;
    }

    public void goBackFromAchievementCanvas()
    {
        achievementCanvas.enabled = false;

        // A tag search returns only active objects. Once these spheres are hidden they cannot be
        // found this way, so showAchievementCanvas re-enables them from cardSpheresList instead.
        GameObject[] spheres = GameObject.FindGameObjectsWithTag("cardSphere");

        foreach(GameObject go in spheres)
        {
            go.SetActive(false);
        }

        mainMenuCanvas.enabled = true;
    }

    public void showAchievementCanvas()
    {
        achievementCanvas.enabled = true;
        mainMenuCanvas.enabled = false;


        foreach(GameObject go in cardSpheresList)
        {
            go.SetActive(true);
        }

        
    }

    public void activateAchievement(int i)
    {
        // The coroutine shows the message and plays the success sound while the flag is written.
        StartCoroutine("ActivateAchievement");

        string unlockedAchievements = sc.playerProgress.myUnlockedAchievements;
        // Remove followed by Insert replaces the character at i. With "10000" and i = 2 the result
        // is "10100", which is saved at once so the unlock persists.
        unlockedAchievements = unlockedAchievements.Remove(i, 1);
        unlockedAchievements = unlockedAchievements.Insert(i, "1");
        sc.playerProgress.myUnlockedAchievements = unlockedAchievements;
        PlayerPrefs.SetString("myUnlockedAchievements", unlockedAchievements);
    }

    public IEnumerator ActivateAchievement()
    {
        achievementText.text = "Achievement Unlocked!";
        GameObject.Find("SoundController").GetComponent<SoundMaster>().PlaySuccessSound();
        // Realtime wait, so the message stays 5 real seconds whatever the time scale.
        yield return new WaitForSecondsRealtime(5);
        achievementText.text = string.Empty;
    }
}

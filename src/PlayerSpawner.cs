/*
 * Runs the game lifecycle from the menus. Start hides every canvas except the main menu and
 * records the sphere's starting x. StartGame shows the score UI, saves the sphere's material,
 * switches music, restarts the spawner clock and sets gameIsRunning, which PlaneSpawner and
 * planeFollowSphere read. ResetGame clears the running flag and returns the camera, boss spawner,
 * track, power-ups, sphere and score to their starting state. A restart calls ResetGame, then
 * clears isDead, then calls StartGame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerSpawner : MonoBehaviour
{
    public GameObject sphere;
    public Vector3 startPos;
    public Canvas MainMenuCanvas;
    public Canvas HighscoreCanvas;
    public Canvas ScoreMenuCanvas;
    public Canvas SubmitScoreCanvas;
    public Canvas RestartCanvas;
    public bool gameIsRunning;

    public GameObject scoreMaster;
    public GameObject planeSpawner;
    public GameObject soundController;
    public GameObject mainCamera;
    public GameObject bossSpawner;
    public GameObject planePrefab;
    public GameObject leftWallPrefab;
    public GameObject rightWallPrefab;
    public PlaneSpawner ps;
    public specialPowerUpMaster specialPowerUpMaster;
    public Text scoreText;
    public Text distanceText;
    public Material currentMaterial;
    public SkinMaster skinMaster;
    public int travelDist;
    public int gameStartPosX;

    void Start()
    {
        gameIsRunning = false;
        ScoreMenuCanvas.enabled = false;
        RestartCanvas.enabled = false;
        HighscoreCanvas.enabled = false;
        SubmitScoreCanvas.enabled = false;

        // The x is truncated to an int, so travelDist counts whole units.
        gameStartPosX = (int) sphere.transform.position.x;
    }

    void Update()
    {
        if (gameIsRunning)
        {
            // Example: start x 0 and sphere x -123.7 give Mathf.Abs(-123 - 0) = 123.
            travelDist = Mathf.Abs((int) sphere.transform.position.x - gameStartPosX);
        }
    }

    public void RestartGameButtonIsClicked()
    {
        ResetGame();
        sphere.GetComponent<BallController>().isDead = false;
        StartGame();
    }

    public void StartGame()
    {
        MainMenuCanvas.enabled = false;
        ScoreMenuCanvas.enabled = true;
        gameStartPosX = (int) sphere.transform.position.x;
        RestartCanvas.enabled = false;
        // Captured at start so ResetGame can put this material back on the sphere before the skin
        // is re-equipped.
        currentMaterial = sphere.GetComponent<MeshRenderer>().material;
        soundController.GetComponent<SoundMaster>().setGameMusic();
        // Restarting the spawner's clock makes its extra-cylinder growth count from this moment.
        planeSpawner.GetComponent<PlaneSpawner>().startTime = Time.time;
        gameIsRunning = true;
        sphere.GetComponent<BallController>().startIsClicked();
    }

    public void ResetGame()
    {
        gameIsRunning = false;
        mainCamera.GetComponent<CameraMotor>().resetCamera();
        bossSpawner.GetComponent<BossSpawner>().resetBossSpawner();
        // The old track is cleared before the spawn x returns to 0, so new sections are built from
        // the origin. The plane at the origin is a fresh instance, not one from the pool.
        clearPreviousTrack();
        planeSpawner.GetComponent<PlaneSpawner>().currentXPosToSpawnAt = 0;
        planeSpawner.GetComponent<PlaneSpawner>().extraCyls = 0;
        specialPowerUpMaster.resetAll();
        // The saved material is restored, then equipSkin is called for the active skin, and
        // finally the sphere's colour is set to white. Changing this order changes which look the
        // sphere ends with.
        sphere.GetComponent<MeshRenderer>().material = currentMaterial;
        Instantiate(planePrefab, Vector3.zero, Quaternion.identity);

        planeSpawner.GetComponent<PlaneSpawner>().startTime = Time.time;

        skinMaster.equipSkin(skinMaster.activeSkin);

        sphere.GetComponent<MeshRenderer>().material.color = Color.white;

        // Returns every pooled cylinder to 0.5 scale, undoing any halving by the shrink-cylinder
        // power.
        foreach (GameObject cyl in ps.cylinderList)
        {
            cyl.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
        }

        sphere.transform.position = startPos;
        sphere.GetComponent<BallController>().resetSphereVelocty();
      
        scoreMaster.GetComponent<ScoreController>().addedScoretext.text = string.Empty;
        scoreMaster.GetComponent<ScoreController>().pickUpScoreText.text = string.Empty;
        // Score, displayed score and multiplier are all reset together, so a new run starts at 0
        // with multiplier 1.
        scoreMaster.GetComponent<ScoreController>().score = 0;
        scoreText.text = "0";
        scoreMaster.GetComponent<ScoreController>().currentMultiplier = 1;
    }

    public void clearPreviousTrack()
    {
        // Cylinder and track objects are only deactivated, so pooled ones can be reused. Bosses,
        // boxes, balloons and jump platforms are destroyed.
        GameObject[] cyls = GameObject.FindGameObjectsWithTag("cylinder");
        GameObject[] track = GameObject.FindGameObjectsWithTag("track");
        GameObject[] bosses = GameObject.FindGameObjectsWithTag("boss");
        GameObject[] boxPowers = GameObject.FindGameObjectsWithTag("powerupbox");
        GameObject[] balloonPowers = GameObject.FindGameObjectsWithTag("powerballoon");
        GameObject[] jumpPlatforms = GameObject.FindGameObjectsWithTag("jumpplatform");

        foreach (var item in cyls)
        {
            item.SetActive(false);
        }

        foreach (var item in track)
        {
            item.SetActive(false);
        }

        foreach (var item in bosses)
        {
            Destroy(item);
        }
        foreach (var item in boxPowers)
        {
            Destroy(item);
        }
        foreach (var item in balloonPowers)
        {
            Destroy(item);
        }
        foreach (var item in jumpPlatforms)
        {
            Destroy(item);
        }
    }

    public void restartGameFromMainMenu()
    {
        // Reloading the active scene discards all runtime state instead of resetting fields one by
        // one.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}

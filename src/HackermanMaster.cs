/*
 * Controls a boss encounter: on start it turns the object a quarter turn about z over one second
 * and strengthens the main camera's retro distortion. Each frame it compares its own x with the
 * sphere's x. Once the sphere is within 10 units it starts a second quarter turn about x over two
 * seconds. When the sphere's x drops below the boss's x, it plays a success sound, unlocks
 * achievement 3, adds 10000 pickup points, softens the camera effect and removes this component.
 * OnDestroy applies the same soft camera values again.
 */
using System.Collections;
using UnityEngine;

public class HackermanMaster : MonoBehaviour
{
    public GameObject sphere;
    public bool bossRotationActive;
    public bool bossPassed;
    public SoundMaster sm;
    public SkinMaster skinMaster;

    void Start()
    {
        sphere = GameObject.Find("Sphere");
        // Vector3.back * 90 is (0, 0, -90), added to the current Euler angles and reached over one
        // second.
        StartCoroutine(SpawnRotationBoss(Vector3.back * 90f, 1f));
        bossPassed = false;

        GameObject.FindWithTag("MainCamera").GetComponent<RetroCameraEffect>().chromaticAberration = 30f;
        GameObject.FindWithTag("MainCamera").GetComponent<RetroCameraEffect>().displacementAmplitude = 3f;
        // Awake is called directly after the two fields are set, so whatever it does runs with the
        // new values.
        GameObject.FindWithTag("MainCamera").GetComponent<RetroCameraEffect>().Awake();

        sm = GameObject.Find("SoundController").GetComponent<SoundMaster>();
        skinMaster = GameObject.Find("SkinMaster").GetComponent<SkinMaster>();
    }

    void Update()
    {
        // The bossRotationActive flag ensures the two-second turn is started only once, however
        // many frames the sphere stays within 10 units.
        if (Mathf.Abs((transform.position.x - sphere.transform.position.x)) < 10 && !bossRotationActive)
        {
            bossRotationActive = true;
            StartCoroutine(RotateBoss(Vector3.right * 90f, 2f));
        }

        // The result is positive once the sphere's x is below the boss's x. For example, a boss at
        // -200 and a sphere at -201 gives 1.
        if ((transform.position.x - sphere.transform.position.x) > 0)
        {
            bossPassed = true;
            sm.PlaySuccessSound();
            skinMaster.activateAchievement(3);

            GameObject.Find("ScoreMaster").GetComponent<ScoreController>().incScoreByPickup(10000);

            GameObject.FindWithTag("MainCamera").GetComponent<RetroCameraEffect>().chromaticAberration = 4f;
            GameObject.FindWithTag("MainCamera").GetComponent<RetroCameraEffect>().displacementAmplitude = 0.2f;
            GameObject.FindWithTag("MainCamera").GetComponent<RetroCameraEffect>().Awake();

            // Destroying only this component stops Update, so the reward is granted once. The
            // GameObject itself stays in the scene.
            Destroy(this);
        }
    }

    /// <summary>
    /// Each frame t grows by deltaTime / duration. With duration 2 and 60 frames per second, the
    /// loop runs about 120 frames, interpolating from the starting rotation toward the target.
    /// </summary>
    IEnumerator RotateBoss(Vector3 byAngles, float duration)
    {
        Quaternion fromAngle = transform.rotation;
        Quaternion toAngle = Quaternion.Euler(transform.eulerAngles + byAngles);

        for (var t = 0f; t < 1; t += Time.deltaTime / duration)
        {
            transform.rotation = Quaternion.Lerp(fromAngle, toAngle, t);
            yield return null;
        }
    }

    IEnumerator SpawnRotationBoss(Vector3 byAngles, float duration)
    {
        Quaternion fromAngle = transform.rotation;
        Quaternion toAngle = Quaternion.Euler(transform.eulerAngles + byAngles);
        for (var t = 0f; t < 1; t += Time.deltaTime / duration)
        {
            transform.rotation = Quaternion.Lerp(fromAngle, toAngle, t);
            yield return null;
        }
    }

    /// <summary>
    /// Runs both when this component removes itself and when the whole object is destroyed, so the
    /// camera is left with the soft values either way.
    /// </summary>
    void OnDestroy()
    {
        {
            GameObject.FindWithTag("MainCamera").GetComponent<RetroCameraEffect>().chromaticAberration = 4f;
            GameObject.FindWithTag("MainCamera").GetComponent<RetroCameraEffect>().displacementAmplitude =
                0.2f;
            GameObject.FindWithTag("MainCamera").GetComponent<RetroCameraEffect>().Awake();

            Debug.Log("Boss was destroyed", gameObject);
        }
    }
}

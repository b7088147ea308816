/*
 * Pickup box that, when the object named "Sphere" enters its trigger, plays the power-up sound,
 * adds 100 pickup points and destroys itself.
 */
using UnityEngine;

public class powerBoxCollision : MonoBehaviour
{
    public GameObject sphere;
    private GameObject sc;

    void Start()
    {
        sphere = GameObject.Find("Sphere");
        sc = GameObject.Find("SoundController");

    }
    void OnTriggerEnter(Collider collision)
    {

        if (collision.gameObject.name == "Sphere")
        {

            sc.GetComponent<SoundMaster>().PlayPowerUpSound();
            GameObject.Find("ScoreMaster").GetComponent<ScoreController>().incScoreByPickup(100);

            // Removing the box right after scoring keeps the same pickup from being counted again.
            Destroy(gameObject);
        }
    }
}

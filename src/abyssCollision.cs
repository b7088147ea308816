/*
 * When the object named Sphere enters this trigger, plays the abyss sound and ends the run through
 * isHit.
 */
using UnityEngine;


public class abyssCollision : MonoBehaviour
{
    public GameObject sc;
    public GameObject sphere;

    void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.name == "Sphere")
        {
            sc.GetComponent<SoundMaster>().PlayAbyssSound();
            sphere.GetComponent<BallController>().isHit();
        }
    }
}

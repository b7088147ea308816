using UnityEngine;

public class CylColWithSphereController : MonoBehaviour
{
    public GameObject sphere;
    GameObject sc;

    void Start()
    {
        sphere = GameObject.Find("Sphere"); //if we want a different sphere going forwards, change this to a refernece created in the spawner
        sc = GameObject.Find("SoundController");
    }

    /// <summary>
    /// A solid collision, not a trigger, with the sphere plays the explosion and ends the run.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.name == "Sphere")
        {
            sc.GetComponent<SoundMaster>().PlayExplosionSound();
            sphere.GetComponent<BallController>().isHit();
        }
    }
}

/*
 * Launches the ball upward when it collides with this jump platform: plays the jump sound, clears
 * the ball's spin and applies an upward impulse of 7.
 */
using UnityEngine;

public class jumpPlatformController : MonoBehaviour
{
    public GameObject sphere;
    public SoundMaster sm;

    void Start()
    {
        sphere = GameObject.Find("Sphere");
        sm = GameObject.Find("SoundController").GetComponent<SoundMaster>();
    }

    void OnCollisionEnter(Collision collision)
    {
        // The ball is matched by its object name, the same name used to find it in Start.
        if (collision.gameObject.name == "Sphere")
        {
            sm.PlayJumpSound();
            sphere.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            sphere.GetComponent<Rigidbody>().AddForce(new Vector3(0, 1, 0) * 7, ForceMode.Impulse);
        }
    }
}

/*
 * Mirror of the left bumper wall: on contact with "Sphere" it clears the sphere's y and z velocity
 * and its spin, pushes it along -z with an impulse of size force, and plays the bump sound.
 */
using UnityEngine;

public class WallCollisionControllerRight : MonoBehaviour
{
    public GameObject sphere;
    public Rigidbody rb;
    public float force;

    public GameObject soundController;

    // Start is called before the first frame update
    void Start()
    {
        sphere = GameObject.Find("Sphere");
        rb = sphere.GetComponent<Rigidbody>();
        soundController = GameObject.Find("SoundController");
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.name == "Sphere")
        {
            rb.velocity = new Vector3(rb.velocity.x, 0, 0);
            rb.angularVelocity = Vector3.zero;
            // The rebound speed depends on the equipped skin's mass. With force 5, the 1.25-mass
            // skin leaves at 4 units/s.
            rb.AddForce(new Vector3(0, 0, -1) * force, ForceMode.Impulse);
            soundController.GetComponent<SoundMaster>().PlayBumpSound(); //Bumper Sound
        }
    }
}

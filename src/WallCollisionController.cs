/*
 * Bumper wall: when the object named "Sphere" hits it, the sphere's vertical and z velocity and
 * its spin are cleared, an impulse of size force pushes it along +z, and the bump sound plays.
 */
using UnityEngine;

public class WallCollisionController : MonoBehaviour
{
    public GameObject sphere;
    public Rigidbody rb;
    public float force;

    public GameObject soundController;
    
    // Start is called before the first frame update
    void Start()
    {
        // Looked up by name once at Start, so objects named "Sphere" and "SoundController" must
        // exist in the scene by then.
        sphere = GameObject.Find("Sphere");
        rb = sphere.GetComponent<Rigidbody>();
        soundController = GameObject.Find("SoundController");
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.name == "Sphere")
        {
            // Zeroing z before the kick keeps x motion and makes the rebound independent of
            // incoming speed. An impulse changes velocity by force divided by mass: force 5 and
            // mass 1 give 5 units/s.
            rb.velocity = new Vector3(rb.velocity.x, 0, 0);
            rb.angularVelocity = Vector3.zero;
            rb.AddForce(new Vector3(0, 0, 1) * force, ForceMode.Impulse);
            soundController.GetComponent<SoundMaster>().PlayBumpSound(); //Bumper Sound
        }
       
    }
}

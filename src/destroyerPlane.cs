/*
 * A trigger kept at the sphere's x plus 16 clears whatever it touches according to its tag.
 * Cylinders and tracks are deactivated, phantom cylinders and walls are left alone, and jump
 * platforms, balloons, first tracks and anything else are destroyed.
 */
using UnityEngine;

public class destroyerPlane : MonoBehaviour
{
    public GameObject sphere;
    public GameObject cylinderPrefab;
    void Update()
    {
        transform.position = new Vector3(sphere.transform.position.x + 16f, transform.position.y, 0);
    }

    void OnTriggerEnter(Collider collision)
    {
        if (collision.tag == "cylinder")
        {
            // Clearing the motion and copying the prefab's rotation means a reactivated cylinder
            // starts still and in the prefab's orientation.
            collision.gameObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            collision.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
            collision.gameObject.transform.rotation = cylinderPrefab.transform.rotation;
            collision.gameObject.SetActive(false);
        }
        else if (collision.tag == "phantomcyl" || collision.tag == "wall")
        {
            //do nothing
        }
        else if (collision.tag == "powerballoon")
        {
            Destroy(collision.gameObject);
        }
        else if (collision.tag == "jumpplatform") {
            // Destroys the parent, so the whole platform goes and not just the tagged child.
            Destroy(collision.gameObject.transform.parent.gameObject);
        }
        else if (collision.tag == "track") {
            collision.gameObject.SetActive(false);
        }
        else if (collision.tag == "firstTrack") {
            Destroy(collision.gameObject);
        }
        else
        {
            Destroy(collision.gameObject);
        }
        
    }
}

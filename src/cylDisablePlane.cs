/*
 * Keeps a trigger at the sphere's x plus 18 and deactivates any object tagged cylinder that enters
 * it.
 */
using UnityEngine;

public class cylDisablePlane : MonoBehaviour
{
    public GameObject sphere;


    void Update()
    {
        transform.position = new Vector3(sphere.transform.position.x + 18f, transform.position.y, 0);
    }



    void OnTriggerEnter(Collider collision)
    {
        if (collision.tag == "cylinder")
        {
            collision.gameObject.SetActive(false);
        }
    }
}

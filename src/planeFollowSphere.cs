/*
 * Keeps this trigger under the sphere's x at z = 0 and adds cylValue to the score whenever a
 * cylinder enters it, but only while the game is running.
 */
using UnityEngine;

public class planeFollowSphere : MonoBehaviour
{
    public GameObject sphere;
    public GameObject scoreMaster;
    public int cylValue;
    public GameObject gm;

    void Start()
    {
        // The ball and this box collider ignore each other, so the following plane never pushes
        // the ball.
        Physics.IgnoreCollision(sphere.GetComponent<SphereCollider>(), gameObject.GetComponent<BoxCollider>());


    }
    void Update()
    {
        this.transform.position = new Vector3(sphere.transform.position.x, transform.position.y, 0);
    }
    void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.CompareTag("cylinder"))
        {
         
            if (gm.GetComponent<PlayerSpawner>().gameIsRunning)
            {
                scoreMaster.GetComponent<ScoreController>().incScoreBy(cylValue);

            }
        }
    }
}

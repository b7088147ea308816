/*
 * A glass shell that follows the sphere and bounces it off the track. On each track trigger, while
 * it is ready and the sphere is alive, it sets the sphere's upward velocity to 10 minus the
 * earlier bounces and locks further bounces for 1 real second. From the second bounce on, it
 * squashes its own y scale. When the squash after the fifth bounce ends, the shell destroys
 * itself, so the bounces are 10, 9, 8, 7 and 6.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class glassSphereMaster : MonoBehaviour
{
    public GameObject sphere;
    public SoundMaster sm;
    public int bounces;
    /// <summary>
    /// Cooldown flag that wait clears after 1 s, so a single landing cannot trigger several
    /// bounces.
    /// </summary>
    public bool rdyToBounce;
    

    // Start is called before the first frame update
    void Start()
    {
        sphere = GameObject.Find("Sphere"); //do not change - this stays same even if the active sphere gets swapped out durring runtime, probably becuase we spawn a prefab not the actual GO
        sm = GameObject.Find("SoundController").GetComponent<SoundMaster>();
        bounces = 0;
        rdyToBounce = true;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = sphere.transform.position;
    }

    void OnTriggerEnter(Collider collision) {
        if (collision.gameObject.tag == "track" && rdyToBounce && !sphere.GetComponent<BallController>().isDead) {
            float bounceForce = 10 - (bounces);
            bounces++;
            sm.PlayBounceSound();
            sphere.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            // Replaces only y. The x and z velocity are kept and the spin is zeroed.
            sphere.GetComponent<Rigidbody>().velocity = new Vector3(sphere.GetComponent<Rigidbody>().velocity.x,bounceForce, sphere.GetComponent<Rigidbody>().velocity.z);
            rdyToBounce = false;
            StartCoroutine(wait(1));
            if (bounces > 1) {
                StartCoroutine("shrink");
            }
        }
    }

    IEnumerator wait(int time) {
        yield return new WaitForSecondsRealtime(time);
        rdyToBounce = true;
    }

        IEnumerator shrink()
    {
        // Each frame moves y a deltaTime*12 share toward half its size until it reaches 0.5. Then
        // grow lerps toward double until y reaches 1.
        while (transform.localScale.y > .5)
        {
            transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(transform.localScale.x,transform.localScale.y/2,transform.localScale.z),Time.deltaTime * 12);
            yield return null;
        }
        StartCoroutine("grow");
        
    }

    IEnumerator grow()
    {
        while (transform.localScale.y < 1)
        {
            transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(transform.localScale.x,transform.localScale.y*2,transform.localScale.z),Time.deltaTime * 12);
            yield return null;
        }
        // Checked only after grow finishes, so the fifth bounce still completes its squash before
        // the shell is destroyed.
        if (bounces > 4) {
            Destroy(gameObject);
        }
        
    }
}

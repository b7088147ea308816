/*
 * Short-lived effect that starts at the sphere's x, drifts toward negative x and knocks cylinders
 * it touches with random force and spin. After four real seconds it plays a warning sound and
 * starts the ball's red flash. 1.1 seconds later it destroys itself. It is destroyed sooner if the
 * ball dies.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class scatterPlaneCollider : MonoBehaviour
{
    public GameObject sphere;
    public float scatterForce;
    public float scatterTorque;
    public SoundMaster sm;
    public PlaneSpawner ps;

    void Start()
    {
        scatterForce = 5f;
        scatterTorque = 1.5f;
        sphere = GameObject.Find("Sphere");
        sm = GameObject.Find("SoundController").GetComponent<SoundMaster>();
        ps = GameObject.Find("PlaneSpawner").GetComponent<PlaneSpawner>();
        StartCoroutine(destroyAfterDelay(4));
        transform.position = new Vector3(sphere.transform.position.x, transform.position.y, 0);
    }

    void Update()
    {
        // Lerp from x toward x - 10 by deltaTime moves about 10 units per second. At 60 frames per
        // second that is roughly 0.17 units per frame.
        transform.position = new Vector3(Mathf.Lerp(transform.position.x, transform.position.x - 10f, Time.deltaTime * 1f), transform.position.y, 0);

        if (sphere.GetComponent<BallController>().isDead)
        {
            Destroy(gameObject);
        }
    }
    void OnTriggerEnter(Collider collision)
    {
        if (collision.tag == "cylinder")
        {
            // Force ranges: x 0 to 10, y 7.5 to 12 and z -10 to 10, so cylinders are always thrown
            // upward and never toward positive-to-negative x reversal beyond zero.
            collision.gameObject.GetComponent<Rigidbody>().AddForce(
                new Vector3(Random.Range(0f, 1f) * scatterForce * 2,Random.Range(0.5f,0.8f) * scatterForce * 3, Random.Range(-1f, 1f) * scatterForce * 2));
            // Spin is applied about x and z only, each between -1.5 and 1.5.
            collision.gameObject.GetComponent<Rigidbody>().AddTorque(new Vector3(Random.Range(-1f, 1f) * scatterTorque, 0, Random.Range(-1f, 1f) * scatterTorque));
        }

    }

    IEnumerator destroyAfterDelay(float time)
    {
        yield return new WaitForSecondsRealtime(time);
        sm.PlayWarningSound();
        // The flash coroutine is started on the ball's BallController, so it keeps running after
        // this object is destroyed.
        sphere.GetComponent<BallController>().StartCoroutine("flashRed");
        yield return new WaitForSecondsRealtime(1.1f);
        Destroy(gameObject);
    }
}

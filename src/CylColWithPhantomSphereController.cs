/*
 * When the object named Sphere enters this trigger, raises the score multiplier on the ScoreMaster
 * found at Start.
 */
using UnityEngine;

public class CylColWithPhantomSphereController : MonoBehaviour
{
    public GameObject scoreMaster;

    void Start() {
        scoreMaster = GameObject.Find("ScoreMaster");
    }

    void OnTriggerEnter(Collider collision) {
        if (collision.gameObject.name == "Sphere")
        {
            scoreMaster.GetComponent<ScoreController>().incMultiplier();
        }
    }
}

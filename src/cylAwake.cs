/*
 * Turns off physics collisions between layers 11 and 0 at Start. ResetCyl clears a cylinder's
 * motion and rotation.
 */
using UnityEngine;

public class cylAwake : MonoBehaviour
{
    void Start()
    {
        Physics.IgnoreLayerCollision(11,0);
    }

    public void ResetCyl()
    {
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        transform.rotation = Quaternion.identity;
    }
}

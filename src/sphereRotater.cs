using UnityEngine;

/// <summary>
/// Spins about its own up axis at rotationSpeed degrees per second, independent of frame rate.
/// </summary>
public class sphereRotater : MonoBehaviour
{
    public float rotationSpeed;

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(Vector3.up * rotationSpeed * Time.deltaTime);
    }
}

using UnityEngine;
using System.Collections;

public class CameraMotor : MonoBehaviour
{
    public GameObject target;
    public float xOffset;
    public float yOffset;
    public float zOffset;
    public bool rotating;
    public GameObject horizionLine;
    public Quaternion defaultRotation;

    
    void Start() {
        rotating = false;
        defaultRotation = transform.rotation;
    }

    void Update()
    {
        if (target.GetComponent<BallController>().isDead && !rotating) {
            StartCoroutine(RotateCameraAroundSphere(Vector3.left * 20.0f,2));
        }
        
        else if (!target.GetComponent<BallController>().isDead) {
            transform.position = new Vector3(target.transform.position.x + xOffset,target.transform.position.y + yOffset,0);
        }
         horizionLine.transform.position = new Vector3(target.transform.position.x - 76,.5f,0); 
    }

    IEnumerator RotateCameraAroundSphere(Vector3 byAngles, float duration)
    {
        // Set first and cleared only by resetCamera, so Update does not restart the tilt on every
        // frame.
        rotating = true;
        
        Quaternion fromAngle = transform.rotation;
        
        Quaternion toAngle = Quaternion.Euler(transform.eulerAngles + byAngles);
        // t runs from 0 toward 1 in steps of deltaTime/duration, so 2 s at 60 fps is about 120
        // frames.
        for(float t = 0f; t < 1; t += Time.deltaTime / duration)
        {
            transform.rotation = Quaternion.Lerp(fromAngle,toAngle, t);
            yield return null;
        }
    }

    public void resetCamera() {
        StopAllCoroutines();
        rotating = false;
        transform.rotation = defaultRotation;
    }
    
}

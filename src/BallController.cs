/*
 * Drives the player sphere. While the sphere is alive, it pins the x velocity to a set speed and
 * drags the two follower planes along on x. Each click flips the sideways motion along z with an
 * impulse, then adds a steady force until the button is released. Other scripts end the run by
 * calling isHit, which freezes the body, submits the score and resets the power-up UI.
 * resizeSphere and resizeCyls start delayed growth effects. isDead is the shared switch that halts
 * Update, and CameraMotor and glassSphereMaster read it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems; 

public class BallController : MonoBehaviour
{
    Rigidbody body;
    /// <summary>
    /// Scale of the steering force added on each frame the button is held; see applyLeftForce.
    /// </summary>
    public float force;
    /// <summary>
    /// Size of the one-off impulse given on each change of direction.
    /// </summary>
    public float forceImpulse;
    /// <summary>
    /// Forward speed on x, written into the velocity every frame while alive.
    /// </summary>
    public float xSpeed;
    public Vector3 directionLeft;
    public Vector3 directionRight;
    public Canvas restartCanvas;
    public GameObject spherePlane;
    public GameObject darkAbyssPlane;
    public GameObject glassSpherePrefab;
    public GameObject gm;
    public ScoreController scoreController;
    public SoundMaster sm;
    /// <summary>
    /// Set by isHit and cleared only in Start.
    /// </summary>
    public bool isDead;

    //power up stuff
    public GameObject powerUpCanvas;
    public  specialPowerUpMaster spum;

    public int smallSphereInitTime;

    public PlaneSpawner planeSpawner;

    // Start is called before the first frame update
    void Start()
    {
        isDead = false;
        body = GetComponent<Rigidbody>();
        // These overwrite any inspector values: left is -z and right is +z.
        directionLeft = new Vector3(0.0f,0.0f,-1.0f);
        directionRight = new Vector3(0.0f,0.0f,1.0f);
    }

    // Update is called once per frame
    void Update()
    {
        if (!isDead) {
            // Keeps y and z from physics and forces only x, so gravity and steering still act
            // while the forward speed stays constant.
            body.velocity = new Vector3(xSpeed,body.velocity.y,body.velocity.z);
            // The two planes follow the sphere on x only, at fixed heights of 0 and -0.5.
            spherePlane.transform.position = new Vector3(transform.position.x,0,0);
            darkAbyssPlane.transform.position = new Vector3(transform.position.x,-0.5f,0);

            if(gm.GetComponent<PlayerSpawner>().gameIsRunning) {
                // A z velocity of zero or more means this click turns left.
                if (Input.GetMouseButtonDown(0) && body.velocity.z >= 0)
                {
                    // Clicks that land on a UI element are ignored, so pressing buttons does not
                    // also steer.
                    if (!EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                    {
                        body.angularVelocity = Vector3.zero;
                        // Setting z to exactly -1 before the impulse makes every turn start from
                        // the same sideways speed, whatever the earlier drift.
                        body.velocity = new Vector3(body.velocity.x,body.velocity.y,-1f);
                        body.AddForce(directionLeft * forceImpulse, ForceMode.Impulse);
                        StartCoroutine("applyLeftForce");
                        // This return is required: z velocity is now -1, so without it the
                        // right-turn test below would reverse the turn in the same frame.
                        return;
                    }
                }

                if (Input.GetMouseButtonDown(0) && body.velocity.z < 0)
                {
                    if (!EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                    {
                        body.angularVelocity = Vector3.zero;
                        body.velocity = new Vector3(body.velocity.x,body.velocity.y,1f);
                        body.AddForce(directionRight * forceImpulse, ForceMode.Impulse);
                        StartCoroutine("applyRightForce");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clears the UI selection, releases the body from kinematic and nudges it with a unit impulse
    /// along +z.
    /// </summary>
    public void startIsClicked() {
        EventSystem.current.SetSelectedGameObject(null);
        body.isKinematic = false;
        body.AddForce(new Vector3(0,0,1) * 1, ForceMode.Impulse);
    }

    IEnumerator applyLeftForce()
    {
        while (!Input.GetMouseButtonUp(0))
        {
            // Adds force on each frame until the release frame. Because it is scaled by deltaTime,
            // force 100 at 60 fps gives 100*2*0.0167, about 3.3, per frame.
            body.AddForce(directionLeft * force * 2 * Time.deltaTime);
            yield return null;
        }
        yield return null;
    }

    IEnumerator applyRightForce()
    {
        while (!Input.GetMouseButtonUp(0))
        {
            body.AddForce(directionRight * force * 2 * Time.deltaTime);
            yield return null;
        }
        yield return null;
    }

    public void resetSphereVelocty() {
        // Drops all y and z motion and keeps only the forward speed.
        body.velocity = new Vector3(xSpeed,0,0);
        body.angularVelocity = Vector3.zero;
    }

    public void isHit()
    {
        isDead = true;
        restartCanvas.enabled = true;
        // Cancels steering and any pending resize or flash coroutines running on this object.
        StopAllCoroutines();
        body.velocity = Vector3.zero;
        body.angularVelocity = Vector3.zero;
        // Kinematic stops gravity and collisions from moving the sphere; startIsClicked clears it
        // again.
        body.isKinematic = true;
        scoreController.SubmitPlayerScore();
        powerUpCanvas.GetComponent<powerUpMaster>().resetPowerUpCanvas();
        spum.resetButtons();

        spum.rotatingBox.SetActive(false);
        

    }
    //resize sphere

    public void resizeSphere() {
        StartCoroutine("resizeSphereCoroutine");

    }

    IEnumerator resizeSphereCoroutine() {
        // A realtime wait, so the 6 s delay ignores Time.timeScale.
        yield return new WaitForSecondsRealtime(6);
        StartCoroutine("resizeSphereAfterWarning");
    }

    IEnumerator resizeSphereAfterWarning() {
        sm.PlayWarningSound();
        StartCoroutine("flashRed");
        yield return new WaitForSecondsRealtime(1); //delay to look suspeeene
        sm.PlayShrinkSound();
        // Doubles every axis, so 0.5 becomes 1.0; repeated calls compound.
        transform.localScale = new Vector3(transform.localScale.x*2,transform.localScale.y*2,transform.localScale.z*2);
    }

    public void resizeCyls() {
        StartCoroutine("resizeCylsCoroutine");
    }

    IEnumerator resizeCylsCoroutine() {
        yield return new WaitForSecondsRealtime(6);
        StartCoroutine("resizeCylsAfterWarning");
    }

    IEnumerator resizeCylsAfterWarning() {
        sm.PlayWarningSound();
        StartCoroutine("flashRed");
        yield return new WaitForSecondsRealtime(1); //delay to look suspeeene
        sm.PlayShrinkSound();
        // Only cylinders in the list at this moment change. Their x and z double and their height
        // stays the same.
        foreach (GameObject cyl in planeSpawner.cylinderList) {
            cyl.transform.localScale = new Vector3(cyl.transform.localScale.x*2,cyl.transform.localScale.y,cyl.transform.localScale.z*2);
        }
    }

    IEnumerator flashRed() {
        // Five bright and dark pairs at 0.1 s of scaled time each, about 1 s in all, after which
        // the material is left white.
        gameObject.GetComponent<MeshRenderer>().material.color = new Color(1f,0.01f,0.01f); //moderately bright red
        yield return new WaitForSeconds(0.1f);
        gameObject.GetComponent<MeshRenderer>().material.color = new Color(0.7f,0.1f,0.1f); //dark red
        yield return new WaitForSeconds(0.1f);
        gameObject.GetComponent<MeshRenderer>().material.color = new Color(1f,0.01f,0.01f); //moderately bright red
        yield return new WaitForSeconds(0.1f);
        gameObject.GetComponent<MeshRenderer>().material.color = new Color(0.7f,0.1f,0.1f); //dark red
        yield return new WaitForSeconds(0.1f);
        gameObject.GetComponent<MeshRenderer>().material.color = new Color(1f,0.01f,0.01f); //moderately bright red
        yield return new WaitForSeconds(0.1f);
        gameObject.GetComponent<MeshRenderer>().material.color = new Color(0.7f,0.1f,0.1f); //dark red
        yield return new WaitForSeconds(0.1f);
        gameObject.GetComponent<MeshRenderer>().material.color = new Color(1f,0.01f,0.01f); //moderately bright red
        yield return new WaitForSeconds(0.1f);
        gameObject.GetComponent<MeshRenderer>().material.color = new Color(0.7f,0.1f,0.1f); //dark red
        yield return new WaitForSeconds(0.1f);
        gameObject.GetComponent<MeshRenderer>().material.color = new Color(1f,0.01f,0.01f); //moderately bright red
        yield return new WaitForSeconds(0.1f);
        gameObject.GetComponent<MeshRenderer>().material.color = new Color(0.7f,0.1f,0.1f); //dark red
        yield return new WaitForSeconds(0.1f);
        gameObject.GetComponent<MeshRenderer>().material.color = Color.white;
    }


}

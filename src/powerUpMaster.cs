/*
 * Spins this object for two seconds after ActivatePowerUpBoxRotation. Once the spin ends, it
 * reveals one button for a power whose flag is set, checking jump, then shrink-cylinder, then
 * shrink-ball. Showing a button clears that power's flag and hides the other two buttons. The
 * click handlers apply the effect to the ball or to the pooled cylinders and hide the power-up
 * canvas.
 */
using UnityEngine;

public class powerUpMaster : MonoBehaviour
{
    public GameObject sphere;
    Rigidbody rb;
    public float force;

    private float rotationsPerMinute;
    public float rotStartTime;

    public GameObject jumpButton;
    public GameObject shrinkCylButton;
    public GameObject shrinkBallButton;
    public bool hasJumpPower;
    public bool hasShrinkCylPower;
    public bool hasShrinkBallPower;

    public GameObject powerUpCanvas;
    public SoundMaster sm;
    public PlaneSpawner planeSpawner;
    void Start()
    {
        rotationsPerMinute = 150; // speed of rotation
        rb = sphere.GetComponent<Rigidbody>();
    }

    public void ActivatePowerUpBoxRotation()
    {
        rotStartTime = Time.time;
    }
    void Update()
    {

        if (Mathf.Abs(Time.time - rotStartTime) < 2)
        {
            // 3 × 150 gives 450 degrees per second about y.
            transform.Rotate(0, (3) * rotationsPerMinute * Time.deltaTime, 0);
        }


        // The branches are chained with else-if, so at most one button changes per frame. If two
        // flags are set, the second button appears on a later frame and hides the first.
        if (Mathf.Abs(Time.time - rotStartTime) > 2 && !jumpButton.activeInHierarchy && hasJumpPower)
        {
            jumpButton.SetActive(true);
            shrinkCylButton.SetActive(false);
            shrinkBallButton.SetActive(false);
            hasJumpPower = false;
        }
        else if ((Mathf.Abs(Time.time - rotStartTime) > 2 && !shrinkCylButton.activeInHierarchy && hasShrinkCylPower))
        {
            shrinkCylButton.SetActive(true);
            jumpButton.SetActive(false);
            shrinkBallButton.SetActive(false);
            hasShrinkCylPower = false;
        }
        else if ((Mathf.Abs(Time.time - rotStartTime) > 2 && !shrinkBallButton.activeInHierarchy && hasShrinkBallPower))
        {
            shrinkBallButton.SetActive(true);
            shrinkCylButton.SetActive(false);
            jumpButton.SetActive(false);
            hasShrinkBallPower = false;
        }
    }

    public void jumpIsClicked()
    {
        jumpButton.SetActive(false);
        sm.PlayJumpSound();
        rb.angularVelocity = Vector3.zero;
        // Same upward impulse as a jump platform, but its strength comes from the force field.
        rb.AddForce(new Vector3(0, 1, 0) * force, ForceMode.Impulse);
        powerUpCanvas.SetActive(false);
    }

    public void shrinkCylIsClicked()
    {
        sm.PlayShrinkSound();
        shrinkCylButton.SetActive(false);
        foreach (GameObject cyl in planeSpawner.cylinderList)
        {
            // Halves each cylinder's width and depth while leaving its height unchanged: 0.5
            // becomes 0.25, and a second click gives 0.125. PlayerSpawner.ResetGame restores 0.5.
            cyl.transform.localScale = new Vector3(cyl.transform.localScale.x/2, cyl.transform.localScale.y, cyl.transform.localScale.z / 2);
        }

        sphere.GetComponent<BallController>().resizeCyls();
        powerUpCanvas.SetActive(false);
    }
    public void shrinkBallIsClicked()
    {
        sm.PlayShrinkSound();
        shrinkBallButton.SetActive(false);
        // The ball is halved on all three axes. Each click halves it again.
        sphere.transform.localScale = new Vector3(sphere.transform.localScale.x/2, sphere.transform.localScale.y/2, sphere.transform.localScale.z/2);
        
        sphere.GetComponent<BallController>().resizeSphere();
        powerUpCanvas.SetActive(false);
    }

    /// <summary>
    /// Hides all three buttons and the canvas. The has-power flags are left unchanged.
    /// </summary>
    public void resetPowerUpCanvas()
    {
        jumpButton.SetActive(false);
        shrinkCylButton.SetActive(false);
        shrinkBallButton.SetActive(false);
        powerUpCanvas.SetActive(false);
    }
}

/*
 * Carries out the three special power-ups when their buttons are clicked: a scatter plane, a
 * bouncy glass sphere, or temporary invisibility; any use hides all three buttons. Invisibility
 * swaps the sphere to a glass material on layer 12 and stops layers 11 and 12 from colliding. A
 * coroutine then warns with a red flash and puts back the saved material and layer 9 about 7.1
 * real seconds later. resetAll stops the coroutines and destroys every spawned bouncy sphere and
 * scatter plane by tag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class specialPowerUpMaster : MonoBehaviour
{
    public GameObject glassSpherePrefab;
    public GameObject sphere;
    public PlaneSpawner planeSpawner;

    public GameObject scatterButton;
    public GameObject bounceButton;
    public GameObject invisButton;

    public GameObject rotatingBox;

    public GameObject scatterPlanePrefab;

    public Material myGlass;
    public Material defaultSphereMaterial;

    public Material currentMaterial;

    public SoundMaster sm;

    public void scatterPowerIsClicked()
    {
        sm.PlayScatterPlaneSound();

        // No position is given, so the plane appears at the prefab's own transform.
        Instantiate(scatterPlanePrefab);

        resetButtons();
    }

    public void bouncePowerIsClicked()
    {
        Instantiate(glassSpherePrefab);

        resetButtons();
    }

    public void invisPowerIsClicked()
    {
        // Stopping the pending restore lets a repeat use restart the full timer.
        StopCoroutine("resetInvisPowerAfterDelay");
        // Reading .material gives this renderer its own material instance, and this is what gets
        // restored later; a second use while invisible (layer 12) keeps the one saved first.
        if (sphere.layer != 12)
        {
            currentMaterial = sphere.GetComponent<Renderer>().material;
        }
        sm.PlayInvisSound();

        sphere.GetComponent<Renderer>().material = myGlass;
        sphere.layer = 12;
        // This setting applies to every object on the two layers and is never switched back here.
        // The sphere regains its collisions by moving to layer 9 instead.
        Physics.IgnoreLayerCollision(11, 12); //No collison
        StartCoroutine("resetInvisPowerAfterDelay");

        resetButtons();
    }

    IEnumerator resetInvisPowerAfterDelay()
    {

        // The sphere stays invisible for 6 real seconds, then the warning and flash run, and it is
        // restored 1.1 seconds later: 7.1 seconds in all.
        yield return new WaitForSecondsRealtime(6);
        sm.PlayWarningSound();
        // flashRed waits in scaled time: ten 0.1-second steps, so about 1 second at normal speed,
        // ending on white just before the restore.
        StartCoroutine("flashRed");
        yield return new WaitForSecondsRealtime(1.1f);
        sphere.layer = 9; //Ball
        // currentMaterial holds the material saved at the first use, even after repeat uses.
        sphere.GetComponent<Renderer>().material = currentMaterial; //Ball material
        sm.PlayInvisSound();
    }

    public void resetButtons()
    {
        bounceButton.SetActive(false);
        invisButton.SetActive(false);
        scatterButton.SetActive(false);
    }


    IEnumerator flashRed()
    {
        sphere.GetComponent<MeshRenderer>().material.color = new Color(1f, 0.01f, 0.01f, 0.3f);
        yield return new WaitForSeconds(.1f);
        sphere.GetComponent<MeshRenderer>().material.color = new Color(0.7f, 0.1f, 0.1f, 0.3f);
        yield return new WaitForSeconds(.1f);
        sphere.GetComponent<MeshRenderer>().material.color = new Color(1f, 0.01f, 0.01f, 0.3f);
        yield return new WaitForSeconds(.1f);
        sphere.GetComponent<MeshRenderer>().material.color = new Color(0.7f, 0.1f, 0.1f, 0.3f);
        yield return new WaitForSeconds(.1f);
        sphere.GetComponent<MeshRenderer>().material.color = new Color(1f, 0.01f, 0.01f, 0.3f);
        yield return new WaitForSeconds(.1f);
        sphere.GetComponent<MeshRenderer>().material.color = new Color(0.7f, 0.1f, 0.1f, 0.3f);
        yield return new WaitForSeconds(.1f);
        sphere.GetComponent<MeshRenderer>().material.color = new Color(1f, 0.01f, 0.01f, 0.3f);
        yield return new WaitForSeconds(.1f);
        sphere.GetComponent<MeshRenderer>().material.color = new Color(0.7f, 0.1f, 0.1f, 0.3f);
        yield return new WaitForSeconds(.1f);
        sphere.GetComponent<MeshRenderer>().material.color = new Color(1f, 0.01f, 0.01f, 0.3f);
        yield return new WaitForSeconds(.1f);
        sphere.GetComponent<MeshRenderer>().material.color = new Color(0.7f, 0.1f, 0.1f, 0.3f);
        yield return new WaitForSeconds(.1f);
        sphere.GetComponent<MeshRenderer>().material.color = Color.white;
    }

    public void resetAll()
    {
        resetButtons();
        // This cancels any pending invisibility restore and flash along with the other coroutines.
        StopAllCoroutines();
        GameObject[] bouncySphere;
        // A tag search finds only active objects, so inactive spawned spheres or planes are not
        // destroyed.
        bouncySphere = GameObject.FindGameObjectsWithTag("bouncySphere");

        foreach (GameObject go in bouncySphere)
        {
            Destroy(go);
        }

        GameObject[] scatterPlane;
        scatterPlane = GameObject.FindGameObjectsWithTag("scatterPlane");

        foreach (GameObject go in scatterPlane)
        {
            Destroy(go);
        }
    }
}

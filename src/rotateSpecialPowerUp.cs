/*
 * Spins this object at 450 degrees per second. Each time it is enabled, it waits two real-time
 * seconds, shows one of three power buttons at random with equal chance, then deactivates itself,
 * so the next enable starts the cycle again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class rotateSpecialPowerUp : MonoBehaviour
{
    private float rotationsPerMinute;
    public GameObject bounceButton;
    public GameObject invisButton;
    public GameObject scatterButton;
    void Start()
    {
        rotationsPerMinute = 150; // speed of rotation
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(0, (3) * rotationsPerMinute * Time.deltaTime, 0);
    }

    void OnEnable()
    {
        StartCoroutine("waitThenSpawnPowerup");
    }

    IEnumerator waitThenSpawnPowerup()
    {
        // A real-time wait is not slowed or paused by Time.timeScale.
        yield return new WaitForSecondsRealtime(2);

        // Integer Random.Range(0, 3) returns 0, 1 or 2, matching the three cases.
        switch (Random.Range(0, 3))
        {
            case 0:
                bounceButton.SetActive(true);
                break;
            case 1:
                invisButton.SetActive(true);
                break;
            case 2:
                scatterButton.SetActive(true);
                break;
        }

        gameObject.SetActive(false);

    }
}

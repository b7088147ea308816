/*
 * Builds the track ahead of the ball in 10-unit sections along negative x. Start fills pools of
 * 400 cylinders and 15 planes, all inactive. Whenever the sphere comes within 70 units of the
 * spawn position, Update moves that position 10 units further, reactivates a pooled plane there
 * and randomly places boxes, balloons, cylinders and jump platforms on a 9 by 9 grid of integer
 * offsets. Every placement is first checked with an overlap test. While the game is not running,
 * the "NotCenter" variants keep items off the z = 0 row. While it is running, the cylinder count
 * grows with minutes played.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlaneSpawner : MonoBehaviour
{
    /// <summary>
    /// Base number of cylinder attempts per section. During a running game, extraCyls is added to
    /// it.
    /// </summary>
    public int numberOfSyls;
    public GameObject sphere;
    public GameObject jumpPlatformPrefab;
    public GameObject powerBoxPrefab;
    public GameObject balloonPrefab;
    public GameObject planePrefab;
    public GameObject leftWallPrefab;
    public GameObject rightWallPrefab;
    public GameObject cylinderPrefab;
    /// <summary>
    /// Moves downward by 10 per section. PlayerSpawner.ResetGame sets it back to 0.
    /// </summary>
    public float currentXPosToSpawnAt;

    public GameObject gameMaster;
    public float startTime;
    public int extraCyls;
    public double minutesPlayed;
    public int cylListSize;
    public int planeListSize;

    public List<GameObject>
        cylinderList;

    public List<GameObject> planeList;

    void Start()
    {
        startTime = Time.time;
        extraCyls = 0;
        minutesPlayed = 0;
        // These sizes overwrite any Inspector values. SpawnPlane, SpawnSyls and
        // SpawnSylsButNotCenter bound their scans by them.
        cylListSize = 400;
        planeListSize = 15;


        // Disables physics contacts between layer 11 and the default layer 0 for the whole scene.
        Physics.IgnoreLayerCollision(11, 0);
        cylinderList = new List<GameObject>();
        for (int i = 0; i < cylListSize; i++)
        {
            GameObject obj = Instantiate(cylinderPrefab);
            // Pooled cylinders are parented to this spawner, while pooled planes stay at the scene
            // root.
            obj.transform.parent = transform;
            obj.SetActive(false);
            cylinderList.Add(obj);
        }

        // planeList is appended to here, not created.
        for (int i = 0; i < planeListSize; i++)
        {
            GameObject obj = Instantiate(planePrefab);
            obj.SetActive(false);
            planeList.Add(obj);
        }
    }

    void Update()
        {

            // Example: with the spawn x at -100 and the sphere at -35, the gap is 65, so a section
            // is built and the spawn x becomes -110. At most one section is added per frame.
            if (Mathf.Abs(sphere.transform.position.x - currentXPosToSpawnAt) < 70)
            {
                // The position is decremented before SpawnPlane, so the plane and all items of
                // this section use the new x.
                currentXPosToSpawnAt = currentXPosToSpawnAt - 10;
                SpawnPlane();
                
                if (gameMaster.GetComponent<PlayerSpawner>().gameIsRunning == true)
                {
                    // Integer Random.Range excludes the upper bound, so the chances are 1 in 2 for
                    // a box, 1 in 3 for a balloon and 3 in 5 for a jump platform.
                    if (Random.Range(0, 2) == 0)
                    {
                        SpawnPowerBox(1);
                    }

                    if (Random.Range(0, 3) == 0)
                    {
                        SpawnPowerBalloon(1);
                    }

                    SpawnSyls(numberOfSyls + extraCyls);

                    if (Random.Range(0, 5) < 3)
                    {
                        SpawnJumpPlatform();
                    }
                }
                else if (gameMaster.GetComponent<PlayerSpawner>().gameIsRunning == false)
                {
                    if (Random.Range(0, 3) == 0)
                    {
                        SpawnPowerBoxNotCenter(1);
                    }

                    if (Random.Range(0, 3) == 0)
                    {
                        SpawnPowerBalloon(1);
                    }

                    SpawnSylsButNotCenter(numberOfSyls);

                    if (Random.Range(0, 5) < 3)
                    {
                        SpawnJumpPlatformNotCenter();
                    }
                }
            }
            // startTime is reset by PlayerSpawner at game start and reset, so this counts time
            // since then. For example, 2.5 minutes gives extraCyls = (int)(2.5 * 6) = 15.
            minutesPlayed = ((Time.time - startTime) / 60);
            extraCyls = (int) (minutesPlayed * 6);
        }
    void SpawnPlane()
    {
        // Reactivates the first inactive plane at the spawn x. If all 15 planes are active, no
        // plane is placed for this section.
        for (int i = 0; i < planeListSize; i++)
        {
            if (!planeList[i].activeInHierarchy)
            {
                planeList[i].SetActive(true);
                planeList[i].transform.position = new Vector3(currentXPosToSpawnAt, 0, 0);
                break;
            }
        }
    }
    void SpawnJumpPlatform()
    {
        // Offsets are whole numbers from -4 to 4 in both x and z, so items fall on a one-unit grid
        // around the spawn x.
        float newXpos = currentXPosToSpawnAt + UnityEngine.Random.Range(-4, 5);
        float newZpos = UnityEngine.Random.Range(-4, 5);
        if (!containsObjectAtBig(newXpos, newZpos))
        {
            // The platform is skipped if the larger 0.5-radius check finds a cylinder, box or
            // platform at that spot.
            Instantiate(jumpPlatformPrefab, new Vector3(newXpos, 0.09f, newZpos), jumpPlatformPrefab.transform.rotation);
        }
    }

    void SpawnJumpPlatformNotCenter()
    {
        float newXpos = currentXPosToSpawnAt + UnityEngine.Random.Range(-4, 5);
        float newZpos = UnityEngine.Random.Range(-4, 5);
        // Requiring |z| > 1.5 limits z to -4 to -2 or 2 to 4, leaving three middle rows free.
        if (!containsObjectAtBig(newXpos, newZpos) && Mathf.Abs(newZpos) > 1.5)
        {
            Instantiate(jumpPlatformPrefab, new Vector3(newXpos, 0.09f, newZpos), jumpPlatformPrefab.transform.rotation);
        }
    }
    void SpawnPowerBox(int boxes)
    {
        float newXpos = currentXPosToSpawnAt + UnityEngine.Random.Range(-4, 5);
        float newZpos = UnityEngine.Random.Range(-4, 5);
        if (!containsObjectAt(newXpos,newZpos))
        {
            // The box is placed only if the 0.2-radius check finds nothing at that grid point.
            Instantiate(powerBoxPrefab, new Vector3(newXpos,0.34f,newZpos), powerBoxPrefab.transform.rotation);
        }
    }

    void SpawnPowerBalloon(int balloons)
    {
        float newXpos = currentXPosToSpawnAt + UnityEngine.Random.Range(-4, 5);
        float newZpos = UnityEngine.Random.Range(-4, 5);
        float newHeight = 3;
        if (!containsObjectAtSky(newXpos, newHeight, newZpos))
        {
            // Balloons are placed 3 units up.
            Instantiate(balloonPrefab, new Vector3(newXpos,newHeight ,newZpos), balloonPrefab.transform.rotation);
        }
    }
    void SpawnPowerBoxNotCenter(int boxes)
    {
        float newXpos = currentXPosToSpawnAt + UnityEngine.Random.Range(-4, 5);
        float newZpos = UnityEngine.Random.Range(-4, 5);
        // Rejecting z = 0 keeps the centre row free of boxes.
        if (!containsObjectAt(newXpos,newZpos) && newZpos != 0)
        {
            Instantiate(powerBoxPrefab, new Vector3(newXpos,0.34f,newZpos), powerBoxPrefab.transform.rotation);
        }
    }
    void SpawnSyls(int syls)
        {
            // The loop uses <=, so syls + 1 placements are attempted. Attempts on occupied grid
            // points place nothing, so fewer cylinders may appear.
            for (int i = 0; i <= syls; i++)
            {
                float newXpos = currentXPosToSpawnAt + UnityEngine.Random.Range(-4, 5);
                float newZpos = UnityEngine.Random.Range(-4, 5);
                bool cylSpawned = false;
                if (!containsObjectAt(newXpos, newZpos) )
                {
                    int y = 0;
                    // The loop ends in one of two ways: it activates an inactive pooled cylinder,
                    // or it reaches index cylListSize - 1, in which case this attempt places
                    // nothing.
                    while (cylinderList[y].activeInHierarchy || cylSpawned == false)
                    {
                        y++;
                        if (!cylinderList[y].activeInHierarchy)
                        {

                            cylinderList[y].SetActive(true);
                            cylinderList[y].transform.position = new Vector3(newXpos, 0.5f, newZpos);
                            cylinderList[y].transform.rotation = gameObject.transform.rotation;
                            // Clearing velocity and spin keeps a reused cylinder from carrying
                            // over motion from an earlier hit or scatter.
                            cylinderList[y].GetComponent<Rigidbody>().velocity = Vector3.zero;
                            cylinderList[y].GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
                            cylSpawned = true;
                            break;
                        }

                        if (y >= cylListSize - 1)
                        {
                            break;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Same pooled placement as SpawnSyls, except z = 0 is rejected. Its caller passes only
        /// numberOfSyls, without extraCyls.
        /// </summary>
        void SpawnSylsButNotCenter(int syls)
        {
            for (int i = 0; i <= syls; i++)
            {
                float newXpos = currentXPosToSpawnAt + UnityEngine.Random.Range(-4, 5);
                float newZpos = UnityEngine.Random.Range(-4, 5);
                bool cylSpawned = false;
                if (!containsObjectAt(newXpos, newZpos) && newZpos != 0)
                {
                    int y = 0;
                    while (cylinderList[y].activeInHierarchy || cylSpawned == false)
                    {
                        y++;
                        if (!cylinderList[y].activeInHierarchy)
                        {

                            cylinderList[y].SetActive(true);
                            cylinderList[y].transform.position = new Vector3(newXpos, 0.5f, newZpos);
                            cylinderList[y].transform.rotation = gameObject.transform.rotation;
                            cylinderList[y].GetComponent<Rigidbody>().velocity = Vector3.zero;
                            cylinderList[y].GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
                            cylSpawned = true;
                            break;
                        }

                        if (y >= cylListSize - 1)
                        {
                            break;
                        }
                    }
                }
            }
        }

    public bool containsObjectAt(float xPos, float zPos)
    {
        // The probe sits at height 0.5 with radius 0.2, well under the one-unit grid spacing, so
        // it effectively tests only that grid point for cylinder, box or platform colliders.
        Collider[] colliders = Physics.OverlapSphere(new Vector3(xPos, 0.5f, zPos), 0.2f);
        foreach (Collider hit in colliders)
        {
            if(hit.tag == "cylinder" || hit.tag == "powerupbox" || hit.tag == "jumpplatform")
            {
                return true;
            }
        }
        return false;
    }

    public bool containsObjectAtBig(float xPos, float zPos)
    {
        // Same tag test as containsObjectAt, but with radius 0.5, so it reaches up to half a unit
        // toward neighbouring grid points.
        Collider[] colliders = Physics.OverlapSphere(new Vector3(xPos, 0.5f, zPos), 0.5f);
        foreach (Collider hit in colliders)
        {
            if (hit.tag == "cylinder" || hit.tag == "powerupbox" || hit.tag == "jumpplatform")
            {
                return true;
            }
        }
        return false;
    }

    public bool containsObjectAtSky(float xPos, float yPos, float zPos)
    {
        // Only the "powerballoon" tag counts here. Ground items never block a balloon.
        Collider[] colliders = Physics.OverlapSphere(new Vector3(xPos, yPos, zPos), 0.5f);
        foreach (Collider hit in colliders)
        {
            if (hit.tag == "powerballoon")
            {
                return true;
            }
        }
        return false;
    }
}

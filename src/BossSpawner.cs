/*
 * Spawns a boss prefab at the sphere's x minus 75 and height 5 once the travel distance passes
 * 800, whenever no object tagged boss exists.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BossSpawner : MonoBehaviour
{
    public GameObject gm;
    public GameObject HackermanPrefab;
    public GameObject sphere;
    public GameObject myBoss;
    public bool bossSpawned;
    public GameObject mainCamera;
    

    // Update is called once per frame
    void Update()
    {
        if (gm.GetComponent<PlayerSpawner>().travelDist > 800 && GameObject.FindWithTag("boss") == null)
        {        
            myBoss = Instantiate(HackermanPrefab, new Vector3(sphere.transform.position.x - 75f, 5f, 0), transform.rotation);
            // resetBossSpawner clears this flag; Update decides on the boss tag alone.
            bossSpawned = true;
        }
    }

    public void resetBossSpawner() {
        bossSpawned = false;
    }





}

/*
 * Pickup trigger. When the object named Sphere enters, it shows the special power-up rotation box,
 * resets the power-up buttons, plays a sound, adds 250 pickup points and destroys itself, so it
 * fires only once. Start looks up its references by object name.
 */
using UnityEngine;


public class activateSpecialPowerUp: MonoBehaviour
{
    public GameObject specialPowerUpCanvas;
    GameObject sc;
    public GameObject specialPowerUpMaster;

    void Start()
    {
        specialPowerUpCanvas = GameObject.Find("SuperPowerUpCanvas");
        sc = GameObject.Find("SoundController");
        specialPowerUpMaster = GameObject.Find("specialPowerUpMaster");
    }
    
    void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.name == "Sphere")
        {  
            specialPowerUpCanvas.transform.Find("specialPowerUpRotationBox").gameObject.SetActive(true);
            specialPowerUpMaster.GetComponent<specialPowerUpMaster>().resetButtons();
            sc.GetComponent<SoundMaster>().PlaySpecialPowerUpSound();
            GameObject.Find("ScoreMaster").GetComponent<ScoreController>().incScoreByPickup(250);
            Destroy(gameObject);
        }
    }

}

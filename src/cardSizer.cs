/*
 * Animates one skin card in a horizontal scroll view and equips its skin. Each frame it compares
 * the scroll position with the card's own xCenterPos. When they come within 0.1, the card grows to
 * 1.2 and shows the equip prompt, and moving away shrinks it back. Four flags keep only one
 * animation running at a time. Equipping writes the card number to SkinMaster and PlayerPrefs,
 * gives the player sphere the card sphere's material and applies that card's mass and size. Lock
 * state comes from SkinMaster.unlockedSkinsArray, where 1 means unlocked and 0 means locked.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class cardSizer : MonoBehaviour
{
    /// <summary>
    /// Holds the scroll view's horizontal normalized position, running from 0 at one end to 1 at
    /// the other.
    /// </summary>
    public float globalYPos;

    /// <summary>
    /// Scroll position at which this card counts as centered; Update compares against it.
    /// </summary>
    public float xCenterPos;
    /// <summary>
    /// isSmall and isBig flip only when an animation finishes, and the currently flags block
    /// starting another animation in the meantime.
    /// </summary>
    bool currentlyGrowing;
    bool isBig;
    bool currentlyShrinking;
    bool isSmall;

    public bool isEquipped;


    public ScrollRect sr;
    public Text cardEquipText;
    public SkinMaster sm;
    public sphereCardMaster scm;
    public int cardNumber;

    private readonly Color32 myRedColor = new Color32(178, 28, 61,255);

    public GameObject playerSphere;
    public GameObject cardSphere;

    void Start()
    {
        hideEquipText();
        currentlyGrowing = false;
        currentlyShrinking = false;
        isBig = false;
        isSmall = true;

        sr = GameObject.Find("Scroll View").GetComponent<ScrollRect>();
        sm = GameObject.Find("SkinMaster").GetComponent<SkinMaster>();
        scm = GameObject.Find("myCards").GetComponent<sphereCardMaster>();
        playerSphere = GameObject.Find("Sphere");

        // Card 0 skips the lock check and keeps both child groups as they are set up in the scene.
        if (cardNumber != 0) {
            if (sm.unlockedSkinsArray[cardNumber] == 1) { //card is unlocked
                HideCardAchievement();
                ShowCardStats();
            }
            else if (sm.unlockedSkinsArray[cardNumber] == 0) { //card is locked
                HideCardStats();
                ShowCardAchievement();
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        globalYPos = sr.horizontalNormalizedPosition;
        // For example, with xCenterPos 0.5 and the scroll at 0.45, the gap is 0.05 < 0.1, so a
        // small idle card starts growing. At 0.62 the gap is 0.12, so a big card shrinks.
        if (Mathf.Abs(globalYPos - xCenterPos) < 0.1 && !currentlyGrowing && !currentlyShrinking && isSmall) {
            StartCoroutine(ScaleCard(new Vector3(1.2f,1.2f,1.2f)));
            currentlyGrowing = true;
            showEquipText();
            // Moving the card last among its siblings makes the enlarged card draw over its
            // neighbours.
            transform.SetAsLastSibling();
        }
        else if (Mathf.Abs(globalYPos - xCenterPos) >= 0.1 && !currentlyGrowing && !currentlyShrinking && isBig) {
            StartCoroutine(ShrinkCard(new Vector3(1f,1f,1f)));
            currentlyShrinking = true;
            hideEquipText();
        }
    }

    IEnumerator ScaleCard(Vector3 targetScale) { //("do i get your size up" hehe)
        float scaleDuration = 0.15f;
        Vector3 actualScale = transform.localScale;
        // t steps by deltaTime/0.15, which is about 9 frames at 60 fps, lerping from the scale at
        // the start.
        for(float t = 0f; t < 1; t += Time.deltaTime / scaleDuration)
        {
            transform.localScale = Vector3.Lerp(actualScale,targetScale, t);
            yield return null;
        }
        // The flags change only here, so Update cannot start a shrink in the middle of a grow.
        currentlyGrowing = false;
        isBig = true;
        isSmall = false;
    }

    IEnumerator ShrinkCard(Vector3 targetScale) { //("do i get your size down" hehe)
        float scaleDuration = 0.15f;
        Vector3 actualScale = transform.localScale;
        for(float t = 0f; t < 1; t += Time.deltaTime / scaleDuration)
        {
            transform.localScale = Vector3.Lerp(actualScale,targetScale, t);
            yield return null;
        }
        currentlyShrinking = false;
        isSmall = true;
        isBig = false;
    }

    public void showEquipText() {
        // The prompt appears only for an unlocked card that is not already equipped.
        if (isEquipped == false && sm.unlockedSkinsArray[cardNumber] == 1) {
            cardEquipText.enabled = true;
        }
    }

    public void hideEquipText() {
        cardEquipText.enabled = false;
    }

    public void OnEquipClick() {
        // Runs sphereCardMaster's deactivation before this card enables its own outline and sets
        // isEquipped.
        scm.DeactivateCurrentEquippedCard();
        gameObject.GetComponent<Outline>().enabled = true;
        isEquipped = true;
        cardEquipText.enabled = false;

        sm.activeSkin = cardNumber;
        // PlayerPrefs keeps the chosen index across sessions.
        PlayerPrefs.SetInt("lastEquippedSkin",cardNumber);

        ShowCardStats();
        HideCardAchievement();

        playerSphere.GetComponent<MeshRenderer>().material = cardSphere.GetComponent<MeshRenderer>().material;

        activateCardStats();

    }

    /// <summary>
    /// Same as OnEquipClick, but leaves the stats and achievement children untouched.
    /// </summary>
    public void OnEquipClickDefaultSkin() {
        scm.DeactivateCurrentEquippedCard();
        gameObject.GetComponent<Outline>().enabled = true;
        isEquipped = true;
        cardEquipText.enabled = false;


        sm.activeSkin = cardNumber;
        PlayerPrefs.SetInt("lastEquippedSkin",cardNumber);

        playerSphere.GetComponent<MeshRenderer>().material = cardSphere.GetComponent<MeshRenderer>().material;

        activateCardStats();

    }

    public void activateCardStats() {
        // Each case sets the mass and a uniform scale; card 3, for example, gives a 0.25 sphere of
        // mass 1. Card numbers outside 0 to 4 change nothing.
        switch (cardNumber) {
            case 0:
            playerSphere.GetComponent<Rigidbody>().mass = 1;
            playerSphere.transform.localScale = new Vector3(.5f,.5f,.5f);
                break;
            case 1:
            playerSphere.GetComponent<Rigidbody>().mass = .9f;
            playerSphere.transform.localScale = new Vector3(.45f,.45f,.45f);
                break;
            case 2:
            playerSphere.GetComponent<Rigidbody>().mass = 1.25f;
            playerSphere.transform.localScale = new Vector3(.5f,.5f,.5f);
                break;
            case 3:
            playerSphere.transform.localScale = new Vector3(.25f,.25f,.25f);
            playerSphere.GetComponent<Rigidbody>().mass = 1;
                break;
            case 4:
            playerSphere.transform.localScale = new Vector3(.35f,.35f,.35f);
            playerSphere.GetComponent<Rigidbody>().mass = 1.15f;
                break;
        }
    }

    /// <summary>
    /// Under child 0, children 4 and 5 are toggled as stats and children 2 and 3 as achievement. A
    /// UnityException is logged rather than passed on.
    /// </summary>
    public void HideCardStats() {
        try
        {
            transform.GetChild(0).GetChild(4).gameObject.SetActive(false);
            transform.GetChild(0).GetChild(5).gameObject.SetActive(false);
        }
        catch (UnityException e)
        {
            Debug.Log(e);
        }
        
    }

    public void HideCardAchievement() {
        try
        {
            transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
            transform.GetChild(0).GetChild(3).gameObject.SetActive(false);
        }
        catch (UnityException e)
        {
            Debug.Log(e);
        }
    }

    public void ShowCardAchievement() {
        try
            {
                transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
                transform.GetChild(0).GetChild(3).gameObject.SetActive(true);
                // A locked card is also tinted red, and its sphere mesh (child 0 under child 0) is
                // turned black.
                GetComponent<Image>().color = myRedColor;
                gameObject.transform.GetChild(0).GetChild(0).GetComponent<MeshRenderer>().material.color = Color.black;
            }
        catch (UnityException e)
        {
            Debug.Log(e);
        }    
    }

    public void ShowCardStats() {
        try
            {
                transform.GetChild(0).GetChild(4).gameObject.SetActive(true);
                transform.GetChild(0).GetChild(5).gameObject.SetActive(true);
            }
        catch (UnityException e)
        {
            Debug.Log(e);
        }
    }

}

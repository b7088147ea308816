/*
 * Clears the equipped flag and the outline on the card matching SkinMaster.activeSkin, where 0 to
 * 4 maps to c1 to c5 and other values do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class sphereCardMaster : MonoBehaviour
{
    public GameObject c1, c2, c3, c4, c5;

    public SkinMaster sm;

    public void DeactivateCurrentEquippedCard()
    {
        // This reads the index that is still stored. It must run before setActiveSkin or equipSkin
        // moves the selection to a new card, or the old outline stays.
        switch (sm.activeSkin)
        {
            case 0:
                c1.GetComponent<cardSizer>().isEquipped = false;
                c1.GetComponent<Outline>().enabled = false;
                break;
            case 1:
                c2.GetComponent<cardSizer>().isEquipped = false;
                c2.GetComponent<Outline>().enabled = false;
                break;
            case 2:
                c3.GetComponent<cardSizer>().isEquipped = false;
                c3.GetComponent<Outline>().enabled = false;
                break;
            case 3:
                c4.GetComponent<cardSizer>().isEquipped = false;
                c4.GetComponent<Outline>().enabled = false;
                break;
            case 4:
                c5.GetComponent<cardSizer>().isEquipped = false;
                c5.GetComponent<Outline>().enabled = false;
                break;
            default:

                break;
        }
    }
}

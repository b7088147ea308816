/*
 * Scales the background to the orthographic camera's visible width and height, plus one unit on
 * each.
 */
using UnityEngine;

public class backgroundScreenSizer : MonoBehaviour
{
    void Start()
    {
        transform.localScale = new Vector3(Camera.main.orthographicSize*2.0f*Screen.width/Screen.height+1,0.1f,Camera.main.orthographicSize*2.0f+1);
    }
}

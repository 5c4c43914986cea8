/*
 * On click, this tile shakes through the Shake component on the same object.
 */
using UnityEngine;

public class ClickTile : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        
    }
    
    public void OnClick()
    {
        GetComponent<Shake>().shake(0.5f, 10f, 1f);
    }
}

/*
 * Dialog button for the NPC with index i. Its collider and "new" marker are enabled only while
 * that NPC has a mission and the tutorial is finished.
 */
using UnityEngine;

public class DialogButton : MonoBehaviour
{
    public GameObject dialogNew;
    public int i;

    // Use this for initialization
    void OnEnable()
    {
        Globals.npcs.actualNPC = i;
        // Calling Update directly applies the right state on the first enabled frame.
        Update();
    }

    // Update is called once per frame
    void Update()
    {
        bool a = Globals.npcs.anyMission(i) && TutorialManager.isFinish();
        GetComponent<Collider2D>().enabled = a;
        if (dialogNew.activeSelf != a)
            dialogNew.SetActive(a);
    }

    void OnClick()
    {
        MissionScreen.show(this);
    }

}

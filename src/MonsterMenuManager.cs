/*
 * Each time the monster menu is enabled outside the social view, it may show one of two one-time
 * hints. The hints are gated by random rolls, star rank and stored flags.
 */
using UnityEngine;

public class MonsterMenuManager : MonoBehaviour
{
    private void OnEnable()
    {
        if (!MultiplayerSocial.instance.isView())
        {
            SecurePrefs.instance.disableUpload();

            // Random.Range(0, 10) returns 0–9, so "> 7" passes on 8 or 9, a 20% chance. Each
            // branch rolls independently. The first hint needs rank 4 or more, the second rank 3
            // or more.
            if (Random.Range(0, 10) > 7 && Stars.instance.rank >= 4 && SecurePrefs.instance.getInt("MonstersMenuHint") == 0)
            {
                SecurePrefs.instance.set("MonstersMenuHint", 1);
                MsgGoManager.show(TextLang.get("monster_menu_hint"), 3, 2, 0f);
            }
            else if (Random.Range(0, 10) > 7 && Stars.instance.rank >= 3 && SecurePrefs.instance.getInt("MonstersMenuHint2") == 0)
            {
                SecurePrefs.instance.set("MonstersMenuHint2", 1);
                MsgGoManager.show(TextLang.get("monster_menu_hint2"), 3, 2, 0.31f);
            }
            // Upload is re-enabled after any flag writes done while it was disabled.
            SecurePrefs.instance.enableUpload();
        }
    }
}

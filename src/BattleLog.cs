/*
 * Writes one battle message and shows the log: the name, an optional effect name, then a localized
 * miss word or the damage, with a critical mark when state is 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleLog : MonoBehaviour
{
    public Text text;

    //state: 0 hit, 1 critical, 2 miss
    public void show(string name, string effectName, int state, int damage)
    {
        gameObject.SetActive(true);
        // An empty effect name adds no extra space.
        string line = effectName == string.Empty ? name : name + " " + effectName;

        if (state == 2)
        {
            text.text = line + " " + TextLang.get("misses");
        }
        else
        {
            text.text = line + (state == 1 ? " " + TextLang.get("critical") : string.Empty) + " -" + damage;
        }
    }
}

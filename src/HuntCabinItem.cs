/*
 * Shows a hunt cabin's rate: huntSpeed times capacity times 60, truncated to an int and labelled
 * per hour, so huntSpeed 0.5 and capacity 4 show 120.
 */
using UnityEngine;
using UnityEngine.UI;

public class HuntCabinItem : MonoBehaviour {
    public Text speedText;

    void Start() {
    }

    void OnEnable() {
        Item i = GetComponent<Item>();
        HuntCabinObject h = ItemsAttrs.get(i.name).o.GetComponent<HuntCabinObject>();
        speedText.text = (int)(h.huntSpeed * h.capacity * 60) + "/" + TextLang.get("hour");
    }


}

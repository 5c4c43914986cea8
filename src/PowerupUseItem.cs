/*
 * Button for a power-up that shows its count and spends one when MonsterCatchManager accepts it.
 * On enable the button is active only when the count is above zero, and after a use a one-use
 * power-up turns it off even if some are left.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerupUseItem : MonoBehaviour {
    public string name;
    public GameObject view;
    public Text countText;

    void OnEnable() {
        countText.text = ItemsAttrs.get(name).count.ToString();
        view.GetComponentInChildren<Button>().interactable = ItemsAttrs.get(name).count > 0;
    }

    public void use() {
        // Nothing is spent unless the count may drop by one and usePowerup succeeds.
        if (ItemsAttrs.get(name).canAdd(-1)) {
            if (MonsterCatchManager.usePowerup(name)) {
                ItemsAttrs.get(name).count--;
                countText.text = ItemsAttrs.get(name).count.ToString();
                view.GetComponentInChildren<Button>().interactable = !ItemsAttrs.get(name).o.GetComponent<PowerupValues>().oneUse && ItemsAttrs.get(name).count > 0;
            }
        }
    }

}

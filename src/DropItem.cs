/*
 * Shows a dropped item's localized name, sprite and count, listed only while the count is above
 * zero; the count text is rewritten only when it changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class DropItem : BaseItem {
    public Text nameText;
    public Image image;
    public Text quantityText;
    int lastQuantity = -1;

    void Start() {
    }

    void Update() {
        ItemAttrs item = ItemsAttrs.get(name);
        if (lastQuantity != item.count) {
            quantityText.text = item.count.ToString();
            lastQuantity = item.count;
        }
    }

    void OnEnable() {
        // The name text is optional, so entries without one show only the image and count.
        if (nameText != null) {
            nameText.text = TextLang.get(ItemsAttrs.get(name).showName);
        }
        image.sprite = ItemsAttrs.get(name).spriteUI;
    }

    public override bool visible() {
        ItemAttrs item = ItemsAttrs.get(name);
        return item.count > 0;
    }

}

/*
 * Entry for choosing which dragon the current castle's heliport holds. Update compares the
 * castle's current dragon and the current castle id with the last ones seen, and switches between
 * the selected and active views only when one of them changes. Separately, it shows the count only
 * when it is above zero. The entry is listed while the player holds one or while it is the dragon
 * in use, and selecting it asks the heliport to replace its dragon.
 */
using UnityEngine;
using UnityEngine.UI;

public class DragonSelectItem : BaseItem {
    public Text nameText;
    public Image image;
    public GameObject selectedView;
    public GameObject activeView;
    public Text quantityText;
    public GameObject quantityView;

    string lastName = string.Empty;

    int lastID = -1;
    int lastQuantity = -1;

    void Start() {
    }

    void Update() {
        ItemAttrs i = ItemsAttrs.get(name);
        string dragonInCastle = getCastleDragonName();
        if (!lastName.Equals(dragonInCastle) || lastID != Globals.castles.actualCastle[0]) {
            // Compared by item name: the selected view is shown when this item is the castle's
            // dragon.
            if (dragonInCastle.Equals(i.name)) {
                selectedView.SetActive(true);
                activeView.SetActive(false);
            } else {
                selectedView.SetActive(false);
                activeView.SetActive(true);
            }
            lastName = dragonInCastle;
            lastID = Globals.castles.actualCastle[0];
        }
        if (lastQuantity != i.count) {
            quantityText.text = i.count.ToString();
            if (i.count > 0) {
                quantityView.SetActive(true);
            } else {
                quantityView.SetActive(false);
            }
            lastQuantity = i.count;
        }
    }

    /// <summary>
    /// Returns the heliport's dragon name when getDragon finds a dragon, otherwise an empty string.
    /// </summary>
    string getCastleDragonName() {
        Dragon d = Globals.castles.get().getDragon();
        if (d != null) {
            return Globals.castles.get().heliport.get().name;
        }
        return string.Empty;
    }

    public void select() {
        // Castles without a heliport ignore the selection.
        if (Globals.castles.get().heliport != null) {
            Globals.castles.get().heliport.replace(name);
        }
    }

    public override bool visible() {
        int quantity = ItemsAttrs.get(name).count;
        bool using_name = false;
        if (Globals.castles.get().getDragon() != null) {
            using_name = Globals.castles.get().getDragon().name.Equals(name);
        }
        // A dragon with none left in stock stays listed while it is in use.
        return quantity > 0 || using_name;
    }

    public override int getOrder() {
        ItemAttrs i = ItemsAttrs.get(name);
        // Coin items sort by price; gem items get 999999999 added and follow them.
        if (!i.specialMoney) {
            return i.value;
        }
        return i.value + 999999999;
    }

    void OnEnable() {
        ItemAttrs i = ItemsAttrs.get(name);
        nameText.text = TextLang.get(i.showName);
        image.sprite = i.spriteUI;
        // All three caches are reset so that the Update call below refreshes both the selection
        // and the count.
        lastName = string.Empty;
        lastID = -1;
        lastQuantity = -1;
        Update();
    }
}

/*
 * Entry for choosing the current castle among those already available. It marks itself as selected
 * with an outline on its image. The outline is 1.5 wide when its castle id equals
 * Globals.castles.actualCastle[0] and 0 otherwise, and this is redone only when that id changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class CastleSelectItem : BaseItem {
    public Text nameText;
    public Color selectColor;
    public Image image;
    public Text floorsText;
    public Text limitText;
    public GameObject selectedView;

    /// <summary>
    /// Created on first use and kept afterwards, so each entry has its own outline material.
    /// </summary>
    Material m = null;

    int lastID = -1;

    void Start() {
    }

    void Update() {
        CastleValues c = CastleAttrs.get(name);
        if (lastID != Globals.castles.actualCastle[0]) {
            selectedView.SetActive(c.id == Globals.castles.actualCastle[0]);
            if (m == null) {
                m = new Material(Shader.Find("UI/Default Outline"));
                m.SetColor("_BorderColor", selectColor);
                image.material = m;
            }
            m.SetFloat("_BorderSize", (c.id == Globals.castles.actualCastle[0]) ? 1.5f : 0f);
            // Turning the Image off and on again makes it redraw with the changed material value.
            image.enabled = false;
            image.enabled = true;
            lastID = Globals.castles.actualCastle[0];

        }
    }

    public void select() {
        Globals.castles.set(CastleAttrs.get(name).id);
    }

    public override bool visible() {
        return CastleAttrs.get(name).avalible;
    }

    public override int getOrder() {
        CastleValues c = CastleAttrs.get(name);
        // Positive prices sort by value; zero or lower prices get 999999999 added and sort last,
        // so a value of 0 orders as 999999999.
        if (c.value > 0) {
            return c.value;
        }

        return c.value + 999999999;

    }

    void OnEnable() {
        CastleValues c = CastleAttrs.get(name);
        nameText.text = TextLang.get(c.showName);
        image.sprite = c.sprite;
        floorsText.text = c.floors + " " + TextLang.get("floors");
        limitText.text = TextLang.get("limit") + ":" + c.capacity;

        // Reset so that the Update call below reapplies the selection outline.
        lastID = -1;
        Update();
    }
}

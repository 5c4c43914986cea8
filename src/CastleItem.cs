/*
 * Shop entry for a castle whose data comes from CastleAttrs by name. OnEnable fills the static
 * texts and views, then forces Update to set the bought and not-bought views, which Update
 * afterwards changes only when availability flips. buy checks the rank and charges through
 * MoneyView.buy. On success it reports analytics and events, marks the castle available, makes it
 * current through Globals.castles and grants its stars.
 */
using UnityEngine;
using UnityEngine.UI;

public class CastleItem : BaseItem {
    public Text nameText;
    public Image image;
    public MoneyView moneyView;
    public StarsView starsView;
    public GameObject buyView;
    public GameObject avalibleView;
    public Text floorsText;
    public Text limitText;


    bool lastAvail;

    void Start() {
    }

    void Update() {
        CastleValues c = CastleAttrs.get(name);
        if (c.avalible != lastAvail) {
            avalibleView.SetActive(c.avalible);
            buyView.SetActive(!c.avalible);
            lastAvail = c.avalible;
        }
    }

    void OnEnable() {
        CastleValues c = CastleAttrs.get(name);
        image.sprite = c.sprite;
        nameText.text = TextLang.get(c.showName);

        moneyView.Build(c.isSpecial, c.value);
        starsView.Build(c.stars);
        floorsText.text = c.floors + " " + TextLang.get("floors");
        limitText.text = TextLang.get("limit") + ":" + c.capacity;

        // Set to the opposite of the real value so the Update call below always toggles the views
        // once.
        lastAvail = !c.avalible;
        GetComponent<LockedView>().rank = c.minRank;
        Update();
    }

    public void buy() {
        CastleValues c = CastleAttrs.get(name);
        // Below the castle's minimum rank the purchase stops with a message before any money is
        // charged.
        if (Stars.instance.rank < c.minRank) {
            MsgManager.show(TextLang.get("need_rank"), true);
            return;
        }
        if (MoneyView.buy(c.isSpecial, c.value, null, c.name)) {
            if (c.isSpecial) {
                Analytics.LogEvent("Buy_Castle", "Gems", c.name, 0);
            } else {
                Analytics.LogEvent("Buy_Castle", "Coins", c.name, 0);
            }
            SocialController.instance.sendEvent("PLAY_GAMES_EVENT_ID_01", (uint)c.value);
            if (c.isSpecial) {
                SocialController.instance.sendEvent("PLAY_GAMES_EVENT_ID_02", (uint)c.value);
            }

            // Castles with id 4 and 7 each send one more event carrying the price.
            if (c.id == 4) {
                SocialController.instance.sendEvent("PLAY_GAMES_EVENT_ID_03", (uint)c.value);
            }
            if (c.id == 7) {
                SocialController.instance.sendEvent("PLAY_GAMES_EVENT_ID_04", (uint)c.value);
            }
            c.avalible = true;
            Globals.castles.set(c.id);
            Stars.instance.addStars(c.stars, c.name);
        }

    }

    public override int getOrder() {
        CastleValues c = CastleAttrs.get(name);
        // Gem-priced castles get 999999999 added so they sort after coin-priced ones: a coin
        // castle of 500 orders as 500, and a gem castle of 20 as 1000000019.
        return ((c.isSpecial) ? 999999999 : 0) + c.value;
    }


}

/*
 * Shop and inventory entry for one item from ItemsAttrs. OnEnable fills the image, optionally
 * resized to the sprite's size, and the optional texts and views, then forces Update. Update
 * rewrites the count and buttons when the count or subscription state changes. The item tied to
 * SubscribeManager shows the subscribe button instead of buy, without a rank lock, until the
 * player subscribes, and both buttons are hidden while viewing another player. add buys one after
 * rank and limit checks; remove takes one away.
 */
using UnityEngine;
using UnityEngine.UI;

public class Item : BaseItem {
    public Text nameText;
    public Text descText;
    public Image image;
    public Text quantityText;
    public GameObject quantityView;
    public MoneyView moneyView;
    public StarsView starsView;
    public GameObject buyButton;
    public GameObject subButton;
    public bool resize = true;

    bool lastSubscribe = false;
    int lastQuantity = -1;

    void Start() {
    }

    void Update() {
        ItemAttrs i = ItemsAttrs.get(name);

        // True only for SubscribeManager's item while no subscription is active.
        bool subscribe = SubscribeManager.instance.itemName.Equals(i.name) && !SubscribeManager.instance.isSubscribe();
        if (lastQuantity != i.count || lastSubscribe != subscribe) {
            quantityText.text = i.count.ToString();
            if (i.count > 0) {
                quantityView.SetActive(true);
            } else {
                quantityView.SetActive(false);
            }

            buyButton.SetActive(!MultiplayerSocial.instance.isView() && !subscribe);
            if (subButton != null) {
                subButton.SetActive(!MultiplayerSocial.instance.isView() && subscribe);
            }
            // Rank 0 lifts the lock for the subscription item.
            GetComponent<LockedView>().rank = (subscribe) ? 0 : i.minRank;
            lastQuantity = i.count;
            lastSubscribe = subscribe;
        }
    }

    public void add() {
        ItemAttrs i = ItemsAttrs.get(name);
        if (Stars.instance.rank < i.minRank) {
            MsgManager.show(TextLang.get("need_rank"), true);
            return;
        }
        // At the limit, items with a rankLimit table show a message explaining why and others only
        // play the failure sound; no money is charged.
        if (!i.canAdd(1)) {
            if (i.rankLimit != null && i.rankLimit.Length > 0) {
                MsgManager.show(TextLang.get("item_limit_reached"), true);
            } else {
                Sounds.PlayBuySellFailed();
            }
            return;
        }
        // The item is added only after MoneyView.buy reports success.
        if (MoneyView.buy(i.specialMoney, i.value, null, i.name)) {
            i.add(1);
            if (i.specialMoney) {
                Analytics.LogEvent("Buy_Gems_Item", i.type.ToString(), i.name, 0);
            } else {
                Analytics.LogEvent("Buy_Coins_Item", i.type.ToString(), i.name, 0);
            }

            // For gem items this event gets the price passed through Money.getFromCoins; coin
            // items send the price as it is.
            SocialController.instance.sendEvent("PLAY_GAMES_EVENT_ID_05", (uint)((i.specialMoney) ? Money.getFromCoins(i.value) : i.value));
            if (i.specialMoney) {
                SocialController.instance.sendEvent("PLAY_GAMES_EVENT_ID_06", (uint)i.value);
                // Gem purchases send one more event chosen by item type; types not listed send
                // none.
                switch (i.type) {
                    case ItemType.Bed:
                        SocialController.instance.sendEvent("PLAY_GAMES_EVENT_ID_07", (uint)i.value);
                        break;
                    case ItemType.LivingRoom:
                        SocialController.instance.sendEvent("PLAY_GAMES_EVENT_ID_08", (uint)i.value);
                        break;
                    case ItemType.Kitchen:
                        SocialController.instance.sendEvent("PLAY_GAMES_EVENT_ID_09", (uint)i.value);
                        break;
                    case ItemType.Bathroom:
                        SocialController.instance.sendEvent("PLAY_GAMES_EVENT_ID_10", (uint)i.value);
                        break;
                    case ItemType.Others:
                        SocialController.instance.sendEvent("PLAY_GAMES_EVENT_ID_11", (uint)i.value);
                        break;
                }

            }
        }
    }

    public void subscribe() {

        SubscribeManager.instance.subscribe();

    }

    public bool remove() {
        ItemAttrs i = ItemsAttrs.get(name);
        // Returns false and changes nothing when the count may not drop by one.
        if (!i.canAdd(-1)) {
            return false;
        }

        i.add(-1);

        return true;
    }

    public override int getOrder() {
        ItemAttrs i = ItemsAttrs.get(name);
        if (i.specialMoney) {
            // Gem items get 99999 added so they sort after coin items, and orderOffset shifts
            // either kind: a coin item of 200 with offset 5 orders as 205, and a gem item of 10
            // with offset 0 as 100009.
            return i.value + 99999 + i.orderOffset;
        }
        return i.value + i.orderOffset;
    }

    void OnEnable() {
        ItemAttrs i = ItemsAttrs.get(name);
        image.sprite = i.spriteUI;
        if (resize) {
            image.rectTransform.sizeDelta = new Vector2(i.spriteUI.rect.width, i.spriteUI.rect.height);
        }
        if (nameText != null) {
            nameText.text = TextLang.get("Items", ',', i.showName);
        }
        if (descText != null) {
            descText.text = TextLang.get(i.desc);
        }
        if (moneyView != null) {
            moneyView.Build(i.specialMoney, i.value);
        }
        if (starsView != null) {
            starsView.Build(i.stars);
        }
        // lastSubscribe is kept, but the -1 alone forces the Update call below to refresh.
        lastQuantity = -1;
        Update();
    }

}

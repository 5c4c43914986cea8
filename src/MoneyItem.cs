/*
 * Store entry for a coin or gem pack: type 1 means gems and anything else means coins. The product
 * id is the coins amount plus _gems or _money, so 100 with type 1 gives 100_gems, and the price
 * text comes from ShopController for that id. buy starts the purchase only when the wallet can
 * take the amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoneyItem : MonoBehaviour {
    public TextLang name;
    public int coins;
    public int type = 1; //0 coins 1 gems
    public Sprite sprite;

    public Text nameText;
    public Image image;
    public Text valueText;
    public Text quantityText;

    void OnEnable() {
        nameText.text = name.get();
        valueText.text = ShopController.instance.getPrice(coins + ((type == 1) ? "_gems" : "_money"));
        quantityText.text = Money.getFormated(coins);
        image.sprite = sprite;
    }

    public void buy() {
        // A type other than 0 or 1 passes neither check and only plays the failure sound.
        if ((type == 1 && PremiumMoney.canAdd(coins)) || (type == 0 && Money.canAdd(coins))) {
            ShopController.instance.BuyProductID(coins + ((type == 1) ? "_gems" : "_money"));
        } else {
            Sounds.PlayBuySellFailed();
        }
    }
}

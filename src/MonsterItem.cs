/*
 * Collection entry for a monster from MonsterAttrs. Update rebuilds the whole entry only when the
 * quantity, known state, value or size record changes. Unknown monsters are drawn with the gray
 * materials and hide their price, and bosses show their dungeon level instead of a count or price.
 * Owned, known, non-boss monsters can be sold all at once while not viewing another player. For
 * sorting, bosses get 999 added, followed by dungeon level and rarity.
 */
using UnityEngine;
using UnityEngine.UI;


public class MonsterItem : BaseItem {

    public MonsterView monsterView;
    public Text quantityText;
    public GameObject quantityView;
    public MoneyView moneyView;
    public Text unknowValue;

    public GameObject sellButton;
    public MoneyView sellMoneyView;
    public Text bossText;
    public Text dungeonLevelText;

    public Material grayMaterial;
    public Material fontGrayMaterial;

    bool lastKnow = false;
    int lastQuantity = -1;
    int lastValue = -1;
    float lastSize = -1;

    void Start() {
    }

    void Update() {
        MonsterValues m = MonsterAttrs.get(name);
        int quantity = m.quantity;
        bool boss = m.boss;
        // Any one of these four differences triggers the full rebuild below.
        if (quantity != lastQuantity || m.know != lastKnow || m.value != lastValue || m.sizeRecord != lastSize) {
            monsterView.Build(name);
            quantityText.text = quantity.ToString();
            if (quantity > 0 && !boss) {
                quantityView.SetActive(true);
            } else {
                quantityView.SetActive(false);
            }

            // Counts as the player's own only when held and not while viewing another player's
            // data.
            bool m_yours = quantity > 0 && !MultiplayerSocial.instance.isView();
            unknowValue.gameObject.SetActive(!m.know);
            // The unit price shows only for known monsters that are neither owned nor bosses;
            // owned ones get the sell button instead.
            moneyView.gameObject.SetActive(m.know && !m_yours && !boss);
            bossText.gameObject.SetActive(boss);

            monsterView.spriteImage.material = (m.know) ? null : grayMaterial;
            monsterView.dayImage.material = (m.know) ? null : grayMaterial;
            monsterView.nightImage.material = (m.know) ? null : grayMaterial;
            monsterView.backImage.material = (m.know) ? null : grayMaterial;
            unknowValue.material = (m.know) ? null : grayMaterial;
            bossText.material = (m.know) ? null : fontGrayMaterial;

            sellButton.SetActive(m_yours && m.know && !boss);
            moneyView.Build(false, m.value);
            sellMoneyView.Build(false, m.value * m.quantity);
            // dungeonLevel is shown one-based, so level 0 reads 1; unknown monsters read ???.
            bossText.text = TextLang.get("dungeon_level") + ": " + ((m.know) ? (m.dungeonLevel + 1) + "" : "???");
            lastQuantity = quantity;
            lastKnow = m.know;
            lastValue = m.value;
            lastSize = m.sizeRecord;
        }
    }


    /// <summary>
    /// Sells the whole stack: a value of 30 with a quantity of 4 adds 120 coins. It then logs
    /// analytics and events, adding rarity-specific ones for rarities 1 to 5, and finally empties
    /// the stack.
    /// </summary>
    public void remove() {
        MonsterValues m = MonsterAttrs.get(name);
        Money.add(m.value * m.quantity, null);
        Sounds.PlayBuySellSucess();
        Analytics.LogEvent("Sell_Monster_Section", m.section.ToString(), m.name, m.value * m.quantity);
        SocialController.instance.sendEvent("PLAY_GAMES_EVENT_ID_12", (uint)(m.value * m.quantity));
        if (m.rarity == 1) {
            Analytics.LogEvent("Sell_Monster_Rarity", "Common", m.name, m.value * m.quantity);
            SocialController.instance.sendEvent("PLAY_GAMES_EVENT_ID_13", (uint)(m.value * m.quantity));
        }
        if (m.rarity == 2) {
            Analytics.LogEvent("Sell_Monster_Rarity", "Uncommon", m.name, m.value * m.quantity);
            SocialController.instance.sendEvent("PLAY_GAMES_EVENT_ID_14", (uint)(m.value * m.quantity));
        }
        if (m.rarity == 3) {
            Analytics.LogEvent("Sell_Monster_Rarity", "Rare", m.name, m.value * m.quantity);
            SocialController.instance.sendEvent("PLAY_GAMES_EVENT_ID_15", (uint)(m.value * m.quantity));
        }
        if (m.rarity == 4) {
            Analytics.LogEvent("Sell_Monster_Rarity", "Epic", m.name, m.value * m.quantity);
            SocialController.instance.sendEvent("PLAY_GAMES_EVENT_ID_16", (uint)(m.value * m.quantity));
        }
        if (m.rarity == 5) {
            Analytics.LogEvent("Sell_Monster_Rarity", "Lend", m.name, m.value * m.quantity);
            SocialController.instance.sendEvent("PLAY_GAMES_EVENT_ID_17", (uint)(m.value * m.quantity));
        }
        // Zeroed last because every report above uses value times quantity.
        m.quantity = 0;
    }

    public bool isKnow() {
        MonsterValues m = MonsterAttrs.get(name);
        return m.know;
    }

    void OnEnable() {
        MonsterValues m = MonsterAttrs.get(name);
        // The inverted known state and the -1 caches force the Update call below to rebuild.
        lastKnow = !m.know;
        lastQuantity = -1;
        lastValue = -1;
        lastSize = -1f;
        Update();
    }

    public override int getOrder() {
        MonsterValues m = MonsterAttrs.get(name);
        // Bosses add 999, dungeon level counts by tens and rarity by ones: a non-boss at level 2
        // with rarity 3 orders as 23, and a boss at level 0 with rarity 5 as 1004.
        return ((m.boss) ? 999 : 0) + m.dungeonLevel * 10 + m.rarity;
    }
}

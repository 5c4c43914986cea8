/*
 * Displays one castle's details by name and handles buying it. show fills the screen and stores
 * the name, which buy later uses to fetch the same CastleValues, so show must run first. On a
 * successful purchase buy logs, sends social events, marks the castle available, applies it, adds
 * its stars and closes the screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class CastleViewManager : MonoBehaviour {
	public static CastleViewManager instance;

	public GameObject screen;
	public Image image;
	public Text nameText;
	public Text descriptionText;
	public Text floorsText;
	public Text capacityText;
	public MoneyView moneyView;
	public MoneyView coinsView;
	public StarsView starsView;

	public GameObject buyView;
	public GameObject buyMoneyView;
	public GameObject buyCoinsView;
	public GameObject orView;
	public GameObject availView;

	void Awake() {
		instance = this;
	}

    /// <summary>
    /// Set only by show; buy reads it.
    /// </summary>
    string name;
	public void show(string name) {
        this.name = name;
		CastleValues a = CastleAttrs.get (name);
		screen.SetActive (true);

		image.sprite = a.sprite;
		nameText.text = TextLang.get (a.showName);
		floorsText.text = TextLang.get ("floors") + ": " + a.floors.ToString ();
		capacityText.text = TextLang.get ("fish_boat_limit") + ": " + a.capacity.ToString ();
		moneyView.Build (a.isSpecial, a.value);
		starsView.Build (a.stars);

		// The buy panel appears only for castles not yet available and outside the multiplayer
		// view mode.
		buyView.SetActive (!a.avalible && !MultiplayerSocial.instance.isView ());
		availView.SetActive (a.avalible);
	}

	public void hide() {
		screen.SetActive (false);
	}

	/// <summary>
	/// gems == true selects the gem purchase, logged as "Buy_Gems_Castle"; a gem castle is always
	/// paid in gems. The rank check runs before MoneyView.buy is called.
	/// </summary>
	public void buy(bool gems)
	{
        CastleValues a = CastleAttrs.get (name);
        // Example: a special castle bought through buyWithMoney still goes down the gem path.
        gems |= a.isSpecial;
		if (Stars.instance.rank < a.minRank){
			MsgManager.show (TextLang.get ("need_rank"), true);
			return;
		}

		if (MoneyView.buy (gems, a.value, null, a.name)) {
            if (gems) Analytics.LogEvent("Buy_Gems_Castle", a.name);
            else Analytics.LogEvent("Buy_Castle", a.name);
            // The castle value is cast to uint for the event count.
            SocialController.instance.sendEvent("PLAY_GAMES_EVENT_BUY_CASTLE", (uint)a.value);
            if (gems)
                SocialController.instance.sendEvent("PLAY_GAMES_EVENT_BUY_CASTLE_GEMS", (uint)a.value);
            if (a.id == 4)
                SocialController.instance.sendEvent("PLAY_GAMES_EVENT_CASTLE_4", (uint)a.value);
            if (a.id == 7)
                SocialController.instance.sendEvent("PLAY_GAMES_EVENT_CASTLE_7", (uint)a.value);
            // Marked available before Globals.castles.set, so the castle counts as owned when it
            // is applied.
            a.avalible = true;

			Globals.castles.set (a.id);
			Stars.instance.addStars (a.stars, a.name);
			hide ();
		}
	}

	/// <summary>
	/// Passes false, the non-gem path.
	/// </summary>
	public void buyWithMoney() {
		buy (false);
	}

	/// <summary>
	/// Passes true, so this button takes the gem path.
	/// </summary>
	public void buyWithCoins() {
		buy (true);
	}
}

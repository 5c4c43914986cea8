using UnityEngine;
using UnityEngine.UI;

// A price with its coin or gem mark.
public class MoneyView : MonoBehaviour {
	public Text text;
	public GameObject coinMark;
	public GameObject gemMark;

	public void Build(bool special, int value) {
		text.text = Money.getFormated(value);
		coinMark.SetActive(!special);
		gemMark.SetActive(special);
	}

	// Pays value in gems (special) or coins; false, with a message, when it can't be paid.
	public static bool buy(bool special, int value, Transform t, string name) {
		if (special ? PremiumMoney.canRemove(value) : Money.canRemove(value)) {
			if (special)
				PremiumMoney.remove(value, name);
			else
				Money.remove(value, t, name);
			return true;
		}
		Sounds.PlayBuySellFailed();
		MsgManager.show(TextLang.get(special ? "no_gems" : "no_money"), true);
		return false;
	}
}

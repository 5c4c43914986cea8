using UnityEngine;
using UnityEngine.UI;

// Shows a reward: a text and the amount with its gem or coin mark.
public class RewardScreen : MonoBehaviour {
	public GameObject screen;
	public Text text;
	public Text valueText;
	public GameObject coinMark;
	public GameObject gemMark;

	static RewardScreen r;

	void Awake() {
		r = this;
	}

	public static void show(string text, MissionRewardAttr reward, Color textColor, Color valueColor) {
		r.text.text = text;
		r.text.color = textColor;
		r.valueText.text = Money.getFormated(reward.value);
		r.valueText.color = valueColor;
		r.gemMark.SetActive(reward.coin);
		r.coinMark.SetActive(!reward.coin);
		r.screen.SetActive(true);
	}

	public void hide() {
		screen.SetActive(false);
	}
}

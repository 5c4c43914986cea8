/*
 * noticeItem adds a line while the view is showing, or starts fresh when it is hidden. Each notice
 * moves the hide time to duration unscaled seconds later, and Update hides the view after that.
 */
using UnityEngine;
using UnityEngine.UI;

// Short notices of items the player got, one a line.
public class NoticeList : MonoBehaviour {
	public static NoticeList instance;
	public GameObject view;
	public Text text;
	public float duration = 3;
	float end;

	void Awake() {
		instance = this;
	}

	public void noticeItem(string name) {
		string line = TextLang.get(ItemsAttrs.get(name).showName);
		text.text = view.activeSelf ? text.text + "\n" + line : line;
		view.SetActive(true);
		end = Time.unscaledTime + duration;
	}

	void Update() {
		if (view.activeSelf && Time.unscaledTime > end)
			view.SetActive(false);
	}
}

using UnityEngine;

// The map screen: its button panel is hidden while a battle or a dialog covers the map, and shown
// again when the screen opens.
public class MapScreen : MonoBehaviour {
	public GameObject buttons;
	public GameObject battle; // the battle's screen: while it shows, the buttons stay hidden

	static MapScreen s;
	public static bool buttonsHidden;

	void OnEnable() {
		s = this;
		showButtons();
	}

	public static void hideButtons() {
		buttonsHidden = true;
		if (s != null)
			s.buttons.SetActive(false);
	}

	public static void showButtons() {
		if (s != null && s.battle.activeInHierarchy)
			return;
		buttonsHidden = false;
		if (s != null)
			s.buttons.SetActive(true);
	}

	public static void selectNone() {
		Manager.get().selectNone();
	}
}

using UnityEngine;

// The map screen: its button panel is hidden while a battle or a dialog covers the map.
public class MapScreen : MonoBehaviour {
	public GameObject buttons;

	static MapScreen s;
	public static bool buttonsHidden;

	void Awake() {
		s = this;
		buttonsHidden = false;
	}

	public static void hideButtons() {
		buttonsHidden = true;
		if (s != null)
			s.buttons.SetActive(false);
	}

	public static void showButtons() {
		buttonsHidden = false;
		if (s != null)
			s.buttons.SetActive(true);
	}

	public static void selectNone() {
		Manager.get().selectNone();
	}
}

using UnityEngine;

// Turns a tap on the world into OnClick of the tapped object and keeps the selected TileObject.
public class Manager : MonoBehaviour {
	static Manager m;
	TileObject selected;

	void Awake() {
		m = this;
	}

	void Update() {
		// A battle or dialog over the map (its buttons hidden) takes the taps.
		if (!Input.GetMouseButtonUp(0) || MapScreen.buttonsHidden || Camera.main == null)
			return;
		Vector2 p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		Collider2D hit = Physics2D.OverlapPoint(p);
		if (hit == null) {
			selectNone();
			return;
		}
		select(hit.GetComponentInParent<TileObject>());
		hit.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	public static Manager get() {
		return m;
	}

	public TileObject getSelect() {
		return selected;
	}

	public void select(TileObject o) {
		selected = o;
	}

	public void selectNone() {
		selected = null;
	}
}

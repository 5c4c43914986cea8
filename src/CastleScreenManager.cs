/*
 * Forwards UI drag deltas to the main camera and, when enabled as the edit menu, switches camera,
 * sun and castles into edit mode. The static isEdit it sets is read by MainScreenManager.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CastleScreenManager : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
	public bool editMenu;
	public static bool isEdit;

	public void OnBeginDrag(PointerEventData data) {
		MainCamera.setDrag (data.delta);
	}
	public void OnDrag(PointerEventData data) {
		MainCamera.setDrag (data.delta);
	}

	public void OnEndDrag(PointerEventData data) {
	}

	void Start () {
	
	}

	void Update () {
	
	}

	void OnEnable() {
		// Assigned on every enable, so enabling a non-edit instance clears the flag.
		isEdit = editMenu;
		if (editMenu) {
			MainCamera.resetSize();
			Sun.setMode (1);
			Globals.castles.toEditMenu (); 
		}
	}
}

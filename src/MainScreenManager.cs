/*
 * On enable clears the edit flag and puts sun and castles into main-menu mode. On disable hides
 * the castle and resets sun and camera, unless the edit screen has set isEdit.
 */
using UnityEngine;

public class MainScreenManager : MonoBehaviour {
	void Start () {
	
	}

	void Update () {
	
	}

	void OnEnable() {
		CastleScreenManager.isEdit = false;
		Sun.setMode (0);
		Globals.castles.toMainMenu ();
	}

	void OnDisable() {
		if (CastleScreenManager.isEdit)
			return;

		Globals.castles.hideCastle ();
		Sun.setMode (0);
		MainCamera.resetSize ();
	}
}

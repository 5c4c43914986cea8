using UnityEngine;

// Base of every object that keeps data through SecurePrefs.
public abstract class SaveLoad : MonoBehaviour {
	bool loadedMode = true;

	public virtual void Start() {
		loadedMode = SecurePrefs.instance.isNormalMode();
		load();
	}

	// Reloads when SecurePrefs switches between the player's own data and a viewed player's.
	public virtual void Update() {
		bool mode = SecurePrefs.instance.isNormalMode();
		if (mode != loadedMode) {
			loadedMode = mode;
			load();
		}
	}

	// An object that is hidden (a beaten boss, a map left behind) keeps its data, as quitting only
	// reaches active objects.
	void OnDisable() {
		save();
	}

	public abstract void save();

	public abstract void load();
}

/*
 * Shows the loading view and hides it once the given number of seconds has passed, or earlier
 * through hide.
 */
using UnityEngine;

public class LoadingManager : MonoBehaviour {
	public static LoadingManager instance;
	public GameObject view;

	void Awake() {
		instance = this;
	}

	float timeout;
	void Update() {
		if (Time.unscaledTime > timeout && view.activeSelf) {
			hide ();
		}
	}

	public void show(float timeout) {
		view.SetActive (true);
		// Unscaled time keeps the timeout running when timeScale is 0.
		this.timeout = Time.unscaledTime + timeout;
	}

	public void hide() {
		view.SetActive (false);
	}
}

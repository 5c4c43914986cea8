/*
 * Animate sets the text, moves it to t when t is given, and starts a timer of duration unscaled
 * seconds; Update hides the text once the timer ends. An end of -1 means no timer is running.
 */
using UnityEngine;
using UnityEngine.UI;

// Shows "+N" or "-N" for a moment.
public class ValueChangeAnim : MonoBehaviour {
	public Text text;
	public float duration = 1.5f;
	float end = -1;

	public void Animate(int delta, Transform t) {
		// A delta of 0 shows "+0".
		text.text = (delta >= 0 ? "+" : "-") + Money.getFormated(Mathf.Abs(delta));
		if (t != null)
			text.transform.position = t.position;
		text.gameObject.SetActive(true);
		end = Time.unscaledTime + duration;
	}

	void Update() {
		if (end >= 0 && Time.unscaledTime > end) {
			text.gameObject.SetActive(false);
			end = -1;
		}
	}
}

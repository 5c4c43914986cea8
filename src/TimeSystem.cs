using UnityEngine;

// The game clock: hours run from 0 to 24 each game day.
public class TimeSystem : MonoBehaviour {
	public float dayDuration = 600; // real seconds per game day
	public float startHour = 8;
	public float nightStart = 20;
	public float nightEnd = 6;

	static TimeSystem t;
	static float clock = 8; // game hours since day 0

	void Awake() {
		t = this;
		clock = startHour;
	}

	void Update() {
		clock += Time.deltaTime * 24f / Mathf.Max(dayDuration, 0.01f);
	}

	public static float getTime() {
		return clock % 24f;
	}

	public static int getDay() {
		return (int)(clock / 24f);
	}

	public static float getTimeFactor() {
		return getTime() / 24f;
	}

	public static bool isNight() {
		float h = getTime();
		float s = t != null ? t.nightStart : 20, e = t != null ? t.nightEnd : 6;
		return s > e ? (h >= s || h < e) : (h >= s && h < e);
	}

	public static void setToDay() {
		advanceTo(t != null ? t.nightEnd : 6);
	}

	public static void setToNight() {
		advanceTo(t != null ? t.nightStart : 20);
	}

	// Moves the clock forward to the next time the hour is h.
	static void advanceTo(float h) {
		float c = getDay() * 24f + h;
		clock = c < clock ? c + 24f : c;
	}
}

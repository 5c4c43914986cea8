/*
 * Reads and writes go to PlayerPrefs in normal mode, or to an in-memory string dictionary while
 * view is set. In normal mode, each set records the key's type in a key list stored under keysKey.
 * When the value or the type changed, it uploads every recorded key to SaveCloud, unless
 * disableUpload calls are pending. Writes in view mode touch only the dictionary.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// The player's data: PlayerPrefs, uploaded to the save cloud; or another player's data while viewing.
public class SecurePrefs {
	public static SecurePrefs instance = new SecurePrefs();

	const string keysKey = "SecurePrefs.keys";
	static CultureInfo inv = CultureInfo.InvariantCulture;

	Dictionary<string, char> keys; // key -> 'i', 'f' or 's'
	/// <summary>
	/// Non-null means view mode; values are stored as invariant-culture strings.
	/// </summary>
	Dictionary<string, string> view;
	/// <summary>
	/// Counts the pending disableUpload calls; dirty marks a change made while this count was above
	/// 0.
	/// </summary>
	int uploadLock;
	bool dirty;

	public bool isNormalMode() {
		return view == null;
	}

	public void startView(Dictionary<string, string> data) {
		view = data ?? new Dictionary<string, string>();
	}

	public void stopView() {
		view = null;
	}

	public bool hasKey(string key) {
		return view != null ? view.ContainsKey(key) : PlayerPrefs.HasKey(key);
	}

	public int getInt(string key, int def = 0) {
		if (view == null)
			return PlayerPrefs.GetInt(key, def);
		string s;
		int v;
		// A missing or unparsable value gives def.
		return view.TryGetValue(key, out s) && int.TryParse(s, NumberStyles.Integer, inv, out v) ? v : def;
	}

	public float getFloat(string key, float def = 0) {
		if (view == null)
			return PlayerPrefs.GetFloat(key, def);
		string s;
		float v;
		return view.TryGetValue(key, out s) && float.TryParse(s, NumberStyles.Float, inv, out v) ? v : def;
	}

	public string getString(string key, string def = "") {
		if (view == null)
			return PlayerPrefs.GetString(key, def);
		string s;
		return view.TryGetValue(key, out s) ? s : def;
	}

	public void set(string key, int value) {
		if (view != null) {
			view[key] = value.ToString(inv);
			return;
		}
		// same is read before the write, so a set that repeats the stored value does not upload.
		bool same = PlayerPrefs.HasKey(key) && PlayerPrefs.GetInt(key) == value;
		PlayerPrefs.SetInt(key, value);
		changed(key, 'i', same);
	}

	public void set(string key, float value) {
		if (view != null) {
			// The "R" round-trip format parses back to the same float.
			view[key] = value.ToString("R", inv);
			return;
		}
		bool same = PlayerPrefs.HasKey(key) && PlayerPrefs.GetFloat(key) == value;
		PlayerPrefs.SetFloat(key, value);
		changed(key, 'f', same);
	}

	public void set(string key, string value) {
		if (view != null) {
			view[key] = value;
			return;
		}
		bool same = PlayerPrefs.HasKey(key) && PlayerPrefs.GetString(key) == value;
		PlayerPrefs.SetString(key, value);
		changed(key, 's', same);
	}

	public void disableUpload() {
		uploadLock++;
	}

	public void enableUpload() {
		// An extra enableUpload at 0 does nothing. After two disables, the deferred upload runs
		// only on the second enable.
		if (uploadLock > 0 && --uploadLock == 0 && dirty)
			upload();
	}

	Dictionary<string, char> getKeys() {
		if (keys == null) {
			keys = new Dictionary<string, char>();
			// Each line is a type letter followed by the key, for example "iscore" for the int key
			// score; lines shorter than 2 characters are skipped.
			foreach (string l in PlayerPrefs.GetString(keysKey, "").Split('\n'))
				if (l.Length > 1)
					keys[l.Substring(1)] = l[0];
		}
		return keys;
	}

	void changed(string key, char type, bool same) {
		Dictionary<string, char> k = getKeys();
		char t;
		// A new key or a changed type rewrites the key list and forces an upload, even when the
		// value is unchanged.
		if (!k.TryGetValue(key, out t) || t != type) {
			k[key] = type;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, char> e in k)
				lines.Add(e.Value + e.Key);
			PlayerPrefs.SetString(keysKey, string.Join("\n", lines));
			same = false;
		}
		if (same)
			return;
		if (uploadLock > 0)
			dirty = true;
		else
			upload();
	}

	// Sends every value this player has set to the save cloud.
	void upload() {
		dirty = false;
		Dictionary<string, string> data = new Dictionary<string, string>();
		foreach (KeyValuePair<string, char> e in getKeys()) {
			// Keys deleted from PlayerPrefs are skipped but stay in the key list.
			if (!PlayerPrefs.HasKey(e.Key))
				continue;
			if (e.Value == 'i')
				data[e.Key] = PlayerPrefs.GetInt(e.Key).ToString(inv);
			else if (e.Value == 'f')
				data[e.Key] = PlayerPrefs.GetFloat(e.Key).ToString("R", inv);
			else
				data[e.Key] = PlayerPrefs.GetString(e.Key);
		}
		PlayerPrefs.Save();
		SaveCloud.upload(SaveCloud.localId(), SaveCloud.localName(), data);
	}
}

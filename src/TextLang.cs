/*
 * Looks a key up in SmartLocalization's LanguageManager. An empty or missing translation falls
 * back to the key itself, and a null key gives an empty string.
 */
using SmartLocalization;

// A text key of the current language.
[System.Serializable]
public class TextLang {
	public string key;

	public string get() {
		return get(key);
	}

	public static string get(string key) {
		string t = lookup(key);
		return string.IsNullOrEmpty(t) ? (key ?? string.Empty) : t;
	}

	/// <summary>
	/// For example, "Monsters", ',' and "slime" look up Monsters,slime but fall back to plain
	/// slime.
	/// </summary>
	public static string get(string section, char separator, string key) {
		string t = lookup(section + separator + key);
		return string.IsNullOrEmpty(t) ? (key ?? string.Empty) : t;
	}

	static string lookup(string key) {
		return string.IsNullOrEmpty(key) ? null : LanguageManager.Instance.GetTextValue(key);
	}
}

// Stand-in for the SmartLocalization asset: texts from Data/Lang/<code>.txt ("key=value" lines) beside the running assembly.
using System;
using System.Collections.Generic;
using System.IO;

namespace SmartLocalization
{
	public class LanguageManager
	{
		static LanguageManager instance;
		public static LanguageManager Instance { get { return instance ?? (instance = new LanguageManager()); } }

		readonly Dictionary<string, string> texts = new Dictionary<string, string>();

		LanguageManager()
		{
			ChangeLanguage("en");
		}

		public void ChangeLanguage(string code)
		{
			texts.Clear();
			string path = Path.Combine(AppContext.BaseDirectory, "Data", "Lang", code + ".txt");
			if (!File.Exists(path))
				return;
			foreach (string line in File.ReadAllLines(path))
			{
				int eq = line.IndexOf('=');
				if (eq > 0)
					texts[line.Substring(0, eq)] = line.Substring(eq + 1).Replace("\\n", "\n");
			}
		}

		// Null when the current language has no text for the key.
		public string GetTextValue(string key)
		{
			string value;
			return texts.TryGetValue(key, out value) ? value : null;
		}
	}
}

// Stand-in for the save cloud: one file per player id in the SAVE_CLOUD_DIR folder (first line the name, then key=value).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

public class CloudPlayer
{
	public string id;
	public string name;
}

public static class SaveCloud
{
	static string setting(string name, string def)
	{
		string v = Environment.GetEnvironmentVariable(name);
		return string.IsNullOrEmpty(v) ? def : v;
	}

	public static string dir() { return setting("SAVE_CLOUD_DIR", "savecloud"); }
	public static string localId() { return setting("PLAYER_ID", "player1"); }
	public static string localName() { return setting("PLAYER_NAME", "Player 1"); }

	public static void upload(string id, string name, Dictionary<string, string> data)
	{
		Directory.CreateDirectory(dir());
		StringBuilder sb = new StringBuilder(escape(name) + "\n");
		foreach (KeyValuePair<string, string> kv in data)
			sb.Append(escape(kv.Key) + "=" + escape(kv.Value) + "\n");
		File.WriteAllText(Path.Combine(dir(), id + ".txt"), sb.ToString());
	}

	public static List<CloudPlayer> list()
	{
		if (!Directory.Exists(dir()))
			return new List<CloudPlayer>();
		return Directory.GetFiles(dir(), "*.txt").OrderBy(f => f, StringComparer.Ordinal).Select(f => new CloudPlayer {
			id = Path.GetFileNameWithoutExtension(f), name = unescape(File.ReadLines(f).FirstOrDefault() ?? "") }).ToList();
	}

	public static Dictionary<string, string> download(string id)
	{
		Dictionary<string, string> data = new Dictionary<string, string>();
		string path = Path.Combine(dir(), id + ".txt");
		if (!File.Exists(path))
			return data;
		foreach (string line in File.ReadLines(path).Skip(1))
		{
			int eq = line.IndexOf('=');
			if (eq >= 0)
				data[unescape(line.Substring(0, eq))] = unescape(line.Substring(eq + 1));
		}
		return data;
	}

	// '=' and line breaks never appear raw inside a key or value.
	static string escape(string s)
	{
		return (s ?? "").Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("=", "\\e");
	}

	static string unescape(string s)
	{
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < s.Length; i++)
		{
			char c = s[i];
			if (c == '\\' && i + 1 < s.Length)
			{
				c = s[++i];
				c = c == 'n' ? '\n' : c == 'r' ? '\r' : c == 'e' ? '=' : c;
			}
			sb.Append(c);
		}
		return sb.ToString();
	}
}

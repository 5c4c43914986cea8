using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The start: builds the scene, runs its frames and plays the console's commands until quit.
public static class Program {
	public static void Main() {
		Scene.Build();
		string line;
		while ((line = Console.ReadLine()) != null && Run(line, Console.Out)) { }
		Engine.Quit();
	}

	// One command line; false on quit.
	public static bool Run(string line, TextWriter o) {
		string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0)
			return true;
		GameObject g = a.Length > 1 ? Find(a[1]) : null;
		if (g == null && (a[0] is "tap" or "click" or "drag")) {
			o.WriteLine("no object " + (a.Length > 1 ? a[1] : ""));
			return true;
		}
		switch (a[0]) {
			case "tap":
				if (a.Length < 3 || !Engine.Tap(g, a[2], a.Length > 3 ? string.Join(" ", a, 3, a.Length - 3) : null))
					o.WriteLine("refused");
				break;
			case "click": Engine.Click(Camera.main.WorldToScreenPoint(g.transform.position)); break;
			case "drag": Engine.Drag(g, new Vector2(F(a, 2), F(a, 3))); break;
			case "wait": Engine.Wait(F(a, 1)); break;
			case "screen":
				foreach (Transform t in Hierarchy())
					if (Seen(t))
						foreach (Component c in t.GetComponents<Component>())
							if (Shown(c) is string s)
								o.WriteLine(Path(t) + ": " + s);
				break;
			case "quit": return false;
			default: o.WriteLine("unknown command " + a[0]); break;
		}
		return true;
	}

	// NAME#k: the k-th active object of that name, counted in screen's order.
	static GameObject Find(string name) {
		int h = name.LastIndexOf('#'), k;
		if (h < 0 || !int.TryParse(name.Substring(h + 1), out k))
			return Engine.Find(name);
		string n = name.Substring(0, h);
		return Hierarchy().Where(t => t.name == n).Select(t => t.gameObject).ElementAtOrDefault(k - 1);
	}

	// The active objects in the scene's hierarchy order: roots as made, each before its children in their order.
	static IEnumerable<Transform> Hierarchy() {
		return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).SelectMany(Tree);
	}

	static IEnumerable<Transform> Tree(Transform t) {
		return new[] { t }.Concat(t.Cast<Transform>().Where(k => k.gameObject.activeSelf).SelectMany(Tree));
	}

	// What a component shows: a text, or a picture's sprite in brackets.
	static string Shown(Component c) {
		if (c is Text t && t.enabled && !string.IsNullOrEmpty(t.text))
			return t.text.Replace("\n", " / ");
		Sprite s = c is Image i && i.enabled ? i.sprite : c is SpriteRenderer r && r.enabled ? r.sprite : null;
		return s != null ? "[" + s.name + "]" : null;
	}

	static float F(string[] a, int i) {
		return a.Length > i ? float.Parse(a[i], CultureInfo.InvariantCulture) : 0;
	}

	// A text of the world (outside the Canvas) is on the screen only where the camera looks.
	static bool Seen(Transform t) {
		Vector3 s = Camera.main.WorldToScreenPoint(t.position);
		return t.root.name == "Canvas" || s.x >= 0 && s.y >= 0 && s.x <= Screen.width && s.y <= Screen.height;
	}

	static string Path(Transform t) {
		return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
	}
}

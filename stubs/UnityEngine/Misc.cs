// Stand-in for the Unity engine's services and plain components: Debug, PlayerPrefs, Resources, Camera, Screen, Physics2D, renderers, audio, attributes, Analytics.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine {
	/// <summary>
	/// Console output, a text-file PlayerPrefs and a path registry for Resources replace the
	/// engine's services, and many members here only store a value or do nothing.
	/// </summary>
	public class SerializeField : Attribute { }
	public class HideInInspector : Attribute { }
	public class SpaceAttribute : Attribute { public SpaceAttribute(float height = 8) { } }

	public static class Debug {
		public static void Log(object m) => Console.WriteLine(m);
		public static void LogError(object m) => Console.Error.WriteLine("Error: " + m);
		public static void LogException(Exception e) => Console.Error.WriteLine("Exception: " + e);
	}

	public static class Application {
		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
	}

	// Kept in memory, loaded lazily from the PREFS_FILE setting; Save (and Engine.Quit) writes one line per key: type tag, key, value.
	public static class PlayerPrefs {
		static Dictionary<string, (char t, string v)> d;
		static string Path => Environment.GetEnvironmentVariable("PREFS_FILE") is string p && p != "" ? p : "playerprefs.txt";
		internal static void Forget() => d = null;
		static Dictionary<string, (char t, string v)> D {
			get {
				if (d != null) return d;
				d = new Dictionary<string, (char, string)>();
				if (File.Exists(Path)) foreach (var l in File.ReadAllLines(Path)) {
					var p = l.Split('\t');
					if (p.Length == 3 && p[0].Length == 1) d[Unesc(p[1])] = (p[0][0], Unesc(p[2]));
				}
				return d;
			}
		}
		static string Esc(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		static string Unesc(string s) {
			var b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
				if (s[i] == '\\' && i + 1 < s.Length) { char c = s[++i]; b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c); }
				else b.Append(s[i]);
			return b.ToString();
		}
		static string Get(string k, char t) => D.TryGetValue(k, out var e) && e.t == t ? e.v : null;
		public static int GetInt(string key, int defaultValue = 0) => Get(key, 'I') is string s ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => Get(key, 'F') is string s ? float.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Get(key, 'S') ?? defaultValue;
		public static void SetInt(string key, int value) => D[key] = ('I', value.ToString(CultureInfo.InvariantCulture));
		public static void SetFloat(string key, float value) => D[key] = ('F', value.ToString("R", CultureInfo.InvariantCulture));
		public static void SetString(string key, string value) => D[key] = ('S', value ?? "");
		public static bool HasKey(string key) => D.ContainsKey(key);
		public static void DeleteAll() => D.Clear();
		public static void Save() => File.WriteAllLines(Path, D.Select(e => e.Value.t + "\t" + Esc(e.Key) + "\t" + Esc(e.Value.v)));
	}

	public static class Resources {
		static readonly List<(string path, Object asset)> reg = new List<(string, Object)>();
		static string Norm(string p) => p.Replace('\\', '/').Trim('/');
		internal static void Forget() => reg.Clear();
		// Host-only: registers an asset under a path; a GameObject becomes a prefab asset.
		public static void Register(string path, Object asset) {
			if (asset is GameObject g) Engine.MakePrefab(g);
			reg.RemoveAll(e => e.path == Norm(path));
			reg.Add((Norm(path), asset));
		}
		public static Object Load(string path) => reg.FirstOrDefault(e => e.path == Norm(path)).asset;
		public static T Load<T>(string path) where T : Object => reg.Where(e => e.path == Norm(path)).Select(e => As<T>(e.asset)).FirstOrDefault(a => a != null);
		public static Object[] LoadAll(string path) => reg.Where(e => Norm(path) == "" || e.path.StartsWith(Norm(path) + "/")).Select(e => e.asset).ToArray();
		static T As<T>(Object o) where T : Object => o as T ?? (o is GameObject g && typeof(Component).IsAssignableFrom(typeof(T)) ? g.GetComponent(typeof(T)) as T : null);
		/// <summary>
		/// Empty body here, while Unity unloads assets that nothing references and returns an
		/// AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }
	public static class Screen {
		/// <summary>
		/// Plain writable fields fixed at 1280 by 720 in this stub, unlike Unity, where width and
		/// height are read-only properties that report the real screen.
		/// </summary>
		public static int width = 1280, height = 720, sleepTimeout = SleepTimeout.SystemSetting;
	}
	public enum CursorMode { ForceSoftware }
	public static class Cursor {
		/// <summary>
		/// Empty body: the cursor never changes in this stub.
		/// </summary>
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode mode) { }
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5;
		public Color backgroundColor = Color.black;
		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
		/// <summary>
		/// Only an orthographic camera without rotation is modelled here, while Unity also converts
		/// for rotated and perspective cameras.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 s) {
			float u = orthographicSize / (Screen.height / 2f);
			return transform.position + new Vector3((s.x - Screen.width / 2f) * u, (s.y - Screen.height / 2f) * u, s.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w) {
			float u = (Screen.height / 2f) / orthographicSize;
			Vector3 d = w - transform.position;
			return new Vector3(Screen.width / 2f + d.x * u, Screen.height / 2f + d.y * u, d.z);
		}
	}

	public class Collider2D : Behaviour {
		public Vector2 offset;
		internal virtual bool Hit(Vector2 p) => false;
	}
	public class BoxCollider2D : Collider2D {
		public Vector2 size = Vector2.one;
		internal override bool Hit(Vector2 p) {
			Vector3 s = transform.lossyScale;
			Vector2 c = (Vector2)transform.position + Vector2.Scale(offset, s), h = Vector2.Scale(size, s) / 2;
			return Math.Abs(p.x - c.x) <= Math.Abs(h.x) && Math.Abs(p.y - c.y) <= Math.Abs(h.y);
		}
	}
	public static class Physics2D {
		// The last created of the enabled colliders under the point wins.
		public static Collider2D OverlapPoint(Vector2 point) => Object.FindObjectsOfType<Collider2D>().LastOrDefault(c => c.enabled && c.Hit(point));
	}

	public class Shader : Object {
		internal static readonly Dictionary<string, Color> globals = new Dictionary<string, Color>();
		/// <summary>
		/// Always returns a new shader carrying the name, where Unity returns null when no shader
		/// has that name.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
		public static void SetGlobalColor(string name, Color c) => globals[name] = c;
	}
	public class Material : Object {
		public Shader shader;
		public Color color = Color.white;
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
		public void SetColor(string n, Color c) { if (n == "_Color") color = c; props[n] = c; }
		public void SetFloat(string n, float v) => props[n] = v;
		public void SetTextureOffset(string n, Vector2 o) => props[n + "_ST"] = o;
		public Vector2 GetTextureOffset(string n) => props.TryGetValue(n + "_ST", out var v) ? (Vector2)v : Vector2.zero;
	}
	public class Texture : Object { public int width, height; }
	public class Texture2D : Texture { public Texture2D(int width, int height) { this.width = width; this.height = height; } }
	public class Sprite : Object {
		public Rect rect;
		public Texture2D texture;
		public Sprite(string name, float width, float height) { this.name = name; rect = new Rect(0, 0, width, height); texture = new Texture2D((int)width, (int)height); }
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material;
		public int sortingOrder;
		public string sortingLayerName = "Default";
	}
	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}
	public class MeshRenderer : Renderer { }

	public class Animator : Behaviour {
		public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		/// <summary>
		/// Only records the value here, and unlike Unity no animation state changes.
		/// </summary>
		public void SetBool(string n, bool v) => bools[n] = v;
	}

	public class AudioClip : Object {
		public readonly float length; // seconds
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}
	// Plays its clip for the clip's length in real time, or on and on when it loops; no clip, no sound.
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		[NonSerialized] bool playing;
		[NonSerialized] float end;
		public bool isPlaying => playing && isActiveAndEnabled && clip != null && (loop || Time.unscaledTime < end);
		public void Play() { playing = true; end = Time.unscaledTime + (clip != null ? clip.length : 0); }
		public void Stop() => playing = false;
	}
}

namespace UnityEngine.Analytics {
	public enum AnalyticsResult { Ok }
	public static class Analytics {
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData = null) {
			// Prints the event and always returns Ok, where Unity sends it to its analytics
			// service.
			Console.WriteLine("[unity-analytics] " + customEventName + string.Concat((eventData ?? new Dictionary<string, object>()).Select(e => " " + e.Key + "=" + Convert.ToString(e.Value, CultureInfo.InvariantCulture))));
			return AnalyticsResult.Ok;
		}
	}
}

namespace UnityEngine.SocialPlatforms { internal class Placeholder { } }
namespace UnityEngine.PlayerLoop { internal class Placeholder { } }

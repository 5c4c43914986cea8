// Stand-in for the Unity engine's player loop: the host loop (Engine), messages, Instantiate/Destroy, Time, Input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine {
	public static class Engine {
		public static bool loading;
		internal static int building;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<(MonoBehaviour b, string m, float t)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static List<(Object o, float t)> doomed = new List<(Object, float)>();
		const float TapDt = 0.1f;

		public static void BeginScene() => loading = true;
		public static void EndScene() { loading = false; foreach (var g in Scene()) if (g.transform.parent is null) Sync(g); }
		public static void MakePrefab(GameObject go) { go.asset = true; foreach (Transform k in go.transform) MakePrefab(k.gameObject); }
		internal static GameObject[] Scene() => objects.Where(g => !g.asset && !g.destroyed).ToArray();
		public static GameObject Find(string name) => Scene().FirstOrDefault(g => g.name == name);

		public static void Frame(float dt) {
			Time.Advance(dt);
			var bs = new List<Behaviour>();
			var seen = new HashSet<Behaviour>();
			// Behaviours that the Starts create start too, before this frame's Updates.
			for (int n = 0; ; ) {
				foreach (var g in Scene()) foreach (var c in g.comps) if (c is Behaviour b && seen.Add(b)) bs.Add(b);
				if (n == bs.Count) break;
				for (; n < bs.Count; n++) if (bs[n].on && !bs[n].started && !bs[n].destroyed) { bs[n].started = true; Call(bs[n], "Start"); }
			}
			// Only Start and Update run in a frame here; Unity's FixedUpdate, LateUpdate and
			// rendering callbacks are never called by this loop.
			foreach (var b in bs) if (b.on && b.started && !b.destroyed) Call(b, "Update");
			foreach (var i in invokes.Where(i => i.t <= Time.time).ToArray()) {
				invokes.Remove(i);
				if (!i.b.destroyed) Call(i.b, i.m);
			}
			foreach (var d in doomed.Where(d => d.t <= Time.time).ToArray()) { doomed.Remove(d); Kill(d.o); }
			objects.RemoveAll(g => g.destroyed);
			Input.Clear();
		}
		public static void Wait(float seconds, float dt = 0.1f) { float end = Time.unscaledTime + seconds; while (Time.unscaledTime < end - 1e-4f) Frame(dt); }

		public static bool Tap(GameObject go, string method, string arg = null) {
			if (go == null || go.asset || !go.activeInHierarchy || go.GetComponents<Selectable>().Any(s => !s.interactable)) return false;
			// Where buttons are wired to this method, one of them must be shown and interactable.
			var wired = Scene().SelectMany(g => g.GetComponents<Button>()).Where(b => b.onClick.persistent.Any(p => p.method == method && (p.target as Component)?.gameObject == go)).ToList();
			if (wired.Count > 0 && !wired.Any(b => b.gameObject.activeInHierarchy && b.interactable)) return false;
			if (method == "SetActive" && arg != null) { go.SetActive(bool.Parse(arg)); Frame(TapDt); return true; }
			foreach (var c in go.comps.ToArray()) {
				var mi = Methods(c.GetType(), method).FirstOrDefault(m => m.GetParameters().Length == (arg == null ? 0 : 1));
				if (mi == null) continue;
				object[] a = null;
				if (arg != null) { Type t = mi.GetParameters()[0].ParameterType; a = new[] { t.IsEnum ? Enum.Parse(t, arg) : Convert.ChangeType(arg, t, CultureInfo.InvariantCulture) }; }
				Run(c, mi, a);
				Frame(TapDt);
				return true;
			}
			Debug.LogError("Tap: no method " + method + " on " + go.name);
			return false;
		}
		public static void Click(Vector2 screenPos) { Input.mousePosition = screenPos; Input.up = true; Frame(TapDt); }
		public static void Drag(GameObject go, Vector2 delta) {
			if (go != null && go.activeInHierarchy) {
				var e = new PointerEventData { delta = delta, position = Input.mousePosition };
				foreach (var h in go.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(e);
				foreach (var h in go.GetComponents<IDragHandler>()) h.OnDrag(e);
				foreach (var h in go.GetComponents<IEndDragHandler>()) h.OnEndDrag(e);
			}
			Frame(TapDt);
		}
		public static void Quit() { Broadcast("OnApplicationQuit", null); PlayerPrefs.Save(); }
		static void Broadcast(string m, object arg) {
			foreach (var g in Scene()) if (g.activeInHierarchy) foreach (var c in g.comps.ToArray())
				if (c is Behaviour b && b.awoken && !b.destroyed) { var mi = Pick(c.GetType(), m, arg, arg != null); if (mi != null) Run(c, mi, mi.GetParameters().Length == 1 ? new[] { arg } : null); }
		}
		public static void Reset() {
			objects.Clear(); invokes.Clear(); doomed.Clear();
			loading = false; building = 0;
			Time.Reset(); Input.Clear(); Input.mousePosition = Vector3.zero;
			Random.InitState(Environment.TickCount);
			PlayerPrefs.Forget(); Resources.Forget();
		}

		// Awake on first activation, OnEnable/OnDisable when a behaviour's live state changes.
		internal static void Sync(GameObject g, bool deep = true) {
			if (g.asset || loading || building > 0 || g.destroyed) return;
			foreach (var c in g.comps.ToArray()) if (c is Behaviour b && !b.destroyed) {
				if (!b.awoken && g.activeInHierarchy) { b.awoken = true; Call(b, "Awake"); }
				bool on = g.activeInHierarchy && b.enabled && !b.destroyed;
				if (on != b.on) { b.on = on; Call(b, on ? "OnEnable" : "OnDisable"); }
			}
			if (deep) foreach (var k in g.transform.kids.ToArray()) Sync(k.go);
		}

		internal static void Kill(Object o) {
			if (Object.Dead(o)) return;
			if (o is GameObject g) { Disable(g); g.transform.Link(null); Gone(g); }
			else if (o is Component c && !(c is Transform)) {
				if (c is Behaviour b && b.on) { b.on = false; Call(b, "OnDisable"); }
				c.go.comps.Remove(c);
				if (c is Behaviour d && d.awoken) Call(d, "OnDestroy");
				c.destroyed = true;
			} else o.destroyed = true;
		}
		static void Disable(GameObject g) {
			foreach (var c in g.comps.ToArray()) if (c is Behaviour b && b.on) { b.on = false; Call(b, "OnDisable"); }
			foreach (var k in g.transform.kids.ToArray()) Disable(k.go);
		}
		static void Gone(GameObject g) {
			foreach (var k in g.transform.kids.ToArray()) Gone(k.go);
			foreach (var c in g.comps) { if (c is Behaviour b && b.awoken) Call(b, "OnDestroy"); c.destroyed = true; }
			g.destroyed = true;
		}

		// Message methods: by name, public or private, on the type or its bases (an override counts once).
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();
		internal static MethodInfo[] Methods(Type type, string name) {
			if (cache.TryGetValue((type, name), out var r)) return r;
			var l = new List<MethodInfo>();
			for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethod && m.GetParameters().Length <= 1 && !l.Any(x => x.GetBaseDefinition() == m.GetBaseDefinition())) l.Add(m);
			return cache[(type, name)] = l.ToArray();
		}
		internal static MethodInfo Pick(Type t, string name, object arg, bool hasArg) {
			var ms = Methods(t, name);
			return (hasArg ? ms.FirstOrDefault(m => m.GetParameters().Length == 1 && (arg == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(arg))) : null)
				?? ms.FirstOrDefault(m => m.GetParameters().Length == 0);
		}
		internal static void Call(Component c, string m) { var mi = Pick(c.GetType(), m, null, false); if (mi != null) Run(c, mi, null); }
		internal static void Run(object target, MethodInfo mi, object[] args) {
			try { mi.Invoke(target, args); } catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}
		internal static void Send(GameObject g, string m, object arg, bool hasArg, SendMessageOptions o) {
			bool any = false;
			if (!Object.Dead(g)) foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour) {
				var mi = Pick(c.GetType(), m, arg, hasArg);
				if (mi != null) { any = true; Run(c, mi, mi.GetParameters().Length == 1 ? new[] { arg } : null); }
			}
			if (!any && o == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + m + " has no receiver!");
		}

		// Instantiate: deep copy of the tree; serialized fields copied, references inside the tree re-pointed at the copies.
		internal static Object Clone(Object original, Transform parent, bool stays) {
			if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = original as GameObject ?? (original as Component)?.gameObject;
			if (src is null) { var x = (Object)original.MemberwiseCopy(); x.name = original.name + "(Clone)"; return x; }
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy;
			building++;
			try {
				copy = CopyTree(src, map);
				foreach (var kv in map.ToArray()) if (kv.Key is Component c) CopyFields(c, kv.Value, map, 0);
			} finally { building--; }
			copy.name = src.name + "(Clone)";
			Transform t = copy.transform, o = src.transform;
			bool world = parent is null || stays;
			if (world) { t.localPosition = o.position; t.localRotation = o.rotation; }
			if (parent is object) t.SetParent(parent, world);
			Sync(copy);
			return (Object)map[original];
		}
		static GameObject CopyTree(GameObject g, Dictionary<object, object> map) {
			var n = new GameObject(g.name) { active = g.active, tag = g.tag, layer = g.layer };
			map[g] = n;
			foreach (var c in g.comps) {
				if (c is RectTransform) n.MakeRect();
				var d = c is Transform ? n.transform : (Component)Activator.CreateInstance(c.GetType(), true);
				if (!(c is Transform)) n.Attach(d);
				map[c] = d;
			}
			foreach (var k in g.transform.kids) CopyTree(k.go, map).transform.Link(n.transform);
			return n;
		}
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static FieldInfo[] Fields(Type type) {
			if (fieldCache.TryGetValue(type, out var r)) return r;
			var l = new List<FieldInfo>();
			for (var t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField)) || (t.Namespace ?? "").StartsWith("UnityEngine")) && Serializable(f.FieldType)) l.Add(f);
			return fieldCache[type] = l.ToArray();
		}
		static bool Plain(Type t) => t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System") && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t);
		/// <summary>
		/// Arrays and lists whose elements are themselves arrays or lists pass this test, though
		/// Unity's serializer does not serialize such nested collections.
		/// </summary>
		static bool Serializable(Type t) => t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t) || Plain(t)
			|| t.IsArray && t.GetArrayRank() == 1 && Serializable(t.GetElementType())
			|| t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
		static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth) {
			foreach (var f in Fields(src.GetType())) f.SetValue(dst, CopyVal(f.GetValue(src), map, depth));
		}
		static object CopyVal(object v, Dictionary<object, object> map, int depth) {
			switch (v) {
				case null: return null;
				case Object o: return map.TryGetValue(o, out var n) ? n : o;
				// Delegate fields are carried over, re-bound to the copy when their target is in
				// the cloned tree; Unity does not serialize delegate fields, so its clone keeps
				// whatever the new component's constructor sets.
				case Delegate d: return d.Target is Object t && map.TryGetValue(t, out var nt) ? Delegate.CreateDelegate(d.GetType(), nt, d.Method) : d;
				case ValueTuple<Object, string> w: return (CopyVal(w.Item1, map, depth) as Object, w.Item2); // a wired button's target
				case Array a:
					var r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) r.SetValue(CopyVal(a.GetValue(i), map, depth), i);
					return r;
				case IList l when v.GetType().IsGenericType:
					var nl = (IList)Activator.CreateInstance(v.GetType());
					foreach (var x in l) nl.Add(CopyVal(x, map, depth));
					return nl;
			}
			// Plain objects are copied only while depth is at most 7, counting 0 at the
			// component's own fields, and deeper ones keep the original reference; Unity's
			// serializer uses a depth limit of 10 instead.
			if (!Plain(v.GetType()) || depth > 7) return v;
			var c = New(v.GetType());
			CopyFields(v, c, map, depth + 1);
			return c;
		}
		static object New(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
			? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
		// As Unity's serializer does for a new component: null strings, arrays, lists and plain serializable classes get empty values.
		internal static void InitFields(object o, int depth) {
			if (depth > 7) return;
			foreach (var f in Fields(o.GetType())) {
				if (f.GetValue(o) != null) continue;
				Type t = f.FieldType;
				object v = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0)
					: t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) || Plain(t) ? New(t) : null;
				if (v == null) continue;
				if (Plain(t)) InitFields(v, depth + 1);
				f.SetValue(o, v);
			}
		}
	}

	public static class Time {
		public static float deltaTime, unscaledDeltaTime, time, unscaledTime, timeScale = 1;
		internal static void Advance(float dt) { unscaledDeltaTime = dt; deltaTime = dt * timeScale; time += deltaTime; unscaledTime += dt; }
		internal static void Reset() { deltaTime = unscaledDeltaTime = time = unscaledTime = 0; timeScale = 1; }
	}

	public static class Input {
		public static Vector3 mousePosition;
		internal static bool up;
		/// <summary>
		/// Only button 0 can report a release, and only during the frame that Click runs, since
		/// Frame clears the flag at its end; Unity reports every mouse button from real input.
		/// </summary>
		public static bool GetMouseButtonUp(int b) => b == 0 && up;
		internal static void Clear() => up = false;
	}
}

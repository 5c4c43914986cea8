// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Objects register with Engine, a GameObject keeps its Transform in the first component slot,
	/// and a destroyed or null Object compares equal to null, as in the engine.
	/// </summary>
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }

	public class Object {
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string _name = "";
		public virtual string name { get => _name; set => _name = value; }
		internal object MemberwiseCopy() => MemberwiseClone();
		public override string ToString() => name + " (" + GetType().Name + ")";
		internal static bool Dead(Object o) => o is null || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object x ? ReferenceEquals(this, x) : o == null && destroyed;
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

		public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, false);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays = false) where T : Object => (T)Engine.Clone(original, parent, worldPositionStays);
		public static void Destroy(Object o, float t = 0) { if (!Dead(o)) Engine.doomed.Add((o, Time.time + t)); }
		public static void DestroyImmediate(Object o) => Engine.Kill(o);
		public static T[] FindObjectsOfType<T>() where T : Object {
			var l = new List<T>();
			foreach (var g in Engine.Scene()) if (g.activeInHierarchy) foreach (var c in g.comps) if (c is T t) l.Add(t);
			return l.ToArray();
		}
	}

	public sealed class GameObject : Object {
		[NonSerialized] internal List<Component> comps = new List<Component>();
		[NonSerialized] internal bool asset, active = true;
		public string tag = "Untagged";
		public int layer;
		public GameObject(string name, params Type[] components) {
			this.name = name;
			Engine.objects.Add(this);
			Attach(new Transform());
			foreach (var t in components) AddComponent(t);
		}
		internal void Attach(Component c) { c.go = this; comps.Add(c); }
		public Transform transform => (Transform)comps[0];
		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool v) { if (active == v) return; active = v; Engine.Sync(this); }

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type t) {
			if (t == typeof(RectTransform) || typeof(EventSystems.UIBehaviour).IsAssignableFrom(t)) MakeRect();
			if (typeof(Transform).IsAssignableFrom(t)) return transform;
			var c = (Component)Activator.CreateInstance(t, true);
			Engine.InitFields(c, 0);
			Attach(c);
			Engine.Sync(this, false);
			return c;
		}
		internal void MakeRect() {
			var o = transform;
			if (o is RectTransform) return;
			var r = new RectTransform { localPosition = o.localPosition, localRotation = o.localRotation, localScale = o.localScale, go = this, p = o.p, kids = o.kids };
			comps[0] = r;
			if (o.p is object) o.p.kids[o.p.kids.IndexOf(o)] = r;
			foreach (var k in r.kids) k.p = r;
			o.destroyed = true;
		}

		public T GetComponent<T>() { foreach (var c in comps) if (c is T t) return t; return default; }
		public Component GetComponent(Type t) { foreach (var c in comps) if (t.IsInstanceOfType(c)) return c; return null; }
		public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in comps) if (c is T t) l.Add(t); return l.ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { var a = GetComponentsInChildren<T>(includeInactive); return a.Length > 0 ? a[0] : default; }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { var l = new List<T>(); Collect(l, includeInactive); return l.ToArray(); }
		void Collect<T>(List<T> l, bool inc) {
			if (!inc && !activeInHierarchy) return;
			foreach (var c in comps) if (c is T t) l.Add(t);
			foreach (var k in transform.kids) k.go.Collect(l, inc);
		}
		public T GetComponentInParent<T>(bool includeInactive = false) {
			for (var t = transform; t is object; t = t.p)
				if (includeInactive || t.go.activeInHierarchy) { var c = t.go.GetComponent<T>(); if (c != null) return c; }
			return default;
		}
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => Engine.Send(this, methodName, value, value != null, options);
		public void SendMessage(string methodName, SendMessageOptions options) => Engine.Send(this, methodName, null, false, options);
	}

	public class Component : Object {
		[NonSerialized] internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }
		public string tag { get => go.tag; set => go.tag = value; }
		public bool CompareTag(string t) => go.tag == t;
		public T GetComponent<T>() => go.GetComponent<T>();
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>(bool includeInactive = false) => go.GetComponentInParent<T>(includeInactive);
	}

	public class Behaviour : Component {
		bool _enabled = true;
		[NonSerialized] internal bool awoken, on, started;
		public bool enabled { get => _enabled; set { if (_enabled == value) return; _enabled = value; Engine.Sync(go, false); } }
		public bool isActiveAndEnabled => _enabled && go.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour {
		public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
		public static void print(object message) => Debug.Log(message);
	}

	public class Transform : Component, IEnumerable {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		[NonSerialized] internal Transform p;
		[NonSerialized] internal List<Transform> kids = new List<Transform>();
		public Transform parent { get => p; set => SetParent(value); }
		public Transform root => p is null ? this : p.root;
		internal void Link(Transform np) { p?.kids.Remove(this); p = np; np?.kids.Add(this); }
		public void SetParent(Transform parent, bool worldPositionStays = true) {
			Vector3 pos = position, sc = lossyScale;
			Quaternion rot = rotation;
			Link(parent);
			if (worldPositionStays) { position = pos; rotation = rot; localScale = Div(sc, p is null ? Vector3.one : p.lossyScale); }
			Engine.Sync(go);
		}
		public int childCount => kids.Count;
		public Transform GetChild(int i) => kids[i];
		public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();
		public bool IsChildOf(Transform t) { for (var x = this; x is object; x = x.p) if (x == t) return true; return false; }
		public int GetSiblingIndex() => p is null ? 0 : p.kids.IndexOf(this);
		public void SetSiblingIndex(int i) { if (p is null) return; p.kids.Remove(this); p.kids.Insert(Math.Clamp(i, 0, p.kids.Count), this); }

		public Vector3 position {
			get => p is null ? localPosition : p.TransformPoint(localPosition);
			set => localPosition = p is null ? value : p.InverseTransformPoint(value);
		}
		public Quaternion rotation {
			get => p is null ? localRotation : p.rotation * localRotation;
			set => localRotation = p is null ? value : Quaternion.Inverse(p.rotation) * value;
		}
		/// <summary>
		/// A plain per-axis product of the local scales here, while Unity's lossyScale also takes
		/// rotations in the hierarchy into account.
		/// </summary>
		public Vector3 lossyScale => p is null ? localScale : Vector3.Scale(p.lossyScale, localScale);
		public Vector3 TransformPoint(Vector3 v) { v = localRotation * Vector3.Scale(localScale, v) + localPosition; return p is null ? v : p.TransformPoint(v); }
		public Vector3 InverseTransformPoint(Vector3 v) { if (p is object) v = p.InverseTransformPoint(v); return Div(Quaternion.Inverse(localRotation) * (v - localPosition), localScale); }
		static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? a.x : a.x / b.x, b.y == 0 ? a.y : a.y / b.y, b.z == 0 ? a.z : a.z / b.z);
		public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self) => Turn(Quaternion.AngleAxis(angle, axis), relativeTo);
		void Turn(Quaternion q, Space s) { if (s == Space.Self) localRotation = localRotation * q; else rotation = q * rotation; }
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta = new Vector2(100, 100), anchorMin = new Vector2(.5f, .5f), anchorMax = new Vector2(.5f, .5f), pivot = new Vector2(.5f, .5f);
		/// <summary>
		/// Equals localPosition here whatever the anchors and pivot are, while Unity measures it
		/// from the anchor reference point.
		/// </summary>
		public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
		public Rect rect {
			get {
				Vector2 s = sizeDelta + (p is RectTransform r ? Vector2.Scale(anchorMax - anchorMin, r.rect.size) : Vector2.zero);
				return new Rect(-pivot.x * s.x, -pivot.y * s.y, s.x, s.y);
			}
		}
	}
}

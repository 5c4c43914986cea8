// Stand-in for the Unity engine's UI: UnityEngine.UI widgets, UnityEngine.Events, UnityEngine.EventSystems.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {
	/// <summary>
	/// Minimal UI widgets, events and drag interfaces that mostly just hold values.
	/// </summary>
	public delegate void UnityAction();

	[Serializable]
	public class UnityEvent {
		public List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction a) => calls.Add(a);
		/// <summary>
		/// Calls only the runtime listeners, over a copy of the list, while Unity also calls the
		/// persistent ones.
		/// </summary>
		public void Invoke() { foreach (var a in calls.ToArray()) a(); }
		// What the inspector wires (target object and method name); Engine.Tap presses it.
		public List<(Object target, string method)> persistent = new List<(Object, string)>();
		public void AddPersistent(Object target, string method) => persistent.Add((target, method));
	}
}

namespace UnityEngine.EventSystems {
	public class UIBehaviour : MonoBehaviour { }
	public class PointerEventData { public Vector2 delta, position; }
	public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI {
	using UnityEngine.EventSystems;
	using UnityEngine.Events;

	public class Graphic : UIBehaviour {
		public Color color = Color.white;
		public Material material;
		public RectTransform rectTransform => transform as RectTransform;
	}
	public class Text : Graphic {
		public string text = "";
	}
	public class Image : Graphic {
		public Sprite sprite;
		public float fillAmount = 1;
	}
	public class Selectable : UIBehaviour {
		public bool interactable = true;
	}
	public class Button : Selectable {
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
	public class ScrollRect : UIBehaviour, IDragHandler {
		public RectTransform content, viewport;
		// A drag moves the content with the pointer (no elasticity or inertia).
		public void OnDrag(PointerEventData e) { if (content != null) content.anchoredPosition += e.delta; }
		public Vector2 normalizedPosition;
	}
	public class LayoutElement : UIBehaviour {
		public float preferredWidth = -1;
	}
}

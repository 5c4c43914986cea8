using UnityEngine;
using UnityEngine.Events;

// What the editor wires to a page's opening and closing (an event trigger on the page).
public class PageEvents : MonoBehaviour {
	public UnityEvent opened = new UnityEvent();
	public UnityEvent closed = new UnityEvent();

	void OnEnable() { opened.Invoke(); }

	void OnDisable() { closed.Invoke(); }
}

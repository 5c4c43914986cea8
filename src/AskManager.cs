using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


/// <summary>
/// One shared yes/no prompt. Each show call replaces the text and the target. An answer clears the
/// target.
/// </summary>
public class AskManager : MonoBehaviour {
	public GameObject screen;
	public Text text;

	GameObject o;
	UnityEvent e;

	static AskManager a;
	void Awake()
	{
		a = this;
	}

	/// <summary>
	/// The GameObject target gets "Yes" or "No" through SendMessage, and it needs no receiver.
	/// </summary>
	public static void show(string text, GameObject o)
	{
		a.screen.SetActive (true);
		a.text.text = text;
		a.o = o;
		a.e = null;
	}

	/// <summary>
	/// A UnityEvent target runs only on yes. no discards it without running it.
	/// </summary>
	public static void show(string text, UnityEvent e)
	{
		a.screen.SetActive (true);
		a.text.text = text;
		a.e = e;
		a.o = null;
	}

	public void yes()
	{
		screen.SetActive (false);
		if (o != null)
			o.SendMessage ("Yes", SendMessageOptions.DontRequireReceiver);
		o = null;
		if (e != null) {
			e.Invoke ();
		}
		e = null;
	}
	public void no()
	{
		screen.SetActive (false);
		if (o != null)
			o.SendMessage ("No", SendMessageOptions.DontRequireReceiver);
		o = null;
		e = null;
	}

	/// <summary>
	/// Hides the prompt but keeps its target, so it remains set until the next show or answer.
	/// </summary>
	public static void forceHide()
	{
		a.screen.SetActive (false);
	}
}

/*
 * Shows the end-of-match banner with a localized win, lose or draw text; a win also shows the
 * formatted amount earned.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiplayerEndScreen : MonoBehaviour
{
	public Text text;

	public void showWin(int value)
	{
		show(TextLang.get("win") + " +" + Money.getFormated(value));
	}

	public void showLose()
	{
		show(TextLang.get("lose"));
	}

	public void showDraw()
	{
		show(TextLang.get("draw"));
	}

	void show(string t)
	{
		gameObject.SetActive(true);
		text.text = t;
	}
}

/*
 * Sets the wait room's status line to the localized finding or preparing text.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiplayerWaitRoomScreen : MonoBehaviour
{
	public Text text;

	public void Find()
	{
		text.text = TextLang.get("finding");
	}

	public void Prepare()
	{
		text.text = TextLang.get("preparing");
	}
}

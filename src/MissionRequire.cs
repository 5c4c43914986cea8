/*
 * Shows one row of a mission's require list. It hides itself for a null require; otherwise it
 * shows the localized name, any minimum size, progress capped at the quantity and a done mark.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionRequire : MonoBehaviour
{
	public Text nameText;
	public Text quantityText;
	public GameObject doneMark;

	public void set(MissionRequireAttr r)
	{
		gameObject.SetActive(r != null);
		if (r == null)
			return;
		if (r.type == RequireType.Item)
			nameText.text = TextLang.get("Items", ',', ItemsAttrs.get(r.name).showName);
		else
			nameText.text = TextLang.get("Monsters", ',', MonsterAttrs.get(r.name).showName);
		if (r.minSize > 0)
			nameText.text += " (" + r.minSize.ToString("F1") + "m)";
		// With 7 owned of 5 needed, the row shows 5/5.
		quantityText.text = Mathf.Min(r.count(), r.quantity) + "/" + r.quantity;
		doneMark.SetActive(r.valid());
	}
}

using UnityEngine;
using UnityEngine.UI;

// A progress bar: a fill scaled in x and/or a filled Image.
public class BarView : MonoBehaviour {
	public Transform fill;
	public Image image;

	public void Build(float value) {
		value = Mathf.Clamp01(value);
		if (fill != null)
			fill.localScale = new Vector3(value, fill.localScale.y, fill.localScale.z);
		if (image != null)
			image.fillAmount = value;
	}
}

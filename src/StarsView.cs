using UnityEngine;
using UnityEngine.UI;

// The stars (XP) an item gives.
public class StarsView : MonoBehaviour {
	public Text text;

	public void Build(int stars) {
		text.text = stars.ToString();
	}
}

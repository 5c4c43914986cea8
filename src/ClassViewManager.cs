/*
 * Fills the rank progress screen from Stars: 0 as minimum, the current rank's maxStars as maximum,
 * the stars held and the stars left. The bar width is the completion fraction times the width of
 * its parent; for example 0.25 of a 400-unit parent gives 100.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClassViewManager : MonoBehaviour {
	public static ClassViewManager instance;

	public GameObject screen;
	public Text minText;
	public Text maxText;
	public Text fillText;
	public Text emptyText;
	public RectTransform fillBar;
	public GameObject xpView;
	public GameObject maxRankView;
	public BarView barView;

	void Awake() {
		instance = this;
	}

	public void show() {
		screen.SetActive (true);

		Rank r = Stars.instance.getRank ();

		minText.text = "0";
		maxText.text = r.maxStars.ToString ();
		fillText.text = Stars.instance.stars.ToString ();
		emptyText.text = (r.maxStars - Stars.instance.stars).ToString ();

		Vector2 s = fillBar.parent.GetComponent<RectTransform> ().rect.size;
		fillBar.GetComponent<LayoutElement>().preferredWidth = Stars.instance.getPercent () * s.x;
		barView.Build (Stars.instance.getPercent ());

		// The two views are exclusive: the XP view shows below the last rank (index ranks.Length -
		// 1), the max-rank view at or above it.
		xpView.SetActive (Stars.instance.rank < Stars.instance.ranks.Length - 1);
		maxRankView.SetActive (Stars.instance.rank >= Stars.instance.ranks.Length - 1);
	}

	public void hide() {
		screen.SetActive (false);
	}
}

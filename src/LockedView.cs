using UnityEngine;

// Shows a lock while the player's rank is below rank.
public class LockedView : MonoBehaviour {
	public int rank;
	public GameObject lockView;

	void Update() {
		bool locked = Stars.instance.rank < rank;
		if (lockView.activeSelf != locked)
			lockView.SetActive(locked);
	}
}

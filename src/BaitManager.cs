/*
 * Applies bait items by name. canUse checks the item's BaitValues against day or night and against
 * the static useGroup slot for its group. use spawns a counter under view when the item has a
 * duration, logs the use by type, switches time of day for types 4 and 5, and sends a social
 * event. The static b is set in Awake, so use needs that to have run.
 */
using UnityEngine;

public class BaitManager : MonoBehaviour {
	public PotionCounter counterBase;
	public GameObject view;

	static BaitManager b;
	System.DateTime t0;
	void Awake()
	{
		b = this;
	}

	/// <summary>
	/// Type 4 is allowed only at night and type 5 only by day; any other type passes straight to
	/// the slot check, which needs the group's slot to be empty.
	/// </summary>
	public static bool canUse (string name) {
		BaitValues aa = ItemsAttrs.get (name).o.GetComponent<BaitValues> ();

		if (aa.type == 4 && !TimeSystem.isNight ())
			return false;
		if (aa.type == 5 && TimeSystem.isNight ())
			return false;

		return useGroup [aa.group] == null;
	}

	public static void use (string name) {
		BaitValues aa = ItemsAttrs.get (name).o.GetComponent<BaitValues> ();

		if (aa.duration > 0) {
			// The counter is cloned from counterBase and parented with worldPositionStays false so
			// it takes view's local layout.
			GameObject o = Instantiate (b.counterBase.gameObject);
			o.transform.SetParent (b.view.transform, false);
			o.transform.localScale = Vector3.one;
			o.transform.localRotation = Quaternion.identity;

			PotionCounter counter = o.GetComponent<PotionCounter>();
			counter.build(name);
			o.SetActive(true);
		}

		switch (aa.type) {
		case 0: Analytics.LogEvent ("Use_Potion", "Uncommon"); break;
		case 1: Analytics.LogEvent ("Use_Potion", "Rare"); break;
		case 2: Analytics.LogEvent ("Use_Potion", "Epic"); break;
		case 3: Analytics.LogEvent ("Use_Potion", "Lend"); break;
		case 4: Analytics.LogEvent ("Use_Potion", "Day");
			TimeSystem.setToDay();
			break;
		case 5: Analytics.LogEvent ("Use_Potion", "Night");
			TimeSystem.setToNight();
			break;
		case 6: Analytics.LogEvent ("Use_Potion", "Lucky"); break;
		}

        SocialController.instance.sendEvent("PLAY_GAMES_EVENT_USE_POTION", 1);

	}

	public static BaitValues inUse(int group)
	{
		return useGroup [group];
	}

	/// <summary>
	/// Ten slots indexed by BaitValues.group, so groups must lie in 0 to 9; canUse and inUse both
	/// index it.
	/// </summary>
	public static BaitValues[] useGroup = new BaitValues[10];
}

using UnityEngine;

// The castle's dragon spot: one dragon from the inventory sits here, kept across launches.
public class Heliport : SaveLoad
{
	TileObject dragon;
	bool loaded;
	bool loadedNormal; // whose data it was read from: the player's own or a viewed player's

	string key()
	{
		return "heliport." + GetComponentInParent<Castle>(true).name + "=";
	}

	// The dragon here (its GameObject is named as its item), or null.
	public TileObject get()
	{
		// A hidden castle's heliport does not update: its saved dragon is read on demand.
		if (!loaded || loadedNormal != SecurePrefs.instance.isNormalMode())
			load();
		return dragon;
	}

	// Puts one of that dragon here from the inventory and gives the previous one back.
	public void replace(string itemName)
	{
		if (!loaded)
			load();
		ItemAttrs a = ItemsAttrs.get(itemName);
		if (a == null || a.count <= 0 || !a.add(-1))
			return;
		if (dragon != null)
			ItemsAttrs.get(dragon.name).add(1);
		put(itemName);
		save();
	}

	// Shows that dragon here (none for an empty name) without touching the inventory.
	public void put(string itemName)
	{
		if (dragon != null)
			Destroy(dragon.gameObject);
		dragon = null;
		ItemAttrs a = ItemsAttrs.get(itemName);
		if (a == null)
			return;
		GameObject o = Instantiate(a.o, transform);
		o.name = itemName;
		dragon = o.GetComponent<TileObject>();
	}

	public override void save()
	{
		if (loaded)
			SecurePrefs.instance.set(key(), dragon != null ? dragon.name : "");
	}

	public override void load()
	{
		put(SecurePrefs.instance.getString(key(), ""));
		loaded = true;
		loadedNormal = SecurePrefs.instance.isNormalMode();
	}
}

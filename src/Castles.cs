using System.IO;
using UnityEngine;

// The player's castles, one shown at a time ([0] of actualCastle), and during a battle a copy of the
// opponent's castle ([1]).
public class Castles : SaveLoad
{
	public int[] actualCastle = new int[2];
	public Castle[] castles; // index = CastleValues.id
	public Transform secondPlace; // where the opponent's castle stands (at its own castle's place when null)

	Castle second;
	int mode; // 0 hidden, 1 shown, 2 shown for editing
	bool loaded;

	public Castle get()
	{
		return castles[actualCastle[0]];
	}

	public CastleValues getAttrs()
	{
		foreach (CastleValues v in CastleAttrs.attrs.castlesAttrs)
		{
			if (v.id == actualCastle[0])
				return v;
		}
		return null;
	}

	public void set(int id)
	{
		actualCastle[0] = id;
		show(mode);
		save();
	}

	public void toMainMenu()
	{
		show(1);
	}

	public void toEditMenu()
	{
		show(2);
	}

	public void hideCastle()
	{
		show(0);
	}

	void show(int mode)
	{
		this.mode = mode;
		// The others go first, so their EditableLayers leave before the shown one's join.
		for (int k = 0; k < castles.Length; k++)
		{
			if (k != actualCastle[0])
				castles[k].gameObject.SetActive(false);
		}
		foreach (EditableLayer l in get().GetComponentsInChildren<EditableLayer>(true))
			l.enabled = mode == 2;
		get().gameObject.SetActive(mode > 0);
	}

	// The current castle for the opponent: its id, the items of each floor and the dragon.
	public void toBinary(BinaryWriter w)
	{
		Castle c = get();
		w.Write(actualCastle[0]);
		foreach (MapPersistence p in c.GetComponentsInChildren<MapPersistence>(true))
			p.write(w);
		TileObject d = c.heliport != null ? c.heliport.get() : null;
		w.Write(d != null ? d.name : "");
	}

	// Builds the castle sent by toBinary in that slot, or clears it (r == null).
	public void setSecCastle(int slot, BinaryReader r)
	{
		if (second != null)
			Destroy(second.gameObject);
		second = null;
		actualCastle[slot] = -1;
		if (r == null)
			return;
		actualCastle[slot] = r.ReadInt32();
		second = Instantiate(castles[actualCastle[slot]]);
		// The copy is only a view: it neither loads nor saves, nor joins the edited floors.
		foreach (SaveLoad s in second.GetComponentsInChildren<SaveLoad>(true))
			s.enabled = false;
		foreach (EditableLayer l in second.GetComponentsInChildren<EditableLayer>(true))
			l.enabled = false;
		foreach (TileObject o in second.GetComponentsInChildren<TileObject>(true))
		{
			if (o.gameObject != second.gameObject)
				Destroy(o.gameObject);
		}
		if (secondPlace != null)
			second.transform.position = secondPlace.position;
		second.gameObject.SetActive(true);
		foreach (MapPersistence p in second.GetComponentsInChildren<MapPersistence>(true))
			p.read(r);
		string dragon = r.ReadString();
		if (second.heliport != null)
			second.heliport.put(dragon);
	}

	public bool bakeFinished()
	{
		if (second == null)
			return false;
		foreach (MapLayer l in second.GetComponentsInChildren<MapLayer>(true))
		{
			if (l.map != null && !l.loaded())
				return false;
		}
		return true;
	}

	public override void save()
	{
		if (loaded)
			SecurePrefs.instance.set("actualCastle=", actualCastle[0]);
	}

	public override void load()
	{
		actualCastle[0] = Mathf.Clamp(SecurePrefs.instance.getInt("actualCastle=", 0), 0, castles.Length - 1);
		loaded = true;
		show(mode);
	}
}

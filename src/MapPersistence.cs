using System.Collections.Generic;
using System.IO;
using UnityEngine;

// Keeps the items placed on the MapLayer of its object: preName + ".n=" their count, then for each k
// preName + "," + k + ".name=" (the item), ".i=", ".j=" and ".r=" (its place).
public class MapPersistence : SaveLoad
{
	public string preName;
	bool loaded;

	MapLayer layer
	{
		get { return GetComponent<MapLayer>(); }
	}

	// Items are kept; the layer's base tiles, containers and visiting monsters are not.
	bool kept(TileObject o)
	{
		string n = o.itemName();
		return o.GetComponent<ItemValues>() != null && System.Array.IndexOf(layer.baseTiles, n) < 0
			&& (layer.fill == null || layer.fill.name != n);
	}

	List<TileObject> objects()
	{
		List<TileObject> l = new List<TileObject>();
		if (layer.map != null)
		{
			foreach (TileObject o in layer.map)
			{
				if (o != null && kept(o))
					l.Add(o);
			}
		}
		return l;
	}

	public override void save()
	{
		if (!loaded)
			return;
		List<TileObject> l = objects();
		SecurePrefs p = SecurePrefs.instance;
		p.disableUpload();
		p.set(preName + ".n=", l.Count);
		for (int k = 0; k < l.Count; k++)
		{
			string key = preName + "," + k;
			p.set(key + ".name=", l[k].itemName());
			p.set(key + ".i=", l[k].i);
			p.set(key + ".j=", l[k].j);
			p.set(key + ".r=", l[k].r);
		}
		p.enableUpload();
	}

	public override void load()
	{
		clear();
		SecurePrefs p = SecurePrefs.instance;
		int n = p.getInt(preName + ".n=", 0);
		for (int k = 0; k < n; k++)
		{
			string key = preName + "," + k;
			place(p.getString(key + ".name=", ""), p.getInt(key + ".i="), p.getInt(key + ".j="), p.getInt(key + ".r="));
		}
		loaded = true;
	}

	// The same list for a battle opponent (Castles.toBinary / setSecCastle).
	public void write(BinaryWriter w)
	{
		List<TileObject> l = objects();
		w.Write(l.Count);
		foreach (TileObject o in l)
		{
			w.Write(o.itemName());
			w.Write(o.i);
			w.Write(o.j);
			w.Write(o.r);
		}
	}

	public void read(BinaryReader r)
	{
		clear();
		for (int k = r.ReadInt32(); k > 0; k--)
			place(r.ReadString(), r.ReadInt32(), r.ReadInt32(), r.ReadInt32());
	}

	// Removes the kept objects, giving their tiles back to the layer's fill.
	void clear()
	{
		MapLayer m = layer;
		foreach (TileObject o in objects())
		{
			int i = o.i, j = o.j;
			m.removeObject(o);
			Destroy(o.gameObject);
			if (m.fill != null)
				m.placeObject(Instantiate(m.fill.gameObject).GetComponent<TileObject>(), i, j, 0);
		}
	}

	void place(string name, int i, int j, int r)
	{
		ItemAttrs a = ItemsAttrs.get(name);
		TileObject t = a == null ? null : a.o.GetComponent<TileObject>();
		MapLayer m = layer;
		if (t == null || !m.objectInside(t, i, j, r))
			return;
		// A base tile gives way to the item.
		TileObject old = m.getObject(i, j);
		if (old != null && !kept(old))
		{
			m.removeObject(old);
			Destroy(old.gameObject);
		}
		if (!m.validObject(t, i, j, r))
			return;
		t = Instantiate(a.o).GetComponent<TileObject>();
		m.placeObject(t, i, j, r);
	}
}

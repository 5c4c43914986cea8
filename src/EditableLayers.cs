/*
 * Keeps a static registry of up to three EditableLayer components, slotted by each layer's i
 * value, plus a change flag. Layers fill their slot on enable and clear it on disable, and callers
 * poll isDirt before reading the array or the map.
 */
using UnityEngine;

public class EditableLayers : MonoBehaviour {
	private EditableLayer[] layers = new EditableLayer[3];
	private bool dirt;
	private static EditableLayers e;
	void Awake()
	{
		e = this;
	}

	static public void add(EditableLayer l)
	{
		// l.i must be 0, 1 or 2; a second layer with the same i overwrites the first.
		e.layers[l.i] = l;
		e.dirt = true;
	}

	static public void remove(EditableLayer l)
	{
		e.layers[l.i] = null;
		e.dirt = true;
	}

	static public EditableLayer[] get()
	{
		return e.layers;
	}

	static public bool isDirt()
	{
		// Reading the flag clears it, so only the first caller after a change sees true.
		if (e.dirt)
		{
			e.dirt = false;
			return true;
		}else
			return false;
	}

	static public TileMap getMap()
	{
		foreach (EditableLayer el in e.layers)
		{
			if (el != null)
				return el.GetComponent<MapLayer>().tileMap;
		}
		return null;
	}

	// Update is called once per frame
	void Update () 
	{
	}
}

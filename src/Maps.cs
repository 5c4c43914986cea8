using UnityEngine;

// The game's maps: the MapValues under this object, found by map name.
public class Maps : MonoBehaviour
{
	// The MapValues whose GameObject, or the Map beside it, has that name.
	public MapValues get(string name)
	{
		foreach (MapValues v in GetComponentsInChildren<MapValues>(true))
		{
			Map m = v.GetComponent<Map>();
			if (v.name == name || m != null && m.name == name)
				return v;
		}
		return null;
	}
}

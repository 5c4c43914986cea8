/*
 * Abstract base for one grid layer of a TileMap, holding TileObject references in map[i, j].
 * Subclasses define the placement rules. On Start the layer places the inspector-listed tiles,
 * then clones fill into every cell that validObject accepts. Lookups scan rows upward and columns
 * downward, and reach the owning TileMap through a lazily cached parent lookup.
 */
using UnityEngine;

[System.Serializable]
public class TilePlace
{
	public int i;
	public int j;
	public int r;
	public TileObject tile;
}

public abstract class MapLayer : MonoBehaviour
{
	private TileMap _tileMap;
	public string spriteLayer;
	public int layerOffset;
	[System.NonSerialized]
	public TileObject[,] map;
	[Space()]
	public TileObject fill;
	[Space()]
	public TilePlace[] tilePlace;
	[Space()]
	public string[] baseTiles;

	public TileMap tileMap
	{
		get
		{  
		   // Resolved on first read from the nearest TileMap among the parents, so a value
		   // assigned through the setter takes precedence.
		   if (_tileMap == null)
		   {
				_tileMap = GetComponentInParent<TileMap>();
			}
			return _tileMap;
		}
		set
		{
			_tileMap = value;
		}
	}

	public abstract bool validObject(TileObject o, int i, int j, int rotation);
	public abstract bool validObject(TileObject o);
	public abstract bool objectInside(TileObject o, int i, int j, int rotation);
	public abstract bool objectInside(TileObject o);
	public abstract void removeObject(TileObject o);
	public abstract void placeObject(TileObject o, int i, int j, int r);
	public abstract void moveObject(TileObject o, int i, int j);
	public abstract void rotateObject(TileObject o);

	void Start()
	{
		foreach (TilePlace place in tilePlace)
		{
			if (validObject(place.tile, place.i, place.j, place.r))
			{
				// Each entry spawns a fresh clone of its prefab; entries that fail validObject are
				// skipped without notice.
				placeObject(Instantiate(place.tile.gameObject).GetComponent<TileObject>(), place.i, place.j, place.r);
			}
		}
		if (fill != null)
		{
			for (int i = 0; i < tileMap.lines; i++)
			{
				for (int j = tileMap.cols - 1; j >= 0; j--)
				{
					if (validObject(fill, i, j, 0))
					{
						placeObject(Instantiate(fill.gameObject).GetComponent<TileObject>(), i, j, 0);
					}
				}
			}
		}
	}

	void Update()
	{
	}               

	public TileObject getObject(Vector2 p)
	{
		for (int i = 0; i < tileMap.lines; i++)
		{
			for (int j = tileMap.cols-1; j >= 0; j--)
			{
				// When objects overlap the point, the first hit in this scan order wins.
				if (map[i, j] != null && map[i, j].pointInside(p))
				{
					return map[i, j];
				}
			}
		}
		return null;
	}

	public TileObject getObject(int i, int j)
	{
		// Coordinates outside the grid yield null instead of an index exception.
		if (!tileMap.validTile(i, j))
			return null;
		return map[i, j];
	}

	public bool loaded()
	{
		for (int i = 0; i < tileMap.lines; i++)
		{
			for (int j = tileMap.cols-1; j >= 0; j--)
			{
				// Empty cells count as loaded; a single unloaded object makes the whole layer
				// report false.
				if (map[i, j] != null && !map[i, j].loaded())
				{
					return false;
				}
			}
		}
		return true;
	}
}

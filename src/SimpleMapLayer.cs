/*
 * Keeps a grid of lines x cols from the parent TileMap, which alloc creates on first need.
 * validObject accepts a tile inside the map that is empty or already holds the same object.
 * moveObject checks before it removes and places, while placeObject doesn't check and overwrites
 * whatever was on the tile.
 */
using UnityEngine;

// A layer of a TileMap holding at most one TileObject per tile.
public class SimpleMapLayer : MapLayer
{
	void Awake()
	{
		alloc();
	}

	// The grid must exist before MapLayer.Start and getObject use it.
	void alloc()
	{
		if (tileMap == null)
			tileMap = GetComponentInParent<TileMap>(true);
		if (map == null)
			map = new TileObject[tileMap.lines, tileMap.cols];
	}

	public override bool validObject(TileObject o, int i, int j, int rotation)
	{
		alloc();
		// Comparing with o lets an object count as valid on its own tile, so re-placing it in
		// place passes.
		return objectInside(o, i, j, rotation) && (map[i, j] == null || map[i, j] == o);
	}

	public override bool validObject(TileObject o)
	{
		return validObject(o, o.i, o.j, o.r);
	}

	public override bool objectInside(TileObject o, int i, int j, int rotation)
	{
		return tileMap.validTile(i, j);
	}

	public override bool objectInside(TileObject o)
	{
		return objectInside(o, o.i, o.j, o.r);
	}

	public override void removeObject(TileObject o)
	{
		if (o.map != this)
			return;
		// The tile is cleared only if it still holds o, so another object placed there stays.
		if (tileMap.validTile(o.i, o.j) && map[o.i, o.j] == o)
			map[o.i, o.j] = null;
		o.map = null;
	}

	public override void placeObject(TileObject o, int i, int j, int r)
	{
		alloc();
		o.transform.SetParent(transform, true);
		o.transform.position = tileMap.tileToPoint(i, j);
		o.i = i;
		o.j = j;
		o.map = this;
		map[i, j] = o;
		o.setRotation(r);
	}

	public override void moveObject(TileObject o, int i, int j)
	{
		if (!validObject(o, i, j, o.r))
			return;
		removeObject(o);
		placeObject(o, i, j, o.r);
	}

	public override void rotateObject(TileObject o)
	{
		// Rotations cycle: with 4 of them, r 3 goes to 0; an object without rotations keeps its r.
		if (o.rotations.Length > 0)
			o.setRotation((o.r + 1) % o.rotations.Length);
	}
}

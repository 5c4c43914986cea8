using UnityEngine;

[System.Serializable]
public class TileRotation
{
	public GameObject o; // the look of the object for this rotation
}

// An object standing on a tile of a MapLayer.
public class TileObject : MonoBehaviour
{
	public TileRotation[] rotations;
	[System.NonSerialized]
	public int i;
	[System.NonSerialized]
	public int j;
	[System.NonSerialized]
	public int r;
	[System.NonSerialized]
	public MapLayer map;

	// Shows the look of rotation r only.
	public void setRotation(int r)
	{
		this.r = r;
		for (int k = 0; k < rotations.Length; k++)
		{
			if (rotations[k].o != null)
				rotations[k].o.SetActive(k == r);
		}
	}

	public bool pointInside(Vector2 p)
	{
		if (map == null)
			return false;
		int a, b;
		map.tileMap.pointToTile(p, out a, out b);
		return a == i && b == j;
	}

	// Placed on its layer and showing its rotation's look.
	public bool loaded()
	{
		return map != null && (r >= rotations.Length || rotations[r].o == null || rotations[r].o.activeSelf);
	}

	// The item it is an instance of: its GameObject name without "(Clone)".
	public string itemName()
	{
		return name.Replace("(Clone)", "").Trim();
	}
}

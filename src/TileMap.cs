using UnityEngine;

// The grid of a map: lines x cols tiles; tile (i, j) has its centre at origin + i * lineStep + j * colStep.
public class TileMap : MonoBehaviour
{
	public int lines;
	public int cols;
	public Vector2 origin; // centre of tile (0, 0), from the transform's position
	public Vector2 lineStep = new Vector2(0, -1); // world offset of the next line
	public Vector2 colStep = new Vector2(1, 0); // world offset of the next column (isometric maps slant both)

	public Vector2 tileToOffset(int di, int dj)
	{
		return di * lineStep + dj * colStep;
	}

	public Vector2 tileToPoint(int i, int j)
	{
		return (Vector2)transform.position + origin + tileToOffset(i, j);
	}

	public void pointToTile(Vector2 p, out int i, out int j)
	{
		Vector2 d = p - (Vector2)transform.position - origin;
		float det = lineStep.x * colStep.y - lineStep.y * colStep.x;
		i = Mathf.RoundToInt((d.x * colStep.y - d.y * colStep.x) / det);
		j = Mathf.RoundToInt((lineStep.x * d.y - lineStep.y * d.x) / det);
	}

	public bool validTile(int i, int j)
	{
		return i >= 0 && i < lines && j >= 0 && j < cols;
	}
}

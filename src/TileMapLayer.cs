using UnityEngine;

// The objects layer of a map: what it places is drawn in its sprite layer, lower objects over higher ones.
public class TileMapLayer : SimpleMapLayer
{
	public override void placeObject(TileObject o, int i, int j, int r)
	{
		base.placeObject(o, i, j, r);
		foreach (Renderer s in o.GetComponentsInChildren<Renderer>(true))
		{
			if (!string.IsNullOrEmpty(spriteLayer))
				s.sortingLayerName = spriteLayer;
			s.sortingOrder = layerOffset - Mathf.RoundToInt(s.transform.position.y * 100);
		}
	}
}

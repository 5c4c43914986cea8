using UnityEngine;

// A view shown over a TileObject: o is the TileObject it sits on (the one above it when not set).
public class TileObjectUI : MonoBehaviour
{
	public TileObject o;

	void Awake()
	{
		if (o == null)
			o = GetComponentInParent<TileObject>(true);
	}
}

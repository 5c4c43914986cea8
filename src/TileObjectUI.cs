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

	// Follows o when it is not a child of it.
	void Update()
	{
		if (o != null && !transform.IsChildOf(o.transform))
			transform.position = o.transform.position;
	}
}

using UnityEngine;

// A castle of the player: its floors (MapLayers under it) and its heliport.
public class Castle : MonoBehaviour
{
	public Heliport heliport;

	public Dragon getDragon()
	{
		if (heliport == null || heliport.get() == null)
			return null;
		return heliport.get().GetComponent<Dragon>();
	}
}

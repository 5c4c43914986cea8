/*
 * Shows its renderer only while TrophyManager reports trophy i active, writing enabled only when
 * it differs.
 */
using UnityEngine;

public class Trophy : MonoBehaviour {
    public int i;
	
	void Start() {
    }
	
	void Update()
	{
		if (GetComponent<Renderer>().enabled != TrophyManager.isActive(i))
			GetComponent<Renderer>().enabled = TrophyManager.isActive(i);
	}
}

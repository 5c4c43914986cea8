using UnityEngine;


/**
 * Class that defines the behaviour of the Bait object
 */
public class BaitValues : MonoBehaviour {

	public int group;
	public float duration;
	public int type = 0;
	/// <summary>
	/// Boost defaults to 100 unless set in the Inspector.
	/// </summary>
	public int boost = 100;

	void Start () {
	}
	
}

using UnityEngine;


/**
 * Class that defines the values of a Map
 */
public class MapValues : MonoBehaviour {

	/// <summary>
	/// Not serialized, so it starts true on every run whatever the Inspector shows.
	/// </summary>
	[System.NonSerialized]
	public bool isLocked = true; //Indicates if the map is locked
	public string showName; //Name to be showed on screen
	public int dungeonLevel; //Dungeon's number
	public int price; //Price in game's currency
	public int minRank; //Minimum rank to unlock this map

}

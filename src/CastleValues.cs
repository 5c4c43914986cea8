using UnityEngine;


/**
 * Class that defines the behaviour of a Castle
 */
public class CastleValues : MonoBehaviour {

	public string name; //Name
	public int id; //ID of Castle
	public Sprite sprite; //Sprite used to render the castle (usually in MainMenu)
	public bool isSpecial; //Check if this castle gives special money
	public int value; //Money earned when the castle is beaten
	public int floors; //Number of floors
	public int capacity; //Capacity of monsters
	public int minRank; //Mininum rank to unlock this castle
	public string showName; //Name used to show on screen
	public Vector2 originOffset; //Offset to be applied on the Tile where the castlr is

	public bool noStars; //Shows no stars
	/// <summary>
	/// Not serialized: starts false every run and is set only by CastleAttrs.load.
	/// </summary>
	[System.NonSerialized]
	public bool avalible = false; //Indicates if the castle is avaiable (didnt loaded yet)
	/// <summary>
	/// Filled by CastleAttrs.get from isSpecial and value.
	/// </summary>
	[System.NonSerialized]
	public int stars = 0; //Number of stars (didnt loaded yet)

}

using UnityEngine;

/**
 * Class that defines the attributes and behaviour of an Item
 */
public class ItemAttrs {

	public string name; //Name
	public GameObject o; //GameObject used to instanciate the Item
	public int layer; //Renderer layer where the Item will be rendered
	public Sprite spriteUI; //Sprite used to render the Item on a UI
	public Sprite sprite; //Sprite used to pre-render the Item
	public int[] rankLimit; //Maximum storing capacity of this Item by the player's rank 
	public int count; //Number of Items the player have
	public int globalCount; //Number of Items the player have, including the placed ones when limited by rank
	public int maxCount = 99; //Maximum number that can the player store
	public bool specialMoney; //Indicates if this Item is a special paricle
	public int value; //Value converted to money
	public string showName; //Name used to show on screen
	public string desc; //Description used on the Store 
	public int minRank; //Minimum rank to get this Item by RNG
	public int stars; //Number of stars awarded 
	public int orderOffset; //Offset applied on top of the Y axis to ensure its rendered even if the Item have multiple GameObjects (e.g. Trees)

	public ItemType type; //Store page where the Item will be show
	/// <summary>
	/// -1 until ItemsAttrs.loadItem records which save mode the counts were read from (0 or 1).
	/// </summary>
	public int dataMode = -1;

	// Checks if the player can store a number of a certain Item
	public bool canAdd(int i) {
		// Without rankLimit, count is capped by maxCount. Otherwise globalCount, including placed
		// copies, is capped per rank.
		if (rankLimit == null || rankLimit.Length == 0) {
			// A negative i removes items, but never below zero.
			return count + i <= maxCount && count + i >= 0;
		} else {
			// rankLimit needs an entry for every reachable rank or this throws.
			int maxCap = rankLimit [Stars.instance.rank];
			return globalCount + i <= maxCap && globalCount + i >= 0;
		}
	}

	// Adds a number of this Item if it can be stored
	public bool add(int i) {
		if (canAdd (i)) {
			count += i;
			globalCount += i;
			// Stars are awarded on each successful call, whatever the sign of i.
			Stars.instance.addStars (stars, name);
			return true;
		}
		return false;
	}
}

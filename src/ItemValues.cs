using UnityEngine;

/**
 * Class that defines item attributes
 */
public class ItemValues : MonoBehaviour {

	public ItemType type; //Store page where the item will be show
	public int layer; //Renderer layer where the Item will be rendered
	public Sprite sprite; //Sprite used to render the Item on a UI
	public bool specialMoney; //Indicates if it is a special particle
	/// <summary>
	/// Scaled by Values.itemValueFactor unless specialMoney.
	/// </summary>
	public int value; //Value converted to money
	public string showName; //Name used to show on screen
	public string desc; //Description used on the Store 
	/// <summary>
	/// 0 means derive it from value, unless specialMoney.
	/// </summary>
	public int minRank; //Minimum rank to get this Item by RNG
	public int[] rankLimit; //Maximum storing capacity of this Item by the player's rank 
	public int orderOffset; //Offset applied on top of the Y axis to ensure its rendered even if the Item have multiple GameObjects (e.g. Trees)
	/// <summary>
	/// 0 or less keeps the default of 99.
	/// </summary>
	public int maxCount; //Maximum number that can the player store
	/// <summary>
	/// False gives the item 0 stars.
	/// </summary>
	public bool stars = true; //Indicates if this Item gives stars

}

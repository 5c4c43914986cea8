using UnityEngine;

public enum MonsterSection {
	A, B, C, D
}

/**
 * Class that defines the values of a Monster
 */
public class MonsterValues : MonoBehaviour {

    [System.NonSerialized]
    public static int collected;
	public string name; //Name 
	public string showName; //Name to be show on screen
	public int id; //ID
	public Sprite sprite; //Sprite
	public int rarity; //Rarity [1-10]: Common, Uncommon, Rare, Epic, Legend
	/// <summary>
	/// Used as t = rank / 5 and as an index into the rarity's ranks.
	/// </summary>
	public int rank; //Monster's rank [0-5]
	public bool night; //Indicates if the monster only appears in the night.
	public bool fixedPrice; //Indicates if the item to unlock the monster have always a certain value
	public int addValue = 0; //Add to the start value
	public int addMinNumber = 0; //Add to the minimun number of monsters when encounter
	public int addMaxNumber = 0; //Add to the maximum number of monsters when encounter
	public int addMaxHP = 0; //Add to the HP
	public MonsterSection section; //Monster's section in the Bestiary
	public int dungeonLevel; //Dungeon's number
	public bool boss; //Indicates if it is a Boss
	public bool aquatic; //Indicates if it is an Aquatic Monster
	public bool day = true; //Indicates if the monster appears during the day.
	public float minSize = 0.5f; //Smallest size
	public float maxSize = 1f; //Biggest size
	public TileObject tile; //Tile correspondent
	public string overrideDrop; //Override the default drops
	public float addDropChance; //Add to the chance of drop a key
	public EffectType effect; //Defines the effect of a monster
	public StrokeAnimType strokeAnim; //Indicates how the stroke of the bubble shoud be animated

	/// <summary>
	/// This and the non-serialized fields below are overwritten in MonsterAttrs.Awake or load, not
	/// set in the Inspector.
	/// </summary>
	[System.NonSerialized]
	public int maxHP; //Maximum monster HP
	[System.NonSerialized]
	public int resistance; //Defines the resistance [1-4] of the monster
	[System.NonSerialized]
	public float pullForce; //Defines the speed at which the bubble is pulled to the left
	[System.NonSerialized]
	public float timeout; //Defines the time between avoid the bubble escape
	[System.NonSerialized]
	public int stars; //Stars awarded when capture
	[System.NonSerialized]
	public int startValue; //Start value of the Monster
	[System.NonSerialized]
	public int value; //Current value of the Monster
	[System.NonSerialized]
	public int quantity; //Quantity of Monsters raised
	[System.NonSerialized]
	public int minNumber = 1; //Minimun number of Monsters when encounter
	[System.NonSerialized]
	public int maxNumber = 2; //Maximum number of Monsters when encounter
	[System.NonSerialized]
	public float sizeRecord; //Holds the biggest size
	[System.NonSerialized]
	public bool know; //Indicates if the Monster was already encounter
	[System.NonSerialized]
	public string drop; //Defines the Monster PowerUp
	[System.NonSerialized]
	public float dropChance; //Chance of drop a key
    [System.NonSerialized]
    public int effectLevel; //Defines the level of the effect
    [System.NonSerialized]
    public float missChance; //Probability of dodge an attack
    [System.NonSerialized]
    public float criticalChance; //Probability of deal critical damage
    [System.NonSerialized]
    public float effectChance; //Probability of defend an effect
	public float getHuntSpeed() { //raridate is 1 min to 10 rare
	    // Rarity 1 gives 0.99 and rarity 10 gives 0.90.
	    return (100 - rarity) / 100.0f;
	}

	public void add(float s) {
		// Refused once quantity reaches the current castle's capacity; know and sizeRecord are
		// then left unchanged.
		if (quantity >= Globals.castles.getAttrs().capacity) {
			MsgManager.show(TextLang.get("monster_limit"), true);
			return;
		}
		know = true;
		quantity++;
        collected++;
		sizeRecord = Mathf.Max (s, sizeRecord);
	}
	
	public bool add(int n) {
	    // All or nothing: the whole batch is refused if it would exceed capacity. sizeRecord is
	    // not touched.
	    if (quantity + n > Globals.castles.getAttrs().capacity) {
			MsgManager.show(TextLang.get("monster_limit"), true);
			return false;
		}
		know = true;
		quantity += n;
        collected += n;
		return true;
	}
	
	public void sub(int n) {
		// Floors at zero. collected is not reduced.
		quantity = Mathf.Max (0, quantity - n);
	}
}

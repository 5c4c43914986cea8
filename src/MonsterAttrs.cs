using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MonsterRankAttrs {
	public int addValue; //Add to the start value
	public int addStars; //Add to the number of stars
	public int addMinNumber; //Add to the minimun number of monsters when encounter
	public int addMaxNumber; //Add to the maximum number of monsters when encounter
	public float addDropChance; //Add to the chance of drop a key
	public int addMaxHP; //Add to the HP
}

/**
 * Class that defines a monster rarity attrs
 */
[System.Serializable]
public class MonsterRarityAttrs {
	public int value; //Start value of the rarity
	public int minNumber = 1; //Minimum number of Monster that appears when encounter
	public int maxNumber = 2; //Maximum number of Monster that appears when encounter
	public float pullForce; //Defines the speed at which the bubble is pulled to the left
	public float timeout; //Defines the time between avoid the bubble escape
	public int stars; //Stars awarded when capture
	public float prob; //Relative probability of spawn
	public Sprite layoutSprite; //Background for the Bubble
	public float dropChance; //Chance of drop a key
	public int maxHP; //Maximum monster HP
	public int resistance = 3; //Defines the resistance [1-4] of the monster
    public int effectLevel; //Defines the level of the effect
    public float effectChance = 0.3f; //Probability of defend an effect
    public float missChance = 0.1f; //Probability of dodge an attack
    public float criticalChance = 0.1f; //Probability of deal critical damage
    public MonsterRankAttrs[] ranks; //Array of all defined monster ranks
}


/**
 * Class that wraps all Monster attributes
 */
public class MonsterAttrs : SaveLoad {

	public MonsterValues[] monstersAttrs; //Array of all Monsters
	public MonsterRarityAttrs[] monsterRarityAttrs; //Array of all Monsters rarities
	public static MonsterAttrs attrs; //Singleton instance of the attrs class
	private static Dictionary<string, MonsterValues> monstersHash;
	private bool loaded; //Indicates if the attrs was already loaded

	/// <summary>
	/// Runtime stats are derived once here from rarity (1-based) and rank. Later get calls rely on
	/// them.
	/// </summary>
	void Awake() {
		attrs = this;
		foreach (MonsterValues m in monstersAttrs) {
	    	// Rank 0 to 5 maps to t from 0 to 1: rank 2 gives 0.4, so maxHP 100 to 200 becomes
	    	// 140.
	    	float t = m.rank / 5f;
			// rarity must be between 1 and the number of rarities, and the rarity's ranks needs an
			// entry for this rank.
			MonsterRarityAttrs rarity0 = monsterRarityAttrs [m.rarity - 1];
			// The next rarity is clamped, so the last rarity blends with itself.
			MonsterRarityAttrs rarity1 = monsterRarityAttrs[Mathf.Min(monsterRarityAttrs.Length-1, m.rarity)];
	    	MonsterRankAttrs rankAttrs = rarity0.ranks[m.rank];

            // Rank and per-monster bonuses are added after truncation.
            m.maxHP = (int)Mathf.Lerp(rarity0.maxHP, rarity1.maxHP, t) + rankAttrs.addMaxHP + m.addMaxHP;
			m.minNumber = (int)Mathf.Lerp(rarity0.minNumber, rarity1.minNumber, t) + rankAttrs.addMinNumber + m.addMinNumber;
			m.maxNumber = (int)Mathf.Lerp(rarity0.maxNumber, rarity1.maxNumber, t) + rankAttrs.addMaxNumber + m.addMaxNumber;
	    	// These take the base rarity's value with no blending.
	    	m.resistance = rarity0.resistance;
			m.pullForce = rarity0.pullForce;
			m.timeout = rarity0.timeout;
	    	// Tripled after the rank bonus: stars 2 to 4 at t 0.4 gives (int)2.8 = 2, plus bonus
	    	// 1, then × 3 = 9.
	    	m.stars = ((int) Mathf.Lerp(rarity0.stars, rarity1.stars, t) + rankAttrs.addStars)*3;
	    	
			m.startValue = (int)Mathf.Lerp(rarity0.value, rarity1.value, t) + rankAttrs.addValue + m.addValue;
			m.value = m.startValue;
			
			m.missChance = rarity0.missChance;
			m.criticalChance = rarity0.criticalChance;

            m.effectLevel = rarity0.effectLevel;
            m.effectChance = rarity0.effectChance;
            
	    	// Default drop is Key with a blended chance. An override drop uses only addDropChance.
	    	if (string.IsNullOrEmpty(m.overrideDrop)) {
				m.drop = "Key";
				m.dropChance = Mathf.Lerp (rarity0.dropChance, rarity1.dropChance, t) + rankAttrs.addDropChance + m.addDropChance;
	    	}
	    	else {
				m.drop = m.overrideDrop;
				m.dropChance = m.addDropChance;
	    	}
		}
	}

	/// <summary>
	/// Returns value0 whenever it is positive; only zero or below is blended.
	/// </summary>
	private float iterpolateRank(int rank, float value0, float value1)
	{
		if (value0 > 0)
			return value0;
		float t = rank / 5f;
		return Mathf.Lerp(value0, value1, t);
	}

    public override void Update()
    {
        base.Update();
        // Posts the collected total on every Update call.
        SocialController.instance.PostScore(1, MonsterValues.collected);
    }

	/**
	 * Gets a MonsterValues by it's name
	 */
	public static MonsterValues get(string name) {
		if (string.IsNullOrEmpty(name)) return null;
		// Saved quantities are loaded before the first lookup.
		if (!attrs.loaded) attrs.load ();
		// Built once. Duplicate names throw on Add, and an unknown name throws on lookup.
		if (monstersHash == null) {
			monstersHash = new Dictionary<string, MonsterValues>();
			foreach (MonsterValues m in attrs.monstersAttrs) {
				monstersHash.Add(m.name, m);
			}
		}
		return monstersHash[name];
	}
	
	/**
	 * Gets the start value of a Monster by it's name
	 */
	public static float getStartValue(string name) {
		// Returns the rarity's base value, not the monster's derived startValue.
		return getRarity(get (name).rarity).value;
	}

	/**
	 * Gets a MonsterRarityAttrs by the rarity number [1 - 10]
	 */
	public static MonsterRarityAttrs getRarity(int i) {
		// i is 1-based: rarity 1 is index 0.
		return attrs.monsterRarityAttrs[i-1];
	}

	/**
	 * Gets a MonsterRarityAttrs by the Monster name
	 */
	public static MonsterRarityAttrs getRarity(string name) {
		return attrs.monsterRarityAttrs[get (name).rarity-1];
	}

	/**
	 * Gets the relative probability of a Monster by it's name
	 */
	public static int getProb(string name) {
		float prob = getRarity(get (name).rarity).prob;
		// Rarity 5 ignores weapon rank and returns the raw probability.
		if (get (name).rarity == 5) //Last Rarity 
			return (int) prob;
		// portal will be unlock after rank 2
		if (Globals.weapons.get ().rank < get (name).rarity-1) 
			return 0;
		// factor of weapon rank
		float weaponFactor = (float) (Globals.weapons.get().rank - 1) / Globals.weapons.weapons.Length;
		return (int) (prob * (1 - weaponFactor) + 500 * weaponFactor);
	}

	/**
	 * Counts the number of Monsters that were already encountered
	 */
	public static int countKnows() {
		int num = 0;
		foreach (MonsterValues m in attrs.monstersAttrs) {
			if (m.know) num++;
		}
		return num;
	}

	/**
	 * Verifies if all Monsters were already encountered
	 */
	public static bool allKnows() {
		return countKnows () == attrs.monstersAttrs.Length;
	}

	/**
	 * Checks if all Monster of certain rarity were already encountered
	 */
	public static bool allRarity(int i) {
		foreach(MonsterValues m in attrs.monstersAttrs) {
			if (m.rarity == i && !m.know) return false;
		}
		return true;
	}
	
	public static bool oneOfEach() {
		foreach(MonsterValues m in attrs.monstersAttrs) {
			// The last rarity is excluded from the one-of-each check.
			if (m.rarity < attrs.monsterRarityAttrs.Length) {
				if (!m.know || m.quantity == 0) return false;
			}
		}
		return true;
	}
	
	public static void removeOneOfEach() {
		foreach(MonsterValues m in attrs.monstersAttrs) {
			if (m.rarity < attrs.monsterRarityAttrs.Length) {
				// sub clamps at zero, so monsters already at zero stay there.
				m.sub (1);
			}
		}
	}

	public static MonsterValues getRandomMonster(int minRarity, int maxRarity) {
		List<MonsterValues> monsters = new List<MonsterValues>();
		
		foreach (var mon in attrs.monstersAttrs) {
			if (mon.rarity >= minRarity && mon.rarity <= maxRarity) {
				monsters.Add(mon);
			}
		}
		// Random.Range excludes the upper bound. At least one monster must fall in the range, or
		// indexing the empty list throws.
		return monsters [Random.Range (0, monsters.Count)];
	}

	/**
	 * Save all Monsters data
	 */
	public override void save() {
		// Save is skipped until load has run, so defaults never overwrite saved data.
		if (!loaded) return;
		for (int i = 0; i < monstersAttrs.Length; i++) {
            // Keys use the array index, so reordering monstersAttrs moves saved progress to other
            // monsters.
            SecurePrefs.instance.set("M" + i + ".q=", monstersAttrs[i].quantity);
            SecurePrefs.instance.set("M" + i + ".k=", monstersAttrs[i].know ? 1 : 0);
            SecurePrefs.instance.set("M" + i + ".s=", monstersAttrs[i].sizeRecord);
		}
        SecurePrefs.instance.set("MonstersCollected", MonsterValues.collected);
	}

	/**
	 * Load all Monsters data
	 */
	public override void load() {
		for (int i = 0; i < monstersAttrs.Length; i++) {
            monstersAttrs[i].quantity = SecurePrefs.instance.getInt("M" + i + ".q=", 0);
            monstersAttrs[i].know = SecurePrefs.instance.getInt("M" + i + ".k=", 0) == 1 ? true : false;
            monstersAttrs[i].sizeRecord = SecurePrefs.instance.getFloat("M" + i + ".s=", 0);
		}
        MonsterValues.collected = SecurePrefs.instance.getInt("MonstersCollected", 0);
		// Set last, so save stays blocked until every value is read.
		loaded = true;
	}

}

using UnityEngine;
using System.Collections.Generic;


/**
 * Class that wraps the Effect class for an general usage
 */
public class EffectTypesAttrs : MonoBehaviour {

    public static EffectTypesAttrs instance; //Singleton instance of the class
	public Effect[] effects; //All effects registred
    private Dictionary<EffectType, Effect> hash;

	void Awake() {
		instance = this;
	}

	/**
	 * Gets an Effect by its type
	 */
	public Effect get(EffectType e) {
        // Built lazily from effects. With duplicate types, the later entry wins. A type with no
        // entry throws.
        if (hash == null)
        {
            hash = new Dictionary<EffectType, Effect>();
            foreach (Effect ef in effects)
            {
                hash[ef.effect] = ef;
            }
        }
        return hash[e];
	}

	/**
	 * Gets an EffectAttrs by its type and level
	 */
	public EffectAttrs get(EffectType e, int level) {
		// level must be a valid index into levels.
		return get (e).levels[level];
	}

	/**
	 * Gets an interpolated EffectAttrs between two level with a parameter
	 */
	public EffectAttrs get(EffectType e, int level, float t) {
		Effect ef = get (e);
		EffectAttrs attrs0 = ef.levels [level];
		// At the last level there is nothing to blend toward, so t is ignored.
		if (level >= ef.levels.Length - 1) return attrs0;
		EffectAttrs attrs1 = ef.levels [level + 1];
		// Turns are truncated: minTurns 2 to 3 at t 0.5 gives (int)2.5 = 2. Fields not listed keep
		// their defaults.
		return new EffectAttrs () {
			power = Mathf.Lerp(attrs0.power, attrs1.power, t),
			accuracy = Mathf.Lerp(attrs0.accuracy, attrs1.accuracy, t),
			minTurns = (int) Mathf.Lerp(attrs0.minTurns, attrs1.minTurns, t),
			maxTurns = (int) Mathf.Lerp(attrs0.maxTurns, attrs1.maxTurns, t)
		};
	}

	/**
	 * Gets the overdamage of a certain effect at a certain level
	 */
	public float getOverDamage(EffectType e, int level) {
        // Only Super and Fire deal overdamage; Fire also counts as poison below.
        if (e == EffectType.Super || e == EffectType.Fire)
        {
            return get(e, level).power * get(e).damageFactor;
        }
		return 0;
	}

	/**
	 * Gets the poison damage of a certain effect at a certain level
	 */
	public float getPoisonDamage(EffectType e, int level) {
        if (e == EffectType.Fire || e == EffectType.Poison || e == EffectType.Thunder)
        {
            return get(e, level).power*get(e).poisonFactor;
        }
        return 0;
	}

	/**
	 * Gets the HP override of a certain effect at a certain level
	 */
	public int getHP(EffectType e, int level, int hp) {
        if (e == EffectType.Earth)
        {
            // Raises hp by the power fraction and rounds up: hp 10 with power 0.25 gives 12.5,
            // then 13.
            return Mathf.CeilToInt(hp * (1f + get(e, level).power));
        }
		return hp;
	}

	/**
	 * Gets the Weakness of a certain effect at a certain level
	 */
	public float getWeakness(EffectType e, int level) {
        if (e == EffectType.Ice)
        {
            // Ice weakness is 1.5 times power: power 0.2 gives 0.3.
            return get(e, level).power * 1.5f;
        }
		return 0;
	}

	/**
	 * Check if certain effect sleep the damage
	 */
	public bool isSleep(EffectType e) {
		return e == EffectType.Dark || e == EffectType.Ice;
	}
}

using UnityEngine;
using System.Collections.Generic;


/**
 * Class that wraps CastleValues attr
 */
public class CastleAttrs : SaveLoad {

	public CastleValues[] castlesAttrs; //Array that stores all CastleValues
	public static CastleAttrs attrs; //Singleton instance for the attrs
	private bool loaded = false; //Indicates if the attrs has loaded yet

    private static Dictionary<string, CastleValues> castlesHash = new Dictionary<string, CastleValues>();

    /**
     * Get a CastleValues by its name
     */
    public static CastleValues get(string name) {
		// Reads saved availability before the cache is built, so stars below are set once.
		if (!attrs.loaded) attrs.load();
        // The cache is filled on the first lookup. The name must be one of the castles, or the
        // lookup throws.
        if(!castlesHash.ContainsKey(name))
        {
            for (int i = 0; i < attrs.castlesAttrs.Length; i++)
            {
                CastleValues c = attrs.castlesAttrs[i];
                // Stars are fixed at cache time from value. Castles marked noStars get 0.
                c.stars = c.noStars ? 0 : Stars.instance.getStars(c.isSpecial, c.value);
                castlesHash.Add(c.name, c);
            }
        }
		return castlesHash[name];
	}

	/**
	 * Counts how many castles are available
	 */
	public static int countAvailables() {
		int num = 0;
		for (int i = 0; i < attrs.castlesAttrs.Length; i++) {
			if (attrs.castlesAttrs[i].avalible) num++;
		}
		return num;
	}

	/**
	 * Check if all castles are availalbes
	 */
	public static bool allAvailables() {
		return countAvailables() == attrs.castlesAttrs.Length;
	}

	/**
	 * Get the first available CastleValues
	 */
	public static CastleValues firstAvail() {
		for (int i = 0; i < attrs.castlesAttrs.Length; i++) {
			if (attrs.castlesAttrs[i].avalible) return attrs.castlesAttrs[i];
		}
		// Null when no castle is available.
		return null;
	}

	void Awake() {
		// The static accessors read this instance, so they need Awake to have run.
		attrs = this;
	}

	/**
	 * Saves all CastleValues data
	 */
	public override void save() {
		// Until load has run, availability holds its defaults, so writing them would overwrite
		// saved progress.
		if (!loaded) return;
		for (int i = 0; i < castlesAttrs.Length; i++) {
            // Keys use the array index, so reordering castlesAttrs moves saved availability to
            // other castles.
            SecurePrefs.instance.set("castle" + i + ".a=", castlesAttrs[i].avalible ? 1 : 0);
		}
	}

	/**
	 * Load all CastleValues data
	 */
	public override void load() {
		loaded = true;
		for (int i = 0; i < castlesAttrs.Length; i++) {
            castlesAttrs[i].avalible = SecurePrefs.instance.getInt("castle" + i + ".a=", 0) == 1 ? true : false;
		}
	}

}

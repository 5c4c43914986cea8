/*
 * Builds item attributes on first request from prefabs under the Resources path Objects/Objects/
 * and caches them by the requested name in a static dictionary. Each get also runs loadItem, which
 * rereads the stored count whenever the SecurePrefs normal-mode flag differs from the mode that
 * item was last loaded for. For items with rank limits, the global count adds a per-name tally
 * that countItems builds once per mode from the entries under each DataProcess pre-name. save
 * writes the counts back, but only after load has set the loaded flag.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * Class that wraps the Items attributes for general usage
 */
public class ItemsAttrs : SaveLoad {

    private static Dictionary<string, ItemAttrs> itemsHash = new Dictionary<string, ItemAttrs>();
	public static ItemsAttrs attrs; //Singleton instance of the class
	private bool loaded = false; //Indicates if the attr was loaded
    /// <summary>
    /// Mode flag for the shared itemCount tally: -1 until the first tally, then 1 or 0.
    /// </summary>
    private static int dataMode = -1;
    private static Dictionary<string, int> itemCount;

    /**
	 * Gets an ItemAttrs by its name
	 */
	public static ItemAttrs get(string name) {
        if (string.IsNullOrEmpty(name)) return null;
        if (!itemsHash.ContainsKey(name))
        {
            GameObject prefab = Resources.Load("Objects/Objects/" + name.Trim()) as GameObject;
            // A missing prefab falls back to EmptyTile, but the cache key is still the requested
            // name.
            if (prefab == null) prefab = Resources.Load("Objects/Objects/" + "EmptyTile") as GameObject;

            ItemAttrs item = new ItemAttrs();
            ItemValues vals = prefab.GetComponent<ItemValues>();
            item.o = prefab;
            item.name = name;
            item.desc = vals.desc;
            // Only non-special values are scaled; value 100 with itemValueFactor 1.5 gives 150.
            item.value = vals.specialMoney ? vals.value : (int)(vals.value * Values.instance.itemValueFactor);
            item.specialMoney = vals.specialMoney;
            item.showName = vals.showName;
            item.spriteUI = vals.sprite;
            item.sprite = null;
            item.layer = vals.layer;
            item.type = vals.type;
            if (vals.minRank == 0 && !vals.specialMoney)
            {
                // Derived rank when none is set: value 10000 gives sqrt 100, times 0.18 is 18,
                // minus 4 is 14; value 400 gives floor(3.6) - 4 = -1.
                item.minRank = Mathf.FloorToInt(Mathf.Sqrt(item.value) * 0.18f) - 4;
            }
            else
            {
                item.minRank = vals.minRank;
            }
            item.rankLimit = vals.rankLimit;
            item.stars = vals.stars ? Stars.instance.getStars(item.specialMoney, item.value) : 0;
            item.orderOffset = vals.orderOffset;

            if (item.o.GetComponent<TileObject>() != null)
            {
                // Takes the sprite from the first rotation, searching child SpriteRenderers
                // including inactive ones.
                SpriteRenderer renderer = item.o.GetComponent<TileObject>().rotations[0].o.GetComponentInChildren<SpriteRenderer>(true);
                if (renderer != null) item.sprite = renderer.sprite;
            }
            if (item.spriteUI == null) item.spriteUI = item.sprite;
            if (item.spriteUI == null && item.o.GetComponent<Dragon>() != null)
            {
                item.spriteUI = item.o.GetComponentInChildren<SpriteRenderer>().sprite;
            }
            if (vals.maxCount > 0) item.maxCount = vals.maxCount;
            itemsHash.Add(name, item);
        }
        // Runs on every lookup so the counts follow mode switches, but loadItem rereads the stored
        // count only when the mode changed.
        loadItem(itemsHash[name]);
		return itemsHash[name];
	}

	void Awake() {
		attrs = this;
	}

	/**
	 * Check if the player have any item from an array of item names
	 */
	public static bool anyItem(string[] names) {
		foreach (string s in names) {
			if (get (s).count > 0) return true;
		}
		return false;
	}
	
	private static void loadItem(ItemAttrs i)
	{
	    int isNormalMode = (SecurePrefs.instance.isNormalMode() ? 1 : 0);
        // A new item starts with dataMode -1, so its first load always reads from storage.
        if (isNormalMode != i.dataMode)
        {
            SecurePrefs.instance.disableUpload();
	        i.count = Mathf.Max(0, SecurePrefs.instance.getInt("items" + i.name + ".c=", 0));
            if (i.rankLimit == null || i.rankLimit.Length == 0)
            {
                i.globalCount = i.count;
            }
            else
            {
                // Rank-limited items add the tallied entries with this name to the stored count.
                i.globalCount = i.count + countItems(i.name);
            }
            SecurePrefs.instance.enableUpload();
            i.dataMode = isNormalMode;
        }
	}
	
	private static int countItems(string name)
	{
	    int isNormalMode = (SecurePrefs.instance.isNormalMode() ? 1 : 0);
        // The tally is rebuilt from scratch only when the mode differs from the one it was last
        // built for.
        if (isNormalMode != dataMode)
        {
            itemCount = new Dictionary<string, int>();
            List<string> preNames = DataProcess.instance.getPreNames();
            foreach (string preName in preNames)
            {
                int n = SecurePrefs.instance.getInt(preName + ".n" + "=", 0);
                for (int i = 0; i < n; i++)
                {
                    string itemName = SecurePrefs.instance.getString(preName + "," + i + ".name=", string.Empty);
                    if (itemCount.ContainsKey(itemName))
                    {
                        itemCount[itemName] += 1;
                    }
                    else
                    {
                        itemCount[itemName] = 1;
                    }
                }
            }
            dataMode = isNormalMode;
        }
        if (itemCount.ContainsKey(name)) {
		    return itemCount[name];	
		}
		return 0;
	}

	/**
	 * Save all items data
	 */
	public override void save() {
		// Without this check, default zero counts could overwrite stored values before load runs.
		if (!loaded) return;
	    SecurePrefs.instance.disableUpload();
		foreach (KeyValuePair<string, ItemAttrs> e in itemsHash) {
			// Refreshes the count first so an item cached under another mode saves its current
			// mode's value.
			loadItem(e.Value);
			SecurePrefs.instance.set("items" + e.Value.name + ".c=", e.Value.count);
		}
		SecurePrefs.instance.enableUpload();
	}

	/**
	 * Load all items data
	 */
	public override void load() {
	    loaded = true;
	}

}

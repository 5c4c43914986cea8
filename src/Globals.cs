/*
 * Copies the inspector references for castles, NPCs, weapons and maps into static fields in Awake,
 * so other classes can reach them as Globals.castles and so on, but only once this Awake has run.
 * Start sets the software cursor and an optional forced language. Quitting or pausing calls save
 * on every SaveLoad object in the scene, while this class's own save and load are empty.
 */
using UnityEngine;

public class Globals : SaveLoad {
	public Castles _castles;
	public NPCS _npcs;
	public Weapons _weapons;
	public Maps _maps;

	public Texture2D cursorTex;
	public Texture2D pressCursorTex;
	public Vector2 cursorOffset;

	static Globals g;

	public static Castles castles;
	public static NPCS npcs;
	public static Weapons weapons;
	public static Maps maps;

	public bool resetGame;

	public string forceLang;
	public bool tutorialOff;
	public bool forceMissionPass;
	public bool maxMoney;
	public bool maxCoins;
	bool focusOff;
	void Awake() {
		g = this;
		castles = _castles;
		npcs = _npcs;
		weapons = _weapons;
		maps = _maps;

		// While resetGame is set, every Awake erases all PlayerPrefs.
		if (resetGame)
			PlayerPrefs.DeleteAll ();
	}

    public override void Start()
    {
        Cursor.SetCursor(cursorTex, cursorOffset, CursorMode.ForceSoftware);

        // An empty forceLang leaves the current language as it is.
        if (!string.IsNullOrEmpty(forceLang))
        {
            SmartLocalization.LanguageManager lm = SmartLocalization.LanguageManager.Instance;
            lm.ChangeLanguage(forceLang);
        }
	}

	void OnApplicationQuit() {
		// FindObjectsOfType returns only active objects, so inactive SaveLoad components are not
		// saved here.
		SaveLoad[] sl = FindObjectsOfType<SaveLoad>();
		foreach (SaveLoad saveLoad in sl) {
			saveLoad.save ();
		}
	}

	void OnApplicationPause() {
		SaveLoad[] sl = FindObjectsOfType<SaveLoad>();
		foreach (SaveLoad saveLoad in sl) {
			saveLoad.save ();
		}
	}

	public override void Update () {
		base.Update ();
	}

	public override void save () {
	}

	public override void load () {

	}

	public static Globals get() {
		return g;
	}
}

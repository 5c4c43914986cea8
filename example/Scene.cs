/*
 * Builds the whole game scene in code before the first console command is read. Build creates the
 * root objects and their components in a fixed order, fills them with a small set of data, then
 * builds the Canvas menus, the maps and the screens, and ends with one engine frame. Short maker
 * methods create named objects under a parent, so later code can look them up by name. Prefab
 * makers hand their objects to Resources.Register or Engine.MakePrefab for later loading. The
 * order of steps is load-bearing: Maps loads items that Items registered and reuses the phoenix
 * tile that Monsters stores in a static field, and Screens finds objects made by Hud, the menu
 * code and Maps through Engine.Find.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// The game's scene as the editor and its prefabs hold it, built in code with a little content; art is blank.
public static class Scene {
	/// <summary>
	/// Indexed by castle id: Castle() takes its name from here, and Castles() builds one castle
	/// object per entry in the same order, so cs.castles[k] and the CastleValues with id k describe
	/// the same castle.
	/// </summary>
	static readonly string[] castleNames = { "Cottage", "Tower", "Palace", "Fort", "Keep", "Citadel", "Fortress" };
	/// <summary>
	/// Set by Monsters() to the Phoenix tile prefab and read by Maps() for the legendary generator,
	/// so Monsters must run before Maps.
	/// </summary>
	static TileObject phoenix;
	/// <summary>
	/// Page order that Lists() indexes by: 0 furniture, 1 castles, 2 dragons, 3 potions, 4 hunt
	/// cabin, 5 keys and artifacts, 6 money packs. Only index 0 starts active, and index 6 becomes
	/// the scroll view.
	/// </summary>
	static readonly string[] shopPages = { "ShopFurniture", "ShopCastles", "ShopDragons", "ShopPotions", "ShopCabins", "ShopSpecial", "ShopMoney" };

	public static void Build() {
		Engine.BeginScene();
		// RANDOM_SEED=n makes a run repeatable; the engine seeds by the clock otherwise.
		if (Environment.GetEnvironmentVariable("RANDOM_SEED") is string seed && seed != "")
			UnityEngine.Random.InitState(int.Parse(seed));
		// Globals sits at the scene root, not under Game; later steps store the built weapons,
		// NPCs, castles and maps on it.
		Globals globals = C<Globals>("Globals", null);
		// Globals' inspector switches, from settings: GLOBALS_FORCE_LANG=code; the others tick with "1".
		globals.forceLang = Environment.GetEnvironmentVariable("GLOBALS_FORCE_LANG");
		globals.resetGame = On("GLOBALS_RESET_GAME");
		globals.tutorialOff = On("GLOBALS_TUTORIAL_OFF");
		globals.maxMoney = On("GLOBALS_MAX_MONEY");
		globals.maxCoins = On("GLOBALS_MAX_COINS");
		globals.forceMissionPass = On("GLOBALS_FORCE_MISSION_PASS");
		// A plain root that groups the data and manager objects created below it.
		Transform game = G("Game", null);
		C<Values>("Values", game).itemValueFactor = 1;
		// The player gets one blank sprite and its starting HP, MP and MP fill rate.
		Player pl = C<Player>("Player", game);
		pl.sprites = new[] { Spr("player") };
		pl.startHP = 30; pl.startMP = 12; pl.mpFillRate = 0.2f;
		C<ItemsAttrs>("ItemsAttrs", game);
		// Items() registers every item under Objects/Objects/NAME; Maps() later loads GoldCabin
		// and HuntCabin from there, so this call must come before Maps.
		Items();
		CastleAttrs ca = C<CastleAttrs>("CastleAttrs", game);
		// Arguments after the id are value, gems flag, floors, capacity and minimum rank. For
		// example, Castle(ca, 1, 8000, false, 2, 40, 2) makes Tower at 8000 with the gems flag
		// off, 2 floors, capacity 40 and rank 2. The floor counts, 1 for Cottage and 2 for the
		// rest, match the floor layers Castles() builds.
		ca.castlesAttrs = new[] { Castle(ca, 0, 0, false, 1, 20, 0), Castle(ca, 1, 8000, false, 2, 40, 2), Castle(ca, 2, 30, true, 2, 60, 0),
			Castle(ca, 3, 20000, false, 2, 60, 3), Castle(ca, 4, 60, true, 2, 80, 3), Castle(ca, 5, 50000, false, 2, 100, 4), Castle(ca, 6, 100, true, 2, 120, 5) };
		// Besides the monster data, this sets the static phoenix tile that Maps() needs.
		Monsters(C<MonsterAttrs>("MonsterAttrs", game));
		Effects(C<EffectTypesAttrs>("EffectTypesAttrs", game));
		// Weapons() and Npcs() return the component they were given, so it can be filled and
		// stored on Globals in one statement.
		globals._weapons = Weapons(C<Weapons>("Weapons", game));
		globals._npcs = Npcs(C<NPCS>("NPCS", game));
		DataProcess dp = C<DataProcess>("DataProcess", game);
		// These thirteen names are exactly the preName values Castles() gives its floor layers.
		// Each is a castle name plus a floor index: one floor for Cottage and two for each of the
		// other six, in castleNames order.
		dp.floorsPreNames = new[] { "Cottage0", "Tower0", "Tower1", "Palace0", "Palace1", "Fort0", "Fort1", "Keep0", "Keep1", "Citadel0", "Citadel1",
			"Fortress0", "Fortress1" };
		// Only World is built with a MapPersistence layer, and its preName is the map's own name,
		// which is why this list holds just World.
		dp.mapsPreNames = new[] { "World" };
		C<Analytics>("Analytics", game);
		C<ImageRequestManager>("ImageRequestManager", game);
		C<TimeSystem>("TimeSystem", game);
		Sun sun = C<Sun>("Sun", game);
		sun.waterColor = new Color(0.3f, 0.5f, 0.8f);
		Color night = new Color(0.25f, 0.3f, 0.6f), dusk = new Color(1, 0.7f, 0.5f);
		// Keys run from 0.2 to 0.86 along the gradient: night up to 0.2, dusk at 0.25, white from
		// 0.3 to 0.78, dusk again at 0.82, and night from 0.86 on. The alpha key array is left
		// empty.
		sun.colors.SetKeys(new[] { new GradientColorKey(night, 0.2f), new GradientColorKey(dusk, 0.25f), new GradientColorKey(Color.white, 0.3f),
			new GradientColorKey(Color.white, 0.78f), new GradientColorKey(dusk, 0.82f), new GradientColorKey(night, 0.86f) }, new GradientAlphaKey[0]);
		// Each ambient sound gets a blank clip of the given seconds; the rooster's 3-second clip
		// does not loop.
		Ambient<SoundEvent>("Rooster", game, 3, false).time = 6;
		SoundRandom birds = Ambient<SoundRandom>("Birds", game, 2, false);
		birds.t0 = 6; birds.t1 = 20; birds.minDelay = 5; birds.maxDelay = 15;
		// Crickets loop over a 4-second clip and take the birds' t0/t1 pair reversed (20 and 6).
		// They also carry a SoundFade with speed 0.5 on the same object.
		SoundTimeFade crickets = Ambient<SoundTimeFade>("Crickets", game, 4, true);
		crickets.gameObject.AddComponent<SoundFade>().speed = 0.5f;
		crickets.t0 = 20; crickets.t1 = 6;
		Manager manager = C<Manager>("Manager", game);
		C<EditableLayers>("EditableLayers", game);
		ContainerManager cm = C<ContainerManager>("ContainerManager", game);
		// The chest is a clickable tile prefab. Its Container gets two rewards: 500 with the gems
		// flag off and 1 with it on.
		cm.containerBase = Tile("Chest");
		cm.containerBase.gameObject.AddComponent<Container>().rewards = new[] { Reward(false, 500), Reward(true, 1) };
		cm.spawnDelay = 60;
		Sounds so = C<Sounds>("Sounds", game);
		// Both sounds are children of Sounds and are reached through these fields, not by search.
		so.buySellFailed = C<AudioSource>("BuyFailedSound", so.transform);
		so.buySellSuccess = C<AudioSource>("BuySound", so.transform);
		// ScreenState's music is a looping 60-second clip with a SoundFade of speed 1, made by
		// Music().
		C<ScreenState>("ScreenState", game).music = Music("MainMusic", game);
		// Fountain is one of the items registered by Items() above.
		SubscribeManager.instance.itemName = "Fountain";

		// Program's click and screen commands project positions through Camera.main, which is
		// found by the MainCamera tag set here. z = -10 keeps the camera ten units behind the z =
		// 0 plane.
		Camera cam = C<Camera>("MainCamera", null);
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -10);
		cam.gameObject.AddComponent<MainCamera>();
		// Castles is a root outside the Canvas, so Program's screen command lists a castle's texts
		// only while that castle is active and its position projects inside the screen.
		globals._castles = Castles();

		// Everything under this root counts as on screen for Program's screen command, wherever it
		// is placed.
		Transform ui = G("Canvas", null);
		Hud(ui);
		MenuManager mm = B<MenuManager>("MenuManager", ui);
		Transform main = G("MainMenu", ui);
		main.gameObject.AddComponent<MainScreenManager>();
		main.gameObject.AddComponent<CastleScreenManager>();
		// All menus except MainMenu start inactive; MenuManager.menus below lists which object
		// each menu shows.
		Transform map = G("MapMenu", ui, false);
		MapScreen ms = map.gameObject.AddComponent<MapScreen>();
		ms.buttons = G("MapButtons", map).gameObject;
		Transform shop = G("ShopMenu", ui, false);
		Transform coll = G("CollectionMenu", ui, false);
		Transform edit = G("EditMenu", ui, false);
		edit.gameObject.AddComponent<CastleScreenManager>().editMenu = true;
		Transform social = G("SocialMenu", ui, false);
		Transform[] pages = new Transform[shopPages.Length];
		for (int k = 0; k < pages.Length; k++)
			pages[k] = C<ShowHideArea>(shopPages[k], shop, k == 0).transform;
		ScrollRect sr = pages[6].gameObject.AddComponent<ScrollRect>();
		pages[6] = sr.content = (RectTransform)sr.transform; // the scroll view made it a RectTransform
		// The viewport is a sibling of the pages under ShopMenu, sized 1280 by 300.
		sr.viewport = C<RectTransform>("ShopMoneyViewport", shop);
		sr.viewport.sizeDelta = new Vector2(1280, 300);
		Resources.Register("loading", Spr("loading"));
		// Enabling the money page calls FreeCoinManager.show and disabling it calls hide, so that
		// manager follows the page being open.
		PageEvents pe = sr.gameObject.AddComponent<PageEvents>();
		pe.opened.AddListener(FreeCoinManager.show);
		pe.closed.AddListener(FreeCoinManager.hide);
		Text cs = Tx("CollectionStars", coll);
		// The lambda reads DataProcess's star count each time this object is enabled, so the
		// figure is recomputed on every enable, not fixed at build time.
		cs.gameObject.AddComponent<PageEvents>().opened.AddListener(() => cs.text = DataProcess.instance.countStars().ToString());
		// Subpage order that Lists() indexes by: 0 castles, 1 weapons (a captioned text rather
		// than a ShowHideArea), 2 bestiary, 3 dragons, 4 inventory. Only the first starts active.
		Transform[] colls = { C<ShowHideArea>("MyCastles", coll).transform, V("WeaponsPage", coll, "Weapons", false).transform,
			C<ShowHideArea>("Bestiary", coll, false).transform, C<ShowHideArea>("MyDragons", coll, false).transform, C<ShowHideArea>("Inventory", coll, false).transform };
		colls[2].gameObject.AddComponent<MonsterMenuManager>();
		// Menu indexes: 0 main, 1 map, 2 shop with its seven pages, 3 collection with its five
		// subpages, 4 edit, 5 social. mapMenu must equal the map menu's index, here 1.
		mm.menus = new[] { Menu(main), Menu(map), Menu(shop, pages), Menu(coll, colls), Menu(edit), Menu(social) };
		mm.mapMenu = 1;
		// Lists finds the MonsterAttrs object by name to make one bestiary row per monster, so the
		// monster data must exist first.
		Lists(pages, colls);

		// Maps sit under the map menu inside the Canvas, so the screen command treats their texts
		// as on screen.
		Transform maps = G("Maps", map);
		globals._maps = maps.gameObject.AddComponent<Maps>();
		mm.mapsRoot = maps;
		Maps(maps, ms.buttons.transform);
		// Screens looks up MapMenu, MainMenu, MenuManager, Money, ShopMenu and MultiplayerMap by
		// name, so it has to follow Hud, the menu code and Maps().
		Screens(ui, social, manager);
		// After EndScene, one frame of 0.02 seconds runs before Program reads its first command.
		Engine.EndScene();
		Engine.Frame(0.02f);
	}

	// ---- makers
	static Sprite Spr(string n) { return new Sprite(n, 64, 64); }

	/// <summary>
	/// The behaviour T shares one object with its AudioSource, so the sound and its controller are
	/// created and found together.
	/// </summary>
	static T Ambient<T>(string n, Transform p, float seconds, bool loop) where T : Component {
		return Sound(n, p, seconds, loop).gameObject.AddComponent<T>();
	}

	// A sound and its clip (blank) of that many seconds.
	static AudioSource Sound(string n, Transform p, float seconds, bool loop) {
		AudioSource a = C<AudioSource>(n, p);
		// The blank clip is named after the object.
		a.clip = new AudioClip(n, seconds);
		a.loop = loop;
		return a;
	}

	/// <summary>
	/// Only the exact string "1" turns a switch on; an unset variable, "0", "true" or "yes" all
	/// leave it off.
	/// </summary>
	static bool On(string setting) { return Environment.GetEnvironmentVariable(setting) == "1"; }

	/// <summary>
	/// Core maker that most others build on. The object is parented with worldPositionStays false,
	/// so its local transform is kept relative to the parent. Its active state is set before T is
	/// added.
	/// </summary>
	static T C<T>(string n, Transform p, bool on = true) where T : Component {
		GameObject g = new GameObject(n);
		if (p != null)
			g.transform.SetParent(p, false);
		// An inactive child is left out of Program's hierarchy walk together with its whole
		// subtree, so the screen command and NAME#k lookups skip it.
		g.SetActive(on);
		return g.AddComponent<T>();
	}

	// A UI button: its object holds the method the press calls.
	static T B<T>(string n, Transform p, bool on = true) where T : Component {
		T c = C<T>(n, p, on);
		c.gameObject.AddComponent<Button>();
		return c;
	}

	/// <summary>
	/// A plain grouping object; callers parent children to the returned Transform or take its
	/// gameObject.
	/// </summary>
	static Transform G(string n, Transform p, bool on = true) { return C<Transform>(n, p, on); }

	static Text Tx(string n, Transform p, string s = "", bool on = true) {
		// The text defaults to empty, and Program's screen command skips empty texts, so such a
		// label stays out of listings until its owner fills it.
		Text t = C<Text>(n, p, on);
		t.text = s;
		return t;
	}

	// A view with a caption.
	static GameObject V(string n, Transform p, string s, bool on = true) { return Tx(n, p, s, on).gameObject; }

	/// <summary>
	/// The sprite is named after the object, so the screen command prints this image as [object
	/// name].
	/// </summary>
	static Image Im(string n, Transform p) {
		Image i = C<Image>(n, p);
		i.sprite = Spr(n);
		return i;
	}

	static SoundFade Music(string n, Transform p) {
		// A looping 60-second blank clip with a SoundFade of speed 1 on the same object.
		SoundFade f = Sound(n, p, 60, true).gameObject.AddComponent<SoundFade>();
		f.speed = 1;
		return f;
	}

	static MoneyView Price(string n, Transform p) {
		// The price text gets a MoneyView and two hidden marks as children, n.coin captioned coins
		// and n.gem captioned gems.
		Text t = Tx(n, p);
		MoneyView m = t.gameObject.AddComponent<MoneyView>();
		m.text = t;
		m.coinMark = V(n + ".coin", t.transform, "coins", false);
		m.gemMark = V(n + ".gem", t.transform, "gems", false);
		return m;
	}

	static StarsView Xp(string n, Transform p) {
		Text t = Tx(n, p);
		StarsView s = t.gameObject.AddComponent<StarsView>();
		s.text = t;
		return s;
	}

	static MonsterView MView(string n, Transform p) {
		// Monster view: four images whose sprites are named after their objects, plus a name text.
		MonsterView v = C<MonsterView>(n, p);
		v.spriteImage = Im(n + ".sprite", v.transform);
		v.backImage = Im(n + ".back", v.transform);
		v.dayImage = Im(n + ".day", v.transform);
		// The day and night images also carry a Text, so the screen command prints both the sprite
		// and the word day or night for that object when they are enabled.
		v.dayImage.gameObject.AddComponent<Text>().text = "day";
		v.nightImage = Im(n + ".night", v.transform);
		v.nightImage.gameObject.AddComponent<Text>().text = "night";
		v.nameText = Tx(n + ".name", v.transform);
		return v;
	}

	/// <summary>
	/// Submenus are kept as GameObjects in the order given; with no submenus the array is empty.
	/// </summary>
	static MenuManager.Menu Menu(Transform root, params Transform[] subs) {
		return new MenuManager.Menu { root = root.gameObject, submenus = Array.ConvertAll(subs, s => s.gameObject) };
	}

	/// <summary>
	/// The gems flag is stored in the reward's coin field.
	/// </summary>
	static MissionRewardAttr Reward(bool gems, int value) { return new MissionRewardAttr { coin = gems, value = value }; }

	static MissionRequireAttr Req(RequireType t, string n, int q) { return new MissionRequireAttr { type = t, name = n, quantity = q }; }

	// ---- prefabs
	static TileObject Tile(string n, bool click = true) {
		// Tile prefab: a root TileObject with a child SpriteRenderer as its single rotation and a
		// label showing its own name. It gets a BoxCollider2D on the root only when click is true.
		// It is placed at the scene root and handed to Engine.MakePrefab.
		TileObject t = C<TileObject>(n, null);
		SpriteRenderer r = C<SpriteRenderer>(n + ".look", t.transform);
		r.sprite = Spr(n);
		t.rotations = new[] { new TileRotation { o = r.gameObject } };
		if (click)
			t.gameObject.AddComponent<BoxCollider2D>();
		Tx(n + ".label", t.transform, n);
		Engine.MakePrefab(t.gameObject);
		return t;
	}

	/// <summary>
	/// With tile false the item is a bare root object with no look, collider or TileObject. Either
	/// way it gets ItemValues with showName as the lowercase name and desc as that plus _desc (Sofa
	/// gives sofa and sofa_desc), and it is registered for Resources.Load under
	/// Objects/Objects/NAME.
	/// </summary>
	static GameObject Item(string n, ItemType type, int value, bool gems, int minRank, bool tile = true, bool stars = true) {
		GameObject g = tile ? Tile(n).gameObject : new GameObject(n);
		ItemValues v = g.AddComponent<ItemValues>();
		v.type = type;
		v.value = value;
		v.specialMoney = gems;
		v.minRank = minRank;
		v.stars = stars;
		v.showName = n.ToLower();
		v.desc = n.ToLower() + "_desc";
		v.sprite = Spr(n);
		Resources.Register("Objects/Objects/" + n, g);
		return g;
	}

	static void Items() {
		// EmptyTile passes stars false; tile and stars otherwise default to true.
		Item("EmptyTile", ItemType.Others, 0, false, 1, true, false);
		Item("Sofa", ItemType.LivingRoom, 500, false, 0);
		Item("Bed", ItemType.Bed, 5, true, 0);
		// The Statue's rankLimit has ten entries.
		Item("Statue", ItemType.Others, 1000, false, 1).GetComponent<ItemValues>().rankLimit = new[] { 1, 1, 2, 2, 3, 3, 4, 4, 5, 5 };
		Item("Fountain", ItemType.Others, 10, true, 0);
		Item("Throne", ItemType.Others, 20, true, 3);
		Item("RedDragon", ItemType.Others, 2000, false, 1).AddComponent<Dragon>();
		Item("BlueDragon", ItemType.Others, 3, true, 1).AddComponent<Dragon>();
		Cabin("HuntCabin", "Full!");
		HuntCabinObject gold = Cabin("GoldCabin", "Gold ready!");
		gold.convertToMoney = true;
		gold.GetComponent<ItemValues>().stars = false;
		Bait("LegendPotion", 800, 0, 60, 3);
		Bait("NightPotion", 300, 1, 0, 5);
		Bait("DayPotion", 300, 1, 3, 4);
		Bait("LuckyPotion", 300, 3, 60, 6);
		// Potions, powerups, Key and Artifact pass tile false, so they have no TileObject.
		// LifePotion and ManaPotion set oneUse false, and the type numbers 3, 4 and 0 are kept as
		// given.
		PowerupValues life = Item("LifePotion", ItemType.Others, 200, false, 0, false).AddComponent<PowerupValues>();
		life.type = 3;
		life.oneUse = false;
		PowerupValues mana = Item("ManaPotion", ItemType.Others, 200, false, 0, false).AddComponent<PowerupValues>();
		mana.type = 4;
		mana.oneUse = false;
		Item("PowerBoost", ItemType.Others, 400, false, 0, false).AddComponent<PowerupValues>().type = 0;
		Item("Key", ItemType.Others, 1, true, 0, false, false);
		Item("Artifact", ItemType.Others, 2, true, 0, false, false);
	}

	/// <summary>
	/// Cabins are tile items priced 1500 with minimum rank 1. They need tile true, because the next
	/// line reads the root's TileObject.
	/// </summary>
	static HuntCabinObject Cabin(string n, string full) {
		HuntCabinObject h = Item(n, ItemType.Others, 1500, false, 1).AddComponent<HuntCabinObject>();
		h.o = h.GetComponent<TileObject>();
		h.i = h.j = 1;
		h.lines = h.cols = 3;
		h.huntSpeed = 30;
		// The UI child holds a bar and two hidden captions: the full text passed in, and a
		// no-monsters text.
		HuntCabinUI hu = C<HuntCabinUI>(n + "UI", h.transform);
		hu.bar = G(n + "Bar", hu.transform).gameObject;
		hu.fullText = V(n + "Full", hu.transform, full, false);
		hu.fullText.AddComponent<Button>().onClick.AddPersistent(h, "unload"); // shown only when full
		hu.noMonstersText = V(n + "Empty", hu.transform, "No monsters here", false);
		return h;
	}

	/// <summary>
	/// Each bait is a non-tile item with boost fixed at 2; group, duration and type are passed
	/// through. For example, NightPotion gets value 300, group 1, duration 0 and type 5.
	/// </summary>
	static void Bait(string n, int value, int group, float duration, int type) {
		BaitValues b = Item(n, ItemType.Others, value, false, 0, false).AddComponent<BaitValues>();
		b.group = group;
		b.duration = duration;
		b.type = type;
		b.boost = 2;
	}

	// ---- data
	static CastleValues Castle(CastleAttrs a, int id, int value, bool gems, int floors, int capacity, int minRank) {
		// Each CastleValues is another component on the CastleAttrs object. Its name and showName
		// both come from castleNames[id], so id must lie in 0 to 6 or the lookup throws.
		CastleValues c = a.gameObject.AddComponent<CastleValues>();
		c.name = c.showName = castleNames[id];
		c.id = id;
		c.value = value;
		c.isSpecial = gems;
		c.floors = floors;
		c.capacity = capacity;
		c.minRank = minRank;
		// Only a zero value sets noStars, which among the seven castles means Cottage.
		c.noStars = value == 0;
		c.sprite = Spr(c.name);
		return c;
	}

	static void Monsters(MonsterAttrs a) {
		// Five rarity entries from r = 0 to 4, using integer division. r = 2 gives value 100·3·3 =
		// 900, minNumber 1 + 2/2 = 2, maxNumber 3, maxHP 20, stars 3, prob 100/3 = 33, dropChance
		// 0.5 and effectLevel 2/3 = 0. r = 4 gives 2500, 3, 4, 32, 5, 20, 0.7 and 1.
		a.monsterRarityAttrs = new MonsterRarityAttrs[5];
		for (int r = 0; r < 5; r++) {
			// Each rarity has six rank entries whose addStars equals their index, 0 to 5.
			MonsterRankAttrs[] ranks = new MonsterRankAttrs[6];
			for (int k = 0; k < ranks.Length; k++)
				ranks[k] = new MonsterRankAttrs { addStars = k };
			a.monsterRarityAttrs[r] = new MonsterRarityAttrs { value = 100 * (r + 1) * (r + 1), minNumber = 1 + r / 2, maxNumber = 2 + r / 2, maxHP = 8 + 6 * r,
				stars = r + 1, prob = 100 / (r + 1), dropChance = 0.3f + 0.1f * r, effectLevel = r / 3, ranks = ranks, layoutSprite = Spr("rarity" + r) };
		}
		// This order fixes the indexes used below and matches the name list in Monster(), so each
		// monster's id equals its position: Slime 0 through Stormbird 7.
		a.monstersAttrs = new[] {
			Monster(a, "Slime", 1, 0, EffectType.Poison, MonsterSection.A),
			Monster(a, "Goblin", 2, 1, EffectType.Fire, MonsterSection.A),
			Monster(a, "Wolf", 3, 2, EffectType.Ice, MonsterSection.B),
			Monster(a, "Troll", 4, 0, EffectType.Earth, MonsterSection.C),
			Monster(a, "Phoenix", 5, 0, EffectType.Fire, MonsterSection.D),
			Monster(a, "Minotaur", 4, 3, EffectType.Dark, MonsterSection.D),
			Monster(a, "Eel", 2, 2, EffectType.Water, MonsterSection.B),
			Monster(a, "Stormbird", 3, 1, EffectType.Thunder, MonsterSection.C) };
		// In this array, m[2] is Wolf, m[3] Troll, m[4] Phoenix and m[5] Minotaur.
		MonsterValues[] m = a.monstersAttrs;
		m[2].night = true;
		m[2].day = false;
		// Troll's drop is overridden to Artifact, with addDropChance 1.
		m[3].overrideDrop = "Artifact";
		m[3].addDropChance = 1;
		// The phoenix tile is a clickable tile prefab; its MapButton listener, added below, is
		// attached to the prefab itself.
		m[4].tile = phoenix = Tile("PhoenixTile");
		m[4].addMinNumber = 8; // the legendary bird hits hard
		m[4].addMaxNumber = 10;
		phoenix.gameObject.AddComponent<MapButton>().onClick.AddListener(() => MonsterCatchManager.startHunt("Phoenix"));
		// Minotaur is the boss, with sizes from 2 to 3.
		m[5].boss = true;
		m[5].minSize = 2;
		m[5].maxSize = 3;
	}

	static MonsterValues Monster(MonsterAttrs a, string n, int rarity, int rank, EffectType e, MonsterSection s) {
		// Each MonsterValues is another component on the MonsterAttrs object. id is the name's
		// position in a fixed list, so a name absent from that list would get -1.
		MonsterValues m = a.gameObject.AddComponent<MonsterValues>();
		m.name = n;
		m.showName = n.ToLower();
		m.id = Array.IndexOf(new[] { "Slime", "Goblin", "Wolf", "Troll", "Phoenix", "Minotaur", "Eel", "Stormbird" }, n);
		m.rarity = rarity;
		m.rank = rank;
		m.effect = e;
		m.section = s;
		m.sprite = Spr(n);
		return m;
	}

	static void Effects(EffectTypesAttrs a) {
		// power is indexed by each EffectType's integer value, so those values must all lie in 0
		// to 8 or the lookup throws. Level two multiplies level one's power by 1.5 (0.3 becomes
		// 0.45), raises accuracy from 0.8 to 0.9, and moves turns from 1–2 to 2–3.
		EffectType[] types = (EffectType[])Enum.GetValues(typeof(EffectType));
		float[] power = { 0, 0.5f, 0.3f, 0.2f, 0.25f, 0.25f, 0.2f, 0, 0.3f };
		a.effects = Array.ConvertAll(types, t => new Effect { effect = t, sprite = Spr("effect" + t), levels = new[] {
			new EffectAttrs { power = power[(int)t], accuracy = 0.8f, minTurns = 1, maxTurns = 2 },
			new EffectAttrs { power = power[(int)t] * 1.5f, accuracy = 0.9f, minTurns = 2, maxTurns = 3 } } });
	}

	static Weapons Weapons(Weapons w) {
		// Sword and Staff each get a primary and a secondary skill; Sword's primary sets no mana
		// cost.
		w.weapons = new[] {
			Weapon(w, "Sword", 0, 1, 2, 4, new WeaponSkill { name = "skill_slash", accuracy = 0.95f, effect = EffectType.Super },
				new WeaponSkill { name = "skill_fire", mana = 4, accuracy = 0.8f, effect = EffectType.Fire, effectLevel = 1 }),
			Weapon(w, "Staff", 1, 2, 3, 6, new WeaponSkill { name = "skill_ice", mana = 2, accuracy = 0.9f, effect = EffectType.Ice },
				new WeaponSkill { name = "skill_heal", mana = 5, accuracy = 0.9f, effect = EffectType.Water, effectLevel = 1 }) };
		return w;
	}

	/// <summary>
	/// The price is 3000 × id, so Sword (id 0) costs 0 and Staff 3000. The night range is the day
	/// range plus one (Sword 2–4 by day, 3–5 by night), and rank and minRank get the same value.
	/// </summary>
	static Weapon Weapon(Weapons ws, string n, int id, int rank, int min, int max, WeaponSkill a, WeaponSkill b) {
		Weapon w = ws.gameObject.AddComponent<Weapon>();
		w.name = n;
		w.showName = n.ToLower();
		w.desc = new TextLang { key = n.ToLower() + "_desc" };
		w.id = id;
		w.rank = w.minRank = rank;
		w.value = 3000 * id;
		w.dayMin = min;
		w.dayMax = max;
		w.nightMin = min + 1;
		w.nightMax = max + 1;
		w.sprite = Spr(n);
		w.primary = a;
		w.secondary = b;
		return w;
	}

	static NPCS Npcs(NPCS n) {
		// One NPC with two missions. The first asks for two Slimes and rewards 0 with the gems
		// flag off. The second asks for one Goblin, rewards 3 with the flag on, and names a
		// special Goblin with power 1.5 and life 2.
		n.npcs = new[] { new NPC { sprite = Spr("hermit"), valueAmmount = 500, missions = new[] {
			new MissionAttrs { nameText = "slime_hunt", text = "slime_hunt_desc", requires = new[] { Req(RequireType.Monster, "Slime", 2) }, reward = Reward(false, 0) },
			new MissionAttrs { nameText = "goblin_king", text = "goblin_king_desc", requires = new[] { Req(RequireType.Monster, "Goblin", 1) }, reward = Reward(true, 3),
				specialMonster = "Goblin", specialMonsterName = "goblin_king_name", specialMonsterPower = 1.5f, specialMonsterLife = 2 } } } };
		return n;
	}

	// ---- castles: index = CastleValues.id; each floor a layer kept under its preName
	static Castles Castles() {
		// Castles is a root object holding every castle plus a second place for an opponent's
		// castle.
		Castles cs = C<Castles>("Castles", null);
		cs.secondPlace = G("OpponentCastlePlace", cs.transform);
		// The second place sits 12 units to the right of the origin.
		cs.secondPlace.position = new Vector3(12, 0, 0);
		cs.castles = new Castle[castleNames.Length];
		for (int k = 0; k < cs.castles.Length; k++) {
			string n = castleNames[k];
			// Every castle starts inactive and gets a 4×5 TileMap with origin (-2, 1.5).
			Castle c = C<Castle>(n, cs.transform, false);
			TileMap tm = c.gameObject.AddComponent<TileMap>();
			tm.lines = 4;
			tm.cols = 5;
			tm.origin = new Vector2(-2, 1.5f);
			// Castle 0, Cottage, gets one floor and the others two. Each floor's preName is the
			// castle name plus its index (Tower0, Tower1), and its sprite layer is Floor0 or
			// Floor1.
			for (int f = 0; f < (k == 0 ? 1 : 2); f++) {
				Transform fl = G(n + "Floor" + f, c.transform);
				fl.gameObject.AddComponent<MapPersistence>().preName = n + f;
				fl.gameObject.AddComponent<TileMapLayer>().spriteLayer = "Floor" + f;
				fl.gameObject.AddComponent<EditableLayer>().i = f;
			}
			c.heliport = C<Heliport>(n + "Heliport", c.transform);
			c.heliport.transform.localPosition = new Vector3(3.5f, -2, 0);
			cs.castles[k] = c;
		}
		return cs;
	}

	// ---- maps: under the map menu, one shown at a time
	static Map MapObj(Transform p, string n, int level, bool persist) {
		// Maps start inactive. Map.dungeonLevel is one less than MapValues.dungeonLevel, floored
		// at 0: World (0) gives 0 and 0, Dungeon1 gives 0 and 1, Dungeon2 gives 1 and 2.
		Map m = C<Map>(n, p, false);
		m.name = n;
		m.dungeonLevel = Mathf.Max(0, level - 1);
		MapValues v = m.gameObject.AddComponent<MapValues>();
		v.showName = "map_" + n.ToLower();
		v.dungeonLevel = level;
		TileMap tm = m.gameObject.AddComponent<TileMap>();
		// Every map is a 6×8 grid with origin (-3.5, 2.5), so tile rows run 0 to 5 and columns 0
		// to 7.
		tm.lines = 6;
		tm.cols = 8;
		tm.origin = new Vector2(-3.5f, 2.5f);
		GameObject l = G(n + "Objects", m.transform).gameObject;
		// Only a persisting map gets a MapPersistence, keyed by the map's name.
		if (persist)
			l.AddComponent<MapPersistence>().preName = n;
		m.objects = l.AddComponent<TileMapLayer>();
		return m;
	}

	// A thing on a map at tile (i, j) that a tap on the world reaches.
	static T Spot<T>(string n, Map m, int i, int j) where T : Component {
		// The spot is a child of the map, positioned by the map's own tileToPoint, with a
		// collider, a look child and a label child in that order.
		T c = C<T>(n, m.transform);
		c.transform.position = m.GetComponent<TileMap>().tileToPoint(i, j);
		c.gameObject.AddComponent<BoxCollider2D>();
		C<SpriteRenderer>(n + ".look", c.transform).sprite = Spr(n);
		Tx(n + ".label", c.transform, n);
		// It takes its tile on the map's objects layer, so nothing is placed over it.
		TileObject t = c.gameObject.AddComponent<TileObject>();
		t.i = i; t.j = j; t.map = m.objects;
		TileMap tm = m.GetComponent<TileMap>();
		// The layer's grid is made on the first spot placed on this map, sized lines × cols.
		// Indexes outside 0–5 and 0–7 throw, and a second spot on the same tile replaces the first
		// in the grid.
		if (m.objects.map == null) m.objects.map = new TileObject[tm.lines, tm.cols];
		m.objects.map[i, j] = t;
		return c;
	}

	static void Hunt(string n, Map m, int i, int j, string monster) {
		// Each hunt spot's button starts a hunt for the monster name captured by its own lambda.
		Spot<MapButton>(n, m, i, j).onClick.AddListener(() => MonsterCatchManager.startHunt(monster));
	}

	static void Door(string n, Map m, int j, bool prev) {
		// Doors sit in row 0, at the column given.
		DungeonDoorButton d = Spot<DungeonDoorButton>(n, m, 0, j);
		// Spot gives a door exactly one Text, its label, so this search finds that label even
		// while the map is inactive and attaches the caption updater to it.
		d.GetComponentInChildren<Text>(true).gameObject.AddComponent<DoorLabel>();
		d.prev = prev;
		// The door's only SpriteRenderer is Spot's look child.
		d.renderer = d.GetComponentInChildren<SpriteRenderer>(true);
		d.lockSprite = Spr("doorLocked");
		d.unlockSprite = Spr("doorOpen");
	}

	// The door's caption, bound to its getText as the editor's label is.
	class DoorLabel : MonoBehaviour {
		/// <summary>
		/// The caption is recomputed from the parent door each time the label is enabled, not set
		/// once at build.
		/// </summary>
		void OnEnable() { GetComponent<Text>().text = GetComponentInParent<DungeonDoorButton>().getText(); }
	}

	static void Maps(Transform maps, Transform buttons) {
		// World is the only persisting map, which matches DataProcess.mapsPreNames.
		Map w = MapObj(maps, "World", 0, true);
		TileMapLayer objs = (TileMapLayer)w.objects;
		// Both loads need Items() to have registered the cabins; the one GoldCabin tile serves two
		// placements.
		TileObject gold = ((GameObject)Resources.Load("Objects/Objects/GoldCabin")).GetComponent<TileObject>();
		// The second gold cabin sits in the corner without monsters (bottom right).
		objs.tilePlace = new[] { new TilePlace { i = 2, j = 2, tile = ((GameObject)Resources.Load("Objects/Objects/HuntCabin")).GetComponent<TileObject>() },
			new TilePlace { i = 1, j = 6, tile = gold }, new TilePlace { i = 4, j = 7, tile = gold } };
		// Area one covers rows 0–2 over all 8 columns and area two covers rows 3–5 over columns
		// 0–5. Rows 3–5 of columns 6–7 therefore have no monsters, which is where tile (4, 7)
		// lies.
		w.gameObject.AddComponent<MonsterMap>().areas = new[] {
			new MonsterMap.Area { i = 0, j = 0, lines = 3, cols = 8, monsters = new[] { "Slime", "Goblin" } },
			new MonsterMap.Area { i = 3, j = 0, lines = 3, cols = 6, monsters = new[] { "Slime", "Wolf", "Troll" } } };
		// The area layer is filled with the non-clickable AreaTile. AreaMap links it with the
		// World objects layer, which the hunt-cabin map also uses.
		SimpleMapLayer area = C<SimpleMapLayer>("WorldArea", w.transform);
		area.fill = Tile("AreaTile", false);
		AreaMap am = w.gameObject.AddComponent<AreaMap>();
		am.areaMap = area;
		am.objectsMap = objs;
		w.gameObject.AddComponent<HuntCabinsMap>().map = objs;
		// The phoenix tile from Monsters() is the only legendary; it is placed through the World
		// objects layer, with prob 0.3.
		LendaryMonsterGenerator lg = w.gameObject.AddComponent<LendaryMonsterGenerator>();
		lg.lendaries = new[] { phoenix };
		lg.objects = objs;
		lg.prob = 0.3f;
		// Clouds come from one root-level prefab with an origin child and a look. They move over
		// World's TileMap at speeds from 0.5 to 1 and intervals from 8 to 15.
		CloudGenerator cg = C<CloudGenerator>("WorldClouds", w.transform);
		Cloud cloud = C<Cloud>("Cloud", null);
		cloud.origin = G("Cloud.origin", cloud.transform).gameObject;
		C<SpriteRenderer>("Cloud.look", cloud.transform).sprite = Spr("cloud");
		Engine.MakePrefab(cloud.gameObject);
		cg.baseCloud = new[] { cloud };
		cg.map = w.GetComponent<TileMap>();
		cg.minSpeed = 0.5f;
		cg.maxSpeed = 1;
		cg.minInterval = 8;
		cg.maxInterval = 15;
		DialogButton npc = Spot<DialogButton>("Hermit", w, 0, 0);
		npc.dialogNew = V("HermitNew", npc.transform, "!", false);
		// Dungeon1 is the name MapObj gives the first dungeon below.
		Spot<MapButton>("DungeonGate", w, 0, 7).onClick.AddListener(() => MenuManager.instance.goMapMenu("Dungeon1"));
		ClickTile tree = Spot<ClickTile>("OldTree", w, 5, 0);
		tree.gameObject.AddComponent<Shake>();
		// Child 0 of a spot is its look SpriteRenderer, because Spot adds the look before the
		// label, so Wind goes on the look.
		Wind wind = tree.transform.GetChild(0).gameObject.AddComponent<Wind>();
		wind.intensity = 0.3f;
		wind.frequency = 2;
		Water water = C<Water>("Water", w.transform);
		water.gameObject.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Water"));
		water.speed = new Vector2(1, 0.5f);
		water.m = 0.05f;
		water.m2 = 0.02f;
		// The hunt spots take free tiles; none shares a tile with the Hermit (0, 0), the gate (0,
		// 7), the tree (5, 0) or another spot.
		Hunt("SlimeNest", w, 1, 4, "Slime");
		Hunt("GoblinCamp", w, 3, 4, "Goblin");
		Hunt("WolfDen", w, 5, 5, "Wolf");
		Hunt("TrollCave", w, 5, 7, "Troll");
		Hunt("EelPond", w, 3, 1, "Eel");
		Hunt("StormPeak", w, 1, 2, "Stormbird");

		// Dungeon1 points back to World and on to Dungeon2, with keys 1, artifacts 1 and the
		// Minotaur as boss.
		Map d1 = MapObj(maps, "Dungeon1", 1, false);
		d1.prevDungeon = "World";
		d1.nextDungeon = "Dungeon2";
		d1.keys = 1;
		d1.artifacts = 1;
		// 5 is the index of trophy_minotaur in the trophy list Screens() builds.
		d1.bossTrophy = 5;
		d1.bossMonsterName = "Minotaur";
		d1.bossSprite = Spr("Minotaur");
		Door("Dungeon1Back", d1, 0, true);
		Door("Dungeon1Next", d1, 7, false);
		Spot<DungeonBossButton>("Dungeon1Boss", d1, 3, 4);
		Hunt("Dungeon1Goblins", d1, 2, 2, "Goblin");

		Map d2 = MapObj(maps, "Dungeon2", 2, false);
		d2.prevDungeon = "Dungeon1";
		// Dungeon2's next map is World, so the chain World, Dungeon1, Dungeon2 loops back. It sets
		// no boss name and uses the door sprite as bossSprite.
		d2.nextDungeon = "World";
		d2.keys = 2;
		d2.bossSprite = Spr("door");
		Door("Dungeon2Back", d2, 0, true);
		Door("Dungeon2Next", d2, 7, false);
		Hunt("Dungeon2Trolls", d2, 3, 3, "Troll");

		// Screens() finds this map by name to add the give-up button and the arena's page events.
		Map mp = MapObj(maps, "MultiplayerMap", 0, false);
		Hunt("ArenaSlimes", mp, 2, 2, "Slime");
		Hunt("ArenaWolves", mp, 3, 5, "Wolf");

		// The BaitManager lives among the map buttons, and its potion counter is a root-level
		// prefab with a time text and an image.
		BaitManager bm = C<BaitManager>("BaitManager", buttons);
		bm.view = G("PotionCounters", buttons).gameObject;
		bm.counterBase = C<PotionCounter>("PotionCounter", null);
		bm.counterBase.timeText = Tx("PotionCounter.time", bm.counterBase.transform);
		bm.counterBase.image = Im("PotionCounter.image", bm.counterBase.transform);
		Engine.MakePrefab(bm.counterBase.gameObject);
		Transform baits = C<ShowHideArea>("BaitList", buttons).transform;
		// The four names match the baits made in Items(). Each row is a button whose name, image
		// and count children are named after the row object.
		foreach (string n in new[] { "LegendPotion", "NightPotion", "DayPotion", "LuckyPotion" }) {
			BaitUseItem r = B<BaitUseItem>("Use" + n, baits);
			r.name = n;
			r.nameText = Tx(r.gameObject.name + ".name", r.transform);
			r.image = Im(r.gameObject.name + ".image", r.transform);
			r.quantityText = Tx(r.gameObject.name + ".count", r.transform);
		}
	}

	// ---- the HUD: money, gems, rank
	static void Hud(Transform ui) {
		// The HUD stays active under the Canvas, and Screens() later finds Money in it by name.
		Transform hud = G("Hud", ui);
		Money m = B<Money>("Money", hud);
		m.text = Tx("MoneyText", m.transform);
		m.valuechange = Change("MoneyChange", m.transform);
		m.moneyPerCoin = 1000;
		PremiumMoney p = B<PremiumMoney>("Gems", hud);
		p.text = Tx("GemsText", p.transform);
		p.valuechange = Change("GemsChange", p.transform);
		Stars s = B<Stars>("Stars", hud);
		// Ten ranks, all left at their defaults.
		s.ranks = new Rank[10];
		for (int k = 0; k < s.ranks.Length; k++)
			s.ranks[k] = new Rank();
		s.starCoins = 0.5f;
		s.view = G("StarsView", s.transform).gameObject;
		s.numberText = Tx("Rank", s.view.transform);
		s.text = Tx("StarsText", s.view.transform);
		s.bar = C<BarView>("StarsBar", s.view.transform);
		s.bar.fill = G("StarsBarFill", s.bar.transform);
		// The +XP caption starts hidden.
		s.earnAnim = V("StarsEarned", s.transform, "+XP", false);
		s.sound = s.gameObject.AddComponent<AudioSource>();
	}

	static ValueChangeAnim Change(string n, Transform p) {
		// A value-change animation with a hidden, initially empty text child.
		ValueChangeAnim a = C<ValueChangeAnim>(n, p);
		a.text = Tx(n + "Text", a.transform, "", false);
		return a;
	}

	// ---- the lists of the shop and the collection
	static void Lists(Transform[] shop, Transform[] coll) {
		// Furniture rows go on shop page 0.
		foreach (string n in new[] { "Sofa", "Bed", "Statue", "Fountain", "Throne" })
			ShopRow(n, shop[0]);
		foreach (string n in castleNames) {
			// Each castle gets a shop row on page 1 and a select row on collection subpage 0. The
			// shop row's buy caption calls buy on the row, and a LockedView shows its locked
			// caption.
			CastleItem r = B<CastleItem>("Shop" + n, shop[1]);
			r.name = n;
			r.nameText = Tx("Shop" + n + ".name", r.transform);
			r.image = Im("Shop" + n + ".image", r.transform);
			r.moneyView = Price("Shop" + n + ".price", r.transform);
			r.starsView = Xp("Shop" + n + ".xp", r.transform);
			r.floorsText = Tx("Shop" + n + ".floors", r.transform);
			r.limitText = Tx("Shop" + n + ".limit", r.transform);
			r.buyView = V("Shop" + n + ".buy", r.transform, "Buy");
			r.buyView.AddComponent<Button>().onClick.AddPersistent(r, "buy");
			r.avalibleView = V("Shop" + n + ".owned", r.transform, "Owned");
			r.gameObject.AddComponent<LockedView>().lockView = V("Shop" + n + ".locked", r.transform, "Locked");

			CastleSelectItem s = B<CastleSelectItem>("Select" + n, coll[0]);
			s.name = n;
			s.nameText = Tx("Select" + n + ".name", s.transform);
			s.image = Im("Select" + n + ".image", s.transform);
			s.floorsText = Tx("Select" + n + ".floors", s.transform);
			s.limitText = Tx("Select" + n + ".limit", s.transform);
			s.selectedView = V("Select" + n + ".selected", s.transform, "Selected");
			s.selectColor = Color.yellow;
		}
		foreach (string n in new[] { "RedDragon", "BlueDragon" }) {
			// Each dragon gets a shop row on page 2 and a select row on the dragons subpage, where
			// the count text doubles as its quantity view.
			ShopRow(n, shop[2]);
			DragonSelectItem d = B<DragonSelectItem>("Select" + n, coll[3]);
			d.name = n;
			d.nameText = Tx("Select" + n + ".name", d.transform);
			d.image = Im("Select" + n + ".image", d.transform);
			d.selectedView = V("Select" + n + ".placed", d.transform, "In the castle");
			d.activeView = V("Select" + n + ".place", d.transform, "Place");
			d.quantityText = Tx("Select" + n + ".count", d.transform);
			d.quantityView = d.quantityText.gameObject;
		}
		// The potion page lists the four baits and the three powerups.
		foreach (string n in new[] { "LegendPotion", "NightPotion", "DayPotion", "LuckyPotion", "LifePotion", "ManaPotion", "PowerBoost" })
			ShopRow(n, shop[3]);
		// HuntCabin's row on page 4 also gets a rate text; GoldCabin gets no shop row.
		Item hc = ShopRow("HuntCabin", shop[4]);
		hc.gameObject.AddComponent<HuntCabinItem>().speedText = Tx("ShopHuntCabin.rate", hc.transform);
		foreach (string n in new[] { "Key", "Artifact" }) {
			// Key and Artifact each get a shop row on page 5 and an inventory row.
			ShopRow(n, shop[5]);
			DropItem r = B<DropItem>("Drop" + n, coll[4]);
			r.name = n;
			r.nameText = Tx("Drop" + n + ".name", r.transform);
			r.image = Im("Drop" + n + ".image", r.transform);
			r.quantityText = Tx("Drop" + n + ".count", r.transform);
		}
		// Each money row sets its value and a type: 0 for the coin pack, 1 for the gem pack.
		MoneyRow("MoneyCoins", "coins_pack", 10000, 0, shop[6]);
		MoneyRow("MoneyGems", "gems_pack", 50, 1, shop[6]);
		B<FreeItem>("FreeGems", shop[6]).gameObject.AddComponent<Text>().text = "Watch a video: +2 gems";
		// One bestiary row per MonsterValues component on the MonsterAttrs object, which is found
		// by name.
		foreach (MonsterValues m in Engine.Find("MonsterAttrs").GetComponents<MonsterValues>()) {
			string n = "Monster" + m.name;
			MonsterItem r = B<MonsterItem>(n, coll[2]);
			r.name = m.name;
			r.monsterView = MView(n + ".view", r.transform);
			r.quantityText = Tx(n + ".count", r.transform);
			r.quantityView = r.quantityText.gameObject;
			r.moneyView = Price(n + ".value", r.transform);
			r.unknowValue = Tx(n + ".unknown", r.transform, "???");
			r.sellButton = V(n + ".sell", r.transform, "Sell");
			r.sellButton.AddComponent<Button>().onClick.AddPersistent(r, "remove");
			r.sellMoneyView = Price(n + ".sellPrice", r.sellButton.transform);
			r.bossText = Tx(n + ".boss", r.transform);
			// The boss text and the dungeon level text are the same object.
			r.dungeonLevelText = r.bossText;
			r.grayMaterial = new Material(Shader.Find("Gray"));
			r.fontGrayMaterial = new Material(Shader.Find("FontGray"));
		}
	}

	/// <summary>
	/// The owned text doubles as the quantity view. Buy calls add and Subscribe calls subscribe on
	/// the row, and a LockedView shows the locked caption.
	/// </summary>
	static Item ShopRow(string item, Transform list) {
		string n = "Shop" + item;
		Item r = B<Item>(n, list);
		r.name = item;
		r.nameText = Tx(n + ".name", r.transform);
		r.descText = Tx(n + ".desc", r.transform);
		r.image = Im(n + ".image", r.transform);
		r.quantityText = Tx(n + ".owned", r.transform);
		r.quantityView = r.quantityText.gameObject;
		r.moneyView = Price(n + ".price", r.transform);
		r.starsView = Xp(n + ".xp", r.transform);
		r.buyButton = V(n + ".buy", r.transform, "Buy");
		r.subButton = V(n + ".subscribe", r.transform, "Subscribe");
		r.buyButton.AddComponent<Button>().onClick.AddPersistent(r, "add");
		r.subButton.AddComponent<Button>().onClick.AddPersistent(r, "subscribe");
		r.gameObject.AddComponent<LockedView>().lockView = V(n + ".locked", r.transform, "Locked");
		return r;
	}

	/// <summary>
	/// The row's sprite is also registered under Dynamic/NAME, and its image gets an
	/// ImageDynamicLoad.
	/// </summary>
	static void MoneyRow(string n, string key, int coins, int type, Transform list) {
		MoneyItem r = B<MoneyItem>(n, list);
		r.name = new TextLang { key = key };
		r.coins = coins;
		r.type = type;
		r.sprite = Spr(n);
		r.nameText = Tx(n + ".name", r.transform);
		r.image = Im(n + ".image", r.transform);
		r.valueText = Tx(n + ".price", r.transform);
		r.quantityText = Tx(n + ".amount", r.transform);
		// Rows are stacked 250 units apart by sibling index: MoneyCoins, the first child of
		// ShopMoney, sits at y 0 and MoneyGems at y -250.
		r.transform.localPosition = new Vector3(0, -250 * r.transform.GetSiblingIndex(), 0);
		r.image.gameObject.AddComponent<ImageDynamicLoad>();
		Resources.Register("Dynamic/" + n, Spr(n));
	}

	// ---- screens and their managers
	static void Screens(Transform ui, Transform social, Manager manager) {
		// The battle screen is a hidden child of MonsterCatchManager and is also handed to the map
		// screen as its battle object.
		MonsterCatchManager b = B<MonsterCatchManager>("MonsterCatchManager", ui);
		Transform bs = G("BattleScreen", b.transform, false);
		b.screen = bs.gameObject;
		Engine.Find("MapMenu").GetComponent<MapScreen>().battle = b.screen;
		b.monsterView = MView("BattleMonster", bs);
		WeaponView wv = C<WeaponView>("BattleWeapon", bs);
		wv.image = Im("BattleWeapon.image", wv.transform);
		wv.nameText = Tx("BattleWeapon.name", wv.transform);
		wv.descText = Tx("BattleWeapon.desc", wv.transform);
		b.weaponView = wv;
		b.battleMonsterSize = C<BattleMonsterSize>("BattleSize", bs);
		b.battleMonsterSize.sizeText = Tx("BattleSize.text", b.battleMonsterSize.transform);
		b.battleMonsterSize.recordMark = V("BattleSize.record", b.battleMonsterSize.transform, "Bigger than your record");
		// Only the player's entity gets a mana text.
		b.player = Entity("BattlePlayer", bs, true);
		b.monster = Entity("BattleEnemy", bs, false);
		b.log = C<BattleLog>("BattleLog", bs);
		b.log.text = Tx("BattleLog.text", b.log.transform);
		b.attackButtons = G("AttackButtons", bs).gameObject;
		b.normalSkillView = Skill("PrimarySkill", b.attackButtons.transform);
		b.specialSkillView = Skill("SecondarySkill", b.attackButtons.transform);
		b.powerups = G("BattlePowerups", bs).gameObject;
		foreach (string n in new[] { "LifePotion", "ManaPotion", "PowerBoost" }) {
			PowerupUseItem r = B<PowerupUseItem>("Use" + n, b.powerups.transform);
			r.name = n;
			r.view = r.gameObject;
			r.countText = Tx("Use" + n + ".count", r.transform);
		}
		b.potionSound = b.gameObject.AddComponent<AudioSource>();
		// The three interval durations share 0.5 seconds, and the end lasts 1.5.
		b.intervalDuration = b.effectIntervalDuration = b.endIntervalDuration = 0.5f;
		b.endDuration = 1.5f;
		b.win = V("BattleWin", bs, "You won!", false);
		b.loose = V("BattleLost", bs, "You lost!", false);
		b.record = V("BattleRecord", bs, "You won! New size record!", false);
		b.lendMusic = Music("LegendMusic", b.transform);

		// The tutorial shares the Manager built in Build, and its screen, next button and
		// background start hidden.
		TutorialManager t = B<TutorialManager>("Tutorial", ui);
		t.manager = manager;
		t.screen = G("TutorialScreen", t.transform, false).gameObject;
		t.screen.AddComponent<RectTransform>();
		t.text = Tx("TutorialText", t.screen.transform);
		t.nextButton = V("TutorialNext", t.transform, "Next", false);
		t.nextButton.AddComponent<Button>().onClick.AddPersistent(t, "nextStep");
		t.background = G("TutorialBackground", t.transform, false).gameObject;
		t.delay = 0.5f;
		t.arrowDelay = 1;
		GameObject nav = Engine.Find("MenuManager");
		// Step modes are passed through as given. Step 1 is limited to the Money object, steps 2
		// to 4 to MenuManager. Below, steps 1 to 3 also wait for ShopMenu, the Cottage castle and
		// the Sofa item.
		t.steps = new[] { Step("tutorial_welcome", 0, null), Step("tutorial_shop", 1, Engine.Find("Money")), Step("tutorial_castle", 2, nav),
			Step("tutorial_sofa", 3, nav), Step("tutorial_select", 5, nav), Step("tutorial_done", 0, null) };
		t.steps[1].waitActive = Engine.Find("ShopMenu");
		t.steps[2].waitCastle = "Cottage";
		t.steps[3].waitItem = "Sofa";

		// Each message manager keeps its screen as a hidden child, with the text inside that
		// screen.
		MsgManager msg = B<MsgManager>("MsgManager", ui);
		msg.screen = G("MsgScreen", msg.transform, false).gameObject;
		msg.text = Tx("MsgText", msg.screen.transform);
		msg.sound = msg.gameObject.AddComponent<AudioSource>();
		MsgGoManager go = B<MsgGoManager>("MsgGoManager", ui);
		go.screen = G("MsgGoScreen", go.transform, false).gameObject;
		go.text = Tx("MsgGoText", go.screen.transform);
		AskManager ask = B<AskManager>("AskManager", ui);
		ask.screen = G("AskScreen", ask.transform, false).gameObject;
		ask.text = Tx("AskText", ask.screen.transform);
		C<LoadingManager>("LoadingManager", ui).view = V("Loading", ui, "Loading...", false);
		RewardScreen rs = B<RewardScreen>("RewardScreen", ui);
		rs.screen = G("RewardPanel", rs.transform, false).gameObject;
		rs.text = Tx("RewardText", rs.screen.transform);
		rs.valueText = Tx("RewardValue", rs.screen.transform);
		rs.coinMark = V("RewardCoins", rs.screen.transform, "coins");
		rs.gemMark = V("RewardGems", rs.screen.transform, "gems");
		NoticeList nl = C<NoticeList>("NoticeList", ui);
		nl.view = G("Notices", nl.transform, false).gameObject;
		nl.text = Tx("NoticeText", nl.view.transform);

		TrophyManager tm = C<TrophyManager>("TrophyManager", ui);
		tm.trophyScreen = G("TrophyScreen", tm.transform, false).gameObject;
		tm.image = Im("TrophyImage", tm.trophyScreen.transform);
		tm.text = Tx("TrophyText", tm.trophyScreen.transform);
		// The code's conditions at 0 to 4 (3: seven castles, 4: every other trophy); 5 is the Minotaur's.
		tm.trophys = Array.ConvertAll(new[] { "trophy_rich", "trophy_all_monsters", "trophy_collector", "trophy_castles", "trophy_all", "trophy_minotaur" },
			k => new TrophyAttrs { text = k, sprite = Spr(k), boss = k == "trophy_minotaur" });
		// The shelf sits under MainMenu; each trophy sprite gets a Trophy holding its index k into
		// tm.trophys.
		Transform shelf = G("TrophyShelf", Engine.Find("MainMenu").transform);
		for (int k = 0; k < tm.trophys.Length; k++) {
			SpriteRenderer r = C<SpriteRenderer>("Trophy" + k, shelf);
			r.sprite = tm.trophys[k].sprite;
			r.gameObject.AddComponent<Trophy>().i = k;
		}
		MonsterFoundManager mf = C<MonsterFoundManager>("MonsterFoundManager", ui);
		mf.screen = G("MonsterFound", mf.transform, false).gameObject;
		V("MonsterFoundTitle", mf.screen.transform, "New monster!");
		mf.monsterView = MView("FoundMonster", mf.screen.transform);

		CastleViewManager cv = B<CastleViewManager>("CastleViewManager", ui);
		Transform cvs = G("CastleView", cv.transform, false);
		cv.screen = cvs.gameObject;
		cv.image = Im("CastleView.image", cvs);
		cv.nameText = Tx("CastleView.name", cvs);
		cv.descriptionText = Tx("CastleView.desc", cvs);
		cv.floorsText = Tx("CastleView.floors", cvs);
		cv.capacityText = Tx("CastleView.capacity", cvs);
		cv.starsView = Xp("CastleView.xp", cvs);
		cv.availView = V("CastleView.owned", cvs, "Owned");
		cv.buyView = G("CastleView.buy", cvs).gameObject;
		cv.moneyView = Price("CastleView.price", cv.buyView.transform);
		cv.coinsView = Price("CastleView.gemPrice", cv.buyView.transform);
		cv.buyMoneyView = cv.moneyView.gameObject;
		cv.buyCoinsView = cv.coinsView.gameObject;
		cv.buyMoneyView.AddComponent<Button>().onClick.AddPersistent(cv, "buyWithMoney");
		cv.buyCoinsView.AddComponent<Button>().onClick.AddPersistent(cv, "buyWithCoins");
		cv.orView = V("CastleView.or", cv.buyView.transform, "or");
		ClassViewManager cl = B<ClassViewManager>("ClassViewManager", ui);
		Transform cls = G("ClassView", cl.transform, false);
		cl.screen = cls.gameObject;
		cl.minText = Tx("ClassView.min", cls);
		cl.maxText = Tx("ClassView.max", cls);
		cl.fillText = Tx("ClassView.xp", cls);
		cl.emptyText = Tx("ClassView.toNext", cls);
		cl.fillBar = (RectTransform)C<LayoutElement>("ClassView.fill", C<RectTransform>("ClassView.bar", cls)).transform;
		cl.barView = cl.fillBar.parent.gameObject.AddComponent<BarView>();
		cl.barView.image = Im("ClassView.barImage", cl.barView.transform);
		cl.xpView = V("ClassView.next", cls, "XP to the next rank");
		cl.maxRankView = V("ClassView.top", cls, "Top rank");

		// One requirement-row prefab serves both MissionScreen and GenericNPC.
		MissionRequire req = C<MissionRequire>("RequireRow", null);
		req.nameText = Tx("RequireRow.name", req.transform);
		req.quantityText = Tx("RequireRow.count", req.transform);
		req.doneMark = V("RequireRow.done", req.transform, "done");
		Engine.MakePrefab(req.gameObject);
		MissionScreen mi = B<MissionScreen>("MissionScreen", ui);
		Transform mis = G("MissionPanel", mi.transform, false);
		mi.screen = mis.gameObject;
		mi.image = Im("MissionImage", mis);
		mi.nameText = Tx("MissionName", mis);
		mi.text = Tx("MissionText", mis);
		mi.requiresView = G("MissionRequires", mis).gameObject;
		mi.requireBase = req;
		mi.rewardView = Price("MissionReward", mis);
		mi.acceptButton = V("MissionAccept", mis, "Accept");
		mi.completeButton = V("MissionComplete", mis, "Complete");
		mi.acceptButton.AddComponent<Button>().onClick.AddPersistent(mi, "accept");
		mi.completeButton.AddComponent<Button>().onClick.AddPersistent(mi, "complete");
		// The generic NPC panel starts inactive; its complete caption calls complete on it.
		GenericNPC g = B<GenericNPC>("GenericNPC", ui, false);
		g.image = Im("GenericNPC.image", g.transform);
		g.missionNameText = Tx("GenericNPC.name", g.transform);
		g.missionText = Tx("GenericNPC.text", g.transform);
		g.taskRequiresView = G("GenericNPC.requires", g.transform).gameObject;
		g.missionNormalView = V("GenericNPC.missing", g.transform, "You don't have everything yet");
		g.missionEndView = V("GenericNPC.complete", g.transform, "Complete");
		g.missionEndView.AddComponent<Button>().onClick.AddPersistent(g, "complete");
		g.missionBase = req;
		C<GenericMissionScreen>("GenericMissionScreen", ui).npc = g;

		MultiplayerBattleManager mb = B<MultiplayerBattleManager>("MultiplayerBattleManager", ui);
		mb.start = V("MultiplayerReady", mb.transform, "Ready?", false);
		mb.waiting_start = V("MultiplayerWaiting", mb.transform, "Waiting for the opponent", false);
		// Each end or wait-room screen's text field points at the Text on its own object.
		mb.endScreen = Tx("MultiplayerEnd", mb.transform, "", false).gameObject.AddComponent<MultiplayerEndScreen>();
		mb.endScreen.text = mb.endScreen.GetComponent<Text>();
		mb.waitRoomScreen = Tx("MultiplayerWaitRoom", mb.transform, "", false).gameObject.AddComponent<MultiplayerWaitRoomScreen>();
		mb.waitRoomScreen.text = mb.waitRoomScreen.GetComponent<Text>();
		C<GooglePlayGames.Opponent>("Opponent", null);
		mb.start.AddComponent<Button>().onClick.AddPersistent(mb, "ready");
		mb.waitRoomScreen.gameObject.AddComponent<Button>().onClick.AddPersistent(mb, "cancel");
		// Give up is a child of the arena map, so it shows only when that map is shown; it calls
		// giveUp.
		Transform arena = Engine.Find("MultiplayerMap").transform;
		V("GiveUp", arena, "Give up").AddComponent<Button>().onClick.AddPersistent(mb, "giveUp");
		// Opening the arena during a battle shows the start button, the map taking no taps until the game starts;
		// leaving it hides the battle's panels.
		PageEvents ae = arena.gameObject.AddComponent<PageEvents>();
		ae.opened.AddListener(() => {
			if (mb.active) {
				mb.startMap();
				MapScreen.hideButtons();
			}
		});
		ae.closed.AddListener(mb.endMap);
		MultiplayerSocial ms = B<MultiplayerSocial>("MultiplayerSocial", ui);
		ms.listView = G("PlayerList", social).gameObject;
		ms.itemBase = B<DataCloudItem>("PlayerRow", null);
		ms.itemBase.nameText = Tx("PlayerRow.name", ms.itemBase.transform);
		Engine.MakePrefab(ms.itemBase.gameObject);
		ms.viewView = G("ViewBanner", ms.transform, false).gameObject;
		ms.viewName = Tx("ViewName", ms.viewView.transform);

		// FreeCoinManager uses interval 120 and showDuration 30; its hidden button calls press.
		FreeCoinManager fc = B<FreeCoinManager>("FreeCoinManager", ui);
		fc.button = V("FreeCoinButton", fc.transform, "Free gems!", false);
		fc.interval = 120;
		fc.showDuration = 30;
		fc.button.AddComponent<Button>().onClick.AddPersistent(fc, "press");
		CrossAppManager ca = B<CrossAppManager>("CrossAppManager", ui);
		ca.button = V("CrossAppButton", ca.transform, "Try our other game!", false);
		// The cross-app manager shares the 30-second showDuration but uses interval 5.
		ca.interval = 5;
		ca.showDuration = 30;
		ca.button.AddComponent<Button>().onClick.AddPersistent(ca, "press");
	}

	/// <summary>
	/// An entity shows HP, plus an MP text when mana is true.
	/// </summary>
	static BattleEntity Entity(string n, Transform p, bool mana) {
		BattleEntity e = C<BattleEntity>(n, p);
		e.hpText = Tx(n + ".hp", e.transform);
		if (mana)
			e.mpText = Tx(n + ".mp", e.transform);
		return e;
	}

	static BattleSkillView Skill(string n, Transform p) {
		BattleSkillView s = C<BattleSkillView>(n, p);
		s.nameText = Tx(n + ".name", s.transform);
		s.manaText = Tx(n + ".mana", s.transform);
		s.damageText = Tx(n + ".damage", s.transform);
		return s;
	}

	/// <summary>
	/// The step's name and text key are the same string; the wait fields are set afterwards, only
	/// on the steps that need them.
	/// </summary>
	static Step Step(string text, int mode, GameObject only) {
		return new Step { name = text, text = new TextLang { key = text }, waitMode = mode, onlyActive = only };
	}
}

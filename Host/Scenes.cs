/*
 * Registers a builder per scene name and, when a scene loads, builds its objects in code. The boot
 * scene holds only the Loader and its camera. Each menu scene gets a UI root under the camera
 * whose UIManager holds every panel prefab, plus the managers and the music. Each level scene gets
 * the map, the ninja and 16 platform prefabs. Small helpers make named children, sprites and clips
 * that carry only a name, and buttons that send a message to a target. BuildMenu sets clickSound
 * before the panel builders run, because every button made afterwards copies it.
 */
using System.Reflection;
using UnityEngine;

/// <summary>
/// The game's scenes and prefabs, made in code as the engine would load them. Art is a blank
/// placeholder named after what it shows.
/// </summary>
public static class Scenes {

	public const string Boot = "Boot";
	/// <summary>
	/// Each name registers two scenes, so "HDv2" gives "MenuHDv2" and "SceneHDv2".
	/// </summary>
	public static readonly string[] Names = { "HD", "HDv2", "HDv3", "SD", "SDv2", "Retina", "Retinav2" };

	/// <summary>
	/// Static, so the value set by the last BuildMenu stays for later scenes, and every Listen call
	/// reads it.
	/// </summary>
	static GameObject clickSound;

	public static void Register() {
		EngineHost.RegisterScene(Boot, BuildBoot);
		foreach(string name in Names) {
			EngineHost.RegisterScene("Menu" + name, BuildMenu);
			EngineHost.RegisterScene("Scene" + name, BuildLevel);
		}
		EngineHost.RegisterScene("JSUseExample", BuildExample);
	}

	static void BuildBoot() {
		Loader loader = new GameObject("Loader").AddComponent<Loader>();
		// The Loader is handed the camera made in its own scene.
		loader.cam = MakeCamera();
	}

	static void BuildExample() {
		MakeCamera();
		GameObject example = new GameObject("JSUseExample");
		example.AddComponent<JSUseExample>();
		example.AddComponent<PlayServiceConnection>();
	}

	static Camera MakeCamera() {
		GameObject go = new GameObject("Camera");
		// The tag lets Camera.main find this camera, which Session relies on to turn object
		// positions into screen points.
		go.tag = "MainCamera";
		go.transform.position = new Vector3(0, 0, -10);
		Camera cam = go.AddComponent<Camera>();
		cam.orthographic = true;
		// An orthographic size is half the view's height, so with the camera at y 0 the view spans
		// y -5.12 to 5.12.
		cam.orthographicSize = 5.12f;
		return cam;
	}

	/// <summary>
	/// The UI root sits under the camera, in front of the level; the Splash panel is shown.
	/// </summary>
	static void BuildMenu() {
		GameObject ui = Child(MakeCamera().gameObject, "UI", 0, 0);
		// With the camera at z -10, a local z of 9 puts the UI root at world z -1, in front of the
		// level's objects at z 0.
		ui.transform.localPosition = new Vector3(0, 0, 9);
		UIManager manager = ui.AddComponent<UIManager>();
		clickSound = Sound("ClickSound");

		// Splash is a direct child of the UI root and starts active, unlike the panels that Inst
		// makes hidden.
		GameObject splash = Image(ui, "Splash", 0, 0, "splash").gameObject;
		splash.AddComponent<Splash>();

		// UIManager.Inst finds these prefabs by the names given to EngineHost.Prefab, so a renamed
		// prefab can no longer be instantiated. "Shoper" gets no component or child here.
		manager.panels = new GameObject[] {
			MenuPanel(), OptionsPanel(), ShopPanel(), PlayPanel(), BuyCoinsPanel(), BuyItemPanel(),
			NoCoinsPanel(), EngineHost.Prefab("Shoper"), LimitPanel(), ItemManagerPanel(), LoadingPanel(),
			GamePanel(), PausePanel(), ScorePanel()
		};

		// Both managers share one object, and IGame finds each of them by type.
		GameObject managers = new GameObject("GameManager");
		managers.AddComponent<GameManager>();
		managers.AddComponent<SpecialManager>();

		GameObject music = new GameObject("Music");
		music.AddComponent<AudioSource>();
		music.AddComponent<LoadAudioInStart>().clip = new AudioClip[] { Clip("music_1"), Clip("music_2") };
	}

	static GameObject MenuPanel() {
		GameObject panel = EngineHost.Prefab("Menu");
		panel.AddComponent<Menu>();
		Button(panel, "PlayBtn", 0, 1.5f, "OnPlay");
		Button(panel, "ShopBtn", 0, 0, "OnShop");
		Button(panel, "OptionsBtn", 0, -1.5f, "OnOptions");
		Button(panel, "ExitBtn", 0, -3, "OnExit");
		return panel;
	}

	static GameObject OptionsPanel() {
		GameObject panel = EngineHost.Prefab("Options");
		panel.AddComponent<Options>();
		Toggles(panel);
		Button(panel, "MenuBtn", 0, -3, "OnMenu");
		return panel;
	}

	static GameObject PausePanel() {
		GameObject panel = EngineHost.Prefab("Pause");
		panel.AddComponent<Pause>();
		Toggles(panel);
		Button(panel, "ResumeBtn", -1.5f, -3, "OnResume");
		Button(panel, "MenuBtn", 1.5f, -3, "OnMenu");
		return panel;
	}

	/// <summary>
	/// Each pair of buttons shares one place; one of them is shown.
	/// </summary>
	static void Toggles(GameObject panel) {
		// Each Active and Disactive pair sits at the same spot, so showing only one of them makes
		// a single toggle.
		Button(panel, "MusicActiveBtn", 0, 1.5f, "OnMusicActive");
		Button(panel, "MusicDisactiveBtn", 0, 1.5f, "OnMusicDisactive");
		Button(panel, "SoundActiveBtn", 0, 0, "OnSoundActive");
		Button(panel, "SoundDisactiveBtn", 0, 0, "OnSoundDisactive");
	}

	static GameObject ShopPanel() {
		GameObject panel = EngineHost.Prefab("Shop");
		Shop shop = panel.AddComponent<Shop>();
		shop.ClickSound = clickSound;
		Text(panel, "CoinsText", 0, -4.5f, "0");
		string[] tabs = { "tab_booster", "tab_weapons", "tab_armory" };
		shop.tabs = new SpriteRenderer[tabs.Length];
		for(int i = 0; i < tabs.Length; i++) {
			// "tabButton" has nine characters, so the index lands at the tenth: "tabButton2" has
			// '2' there, which is ShopState.Armory.
			shop.tabs[i] = Image(panel, "tabButton" + i, -2.5f + 2.5f * i, 4.3f, tabs[i]);
			shop.tabs[i].gameObject.tag = "ShopTab";
			shop.tabs[i].gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2.4f, 1);
		}
		shop.currentTab = shop.tabs[0];

		GameObject scroll = Child(panel, "Scroll", 0, 0);
		ScrollController list = scroll.AddComponent<ScrollController>();
		list.ScrollContainer = Child(scroll, "Container", 0, 0).transform;
		list.ScrollItemPrefab = ShopItem();
		list.AlwaysOnScreen = 3;
		// The field is non-public, so it is set by reflection. The string must match the field
		// name exactly, or GetField returns null and SetValue throws.
		SetField(panel.AddComponent<InputManager>(), "ScrollController", list);

		// Vector3.back moves the button to z -0.2, in front of the scrolled entries at z 0, so
		// clicks reach the button first.
		Button(panel, "BuyBtn", 3, -4.5f, "OnBuy").transform.localPosition += Vector3.back * 0.2f;
		Button(panel, "ExitBtn", -3, -4.5f, "OnExit").transform.localPosition += Vector3.back * 0.2f;
		return panel;
	}

	/// <summary>
	/// A shop entry: the whole entry is its button.
	/// </summary>
	static ScrollItemWorld ShopItem() {
		GameObject item = EngineHost.Prefab("ShopItem");
		item.AddComponent<SpriteRenderer>().sprite = Art("shop_item");
		item.AddComponent<BoxCollider>().size = new Vector3(5, 1.4f, 1);
		// The entry is its own target, so the click goes to the entry's OnClick and not to the
		// panel.
		Listen(item, item, "OnClick");
		Image(item, "img", -1.5f, 0, null);
		Image(item, "price", 1.5f, 0, null);
		return item.AddComponent<ScrollItemWorld>();
	}

	static GameObject PlayPanel() {
		GameObject panel = EngineHost.Prefab("Play");
		Play play = panel.AddComponent<Play>();
		play.ClickSound = clickSound;
		Text(panel, "CoinsText", 0, 4.5f, "0");

		GameObject scroll = Child(panel, "Scroll", 0, 0);
		ScrollController2 list = scroll.AddComponent<ScrollController2>();
		list.ScrollContainer = Child(scroll, "Container", 0, 0).transform;
		list.ScrollItemPrefab = BoosterItem();
		// Four background sprites for the list entries: first, odd, even and last.
		list.sp = new Sprite[] { Art("list_first"), Art("list_odd"), Art("list_even"), Art("list_last") };
		list.AlwaysOnScreen = 3;
		list.MarginTop = -1;
		SetField(panel.AddComponent<InputManager>(), "ScrollController2", list);

		for(int i = 1; i <= 3; i++) {
			// Slots 1 to 3 sit at x -2, 0 and 2, each with its delete button one unit lower. The
			// names "item1"..."item3" and "Delete1Btn"... are built from i.
			Image(panel, "item" + i, -4 + 2 * i, 3, null);
			Button(panel, "Delete" + i + "Btn", -4 + 2 * i, 2, "OnDelete" + i);
		}
		Button(panel, "BuyBtn", 2.5f, 4.5f, "OnBuy");
		Button(panel, "BackBtn", -2.5f, 4.5f, "OnBack");
		Button(panel, "StartBtn", 0, -4.5f, "OnStart").transform.localPosition += Vector3.back * 0.2f;
		return panel;
	}

	/// <summary>
	/// A booster entry of the Play screen, with its buy and add buttons in front of it.
	/// </summary>
	static ScrollItemBooster BoosterItem() {
		GameObject item = EngineHost.Prefab("BoosterItem");
		item.AddComponent<BoxCollider>().size = new Vector3(5, 1.4f, 1);
		Image(item, "bg", 0, 0, null);
		Image(item, "img", -2, 0, null);
		Text(item, "DescText", -0.8f, 0, "0");
		foreach(string name in new string[] { "BuyBtn", "AddBtn" }) {
			GameObject button = Image(item, name, name == "BuyBtn" ? 0.6f : 1.9f, 0, name).gameObject;
			// Each button is 0.1 in front of its entry, so its collider is hit before the entry's.
			button.transform.localPosition += Vector3.back * 0.1f;
			button.AddComponent<BoxCollider>().size = new Vector3(1, 1, 1);
			// Both buttons send to the entry itself, to OnBuy or OnAdd.
			Listen(button, item, name == "BuyBtn" ? "OnBuy" : "OnAdd");
		}
		return item.AddComponent<ScrollItemBooster>();
	}

	static GameObject BuyCoinsPanel() {
		GameObject panel = EngineHost.Prefab("BuyCoins");
		panel.AddComponent<BuyCoins>();
		string[] packs = { "1000", "5000", "20000" };
		for(int i = 0; i < packs.Length; i++) {
			// Rows go at y 2, 0 and -2. For i = 1 this makes "Text2", "Buy5000Btn" and the message
			// "OnBuy5000".
			Text(panel, "Text" + (i + 1), 1.5f, 2 - 2 * i, "-");
			Button(panel, "Buy" + packs[i] + "Btn", -1.5f, 2 - 2 * i, "OnBuy" + packs[i]);
		}
		Button(panel, "ExitBtn", 0, -4, "OnExit");
		return panel;
	}

	static GameObject BuyItemPanel() {
		GameObject panel = EngineHost.Prefab("BuyItem");
		panel.AddComponent<BuyItem>();
		Text(Child(panel, "boost", 0, -1), "BoosterText", 0, 0, "0");
		Text(panel, "NameText", 0, 3, "");
		Text(panel, "DescText", 0, 2, "");
		Image(panel, "Images", 0, 0.5f, null);
		Button(panel, "BuyBtn", 1.5f, -3, "OnBuy");
		Button(panel, "ExitBtn", -1.5f, -3, "OnExit");
		return panel;
	}

	static GameObject NoCoinsPanel() {
		GameObject panel = EngineHost.Prefab("NoCoins");
		panel.AddComponent<NoCoins>();
		Image(panel, "Message", 0, 1, "no_coins");
		Button(panel, "BuyBtn", 1.5f, -3, "OnBuy");
		Button(panel, "ExitBtn", -1.5f, -3, "OnExit");
		return panel;
	}

	static GameObject LimitPanel() {
		GameObject panel = EngineHost.Prefab("Limit");
		panel.AddComponent<Limit>();
		Image(panel, "Message", 0, 1, "limit");
		Button(panel, "ExitBtn", 0, -3, "OnExit");
		return panel;
	}

	/// <summary>
	/// The catalogue: one booster per special, in SpecialManager's order, and three weapons and
	/// armories, the first of each owned from the start.
	/// </summary>
	static GameObject ItemManagerPanel() {
		GameObject panel = EngineHost.Prefab("ItemManager");
		ItemManager items = panel.AddComponent<ItemManager>();
		items.boughtSprite = Art("bought");
		// ItemManager.Load sets each ID to the entry's index, so this order must match
		// SpecialManager's switch: MasterJumper 0 through HeartOfSurvivor 6.
		items.itemBooster = new Item[] {
			Entry("MasterJumper", "Every jump 200 stronger", 100, true),
			Entry("FakeDeath", "Come back once from a fall", 150, true),
			Entry("Moneymaker", "Double coins", 120, true),
			Entry("FasterThanLightening", "Rice lasts 12 s", 80, true),
			Entry("IceTrap", "Freezes the next 5 enemies", 90, true),
			Entry("KillerInstinct", "Wins the next 3 fights", 130, true),
			Entry("HeartOfSurvivor", "Survives one lost fight", 110, true)
		};
		items.itemWeapons = new Item[] {
			Entry("Katana", "A plain sword", 0, false), Entry("Wakizashi", "A short sword", 500, false), Entry("Nodachi", "A great sword", 1500, false)
		};
		items.itemArmory = new Item[] {
			Entry("Gi", "Cloth", 0, false), Entry("Kusari", "Chain mail", 800, false), Entry("Yoroi", "Plate armour", 2000, false)
		};
		// Load uses inBag as the default when no count is saved, so on a fresh save the first
		// weapon and the first armory are owned. Owned also falls back to them.
		items.itemWeapons[0].inBag = 1;
		items.itemArmory[0].inBag = 1;
		return panel;
	}

	static Item Entry(string name, string desc, int cost, bool isBooster) {
		Item item = new Item();
		item.name = name;
		item.desc = desc;
		item.Cost = cost;
		item.isBooster = isBooster;
		item.shop_image = Art("shop_" + name);
		// Sprite names come from the item's fields. A cost of 100 gives "price_100", and "IceTrap"
		// gives "shop_IceTrap".
		item.shopw_price = Art("price_" + cost);
		item.game_mini_sprite = Art("mini_" + name);
		item.extra_image = Art("picture_" + name);
		item.game_sprite = Art("sword_" + name);
		return item;
	}

	static GameObject LoadingPanel() {
		GameObject panel = EngineHost.Prefab("Loading");
		panel.AddComponent<Loading>();
		Text(panel, "LoadingText", 0, 0, "Loading");
		return panel;
	}

	/// <summary>
	/// The HUD, with one layout per screen family; Game keeps the one Loader picked.
	/// </summary>
	static GameObject GamePanel() {
		GameObject panel = EngineHost.Prefab("Game");
		panel.AddComponent<Game>();
		// One layout per family, each hidden here until one of them is turned on.
		foreach(string family in new string[] { "HD", "SD", "Retina" }) {
			GameObject layout = Child(panel, family, 0, 0);
			Text(layout, "MetersText", -2.5f, 4.5f, "0");
			Text(layout, "CoinsText", 0, 4.5f, "0");
			for(int i = 1; i <= 3; i++) {
				// The icons sit at x -3.5, -2.3 and -1.1, 1.2 apart.
				Image(layout, "item" + i, -3.5f + i * 1.2f - 1.2f, 3.5f, null);
			}
			layout.SetActive(false);
		}
		Button(panel, "PauseBtn", 3, 4.5f, "OnPause");
		return panel;
	}

	static GameObject ScorePanel() {
		GameObject panel = EngineHost.Prefab("Score");
		panel.AddComponent<Score>();
		Text(panel, "MetersText", 0, 3, "0");
		Text(panel, "MoneyText", 0, 2, "0");
		Text(panel, "TotalText", 0, 1, "0");
		Text(panel, "bonus_txt", 0, 0, "New high score! +200");
		Button(panel, "PlayBtn", -2, -3, "OnPlay");
		Button(panel, "ShopBtn", 0, -3, "OnShop");
		Button(panel, "MenuBtn", 2, -3, "OnMenu");
		return panel;
	}

	/// <summary>
	/// The level: Mapa with SceneManager, its pivots, sidewalls, backgrounds, the 16 platform kinds
	/// that PlatformRandom can return, and the ninja.
	/// </summary>
	static void BuildLevel() {
		GameObject map = new GameObject("Mapa");
		GameObject sidewalls = Child(map, "Sidewalls", 0, 0);
		Child(map, "Background", 0, 0);
		Child(map, "Platform", 0, 0);
		SceneManager level = map.AddComponent<SceneManager>();
		for(int i = 0; i < 2; i++) {
			// Two sidewalls, at y 0 and 11.28.
			level.sidewalls.Add(Image(sidewalls, "Sidewall", 0, 11.28f * i, "sidewalls").gameObject);
		}
		for(int i = 1; i <= 2; i++) {
			GameObject background = EngineHost.Prefab("Background" + i);
			background.AddComponent<SpriteRenderer>().sprite = Art("background_" + i);
			level.backgrounds.Add(background);
		}

		// The ninja must stay a direct child of Mapa, because Session finds the platforms through
		// its parent's "Platform" child.
		GameObject ninja = Child(map, "Ninja", 0, -4);
		ninja.tag = "Player";
		ninja.AddComponent<Rigidbody2D>().gravityScale = 4;
		ninja.AddComponent<BoxCollider2D>().size = new Vector2(1, 1.5f);
		ninja.AddComponent<SpriteRenderer>().sprite = Art("ninja");
		ninja.AddComponent<Animator>();
		NinjaController controller = ninja.AddComponent<NinjaController>();
		controller.Sword = Image(ninja, "Sword", 0.5f, 0, null);
		controller.TrailGO = EngineHost.Prefab("Trail");
		controller.TrailGO.AddComponent<SpriteRenderer>().sprite = Art("trail");
		// Every public GameObject field of NinjaController whose name ends in "Sound" gets a sound
		// prefab named after that field, with a clip of the same name.
		foreach(FieldInfo field in typeof(NinjaController).GetFields()) {
			if(field.FieldType == typeof(GameObject) && field.Name.EndsWith("Sound")) {
				field.SetValue(controller, Sound(field.Name));
			}
		}

		for(int kind = 0; kind < 16; kind++) {
			// The list index is the kind, 0 to 15.
			level.platform.Add(Platform(kind, ninja.transform));
		}
	}

	/// <summary>
	/// 0-3 and 12 plain (1 and 2 narrow with height), 4-11 enemies, 13 rice, 14-15 super money.
	/// The trigger below lets the ninja pass up; the one on top makes him land.
	/// </summary>
	static GameObject Platform(int kind, Transform ninja) {
		GameObject root = EngineHost.Prefab("Platform" + kind);
		root.AddComponent<Animation>();
		PlatformMove move = root.AddComponent<PlatformMove>();
		GameObject pivot = Child(root, "Pivot", 0, 0);
		move.pivot = pivot.transform;
		// Only kinds 1 and 2 scale.
		move.isScale = kind == 1 || kind == 2;

		GameObject solid = Image(pivot, "Solid", 0, 0, "platform").gameObject;
		solid.tag = "Platform";
		solid.AddComponent<BoxCollider2D>().size = new Vector2(3, 0.4f);
		PlatformTrigger below = Trigger(pivot, "Down", new Vector2(0, -0.7f), new Vector2(3, 1));
		below.go = solid;
		// The lower trigger acts on entry and the upper one is marked special and aimed at the
		// ninja. Both control the same solid collider.
		below.OnEnter = true;
		PlatformTrigger top = Trigger(pivot, "Up", new Vector2(0, 0.5f), new Vector2(3, 0.6f));
		top.go = solid;
		top.special = true;
		top.target = ninja;

		if(kind >= 4 && kind <= 11) {
			// Integer division spreads kinds 4 to 11 over three kinds of enemy. For example, 6
			// gives 6/8 = 0, Samurai; 7 gives 9/8 = 1, Shuriken; 10 gives 18/8 = 2, Dragon.
			Enemy.Kind enemyKind = (Enemy.Kind)((kind - 4) * 3 / 8);
			// The object takes the kind's name, e.g. "Samurai" with the sprite "samurai". Session
			// prints this name.
			GameObject enemy = Image(root, enemyKind.ToString(), 0, 1.2f, enemyKind.ToString().ToLower()).gameObject;
			Trigger(enemy, new Vector2(1.2f, 1.6f));
			enemy.AddComponent<Animation>();
			// The enemy's own PlatformMove is told it is not a platform.
			enemy.AddComponent<PlatformMove>().isPlatform = false;
			enemy.AddComponent<Enemy>().kind = enemyKind;
		}
		else if(kind == 13) {
			Pickup(root, "Rice", "GetRice");
		}
		else if(kind >= 14) {
			Pickup(root, "SuperMoney", "GetJump");
		}
		else {
			Pickup(root, "Coin", "GetCoin");
		}
		return root;
	}

	static PlatformTrigger Trigger(GameObject parent, string name, Vector2 center, Vector2 size) {
		GameObject go = Child(parent, name, 0, 0);
		BoxCollider2D box = Trigger(go, size);
		// The box is offset within its child, so "Down" sits below the solid and "Up" above it.
		box.center = center;
		return go.AddComponent<PlatformTrigger>();
	}

	static BoxCollider2D Trigger(GameObject go, Vector2 size) {
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = size;
		box.isTrigger = true;
		return box;
	}

	static void Pickup(GameObject platform, string name, string message) {
		GameObject pickup = Image(platform, name, 0, 1.2f, name.ToLower()).gameObject;
		Trigger(pickup, Vector2.one);
		pickup.AddComponent<Pickup>().message = message;
	}

	static GameObject Child(GameObject parent, string name, float x, float y) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static SpriteRenderer Image(GameObject parent, string name, float x, float y, string art) {
		SpriteRenderer image = Child(parent, name, x, y).AddComponent<SpriteRenderer>();
		// A null art name leaves no sprite, and Session's Describe skips objects without one.
		image.sprite = art != null ? Art(art) : null;
		return image;
	}

	static TextMesh Text(GameObject parent, string name, float x, float y, string text) {
		TextMesh mesh = Child(parent, name, x, y).AddComponent<TextMesh>();
		mesh.text = text;
		return mesh;
	}

	/// <summary>
	/// A button of its panel: placeholder art, a collider, and the panel's handler as target.
	/// </summary>
	static GameObject Button(GameObject panel, string name, float x, float y, string message) {
		GameObject button = Image(panel, name, x, y, name).gameObject;
		// Every button gets a 2D collider, which is what Session's clicks locate.
		button.AddComponent<BoxCollider2D>();
		Listen(button, panel, message);
		return button;
	}

	static void Listen(GameObject button, GameObject target, string message) {
		BasicButton look = button.AddComponent<BasicButton>();
		look.normalSprite = button.GetComponent<SpriteRenderer>().sprite;
		look.hoverSprite = look.normalSprite;
		// The pressed sprite is the normal name plus "_pressed". Listen needs the button to have a
		// sprite already, or reading its name throws.
		look.pressedSprite = Art(look.normalSprite.name + "_pressed");
		look.normalColor = Color.white;
		look.hoverColor = Color.white;
		look.pressedColor = Color.white;
		look.soundPrefab = clickSound;
		ButtonMessage click = button.AddComponent<ButtonMessage>();
		click.target = target.transform;
		click.message = message;
	}

	static GameObject Sound(string name) {
		GameObject sound = EngineHost.Prefab(name);
		// The prefab and its clip share a name, so "ClickSound" plays the clip "ClickSound".
		sound.AddComponent<AudioSource>().clip = Clip(name);
		return sound;
	}

	static Sprite Art(string name) {
		Sprite sprite = new Sprite();
		sprite.name = name;
		return sprite;
	}

	static AudioClip Clip(string name) {
		AudioClip clip = new AudioClip();
		clip.name = name;
		return clip;
	}

	static void SetField(object target, string field, object value) {
		// Only non-public instance fields are searched. A name that is missing makes GetField
		// return null and the call throw.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}
}

// The host's part, which the engine does in the game: it builds each screen's objects with their
// inspector values, runs frames of 1/30 s and passes taps, swipes and contacts, one command a line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Turns text commands into engine calls; Main and ScreenTests both feed it one line at a time.
/// </summary>
public static class Host
{
	/// <summary>
	/// Reset runs first, so the scenes and the GameManager exist before the first command is read;
	/// input ends at end of stream.
	/// </summary>
	public static void Main ()
	{
		Reset();
		string line;
		while ((line = Console.ReadLine()) != null)
			Run(line);
	}

	/// <summary>Empties the engine and makes the GameManager object with its inspector values.</summary>
	public static void Reset ()
	{
		// Engine.Reset marks old objects dead and clears objects and prefabs but not scenes, so
		// the keyed assignments below replace entries instead of adding new ones.
		Engine.Reset();
		Engine.scenes["Menu"] = MenuScene;
		Engine.scenes["CarSelect"] = CarSelectScene;
		Engine.scenes["Map"] = MapScene;
		Engine.scenes["Boost"] = BoostScene;
		Engine.scenes["Ambiance"] = AmbianceScene;
		Engine.scenes["Arena"] = ArenaScene;

		// AddComponent runs Awake at once, so GameManager.me already points at this instance and
		// DontDestroyOnLoad keeps it through every LoadLevel; the values below go into that kept
		// instance.
		var gm = new GameObject("GameManager").AddComponent<GameManager>();
		gm.money = 30000;
		// Only car 0 starts owned, and its cost stays 0 because it is never set.
		gm.car = new[] {
			new GameManager.Car { igot = true, atk = 1, def = 1, level = 0, nitro = 1 },
			new GameManager.Car { cost = 15000, atk = 2, def = 1, level = 1, nitro = 0 },
			new GameManager.Car { cost = 25000, atk = 3, def = 2, level = 1, nitro = 2 } };
		// Costs run 100, 200, up to 800; each level stays 0.
		gm.stuff = Enumerable.Range(1, 8).Select(i => new GameManager.Stuff { cost = 100 * i }).ToArray();
		// Entries 1 and 2 hold scores of 120 and 80; every other entry is 0.
		gm.lvl = new int[231];
		gm.lvl[1] = 120;
		gm.lvl[2] = 80;
		gm.levelStars = new int[20];
		gm.levelStars[0] = 3;
		gm.levelStars[1] = 1;
		gm.igotlvl = new[] { 0, 5000, 8000 };
		// The four brackets start non-empty, so a test can see them emptied.
		gm.seize = new List<int> { 1, 2 };
		gm.huit = new List<int> { 3 };
		gm.quatre = new List<int> { 4 };
		gm.demi = new List<int> { 5 };
		gm.list_match = new List<int>();
		gm.list_matchbase = Enumerable.Range(1, 16).ToList();
		gm.AutoPromoMarketUrl = "http://www.garvaro.example/promo";
		// A file: URI beside the built program; WWW reads file: URLs from disk with
		// File.ReadAllText instead of over http.
		gm.DistantConfigUrl = new Uri(Path.Combine(AppContext.BaseDirectory, "distant_config.txt")).AbsoluteUri;
	}

	public static void Run (string line)
	{
		// Repeated spaces give no empty words, and a blank line gives none at all, so it returns
		// before the echo.
		var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#"))
			return;
		// The echo comes before the work, so everything a command prints follows its own "> "
		// line.
		Console.WriteLine("> " + line);
		switch (w[0])
		{
			// load, set, show and wait return here; tap, swipe and send break out to the single
			// frame at the end.
			case "load": Application.LoadLevel(w[1]); return;
			case "set": Set(w[1], w[2]); return;
			case "show": Show(w[1]); return;
			case "wait":
				// Seconds times 30, rounded: "wait 0.1" runs 3 frames and "wait 0.17" runs 5 (5.1
				// rounded). Zero or a negative value runs none.
				for (var i = (int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) * 30); i > 0; i--)
					Engine.Frame();
				return;
			// Find sees only active objects, so a hidden or unknown name, like no name at all,
			// touches nothing.
			case "tap": TouchInput.Touch(w.Length > 1 ? GameObject.Find(w[1]) : null); break;
			case "swipe": TouchInput.Swipe(Enum.Parse<SwipeType>(w[1])); break;
			case "send": GameObject.Find(w[1]).SendMessage(w[2], w.Length > 3 ? GameObject.Find(w[3]).collider : null); break;
			default: Console.WriteLine("unknown command " + w[0]); return;
		}
		// One frame after the input lets the scripts' Update react to it.
		Engine.Frame();
	}

	/// <summary>
	/// Any first key other than "easy" resolves to GameManager.me. Set relies on this; Show checks
	/// the name before calling.
	/// </summary>
	static object Root (string name) { return name == "easy" ? (object)easy.me : GameManager.me; }

	static object Member (object o, string key)
	{
		// Arrays and lists are indexed by number; any other object gives its public field.
		// Properties are not reached.
		return o is IList list ? list[int.Parse(key)] : o.GetType().GetField(key).GetValue(o);
	}

	/// <summary>A field of GameManager.me or easy.me, array entries by index: GameManager.car.1.cost.</summary>
	static void Set (string path, string value)
	{
		// The keys between the root and the last one are walked. For GameManager.car.1.cost this
		// goes to gm, then the car array, then car[1], and sets its cost field.
		var keys = path.Split('.');
		var o = Root(keys[0]);
		foreach (var k in keys.Skip(1).SkipLast(1))
			o = Member(o, k);
		var last = keys[keys.Length - 1];
		// For a list, the target type comes from the element now stored there, so that element
		// must not be null.
		if (o is IList list)
			list[int.Parse(last)] = Convert.ChangeType(value, list[int.Parse(last)].GetType(), CultureInfo.InvariantCulture);
		else
		{
			var field = o.GetType().GetField(last);
			field.SetValue(o, Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
		}
	}

	static void Show (string path)
	{
		var keys = path.Split('.');
		// Only these two roots are read as value paths; anything else is looked up as a scene
		// object, hidden ones included.
		if (keys[0] == "GameManager" || keys[0] == "easy")
		{
			var o = Root(keys[0]);
			foreach (var k in keys.Skip(1))
				o = Member(o, k);
			// Collections other than strings print comma-joined, so "show GameManager.seize"
			// prints "1,2".
			Console.WriteLine(path + " = " + (o is IEnumerable e && !(o is string) ? string.Join(",", e.Cast<object>()) : o ?? "null"));
			return;
		}
		var g = Engine.Lookup(path, false);
		if (g == null)
		{
			Console.WriteLine(path + " is not in the scene");
			return;
		}
		// EasyFontTextMesh text wins over TextMesh text; if the object has neither, no quoted part
		// is printed.
		var text = g.GetComponent<EasyFontTextMesh>()?.Text ?? g.GetComponent<TextMesh>()?.text;
		Console.WriteLine(path + (g.activeInHierarchy ? " active" : " hidden") + (text == null ? "" : " \"" + text + "\""));
	}

	static GameObject Obj (string name, GameObject parent = null, bool tapped = false)
	{
		var g = new GameObject(name);
		if (parent != null)
			g.transform.parent = parent.transform;
		// TouchInput.Touch picks only objects that have an enabled Collider, so only tapped
		// objects can be tapped.
		if (tapped)
			g.AddComponent<Collider>();
		return g;
	}

	static EasyFontTextMesh Text (string name, GameObject parent = null) { return Obj(name, parent).AddComponent<EasyFontTextMesh>(); }

	static void Buttons (string names, GameObject parent = null, string tag = "Untagged")
	{
		foreach (var n in names.Split(' '))
			Obj(n, parent, true).tag = tag;
	}

	static void MenuScene ()
	{
		var menu = Obj("Main Camera").AddComponent<Menu>();
		menu.level = "Arena";
		menu.infotext = Text("infotext");
		Buttons("start Match matchfinal rank", Obj("solo"), "Player");
		Buttons("join create", Obj("multimenu"), "Player");
		Buttons("blue facebook twiter chart admob more promo info rate heyzap 1", null, "Player");
	}

	static void CarSelectScene ()
	{
		var m = Obj("Main Camera").AddComponent<MenuCreatorCar>();
		m.level = "Map";
		m.pagecount = 2;
		m.money = Text("money");
		m.son = Obj("son").AddComponent<AudioSource>();
		// Prefab takes the object out of the scene and files it under its name, "car", for
		// Instantiate.
		m.car = Engine.Prefab(Obj("car"));
		m.pos = Obj("pos");
		m.pos.transform.position = new Vector3(0, 1, 5);
		m.Cam_pivot = Obj("Cam_pivot");
		Buttons("Buy BuyAll Start");
		m.buy = GameObject.Find("Buy");
		var bt = Obj("BtContainer");
		Obj("Locked", bt);
		Obj("Stars", bt);
		Obj("BtBase", bt, true);
		Obj("A_LevelText", bt).AddComponent<TextMesh>();
		// The button template leaves the scene and is filed under "BtContainer" for
		// Resources.Load.
		Engine.Prefab(bt);
		// The upgrade objects are built here too, so this screen has both "Buy" and "buy"; name
		// matching is case-sensitive.
		BoostScene();
	}

	static void MapScene ()
	{
		var cam = Obj("Main Camera");
		cam.transform.position = new Vector3(0, 0, -10);
		var m = cam.AddComponent<MenuMap>();
		m.bt_droite = Obj("droite", null, true);
		m.bt_gauche = Obj("gauche", null, true);
		m.Map = Obj("Map");
		m.txt = Text("txt");
		m.pagecount = 22;
		Obj("select_menu");
		var b = Obj("bouton", null, true);
		var info = b.AddComponent<Menu_info>();
		info.obj = Obj("obj", b);
		info.cadena = Obj("cadena", b);
		Text("txt_score", b);
		Text("txt_level", b);
		// The level button's Collider stays on its root, and its texts are children, so they can
		// be read as "n/txt_score" paths.
		m.bouton = Engine.Prefab(b);
	}

	static void BoostScene ()
	{
		var m = Obj("upgrades").AddComponent<menuboost>();
		m.level = "Map";
		m.pagecount = 2;
		m.txt = Text("txt");
		m.son = Obj("son").AddComponent<AudioSource>();
		Text("cash");
		for (var i = 0; i < 4; i++)
			Text("info" + i);
		Buttons("0 1 2 3 4 5 6 7 droite gauche buy readybt");
		Obj("select_menu");
	}

	static void AmbianceScene ()
	{
		// Both objects share one Material, so a texture set by either script shows on both
		// renderers.
		var paint = new Material { name = "carpaint" };
		var colors = new[] { new Texture2D { name = "matcap_red" }, new Texture2D { name = "matcap_blue" }, new Texture2D { name = "matcap_gold" } };
		// The non-random script is created first, so it is also first in Engine.objects and runs
		// first each frame.
		foreach (var random in new[] { false, true })
		{
			var a = Obj(random ? "ambiance random" : "ambiance").AddComponent<ambiance>();
			a.random = random;
			a.colormat = colors;
			a.obj = Obj(random ? "wheels" : "body");
			a.obj.AddComponent<Renderer>().sharedMaterial = paint;
		}
	}

	static void ArenaScene ()
	{
		// easy's Awake sets easy.me as soon as it is added.
		Obj("player").AddComponent<easy>();
		Buttons("trigger crate");
		// Only the robots carry the "Robot" tag; the crate stays "Untagged".
		Buttons("robot1 robot2", null, "Robot");
		GameObject.Find("trigger").AddComponent<check>();
	}
}

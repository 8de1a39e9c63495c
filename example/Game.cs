// Plays the engine player's part: builds the scenes from the game's classes, wires their fields as
// the Inspector would, runs the frames and takes commands from standard input, one a line:
// tap BUTTON, walk PLACE, look PLACE, wait SECONDS.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SWS;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
	/// <summary>
	/// Maps object names to the latest object made with that name, and is emptied for each scene.
	/// Run resolves its command argument here, and a later Make with the same name replaces the
	/// entry.
	/// </summary>
	public static Dictionary<string, GameObject> named = new();
	/// <summary>
	/// Tap handlers by button name, filled only by Show when it is given a click action.
	/// </summary>
	static Dictionary<string, Action> buttons = new();
	/// <summary>
	/// Objects that Status lists after "shown:" while they are active in the hierarchy.
	/// </summary>
	static List<GameObject> shown = new();
	/// <summary>
	/// Set by GamePlay and reset to null by NewScene, so Status and the walk and look commands can
	/// tell whether the game-play scene is loaded.
	/// </summary>
	public static PlayerControlls player;
	public static AIController enemy;

	public static void Main()
	{
		Open();
		Console.WriteLine(Status());
		// Reads commands until standard input ends and prints one status or error line for each.
		for (string line; (line = Console.ReadLine()) != null;) Console.WriteLine(Run(line));
	}

	public static void Open()
	{
		// LoadScene builds a scene by calling the builder stored under its index, so only scenes 0
		// and 2 can be loaded.
		SceneManager.builders[0] = Menu;
		SceneManager.builders[2] = GamePlay;
		SceneManager.LoadScene(0);
		// One frame runs Awake, Start and a first Update on the menu's behaviours before the first
		// status line is printed.
		Engine.Frame();
	}

	public static string Run(string line)
	{
		// Splits at most once, so everything after the first space is the argument. "walk door1"
		// gives ["walk", "door1"], and "wait" alone gives an empty argument.
		var words = line.Trim().Split(' ', 2);
		var name = words.Length > 1 ? words[1] : "";
		// place stays null for an unknown name, which fails the walk and look guards below and
		// sends the command to the default case.
		named.TryGetValue(name, out var place);
		switch (words[0])
		{
			case "tap" when buttons.ContainsKey(name):
				// A hidden button is refused without running a frame, so nothing in the game
				// advances.
				if (!named[name].activeInHierarchy) return name + " is not shown";
				buttons[name]();
				Engine.Frame();
				break;
			case "walk" when place && player:
				if (!named["joystick"].activeInHierarchy) return "the joystick is not shown";
				// Putting the player on the place lets the next frame's distance check send
				// OnTriggerEnter for each collider within 1 unit, and OnTriggerExit for the ones
				// left behind.
				player.transform.position = place.transform.position;
				Engine.Frame();
				break;
			case "look" when place && player:
				// Turns the player's camera toward the place, so raycasts from the camera follow
				// its new forward axis.
				player.GetComponent<FPSPlayer>().CameraControlComponent.Look(place.transform.position);
				Engine.Frame();
				break;
			// The invariant culture makes "0.5" parse with a dot in any locale. Seconds become
			// frames at 60 a second, rounded: "wait 3.1" runs 186 frames, and "wait 0" or a
			// negative number runs none.
			case "wait" when float.TryParse(name, CultureInfo.InvariantCulture, out var seconds):
				for (int i = 0; i < Math.Round(seconds * 60); i++) Engine.Frame();
				break;
			default:
				// Known verbs with a bad argument also land here, because their case guards fail.
				return "unknown: " + line;
		}
		return Status();
	}

	static string Status()
	{
		string Names(IEnumerable<GameObject> objects) => string.Join(" ", objects.Select(o => o.name));
		string Place(Component c) => $"{(c.gameObject.activeInHierarchy ? "" : "hidden ")}at {c.transform.position.X:0.#},{c.transform.position.Z:0.#}";
		// The "on:" part lists active objects that have an enabled sound, image or text. Missing
		// components are null in the array, and the implicit bool test skips them.
		var line = $"scene {Engine.scene} | shown: {Names(shown.Where(o => o.activeInHierarchy))} | on: " + Names(Engine.objects.Where(o => o.activeInHierarchy
			&& new Behaviour[] { o.GetComponent<AudioSource>(), o.GetComponent<Image>(), o.GetComponent<Text>() }.Any(b => b && b.enabled)));
		// The menu scene has no player, so the door, enemy, player, day and key parts are left
		// out.
		if (!player) return line;
		// A door counts as open when its Animator is enabled and its Open flag is set, while
		// maindoor counts as soon as its Animator is enabled. Place prints x and z with at most
		// one decimal, e.g. (0, 0, -10) gives "at 0,-10", and puts "hidden " in front of an
		// inactive object.
		return line + $" | open: {Names(Engine.objects.Where(o => o.name.Contains("door") && o.GetComponent<Animator>() is { enabled: true } a && (a.GetBool("Open") || o.name == "maindoor")))}"
			+ $" | enemy {enemy.state} {Place(enemy)} | player {Place(player)} | day {PlayerPrefs.GetInt("day")} | key {(player.hasKey ? "yes" : "no")}";
	}

	/// <summary>
	/// y is always 0. The parent is set before the position, so x and z are world coordinates even
	/// under a parent, and the GameObject constructor also adds the object to Engine.objects.
	/// </summary>
	static GameObject Make(string name, float x = 0, float z = 0, string tag = "Untagged", bool active = true, Transform parent = null)
	{
		var made = new GameObject(name) { tag = tag };
		made.transform.parent = parent;
		made.transform.position = new Vector3(x, 0, z);
		made.SetActive(active);
		return named[name] = made;
	}

	// A screen, button or view: it shows in the status line while active; a button also takes taps.
	static GameObject Show(string name, bool active, Action click = null)
	{
		var made = Make(name, active: active);
		shown.Add(made);
		if (click != null) buttons[name] = click;
		return made;
	}

	/// <summary>
	/// Sets enabled at once, while Awake and Start come only at the next Engine.Frame.
	/// </summary>
	static T Add<T>(GameObject to, bool enabled) where T : Behaviour, new()
	{
		var added = to.AddComponent<T>();
		added.enabled = enabled;
		return added;
	}

	/// <summary>
	/// Each sound gets its own named object, so Status can list it by name under "on:".
	/// </summary>
	static AudioSource Sound(string name, bool on) => Add<AudioSource>(Make(name), on);

	/// <summary>
	/// The Collider makes the zone send trigger messages to a nearby Rigidbody object and lets
	/// raycasts hit it.
	/// </summary>
	static GameObject Zone(string name, float x, float z, string tag)
	{
		var zone = Make(name, x, z, tag);
		zone.AddComponent<Collider>();
		return zone;
	}

	/// <summary>
	/// LoadScene has already emptied Engine.objects, so these per-scene lookups must be emptied
	/// too. Both scenes get a SoundManager whose click and music sources start disabled.
	/// </summary>
	static void NewScene()
	{
		named.Clear();
		buttons.Clear();
		shown.Clear();
		player = null;
		var sounds = Make("SoundManager").AddComponent<SoundManager>();
		sounds.buttonAudio = Sound("click", false);
		sounds.gamePlayAudio = Sound("music", false);
	}

	static void Menu()
	{
		NewScene();
		var menu = Make("MainMenuHandler").AddComponent<MainMenuHandler>();
		menu.Loading = Show("Loading", false);
		menu.Loading.AddComponent<LoadingGamePlay>();
		menu.BlackImg = Show("BlackImg", true);
		Show("Play", true, menu.PlayButtonClick);
		Show("RateUs", true, menu.RateUs);
		Show("MoreGame", true, menu.MoreGame);
		Show("RemoveAds", true, menu.RemoveAds);
	}

	static void GamePlay()
	{
		NewScene();
		var game = Make("GameController").AddComponent<GameController>();
		// The player starts inactive, so it gets no frame calls or triggers until something
		// activates it.
		game.Player = Make("Player", tag: "Player", active: false);
		game.Player.AddComponent<Rigidbody>();
		player = game.Player.AddComponent<PlayerControlls>();
		// Parented to the player, the camera moves with it, because a child's position is its
		// parent's position plus its own local offset.
		var cam = Make("PlayerCam", tag: "MainCamera", parent: game.Player.transform);
		cam.AddComponent<Camera>();
		game.Player.AddComponent<FPSPlayer>().CameraControlComponent = cam.AddComponent<CameraControl>();
		player.Cam = cam.transform;
		game.SpawnPoint = Make("spawn");
		game.BedPoint = Make("bedpoint", -9, 1);
		game.Cam = Show("BedCam", false);
		game.Cam.AddComponent<Camera>();
		game.joyestick = Show("joystick", false);
		game.inbedBtn = Show("InBed", false, game.InBed);
		game.outbedBtn = Show("OutBed", false, game.OutBed);
		game.GamePlayAudio = Sound("GamePlayAudio", true).gameObject;
		game.GamePlayAudio.SetActive(false);
		game.startAudio = Sound("startAudio", false).gameObject;
		game.objective = Show("objective", false);
		game.days = Show("days", false);
		game.gameFail = Show("gameFail", false);
		game.gameFail.AddComponent<LoadingGamePlay>();

		var intro = Make("IntroCam", 0, 20);
		// The intro path runs from (0,20) down to (0,5), which is 15 units. At splineMove's speed
		// of 5 a second, that takes 180 frames.
		intro.AddComponent<splineMove>().waypoints = new[] { Make("intro1", 0, 20).transform, Make("intro2", 0, 10).transform, Make("intro3", 0, 5).transform };
		intro.AddComponent<AudioSource>();
		intro.AddComponent<AudioListener>();

		// The enemy starts at (20,20), on wp1.
		enemy = Make("enemy", 20, 20).AddComponent<AIController>();
		enemy.state = AIController.State.Idle;
		enemy.stoppingDistance = 0.5f;
		enemy.gameObject.AddComponent<NavMeshAgent>().stoppingDistance = 1;
		enemy.gameObject.AddComponent<Animator>();
		enemy.rb = enemy.gameObject.AddComponent<Rigidbody>();
		enemy.player = game.Player;
		enemy.target = game.Player.transform;
		// The path sits at the origin, so its children keep the listed world positions, and
		// GetChild returns them in the order they were added.
		enemy.parrentPath = Make("path").transform;
		Make("wp1", 20, 20, parent: enemy.parrentPath);
		Make("wp2", 20, 30, parent: enemy.parrentPath);
		Make("wp3", 30, 30, parent: enemy.parrentPath);
		enemy.attackAudio = Sound("attackAudio", false);
		enemy.hitaudio = Sound("hitaudio", false);
		enemy.bloodspalsh = Add<Image>(Make("blood"), false);
		enemy.EndCam = Show("EndCam", false);
		enemy.EndCam.AddComponent<Camera>().fieldOfView = 90;
		enemy.EndCam.AddComponent<camlerp>();

		// Each door zone's tag equals its name. door3 at (25,30) lies midway on the straight line
		// from wp2 to wp3.
		player.doors = new[] { Zone("door1", 5, 5, "door1"), Zone("door2", -5, -6, "door2"), Zone("door3", 25, 30, "door3") };
		player.doorsBtn = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// Each pass needs its own copy: a lambda that captured i would see its final value 3
			// and index past the array.
			int index = i;
			// Disabled animators keep the doors out of the "open:" list until they are enabled.
			Add<Animator>(player.doors[i], false);
			player.doorsBtn[i] = Show("Door" + (i + 1), false, () => player.PlayDoorAnims(index));
		}
		Zone("bed", -8, 0, "bed");
		Zone("main", 0, -10, "Main");
		Zone("stair", 10, 0, "stair");
		Zone("win", 0, -14, "win");
		var keys = Zone("key", 0, 0, "key").AddComponent<keyPositions>();
		keys.key = keys.gameObject;
		keys.KeyPos = new[] { Make("spot1", -3, 6), Make("spot2", 7, -2), Make("spot3", -7, -3) };
		Zone("obj", 3, -3, "obj");
		// Held items hang under the camera, inactive, with kinematic bodies. Their tags match
		// those of the "obj" and "key" zones.
		player.itemsInHnad = new[] { Item("item", "obj", cam), Item("keyInHand", "key", cam) };
		Make("cross", tag: "cross").AddComponent<GUITexture>();
		player.Open = Sound("Open", false).gameObject;
		player.close = Sound("close", false).gameObject;
		player.gameComp = Show("gameComp", false);
		player.MainBtn = Show("Main", false, player.MainDoor);
		player.Hand = Show("Hand", false, () => player.SelectItems(0));
		player.Hand1 = Show("Hand1", false, () => player.SelectItems(1));
		player.DropItembutton = Show("Drop", false, player.DropItem);
		player.NoKey = Add<Text>(Make("NoKey"), false);
		// The main door has no Collider, unlike the "main" zone 2 units in front of it at (0,-10).
		player.mainDoor = Make("maindoor", 0, -12);
		Add<Animator>(player.mainDoor, false);
		// The player starts where the intro camera starts, at (0,20).
		game.Player.transform.position = intro.transform.position;
	}

	static GameObject Item(string name, string tag, GameObject hand)
	{
		var item = Make(name, tag: tag, active: false, parent: hand.transform);
		item.AddComponent<Rigidbody>().isKinematic = true;
		Add<MeshCollider>(item, false);
		Add<AudioSource>(item, false);
		return item;
	}
}

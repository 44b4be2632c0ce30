// The host's part, which Unity plays in the game: builds a level from the scripts of src/ on the engine
// stand-in, runs frames of 1/60 s, and turns typed commands into the input, UI calls and animation events
// that Unity would deliver.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public static class Example {

	public const float FrameTime = 1 / 60f;
	public const int Floor = 8;		// the layer of the tiles.

	// Top row first: S start, E exit, . floor, a digit a tile of that exploding segment, space nothing.
	public static string[] Board = { "   2E", "S11. " };
	static float[] segmentStart = { 0, 3, 1 };		// by digit, in seconds.
	static float[] segmentInterval = { 0, 4, 3 };

	public static bool dpad;		// GameController.DpadOn is 1.

	// What the loaded level holds, for the commands and the status line.
	public static Player player;
	public static SceneController scene;
	public static CameraAdjust cam;
	public static Camera map;
	public static AudioController audio;
	public static FadingAudioSource music;
	public static Animator entrance, exit;
	public static ParticleSystem fireworks;
	public static Text fps, res, score;
	public static Tutorial tutorial;
	public static BillBoard sign;
	public static ChangeColor block;
	public static screenshot shot;

	static List<(float due, GameObject target, string message)> events = new List<(float, GameObject, string)>();

	const string Usage = "usage: up|down|left|right | swipe DIR | tap | pad DIR | zoomin N | zoomout N | pinch D | map | resize W H | wait S | r | level N | red|green|blue V | click | shot N | quit";

	public static void Main(string[] args) {
		int level = 1;
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--dpad")
				dpad = true;
			else if (args[i] == "--level" && i + 1 < args.Length && int.TryParse(args[i + 1], out level))
				i++;
			else {
				Console.WriteLine("usage: dotnet run --project example [--dpad] [--level N]");
				return;
			}
		}
		Console.WriteLine(Start(level));
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			Console.WriteLine(Run(line));
	}

	// Loads the level and plays until the entrance cutscene has ended.
	public static string Start(int level) {
		Host.LevelBuilder = BuildLevel;
		events.Clear();
		Application.LoadLevel(level);
		Step();
		Settle();
		return Status();
	}

	// Frames until the level has begun, ten seconds at most, and one more for what that enabled.
	static void Settle() {
		for (int i = 0; i < 600 && !scene.begunLevel; i++)
			Step();
		Step();
	}

	static void Wait(float seconds) {
		for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
			Step();
	}

	// One frame, then the animation events that are due.
	public static void Step() {
		Host.Frame(FrameTime);
		if (entrance.GetBool("OpenPortal")) {
			entrance.ResetTrigger("OpenPortal");
			entrance.gameObject.SendMessage("OnBeginAnimation");
			events.Add((Time.time + 1, entrance.gameObject, "EntranceAnimationEnd"));
			events.Add((Time.time + 1, entrance.gameObject, "StopParticle"));
		}
		if (exit.GetBool("ClosePortalExit")) {
			exit.ResetTrigger("ClosePortalExit");
			events.Add((Time.time + 1, exit.gameObject, "ExitAnimationEnd"));
			events.Add((Time.time + 1, exit.gameObject, "BeginAnimationEnd"));
		}
		foreach (var e in events.Where(e => e.due <= Time.time).ToArray()) {
			events.Remove(e);
			if (e.target != null)
				e.target.SendMessage(e.message);
		}
	}

	public static string Run(string line) {
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string command = w.Length > 0 ? w[0] : "";
		Vector2 direction = Direction(w.Length == 2 ? w[1] : "");
		float value = 0;
		bool number = w.Length == 2 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value);
		int count = 0;
		bool whole = w.Length == 2 && int.TryParse(w[1], out count) && count >= 0;
		Vector2 centre = new Vector2(Screen.width / 2, Screen.height / 2);
		switch (w.Length == 1 ? command : "") {
		case "up": case "down": case "left": case "right":
			direction = Direction(command);
			Host.PressButton(direction.x == 0 ? "Vertical" : "Horizontal", direction.x + direction.y);
			Wait(0.5f);
			return Status();
		case "tap":
			Host.SetTouches(Finger(0, centre, new Vector2(0, 0), TouchPhase.Began));
			Step();
			Host.SetTouches(Finger(0, centre, new Vector2(0, 0), TouchPhase.Ended));
			Step();
			return Status();
		case "map":
			CameraController.I.switchCameras();
			Step();
			return Status();
		case "r":
			Host.PressKey(KeyCode.R);
			Step();
			Settle();
			return Status();
		case "click":
			block.OnPointerClick(new PointerEventData());
			return Status();
		}
		if (command == "swipe" && direction != new Vector2(0, 0)) {
			Host.SetTouches(Finger(0, centre, new Vector2(0, 0), TouchPhase.Began));
			Step();
			Host.SetTouches(Finger(0, centre + direction * 100, direction * 100, TouchPhase.Ended));
			Step();
			Wait(0.5f);
		} else if (command == "pad" && direction != new Vector2(0, 0)) {
			Dpad.I.SetKey(w[1]);
			Wait(0.5f);
		} else if ((command == "zoomin" || command == "zoomout") && whole) {
			for (int i = 0; i < count; i++) {
				Host.PressButton(command == "zoomin" ? "ZoomIn" : "ZoomOut", 1);
				Step();
			}
		} else if (command == "pinch" && number) {
			Vector2 apart = new Vector2(100, 0), closer = new Vector2(value / 2, 0);
			Host.SetTouches(Finger(0, centre - apart, closer, TouchPhase.Moved), Finger(1, centre + apart, closer * -1, TouchPhase.Moved));
			Step();
		} else if (command == "resize" && w.Length == 3 && int.TryParse(w[1], out int width) && int.TryParse(w[2], out int height) && width > 0 && height > 0) {
			Screen.SetResolution(width, height, false);
			Step();
		} else if (command == "wait" && number && value >= 0) {
			Wait(value);
		} else if (command == "level" && whole) {
			Application.LoadLevel(count);
			Step();
			Settle();
		} else if (command == "red" && number) {
			block.SetRed(value);
		} else if (command == "green" && number) {
			block.SetGreen(value);
		} else if (command == "blue" && number) {
			block.SetBlue(value);
		} else if (command == "shot" && whole) {
			shot.enabled = true;
			for (int i = 0; i < count; i++)
				Step();
			shot.enabled = false;
		} else {
			return Usage;
		}
		return Status();
	}

	static Vector2 Direction(string name) {
		switch (name) {
		case "up": return new Vector2(0, 1);
		case "down": return new Vector2(0, -1);
		case "left": return new Vector2(-1, 0);
		case "right": return new Vector2(1, 0);
		default: return new Vector2(0, 0);
		}
	}

	static Touch Finger(int id, Vector2 position, Vector2 delta, TouchPhase phase) {
		return new Touch { fingerId = id, position = position, deltaPosition = delta, phase = phase };
	}

	static string F(float v) {
		return v.ToString("0.00", CultureInfo.InvariantCulture);
	}

	public static string Status() {
		Vector3 p = player.transform.position, c = cam.transform.position;
		Color b = block.GetComponent<Renderer>().material.color;
		Animator hint = tutorial == null ? null : tutorial.GetComponent<Animator>();
		return "t=" + F(Time.time) + " level=" + Application.loadedLevel + " player=" + F(p.x) + "," + F(p.y)
			+ " attempts=" + scene.attempts + " camera=" + F(c.x) + "," + F(c.y) + "," + F(c.z)
			+ " hw=" + F(cam.expectedHalfWidthViewPort) + " map=" + (map.enabled ? "on" : "off")
			+ " timescale=" + F(Time.timeScale) + " music=" + (music.Clip == null ? "none" : music.Clip.name)
			+ " fps=\"" + fps.text.Trim() + "\" res=\"" + res.text + "\""
			+ " tutorial=" + (hint == null ? "closed" : hint.GetBool("Tut1K") || hint.GetBool("Tut2K") ? "shown" : "none")
			+ " score=\"" + score.text + "\" block=" + F(b.r) + "," + F(b.g) + "," + F(b.b);
	}

	static GameObject Child(GameObject parent, string name) {
		var child = new GameObject(name);
		child.transform.parent = parent.transform;
		child.transform.localPosition = new Vector3(0, 0, 0);
		return child;
	}

	static T Make<T>(string name) where T : Component {
		return new GameObject(name).AddComponent<T>();
	}

	static AudioClip Clip(string name) {
		return new AudioClip { name = name };
	}

	// Builds level n, with the fields set as Unity's inspector would.
	public static void BuildLevel(int level) {
		if (GameController._instance == null) {
			GameController game = Make<GameController>("GameController");
			game.DpadOn = dpad ? 1 : 0;
			music = game.GetComponent<FadingAudioSource>();
			music.menuClip = Clip("menu");
			music.credits = Clip("credits");
			music.world1 = Clip("world1");
			music.world2 = Clip("world2");
			music.world3 = Clip("world3");
			music.winMusic = Clip("win");
		}

		// The board: each digit's tiles are the children of one segment, the segments of one manager.
		PlatformManager platforms = Make<PlatformManager>("Platforms");
		var segments = new Dictionary<char, SegmentController>();
		Vector3 start = default(Vector3);
		Transform exitTile = null;
		int rows = Board.Length, columns = Board.Max(r => r.Length);
		for (int row = 0; row < rows; row++)
			for (int x = 0; x < Board[row].Length; x++) {
				char c = Board[row][x];
				if (c == ' ')
					continue;
				var tile = new GameObject("Tile " + c) { layer = Floor };
				tile.transform.position = new Vector3(x, rows - 1 - row, 0);
				tile.AddComponent<BoxCollider2D>().isTrigger = true;
				if (c == 'S')
					start = tile.transform.position;
				if (c == 'E')
					exitTile = tile.transform;
				if (!char.IsDigit(c))
					continue;
				if (!segments.ContainsKey(c)) {
					SegmentController segment = Child(platforms.gameObject, "Segment " + c).AddComponent<SegmentController>();
					segment.gameObject.AddComponent<AudioSource>();
					segment.start = segmentStart[c - '0'];
					segment.interval = segmentInterval[c - '0'];
					segments[c] = segment;
				}
				tile.transform.parent = segments[c].transform;
				tile.AddComponent<ExplodingPlatforms>().explosion = tile.AddComponent<ParticleSystem>();
			}
		Transform boundary = new GameObject("Boundary").transform;
		boundary.position = new Vector3((columns - 1) / 2f, (rows - 1) / 2f, 0);
		boundary.localScale = new Vector3(columns + 2, rows + 2, 1);

		// The player, its model, its trigger, its marker and the template of its ragdoll.
		var playerObject = new GameObject("Player");
		playerObject.transform.position = start;
		player = playerObject.AddComponent<Player>();
		Controller2D controller = playerObject.GetComponent<Controller2D>();
		controller.col = playerObject.GetComponent<BoxCollider2D>();
		controller.collisionMask = 1 << Floor;
		Animator playerAnimator = playerObject.AddComponent<Animator>();
		playerObject.AddComponent<AudioSource>();
		player.mat = new Material();
		player.ragdollMat = new Material();
		player.anim = Child(playerObject, "Model").AddComponent<Animator>();
		GameObject feet = Child(playerObject, "PlayerCollider");
		feet.tag = "PlayerCollider";
		BoxCollider2D feetBox = feet.AddComponent<BoxCollider2D>();
		feetBox.size = new Vector2(0.2f, 0.2f);
		feetBox.isTrigger = true;
		Child(playerObject, "Selection").AddComponent<selectionSquare>();
		var holder = new GameObject("Templates");
		holder.SetActive(false);
		GameObject ragdoll = Child(holder, "Ragdoll");
		ragdoll.tag = "Ragdoll";
		ragdoll.AddComponent<Renderer>().sharedMaterial = player.ragdollMat;
		ragdoll.AddComponent<RagdollExplode>().rootBone = ragdoll.AddComponent<Rigidbody>();
		GameObject bone = Child(ragdoll, "Bone");
		bone.transform.localPosition = new Vector3(0, 0.5f, 0);
		bone.AddComponent<RagdollJointsFix>();
		player.ragdoll = ragdoll.transform;

		// The cameras: main, map and sky.
		Camera main = Make<Camera>("Main Camera");
		main.gameObject.tag = "MainCamera";
		cam = main.gameObject.AddComponent<CameraAdjust>();
		cam.Boundary = boundary;
		main.gameObject.AddComponent<AudioSource>();
		audio = main.gameObject.AddComponent<AudioController>();
		audio.masterMixer = new AudioMixer();
		audio.sfxMixer = new AudioMixer();
		audio.musicMixer = new AudioMixer();
		shot = main.gameObject.AddComponent<screenshot>();
		shot.enabled = false;
		map = Make<Camera>("Map Camera");
		map.gameObject.tag = "MainCamera";
		map.enabled = false;
		cam.mapCam = map.gameObject.AddComponent<MapCamera>();
		cam.mapCam.Boundary = boundary;
		Make<Camera>("Sky Camera").gameObject.tag = "SkyboxCam";

		CameraController cameras = Make<CameraController>("Cameras");
		cameras.gameObject.AddComponent<Animator>();
		cameras.map = map;
		cameras.main = main;
		cameras.player = player;
		Dpad pad = Make<Dpad>("Dpad");
		pad.DpadLeft = new GameObject("DpadLeft");
		pad.DpadRight = new GameObject("DpadRight");

		// The level's controllers, portals and tutorial.
		scene = Make<SceneController>("SceneController");
		scene.player = player;
		scene.platforms = platforms;
		scene.exit = exitTile;
		MenuManager menu = Make<MenuManager>("MenuManager");
		menu.menu = new GameObject("Menu");
		score = menu.score = Make<Text>("Score");
		menu.SC = scene;
		CutsceneController cutscene = Make<CutsceneController>("CutsceneController");
		cutscene.SC = scene;
		cutscene.player = playerAnimator;
		cutscene.MM = menu;
		fireworks = cutscene.fireworks = Make<ParticleSystem>("Fireworks");
		scene.CsC = player.CsC = cutscene;
		player.SC = scene;
		entrance = cutscene.entrancePortal = Portal("Entrance", start, cutscene);
		exit = cutscene.exitPortal = Portal("Exit", exitTile.position, cutscene);
		tutorial = Make<Tutorial>("Tutorial");
		tutorial.gameObject.AddComponent<Animator>();
		tutorial.enabled = false;
		cutscene.tutorial = tutorial;

		// The texts, the sign and the demo block.
		fps = Make<Text>("FPS");
		fps.gameObject.AddComponent<FPS>();
		res = Make<Text>("Resolution");
		res.gameObject.AddComponent<Resolution>();
		res.gameObject.AddComponent<NicerOutline>();
		sign = Make<BillBoard>("Sign");
		block = Make<ChangeColor>("Block");
		block.gameObject.AddComponent<Renderer>().sharedMaterial = new Material();
	}

	static Animator Portal(string name, Vector3 position, CutsceneController cutscene) {
		Teleporter portal = Make<Teleporter>(name);
		portal.transform.position = position;
		portal.gameObject.AddComponent<AudioSource>();
		portal.WinSound = portal.gameObject.AddComponent<AudioSource>();
		portal.PS = portal.gameObject.AddComponent<ParticleSystem>();
		portal.CC = cutscene;
		return portal.gameObject.AddComponent<Animator>();
	}
}

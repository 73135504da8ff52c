// The engine's part for the start and the tests: builds the objects of the levels "Splash" and
// "level_6" in code (no scene files; blank sprites and clips), feeds mouse or touch input from
// typed commands and runs frames at 60 a second.
using System;
using System.Linq;
using UnityEngine;

public static class Example
{
	/// <summary>
	/// Reads one command per line from standard input until a command returns false or input ends.
	/// Sending "quit" after end of input still lets the objects' OnApplicationQuit run when the
	/// input is a piped file.
	/// </summary>
	static void Main(string[] args)
	{
		Start(args);
		string line;
		while ((line = Console.ReadLine()) != null)
			if (!Command(line)) return;
		Command("quit");
	}

	// Options: --android (touches instead of the mouse), --screen WIDTHxHEIGHT.
	public static void Start(params string[] args)
	{
		// Any argument other than "--android" leaves the mouse platform. Input then comes through
		// the mouse calls rather than the touch calls.
		Application.platform = args.Contains("--android") ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
		int i = Array.IndexOf(args, "--screen");
		// The word after "--screen" must have the form WIDTHxHEIGHT. For example, "1920x1080"
		// gives 1920 and 1080. A missing or malformed word throws here.
		var size = (i < 0 ? "1024x768" : args[i + 1]).Split('x');
		Screen.width = int.Parse(size[0]);
		Screen.height = int.Parse(size[1]);
		// The level is built again on each start, but the static time scale is not, so it is set
		// back to 1 here. A test's game over leaves it at 0.
		Time.timeScale = 1;
		Engine.scenes["Splash"] = Splash;
		Engine.scenes["level_6"] = Level6;
		// LoadLevel only records the name. The frame after it clears the old objects, builds
		// Splash and runs the new scripts' Start.
		Application.LoadLevel("Splash");
		Engine.Frame();
	}

	// click NAME, down NAME, up NAME, wait SECONDS, show or quit; false after quit.
	public static bool Command(string line)
	{
		// Words are split on single spaces, so the name must be the second word. A doubled space
		// makes words[1] empty.
		var words = line.Trim().Split(' ');
		switch (words[0])
		{
			// A click is two frames: a press, then a release at the same point.
			case "click": Command("down " + words[1]); Command("up " + words[1]); break;
			case "down": Engine.Press(Point(words[1])); Engine.Frame(); break;
			case "up": Engine.Release(Point(words[1])); Engine.Frame(); break;
			// One frame per sixtieth of a second, truncated. "wait 1" runs 60 frames, "wait 0.1"
			// runs 6, and "wait 0.01" runs none.
			case "wait": for (int n = (int)(float.Parse(words[1]) * 60); n > 0; n--) Engine.Frame(); break;
			case "show": Show(); break;
			case "quit": Engine.Quit(); return false;
			default: Console.Error.WriteLine("unknown command: " + line); break;
		}
		return true;
	}

	// The named active object's place on the screen, off the screen when there is none.
	static Vector3 Point(string name)
	{
		var target = GameObject.Find(name);
		if (!target)
		{
			Console.Error.WriteLine("no active object " + name);
			// (-1, -1) lies off the screen, so a press there meets no button.
			return new Vector3(-1, -1, 0);
		}
		// Maps through the HUD camera's fixed view of 10 world units per screen height. On
		// 1024x768 that is 76.8 pixels a unit, so moreButton at (-3, -2) maps to (281.6, 230.4).
		return GameObject.FindGameObjectWithTag("HUDCamera").GetComponent<Camera>().WorldToScreenPoint(target.transform.position);
	}

	static void Show()
	{
		// FindObjectsOfType returns only active objects, so inactive dialogs are left out of the
		// listing.
		foreach (GameObject g in GameObject.FindObjectsOfType(typeof(GameObject)))
		{
			var text = g.GetComponent<TextMesh>();
			var sprite = g.GetComponent<SpriteRenderer>();
			Console.WriteLine(g.name + " at " + g.transform.position + " turned " + g.transform.rotation.eulerAngles + " scale " + g.transform.localScale
				+ (text ? " text " + text.text : "") + (sprite ? " sprite " + sprite.sprite.name : ""));
		}
	}

	static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null)
	{
		var g = new GameObject(name);
		g.transform.position = new Vector3(x, y, 0);
		// Transform positions are world positions, so a child keeps the x and y given here under
		// any parent.
		if (parent) g.transform.parent = parent.transform;
		return g;
	}

	static GameObject Text(string name, float x, float y, GameObject parent)
	{
		var g = Make(name, x, y, parent);
		g.AddComponent<TextMesh>();
		return g;
	}

	static GameObject Button(string name, float x, float y, GameObject parent = null)
	{
		var g = Make(name, x, y, parent);
		var render = g.AddComponent<SpriteRenderer>();
		// The Collider lets a ray from a press find the button. The AudioSource plays its click
		// sound.
		g.AddComponent<Collider>();
		g.AddComponent<AudioSource>();
		var button = g.AddComponent<DialogButton>();
		// texture1 is the sprite shown at rest and texture2 the pressed one. Both are blank
		// sprites that only carry names.
		button.texture1 = render.sprite = new Sprite { name = name + " up" };
		button.texture2 = new Sprite { name = name + " down" };
		button.buttonSound = Clip("click");
		button.hasTexture = true;
		return g;
	}

	static AudioClip Clip(string name) { return new AudioClip { name = name }; }

	static void HudCamera()
	{
		var g = Make("HUDCamera");
		// Point finds the camera by this tag. A z of -10 puts the ray origin in front of the
		// buttons at z 0.
		g.tag = "HUDCamera";
		g.transform.position = new Vector3(0, 0, -10);
		g.AddComponent<Camera>();
	}

	static GameObject LoadingDialog()
	{
		var g = Make("loadingDialog");
		g.tag = "loading";
		return g;
	}

	static void Splash()
	{
		HudCamera();
		var menu = Make("MainMenu").AddComponent<MainMenu>();
		menu.splashDialog = Make("splashDialog");
		menu.loadingDialog = LoadingDialog();
		menu.playButton = Button("playButton", 0, 1);
		menu.moreButton = Button("moreButton", -3, -2);
		menu.rateUsButton = Button("rateUsButton", 0, -2);
		menu.gameCenterButton = Button("gameCenterButton", 3, -2);
	}

	static void Level6()
	{
		HudCamera();
		var gm = Make("GameManeger").AddComponent<GameManeger>();
		gm.gameObject.AddComponent<AudioSource>();
		gm.Goal = Make("Goal").transform;
		gm.gunCam = Make("gunCam").AddComponent<Camera>();
		gm.loadingDialog = LoadingDialog();
		gm.timerDialog = Make("timerDialog", -4, 3.5f);
		gm.gameTimer = Text("gameTimer", -4, 3.5f, gm.timerDialog);
		gm.scoreDialog = Make("scoreDialog", 4, 3.5f);
		gm.textofPoints = Text("textofPoints", 4, 3.5f, gm.scoreDialog);
		gm.gameOver = Make("gameOver");
		gm.gameOverYourScoreText = Text("gameOverYourScoreText", 0, 1, gm.gameOver);
		gm.gameOverBestScoreText = Text("gameOverBestScoreText", 0, 0, gm.gameOver);
		gm.gORetryBtn = Button("gORetryBtn", -2, -2, gm.gameOver);
		gm.gOHomeBtn = Button("gOHomeBtn", 2, -2, gm.gameOver);
		gm.levelComp = Make("levelComp");
		// The level-complete dialog starts inactive, so its buttons cannot be found or hit until
		// something activates it.
		gm.levelComp.SetActive(false);
		gm.nLRetryBtn = Button("nLRetryBtn", -2, -2, gm.levelComp);
		gm.nLnextLevelBtn = Button("nLnextLevelBtn", 2, -2, gm.levelComp);
		gm.deadSound = Clip("deadSound");
		gm.levelCompSound = Clip("levelCompSound");

		var spawner = Make("GameLogic", 0, -3).AddComponent<GameLogic>();
		// Three path nodes and three prefabs. The prefabs are plain objects whose copies are what
		// the spawner makes.
		spawner.selectedPath = new[] { Make("path0", -5, 0).transform, Make("path1", 0, 3).transform, Make("path2", 5, 0).transform };
		spawner.prefebList = new[] { Make("enemy0", -5, 0), Make("enemy1", -5, 0), Make("enemy2", -5, 0) };
		// Three zeros, one for each prefab in prefebList.
		spawner.percentageList = new float[3];

		var rotation = Make("CameraRotation").AddComponent<CameraRotation>();
		// The moved camera sits on the same object as the CameraRotation script.
		rotation.cameraToMove = rotation.gameObject.AddComponent<Camera>();
		Make("AS_SoundOnHit").AddComponent<AS_SoundOnHit>().Sounds = new[] { Clip("hit0"), Clip("hit1") };
		Make("UnityAds").AddComponent<UnityAds>();
	}
}

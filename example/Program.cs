// The start: builds the game's scenes out of the real scripts, as the engine's scene files would,
// opens one and hands the player's commands from standard input on to the engine stand-in.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds each scene from the game's scripts and reads the player's commands; Main and the tests
/// both go through Open and Run, which act on the engine's static state.
/// </summary>
public static class Program {
	/// <summary>
	/// Numbers parse and print the same under any machine locale, so a decimal point always means
	/// the same.
	/// </summary>
	static readonly CultureInfo invariant = CultureInfo.InvariantCulture;

	public static void Main (string[] args) {
		try {
			// With no argument the title scene opens; an unknown name throws from Open, its
			// message lists the scenes, and the program ends without reading input.
			Open(args.Length > 0 ? args[0] : "menu");
		}
		catch (ArgumentException e) {
			Console.WriteLine(e.Message);
			return;
		}
		string line;
		// ReadLine gives null at the end of input, which ends the loop; each line is one command
		// whose replies go to standard output.
		while ((line = Console.ReadLine()) != null)
			Run(line, Console.Out);
	}

	public static void Open (string scene) {
		// Registration runs once per process because levels is static and every test calls Open
		// again; the order fixes the build indices menu 0, Menu2 1, Menu3 2, Level 3 that
		// LoadLevel and loadedLevel use.
		if (Engine.levels.Count == 0) {
			Engine.Register("menu", Menu);
			Engine.Register("Menu2", () => { });
			Engine.Register("Menu3", Menu3);
			Engine.Register("Level", Level);
		}
		// The check is by exact, case-sensitive name, so "Menu" is refused while "menu" opens.
		if (!Engine.levels.Contains(scene))
			throw new ArgumentException("no scene " + scene + "; the scenes are " + string.Join(", ", Engine.levels));
		Engine.Open(scene);
	}

	// One command of the player's; a touch, key or tap counts in the next frame.
	public static void Run (string line, TextWriter output) {
		// A null separator splits on any whitespace and empty entries are dropped, so "frames   3"
		// gives the two words frames and 3.
		string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#"))
			return;
		try {
			switch (w[0]) {
			case "frames":
				// Each Frame advances game time by timeScale frames of 1/60 s; a count of zero or
				// less runs none.
				for (int n = int.Parse(w[1], invariant); n > 0; n--)
					Engine.Frame();
				return;
			case "touch":
				int id = int.Parse(w[1], invariant);
				Touch touch = new Touch { fingerId = id, phase = Enum.Parse<TouchPhase>(w[2]), position = new Vector2(float.Parse(w[3], invariant), float.Parse(w[4], invariant)) };
				// Any earlier touch of the same finger is replaced, so each finger has one entry;
				// with fingers 0 and 1 down, "touch 0 Moved ..." leaves the order 1, 0.
				Input.touches = Input.touches.Where(t => t.fingerId != id).Append(touch).ToArray();
				return;
			case "key":
				Input.keys.Add(Enum.Parse<KeyCode>(w[1]));
				return;
			case "tap":
				// One point in GUI pixels, y downwards; a second tap before the next frame
				// replaces the first, and that frame clears it.
				Engine.click = new Vector2(float.Parse(w[1], invariant), float.Parse(w[2], invariant));
				return;
			case "press":
			case "release":
			case "set":
				// Find sees only objects active in the hierarchy, so a hidden button is reported
				// rather than pressed.
				GameObject go = GameObject.Find(w[1]);
				if (go == null) {
					output.WriteLine("no active object " + w[1]);
					return;
				}
				if (w[0] == "set") {
					// The script is chosen by class name and the field must be public; a name
					// matching nothing throws and ends at the "not understood" line.
					Component script = go.components.First(c => c.GetType().Name == w[2]);
					FieldInfo field = script.GetType().GetField(w[3]);
					field.SetValue(script, Convert.ChangeType(w[4], field.FieldType, invariant));
					return;
				}
				// Messages go at once, outside any frame: press sends OnPress(true), release
				// OnPress(false) then OnClick.
				go.SendMessage("OnPress", w[0] == "press");
				if (w[0] == "release")
					go.SendMessage("OnClick");
				return;
			case "show":
				Show(output);
				return;
			}
		}
		catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is InvalidOperationException || e is NullReferenceException) {
		}
		// Reached by unknown verbs and by commands whose words are missing or fail to parse; every
		// accepted command returns above.
		output.WriteLine("not understood: " + line.Trim());
	}

	static string N (double v) {
		// Rounds to three places; adding 0.0 turns a negative zero into zero, so -0.0004 prints
		// "0" and not "-0", while 1.23456 prints "1.235".
		return (Math.Round(v, 3) + 0.0).ToString("0.###", invariant);
	}

	static void Show (TextWriter output) {
		output.WriteLine("scene " + Engine.levels[Application.loadedLevel] + " time " + N(Time.time) + " timeScale " + N(Time.timeScale));
		foreach (GameObject go in Engine.objects.Where(o => o.activeInHierarchy)) {
			string s = go.name + " " + N(go.transform.localPosition.x) + " " + N(go.transform.localPosition.y);
			if (N(go.transform.localEulerAngles.z) != "0")
				s += " rot " + N(go.transform.localEulerAngles.z);
			UILabel label = go.GetComponent<UILabel>();
			UISprite sprite = go.GetComponent<UISprite>();
			Renderer renderer = go.GetComponent<Renderer>();
			if (label != null)
				s += " text \"" + label.text + "\"";
			if (sprite != null)
				s += " sprite " + sprite.spriteName;
			if (renderer != null)
				foreach (var p in renderer.material.textures)
					s += " " + p.Key + " " + p.Value.name;
			output.WriteLine(s);
		}
		// Draws from the last frame's OnGUI pass, which Frame clears before drawing again.
		foreach (var d in Engine.drawn)
			output.WriteLine("gui " + d.Key.name + " " + N(d.Value.x) + " " + N(d.Value.y) + " " + N(d.Value.width) + " " + N(d.Value.height));
		foreach (var p in PlayerPrefs.entries)
			output.WriteLine("pref " + p.Key + " " + p.Value);
	}

	static GameObject Make (string name, bool active = true, GameObject parent = null, float x = 0, float y = 0) {
		// The GameObject constructor adds the object to Engine.objects, so it is in the scene at
		// once; the position is local to the parent when one is given.
		GameObject go = new GameObject(name) { activeSelf = active };
		go.transform.parent = parent == null ? null : parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static UIButton Button (string name, bool active = true) {
		return Make(name, active).AddComponent<UIButton>();
	}

	static Texture2D Image (string name) {
		return new Texture2D { name = name };
	}

	static void Menu () {
		mainscreen title = Make("mainscreen").AddComponent<mainscreen>();
		title.bgimg = Image("background");
		title.btnimg = Image("play");
		Make("chartboostads").AddComponent<chartboostads>();
	}

	static void Menu3 () {
		GameObject panel = Make("Panel");
		UIButton back = Button("back"), previous = Button("previous"), next = Button("Next");
		MenulevelControl control = Make("MenulevelControl").AddComponent<MenulevelControl>();
		control.Panel_transform = panel;
		control.back = back;
		control.previous = previous;
		control.Next = next;
	}

	static void Level () {
		// A camera at (640, 360), half the 1280 by 720 screen, makes WorldToScreenPoint return
		// world points unchanged: (200, 200) maps to (200 - 640 + 640, 200 - 360 + 360) = (200,
		// 200).
		Camera camera = Make("Camera", true, null, 640, 360).AddComponent<Camera>();
		// The car and the joystick start inactive; Steering, Move and the pedals are the
		// joystick's children, so they stay hidden with it.
		GameObject car = Make("Car_Player", false);
		car.tag = "Player";
		GameObject joystick = Make("Joystick", false);
		GameObject steering = Make("Steering", true, joystick, 200, 200);
		steering.AddComponent<Steering>().camera = camera;
		// The wheel's collider is a circle of radius 100 about (200, 200); the slider's is a 60 by
		// 120 box about (1080, 200).
		steering.AddComponent<CircleCollider2D>().radius = 100;
		GameObject move = Make("Move", true, joystick, 1080, 200);
		move.AddComponent<Move>().camera = camera;
		move.AddComponent<BoxCollider2D>().size = new Vector2(60, 120);
		Make("pos", true, move).AddComponent<AutoMove>();
		Make("Gas", true, joystick).AddComponent<GamePlayerController>();
		Make("Stop", true, joystick).AddComponent<GamePlayerController>();
		GameObject btnMove = Make("btnMove", true, joystick);
		btnMove.AddComponent<GamePlayerController>();
		btnMove.AddComponent<UISprite>().spriteName = "up";
		UIButton sprites = btnMove.AddComponent<UIButton>();
		sprites.normalSprite = sprites.hoverSprite = sprites.pressedSprite = sprites.disabledSprite = "up";

		UIGameControl ui = Make("UIGameControl").AddComponent<UIGameControl>();
		// Among these buttons only OK, the start prompt, begins active.
		ui.pause = Button("pause", false);
		ui.back = Button("back", false);
		ui.Resumebt = Button("Resumebt", false);
		ui.restart = Button("restart", false);
		ui.restartfromPause = Button("restartfromPause", false);
		ui.OK = Button("OK");
		ui.BackgroundBlack = Make("BackgroundBlack");
		ui.BackgroundPopUp = Make("BackgroundPopUp");
		ui.BackgroundPause = Make("BackgroundPause", false);
		ui.BackgroundGameover = Make("BackgroundGameover", false);
		ui.backgroundComplete = Make("backgroundComplete", false);
		// The countdown label is shared: UIGameControl gets its object and timer the label itself.
		UILabel countdown = Make("countdouwntime", false).AddComponent<UILabel>();
		ui.countdouwntime = countdown.gameObject;
		ui.timeReq = Make("timeReq").AddComponent<UILabel>();
		ui.joystick = joystick;
		ui.player = car;

		timer clock = Make("timer").AddComponent<timer>();
		clock.Ads = new GameObject("Ads");
		// A prefab: kept out of the scene.
		Engine.objects.Remove(clock.Ads);
		clock.player = clock.Car_Player = car;
		clock.Joystick = joystick;
		clock.remainingtime = countdown;
		// The timer is handed the same objects as UIGameControl, so both show and hide one set.
		clock.Menu_button = ui.back.gameObject;
		clock.restart_button = ui.restart.gameObject;
		clock.background_all = ui.BackgroundBlack;
		clock.background_popup = ui.BackgroundPopUp;
		clock.pause_button = ui.pause.gameObject;
		clock.BackgroundPause = ui.BackgroundPause;
		clock.BackgroundGameover = ui.BackgroundGameover;
		clock.backgroundComplete = ui.backgroundComplete;
		clock.nextlevel = Image("nextlevel");
		clock.restartlevel = Image("restartlevel");
		clock.timeup = Image("timeup");

		GameObject water = Make("Water");
		water.AddComponent<Renderer>();
		// 32 textures, water0 to water31, in order.
		water.AddComponent<Water>().tex = Enumerable.Range(0, 32).Select(i => Image("water" + i)).ToArray();
	}
}

/*
 * Plays the game's scenes through the same commands the example reads, then checks what results:
 * objects shown, GUI draws, game time, the loaded scene and saved preferences. Every test opens
 * its scene through Open, which wipes PlayerPrefs and resets timeScale before Program.Open
 * rebuilds the scene, and then drives it with Play, which fails on any refused command. Get finds
 * objects whether or not they are active, while Shown counts only those active in the hierarchy.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	static void Open (string scene) {
		// Engine.Open doesn't reset timeScale, and a test that pauses leaves it at 0, so it is set
		// back here.
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		Program.Open(scene);
	}

	// The player's commands, as the example reads them; none may be refused.
	static void Play (params string[] commands) {
		StringWriter output = new StringWriter();
		foreach (string command in commands)
			Program.Run(command, output);
		// Run writes only when it refuses a command, so empty output means every command was
		// accepted and every pressed object was active.
		Assert.Equal("", output.ToString());
	}

	static void StartLevel () {
		Open("Level");
		// The first frame lets the new scripts start, since a component runs only from the frame
		// after it was added; OK then starts play, and one more frame lets the scene react.
		Play("frames 1", "release OK", "frames 1");
	}

	static GameObject Get (string name) { return Engine.objects.First(o => o.name == name); }
	static bool Shown (string name) { return GameObject.Find(name) != null; }

	[Fact]
	public void Title_PlayButtonOpensMenu2 () {
		Open("menu");
		// Expects the tap at x 250 to leave the title open and the one at x 300 to load build
		// index 1, with the background drawn over the whole 1280 by 720 screen.
		Play("frames 1", "tap 250 300", "frames 1");
		Assert.Equal(0, Application.loadedLevel);
		Rect background = Engine.drawn.Single(d => d.Key.name == "background").Value;
		Assert.Equal(new[] { 0f, 0f, 1280f, 720f }, new[] { background.x, background.y, background.width, background.height });
		Play("tap 300 300", "frames 1");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void AdAtLaunch_InitThenInterstitial () {
		TextWriter log = Console.Error;
		StringWriter captured = new StringWriter();
		// Debug.Log writes to standard error; it is captured for the assertion and restored in
		// finally so later tests log as before.
		Console.SetError(captured);
		try {
			Open("menu");
			Play("frames 1");
		}
		finally {
			Console.SetError(log);
		}
		Assert.Contains("interstitial asked for by app YOUR_CHARTBOOST_APP_ID", captured.ToString());
	}

	static float PanelX () { return Get("Panel").transform.localPosition.x; }

	[Fact]
	public void LevelList_RestoresTurnsPagesAndLeaves () {
		Open("Menu3");
		// Set before the first frame runs, so the list's scripts see it when they start.
		PlayerPrefs.SetFloat("position_menu", -2267.9f);
		Play("frames 1");
		Assert.Equal(-2267.9, PanelX(), 1);
		Assert.True(Shown("previous") && Shown("Next"));
		Play("release previous", "frames 1");
		// The asserted positions step by 2225 a page: -2267.9 + 2225 = -42.9, and three pages the
		// other way give -42.9 - 3 * 2225 = -6717.9; the last argument compares to one decimal.
		Assert.Equal(-42.9, PanelX(), 1);
		Assert.False(Shown("previous"));
		Play("release Next", "frames 1", "release Next", "frames 1", "release Next", "frames 1");
		Assert.Equal(-6717.9, PanelX(), 1);
		Assert.False(Shown("Next"));
		Assert.True(Shown("previous"));
		Assert.Equal(-6717.9, PlayerPrefs.GetFloat("position_menu"), 1);
		Play("release back", "frames 1");
		Assert.Equal(0, Application.loadedLevel);
		Open("Menu3");
		Play("frames 1", "key Escape", "frames 1");
		Assert.Equal(0, Application.loadedLevel);
	}

	static float Wheel () { return Get("Steering").transform.localEulerAngles.z; }

	[Fact]
	public void Steering_TurnsWithTheDragOfItsOwnFinger () {
		StartLevel();
		// A touch that begins outside the square doesn't grab, even moved inside.
		Play("touch 0 Began 200 320", "frames 1", "touch 0 Moved 230 250", "frames 1", "touch 0 Ended 230 250", "frames 1");
		Assert.Equal(0f, Wheel());
		// Right above the centre: -speedRotate.
		Play("touch 0 Began 200 250", "frames 1", "touch 0 Moved 220 250", "frames 1");
		// Moving 20 px right is asserted to turn the wheel by -10 degrees, read back as 350
		// because angles come in [0, 360).
		Assert.Equal(350, Wheel(), 1);
		// Another finger ending doesn't free it.
		Play("touch 1 Began 800 600", "frames 1", "touch 1 Ended 800 600", "frames 1", "touch 0 Moved 240 250", "frames 1");
		Assert.Equal(340, Wheel(), 1);
		// Left above the centre: +speedRotate.
		Play("touch 0 Moved 220 250", "frames 1");
		Assert.Equal(350, Wheel(), 1);
		// Released, it slerps back toward its start.
		Play("touch 0 Ended 220 250", "frames 30");
		// Thirty frames after release the angle is partway back toward 0, which reads as 360,
		// hence the range 351 to 359.9.
		Assert.InRange(Wheel(), 351f, 359.9f);
	}

	static Vector3 Handle () { return Get("pos").transform.localPosition; }

	[Fact]
	public void Slider_MovesWithinItsLimitAndEasesBack () {
		StartLevel();
		// Held 0.05 above the centre, it rises, and a step that would pass 0.05 is skipped.
		Play("touch 0 Began 1080 200.05", "frames 120");
		Assert.InRange(Handle().y, 0.048f, 0.05f);
		Play("touch 0 Ended 1080 200.05", "frames 60");
		Assert.InRange(Handle().y, -0.001f, 0.001f);
		Play("touch 1 Began 1080 150", "frames 60");
		Assert.True(Handle().y < -0.05f);
		Get("pos").transform.localPosition = new Vector3(5, 0, 7);
		// AutoMoveN is called directly, outside a frame, and the x set to 5 is expected to stay.
		Get("pos").GetComponent<AutoMove>().AutoMoveN(30);
		Assert.Equal(5f, Handle().x);
	}

	static string[] Sprites () {
		UIButton button = Get("btnMove").GetComponent<UIButton>();
		return new[] { Get("btnMove").GetComponent<UISprite>().spriteName, button.normalSprite, button.hoverSprite, button.pressedSprite, button.disabledSprite };
	}

	[Fact]
	public void DriveButtons_SetThePedalAndFlipTheDirection () {
		Open("Level");
		// Saved as Down before the level starts, yet expected back at Up once play begins.
		PlayerPrefs.SetString("btnMove", "Down");
		Play("frames 1", "release OK", "frames 1");
		Assert.Equal("Up", PlayerPrefs.GetString("btnMove"));
		Play("press Gas");
		Assert.Equal("Gas", PlayerPrefs.GetString("btnPlay"));
		Play("release Gas");
		Assert.Equal("None", PlayerPrefs.GetString("btnPlay"));
		Play("press Stop");
		Assert.Equal("Stop", PlayerPrefs.GetString("btnPlay"));
		Play("press btnMove");
		Assert.Equal("Down", PlayerPrefs.GetString("btnMove"));
		Assert.All(Sprites(), s => Assert.Equal("down", s));
		Play("release btnMove", "press btnMove");
		Assert.Equal("Up", PlayerPrefs.GetString("btnMove"));
		Assert.All(Sprites(), s => Assert.Equal("up", s));
	}

	[Fact]
	public void PauseMenu_StartsPausesResumesAndLeaves () {
		Open("Level");
		Play("frames 1", "key Escape", "frames 1");
		Assert.Equal(2, Application.loadedLevel);
		StartLevel();
		Assert.True(Shown("pause") && Shown("countdouwntime") && Shown("Joystick") && Shown("Car_Player"));
		Assert.False(Shown("OK") || Shown("BackgroundPopUp") || Shown("BackgroundBlack") || Shown("timeReq"));
		Play("key Escape", "frames 1");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Shown("BackgroundPause") && Shown("Resumebt") && Shown("back") && Shown("restartfromPause"));
		Assert.False(Shown("pause") || Shown("countdouwntime") || Shown("Joystick") || Shown("Car_Player"));
		Play("key Escape", "frames 1");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Shown("pause") && Shown("countdouwntime") && Shown("Joystick") && Shown("Car_Player"));
		Assert.False(Shown("BackgroundPause") || Shown("Resumebt") || Shown("back") || Shown("restartfromPause"));
		Play("key Escape", "frames 1", "release restartfromPause", "frames 1");
		// Restart reloads build index 3, back at full speed and with the OK prompt shown again.
		Assert.Equal(3, Application.loadedLevel);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Shown("OK"));
		Play("release OK", "frames 1", "key Escape", "frames 1", "release back", "frames 1");
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(1f, Time.timeScale);
	}

	static string Countdown () { return Get("countdouwntime").GetComponent<UILabel>().text; }

	[Fact]
	public void Timer_CountsDownWhilePlayingAndEndsTheGameAtZero () {
		Open("Level");
		Play("frames 61");
		Assert.Equal("100 ", Countdown());
		Play("release OK", "frames 120");
		Assert.Equal("98 ", Countdown());
		// While paused timeScale is 0, so Frame adds no game time over these 120 frames and the
		// count stays at 98.
		Play("key Escape", "frames 120", "key Escape", "frames 1");
		Assert.Equal("98 ", Countdown());
		// 6000 frames at full speed are 100 s of game time, enough to run the count to zero.
		Play("frames 6000");
		Assert.True(Shown("BackgroundGameover") && Shown("back") && Shown("restart"));
		Assert.False(Shown("countdouwntime") || Shown("pause"));
	}

	[Theory]
	[InlineData(3, 3, 4)]
	[InlineData(50, 3, 3)]
	[InlineData(1, 3, 3)]
	public void Timer_StopWinsAndUnlocksTheNextLevel (int playing, int progress, int saved) {
		StartLevel();
		PlayerPrefs.SetInt("level_PlayOn", playing);
		PlayerPrefs.SetInt("Playerlevel", progress);
		Play("set timer timer stop true", "frames 60");
		Assert.Equal(saved, PlayerPrefs.GetInt("Playerlevel"));
		Assert.True(Shown("backgroundComplete") && Shown("back") && Shown("restart"));
		Assert.False(Shown("Joystick") || Shown("Car_Player") || Shown("pause"));
	}

	[Fact]
	public void Timer_CrashOffersARestart () {
		StartLevel();
		// Setting restart and next_level_crash together is expected to hide the car and joystick
		// and draw the restartlevel texture; a tap at x 640 then restarts the level.
		Play("set timer timer restart true", "set timer timer next_level_crash true", "frames 1");
		Assert.False(Shown("Joystick") || Shown("Car_Player"));
		Assert.Contains(Engine.drawn, d => d.Key.name == "restartlevel");
		Play("tap 640 300", "frames 1");
		Assert.True(Shown("OK"));
	}

	[Fact]
	public void Water_CyclesItsBumpMaps () {
		Open("Level");
		Play("frames 59");
		// Counts run from opening: after 59 frames the map is water31, after 60 water0, after 90
		// water16.
		Assert.Equal("water31", BumpMap());
		Play("frames 1");
		Assert.Equal("water0", BumpMap());
		Play("frames 30");
		Assert.Equal("water16", BumpMap());
	}

	/// <summary>
	/// The dictionary indexer throws if nothing has been put in the _BumpMap slot.
	/// </summary>
	static string BumpMap () { return Get("Water").GetComponent<Renderer>().material.textures["_BumpMap"].name; }
}

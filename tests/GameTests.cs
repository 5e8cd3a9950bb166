/*
 * Drives the levels through Engine.Frame with set input and checks the Levels.Show text and engine
 * state. Load rebuilds a level from a clean input state, and Tap and SlenderAt wrap common input
 * and frame steps. The scripts time themselves by the wall clock, so SetBack moves their private
 * DateTime fields into the past by reflection instead of waiting.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine's state is shared, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	static GameObject Player { get { return GameObject.Find("Player"); } }
	static GameObject Slender { get { return GameObject.Find("Slenderman"); } }

	/// <summary>
	/// PlayerPrefs and Engine.quit are not reset here; the escape test resets quit itself.
	/// </summary>
	static void Load (string level) {
		Levels.Register();
		Engine.played.Clear();
		Input.axes.Clear();
		iPhoneInput.acceleration = new Vector3();
		Application.LoadLevel(level);
		// This one frame builds the level and also runs its first Start and Update.
		Engine.Frame();
	}

	static void Frames (int count) {
		for (; count > 0; count--) Engine.Frame();
	}

	// What the example prints; it clears the sounds.
	static void AssertShows (params string[] parts) {
		string shown = Levels.Show();
		foreach (string part in parts) Assert.Contains(part, shown);
	}

	static void Tap (float x, float y, bool click) {
		if (click) Input.click = new Vector2(x, y);
		else Input.touches = new[] { new Touch { position = new Vector2(x, y) } };
		// The first frame delivers the input, which may set a pending level; the second frame
		// loads that level.
		Frames(2);
	}

	// Sets a script's own wall-clock timestamp back rather than sleeping.
	static void SetBack (Component script, string field, double seconds) {
		script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, DateTime.Now.AddSeconds(-seconds));
	}

	static void SlenderAt (float z) {
		Slender.transform.position = new Vector3(0, 0, z);
		Engine.Frame();
	}

	[Theory, InlineData(false), InlineData(true)]
	public void TexturesLoadCreditsMainMenuAndTheGameWhichTheBackButtonLeaves (bool click) {
		Load("mainmenu");
		// Lands in Credits (x 300..500, y 160..220); 50, 30 below lands in Back (x 10..110, y
		// 10..60).
		Tap(400, 190, click);
		Assert.Equal("credits", Engine.level);
		Tap(50, 30, click);
		var loading = GameObject.Find("Loading").GetComponent<GUITexture>();
		Tap(400, 290, click);
		Assert.True(loading.enabled);
		Assert.Equal("gamescene", Engine.level);
		// GUI.Button measures from the top, so y 430 becomes 480 - 430 = 50.
		Tap(50, 430, true);
		Assert.Equal("mainmenu", Engine.level);
	}

	[Theory, InlineData("mainmenu"), InlineData("gamescene")]
	public void EscapeQuitsTheMainMenuAndLeavesTheGame (string level) {
		Load(level);
		Input.keyDown = KeyCode.Escape;
		Frames(2);
		Assert.Equal(level == "mainmenu", Engine.quit);
		Assert.Equal("mainmenu", Engine.level);
		Engine.quit = false;
	}

	[Fact]
	public void OnlyAOneFingerDragPansTheCameraRigAgainstTheDrag () {
		Load("credits");
		var drag = new Touch { deltaPosition = new Vector2(10, -20), phase = TouchPhase.Moved };
		Input.touches = new[] { drag };
		Engine.Frame();
		Input.touches = new[] { drag, drag };
		Engine.Frame();
		// The rig moves by the one-finger delta (10, -20) times -0.1, so the two-finger frame must
		// leave it where it is.
		AssertShows("camera rig (-1.0, 2.0, 0.0)");
	}

	[Theory, InlineData(MouseLookiPhone.RotationAxes.MouseY), InlineData(MouseLookiPhone.RotationAxes.MouseXAndY)]
	public void TiltTurnsThePlayerAndPitchesTheCameraUpToTheLimit (MouseLookiPhone.RotationAxes cameraAxes) {
		Load("gamescene");
		GameObject.Find("Main Camera").GetComponent<MouseLookiPhone>().axes = cameraAxes;
		iPhoneInput.acceleration = new Vector3(-1, -1, 0);
		Frames(6);
		AssertShows("heading -90 pitch -60");
	}

	[Fact]
	public void WalkingIntoATapeCountsItAndShowsATextForSixSeconds () {
		Load("gamescene");
		Input.axes["Vertical"] = 1;
		// 25 frames × 0.05 s × speed 4 = 5 units, which reaches the first tape at z 5.
		Frames(25);
		AssertShows("player (0.0, 0.0, 5.0)", "tapes 1", "You found a tape.");
		Assert.Equal(5, Engine.scene.Count(o => o.name == "Tape"));
		SetBack(Engine.All<HideText>().Single(), "spawnTime", 7);
		Engine.Frame();
		AssertShows("texts: |");
	}

	[Fact]
	public void TheSixthTapeLightsTheSunAndEndsTheSlenderman () {
		Load("gamescene");
		PlayerPrefs.SetInt("numPages", 5);
		// Move fires OnTriggerEnter at once, outside any frame, so this picks up the sixth tape.
		Player.GetComponent<CharacterController>().Move(new Vector3(0, 0, 5));
		SetBack(Player.GetComponent<HeartBeat>(), "lastHeartBeat", 5);
		Engine.played.Clear();
		Engine.Frame();
		// The heartbeat was due, yet nothing may sound once the last tape is taken.
		Assert.Empty(Engine.played);
		AssertShows("Slenderman retreats", "slenderman gone | tapes 6", "sun True");
	}

	[Fact]
	public void TapesFaceThePlayerWithinAHundredUnits () {
		Load("gamescene");
		var near = GameObject.Find("Tape");
		var far = (GameObject)UnityEngine.Object.Instantiate(near);
		// The copy is 200 units away, beyond the 100-unit range, so it keeps its identity rotation
		// and its renderer is off.
		far.transform.position = new Vector3(0, 0, 200);
		iPhoneInput.acceleration = new Vector3(6, 0, 0);
		Engine.Frame();
		Assert.Equal((Player.transform.rotation, new Quaternion(0, 0, 0, 1)), (near.transform.rotation, far.transform.rotation));
		Assert.Equal(new Vector3(1, -1, 0.00001f), near.transform.localScale);
		Assert.Equal((true, false), (near.GetComponent<MeshRenderer>().enabled, far.GetComponent<MeshRenderer>().enabled));
	}

	[Fact]
	public void TheSlendermanStalksThePlayerAndJumpsFromAfarAfterAMinuteAtMostEveryTenSeconds () {
		PlayerPrefs.SetInt("numPages", 3);
		Load("gamescene");
		AssertShows("slenderman 29.9 | tapes 0");
		SlenderAt(8);
		AssertShows("interference True 0.16 | motor True speed 2", "sounds: Static");
		SlenderAt(20);
		AssertShows("interference False 0.16 | motor True speed 4");
		Assert.False(Slender.GetComponent<AudioSource>().isPlaying);
		SlenderAt(1.2f);
		AssertShows("slenderman 1.2");
		var script = Slender.GetComponent<Slenderman>();
		SetBack(script, "lastTeleport", 11);
		SlenderAt(-60);
		AssertShows("slenderman 59.9");
		// A minute after spawning, a jump puts it 30 units away; the next SlenderAt then finds the
		// ten-second wait still running.
		SetBack(script, "spawnTime", 61);
		SlenderAt(-60);
		Assert.Equal(30, Vector3.Distance(Slender.transform.position, Player.transform.position), 0.1);
		SlenderAt(-60);
		AssertShows("slenderman 59.9");
		SlenderAt(4);
		AssertShows("interference True 0.25 | motor False");
		Assert.False(Player.GetComponent<HeartBeat>().enabled);
	}

	[Theory, InlineData(50, 2000), InlineData(40, 1500), InlineData(30, 1000), InlineData(10, 500)]
	public void ThunderLoopsAndHeartBeatsQuickenAsTheSlendermanNears (float distance, int milliseconds) {
		Load("gamescene");
		Slender.GetComponent<Slenderman>().enabled = false;
		var heartBeat = Player.GetComponent<HeartBeat>();
		// 100 ms short of the interval, so only Thunder plays; 100 ms past it, a HeartBeat
		// follows. For distance 30 the times are 900 and 1100 ms.
		SetBack(heartBeat, "lastHeartBeat", (milliseconds - 100) / 1000.0);
		SlenderAt(distance);
		Assert.Equal("Thunder", Engine.played.Single().name);
		SetBack(heartBeat, "lastHeartBeat", (milliseconds + 100) / 1000.0);
		Engine.Frame();
		// played is not cleared in between, so the Thunder from the first frame still heads the
		// list.
		AssertShows("sounds: Thunder HeartBeat");
	}
}

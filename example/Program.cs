// The engine's host: builds the levels, runs frames on typed commands, shows the result.
using System;
using System.Linq;
using System.Threading;
using UnityEngine;

// Register only fills Engine.levels with builders, and LoadLevel only sets Engine.pending, so this
// first Frame builds the main menu and runs its scripts before Show prints it.
Levels.Register();
Application.LoadLevel("mainmenu");
Engine.Frame();
Console.WriteLine(Levels.Show());
string line;
// The loop ends at the end of input or once a script calls Application.Quit, which sets
// Engine.quit.
while (!Engine.quit && (line = Console.ReadLine()) != null) {
	// The added space keeps words[1] present even for a bare "key", so Enum.TryParse sees an empty
	// word and gives null instead of an index error.
	string[] words = (line + " ").Split(' ');
	// A missing or unparsable word counts as 0: ElementAtOrDefault gives null past the end and
	// TryParse fails on it, so "click 400" clicks at (400, 0).
	float Number (int i) { return float.TryParse(words.ElementAtOrDefault(i), out float f) ? f : 0; }
	var at = new Vector2(Number(1), Number(2));
	float seconds = 0;
	switch (words[0]) {
		// Frame resets touches, keyDown and click at its end, so these inputs last one frame,
		// while axes stay set until they are cleared after the loop.
		case "touch": Input.touches = new[] { new Touch { position = at } }; break;
		case "click": Input.click = at; break;
		case "drag": Input.touches = new[] { new Touch { deltaPosition = at, phase = TouchPhase.Moved } }; break;
		case "key": Input.keyDown = Enum.TryParse(words[1], out KeyCode key) ? key : null; break;
		case "tilt": iPhoneInput.acceleration = new Vector3(at.x, at.y, 0); break;
		// "walk 0 1 2" holds Vertical at 1 for 2 seconds; GetAxis clamps larger values to -1..1.
		case "walk": Input.axes["Horizontal"] = at.x; Input.axes["Vertical"] = at.y; seconds = Number(3); break;
		case "wait": seconds = at.x; break;
		// continue skips both the frames and the printout.
		default: Console.WriteLine("see README"); continue;
	}
	// The scripts time by the wall clock.
	for (float t = 0; t < seconds || t == 0; t += Time.deltaTime) {
		Engine.Frame();
		// Sleeping one deltaTime per frame keeps the wall clock roughly in step with the frame
		// count.
		Thread.Sleep((int)(Time.deltaTime * 1000));
	}
	// Without this a walk would go on through every later command.
	Input.axes.Clear();
	Console.WriteLine(Levels.Show());
}

public static class Levels {

	public static void Register () {
		Engine.levels["mainmenu"] = () => {
			// The inset is also the click area, so "click 400 290" falls in New Game (x 300..500,
			// y 260..320).
			Texture("New Game", 300, 260, 200, 60).gameObject.AddComponent<NewGame>();
			Texture("Credits", 300, 160, 200, 60).gameObject.AddComponent<Credits>();
			// Show lists only enabled textures, so Loading stays hidden until a script enables it.
			Texture("Loading", 0, 0, 800, 480).enabled = false;
		};
		Engine.levels["credits"] = () => {
			Texture("Back", 10, 10, 100, 50).gameObject.AddComponent<ReturnFromCredits>();
			var camera = new GameObject("Main Camera").AddComponent<Camera>();
			camera.transform.parent = new GameObject("Camera Rig").transform;
			camera.gameObject.AddComponent<ScrollCameraScript>().mainCamera = camera;
		};
		Engine.levels["gamescene"] = () => {
			var player = new GameObject("Player");
			player.AddComponent<CharacterController>();
			player.AddComponent<CharacterMotor>();
			player.AddComponent<AudioSource>();
			var heartBeat = player.AddComponent<HeartBeat>();
			// An AudioSource counts as playing until Engine.time plus the clip length, so these
			// lengths decide how long each sound lasts.
			heartBeat.Thunder = new AudioClip { name = "Thunder", length = 10 };
			heartBeat.HeartBeatSound = new AudioClip { name = "HeartBeat", length = 0.3f };
			// The player body turns only about X, and the camera below only pitches about Y.
			player.AddComponent<MouseLookiPhone>().axes = MouseLookiPhone.RotationAxes.MouseX;
			player.AddComponent<HUD>();
			var camera = new GameObject("Main Camera");
			camera.transform.parent = player.transform;
			camera.AddComponent<MouseLookiPhone>().axes = MouseLookiPhone.RotationAxes.MouseY;
			var slenderman = new GameObject("Slenderman");
			slenderman.AddComponent<CharacterController>();
			slenderman.AddComponent<AudioSource>();
			slenderman.AddComponent<Slenderman>().StaticSound = new AudioClip { name = "Static", length = 2 };
			// Three points 30 units from the origin, found later by FindGameObjectsWithTag.
			foreach (var (x, z) in new[] { (30, 0), (-30, 0), (0, -30) }) Place("SpawnPoint", x, z).tag = "SpawnPoint";
			Texture("Interference", 0, 0, 800, 480).enabled = false;
			new GameObject("Sun").AddComponent<Light>().enabled = false;
			// Six tapes at z 5, 10 … 30 on the player's path; as triggers they receive
			// OnTriggerEnter when a CharacterController comes within the sum of the two radii.
			for (int z = 5; z <= 30; z += 5) {
				var tape = Place("Tape", 0, z);
				tape.AddComponent<Collider>().isTrigger = true;
				tape.AddComponent<Page>();
				tape.AddComponent<MeshRenderer>();
				tape.AddComponent<FacePlayer>();
			}
			var gotPage = new GameObject("GotPage");
			gotPage.AddComponent<GUIText>();
			gotPage.AddComponent<HideText>();
			// Taken out of the scene, the template gets no Start or Update and is not shown;
			// Instantiate makes live copies, because every new GameObject adds itself to the
			// scene.
			Engine.scene.Remove(gotPage);
			Resources.prefabs["GotPage"] = gotPage;
		};
	}

	static GUITexture Texture (string name, float x, float y, float width, float height) {
		var texture = new GameObject(name).AddComponent<GUITexture>();
		texture.pixelInset = new Rect(x, y, width, height);
		return texture;
	}

	static GameObject Place (string name, float x, float z) {
		var obj = new GameObject(name);
		obj.transform.position = new Vector3(x, 0, z);
		return obj;
	}

	public static string Show () {
		string shown = Engine.level + " | shown:" + string.Concat(Engine.All<GUITexture>().Where(t => t.enabled)
			.Select(t => $" {t.gameObject.name} [{t.pixelInset.x} {t.pixelInset.y} {t.pixelInset.width} {t.pixelInset.height}]"))
			+ " | texts:" + string.Concat(Engine.All<GUIText>().Select(t => " " + t.text));
		var rig = GameObject.Find("Camera Rig");
		var player = GameObject.Find("Player");
		// Find gives null when the level has no such object, and the bool conversion of Object
		// turns null into false.
		if (rig) shown += " | camera rig " + rig.transform.position;
		if (player) {
			Vector3 forward = player.transform.forward;
			// Every level that has a Player also builds Main Camera, Interference and Sun, so
			// these lookups are not checked.
			Vector3 look = GameObject.Find("Main Camera").transform.forward;
			var slenderman = GameObject.Find("Slenderman");
			var interference = GameObject.Find("Interference").GetComponent<GUITexture>();
			var motor = player.GetComponent<CharacterMotor>();
			// Heading is Atan2(x, z) in degrees, so forward (-1, 0, 0) gives -90; pitch is Asin of
			// the camera's forward y, so y = -0.866 gives -60.
			shown += $" | player {player.transform.position} heading {Math.Atan2(forward.x, forward.z) * 180 / Math.PI:0} pitch {Math.Asin(look.y) * 180 / Math.PI:0}"
				+ " | slenderman " + (slenderman ? Vector3.Distance(slenderman.transform.position, player.transform.position).ToString("0.0") : "gone")
				+ $" | tapes {PlayerPrefs.GetInt("numPages")} | interference {interference.enabled} {interference.color.a:0.00}"
				+ $" | motor {motor.enabled} speed {motor.movement.maxForwardSpeed} | sun {GameObject.Find("Sun").GetComponent<Light>().enabled}";
		}
		shown += " | sounds:" + string.Concat(Engine.played.Select(c => " " + c.name));
		// Clearing the list makes each printout list only the sounds started since the previous
		// one.
		Engine.played.Clear();
		return shown;
	}
}

// The example: the engine's host part, not the engine. It builds the Cover and MainGame scenes
// that the scripts look up (no scene files: the objects are made plainly here), puts the prefabs
// and blank placeholder textures into Resources, runs frames on the stand-in in stubs/ and turns
// typed commands, one a line, into the input of a frame.
using System;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// Invariant culture makes float.Parse in the wait command and the number formats in Show use a
// dot, whatever the machine's locale.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Scenes.Open ();
string line;
// The loop stops at end of input, at a typed quit (spaces around it allowed), or once
// Application.Quit has set Engine.quit during a frame.
while (!Engine.quit && (line = Console.ReadLine ()) != null && line.Trim () != "quit")
	Scenes.Run (line);

public static class Scenes
{
	/// <summary>
	/// Name of the scene last built; press sends its message to the object of that name, which
	/// Build makes in both scenes.
	/// </summary>
	static string current;

	/// <summary>Puts the prefabs and textures into Resources and opens the Cover.</summary>
	public static void Open ()
	{
		// Each texture is a blank Texture2D with only a name, so Show can report which one an
		// object shows.
		foreach (string texture in "man_1 man_5 man_9 bg_a_11 bg_a_21 bg_a_31 eyes_w_1 eyes_w_2 eyes_w_3 eyes_y_1 eyes_y_2".Split (' '))
			Resources.Add ("Textures/" + texture, new Texture2D { name = texture });
		// Resources.Add takes a prefab back out of the scene, so these templates are never
		// updated, found or checked for triggers; only Instantiate copies are.
		for (int width = 1; width <= 3; width++)
			Resources.Add ("Prefabs/wall" + width, Wall (width));
		Resources.Add ("Prefabs/Pole", Pole ());
		Resources.Add ("Prefabs/moon", new GameObject ("moon") { tag = "MOON" });
		Resources.Add ("Prefabs/eyes1", Eyes ("eyes1", "EYE1", "eyes_w_1"));
		Resources.Add ("Prefabs/eyes2", Eyes ("eyes2", "EYE2", "eyes_y_1"));
		foreach (string plain in new[] { "sun", "wire", "buildings", "snows" })
			Resources.Add ("Prefabs/" + plain, new GameObject (plain));
		// Load calls the builder, so it must be set first; after the builder returns, Load calls
		// Start on the new scripts.
		Engine.builder = Build;
		Engine.Load ("Cover");
	}

	/// <summary>One typed command: press NAME, hold N, back, wait S or show.</summary>
	public static void Run (string command)
	{
		string[] words = command.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.Length == 0 ? "" : words[0]) {
		case "press":
			// The message runs before the frame, so a LoadLevel it makes is built at the end of
			// that same frame.
			GameObject.Find (current).SendMessage (words[1]);
			Engine.Frame ();
			break;
		case "hold":
			// The last frame, with touch off, is the release: Input.touched still holds the
			// previous frame's touch, so GetMouseButtonUp is true there; hold 3 runs four frames.
			Input.touch = true;
			for (int i = 0; i < int.Parse (words[1]); i++)
				Engine.Frame ();
			Input.touch = false;
			Engine.Frame ();
			break;
		case "back":
			// Engine.Frame clears back at the frame's end, so one back command is one key press.
			Input.back = true;
			Engine.Frame ();
			break;
		case "wait":
			// The count is S times 64, rounded: wait 0.6 gives 38.4, so 38 frames; wait 2 gives
			// 128.
			for (int i = 0; i < Math.Round (float.Parse (words[1]) / Time.deltaTime); i++)
				Engine.Frame ();
			break;
		case "show":
			Show ();
			break;
		default:
			Console.WriteLine ("commands: press NAME, hold N, back, wait S, show, quit");
			break;
		}
	}

	static void Show ()
	{
		foreach (GameObject g in Object.FindObjectsOfType (typeof (GameObject)) as GameObject[]) {
			Vector3 p = g.transform.position;
			Quaternion q = g.transform.rotation;
			// With z = sin(a/2) and w = cos(a/2), Atan2 gives a/2 in radians and 360/π turns it
			// into a in degrees; adding 360 and taking the remainder maps -90 to 270.
			double degrees = (Math.Round (Math.Atan2 (q.z, q.w) * 360 / Math.PI, 1) + 360) % 360;
			Console.WriteLine ($"object {g.name} [{g.tag}] ({p.x:0.##}, {p.y:0.##}, {p.z:0.##}) rot {degrees:0.#}");
			if (g.GetComponent<UISprite> () is UISprite sprite)
				Console.WriteLine ($"sprite {g.name}: {sprite.spriteName}");
			if (g.GetComponent<UILabel> () is UILabel label)
				Console.WriteLine ($"label {g.name}: {label.text}");
			if (g.GetComponent<Renderer> ()?.material.mainTexture is Texture texture)
				Console.WriteLine ($"texture {g.name}: {texture.name}");
		}
		foreach (string text in GUI.labels)
			Console.WriteLine ("gui: " + text);
	}

	static void Build (string scene)
	{
		current = scene;
		// The Cover scene is three objects: the Cover script's holder, a plain Prisoner, and
		// btn_volume, whose spriteName stays empty until a script sets it.
		if (scene == "Cover") {
			new GameObject ("Cover").AddComponent<Cover> ();
			new GameObject ("Prisoner");
			new GameObject ("btn_volume").AddComponent<UISprite> ();
			return;
		}
		// These fields are in place before MainGame's Start, since Load calls Start only after the
		// builder returns.
		MainGame game = new GameObject ("MainGame").AddComponent<MainGame> ();
		game.gameObject.AddComponent<AudioSource> ();
		game.failed = new AudioClip { name = "failed" };
		game.success = new AudioClip { name = "success" };

		// CheckTriggers skips pairs where neither side is a trigger, so this solid 1 by 2 box
		// registers only against trigger colliders such as the walls, wall tops and ground.
		game.jumper = new GameObject ("Prisoner") { tag = "JUMPER" };
		game.jumper.transform.position = new Vector3 (-14, -1.95f, 0);
		game.jumper.AddComponent<Renderer> ().material.mainTexture = Resources.Load ("Textures/man_1") as Texture2D;
		game.jumper.AddComponent<Collider> ().size = new Vector3 (1, 2, 1);

		Place ("Prefabs/Pole", new Vector3 (-13.4f, -1.8f, 0)).name = "Pole";
		new GameObject ("bg").AddComponent<Renderer> ().material.mainTexture = Resources.Load ("Textures/bg_a_11") as Texture2D;

		GameObject eagle = new GameObject ("Eagle");
		eagle.transform.position = new Vector3 (-26, 8, 4);
		eagle.AddComponent<BirdController> ().eagle = new AudioClip { name = "eagle" };
		eagle.AddComponent<Animation> ();
		eagle.AddComponent<AudioSource> ();

		// A 200 by 10 trigger around y = -15 spans y from -20 to -10 and x from -100 to 100.
		GameObject ground = new GameObject ("ground");
		ground.transform.position = new Vector3 (0, -15, 0);
		ground.AddComponent<GroundController> ();
		Collider floor = ground.AddComponent<Collider> ();
		floor.size = new Vector3 (200, 10, 1);
		floor.isTrigger = true;

		// WALL1 stands under the jumper; WALL2's x comes from the int Range(3, 6), which gives 3,
		// 4 or 5.
		Place ("Prefabs/wall3", new Vector3 (-15, -9, 0)).tag = "WALL1";
		Place ("Prefabs/wall3", new Vector3 (Random.Range (3, 6), -9, 0)).tag = "WALL2";

		// Deactivating resultUI also hides its labels, since activeInHierarchy checks parents;
		// inactive objects are not found, updated or shown.
		game.resultUI = new GameObject ("resultUI");
		Child<UILabel> ("score", game.resultUI);
		Child<UILabel> ("bestScore", game.resultUI);
		game.resultUI.SetActive (false);
		game.manualUI = new GameObject ("manualUI");
		Child<UISprite> ("howToPlay", game.manualUI).spriteName = "txt_howToPlay_w";

		Place ("Prefabs/moon", new Vector3 (-6, 7.5f, 8));
		Place ("Prefabs/eyes1", new Vector3 (Random.Range (-5f, -3.1f), Random.Range (-7.8f, -7.5f), -3));
		// Float Range returns min + r × (max - min), so the reversed y bounds still give a value
		// between -7.7 and -7.3.
		Place ("Prefabs/eyes2", new Vector3 (Random.Range (2.2f, 4f), Random.Range (-7.3f, -7.7f), -2.5f));
		// Range(0, 2) leaves out 2, so the third pair of eyes appears when it draws 1, about half
		// the time.
		if (Random.Range (0, 2) == 1)
			Place ("Prefabs/eyes1", new Vector3 (Random.Range (12f, 14.5f), Random.Range (-9.6f, -10.5f), 2));
	}

	static GameObject Place (string prefab, Vector3 position)
	{
		GameObject copy = Object.Instantiate (Resources.Load (prefab)) as GameObject;
		copy.transform.position = position;
		return copy;
	}

	static T Child<T> (string name, GameObject parent) where T : Component, new ()
	{
		GameObject child = new GameObject (name);
		// With worldPositionStays false the child keeps its default local values and sits at the
		// parent's origin; later local positions scale and turn with the parent.
		child.transform.SetParent (parent.transform, false);
		return child.AddComponent<T> ();
	}

	/// <summary>A wall of a width, 12 high, with a thin trigger just below its top face.</summary>
	static GameObject Wall (int width)
	{
		GameObject wall = new GameObject ("wall" + width);
		wall.transform.localScale = new Vector3 (width, 12, 1);
		wall.AddComponent<Wall2Controller> ();
		wall.AddComponent<Collider> ().isTrigger = true;
		// top takes the wall's scale: for wall3 at y = -9 it sits at -9 + 0.49 × 12 = -3.12 and is
		// 0.02 × 12 = 0.24 high, spanning -3.24 to -3, just under the top face at -3.
		Collider top = Child<WallTopController> ("top", wall).gameObject.AddComponent<Collider> ();
		top.transform.localPosition = new Vector3 (0, 0.49f, 0);
		top.size = new Vector3 (1, 0.02f, 1);
		top.isTrigger = true;
		return wall;
	}

	/// <summary>The root at the pole's foot; the cylinder poleM is 2 units high.</summary>
	static GameObject Pole ()
	{
		GameObject pole = new GameObject ("Pole");
		// poleM's 1 by 2 box, scaled by (0.2, 1, 0.2) and lifted by 1, runs 2 units up from the
		// root and is 0.2 wide; placed at y = -1.8 it spans -1.8 to 0.2. The tag lands on poleM's
		// object, not the root.
		Collider cylinder = Child<Collider> ("poleM", pole);
		cylinder.tag = "POLE";
		cylinder.size = new Vector3 (1, 2, 1);
		cylinder.transform.localPosition = new Vector3 (0, 1, 0);
		cylinder.transform.localScale = new Vector3 (0.2f, 1, 0.2f);
		return pole;
	}

	static GameObject Eyes (string name, string tag, string texture)
	{
		GameObject eyes = new GameObject (name) { tag = tag };
		eyes.AddComponent<EyeController> ();
		eyes.AddComponent<Renderer> ().material.mainTexture = Resources.Load ("Textures/" + texture) as Texture2D;
		return eyes;
	}
}

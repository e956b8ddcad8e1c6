// A plain stand-in for the Unity engine, not Unity itself: the player's loop and services that
// the scripts in src/ use. Engine runs the scene in frames of a fixed 1/64 s, as the engine does;
// the host (example/) builds the scenes and gives the input of each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly HashSet<GameObject> doomed = new HashSet<GameObject> ();
		static readonly List<Routine> routines = new List<Routine> ();
		static readonly HashSet<(Collider, Collider)> overlapping = new HashSet<(Collider, Collider)> ();
		static int frame;
		internal static string level;

		/// <summary>Set once Application.Quit has been called: the run ends.</summary>
		public static bool quit;

		/// <summary>The host's scene builder: makes the objects of the scene of a name.</summary>
		public static Action<string> builder;

		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public int frame;
			public float until;
		}

		internal static IEnumerable<GameObject> Active () => objects.Where (g => g.activeInHierarchy);

		static List<MonoBehaviour> Scripts () => Active ().SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToList ();

		/// <summary>Destroys every object and builds the scene of that name.</summary>
		public static void Load (string name)
		{
			foreach (GameObject gameObject in objects.ToList ())
				Remove (gameObject);
			doomed.Clear ();
			routines.Clear ();
			overlapping.Clear ();
			GUI.labels.Clear ();
			level = null;
			builder (name);
			StartNew ();
		}

		/// <summary>Takes an object and its children out of the scene.</summary>
		internal static void Remove (GameObject gameObject)
		{
			objects.Remove (gameObject);
			foreach (Transform child in gameObject.transform)
				Remove (child.gameObject);
		}

		public static void Frame ()
		{
			frame++;
			Time.time += Time.deltaTime;
			StartNew ();
			CheckTriggers ();
			foreach (MonoBehaviour script in Scripts ())
				script.Call ("Update");
			foreach (Routine routine in routines.ToList ())
				if (routine.frame < frame && Time.time >= routine.until)
					Step (routine);
			GUI.labels.Clear ();
			foreach (MonoBehaviour script in Scripts ())
				script.Call ("OnGUI");
			foreach (GameObject gameObject in doomed)
				Remove (gameObject);
			doomed.Clear ();
			Input.touched = Input.touch;
			Input.back = false;
			if (level != null)
				Load (level);
		}

		static void StartNew ()
		{
			foreach (MonoBehaviour script in Scripts ().Where (s => !s.started)) {
				script.started = true;
				script.Call ("Start");
			}
		}

		/// <summary>Runs a coroutine up to its next yield; it ends with its object.</summary>
		internal static void Step (Routine routine)
		{
			routines.Remove (routine);
			if (!objects.Contains (routine.owner.gameObject) || !routine.body.MoveNext ())
				return;
			routine.frame = frame;
			routine.until = routine.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
			routines.Add (routine);
		}

		/// <summary>Calls OnTriggerEnter on both sides when a trigger begins to overlap another collider.</summary>
		static void CheckTriggers ()
		{
			List<Collider> colliders = Active ().SelectMany (g => g.components.OfType<Collider> ()).ToList ();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					if (!a.isTrigger && !b.isTrigger)
						continue;
					if (!Overlap (a, b))
						overlapping.Remove ((a, b));
					else if (overlapping.Add ((a, b))) {
						Enter (a, b);
						Enter (b, a);
					}
				}
			}
		}

		static void Enter (Collider self, Collider other)
		{
			foreach (MonoBehaviour script in self.gameObject.components.OfType<MonoBehaviour> ().ToList ())
				script.Call ("OnTriggerEnter", other);
		}

		/// <summary>Two turned boxes in the x-y plane overlap unless an axis of either separates them.</summary>
		static bool Overlap (Collider a, Collider b)
		{
			Vector3 pa = a.transform.position, pb = b.transform.position;
			foreach (double axis in new[] { Angle (a), Angle (a) + Math.PI / 2, Angle (b), Angle (b) + Math.PI / 2 }) {
				double distance = Math.Abs ((pb.x - pa.x) * Math.Cos (axis) + (pb.y - pa.y) * Math.Sin (axis));
				if (distance >= Reach (a, axis) + Reach (b, axis))
					return false;
			}
			return true;
		}

		static double Angle (Collider c) => c.transform.worldAngle * Math.PI / 180;

		static double Reach (Collider c, double axis)
		{
			Vector3 scale = c.transform.lossyScale;
			return Math.Abs (c.size.x * scale.x) / 2 * Math.Abs (Math.Cos (Angle (c) - axis))
				+ Math.Abs (c.size.y * scale.y) / 2 * Math.Abs (Math.Sin (Angle (c) - axis));
		}
	}

	public static class Time
	{
		public static float deltaTime => 1f / 64;
		public static float time { get; internal set; }
	}

	/// <summary>The host sets touch and back for the next frame.</summary>
	public static class Input
	{
		public static bool touch, back;
		internal static bool touched;

		public static bool GetMouseButton (int button) => touch;
		public static bool GetMouseButtonUp (int button) => touched && !touch;
		public static bool GetKeyUp (KeyCode key) => back;
	}

	public static class Application
	{
		/// <summary>The player this stands in for.</summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;

		public static void Quit ()
		{
			Console.WriteLine ("quit");
			Engine.quit = true;
		}

		/// <summary>The level loads at the end of the frame.</summary>
		public static void LoadLevel (string name)
		{
			Console.WriteLine ("level " + name);
			Engine.level = name;
		}
	}

	/// <summary>Ints kept in a small text file in the working directory.</summary>
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";

		static Dictionary<string, int> Read () => !File.Exists (file) ? new Dictionary<string, int> ()
			: File.ReadAllLines (file).Select (line => line.Split ('=')).ToDictionary (pair => pair[0], pair => int.Parse (pair[1]));

		public static int GetInt (string key) => Read ().GetValueOrDefault (key);

		public static void SetInt (string key, int value)
		{
			Dictionary<string, int> prefs = Read ();
			prefs[key] = value;
			File.WriteAllLines (file, prefs.Select (pair => pair.Key + "=" + pair.Value));
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> held = new Dictionary<string, Object> ();

		/// <summary>The host puts a prefab or a texture under a path. A prefab is outside the scene.</summary>
		public static void Add (string path, Object asset)
		{
			held[path] = asset;
			if (asset is GameObject prefab)
				Engine.Remove (prefab);
		}

		public static Object Load (string path) => held.GetValueOrDefault (path);
	}

	public static class GUI
	{
		public static readonly GUISkin skin = new GUISkin ();

		/// <summary>What was drawn in the last frame.</summary>
		public static readonly List<string> labels = new List<string> ();

		public static void Label (Rect position, string text, GUIStyle style) => labels.Add (text);
	}

	public class GUISkin
	{
		readonly GUIStyle label = new GUIStyle ();

		public GUIStyle GetStyle (string styleName) => label;
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public FontStyle fontStyle;
		public GUIStyleState normal = new GUIStyleState ();
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public static class Screen
	{
		public static int width => 960;
		public static int height => 640;
	}
}

// A plain stand-in for the Unity engine, not Unity itself: the objects, components and transforms
// that the scripts in src/ use. Rotations are about the z axis only: the scripts turn things in
// the x-y plane alone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>The object goes at the end of the frame, with the children it has then.</summary>
		public static void Destroy (Object obj)
		{
			if (obj is GameObject gameObject)
				Engine.doomed.Add (gameObject);
		}

		/// <summary>Copies a prefab with its children and components into the scene.</summary>
		public static Object Instantiate (Object original)
		{
			GameObject copy = ((GameObject)original).Copy (null);
			copy.name += "(Clone)";
			return copy;
		}

		/// <summary>The active objects, or components, of a type, in an array of that type.</summary>
		public static Object[] FindObjectsOfType (Type type)
		{
			Object[] found = Engine.Active ().SelectMany (g => g.components.Prepend<Object> (g)).Where (type.IsInstanceOfType).ToArray ();
			Object[] typed = (Object[])Array.CreateInstance (type, found.Length);
			found.CopyTo (typed, 0);
			return typed;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf = true;
		internal readonly List<Component> components = new List<Component> ();

		public Transform transform { get; }
		public GameObject gameObject => this;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>A new object in the scene.</summary>
		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public void SetActive (bool value) => activeSelf = value;

		public T GetComponent<T> () where T : Component => components.OfType<T> ().FirstOrDefault ();

		public T AddComponent<T> () where T : Component, new ()
		{
			T component = new T { gameObject = this };
			components.Add (component);
			return component;
		}

		/// <summary>Calls the method of that name on each script of the object.</summary>
		public void SendMessage (string methodName)
		{
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour> ().ToList ())
				script.Call (methodName);
		}

		public static GameObject Find (string name) => Engine.Active ().FirstOrDefault (g => g.name == name);

		public static GameObject FindGameObjectWithTag (string tag) => Engine.Active ().FirstOrDefault (g => g.tag == tag);

		internal GameObject Copy (Transform parent)
		{
			GameObject copy = new GameObject (name) { tag = tag, activeSelf = activeSelf };
			copy.transform.Take (transform, parent);
			foreach (Component component in components.Where (c => c != transform)) {
				Component copied = component.Clone ();
				copied.gameObject = copy;
				copy.components.Add (copied);
			}
			foreach (Transform child in transform)
				child.gameObject.Copy (copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public Renderer renderer => GetComponent<Renderer> ();
		public AudioSource audio => GetComponent<AudioSource> ();
		public Animation animation => GetComponent<Animation> ();

		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T> ();

		/// <summary>A copy for Instantiate, field values copied.</summary>
		internal virtual Component Clone () => (Component)MemberwiseClone ();
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		/// <summary>Runs the coroutine at once up to its first yield.</summary>
		public void StartCoroutine (IEnumerator routine) => Engine.Step (new Engine.Routine { owner = this, body = routine });

		/// <summary>Finds a method by name, private ones too, as the engine does.</summary>
		internal void Call (string method, params object[] args) =>
			GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				?.Invoke (this, BindingFlags.DoNotWrapExceptions, null, args, null);
	}

	/// <summary>
	/// Position, rotation and scale, local to the parent. A child follows its parent's position,
	/// rotation and scale; position and rotation read and set world values.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		float angle; // about z, in degrees, local
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform> ();

		internal float worldAngle => angle + (parentTransform?.worldAngle ?? 0);
		internal Vector3 lossyScale => parentTransform == null ? localScale : Scale (parentTransform.lossyScale, localScale);

		public Vector3 position {
			get {
				if (parentTransform == null)
					return localPosition;
				Vector3 turned = Turn (Scale (parentTransform.lossyScale, localPosition), parentTransform.worldAngle);
				Vector3 origin = parentTransform.position;
				return new Vector3 (origin.x + turned.x, origin.y + turned.y, origin.z + turned.z);
			}
			set {
				if (parentTransform == null) {
					localPosition = value;
					return;
				}
				Vector3 origin = parentTransform.position;
				Vector3 offset = Turn (new Vector3 (value.x - origin.x, value.y - origin.y, value.z - origin.z), -parentTransform.worldAngle);
				localPosition = Unscale (offset, parentTransform.lossyScale);
			}
		}

		public Quaternion rotation {
			get => Quaternion.Euler (0, 0, worldAngle);
			set => angle = (float)(Math.Atan2 (value.z, value.w) * 360 / Math.PI) - (parentTransform?.worldAngle ?? 0);
		}

		/// <summary>z in [0, 360).</summary>
		public Vector3 localEulerAngles {
			get => new Vector3 (0, 0, (angle % 360 + 360) % 360);
			set => angle = value.z;
		}

		/// <summary>Setting a parent keeps the child's world position, rotation and scale.</summary>
		public Transform parent {
			get => parentTransform;
			set => SetParent (value, true);
		}

		public void SetParent (Transform newParent, bool worldPositionStays)
		{
			Vector3 worldPosition = position, worldScale = lossyScale;
			float worldRotation = worldAngle;
			parentTransform?.children.Remove (this);
			parentTransform = newParent;
			newParent?.children.Add (this);
			if (worldPositionStays) {
				position = worldPosition;
				angle = worldRotation - (newParent?.worldAngle ?? 0);
				localScale = newParent == null ? worldScale : Unscale (worldScale, newParent.lossyScale);
			}
		}

		public void Rotate (Vector3 eulers, Space relativeTo) => angle += eulers.z;

		public void Translate (Vector3 translation, Space relativeTo)
		{
			Vector3 at = position;
			position = new Vector3 (at.x + translation.x, at.y + translation.y, at.z + translation.z);
		}

		public IEnumerator GetEnumerator () => children.ToList ().GetEnumerator ();

		internal void Take (Transform original, Transform newParent)
		{
			localPosition = original.localPosition;
			localScale = original.localScale;
			angle = original.angle;
			SetParent (newParent, false);
		}

		static Vector3 Scale (Vector3 a, Vector3 b) => new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z);

		static Vector3 Unscale (Vector3 a, Vector3 b) => new Vector3 (a.x / b.x, a.y / b.y, a.z / b.z);

		static Vector3 Turn (Vector3 v, float degrees)
		{
			double r = degrees * Math.PI / 180;
			return new Vector3 ((float)(v.x * Math.Cos (r) - v.y * Math.Sin (r)), (float)(v.x * Math.Sin (r) + v.y * Math.Cos (r)), v.z);
		}
	}

	/// <summary>A box of size, turned and scaled with its object.</summary>
	public class Collider : Component
	{
		public Vector3 size = new Vector3 (1, 1, 1);
		public bool isTrigger;
	}

	public class Material
	{
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public Material material = new Material ();

		internal override Component Clone ()
		{
			Renderer copy = (Renderer)base.Clone ();
			copy.material = new Material { mainTexture = material.mainTexture };
			return copy;
		}
	}

	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		public void PlayOneShot (AudioClip clip) => Console.WriteLine ("sound " + clip.name);
	}

	public class Animation : Component
	{
		/// <summary>The clip it plays.</summary>
		public string clip;

		public void Play (string animation) => clip = animation;
	}
}

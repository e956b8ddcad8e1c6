// A plain stand-in for the Unity engine, not Unity itself: the values, maths and enums that the
// scripts in src/ use. Rotations are about the z axis only.
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 right => new Vector3 (1, 0, 0);
		public static Vector3 left => new Vector3 (-1, 0, 0);
		public static Vector3 down => new Vector3 (0, -1, 0);
		public static Vector3 back => new Vector3 (0, 0, -1);
		public static Vector3 forward => new Vector3 (0, 0, 1);

		public static Vector3 operator * (Vector3 v, float f) => new Vector3 (v.x * f, v.y * f, v.z * f);
	}

	/// <summary>A turn about z only: z is sin(angle / 2), w is cos(angle / 2).</summary>
	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity => new Quaternion (0, 0, 0, 1);

		public static Quaternion Euler (float x, float y, float z) =>
			new Quaternion (0, 0, (float)Math.Sin (z * Math.PI / 360), (float)Math.Cos (z * Math.PI / 360));
	}

	public static class Mathf
	{
		public static float Sin (float f) => (float)Math.Sin (f);
		public static float Cos (float f) => (float)Math.Cos (f);
		public static float Abs (float f) => Math.Abs (f);
	}

	/// <summary>Draws from the clock unless a seed is set.</summary>
	public static class Random
	{
		static System.Random draw = new System.Random ();

		public static void InitState (int seed) => draw = new System.Random (seed);

		/// <summary>max is left out.</summary>
		public static int Range (int min, int max) => draw.Next (min, max);

		public static float Range (float min, float max) => min + (float)draw.NextDouble () * (max - min);
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color yellow => new Color (1, 0.92f, 0.016f, 1);
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds) => this.seconds = seconds;
	}

	public enum Space { World }

	public enum KeyCode { Escape }

	public enum RuntimePlatform { Android }

	public enum TextAnchor { MiddleCenter }

	public enum FontStyle { Normal }
}

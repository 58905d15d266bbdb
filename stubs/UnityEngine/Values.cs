// Stand-in for the Unity engine: the value types and the small static classes the scripts call.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero {
			get { return new Vector2 (0, 0); }
		}

		public static Vector2 up {
			get { return new Vector2 (0, 1); }
		}

		public float magnitude {
			get { return Mathf.Sqrt (x * x + y * y); }
		}

		public Vector2 normalized {
			get { return magnitude > 0 ? this * (1 / magnitude) : zero; }
		}

		public static Vector2 operator + (Vector2 a, Vector2 b) {
			return new Vector2 (a.x + b.x, a.y + b.y);
		}

		public static Vector2 operator - (Vector2 a, Vector2 b) {
			return new Vector2 (a.x - b.x, a.y - b.y);
		}

		public static Vector2 operator * (Vector2 a, float d) {
			return new Vector2 (a.x * d, a.y * d);
		}

		public static Vector2 operator * (float d, Vector2 a) {
			return a * d;
		}

		public static float Distance (Vector2 a, Vector2 b) {
			return (a - b).magnitude;
		}

		public static implicit operator Vector3 (Vector2 v) {
			return new Vector3 (v.x, v.y, 0);
		}

		public static implicit operator Vector2 (Vector3 v) {
			return new Vector2 (v.x, v.y);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero {
			get { return new Vector3 (0, 0, 0); }
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}
	}

	// a rotation about z only
	public struct Quaternion
	{
		public float z, w;

		public static Quaternion Euler (float x, float y, float z) {
			float halfAngle = z / Mathf.Rad2Deg / 2;
			return new Quaternion { z = Mathf.Sin (halfAngle), w = Mathf.Cos (halfAngle) };
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Rect
	{
		public float width, height;
	}

	public static class Mathf
	{
		public const float Rad2Deg = (float)(180 / Math.PI);

		public static float Acos (float f) {
			return (float)Math.Acos (f);
		}

		public static float Sqrt (float f) {
			return (float)Math.Sqrt (f);
		}

		public static float Sin (float f) {
			return (float)Math.Sin (f);
		}

		public static float Cos (float f) {
			return (float)Math.Cos (f);
		}

		public static float Clamp01 (float value) {
			return Math.Clamp (value, 0, 1);
		}
	}

	public static class Random
	{
		private static System.Random random = new System.Random ();

		/// <summary>
		/// NextDouble stays below 1, so max is never returned; Unity's float Range can return max.
		/// </summary>
		public static float Range (float min, float max) {
			return min + (float)random.NextDouble () * (max - min);
		}
	}

	public static class Time
	{
		/// <summary>
		/// A constant here; in Unity fixedDeltaTime is a settable property that starts at 0.02.
		/// </summary>
		public const float fixedDeltaTime = 0.02f;
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 800 by 480, where Unity's Screen gives the real display size.
		/// </summary>
		public const int width = 800;
		public const int height = 480;
	}

	public static class Debug
	{
		public static void Log (object message) {
			Console.WriteLine (message);
		}
	}
}

// Stand-in for the Unity engine's value types, time, input and screen (not rebuilt here).
using System;

namespace UnityEngine {
	public record struct Vector2 (float x, float y);

	public record struct Vector3 (float x, float y, float z) {
		public float magnitude => MathF.Sqrt (Dot (this, this));
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : default;
		public static float Dot (Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public static Vector3 operator / (Vector3 a, float d) => new Vector3 (a.x / d, a.y / d, a.z / d);
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01 (t);
	}

	public record struct Quaternion (float x, float y, float z, float w) {
		public static Quaternion identity => new Quaternion (0, 0, 0, 1);
		public static Quaternion Lerp (Quaternion a, Quaternion b, float t) {
			t = Mathf.Clamp01 (t);
			var q = new Quaternion (a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t);
			float m = MathF.Sqrt (q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion (q.x / m, q.y / m, q.z / m, q.w / m);
		}
	}

	public record struct Color (float r, float g, float b, float a) {
		public static Color white => new Color (1, 1, 1, 1);
		public static Color Lerp (Color a, Color b, float t) {
			t = Mathf.Clamp01 (t);
			return new Color (a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}
	}

	public static class Mathf {
		public const float Infinity = float.PositiveInfinity;
		public static float Abs (float f) => Math.Abs (f);
		public static float Clamp01 (float value) => Math.Clamp (value, 0f, 1f);
		public static float Lerp (float a, float b, float t) => a + (b - a) * Clamp01 (t);
	}

	public static class Random {
		static System.Random random = new System.Random ();

		// The maximum is exclusive; the two are swapped when it is the smaller.
		public static int Range (int min, int max) {
			if (max < min) (min, max) = (max, min);
			return min == max ? min : random.Next (min, max);
		}
	}

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
	}

	// Set by the host, as the player's mouse and screen would.
	public static class Input {
		/// <summary>
		/// A settable field here, unlike Unity, where it is read-only and follows the mouse.
		/// </summary>
		public static Vector3 mousePosition;
	}

	public static class Screen {
		/// <summary>
		/// Fixed at 800 here, unlike Unity, where it reports the window's width and can't be set.
		/// </summary>
		public static int width = 800;
	}
}

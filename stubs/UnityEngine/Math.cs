/*
 * Stand-in for Unity's value types (Vector2, Vector3, Quaternion, Matrix4x4, Rect, Color) and the
 * Mathf and Random helpers, with only the members the game and the other stand-ins call.
 */
using System;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 operator + (Vector2 a, Vector2 b) { return new Vector2 (a.x + b.x, a.y + b.y); }
		public static Vector2 operator - (Vector2 a, Vector2 b) { return new Vector2 (a.x - b.x, a.y - b.y); }
		public static Vector2 operator * (Vector2 a, float d) { return new Vector2 (a.x * d, a.y * d); }
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }
	}

	public struct Matrix4x4 {
		/// <summary>
		/// Copies of a matrix share this array once it exists, so setting an element through one
		/// copy changes the others, unlike Unity's Matrix4x4, whose copies are independent.
		/// </summary>
		float[] _m; // row-major, 16 values; null stands for the zero matrix

		public float this [int row, int column] {
			get { return _m == null ? 0 : _m [row * 4 + column]; }
			set {
				if (_m == null) _m = new float[16];
				_m [row * 4 + column] = value;
			}
		}

		public static Matrix4x4 identity {
			get {
				Matrix4x4 m = new Matrix4x4 ();
				for (int i = 0; i < 4; i++) m [i, i] = 1;
				return m;
			}
		}

		// Translation * rotation * scale, as Unity composes it.
		public static Matrix4x4 TRS (Vector3 pos, Quaternion q, Vector3 s) {
			float[,] r = {
				{ 1 - 2 * (q.y * q.y + q.z * q.z), 2 * (q.x * q.y - q.z * q.w), 2 * (q.x * q.z + q.y * q.w) },
				{ 2 * (q.x * q.y + q.z * q.w), 1 - 2 * (q.x * q.x + q.z * q.z), 2 * (q.y * q.z - q.x * q.w) },
				{ 2 * (q.x * q.z - q.y * q.w), 2 * (q.y * q.z + q.x * q.w), 1 - 2 * (q.x * q.x + q.y * q.y) }
			};
			float[] scale = { s.x, s.y, s.z };
			float[] translation = { pos.x, pos.y, pos.z };
			Matrix4x4 m = identity;
			for (int row = 0; row < 3; row++) {
				for (int column = 0; column < 3; column++) m [row, column] = r [row, column] * scale [column];
				m [row, 3] = translation [row];
			}
			return m;
		}

		public static Matrix4x4 operator * (Matrix4x4 a, Matrix4x4 b) {
			Matrix4x4 m = new Matrix4x4 ();
			for (int row = 0; row < 4; row++)
				for (int column = 0; column < 4; column++) {
					float sum = 0;
					for (int k = 0; k < 4; k++) sum += a [row, k] * b [k, column];
					m [row, column] = sum;
				}
			return m;
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public float xMin { get { return x; } }
		public float yMin { get { return y; } }
		public float xMax { get { return x + width; } }
		public float yMax { get { return y + height; } }
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a = 1) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color black { get { return new Color (0, 0, 0); } }
		public static Color white { get { return new Color (1, 1, 1); } }
	}

	public static class Mathf {
		public const float Deg2Rad = (float)Math.PI / 180f;

		public static float Min (float a, float b) { return a < b ? a : b; }
	}

	public static class Random {
		static System.Random _random = new System.Random ();

		/// <summary>
		/// NextDouble stays below 1, so max itself never comes back here, unlike Unity's float
		/// Range, which can return it.
		/// </summary>
		public static float Range (float min, float max) { return min + (float)_random.NextDouble () * (max - min); }

		// The upper bound is excluded, as in Unity.
		public static int Range (int min, int max) { return max <= min ? min : _random.Next (min, max); }
	}
}

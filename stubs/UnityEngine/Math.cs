// A stand-in for Unity's engine: the value types (vectors, quaternions, matrices, colours) and math
// helpers that the game calls. Not Unity itself.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		/// <summary>
		/// Any index other than 0 or 1 reads or writes z, unlike Unity, which throws
		/// IndexOutOfRangeException for indices outside 0..2.
		/// </summary>
		public float this[int i] {
			get { return i == 0 ? x : i == 1 ? y : z; }
			set { if (i == 0) x = value; else if (i == 1) y = value; else z = value; }
		}

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
		public Vector3 normalized {
			get { float m = magnitude; return m > 1e-5f ? this / m : zero; }
		}

		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross(Vector3 a, Vector3 b) {
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }

		// Turns current toward target by at most maxRadiansDelta and changes its length by at most
		// maxMagnitudeDelta; opposite vectors turn about any perpendicular.
		public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta) {
			float from = current.magnitude, to = target.magnitude;
			float length = from + Mathf.Clamp(to - from, -maxMagnitudeDelta, maxMagnitudeDelta);
			Vector3 a = current.normalized, b = target.normalized;
			float angle = (float)Math.Acos(Mathf.Clamp(Dot(a, b), -1, 1));
			if (angle <= maxRadiansDelta || angle < 1e-6f) {
				return b * length;
			}
			Vector3 perp = (b - a * Dot(a, b)).normalized;
			if (perp == zero) {
				perp = Cross(a, Math.Abs(a.y) < 0.9f ? up : forward).normalized;
			}
			return (a * Mathf.Cos(maxRadiansDelta) + perp * Mathf.Sin(maxRadiansDelta)) * length;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Vector4
	{
		public float x, y, z, w;
		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		static Quaternion AngleAxis(float degrees, Vector3 axis) {
			float half = degrees * Mathf.Deg2Rad / 2;
			Vector3 v = axis.normalized * Mathf.Sin(half);
			return new Quaternion(v.x, v.y, v.z, Mathf.Cos(half));
		}

		// Unity's order: about z, then x, then y.
		public static Quaternion Euler(float x, float y, float z) {
			return AngleAxis(y, Vector3.up) * AngleAxis(x, new Vector3(1, 0, 0)) * AngleAxis(z, Vector3.forward);
		}

		public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

		// Turns by the rotation vector's length (radians) about its direction.
		internal static Quaternion FromRotationVector(Vector3 v) {
			return AngleAxis(v.magnitude * Mathf.Rad2Deg, v);
		}

		public static Quaternion Inverse(Quaternion q) {
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		// Up is Vector3.up: yaw and pitch only.
		public static Quaternion LookRotation(Vector3 forward) {
			Vector3 f = forward.normalized;
			return Euler(-Mathf.Asin(Mathf.Clamp(f.y, -1, 1)) * Mathf.Rad2Deg, Mathf.Atan2(f.x, f.z) * Mathf.Rad2Deg, 0);
		}

		public Vector3 eulerAngles {
			get {
				Vector3 right = this * new Vector3(1, 0, 0), up = this * Vector3.up, fwd = this * Vector3.forward;
				float ex, ey, ez;
				if (Math.Abs(fwd.y) < 0.99999f) {
					ex = Mathf.Asin(-fwd.y);
					ey = Mathf.Atan2(fwd.x, fwd.z);
					ez = Mathf.Atan2(right.y, up.y);
				} else {
					ex = fwd.y < 0 ? Mathf.PI / 2 : -Mathf.PI / 2;
					ey = Mathf.Atan2(-right.z, right.x);
					ez = 0;
				}
				return new Vector3(Mathf.Repeat(ex * Mathf.Rad2Deg, 360), Mathf.Repeat(ey * Mathf.Rad2Deg, 360), Mathf.Repeat(ez * Mathf.Rad2Deg, 360));
			}
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2 * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}
	}

	public struct Matrix4x4
	{
		/// <summary>
		/// The cells live in an array the struct points to, so once a matrix has been written,
		/// copies of it share and change the same cells, unlike Unity's Matrix4x4, whose copies are
		/// independent.
		/// </summary>
		float[] cells;
		float[] m { get { return cells ?? (cells = new float[16]); } }

		public float this[int row, int column] {
			get { return m[row * 4 + column]; }
			set { m[row * 4 + column] = value; }
		}

		public void SetRow(int row, Vector4 v) {
			this[row, 0] = v.x; this[row, 1] = v.y; this[row, 2] = v.z; this[row, 3] = v.w;
		}

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) {
			Matrix4x4 r = new Matrix4x4();
			Vector3[] axes = { q * new Vector3(s.x, 0, 0), q * new Vector3(0, s.y, 0), q * new Vector3(0, 0, s.z), pos };
			for (int c = 0; c < 4; c++) {
				r[0, c] = axes[c].x; r[1, c] = axes[c].y; r[2, c] = axes[c].z;
			}
			r[3, 3] = 1;
			return r;
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1) { }
		public static Color black { get { return new Color(0, 0, 0); } }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color green { get { return new Color(0, 1, 0); } }
		public static Color blue { get { return new Color(0, 0, 1); } }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;
		public const float NegativeInfinity = float.NegativeInfinity;
		public const float Deg2Rad = PI / 180;
		public const float Rad2Deg = 180 / PI;

		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Asin(float f) { return (float)Math.Asin(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01(float v) { return Clamp(v, 0, 1); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float Repeat(float t, float length) { return Clamp(t - (float)Math.Floor(t / length) * length, 0, length); }
		public static float PingPong(float t, float length) { return length - Math.Abs(Repeat(t, length * 2) - length); }
		public static float LerpAngle(float a, float b, float t) {
			float delta = Repeat(b - a, 360);
			if (delta > 180) {
				delta -= 360;
			}
			return a + delta * Clamp01(t);
		}
	}

	public static class Random
	{
		internal static System.Random source = new System.Random();
		/// <summary>
		/// NextDouble lies in [0, 1), so value never reaches 1 here, unlike Unity's, which includes
		/// 1; likewise Range(float) below stops short of max, while Unity's includes both ends.
		/// </summary>
		public static float value { get { return (float)source.NextDouble(); } }
		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static int Range(int min, int max) { return max > min ? source.Next(min, max) : min; }
	}
}

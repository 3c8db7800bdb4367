// Plain stand-in of Unity's math types (Vector2, Vector3, Vector4, Quaternion, Color, Mathf,
// AnimationCurve), with the members the game's scripts call. Not Unity's code.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3 (float x, float y) : this (x, y, 0f)
		{
		}

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt (sqrMagnitude); } }

		public Vector3 normalized {
			get {
				float m = magnitude;
				return m > 1e-5f ? this / m : zero;
			}
		}

		public void Normalize ()
		{
			this = normalized;
		}

		public static Vector3 Scale (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z);
		}

		public static Vector3 Cross (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t)
		{
			return a + (b - a) * t;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3 (-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return a * d; }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }

		public override string ToString ()
		{
			return string.Format (System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	public struct Vector4
	{
		public float x, y, z, w;

		public Vector4 (float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Vector4 Lerp (Vector4 a, Vector4 b, float t)
		{
			t = Mathf.Clamp01 (t);
			return new Vector4 (a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t);
		}
	}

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

		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		/// <summary>Degrees, applied about z, then x, then y, as Unity does.</summary>
		public static Quaternion Euler (float x, float y, float z)
		{
			float h = Mathf.Deg2Rad * 0.5f;
			float cx = (float)Math.Cos (x * h), sx = (float)Math.Sin (x * h);
			float cy = (float)Math.Cos (y * h), sy = (float)Math.Sin (y * h);
			float cz = (float)Math.Cos (z * h), sz = (float)Math.Sin (z * h);
			return new Quaternion (cy * sx * cz + sy * cx * sz, sy * cx * cz - cy * sx * sz,
				cy * cx * sz - sy * sx * cz, cy * cx * cz + sy * sx * sz);
		}

		public static Quaternion Euler (Vector3 euler)
		{
			return Euler (euler.x, euler.y, euler.z);
		}

		public Vector3 eulerAngles {
			get {
				float sx = Mathf.Clamp (2f * (w * x - y * z), -1f, 1f);
				float ex = (float)Math.Asin (sx);
				float ey = (float)Math.Atan2 (2f * (w * y + x * z), 1f - 2f * (x * x + y * y));
				float ez = (float)Math.Atan2 (2f * (w * z + x * y), 1f - 2f * (x * x + z * z));
				return new Vector3 (Angle (ex), Angle (ey), Angle (ez));
			}
		}

		private static float Angle (float radians)
		{
			float degrees = radians * Mathf.Rad2Deg;
			return degrees < 0f ? degrees + 360f : degrees;
		}

		public static Quaternion Inverse (Quaternion q)
		{
			return new Quaternion (-q.x, -q.y, -q.z, q.w);
		}

		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion (a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3 (q.x, q.y, q.z);
			Vector3 t = 2f * Vector3.Cross (u, v);
			return v + q.w * t + Vector3.Cross (u, t);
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

		public Color (float r, float g, float b) : this (r, g, b, 1f)
		{
		}

		public static Color white { get { return new Color (1, 1, 1, 1); } }

		public static Color Lerp (Color x, Color y, float t)
		{
			t = Mathf.Clamp01 (t);
			return new Color (x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
		}
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)(Math.PI / 180.0);
		public const float Rad2Deg = (float)(180.0 / Math.PI);

		public static float Abs (float f) { return Math.Abs (f); }
		public static float Max (float a, float b) { return Math.Max (a, b); }
		public static float Min (float a, float b) { return Math.Min (a, b); }
		public static float Clamp (float v, float min, float max) { return v < min ? min : (v > max ? max : v); }
		public static float Clamp01 (float v) { return Clamp (v, 0f, 1f); }

		public static float Lerp (float a, float b, float t)
		{
			return a + (b - a) * Clamp01 (t);
		}

		public static float InverseLerp (float a, float b, float value)
		{
			return a == b ? 0f : Clamp01 ((value - a) / (b - a));
		}

		public static float PingPong (float t, float length)
		{
			// C#'s % keeps the sign of t, so a negative t gives a negative result, unlike Unity,
			// which first wraps t into the range 0 to 2·length: for t = -0.25 and length 1 this
			// stub gives -0.25 where Unity gives 0.25.
			float m = t % (length * 2f);
			return length - Math.Abs (m - length);
		}
	}

	public struct Keyframe
	{
		public float time, value;

		public Keyframe (float time, float value)
		{
			this.time = time;
			this.value = value;
		}
	}

	/// <summary>Keys joined by straight lines; outside them the end values hold.</summary>
	public class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve (params Keyframe[] keys)
		{
			this.keys = keys;
		}

		public float Evaluate (float time)
		{
			if (keys.Length == 0)
				return 0f;
			if (time <= keys [0].time)
				return keys [0].value;
			// Unity interpolates between keys with cubic Hermite tangents, which are flat for keys
			// made from a time and value alone, so between keys Unity eases in and out where this
			// stub moves in a straight line; at the keys and outside them both agree.
			for (int i = 1; i < keys.Length; i++)
				if (time <= keys [i].time)
					return Mathf.Lerp (keys [i - 1].value, keys [i].value, Mathf.InverseLerp (keys [i - 1].time, keys [i].time, time));
			return keys [keys.Length - 1].value;
		}
	}
}

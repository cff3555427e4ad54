// Stand-in for the Unity engine's value types: vectors, quaternion, colour, rect, bounds, Mathf and Random.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float p_x, float p_y) { x = p_x; y = p_y; }

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }
		public static Vector2 one { get { return new Vector2(1f, 1f); } }
		public static Vector2 up { get { return new Vector2(0f, 1f); } }
		public static Vector2 right { get { return new Vector2(1f, 0f); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public float sqrMagnitude { get { return x * x + y * y; } }
		public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

		public void Normalize() { this = normalized; }

		public static float Distance(Vector2 p_a, Vector2 p_b) { return (p_a - p_b).magnitude; }
		public static float Dot(Vector2 p_a, Vector2 p_b) { return p_a.x * p_b.x + p_a.y * p_b.y; }

		public static float Angle(Vector2 p_from, Vector2 p_to)
		{
			float d = Mathf.Clamp(Dot(p_from.normalized, p_to.normalized), -1f, 1f);
			return (float)Math.Acos(d) * Mathf.Rad2Deg;
		}

		public static Vector2 Lerp(Vector2 p_a, Vector2 p_b, float p_t) { p_t = Mathf.Clamp01(p_t); return p_a + (p_b - p_a) * p_t; }

		public static Vector2 operator +(Vector2 p_a, Vector2 p_b) { return new Vector2(p_a.x + p_b.x, p_a.y + p_b.y); }
		public static Vector2 operator -(Vector2 p_a, Vector2 p_b) { return new Vector2(p_a.x - p_b.x, p_a.y - p_b.y); }
		public static Vector2 operator -(Vector2 p_a) { return new Vector2(-p_a.x, -p_a.y); }
		public static Vector2 operator *(Vector2 p_a, float p_d) { return new Vector2(p_a.x * p_d, p_a.y * p_d); }
		public static Vector2 operator *(float p_d, Vector2 p_a) { return new Vector2(p_a.x * p_d, p_a.y * p_d); }
		public static Vector2 operator /(Vector2 p_a, float p_d) { return new Vector2(p_a.x / p_d, p_a.y / p_d); }
		public static bool operator ==(Vector2 p_a, Vector2 p_b) { return (p_a - p_b).sqrMagnitude < 1e-10f; }
		public static bool operator !=(Vector2 p_a, Vector2 p_b) { return !(p_a == p_b); }
		public static implicit operator Vector3(Vector2 p_v) { return new Vector3(p_v.x, p_v.y, 0f); }
		public static implicit operator Vector2(Vector3 p_v) { return new Vector2(p_v.x, p_v.y); }

		public override bool Equals(object p_o) { return p_o is Vector2 v && x == v.x && y == v.y; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float p_x, float p_y, float p_z) { x = p_x; y = p_y; z = p_z; }
		public Vector3(float p_x, float p_y) { x = p_x; y = p_y; z = 0f; }

		public float this[int p_index]
		{
			// Any index other than 0 or 1 reads or writes z, unlike Unity, which throws
			// IndexOutOfRangeException for an index outside 0 to 2.
			get { return p_index == 0 ? x : p_index == 1 ? y : z; }
			set { if (p_index == 0) x = value; else if (p_index == 1) y = value; else z = value; }
		}

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
		public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public Vector3 normalized { get { return Normalize(this); } }

		public void Normalize() { this = Normalize(this); }

		public static Vector3 Normalize(Vector3 p_v) { float m = p_v.magnitude; return m > 1e-5f ? p_v / m : zero; }
		public static float Distance(Vector3 p_a, Vector3 p_b) { return (p_a - p_b).magnitude; }
		public static float Dot(Vector3 p_a, Vector3 p_b) { return p_a.x * p_b.x + p_a.y * p_b.y + p_a.z * p_b.z; }
		public static Vector3 Cross(Vector3 p_a, Vector3 p_b) { return new Vector3(p_a.y * p_b.z - p_a.z * p_b.y, p_a.z * p_b.x - p_a.x * p_b.z, p_a.x * p_b.y - p_a.y * p_b.x); }
		public static Vector3 Scale(Vector3 p_a, Vector3 p_b) { return new Vector3(p_a.x * p_b.x, p_a.y * p_b.y, p_a.z * p_b.z); }
		public static Vector3 Lerp(Vector3 p_a, Vector3 p_b, float p_t) { p_t = Mathf.Clamp01(p_t); return p_a + (p_b - p_a) * p_t; }
		public static Vector3 Min(Vector3 p_a, Vector3 p_b) { return new Vector3(Math.Min(p_a.x, p_b.x), Math.Min(p_a.y, p_b.y), Math.Min(p_a.z, p_b.z)); }
		public static Vector3 Max(Vector3 p_a, Vector3 p_b) { return new Vector3(Math.Max(p_a.x, p_b.x), Math.Max(p_a.y, p_b.y), Math.Max(p_a.z, p_b.z)); }

		public static float Angle(Vector3 p_from, Vector3 p_to)
		{
			float d = Mathf.Clamp(Dot(p_from.normalized, p_to.normalized), -1f, 1f);
			return (float)Math.Acos(d) * Mathf.Rad2Deg;
		}

		public static Vector3 MoveTowards(Vector3 p_current, Vector3 p_target, float p_maxDelta)
		{
			Vector3 d = p_target - p_current;
			float m = d.magnitude;
			return m <= p_maxDelta || m == 0f ? p_target : p_current + d / m * p_maxDelta;
		}

		public static Vector3 operator +(Vector3 p_a, Vector3 p_b) { return new Vector3(p_a.x + p_b.x, p_a.y + p_b.y, p_a.z + p_b.z); }
		public static Vector3 operator -(Vector3 p_a, Vector3 p_b) { return new Vector3(p_a.x - p_b.x, p_a.y - p_b.y, p_a.z - p_b.z); }
		public static Vector3 operator -(Vector3 p_a) { return new Vector3(-p_a.x, -p_a.y, -p_a.z); }
		public static Vector3 operator *(Vector3 p_a, float p_d) { return new Vector3(p_a.x * p_d, p_a.y * p_d, p_a.z * p_d); }
		public static Vector3 operator *(float p_d, Vector3 p_a) { return new Vector3(p_a.x * p_d, p_a.y * p_d, p_a.z * p_d); }
		public static Vector3 operator /(Vector3 p_a, float p_d) { return new Vector3(p_a.x / p_d, p_a.y / p_d, p_a.z / p_d); }
		public static bool operator ==(Vector3 p_a, Vector3 p_b) { return (p_a - p_b).sqrMagnitude < 1e-10f; }
		public static bool operator !=(Vector3 p_a, Vector3 p_b) { return !(p_a == p_b); }

		public override bool Equals(object p_o) { return p_o is Vector3 v && x == v.x && y == v.y && z == v.z; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Vector4
	{
		public float x, y, z, w;

		public Vector4(float p_x, float p_y, float p_z, float p_w) { x = p_x; y = p_y; z = p_z; w = p_w; }

		public static Vector4 zero { get { return new Vector4(0f, 0f, 0f, 0f); } }

		public static implicit operator Vector4(Vector3 p_v) { return new Vector4(p_v.x, p_v.y, p_v.z, 0f); }
		public static implicit operator Vector3(Vector4 p_v) { return new Vector3(p_v.x, p_v.y, p_v.z); }

		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float p_x, float p_y, float p_z, float p_w) { x = p_x; y = p_y; z = p_z; w = p_w; }

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public static Quaternion AngleAxis(float p_angle, Vector3 p_axis)
		{
			Vector3 n = p_axis.normalized;
			double h = p_angle * Mathf.Deg2Rad * 0.5;
			float s = (float)Math.Sin(h);
			return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(h));
		}

		/// <summary>Unity's order: about z, then x, then y.</summary>
		public static Quaternion Euler(float p_x, float p_y, float p_z)
		{
			return AngleAxis(p_y, Vector3.up) * AngleAxis(p_x, Vector3.right) * AngleAxis(p_z, Vector3.forward);
		}

		public static Quaternion Euler(Vector3 p_euler) { return Euler(p_euler.x, p_euler.y, p_euler.z); }

		public Vector3 eulerAngles
		{
			get
			{
				double sinX = 2.0 * (w * x - y * z);
				double ex = Math.Abs(sinX) >= 1.0 ? Math.PI / 2 * Math.Sign(sinX) : Math.Asin(sinX);
				double ey = Math.Atan2(2.0 * (w * y + x * z), 1.0 - 2.0 * (x * x + y * y));
				double ez = Math.Atan2(2.0 * (w * z + x * y), 1.0 - 2.0 * (x * x + z * z));
				return new Vector3(Mathf.Repeat((float)(ex * Mathf.Rad2Deg), 360f), Mathf.Repeat((float)(ey * Mathf.Rad2Deg), 360f), Mathf.Repeat((float)(ez * Mathf.Rad2Deg), 360f));
			}
			set { this = Euler(value); }
		}

		public static Quaternion Inverse(Quaternion p_q)
		{
			float n = p_q.x * p_q.x + p_q.y * p_q.y + p_q.z * p_q.z + p_q.w * p_q.w;
			return n == 0f ? identity : new Quaternion(-p_q.x / n, -p_q.y / n, -p_q.z / n, p_q.w / n);
		}

		public static Quaternion LookRotation(Vector3 p_forward) { return LookRotation(p_forward, Vector3.up); }

		public static Quaternion LookRotation(Vector3 p_forward, Vector3 p_up)
		{
			// A zero forward normalizes to zero, r falls back to right and u to zero, so the trace
			// branch gives (0, 0, 0, 0.707), unlike Unity, which returns identity for a zero
			// viewing vector.
			Vector3 f = p_forward.normalized;
			Vector3 r = Vector3.Cross(p_up, f).normalized;
			if (r.sqrMagnitude < 1e-10f)
			{
				r = Vector3.right;
			}
			Vector3 u = Vector3.Cross(f, r);
			float m00 = r.x, m01 = u.x, m02 = f.x, m10 = r.y, m11 = u.y, m12 = f.y, m20 = r.z, m21 = u.z, m22 = f.z;
			float trace = m00 + m11 + m22;
			Quaternion q;
			if (trace > 0f)
			{
				float s = (float)Math.Sqrt(trace + 1f) * 2f;
				q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
			}
			else if (m00 > m11 && m00 > m22)
			{
				float s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
				q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			}
			else if (m11 > m22)
			{
				float s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
				q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			}
			else
			{
				float s = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
				q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
			}
			return q;
		}

		public static float Dot(Quaternion p_a, Quaternion p_b) { return p_a.x * p_b.x + p_a.y * p_b.y + p_a.z * p_b.z + p_a.w * p_b.w; }

		public static float Angle(Quaternion p_a, Quaternion p_b)
		{
			float d = Math.Min(Math.Abs(Dot(p_a, p_b)), 1f);
			return (float)Math.Acos(d) * 2f * Mathf.Rad2Deg;
		}

		/// <summary>
		/// Slerp is the normalized Lerp here. Halfway between identity and a 90° turn about y it
		/// still gives 45°, but at other t the angle is not proportional to t. Unity instead moves
		/// along the arc at constant angular speed.
		/// </summary>
		public static Quaternion Slerp(Quaternion p_a, Quaternion p_b, float p_t) { return Lerp(p_a, p_b, p_t); }

		public static Quaternion Lerp(Quaternion p_a, Quaternion p_b, float p_t)
		{
			p_t = Mathf.Clamp01(p_t);
			float sign = Dot(p_a, p_b) < 0f ? -1f : 1f;
			Quaternion q = new Quaternion(p_a.x + (sign * p_b.x - p_a.x) * p_t, p_a.y + (sign * p_b.y - p_a.y) * p_t, p_a.z + (sign * p_b.z - p_a.z) * p_t, p_a.w + (sign * p_b.w - p_a.w) * p_t);
			float n = (float)Math.Sqrt(Dot(q, q));
			return n == 0f ? identity : new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
		}

		public static Quaternion operator *(Quaternion p_a, Quaternion p_b)
		{
			return new Quaternion(
				p_a.w * p_b.x + p_a.x * p_b.w + p_a.y * p_b.z - p_a.z * p_b.y,
				p_a.w * p_b.y + p_a.y * p_b.w + p_a.z * p_b.x - p_a.x * p_b.z,
				p_a.w * p_b.z + p_a.z * p_b.w + p_a.x * p_b.y - p_a.y * p_b.x,
				p_a.w * p_b.w - p_a.x * p_b.x - p_a.y * p_b.y - p_a.z * p_b.z);
		}

		public static Vector3 operator *(Quaternion p_q, Vector3 p_v)
		{
			Vector3 u = new Vector3(p_q.x, p_q.y, p_q.z);
			Vector3 t = 2f * Vector3.Cross(u, p_v);
			return p_v + p_q.w * t + Vector3.Cross(u, t);
		}

		public static bool operator ==(Quaternion p_a, Quaternion p_b) { return Dot(p_a, p_b) > 0.999999f; }
		public static bool operator !=(Quaternion p_a, Quaternion p_b) { return !(p_a == p_b); }

		/// <summary>
		/// Equals uses the approximate == (dot above 0.999999), so near-equal rotations count as
		/// equal, unlike Unity, whose Equals compares the four components exactly.
		/// </summary>
		public override bool Equals(object p_o) { return p_o is Quaternion q && this == q; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode() ^ w.GetHashCode(); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float p_r, float p_g, float p_b, float p_a) { r = p_r; g = p_g; b = p_b; a = p_a; }
		public Color(float p_r, float p_g, float p_b) : this(p_r, p_g, p_b, 1f) { }

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
		public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }
		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
		public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
		public static Color blue { get { return new Color(0f, 0f, 1f, 1f); } }
		public static Color yellow { get { return new Color(1f, 0.92156863f, 0.015686275f, 1f); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }
		public static Color grey { get { return gray; } }

		public static Color Lerp(Color p_a, Color p_b, float p_t)
		{
			p_t = Mathf.Clamp01(p_t);
			return new Color(p_a.r + (p_b.r - p_a.r) * p_t, p_a.g + (p_b.g - p_a.g) * p_t, p_a.b + (p_b.b - p_a.b) * p_t, p_a.a + (p_b.a - p_a.a) * p_t);
		}

		public static Color operator *(Color p_a, float p_d) { return new Color(p_a.r * p_d, p_a.g * p_d, p_a.b * p_d, p_a.a * p_d); }
		public static Color operator *(Color p_a, Color p_b) { return new Color(p_a.r * p_b.r, p_a.g * p_b.g, p_a.b * p_b.b, p_a.a * p_b.a); }
		public static Color operator +(Color p_a, Color p_b) { return new Color(p_a.r + p_b.r, p_a.g + p_b.g, p_a.b + p_b.b, p_a.a + p_b.a); }
		public static Color operator -(Color p_a, Color p_b) { return new Color(p_a.r - p_b.r, p_a.g - p_b.g, p_a.b - p_b.b, p_a.a - p_b.a); }
		/// <summary>
		/// Compares the four channels exactly, unlike Unity, which compares colours as Vector4
		/// values and so treats ones differing by a tiny rounding error as equal.
		/// </summary>
		public static bool operator ==(Color p_a, Color p_b) { return p_a.r == p_b.r && p_a.g == p_b.g && p_a.b == p_b.b && p_a.a == p_b.a; }
		public static bool operator !=(Color p_a, Color p_b) { return !(p_a == p_b); }
		public static implicit operator Vector4(Color p_c) { return new Vector4(p_c.r, p_c.g, p_c.b, p_c.a); }

		public override bool Equals(object p_o) { return p_o is Color c && this == c; }
		public override int GetHashCode() { return r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode() ^ a.GetHashCode(); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float p_x, float p_y, float p_width, float p_height) { x = p_x; y = p_y; width = p_width; height = p_height; }

		/// <summary>
		/// These edges can only be read here, while Unity's xMin, yMin, xMax and yMax can also be
		/// set, moving that edge while the opposite one stays.
		/// </summary>
		public float xMin { get { return x; } }
		public float yMin { get { return y; } }
		public float xMax { get { return x + width; } }
		public float yMax { get { return y + height; } }

		public bool Contains(Vector2 p_point) { return p_point.x >= x && p_point.x < x + width && p_point.y >= y && p_point.y < y + height; }
		public bool Contains(Vector3 p_point) { return Contains((Vector2)p_point); }
	}

	public struct Bounds
	{
		Vector3 m_Center, m_Extents;

		public Bounds(Vector3 p_center, Vector3 p_size) { m_Center = p_center; m_Extents = p_size * 0.5f; }

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Extents * 2f; } set { m_Extents = value * 0.5f; } }
		public Vector3 extents { get { return m_Extents; } set { m_Extents = value; } }
		public Vector3 min { get { return m_Center - m_Extents; } set { SetMinMax(value, max); } }
		public Vector3 max { get { return m_Center + m_Extents; } set { SetMinMax(min, value); } }

		public void SetMinMax(Vector3 p_min, Vector3 p_max)
		{
			m_Extents = (p_max - p_min) * 0.5f;
			m_Center = p_min + m_Extents;
		}

		public bool Contains(Vector3 p_point)
		{
			Vector3 lo = min, hi = max;
			return p_point.x >= lo.x && p_point.x <= hi.x && p_point.y >= lo.y && p_point.y <= hi.y && p_point.z >= lo.z && p_point.z <= hi.z;
		}

		public float SqrDistance(Vector3 p_point)
		{
			Vector3 lo = min, hi = max;
			Vector3 c = new Vector3(Mathf.Clamp(p_point.x, lo.x, hi.x), Mathf.Clamp(p_point.y, lo.y, hi.y), Mathf.Clamp(p_point.z, lo.z, hi.z));
			return (p_point - c).sqrMagnitude;
		}

		public void Encapsulate(Vector3 p_point) { SetMinMax(Vector3.Min(min, p_point), Vector3.Max(max, p_point)); }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		public const float Infinity = float.PositiveInfinity;
		public const float Epsilon = float.Epsilon;

		public static float Abs(float p_f) { return Math.Abs(p_f); }
		public static int Abs(int p_i) { return Math.Abs(p_i); }
		public static float Min(float p_a, float p_b) { return Math.Min(p_a, p_b); }
		public static int Min(int p_a, int p_b) { return Math.Min(p_a, p_b); }
		public static float Max(float p_a, float p_b) { return Math.Max(p_a, p_b); }
		public static int Max(int p_a, int p_b) { return Math.Max(p_a, p_b); }
		public static float Clamp(float p_v, float p_min, float p_max) { return p_v < p_min ? p_min : p_v > p_max ? p_max : p_v; }
		public static int Clamp(int p_v, int p_min, int p_max) { return p_v < p_min ? p_min : p_v > p_max ? p_max : p_v; }
		public static float Clamp01(float p_v) { return Clamp(p_v, 0f, 1f); }
		public static float Lerp(float p_a, float p_b, float p_t) { return p_a + (p_b - p_a) * Clamp01(p_t); }
		public static float Ceil(float p_f) { return (float)Math.Ceiling(p_f); }
		public static float Floor(float p_f) { return (float)Math.Floor(p_f); }
		public static float Round(float p_f) { return (float)Math.Round(p_f); }
		public static int CeilToInt(float p_f) { return (int)Math.Ceiling(p_f); }
		public static int FloorToInt(float p_f) { return (int)Math.Floor(p_f); }
		public static int RoundToInt(float p_f) { return (int)Math.Round(p_f); }
		public static float Sqrt(float p_f) { return (float)Math.Sqrt(p_f); }
		public static float Pow(float p_f, float p_p) { return (float)Math.Pow(p_f, p_p); }
		public static float Sin(float p_f) { return (float)Math.Sin(p_f); }
		public static float Cos(float p_f) { return (float)Math.Cos(p_f); }
		public static float Atan2(float p_y, float p_x) { return (float)Math.Atan2(p_y, p_x); }
		public static float Sign(float p_f) { return p_f >= 0f ? 1f : -1f; }
		/// <summary>
		/// The tolerance is never below 1e-6, so 1e-7 and 5e-7 count as equal. Unity scales the
		/// tolerance down with the values, floored at eight times float.Epsilon, so it tells them
		/// apart.
		/// </summary>
		public static bool Approximately(float p_a, float p_b) { return Math.Abs(p_a - p_b) < 1e-6f * Math.Max(1f, Math.Max(Math.Abs(p_a), Math.Abs(p_b))); }
		public static float Repeat(float p_t, float p_length) { return p_t - Floor(p_t / p_length) * p_length; }
		public static float PingPong(float p_t, float p_length) { p_t = Repeat(p_t, p_length * 2f); return p_length - Math.Abs(p_t - p_length); }
		public static float MoveTowards(float p_current, float p_target, float p_maxDelta) { return Math.Abs(p_target - p_current) <= p_maxDelta ? p_target : p_current + Sign(p_target - p_current) * p_maxDelta; }
	}

	/// <summary>Seeded afresh at each start, so a run is the same every time.</summary>
	public static class Random
	{
		/// <summary>
		/// The fixed seed 0 makes every run draw the same numbers, unlike Unity, which starts from
		/// a different seed each run.
		/// </summary>
		internal static System.Random s_Random = new System.Random(0);

		/// <summary>
		/// NextDouble stays below 1, so value and the float Range normally fall short of their
		/// upper end, unlike Unity, where both ends are inclusive.
		/// </summary>
		public static float value { get { return (float)s_Random.NextDouble(); } }

		public static int Range(int p_min, int p_max) { return p_max <= p_min ? p_min : s_Random.Next(p_min, p_max); }

		public static float Range(float p_min, float p_max) { return p_min + (float)s_Random.NextDouble() * (p_max - p_min); }
	}
}

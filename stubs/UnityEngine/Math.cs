// Plain stand-in for the Unity engine: only what DallaVo, its example and tests call.
using System;

namespace UnityEngine
{
	/// <summary>2D vector.</summary>
	public struct Vector2
	{
		public float x, y;
		public static Vector2 zero => default;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static float Distance(Vector2 a, Vector2 b)
		{
			Vector2 d = a - b;
			return MathF.Sqrt(d.x * d.x + d.y * d.y);
		}

		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	/// <summary>3D vector.</summary>
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	}

	/// <summary>4D vector.</summary>
	public struct Vector4
	{
		public float x, y, z, w;

		public Vector4(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}
	}

	/// <summary>Float maths.</summary>
	public static class Mathf
	{
		public const float Rad2Deg = 180f / MathF.PI;
		public static int Min(int a, int b) => Math.Min(a, b);
		public static float Abs(float f) => MathF.Abs(f);
		public static float Atan2(float y, float x) => MathF.Atan2(y, x);

		public static float DeltaAngle(float current, float target)
		{
			// The difference is reduced with %, so a difference of exactly -180 stays -180 here,
			// while Unity's DeltaAngle wraps into 0..360 first and returns 180.
			float d = (target - current) % 360f;
			return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
		}
	}

	/// <summary>Axis-aligned rectangle.</summary>
	public struct Rect
	{
		float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public bool Contains(Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
	}
}

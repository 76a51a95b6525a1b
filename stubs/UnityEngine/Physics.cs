// Plain stand-in for the Unity engine: only what DallaVo, its example and tests call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Looks along +z; world units are pixels.</summary>
	public class Camera : Component
	{
		static readonly List<Camera> cameras = new List<Camera>();

		public Camera()
		{
			cameras.Add(this);
		}

		public static Camera main => cameras.Find(c => c);
		public Ray ScreenPointToRay(Vector3 screenPoint) => new Ray(transform.position + new Vector3(screenPoint.x, screenPoint.y, 0), new Vector3(0, 0, 1));
	}

	/// <summary>Axis-aligned box in world space.</summary>
	public class Collider : Component
	{
		internal static readonly List<Collider> all = new List<Collider>();
		public Vector3 center, size;

		public Collider()
		{
			all.Add(this);
		}
	}

	/// <summary>Ray casts against colliders.</summary>
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			Vector3 o = ray.origin, d = ray.direction;
			float len = MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z), near = 0, far = 0;
			bool Slab(float p, float v, float c, float s)
			{
				float a = c - s / 2 - p, b = c + s / 2 - p;
				if (v == 0)
				{
					return a <= 0 && b >= 0;
				}
				near = MathF.Max(near, MathF.Min(a / v, b / v));
				far = MathF.Min(far, MathF.Max(a / v, b / v));
				return near <= far;
			}
			hitInfo = default;
			foreach (Collider c in Collider.all)
			{
				near = 0;
				far = float.PositiveInfinity;
				if (c && (layerMask & (1 << c.gameObject.layer)) != 0 && Slab(o.x, d.x, c.center.x, c.size.x) && Slab(o.y, d.y, c.center.y, c.size.y) && Slab(o.z, d.z, c.center.z, c.size.z) && near * len <= maxDistance && (hitInfo.collider == null || near * len < hitInfo.distance))
				{
					hitInfo = new RaycastHit { collider = c, point = new Vector3(o.x + d.x * near, o.y + d.y * near, o.z + d.z * near), distance = near * len };
				}
			}
			return hitInfo.collider != null;
		}
	}

	/// <summary>What a ray cast hit.</summary>
	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	/// <summary>Half-line from origin along direction.</summary>
	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction;
		}
	}

	/// <summary>Bit mask of layers.</summary>
	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
	}

	/// <summary>Carries lightmap settings.</summary>
	public class MeshRenderer : Component
	{
		public int lightmapIndex;
		public Vector4 lightmapScaleOffset;

		// Nothing is rendered here, so there is no renderer to rebuild: a no-op.
		public void UpdateGIMaterials()
		{
		}
	}
}

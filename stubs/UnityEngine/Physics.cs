// Stand-in of the Unity engine (headless): Collider, BoxCollider, Rigidbody, Physics, Collision. No physics simulation: bodies stay at rest; rays hit the enabled box colliders of active objects.
namespace UnityEngine
{
	public class Collider : Component
	{
		bool m_Enabled = true;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		internal virtual Bounds localBounds { get { return new Bounds(Vector3.zero, Vector3.zero); } }
		public Bounds bounds { get { return Renderer.WorldBounds(transform, localBounds); } }

		// Distance along the ray to where it enters this collider; false if it misses or starts inside.
		internal virtual bool RayEnter(Ray ray, out float distance, out Vector3 normal) { distance = 0f; normal = Vector3.zero; return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override Bounds localBounds { get { return new Bounds(center, size); } }

		// Slab test in the box's frame (rotation only, so distances stay world distances); scale goes into the half extents.
		internal override bool RayEnter(Ray ray, out float distance, out Vector3 normal)
		{
			distance = 0f; normal = Vector3.zero;
			Quaternion rot = transform.rotation, inv = Quaternion.Inverse(rot);
			Vector3 s = transform.lossyScale;
			Vector3 o = inv * (ray.origin - transform.TransformPoint(center)), d = inv * ray.direction;
			float[] oa = { o.x, o.y, o.z }, da = { d.x, d.y, d.z };
			float[] ha = { Mathf.Abs(size.x * s.x) * 0.5f, Mathf.Abs(size.y * s.y) * 0.5f, Mathf.Abs(size.z * s.z) * 0.5f };
			float tIn = float.NegativeInfinity, tOut = float.PositiveInfinity;
			int axis = -1; float sign = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(da[i]) < 1e-8f)
				{
					if (oa[i] < -ha[i] || oa[i] > ha[i]) return false;
					continue;
				}
				float t1 = (-ha[i] - oa[i]) / da[i], t2 = (ha[i] - oa[i]) / da[i];
				float n = -1f;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; n = 1f; }
				if (t1 > tIn) { tIn = t1; axis = i; sign = n; }
				if (t2 < tOut) tOut = t2;
				if (tIn > tOut) return false;
			}
			if (axis < 0 || tIn < 0f) return false;
			distance = tIn;
			normal = rot * new Vector3(axis == 0 ? sign : 0f, axis == 1 ? sign : 0f, axis == 2 ? sign : 0f);
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }

		// Nothing moves without a simulation, so a body is always at rest.
		public bool IsSleeping() { return true; }
		public void WakeUp() { }
	}

	public class Collision
	{
		public Vector3 relativeVelocity { get; internal set; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;

		// The nearest enabled collider of an active object on a layer of the mask.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default(RaycastHit);
			bool found = false;
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				float dist; Vector3 normal;
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0 || !c.RayEnter(ray, out dist, out normal)) continue;
				if (dist > maxDistance || (found && dist >= hitInfo.distance)) continue;
				found = true;
				hitInfo = new RaycastHit { point = ray.GetPoint(dist), normal = normal, distance = dist, collider = c };
			}
			return found;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		}

		// Sweeps are not simulated.
		public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return new RaycastHit[0];
		}
	}
}

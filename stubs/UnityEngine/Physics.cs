// Stand-in for the Unity engine (rigidbodies, colliders, joints, collisions, Physics2D and Physics queries).
// There is no simulator: bodies that are not kinematic move by their velocity each frame, queries are computed
// against the colliders' bounds, and contacts are raised by the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity, mass = 1f, gravityScale = 1f;
		public bool isKinematic;
		[NonSerialized] bool sleeping;
		public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			if (isKinematic) return;
			velocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
			sleeping = false;
		}
		public void AddForceAtPosition(Vector2 force, Vector2 position) { AddForceAtPosition(force, position, ForceMode2D.Force); }
		public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode)
		{
			if (isKinematic) return;
			AddForce(force, mode);
			Vector2 arm = position - (Vector2)transform.position;
			AddTorque((arm.x * force.y - arm.y * force.x) * Mathf.Rad2Deg, mode);
		}
		public void AddTorque(float torque) { AddTorque(torque, ForceMode2D.Force); }
		public void AddTorque(float torque, ForceMode2D mode)
		{
			if (isKinematic) return;
			angularVelocity += torque / mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
			sleeping = false;
		}
		public void WakeUp() { sleeping = false; }
		internal void Move(float dt)
		{
			if (isKinematic || sleeping) return;
			transform.position += (Vector3)(velocity * dt);
			if (angularVelocity != 0f) transform.Rotate(0f, 0f, angularVelocity * dt, Space.World);
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1f;
		public bool isKinematic;
		public int solverIterationCount = 6;
		[NonSerialized] bool sleeping;
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			velocity += Change(force, mode);
			sleeping = false;
		}
		public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }
		Vector3 Change(Vector3 f, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Impulse: return f / mass;
				case ForceMode.VelocityChange: return f;
				case ForceMode.Acceleration: return f * Time.fixedDeltaTime;
				default: return f / mass * Time.fixedDeltaTime;
			}
		}
		public void AddTorque(float x, float y, float z, ForceMode mode) { AddTorque(new Vector3(x, y, z), mode); }
		public void AddTorque(Vector3 torque, ForceMode mode) { if (!isKinematic) { angularVelocity += Change(torque, mode); sleeping = false; } }
		public void WakeUp() { sleeping = false; }
		public void Sleep() { sleeping = true; velocity = Vector3.zero; angularVelocity = Vector3.zero; }
		public bool IsSleeping() { return sleeping || velocity.sqrMagnitude < 1e-4f && angularVelocity.sqrMagnitude < 1e-4f; }
		internal void Move(float dt)
		{
			if (isKinematic || sleeping) return;
			transform.position += velocity * dt;
			if (angularVelocity != Vector3.zero) transform.Rotate(angularVelocity * Mathf.Rad2Deg * dt, Space.World);
		}
	}

	// Colliders are boxes around the transform: position, and size scaled by the transform's scale.
	public class Collider2D : Component
	{
		public bool enabled = true;
		internal virtual Vector2 Size { get { return Vector2.one; } }
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Math.Abs(Size.x * s.x), Math.Abs(Size.y * s.y), 0f));
			}
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override Vector2 Size { get { return size; } }
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		internal virtual Vector3 Size { get { return Vector3.one; } }
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Math.Abs(Size.x * s.x), Math.Abs(Size.y * s.y), Math.Abs(Size.z * s.z)));
			}
		}
	}

	public class BoxCollider : Collider { }

	public class SphereCollider : Collider { }

	// Joints are data: what they connect.
	public class DistanceJoint2D : Component
	{
		public Rigidbody2D connectedBody;
		public bool collideConnected;
		public float distance = 1f;
	}
	public class FixedJoint : Component
	{
		public Rigidbody connectedBody;
	}

	public struct ContactPoint2D
	{
		public Vector2 point;
	}

	public class Collision2D
	{
		public GameObject gameObject;
		public Collider2D collider;
		public Rigidbody2D rigidbody;
		public Vector2 relativeVelocity;
		public ContactPoint2D[] contacts;
	}

	public class Collision
	{
		public GameObject gameObject;
		public Collider collider;
		public Rigidbody rigidbody;
		public Vector3 impactForceSum;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public float distance;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	public static class Physics2D
	{
		// All layers but Ignore Raycast.
		const int DefaultRaycastLayers = -5;

		static IEnumerable<Collider2D> Colliders(int mask)
		{
			foreach (GameObject go in Host.SceneObjects())
				if (go.activeInHierarchy && (mask & (1 << go.layer)) != 0)
					foreach (Collider2D c in go.GetComponents<Collider2D>())
						if (c.enabled) yield return c;
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) { return OverlapCircleAll(point, radius, DefaultRaycastLayers); }
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
		{
			var list = new List<Collider2D>();
			foreach (Collider2D c in Colliders(layerMask))
			{
				Bounds b = c.bounds;
				float dx = Math.Max(b.min.x - point.x, Math.Max(0f, point.x - b.max.x));
				float dy = Math.Max(b.min.y - point.y, Math.Max(0f, point.y - b.max.y));
				if (dx * dx + dy * dy <= radius * radius) list.Add(c);
			}
			return list.ToArray();
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			RaycastHit2D[] all = RaycastAll(origin, direction, distance, layerMask);
			return all.Length > 0 ? all[0] : new RaycastHit2D();
		}
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance) { return RaycastAll(origin, direction, distance, DefaultRaycastLayers); }
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			var hits = new List<RaycastHit2D>();
			Vector3 dir = ((Vector3)direction).normalized;
			foreach (Collider2D c in Colliders(layerMask))
			{
				float d;
				Bounds b = c.bounds;
				b.extents = new Vector3(b.extents.x, b.extents.y, 1e6f);
				if (Query.Ray(b, origin, dir, distance, out d))
					hits.Add(new RaycastHit2D { collider = c, distance = d, point = (Vector3)origin + dir * d});
			}
			hits.Sort((a, h) => a.distance.CompareTo(h.distance));
			return hits.ToArray();
		}
	}

	public static class Physics
	{
		// All layers but Ignore Raycast.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			const int layerMask = -5;
			hitInfo = new RaycastHit();
			bool found = false;
			Vector3 dir = direction.normalized;
			foreach (GameObject go in Host.SceneObjects())
			{
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (Collider c in go.GetComponents<Collider>())
				{
					float d;
					// As in Unity, a 3D ray does not detect a collider it starts inside.
					if (c.enabled && !c.bounds.Contains(origin) && Query.Ray(c.bounds, origin, dir, distance, out d) && (!found || d < hitInfo.distance))
					{
						found = true;
						hitInfo = new RaycastHit { collider = c, distance = d };
					}
				}
			}
			return found;
		}
	}

	static class Query
	{
		// Slab test: a ray that starts inside the box hits it at distance 0.
		internal static bool Ray(Bounds b, Vector3 o, Vector3 d, float maxDistance, out float distance)
		{
			float tmin = 0f, tmax = maxDistance;
			for (int i = 0; i < 3; i++)
			{
				float min = b.min[i], max = b.max[i];
				if (Math.Abs(d[i]) < 1e-8f) { if (o[i] < min || o[i] > max) { distance = 0f; return false; } continue; }
				float t1 = (min - o[i]) / d[i], t2 = (max - o[i]) / d[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
				if (tmin > tmax) { distance = 0f; return false; }
			}
			distance = tmin;
			return true;
		}
	}
}

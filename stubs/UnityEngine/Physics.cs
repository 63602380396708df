// Stand-in for the Unity engine's physics: every collider is an axis-aligned box, a rigidbody moves
// by gravity, forces and drag and is pushed out of static solids, and touching pairs get trigger and
// collision messages. No rotation physics; a body resting on a static solid slides to a stop.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force,
		Acceleration,
		Impulse,
		VelocityChange
	}

	public enum RigidbodyConstraints
	{
		None = 0,
		FreezeRotation = 112
	}

	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public class PhysicMaterial : Object
	{
		public PhysicMaterial(string name)
		{
			this.name = name;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;

		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public Collider collider;
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;

		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		/// <summary>
		/// Stored only: no step reads it, so sliding friction is always the fixed Friction constant
		/// and nothing bounces, whereas in Unity the material sets friction and bounciness.
		/// </summary>
		public PhysicMaterial sharedMaterial;

		protected abstract Vector3 Extents { get; }
		protected abstract Vector3 Offset { get; }

		public Bounds bounds
		{
			// Only the position and the collider's centre count, with no rotation or scale, and
			// the centre is added along world axes; in Unity bounds is the world-space box around
			// the collider after its transform's rotation and scale.
			get { return new Bounds(transform.position + Offset, Extents * 2); }
		}

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.gameObject.rigidbody;
					if (body != null)
						return body;
				}
				return null;
			}
		}

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			return bounds.ClosestPoint(position);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		protected override Vector3 Extents { get { return size / 2; } }
		protected override Vector3 Offset { get { return center; } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		protected override Vector3 Extents { get { return Vector3.one * radius; } }
		protected override Vector3 Offset { get { return center; } }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2;
		/// <summary>
		/// The axis the capsule lies along: 0 X, 1 Y, 2 Z.
		/// </summary>
		public int direction = 1;

		protected override Vector3 Offset { get { return center; } }

		protected override Vector3 Extents
		{
			get
			{
				Vector3 extents = Vector3.one * radius;
				extents[direction] = Math.Max(radius, height / 2);
				return extents;
			}
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float drag;
		public float angularDrag = 0.05f;
		public float mass = 1;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;

		private Vector3 acceleration;
		private bool moveRequested;
		private Vector3 movePosition;
		internal bool stepped;
		internal Vector3 stepStart;
		internal Vector3 stepVelocity;

		public Quaternion rotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			switch (mode)
			{
			case ForceMode.Force:
				acceleration += force / mass;
				break;
			case ForceMode.Acceleration:
				acceleration += force;
				break;
			case ForceMode.Impulse:
				velocity += force / mass;
				break;
			default:
				velocity += force;
				break;
			}
		}

		/// <summary>
		/// The position is ignored and no torque results, unlike Unity, which also turns the body
		/// by the torque the force gives about its centre of mass.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
		{
			AddForce(force, mode);
		}

		/// <summary>
		/// Pushes away from the position, falling off to nothing at the radius; the upwards modifier
		/// lowers the centre of the blast.
		/// </summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0, ForceMode mode = ForceMode.Force)
		{
			Vector3 away = transform.position - explosionPosition;
			if (away.magnitude > explosionRadius)
				return;
			float falloff = 1 - away.magnitude / explosionRadius;
			away.y += upwardsModifier;
			AddForce(away.normalized * explosionForce * falloff, mode);
		}

		public void MovePosition(Vector3 position)
		{
			moveRequested = true;
			movePosition = position;
		}

		public void MoveRotation(Quaternion rot)
		{
			transform.rotation = rot;
		}

		internal void Integrate(float dt)
		{
			if (moveRequested)
				transform.position = movePosition;
			moveRequested = false;
			if (!isKinematic)
			{
				if (useGravity)
					velocity += Physics.gravity * dt;
				velocity += acceleration * dt;
				velocity *= Math.Max(0, 1 - drag * dt);
				transform.position += velocity * dt;
			}
			acceleration = Vector3.zero;
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public const int AllLayers = ~0;
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		private const float Friction = 0.6f;

		private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		private static List<Collider> Active()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Engine.objects)
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component component in go.components)
				{
					Collider c = component as Collider;
					if (c != null && c.enabled && !c.destroyed)
						list.Add(c);
				}
			}
			return list;
		}

		internal static void Reset()
		{
			touching.Clear();
		}

		private static bool InMask(Collider c, int layerMask)
		{
			return (layerMask & (1 << c.gameObject.layer)) != 0;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		}

		/// <summary>
		/// The nearest box the ray enters within maxDistance; a box the ray starts inside is not hit.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			if (ray.direction.sqrMagnitude == 0)
				return false;
			float best = maxDistance;
			bool found = false;
			foreach (Collider c in Active())
			{
				if (!InMask(c, layerMask))
					continue;
				float distance;
				if (Enter(ray, c.bounds, out distance) && distance <= best)
				{
					best = distance;
					found = true;
					hitInfo.collider = c;
					hitInfo.distance = distance;
					hitInfo.point = ray.origin + ray.direction * distance;
				}
			}
			return found;
		}

		private static bool Enter(Ray ray, Bounds box, out float distance)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			distance = 0;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i], min = box.min[i], max = box.max[i];
				if (Math.Abs(d) < 1e-8f)
				{
					if (o < min || o > max)
						return false;
					continue;
				}
				float t1 = (min - o) / d, t2 = (max - o) / d;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = near;
			return near <= far && near > 0;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Active())
			{
				if (InMask(c, layerMask) && Vector3.Distance(c.bounds.ClosestPoint(position), position) <= radius)
					found.Add(c);
			}
			return found.ToArray();
		}

		private static bool Overlap(Bounds a, Bounds b, float margin)
		{
			for (int i = 0; i < 3; i++)
			{
				if (a.max[i] + margin < b.min[i] || b.max[i] + margin < a.min[i])
					return false;
			}
			return true;
		}

		/// <summary>
		/// One fixed step: bodies move, are pushed out of static solids, then pairs that began touching
		/// get OnTriggerEnter or OnCollisionEnter and pairs that parted get OnTriggerExit.
		/// </summary>
		internal static void Step(float dt)
		{
			List<Collider> colliders = Active();
			List<Collider> solids = colliders.FindAll(c => !c.isTrigger && c.attachedRigidbody == null);
			foreach (GameObject go in Engine.objects.ToArray())
			{
				Rigidbody body = go.activeInHierarchy ? go.rigidbody : null;
				if (body == null)
					continue;
				if (!body.stepped)
					body.stepStart = body.transform.position;
				body.stepped = true;
				body.Integrate(dt);
				if (!body.isKinematic)
				{
					foreach (Collider own in colliders)
					{
						if (!own.isTrigger && own.attachedRigidbody == body)
						{
							foreach (Collider solid in solids)
								PushOut(body, own, solid);
						}
					}
				}
				body.stepVelocity = (body.transform.position - body.stepStart) / dt;
				body.stepStart = body.transform.position;
			}

			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					// A non-trigger pair of two kinematic bodies still gets OnCollisionEnter here,
					// whereas Unity sends collision messages only when at least one of the pair
					// has a non-kinematic rigidbody.
					if ((ra == null && rb == null) || ReferenceEquals(ra, rb) || !Overlap(a.bounds, b.bounds, 0.001f))
						continue;
					now.Add((a, b));
					if (!touching.Contains((a, b)))
						entered.Add((a, b));
				}
			}
			touching.ExceptWith(now);
			HashSet<(Collider, Collider)> left = touching;
			touching = now;

			foreach ((Collider a, Collider b) in entered)
			{
				if (a.isTrigger || b.isTrigger)
				{
					Tell(a.gameObject, "OnTriggerEnter", b);
					Tell(b.gameObject, "OnTriggerEnter", a);
				}
				else
				{
					Tell(a.gameObject, "OnCollisionEnter", Contact(a, b));
					Tell(b.gameObject, "OnCollisionEnter", Contact(b, a));
				}
			}
			// Solid pairs that part get no message, and no pair ever gets a Stay message, whereas
			// Unity also sends OnCollisionExit, OnTriggerStay and OnCollisionStay.
			foreach ((Collider a, Collider b) in left)
			{
				if (a.isTrigger || b.isTrigger)
				{
					Tell(a.gameObject, "OnTriggerExit", b);
					Tell(b.gameObject, "OnTriggerExit", a);
				}
			}
		}

		/// <summary>
		/// Physics messages reach disabled scripts too, as in Unity.
		/// </summary>
		private static void Tell(GameObject go, string message, object argument)
		{
			if (!go.destroyed)
				Engine.SendToActive(go, message, argument);
		}

		private static Collision Contact(Collider self, Collider other)
		{
			Bounds a = self.bounds, b = other.bounds;
			Vector3 low = Vector3.Max(a.min, b.min), high = Vector3.Min(a.max, b.max);
			return new Collision
			{
				collider = other,
				relativeVelocity = Velocity(other) - Velocity(self),
				contacts = new ContactPoint[] { new ContactPoint { point = (low + high) / 2 } }
			};
		}

		/// <summary>
		/// How far the body really went in the last step, pushes and MovePosition included.
		/// </summary>
		private static Vector3 Velocity(Collider c)
		{
			Rigidbody body = c.attachedRigidbody;
			return body == null ? Vector3.zero : body.stepVelocity;
		}

		private static void PushOut(Rigidbody body, Collider own, Collider solid)
		{
			Bounds a = own.bounds, b = solid.bounds;
			int axis = -1;
			float least = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float overlap = Math.Min(a.max[i], b.max[i]) - Math.Max(a.min[i], b.min[i]);
				if (overlap <= 0)
					return;
				if (overlap < least)
				{
					least = overlap;
					axis = i;
				}
			}
			float sign = a.center[axis] >= b.center[axis] ? 1 : -1;
			Vector3 push = Vector3.zero;
			push[axis] = least * sign;
			body.transform.position += push;
			Vector3 v = body.velocity;
			if (v[axis] * sign < 0)
				v[axis] = 0;
			if (axis == 1 && sign > 0)
			{
				// resting on it: friction slows the slide by Friction * g each second
				Vector3 slide = new Vector3(v.x, 0, v.z);
				float speed = slide.magnitude;
				float slowed = Math.Max(0, speed - Friction * gravity.magnitude * Time.fixedDeltaTime);
				if (speed > 0)
					slide = slide * (slowed / speed);
				v = new Vector3(slide.x, v.y, slide.z);
			}
			body.velocity = v;
		}
	}
}

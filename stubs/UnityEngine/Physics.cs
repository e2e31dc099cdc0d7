// Stand-in for the engine's physics, kept plain: colliders are world boxes; a rigidbody moves by
// its velocity each fixed step (with gravity), is pushed out of other boxes along the shallowest
// axis on which the two were apart before the move (sharing the push with another moving body by
// their masses; slowing by friction on what it rests on), and both sides get collision messages.
// Rays and sphere casts test the boxes. Joints keep the values set on them and are not simulated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		/// <summary>
		/// The stub's physics never reads this material, and nothing bounces; Unity takes friction
		/// and bounciness from the materials of the two colliders.
		/// </summary>
		public PhysicMaterial material;
		int boxVersion = -1;
		Bounds box;
		internal int shapeVersion;

		internal override void added() { Physics.colliders.Add(this); fit(); }
		internal override void removed() { Physics.colliders.Remove(this); }

		internal virtual void fit() { }

		internal Mesh mesh()
		{
			MeshFilter f = GetComponent<MeshFilter>();
			return f == null ? null : f.mesh;
		}

		protected virtual Bounds localBox() { return new Bounds(Vector3.zero, Vector3.one); }

		protected virtual Bounds worldBox()
		{
			Bounds l = localBox();
			return Physics.worldBox(transform, l.center, l.size);
		}

		public Bounds bounds
		{
			get
			{
				int v = transform.version * 31 + shapeVersion;
				if (v != boxVersion)
				{
					box = worldBox();
					boxVersion = v;
				}
				return box;
			}
		}

		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.gameObject.rigidbody;
					if (r != null) return r;
				}
				return null;
			}
		}

		internal bool active { get { return enabled && !destroyed && !gameObject.destroyed; } }
	}

	public class BoxCollider : Collider
	{
		Vector3 _center, _size = Vector3.one;
		public Vector3 center { get { return _center; } set { _center = value; shapeVersion++; } }
		public Vector3 size { get { return _size; } set { _size = value; shapeVersion++; } }

		internal override void fit()
		{
			Mesh m = mesh();
			if (m != null) { center = m.bounds.center; size = m.bounds.size; }
		}

		protected override Bounds localBox() { return new Bounds(_center, _size); }
	}

	public class SphereCollider : Collider
	{
		Vector3 _center;
		float _radius = 0.5f;
		public Vector3 center { get { return _center; } set { _center = value; shapeVersion++; } }
		public float radius { get { return _radius; } set { _radius = value; shapeVersion++; } }

		internal override void fit()
		{
			Mesh m = mesh();
			if (m != null) { center = m.bounds.center; Vector3 e = m.bounds.extents; radius = Math.Max(e.x, Math.Max(e.y, e.z)); }
		}

		protected override Bounds localBox() { return new Bounds(_center, Vector3.one * _radius * 2); }
	}

	public class CapsuleCollider : Collider
	{
		Vector3 _center;
		float _radius = 0.5f, _height = 2;
		public Vector3 center { get { return _center; } set { _center = value; shapeVersion++; } }
		public float radius { get { return _radius; } set { _radius = value; shapeVersion++; } }
		public float height { get { return _height; } set { _height = value; shapeVersion++; } }

		internal override void fit()
		{
			Mesh m = mesh();
			if (m != null) { center = m.bounds.center; height = m.bounds.size.y; radius = Math.Max(m.bounds.extents.x, m.bounds.extents.z); }
		}

		// The box round the capsule's axis segment, grown by its radius: turning it about its axis
		// leaves the box as it is.
		protected override Bounds worldBox()
		{
			Vector3 s = transform.lossyScale;
			float r = _radius * Math.Max(Math.Abs(s.x), Math.Abs(s.z));
			float half = Math.Max(_height * Math.Abs(s.y) / 2 - r, 0);
			Vector3 c = transform.TransformPoint(_center), axis = transform.rotation * Vector3.up * half;
			Bounds b = new Bounds(c - axis, Vector3.zero);
			b.Encapsulate(c + axis);
			b.extents += Vector3.one * r;
			return b;
		}
	}

	public class MeshCollider : Collider
	{
		protected override Bounds localBox()
		{
			Mesh m = mesh();
			return m == null ? new Bounds(Vector3.zero, Vector3.zero) : m.bounds;
		}
	}

	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;

		internal override void added() { Physics.bodies.Add(this); }
		internal override void removed() { Physics.bodies.Remove(this); }

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

		/// <summary>
		/// The velocity changes at once here, so reading it right after the call already shows the
		/// force, unlike Unity, which gathers forces and applies them in the next physics step;
		/// Force and Acceleration are scaled by Time.deltaTime as it stands at the call.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			float dt = Time.deltaTime;
			if (mode == ForceMode.Force) velocity += force * (dt / mass);
			else if (mode == ForceMode.Acceleration) velocity += force * dt;
			else if (mode == ForceMode.Impulse) velocity += force / mass;
			else velocity += force;
		}

		/// <summary>
		/// The position is ignored in this stub: the force acts as if through the centre of mass
		/// and turns nothing, where Unity also adds the torque that the offset makes.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force); }

		/// <summary>
		/// The torque is divided by mass rather than by the inertia tensor as in Unity, and step
		/// never reads angularVelocity or angularDrag, so bodies in this stub never turn.
		/// </summary>
		public void AddTorque(Vector3 torque) { if (!isKinematic) angularVelocity += torque * (Time.deltaTime / mass); }

		internal float lifted;

		internal bool frozen(int axis) { return ((int)constraints & (2 << axis)) != 0; }
	}

	public class Joint : Component
	{
		public Vector3 anchor;
		public Vector3 axis = Vector3.right;
		public float breakForce = float.PositiveInfinity;
		public Rigidbody connectedBody;
	}

	public struct JointSpring
	{
		public float spring;
		public float damper;
		public float targetPosition;
	}

	public class HingeJoint : Joint
	{
		public JointSpring spring;
		public bool useSpring;
	}

	public class FixedJoint : Joint { }

	public class CharacterJoint : Joint { }

	public enum ConfigurableJointMotion { Locked = 0, Limited = 1, Free = 2 }

	public enum RotationDriveMode { XYAndZ = 0, Slerp = 1 }

	public enum JointDriveMode { None = 0, Position = 1, Velocity = 2, PositionAndVelocity = 3 }

	public struct JointDrive
	{
		public JointDriveMode mode;
		public float positionSpring;
		public float positionDamper;
		public float maximumForce;
	}

	public struct SoftJointLimit
	{
		public float limit;
		public float spring;
		public float damper;
	}

	public class ConfigurableJoint : Joint
	{
		public ConfigurableJointMotion xMotion = ConfigurableJointMotion.Free, yMotion = ConfigurableJointMotion.Free, zMotion = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion angularXMotion = ConfigurableJointMotion.Free, angularYMotion = ConfigurableJointMotion.Free, angularZMotion = ConfigurableJointMotion.Free;
		public SoftJointLimit linearLimit, lowAngularXLimit, highAngularXLimit, angularYLimit, angularZLimit;
		public RotationDriveMode rotationDriveMode;
		public JointDrive slerpDrive;
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		internal static List<Collider> colliders = new List<Collider>();
		internal static List<Rigidbody> bodies = new List<Rigidbody>();
		static HashSet<long> ignoredPairs = new HashSet<long>();
		static bool[,] ignoredLayers = new bool[32, 32];
		static Dictionary<long, Contact> contacts = new Dictionary<long, Contact>();
		const float touching = 0.005f, friction = 0.6f;

		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		class Contact
		{
			public GameObject a, b;
			public Collider ca, cb;
			public Vector3 point, normal;
		}

		static long key(Object a, Object b)
		{
			int x = Math.Min(a.GetInstanceID(), b.GetInstanceID()), y = Math.Max(a.GetInstanceID(), b.GetInstanceID());
			return ((long)x << 32) | (uint)y;
		}

		public static void IgnoreCollision(Collider a, Collider b) { IgnoreCollision(a, b, true); }

		public static void IgnoreCollision(Collider a, Collider b, bool ignore)
		{
			if (a == null || b == null) return;
			if (ignore) ignoredPairs.Add(key(a, b)); else ignoredPairs.Remove(key(a, b));
		}

		public static void IgnoreLayerCollision(int a, int b) { IgnoreLayerCollision(a, b, true); }

		public static void IgnoreLayerCollision(int a, int b, bool ignore) { ignoredLayers[a, b] = ignoredLayers[b, a] = ignore; }

		internal static Bounds worldBox(Transform t, Vector3 center, Vector3 size)
		{
			Vector3 e = size / 2;
			Bounds b = new Bounds(t.TransformPoint(center - e), Vector3.zero);
			for (int i = 1; i < 8; i++)
				b.Encapsulate(t.TransformPoint(center + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z)));
			return b;
		}

		static IEnumerable<Collider> live() { return colliders.Where(c => c.active).ToArray(); }

		// The entry distance of the ray into the box grown by radius, or -1; a ray that starts
		// inside a box does not hit it.
		static float enter(Ray ray, Bounds b, float radius, float maxDistance)
		{
			Vector3 lo = b.min - Vector3.one * radius, hi = b.max + Vector3.one * radius;
			float t0 = 0, t1 = maxDistance;
			bool inside = true;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i];
				if (o < lo[i] || o > hi[i]) inside = false;
				if (Math.Abs(d) < 1e-8f)
				{
					if (o < lo[i] || o > hi[i]) return -1;
					continue;
				}
				float a = (lo[i] - o) / d, c = (hi[i] - o) / d;
				if (a > c) { float s = a; a = c; c = s; }
				t0 = Math.Max(t0, a);
				t1 = Math.Min(t1, c);
				if (t0 > t1) return -1;
			}
			return inside ? -1 : t0;
		}

		static RaycastHit[] cast(Ray ray, float radius, float maxDistance)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			// A ray of finite length only reaches boxes that meet the box round it.
			bool bounded = !float.IsInfinity(maxDistance);
			Vector3 end = ray.origin + ray.direction * (bounded ? maxDistance : 0);
			Vector3 reachLo = new Vector3(Math.Min(ray.origin.x, end.x), Math.Min(ray.origin.y, end.y), Math.Min(ray.origin.z, end.z)) - Vector3.one * radius;
			Vector3 reachHi = new Vector3(Math.Max(ray.origin.x, end.x), Math.Max(ray.origin.y, end.y), Math.Max(ray.origin.z, end.z)) + Vector3.one * radius;
			foreach (Collider c in colliders)
			{
				if (!c.active || c.gameObject.layer == 2) continue;
				Bounds box = c.bounds;
				if (bounded)
				{
					Vector3 bl = box.min, bh = box.max;
					if (bh.x < reachLo.x || bl.x > reachHi.x || bh.y < reachLo.y || bl.y > reachHi.y || bh.z < reachLo.z || bl.z > reachHi.z) continue;
				}
				float t = enter(ray, box, radius, maxDistance);
				if (t >= 0) hits.Add(new RaycastHit { collider = c, point = ray.origin + ray.direction * t, distance = t });
			}
			return hits.ToArray();
		}

		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			RaycastHit[] hits = cast(ray, 0, float.PositiveInfinity);
			hit = hits.OrderBy(h => h.distance).FirstOrDefault();
			return hits.Length > 0;
		}

		public static RaycastHit[] RaycastAll(Ray ray) { return cast(ray, 0, float.PositiveInfinity); }

		public static RaycastHit[] RaycastAll(Ray ray, float distance) { return cast(ray, 0, distance); }

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance) { return cast(new Ray(origin, direction), 0, distance); }

		public static RaycastHit[] SphereCastAll(Ray ray, float radius) { return cast(ray, radius, float.PositiveInfinity); }

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return live().Where(c =>
			{
				Bounds b = c.bounds;
				Vector3 lo = b.min, hi = b.max, d = Vector3.zero;
				for (int i = 0; i < 3; i++) d[i] = Math.Max(0, Math.Max(lo[i] - position[i], position[i] - hi[i]));
				return d.magnitude <= radius;
			}).ToArray();
		}

		// The sides (a bit for each axis and sign) on which a body rests against what does not
		// move, or against a body held so: of the last step and of this one so far.
		static Dictionary<Rigidbody, int> heldBefore = new Dictionary<Rigidbody, int>(), heldNow = new Dictionary<Rigidbody, int>();

		static int bit(int axis, float sign) { return 1 << (axis * 2 + (sign > 0 ? 1 : 0)); }

		static int holds(Dictionary<Rigidbody, int> sides, Rigidbody r)
		{
			int h;
			return sides.TryGetValue(r, out h) ? h : 0;
		}

		static bool held(Rigidbody r, int axis, float sign) { return ((holds(heldBefore, r) | holds(heldNow, r)) & bit(axis, sign)) != 0; }

		static bool ignored(Collider a, Collider b)
		{
			return ignoredLayers[a.gameObject.layer, b.gameObject.layer] || ignoredPairs.Contains(key(a, b));
		}

		// One fixed step: move the bodies, push them out of what they overlap, and send the
		// collision messages for contacts that began or ended.
		internal static void step(float dt)
		{
			Rigidbody[] moving = bodies.Where(r => !r.destroyed && !r.gameObject.destroyed && !r.isKinematic).ToArray();
			Dictionary<Rigidbody, Vector3> start = new Dictionary<Rigidbody, Vector3>();
			foreach (Rigidbody r in moving)
			{
				start[r] = r.transform.position;
				Vector3 v = r.velocity;
				r.lifted = Math.Max(0, v.y);
				if (r.useGravity) v += gravity * dt;
				if (r.drag > 0) v *= Math.Max(0, 1 - r.drag * dt);
				for (int i = 0; i < 3; i++) if (r.frozen(i)) v[i] = 0;
				r.velocity = v;
				r.transform.position += v * dt;
			}

			Collider[] all = live().ToArray();
			Rigidbody[] bodyOf = all.Select(c => c.attachedRigidbody).ToArray();
			Vector3[] lo = all.Select(c => c.bounds.min).ToArray(), hi = all.Select(c => c.bounds.max).ToArray();
			HashSet<Rigidbody> movingSet = new HashSet<Rigidbody>(moving), rubbed = new HashSet<Rigidbody>();
			Dictionary<long, Contact> now = new Dictionary<long, Contact>();
			foreach (Rigidbody r in moving)
			{
				if (r.destroyed) continue;
				for (int ci = 0; ci < all.Length; ci++)
				{
					if (bodyOf[ci] != r) continue;
					Collider c = all[ci];
					for (int oi = 0; oi < all.Length; oi++)
					{
						if (bodyOf[oi] == r) continue;
						Bounds a = c.bounds;
						if (bodyOf[oi] != null && movingSet.Contains(bodyOf[oi])) { lo[oi] = all[oi].bounds.min; hi[oi] = all[oi].bounds.max; }
						Vector3 amin = a.min, amax = a.max, bmin = lo[oi], bmax = hi[oi];
						if (amax.x < bmin.x - touching || bmax.x < amin.x - touching || amax.y < bmin.y - touching
							|| bmax.y < amin.y - touching || amax.z < bmin.z - touching || bmax.z < amin.z - touching) continue;
						Collider o = all[oi];
						if (ignored(c, o)) continue;
						Rigidbody other = bodyOf[oi] != null && movingSet.Contains(bodyOf[oi]) ? bodyOf[oi] : null;
						// Where each box was before the step's move: the push goes along an axis
						// on which the two were apart then, the shallowest of those.
						Vector3 back = start[r] - r.transform.position - (other != null ? start[other] - other.transform.position : Vector3.zero);
						Vector3 depth = Vector3.zero;
						bool[] apart = new bool[3];
						for (int i = 0; i < 3; i++)
						{
							depth[i] = Math.Min(amax[i] - bmin[i], bmax[i] - amin[i]);
							apart[i] = amax[i] + back[i] <= bmin[i] + touching || bmax[i] <= amin[i] + back[i] + touching;
						}
						int axis = -1;
						for (int i = 0; i < 3; i++)
							if (!r.frozen(i) && (axis < 0 || (apart[i] && !apart[axis]) || (apart[i] == apart[axis] && depth[i] < depth[axis]))) axis = i;
						if (axis < 0) continue;
						Vector3 normal = Vector3.zero;
						normal[axis] = (amin[axis] + amax[axis]) < (bmin[axis] + bmax[axis]) ? -1 : 1;
						// Two moving bodies share the push by their masses, the lighter giving way
						// more, and meet at the velocity that keeps their momentum; a body held by a
						// joint, or on that side by what does not move, gives no way.
						bool otherGives = other != null && !other.frozen(axis) && other.GetComponent<Joint>() == null && !held(other, axis, -normal[axis]);
						float share = !otherGives ? 1 : r.GetComponent<Joint>() != null || held(r, axis, normal[axis]) ? 0 : other.mass / (r.mass + other.mass);
						if (share == 1) heldNow[r] = holds(heldNow, r) | bit(axis, -normal[axis]);
						if (depth[axis] > 0)
						{
							r.transform.position += normal * depth[axis] * share;
							if (other != null) other.transform.position -= normal * depth[axis] * (1 - share);
						}
						Vector3 v = r.velocity, ov = other != null ? other.velocity : Vector3.zero;
						if ((v[axis] - ov[axis]) * normal[axis] < 0)
						{
							v[axis] = v[axis] * (1 - share) + ov[axis] * share;
							if (other != null) { ov[axis] = v[axis]; other.velocity = ov; }
						}
						// Resting on something, the body slows sideways by friction (0.6, the
						// engine's default material) on its weight less what lifted it this step,
						// once a step however many things it rests on.
						if (axis == 1 && normal.y > 0 && rubbed.Add(r))
						{
							Vector3 side = new Vector3(v.x, 0, v.z);
							float slow = Math.Min(side.magnitude, friction * Math.Max(0, -gravity.y * dt - r.lifted));
							if (slow > 0) v -= side.normalized * slow;
						}
						r.velocity = v;
						Vector3 from = Vector3.zero, to = Vector3.zero;
						for (int i = 0; i < 3; i++) { from[i] = Math.Max(amin[i], bmin[i]); to[i] = Math.Min(amax[i], bmax[i]); }
						GameObject oa = r.gameObject, ob = bodyOf[oi] != null ? bodyOf[oi].gameObject : o.gameObject;
						long k = key(oa, ob);
						if (!now.ContainsKey(k))
							now[k] = new Contact { a = oa, b = ob, ca = c, cb = o, point = (from + to) / 2, normal = normal };
					}
				}
			}

			// Only enter and exit messages are sent; Unity also sends OnCollisionStay on each step
			// while a contact lasts, which this stub never does.
			foreach (KeyValuePair<long, Contact> p in now)
				if (!contacts.ContainsKey(p.Key)) send(p.Value, "OnCollisionEnter");
			foreach (KeyValuePair<long, Contact> p in contacts)
				if (!now.ContainsKey(p.Key)) send(p.Value, "OnCollisionExit");
			contacts = now;
			heldBefore = heldNow;
			heldNow = new Dictionary<Rigidbody, int>();
		}

		static void send(Contact c, string message)
		{
			if (c.a.destroyed || c.b.destroyed) return;
			Host.message(c.a, message, new Collision { collider = c.cb, contacts = new[] { new ContactPoint { point = c.point, normal = c.normal } } });
			Host.message(c.b, message, new Collision { collider = c.ca, contacts = new[] { new ContactPoint { point = c.point, normal = -c.normal } } });
		}
	}
}

// Stand-in for the Unity 3 engine's physics, plainly: rigidbodies with velocity, gravity and drag; colliders as
// boxes around their bounds that push dynamic bodies out and send trigger and collision messages; raycasts against
// those bounds; CharacterController.Move; legacy particle emitters whose particles move and hit colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody
		{
			get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
		}
		internal override void EngineAdded() { Physics.s_All.Add(this); }
		internal override void OnDestroyInternal() { Physics.s_All.Remove(this); }
		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalExtents { get { return new Vector3(0.5f, 0.5f, 0.5f); } }
		// world bounds: the local box turned by the rotation and scaled
		internal void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 c = transform.TransformPoint(LocalCenter), e = Vector3.Scale(LocalExtents, transform.lossyScale);
			Quaternion q = transform.rotation;
			Vector3 ax = q * new Vector3(e.x, 0, 0), ay = q * new Vector3(0, e.y, 0), az = q * new Vector3(0, 0, e.z);
			Vector3 w = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
			min = c - w; max = c + w;
		}
	}
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalExtents { get { return size * 0.5f; } }
	}
	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override Vector3 LocalCenter { get { return center; } }
		/// <summary>
		/// Each axis of the radius is scaled on its own by lossyScale, so the box stretches under a
		/// non-uniform scale, where Unity scales a sphere's radius by the largest axis.
		/// </summary>
		internal override Vector3 LocalExtents { get { return new Vector3(radius, radius, radius); } }
	}
	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2f;
		internal override Vector3 LocalCenter { get { return center; } }
		/// <summary>
		/// There is no direction field, so the capsule always lies along local Y; Unity lets it lie
		/// along X, Y or Z, with Y as the default.
		/// </summary>
		internal override Vector3 LocalExtents { get { return new Vector3(radius, height * 0.5f, radius); } }
	}
	/// <summary>
	/// No mesh is read: a MeshCollider is the base unit box scaled by its transform, where Unity
	/// collides against the mesh itself.
	/// </summary>
	public class MeshCollider : Collider { }

	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2f;
		/// <summary>
		/// isGrounded and velocity are writable fields here; in Unity both are read-only
		/// properties.
		/// </summary>
		public bool isGrounded;
		public Vector3 velocity;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalExtents { get { return new Vector3(radius, height * 0.5f, radius); } }
		// moves by motion, stopped by the solid colliders in the way
		public CollisionFlags Move(Vector3 motion)
		{
			// The body jumps the whole way at once and is then pushed out, so a fast move can pass
			// through a thin collider, unlike Unity's swept move; no OnControllerColliderHit is
			// sent, which Unity sends during Move.
			Vector3 before = transform.position;
			transform.position = before + motion;
			CollisionFlags flags = CollisionFlags.None;
			foreach (Collider other in Physics.Colliders())
			{
				if (other == this || other.isTrigger || other.transform.IsChildOf(transform) || Physics.Ignored(this, other)) continue;
				Vector3 push;
				if (Physics.Overlap(this, other, out push))
				{
					transform.position += push;
					if (push.y > 0) flags |= CollisionFlags.Below; else if (push.y < 0) flags |= CollisionFlags.Above; else flags |= CollisionFlags.Sides;
				}
			}
			isGrounded = (flags & CollisionFlags.Below) != 0;
			velocity = Time.deltaTime > 0 ? (transform.position - before) / Time.deltaTime : Vector3.zero;
			return flags;
		}
	}
	[Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class Rigidbody : Component
	{
		public Vector3 angularVelocity;
		Vector3 m_Velocity;
		// as Unity does, a velocity that is not a number is refused (Unity logs "rigidbody.velocity assign attempt ... is not valid")
		public Vector3 velocity
		{
			get { return m_Velocity; }
			set { if (!float.IsNaN(value.x + value.y + value.z)) m_Velocity = value; }
		}
		public bool useGravity = true, isKinematic, freezeRotation;
		public float mass = 1f, drag, angularDrag = 0.05f;
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			float dt = Time.fixedDeltaTime, m = Math.Max(mass, 1e-4f);
			// Every mode changes velocity at once here; Unity gathers forces and applies them at
			// the next physics step, so velocity read right after AddForce differs.
			switch (mode)
			{
				case ForceMode.Force: velocity += force * (dt / m); break;
				case ForceMode.Acceleration: velocity += force * dt; break;
				case ForceMode.Impulse: velocity += force / m; break;
				default: velocity += force; break;
			}
		}
		/// <summary>
		/// Does nothing, as bodies here never sleep; Unity wakes a sleeping body.
		/// </summary>
		public void WakeUp() { }
		internal void Integrate(float dt)
		{
			if (isKinematic) return;
			if (useGravity) velocity += Physics.gravity * dt;
			velocity *= Math.Max(0f, 1f - drag * dt);
			transform.position += velocity * dt;
			if (!freezeRotation && angularVelocity.sqrMagnitude > 0)
			{
				angularVelocity *= Math.Max(0f, 1f - angularDrag * dt);
				// Angular speed is not clamped here; Unity caps it at maxAngularVelocity, 7 by
				// default.
				transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
			}
		}
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
		public Collider thisCollider, otherCollider;
	}
	public class Collision
	{
		public Collider collider;
		public Rigidbody rigidbody;
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}
	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static readonly HashSet<long> s_Ignored = new HashSet<long>();
		static HashSet<long> s_Touching = new HashSet<long>();
		static readonly Dictionary<long, KeyValuePair<Collider, Collider>> s_Pairs = new Dictionary<long, KeyValuePair<Collider, Collider>>();

		static long Key(Collider a, Collider b)
		{
			int x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x;
		}
		internal static void Reset() { s_Ignored.Clear(); s_Touching.Clear(); s_Pairs.Clear(); }
		internal static bool Ignored(Collider a, Collider b) { return s_Ignored.Contains(Key(a, b)); }
		public static void IgnoreCollision(Collider a, Collider b) { IgnoreCollision(a, b, true); }
		public static void IgnoreCollision(Collider a, Collider b, bool ignore) { if (ignore) s_Ignored.Add(Key(a, b)); else s_Ignored.Remove(Key(a, b)); }

		internal static readonly List<Collider> s_All = new List<Collider>();
		internal static List<Collider> Colliders()
		{
			List<Collider> l = new List<Collider>();
			foreach (Collider c in s_All) if (c.enabled && c.gameObject.active && !c.gameObject.m_IsAsset && !c.m_Destroyed) l.Add(c);
			return l;
		}
		// the shortest move of a out of b, if they overlap
		internal static bool Overlap(Collider a, Collider b, out Vector3 push)
		{
			Vector3 amin, amax, bmin, bmax;
			a.Bounds(out amin, out amax); b.Bounds(out bmin, out bmax);
			push = Vector3.zero;
			if (amin == amax || bmin == bmax) return false; // a collider shrunk to a point touches nothing
			float best = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float l = bmax[i] - amin[i], r = amax[i] - bmin[i];
				if (l <= 0 || r <= 0) return false;
				if (l < best) { best = l; push = Vector3.zero; push[i] = l; }
				if (r < best) { best = r; push = Vector3.zero; push[i] = -r; }
			}
			return true;
		}

		internal static void Step()
		{
			float dt = Time.fixedDeltaTime;
			foreach (Object o in Host.Find(typeof(Rigidbody), false)) ((Rigidbody)o).Integrate(dt);
			List<Collider> all = Colliders();
			int n = all.Count;
			Vector3[] mins = new Vector3[n], maxs = new Vector3[n];
			Rigidbody[] bodies = new Rigidbody[n];
			for (int i = 0; i < n; i++) { all[i].Bounds(out mins[i], out maxs[i]); bodies[i] = all[i].attachedRigidbody; }
			HashSet<long> now = new HashSet<long>();
			List<KeyValuePair<Collider, Collider>> entered = new List<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < n; i++)
				for (int j = i + 1; j < n; j++)
				{
					Collider a = all[i], b = all[j];
					Rigidbody ra = bodies[i], rb = bodies[j];
					if ((ra == null && rb == null && !(a is CharacterController) && !(b is CharacterController)) || (ra != null && ra == rb)) continue;
					if (maxs[i].x <= mins[j].x || maxs[j].x <= mins[i].x || maxs[i].y <= mins[j].y || maxs[j].y <= mins[i].y || maxs[i].z <= mins[j].z || maxs[j].z <= mins[i].z) continue;
					Vector3 push;
					if (Ignored(a, b) || !Overlap(a, b, out push)) continue;
					long k = Key(a, b);
					now.Add(k);
					s_Pairs[k] = new KeyValuePair<Collider, Collider>(a, b);
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger) Resolve(a, ra, b, rb, push);
					if (!s_Touching.Contains(k)) entered.Add(new KeyValuePair<Collider, Collider>(a, b));
					else if (trigger) { Host.Send(a.gameObject, "OnTriggerStay", b); Host.Send(b.gameObject, "OnTriggerStay", a); }
				}
			foreach (KeyValuePair<Collider, Collider> p in entered)
			{
				Collider a = p.Key, b = p.Value;
				if (a.m_Destroyed || b.m_Destroyed) continue;
				if (a.isTrigger || b.isTrigger) { Host.Send(a.gameObject, "OnTriggerEnter", b); Host.Send(b.gameObject, "OnTriggerEnter", a); }
				else { Host.Send(a.gameObject, "OnCollisionEnter", Hit(a, b)); Host.Send(b.gameObject, "OnCollisionEnter", Hit(b, a)); }
			}
			// Only trigger pairs get an exit message; this stub never sends OnCollisionStay or
			// OnCollisionExit, both of which Unity sends for solid contacts.
			foreach (long k in s_Touching)
			{
				if (now.Contains(k)) continue;
				KeyValuePair<Collider, Collider> p = s_Pairs[k];
				s_Pairs.Remove(k);
				Collider a = p.Key, b = p.Value;
				if (a.m_Destroyed || b.m_Destroyed || !(a.isTrigger || b.isTrigger)) continue;
				Host.Send(a.gameObject, "OnTriggerExit", b);
				Host.Send(b.gameObject, "OnTriggerExit", a);
			}
			s_Touching = now;
		}
		static void Resolve(Collider a, Rigidbody ra, Collider b, Rigidbody rb, Vector3 push)
		{
			bool da = ra != null && !ra.isKinematic, db = rb != null && !rb.isKinematic;
			if (!da && !db) return;
			float share = da && db ? 0.5f : 1f;
			Vector3 n = push.normalized;
			if (da) { ra.transform.position += push * share; float v = Vector3.Dot(ra.velocity, n); if (v < 0) ra.velocity -= n * v; }
			if (db) { rb.transform.position -= push * share; float v = Vector3.Dot(rb.velocity, -n); if (v < 0) rb.velocity += n * v; }
		}
		static Collision Hit(Collider self, Collider other)
		{
			Collision c = new Collision();
			c.collider = other;
			c.rigidbody = other.attachedRigidbody;
			Rigidbody rs = self.attachedRigidbody;
			c.relativeVelocity = (rs != null ? rs.velocity : Vector3.zero) - (c.rigidbody != null ? c.rigidbody.velocity : Vector3.zero);
			ContactPoint p = new ContactPoint();
			// The contact is the midpoint of the two transforms and the normal points between
			// their positions, not a point on the surfaces as in Unity.
			p.point = (self.transform.position + other.transform.position) * 0.5f;
			p.normal = (self.transform.position - other.transform.position).normalized;
			p.thisCollider = self; p.otherCollider = other;
			c.contacts = new ContactPoint[] { p };
			return c;
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Raycast(ray.origin, ray.direction, out hit, distance); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { return Raycast(origin, direction, out hit, float.PositiveInfinity); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = distance;
			bool found = false;
			foreach (Collider c in Colliders())
			{
				Vector3 min, max;
				c.Bounds(out min, out max);
				float t0 = 0, t1 = best;
				int axis = -1;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					if (Math.Abs(d[i]) < 1e-8f) { if (origin[i] < min[i] || origin[i] > max[i]) miss = true; continue; }
					float a = (min[i] - origin[i]) / d[i], b = (max[i] - origin[i]) / d[i];
					if (a > b) { float t = a; a = b; b = t; }
					if (a > t0) { t0 = a; axis = i; }
					if (b < t1) t1 = b;
					if (t0 > t1) miss = true;
				}
				// as Unity, a collider that holds the origin is not hit
				if (miss || t0 > best || axis < 0) continue;
				best = t0; found = true;
				hit.collider = c; hit.distance = t0; hit.point = origin + d * t0;
				Vector3 n = Vector3.zero;
				if (axis >= 0) n[axis] = -Math.Sign(d[axis]);
				hit.normal = n;
			}
			return found;
		}
	}

	public class ParticleEmitter : Component
	{
		public bool enabled = true, emit = true;
		public float minSize = 0.1f, maxSize = 0.1f, minEnergy = 3f, maxEnergy = 3f, minEmission = 50f, maxEmission = 50f;
		public float emitterVelocityScale = 0.05f;
		public Vector3 worldVelocity, localVelocity, rndVelocity;
		internal List<Vector3> m_Pos = new List<Vector3>(), m_Vel = new List<Vector3>();
		internal List<float> m_Energy = new List<float>();
		float m_Carry;
		public void Emit() { Emit(Mathf.RoundToInt(Random.Range(minEmission, maxEmission))); }
		public void Emit(int count)
		{
			for (int i = 0; i < count; i++)
			{
				m_Pos.Add(transform.position);
				m_Vel.Add(worldVelocity + transform.TransformDirection(localVelocity) + Vector3.Scale(Random.insideUnitSphere, rndVelocity));
				m_Energy.Add(Random.Range(minEnergy, maxEnergy));
			}
		}
		internal override void EngineUpdate()
		{
			float dt = Time.deltaTime;
			if (enabled && emit)
			{
				m_Carry += Random.Range(minEmission, maxEmission) * dt;
				int n = (int)m_Carry;
				m_Carry -= n;
				Emit(n);
			}
			ParticleAnimator anim = GetComponent<ParticleAnimator>();
			// Particles hit any enabled collider here and send OnParticleCollision; in Unity's
			// legacy particle system that needs a WorldParticleCollider on the emitter.
			List<Collider> colliders = m_Pos.Count > 0 ? Physics.Colliders() : new List<Collider>();
			Vector3[] mins = new Vector3[colliders.Count], maxs = new Vector3[colliders.Count];
			for (int c = 0; c < colliders.Count; c++) colliders[c].Bounds(out mins[c], out maxs[c]);
			for (int i = m_Pos.Count - 1; i >= 0; i--)
			{
				if (anim != null) m_Vel[i] += anim.force * dt + Vector3.Scale(Random.insideUnitSphere, anim.rndForce) * dt;
				m_Pos[i] += m_Vel[i] * dt;
				m_Energy[i] -= dt;
				bool dead = m_Energy[i] <= 0;
				Vector3 p = m_Pos[i];
				for (int c = 0; c < colliders.Count && !dead; c++)
				{
					if (colliders[c].gameObject == gameObject) continue;
					Vector3 min = mins[c], max = maxs[c];
					if (p.x < min.x || p.y < min.y || p.z < min.z || p.x > max.x || p.y > max.y || p.z > max.z) continue;
					Host.Send(colliders[c].gameObject, "OnParticleCollision", gameObject);
					dead = true;
				}
				if (dead) { m_Pos.RemoveAt(i); m_Vel.RemoveAt(i); m_Energy.RemoveAt(i); }
			}
			if (anim != null && anim.autodestruct && !emit && m_Pos.Count == 0 && anim.m_HadParticles) Object.Destroy(gameObject);
			if (m_Pos.Count > 0 && anim != null) anim.m_HadParticles = true;
		}
		internal override void AfterClone(Dictionary<Object, Object> map)
		{
			m_Pos = new List<Vector3>(); m_Vel = new List<Vector3>(); m_Energy = new List<float>();
		}
	}

	public class ParticleAnimator : Component
	{
		public bool autodestruct;
		public Color[] colorAnimation = new Color[5];
		public Vector3 rndForce, force;
		internal bool m_HadParticles;
	}
}

// Plain stand-in for the Unity engine (no Unity here): physics queries (Raycast, RaycastAll, OverlapSphere) against
// the world-space bounds of the active colliders, and the fixed step: navigation agents walk, free rigidbodies fall
// and move, a moving body is pushed out of solid colliders, and overlapping pairs get their trigger and collision
// messages (enter, stay, exit) when one side has a rigidbody, as in Unity 4.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Impulse = 1
	}

	public struct RaycastHit
	{
		internal Vector3 pointField, normalField;
		internal float distanceField;
		internal Collider colliderField;
		internal Rigidbody bodyField;

		public Vector3 point { get { return pointField; } }
		public Vector3 normal { get { return normalField; } }
		public float distance { get { return distanceField; } }
		public Collider collider { get { return colliderField; } }
		// The attached rigidbody's transform when there is one, else the collider's (as Unity).
		public Transform transform { get { return bodyField != null ? bodyField.transform : colliderField != null ? colliderField.transform : null; } }
	}

	public class Physics
	{
		// Every layer but 2 (Ignore Raycast). Unity 4 queries hit triggers too.
		const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast (Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
		}

		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float distance)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, DefaultRaycastLayers);
		}

		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
		}

		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			return Raycast(origin, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
		}

		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			return Raycast(origin, direction, out hitInfo, distance, DefaultRaycastLayers);
		}

		// The nearest hit along the ray. A collider that holds the ray's origin is not hit (as in Unity).
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			direction = direction.normalized;
			if (direction == Vector3.zero) return false;
			List<Collider> colliders = new List<Collider>();
			Engine.Current.CollectColliders(colliders);
			foreach (Collider c in colliders) {
				RaycastHit hit;
				if (((1 << c.gameObject.layer) & layerMask) == 0) continue;
				if (!HitCollider(c, origin, direction, distance, out hit)) continue;
				if (!found || hit.distanceField < hitInfo.distanceField) hitInfo = hit;
				found = true;
			}
			return found;
		}

		public static RaycastHit[] RaycastAll (Vector3 origin, Vector3 direction, float distance)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			direction = direction.normalized;
			if (direction == Vector3.zero) return hits.ToArray();
			List<Collider> colliders = new List<Collider>();
			Engine.Current.CollectColliders(colliders);
			foreach (Collider c in colliders) {
				RaycastHit hit;
				if (((1 << c.gameObject.layer) & DefaultRaycastLayers) != 0 && HitCollider(c, origin, direction, distance, out hit))
					hits.Add(hit);
			}
			return hits.ToArray();
		}

		// As Unity 4, this tests the colliders' bounding boxes against the sphere.
		public static Collider[] OverlapSphere (Vector3 position, float radius)
		{
			List<Collider> colliders = new List<Collider>();
			List<Collider> found = new List<Collider>();
			Engine.Current.CollectColliders(colliders);
			foreach (Collider c in colliders) {
				if (((1 << c.gameObject.layer) & DefaultRaycastLayers) == 0) continue;
				ColliderShape s = c.WorldShape();
				Vector3 p = new Vector3(Math.Max(s.min.x, Math.Min(position.x, s.max.x)), Math.Max(s.min.y, Math.Min(position.y, s.max.y)), Math.Max(s.min.z, Math.Min(position.z, s.max.z)));
				if ((p - position).sqrMagnitude <= radius * radius) found.Add(c);
			}
			return found.ToArray();
		}

		static bool HitCollider (Collider c, Vector3 origin, Vector3 direction, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			ColliderShape s = c.WorldShape();
			float t;
			Vector3 normal;
			if (s.sphere) {
				Vector3 oc = origin - s.center;
				float b = Vector3.Dot(oc, direction), cc = Vector3.Dot(oc, oc) - s.radius * s.radius;
				if (cc <= 0f) return false;
				float disc = b * b - cc;
				if (disc < 0f) return false;
				t = -b - (float)Math.Sqrt(disc);
				if (t < 0f || t > maxDistance) return false;
				normal = (origin + direction * t - s.center).normalized;
			} else {
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				int axis = -1;
				for (int i = 0; i < 3; i++) {
					float o = Axis(origin, i), d = Axis(direction, i), lo = Axis(s.min, i), hi = Axis(s.max, i);
					if (Math.Abs(d) < 1e-8f) {
						if (o < lo || o > hi) return false;
						continue;
					}
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					if (t1 > t2) { float swap = t1; t1 = t2; t2 = swap; }
					if (t1 > enter) { enter = t1; axis = i; }
					if (t2 < exit) exit = t2;
				}
				if (axis < 0 || enter < 0f || enter > exit || enter > maxDistance) return false;
				t = enter;
				normal = Vector3.zero;
				float sign = Axis(direction, axis) > 0f ? -1f : 1f;
				if (axis == 0) normal.x = sign;
				else if (axis == 1) normal.y = sign;
				else normal.z = sign;
			}
			hit.pointField = origin + direction * t;
			hit.normalField = normal;
			hit.distanceField = t;
			hit.colliderField = c;
			hit.bodyField = c.AttachedRigidbody();
			return true;
		}

		internal static float Axis (Vector3 v, int i)
		{
			return i == 0 ? v.x : i == 1 ? v.y : v.z;
		}

		// Whether two shapes overlap or lie within skin of each other; normal points from b toward a, depth is how far
		// a must move along it to stop touching (negative while a gap of up to skin is left).
		internal static bool Overlap (ColliderShape a, ColliderShape b, float skin, out Vector3 normal, out float depth)
		{
			normal = Vector3.up;
			depth = 0f;
			if (a.min.x > b.max.x + skin || b.min.x > a.max.x + skin || a.min.y > b.max.y + skin || b.min.y > a.max.y + skin
				|| a.min.z > b.max.z + skin || b.min.z > a.max.z + skin) return false;
			if (a.sphere && b.sphere) {
				Vector3 d = a.center - b.center;
				float distance = d.magnitude;
				depth = a.radius + b.radius - distance;
				if (depth < -skin) return false;
				if (distance > 1e-6f) normal = d / distance;
				return true;
			}
			if (a.sphere) return SphereBox(a, b, skin, out normal, out depth);
			if (b.sphere) {
				bool touching = SphereBox(b, a, skin, out normal, out depth);
				normal = -normal;
				return touching;
			}
			// Two boxes: the axis of least penetration.
			int axis = 0;
			for (int i = 0; i < 3; i++) {
				float overlap = Math.Min(Axis(a.max, i), Axis(b.max, i)) - Math.Max(Axis(a.min, i), Axis(b.min, i));
				if (i == 0 || overlap < depth) { depth = overlap; axis = i; }
			}
			float sign = Axis(a.center, axis) >= Axis(b.center, axis) ? 1f : -1f;
			normal = axis == 0 ? new Vector3(sign, 0f, 0f) : axis == 1 ? new Vector3(0f, sign, 0f) : new Vector3(0f, 0f, sign);
			return true;
		}

		static bool SphereBox (ColliderShape sphere, ColliderShape box, float skin, out Vector3 normal, out float depth)
		{
			Vector3 c = sphere.center;
			Vector3 p = new Vector3(Math.Max(box.min.x, Math.Min(c.x, box.max.x)), Math.Max(box.min.y, Math.Min(c.y, box.max.y)), Math.Max(box.min.z, Math.Min(c.z, box.max.z)));
			Vector3 d = c - p;
			float distance = d.magnitude;
			normal = Vector3.up;
			depth = sphere.radius - distance;
			if (depth < -skin) return false;
			if (distance > 1e-6f) {
				normal = d / distance;
				return true;
			}
			// The centre is inside the box: out through the nearest face.
			depth = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
				for (int side = -1; side <= 1; side += 2) {
					float face = side < 0 ? Axis(c, i) - Axis(box.min, i) : Axis(box.max, i) - Axis(c, i);
					if (face + sphere.radius < depth) {
						depth = face + sphere.radius;
						normal = i == 0 ? new Vector3(side, 0f, 0f) : i == 1 ? new Vector3(0f, side, 0f) : new Vector3(0f, 0f, side);
					}
				}
			return true;
		}
	}

	public sealed partial class Engine
	{
		// A pair of colliders in contact, kept from step to step to tell enter, stay and exit apart.
		sealed class PhysicsContact
		{
			public Collider a, b;
			public Rigidbody bodyA, bodyB;
			public bool trigger;
			public Vector3 normal;		// from b toward a
		}

		struct PhysicsEntry
		{
			public Collider collider;
			public ColliderShape shape;
			public Rigidbody body;
		}

		const float contactSkin = 0.01f;
		Dictionary<long, PhysicsContact> physicsContacts = new Dictionary<long, PhysicsContact>();

		// Every collider on an active scene object, walking the hierarchy from the roots.
		internal void CollectColliders (List<Collider> into)
		{
			foreach (GameObject go in objects)
				if (go.transform.parentField == null) CollectColliders(go, into);
		}

		static void CollectColliders (GameObject go, List<Collider> into)
		{
			if (!go.activeSelf || go.destroyed) return;
			foreach (Component c in go.components)
				if (c is Collider && !c.destroyed) into.Add((Collider)c);
			foreach (Transform child in go.transform.children)
				CollectColliders(child.gameObject, into);
		}

		partial void PhysicsStep ()
		{
			float dt = fixedDeltaTime;
			List<NavMeshAgent> agents = new List<NavMeshAgent>();
			List<Rigidbody> bodies = new List<Rigidbody>();
			foreach (GameObject go in objects)
				if (go.transform.parentField == null) CollectMovers(go, agents, bodies);
			foreach (NavMeshAgent agent in agents)
				agent.Step(dt);
			foreach (Rigidbody body in bodies)
				body.Integrate(dt);

			List<Collider> colliders = new List<Collider>();
			CollectColliders(colliders);
			List<PhysicsEntry> moving = new List<PhysicsEntry>(), still = new List<PhysicsEntry>();
			foreach (Collider c in colliders) {
				PhysicsEntry e = new PhysicsEntry { collider = c, shape = c.WorldShape(), body = c.AttachedRigidbody() };
				if (e.body != null) moving.Add(e);
				else still.Add(e);
			}
			PushOut(moving, still);

			Dictionary<long, PhysicsContact> current = new Dictionary<long, PhysicsContact>();
			for (int i = 0; i < moving.Count; i++) {
				for (int j = i + 1; j < moving.Count; j++)
					TestPair(moving[i], moving[j], current);
				foreach (PhysicsEntry s in still)
					TestPair(moving[i], s, current);
			}

			Dictionary<long, PhysicsContact> previous = physicsContacts;
			physicsContacts = current;
			foreach (KeyValuePair<long, PhysicsContact> pair in current)
				SendContact(pair.Value, previous.ContainsKey(pair.Key) ? "Stay" : "Enter");
			// A pair whose collider was destroyed or deactivated ends without a message, as in Unity.
			foreach (KeyValuePair<long, PhysicsContact> pair in previous)
				if (!current.ContainsKey(pair.Key) && Alive(pair.Value.a) && Alive(pair.Value.b))
					SendContact(pair.Value, "Exit");
		}

		static void CollectMovers (GameObject go, List<NavMeshAgent> agents, List<Rigidbody> bodies)
		{
			if (!go.activeSelf || go.destroyed) return;
			foreach (Component c in go.components) {
				if (c.destroyed) continue;
				if (c is NavMeshAgent && ((NavMeshAgent)c).enabled) agents.Add((NavMeshAgent)c);
				else if (c is Rigidbody && !((Rigidbody)c).isKinematic) bodies.Add((Rigidbody)c);
			}
			foreach (Transform child in go.transform.children)
				CollectMovers(child.gameObject, agents, bodies);
		}

		// A moving body leaves every solid collider of other objects along the axis of least penetration, and loses
		// the part of its velocity that points into the surface.
		static void PushOut (List<PhysicsEntry> moving, List<PhysicsEntry> still)
		{
			for (int i = 0; i < moving.Count; i++) {
				Rigidbody body = moving[i].body;
				if (body.isKinematic || moving[i].collider.isTrigger) continue;
				for (int pass = 0; pass < 2; pass++) {
					List<PhysicsEntry> others = pass == 0 ? moving : still;
					for (int j = 0; j < others.Count; j++) {
						PhysicsEntry other = others[j];
						if (other.collider.isTrigger || other.body == body) continue;
						Vector3 normal;
						float depth;
						if (!Physics.Overlap(moving[i].shape, other.shape, 0f, out normal, out depth) || depth <= 0f) continue;
						Vector3 shift = normal * depth;
						body.transform.position = body.transform.position + shift;
						for (int k = 0; k < moving.Count; k++)
							if (moving[k].body == body) {
								PhysicsEntry e = moving[k];
								e.shape.min += shift;
								e.shape.max += shift;
								e.shape.center += shift;
								moving[k] = e;
							}
						float into = Vector3.Dot(body.velocity, normal);
						if (into < 0f) body.velocity -= normal * into;
					}
				}
			}
		}

		static void TestPair (PhysicsEntry a, PhysicsEntry b, Dictionary<long, PhysicsContact> current)
		{
			if (a.body == b.body && a.body != null) return;
			bool trigger = a.collider.isTrigger || b.collider.isTrigger;
			// Solid colliders report a collision only when one side is a free (non-kinematic) body.
			if (!trigger && (a.body == null || a.body.isKinematic) && (b.body == null || b.body.isKinematic)) return;
			Vector3 normal;
			float depth;
			if (!Physics.Overlap(a.shape, b.shape, trigger ? 0f : contactSkin, out normal, out depth)) return;
			if (trigger && depth <= 0f) return;
			bool swap = a.collider.id > b.collider.id;
			PhysicsContact contact = new PhysicsContact { a = a.collider, b = b.collider, bodyA = a.body, bodyB = b.body, trigger = trigger, normal = normal };
			if (swap) contact = new PhysicsContact { a = b.collider, b = a.collider, bodyA = b.body, bodyB = a.body, trigger = trigger, normal = -normal };
			current[((long)contact.a.id << 32) | (uint)contact.b.id] = contact;
		}

		static bool Alive (Collider c)
		{
			return !c.destroyed && c.gameObject.activeInHierarchy;
		}

		// The side that moves with a rigidbody hears of the contact first.
		void SendContact (PhysicsContact contact, string phase)
		{
			bool bFirst = contact.bodyA == null && contact.bodyB != null;
			if (bFirst) Send(contact.b, contact.bodyB, contact.a, contact.bodyA, contact.trigger, -contact.normal, phase);
			Send(contact.a, contact.bodyA, contact.b, contact.bodyB, contact.trigger, contact.normal, phase);
			if (!bFirst) Send(contact.b, contact.bodyB, contact.a, contact.bodyA, contact.trigger, -contact.normal, phase);
		}

		// The message goes to the scripts of the collider's object and of its rigidbody's object, if that is another.
		static void Send (Collider self, Rigidbody selfBody, Collider other, Rigidbody otherBody, bool trigger, Vector3 normal, string phase)
		{
			if (!Alive(self)) return;
			object arg = other;
			if (!trigger) {
				Collision collision = new Collision();
				collision.gameObjectField = otherBody != null ? otherBody.gameObject : other.gameObject;
				collision.rigidbodyField = otherBody;
				collision.contactsField = phase == "Exit" ? new ContactPoint[0] : new ContactPoint[] { new ContactPoint { normalField = normal } };
				arg = collision;
			}
			string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
			SendTo(self.gameObject, message, arg);
			if (selfBody != null && selfBody.gameObject != self.gameObject && !selfBody.destroyed) SendTo(selfBody.gameObject, message, arg);
		}

		// Unity sends physics messages to disabled behaviours too.
		static void SendTo (GameObject go, string message, object arg)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) Messages.Call((MonoBehaviour)c, message, arg, true);
		}
	}
}

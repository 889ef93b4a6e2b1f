// Plain stand-in for the Unity engine (no Unity here): box and sphere colliders as world-space bounds, and the
// Collision and ContactPoint that the physics step hands to OnCollisionEnter/Stay/Exit.
using System;
using System.Threading;

namespace UnityEngine
{
	// A collider's shape in world space: an axis-aligned box (min, max), or a sphere (center, radius) with its box.
	internal struct ColliderShape
	{
		public bool sphere;
		public Vector3 min, max;
		public Vector3 center;
		public float radius;
	}

	public abstract class Collider : Component
	{
		public bool isTrigger;
		static int lastId;
		internal readonly int id = Interlocked.Increment(ref lastId);

		internal abstract ColliderShape WorldShape ();

		// Unity's attached rigidbody: the one on the collider's object or on its nearest parent.
		internal Rigidbody AttachedRigidbody ()
		{
			for (Transform t = transform; t != null; t = t.parentField)
				foreach (Component c in t.gameObject.components)
					if (c is Rigidbody && !c.destroyed) return (Rigidbody)c;
			return null;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = new Vector3(1f, 1f, 1f);

		// The box rotated and scaled with its transform, then bounded by an axis-aligned box.
		internal override ColliderShape WorldShape ()
		{
			Transform t = transform;
			Vector3 position = t.position, scale = t.lossyScale;
			Quaternion rotation = t.rotation;
			ColliderShape shape = new ColliderShape();
			for (int i = 0; i < 8; i++) {
				Vector3 local = center + new Vector3((i & 1) == 0 ? -size.x : size.x, (i & 2) == 0 ? -size.y : size.y, (i & 4) == 0 ? -size.z : size.z) * 0.5f;
				Vector3 p = position + rotation * Vector3.Scale(scale, local);
				if (i == 0) {
					shape.min = p;
					shape.max = p;
				} else {
					shape.min = new Vector3(Math.Min(shape.min.x, p.x), Math.Min(shape.min.y, p.y), Math.Min(shape.min.z, p.z));
					shape.max = new Vector3(Math.Max(shape.max.x, p.x), Math.Max(shape.max.y, p.y), Math.Max(shape.max.z, p.z));
				}
			}
			shape.center = (shape.min + shape.max) * 0.5f;
			return shape;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal override ColliderShape WorldShape ()
		{
			Transform t = transform;
			Vector3 scale = t.lossyScale;
			ColliderShape shape = new ColliderShape();
			shape.sphere = true;
			shape.center = t.position + t.rotation * Vector3.Scale(scale, center);
			shape.radius = radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
			Vector3 r = new Vector3(shape.radius, shape.radius, shape.radius);
			shape.min = shape.center - r;
			shape.max = shape.center + r;
			return shape;
		}
	}

	public class Collision
	{
		internal GameObject gameObjectField;
		internal Rigidbody rigidbodyField;
		internal ContactPoint[] contactsField;

		// The other side: its rigidbody's object when it has one, else its collider's object (as Unity).
		public GameObject gameObject { get { return gameObjectField; } }
		public Rigidbody rigidbody { get { return rigidbodyField; } }
		public ContactPoint[] contacts { get { return contactsField; } }
	}

	public struct ContactPoint
	{
		internal Vector3 normalField;

		// Points from the other collider toward the one that receives the message (up for a kart on the ground).
		public Vector3 normal { get { return normalField; } }
	}
}

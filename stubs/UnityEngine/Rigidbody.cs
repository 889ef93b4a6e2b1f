// Plain stand-in for the Unity engine (no Unity here): Rigidbody, a body whose velocity and angular velocity the
// physics step integrates (see Physics.cs), with gravity, the kinematic flag and AddForce.

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity = Vector3.zero;
		public Vector3 angularVelocity = Vector3.zero;		// radians per second
		public bool useGravity = true;
		public bool isKinematic;
		public float maxAngularVelocity = 7f;
		internal float mass = 1f;

		public Vector3 position { get { return transform.position; } }
		public Quaternion rotation { get { return transform.rotation; } }

		public void AddForce (Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			switch (mode) {
			case ForceMode.Force:
				velocity += force / mass * Engine.fixedDeltaTime;
				break;
			case ForceMode.Impulse:
				velocity += force / mass;
				break;
			}
		}

		// One fixed step of a free body: gravity, then position by velocity and rotation by angular velocity.
		internal void Integrate (float dt)
		{
			if (useGravity) velocity += new Vector3(0f, -9.81f, 0f) * dt;
			float spin = angularVelocity.magnitude;
			if (spin > maxAngularVelocity) {
				angularVelocity = angularVelocity * (maxAngularVelocity / spin);
				spin = maxAngularVelocity;
			}
			Transform t = transform;
			if (velocity != Vector3.zero) t.position = t.position + velocity * dt;
			if (spin > 0f) t.rotation = Quaternion.AngleAxis(spin * dt * (float)(180.0 / System.Math.PI), angularVelocity / spin) * t.rotation;
		}
	}
}

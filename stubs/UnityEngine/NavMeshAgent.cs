// Plain stand-in for the Unity engine (no Unity here): NavMeshAgent without a navigation mesh. The agent walks its
// transform straight toward its destination over the ground plane (x and z; the height is left to physics) at its
// speed, turning toward the way it goes, and stops at its stopping distance. Every path is a complete straight line.
using System;

namespace UnityEngine
{
	public enum NavMeshPathStatus
	{
		PathComplete = 0,
		PathPartial = 1,
		PathInvalid = 2
	}

	public class NavMeshPath
	{
		internal Vector3[] cornersField = new Vector3[0];
		internal NavMeshPathStatus statusField = NavMeshPathStatus.PathInvalid;

		public Vector3[] corners { get { return cornersField; } }
		public NavMeshPathStatus status { get { return statusField; } }
	}

	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float angularSpeed = 120f;		// degrees per second
		public float acceleration = 8f;
		public float stoppingDistance;
		public bool autoRepath = true;
		public bool autoBraking = true;
		public bool updatePosition = true;
		public bool updateRotation = true;
		internal bool hasPath;
		internal Vector3 target;

		public Vector3 destination {
			get { return target; }
			set { target = value; hasPath = true; }
		}

		public float remainingDistance { get { return hasPath ? Flat(target - transform.position).magnitude : 0f; } }

		// Without obstacles every requested path reaches its end.
		public NavMeshPathStatus pathStatus { get { return NavMeshPathStatus.PathComplete; } }

		public NavMeshPath path {
			get {
				NavMeshPath p = new NavMeshPath();
				p.statusField = NavMeshPathStatus.PathComplete;
				if (hasPath) p.cornersField = new Vector3[] { transform.position, target };
				return p;
			}
		}

		public bool CalculatePath (Vector3 targetPosition, NavMeshPath path)
		{
			path.cornersField = new Vector3[] { transform.position, targetPosition };
			path.statusField = NavMeshPathStatus.PathComplete;
			return true;
		}

		public bool SetPath (NavMeshPath path)
		{
			if (path.cornersField.Length == 0) return false;
			destination = path.cornersField[path.cornersField.Length - 1];
			return true;
		}

		static Vector3 Flat (Vector3 v)
		{
			return new Vector3(v.x, 0f, v.z);
		}

		// One step of walking: straight toward the destination, at most speed * dt, stopping at stoppingDistance.
		internal void Step (float dt)
		{
			if (!hasPath || !updatePosition) return;
			Transform t = transform;
			Vector3 position = t.position;
			Vector3 way = Flat(target - position);
			float distance = way.magnitude;
			float move = Math.Min(speed * dt, distance - stoppingDistance);
			if (move <= 0f) return;
			Vector3 direction = way / distance;
			if (move >= distance) t.position = new Vector3(target.x, position.y, target.z);
			else t.position = position + direction * move;
			if (updateRotation) {
				Quaternion look = Quaternion.LookRotation(direction);
				float angle = Quaternion.Angle(t.rotation, look);
				float turn = angularSpeed * dt;
				t.rotation = angle <= turn ? look : Quaternion.Slerp(t.rotation, look, turn / angle);
			}
		}
	}
}

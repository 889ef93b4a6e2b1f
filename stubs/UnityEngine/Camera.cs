// Plain stand-in for the Unity engine (no Unity here): Camera, a pinhole projection from its transform (forward +Z,
// vertical field of view in degrees) onto its viewport rect of the screen. Screen points are in pixels, origin
// bottom-left, as in Unity. Nothing is drawn.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public float fieldOfView = 60f;

		Rect PixelRect ()
		{
			float w = Screen.width, h = Screen.height;
			return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
		}

		float TanHalfFov ()
		{
			return (float)Math.Tan(fieldOfView * 0.5 * Math.PI / 180.0);
		}

		// The ray from the camera's position through a screen pixel.
		public Ray ScreenPointToRay (Vector3 position)
		{
			Rect p = PixelRect();
			float t = TanHalfFov();
			float nx = (position.x - p.x) / p.width * 2f - 1f;
			float ny = (position.y - p.y) / p.height * 2f - 1f;
			Vector3 local = new Vector3(nx * t * p.width / p.height, ny * t, 1f);
			return new Ray(transform.position, transform.rotation * local);
		}

		// The screen pixel a world point projects to; z is its depth in front of the camera (negative behind it).
		public Vector3 WorldToScreenPoint (Vector3 position)
		{
			Rect p = PixelRect();
			float t = TanHalfFov();
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float nx = local.x / (local.z * t * p.width / p.height);
			float ny = local.y / (local.z * t);
			return new Vector3(p.x + (nx + 1f) * 0.5f * p.width, p.y + (ny + 1f) * 0.5f * p.height, local.z);
		}

		public Vector3 ViewportToScreenPoint (Vector3 position)
		{
			Rect p = PixelRect();
			return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
		}
	}
}

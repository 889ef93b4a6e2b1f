/*
 * Each physics step casts a ray straight down through the wheel to classify its ground contact as
 * resting, pushed up or not grounded. It also stores the surface normal, signed distance and hit
 * flag in public fields for other code to read.
 */
using UnityEngine;

public class KartWheelPhysics : MonoBehaviour {
	public const float ABOVE_DISTANCE = 6f;
	public const float BELOW_DISTANCE = 4f;

	[System.NonSerialized]
	public GroundRelation GroundRelation = GroundRelation.NotGrounded;
	[System.NonSerialized]
	public Vector3 SurfaceNormal;
	[System.NonSerialized]
	public float Distance;
	[System.NonSerialized]
	public bool HitDetected;

	public WheelPosition Position;

	private void FixedUpdate () {
		RaycastHit hit;
		// The ray starts 6 units above the wheel and is 10 long, so it finds surfaces from 6 above
		// to 4 below.
		Vector3 origin = transform.position + (Vector3.up * ABOVE_DISTANCE);
		const int collisionMask = 1024;
		if (Physics.Raycast (new Ray (origin, Vector3.down), out hit, ABOVE_DISTANCE + BELOW_DISTANCE, collisionMask)) {
			SurfaceNormal = hit.normal;
			// Negative means the surface is above the wheel; a hit at 5.8 gives -0.2, which counts
			// as PushedUp.
			Distance = hit.distance - ABOVE_DISTANCE;
			HitDetected = true;

			// A band of ±0.05 counts as resting.
			if (Distance > -0.05f && Distance < 0.05f) {
				GroundRelation = GroundRelation.Resting;
			} else if (Distance <= -0.05f) {
				GroundRelation = GroundRelation.PushedUp;
			} else {
				GroundRelation = GroundRelation.NotGrounded;
			}
		} else {
			GroundRelation = GroundRelation.NotGrounded;
			SurfaceNormal = Vector3.zero;
			Distance = 0f;
			HitDetected = false;
		}

		var color = Color.black;
		switch (GroundRelation) {
		case GroundRelation.Resting:
			color = Color.green;
			break;
		}
		// Only the part above the wheel is drawn, in green when resting and black otherwise.
		Debug.DrawRay (transform.position + (Vector3.up * ABOVE_DISTANCE), Vector3.down * ABOVE_DISTANCE, color);
	}
}

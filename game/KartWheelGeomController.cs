using UnityEngine;

// The kart's wheel models: they turn with the kart's speed, kick up dirt, and are put away in hover mode.
public class KartWheelGeomController : MonoBehaviour {
	
	public Transform[] wheels;		// wheel models under the kart, each turning about its own x axle
	public ParticleSystem[] dirt;	// dirt particles under the wheels
	
	public void SpinWheels (float speed) {
		for (int i = 0; i < wheels.Length; i++) {
			wheels[i].Rotate(speed * Time.deltaTime, 0, 0);
		}
	}
	
	public void KickDirt () {
		for (int i = 0; i < dirt.Length; i++) {
			dirt[i].Play();
		}
	}
	
	public void IntoHover () {
		for (int i = 0; i < wheels.Length; i++) {
			wheels[i].gameObject.active = false;
		}
	}
	
	public void OutOfHover () {
		for (int i = 0; i < wheels.Length; i++) {
			wheels[i].gameObject.active = true;
		}
	}
}

/*
 * Spins the object about its Y axis at 50 degrees per second, independent of frame rate.
 */
using UnityEngine;

public class ItemSpinner : MonoBehaviour {
	float rotSpeed = 50f;

	void Start () {
	
	}
	
	void Update () {
        transform.Rotate(0, rotSpeed * Time.deltaTime, 0);
	}
}

/*
 * While the main camera stays in this trigger, hides the water overlay and bubbles and has its
 * Kamera restore normal fog.
 */
using UnityEngine;

public class AboveWater : MonoBehaviour {

	public GameObject waterOverlay;
	public GameObject waterBubbles;
	
	void OnTriggerStay(Collider other)
	{	
		if(other.gameObject.tag == "MainCamera"){
			WaterEffectsOff();
			other.GetComponent<Kamera>().AboveWater();
		}
	}
	
	public void WaterEffectsOff()
	{
		waterOverlay.active = false;
		waterBubbles.active = false;
	}
}

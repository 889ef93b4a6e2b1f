/*
 * Shows the water overlay and bubbles and sets the Kamera's underwater fog while the main camera
 * stays inside this trigger. Start hides the effects first.
 */
using UnityEngine;

public class WaterTrigger : MonoBehaviour 
{
	
	public GameObject waterOverlay;
	public GameObject waterBubbles;
	
	void Start()
	{
		WaterEffectsOff();
	}
	
	void OnTriggerStay(Collider other)
	{	
		if(other.gameObject.tag == "MainCamera"){
			WaterEffectsOn();
			other.GetComponent<Kamera>().UnderWater();
		}
	}
	
	void OnTriggerExit(Collider other)
	{	
		if(other.gameObject.tag == "MainCamera"){
			WaterEffectsOff();
			other.GetComponent<Kamera>().AboveWater();
		}
	}
	
	public void WaterEffectsOn()
	{
		waterOverlay.active = true;
		waterBubbles.active = true;
	}
	
	public void WaterEffectsOff()
	{
		waterOverlay.active = false;
		waterBubbles.active = false;
	}
}

/*
 * Holds Inspector references to pickup icons, starting-item icons, and cooldown icons numbered 0
 * to 31 plus overheated and ready states. Within this class only the ready icon is used: it is
 * hidden by a left mouse click.
 */
using UnityEngine;

public class InGameGIUController : MonoBehaviour {
	
	public GameObject pickup_BoomBang;
	public GameObject pickup_Caltrops;
	public GameObject pickup_HammerStrike;
	public GameObject pickup_Protect;
	public GameObject pickup_RangARang;
	
	public GameObject starting_BoomBang;
	public GameObject starting_Caltrops;
	public GameObject starting_HammerStrike;
	public GameObject starting_Protect;
	public GameObject starting_RangARang;
	
	public GameObject coolDown_Overheated;
	public GameObject coolDown_Ready;
	public GameObject coolDown_0;
	public GameObject coolDown_1;
	public GameObject coolDown_2;
	public GameObject coolDown_3;
	public GameObject coolDown_4;
	public GameObject coolDown_5;
	public GameObject coolDown_6;
	public GameObject coolDown_7;
	public GameObject coolDown_8;
	public GameObject coolDown_9;
	public GameObject coolDown_10;
	public GameObject coolDown_11;
	public GameObject coolDown_12;
	public GameObject coolDown_13;
	public GameObject coolDown_14;
	public GameObject coolDown_15;
	public GameObject coolDown_16;
	public GameObject coolDown_17;
	public GameObject coolDown_18;
	public GameObject coolDown_19;
	public GameObject coolDown_20;
	public GameObject coolDown_21;
	public GameObject coolDown_22;
	public GameObject coolDown_23;
	public GameObject coolDown_24;
	public GameObject coolDown_25;
	public GameObject coolDown_26;
	public GameObject coolDown_27;
	public GameObject coolDown_28;
	public GameObject coolDown_29;
	public GameObject coolDown_30;
	public GameObject coolDown_31;
	
	
    void Update() {
        // GetMouseButtonDown is true only in the frame the button goes down, so holding the button
        // has no further effect.
        if (Input.GetMouseButtonDown(0))
        {
            // Only the GUITexture component is disabled and the GameObject stays active. Nothing
            // in this class shows the icon again.
            coolDown_Ready.guiTexture.enabled = false;
        }
    }
}

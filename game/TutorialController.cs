/*
 * Steps a player through a fixed chain of control prompts, one at a time. Each step has a prompt
 * object whose GUITexture is shown while it is active, and a lock flag that is false only for that
 * step. Update watches the active step's key, shows the shared complete texture and schedules a
 * matching Pause_ method two seconds later. That method hides both textures, relocks its step,
 * unlocks the next one and shows its prompt. The mode-toggle step moves the key checks from the
 * kart steps to the hover steps, and after the last step Update loads the MenuScreens scene.
 */
using UnityEngine;

public class TutorialController : MonoBehaviour {

	/// <summary>
	/// Every prompt field must be assigned an object carrying a GUITexture, because the code sets
	/// guiTexture.enabled on each of them.
	/// </summary>
	public GameObject		hover_TurnRight;
	public GameObject		hover_TurnLeft;
	public GameObject		hover_StrafeRight;
	public GameObject		hover_StrafeLeft;
	public GameObject		hover_Forward;
	public GameObject		hover_Backward;
	public GameObject 		accelerate;
	public GameObject 		brake;
	public GameObject 		turnRight;
	public GameObject 		turnLeft;
	public GameObject 		lookLeft;
	public GameObject 		lookRight;
	public GameObject 		drift;
	public GameObject 		modeToggle;
	public GameObject 		usePickup;
	public GameObject 		useSpecial;
	/// <summary>
	/// The complete prompt is shown after any step's key is pressed and hidden again by every
	/// Pause_ method.
	/// </summary>
	public GameObject 		complete;

	/// <summary>
	/// kartModeTextures is true during the kart steps, and hoverModeTextures is true during the
	/// hover steps. Since w, s, a and d serve both sets of steps, these flags decide which checks
	/// can fire.
	/// </summary>
	private bool kartModeTextures;
	private bool hoverModeTextures;

	/// <summary>
	/// Only Pause_UseSpecial sets this flag. Update reads it every frame.
	/// </summary>
	private bool endTutorial;

	/// <summary>
	/// Each lock set to true means its step is inactive. All steps start locked, Start unlocks
	/// acceleration, and each Pause_ method relocks its own step and unlocks the next.
	/// </summary>
	private bool acceleration_Complete_Lock = true;
	private bool brake_Complete_Lock = true;
	private bool turnLeft_Complete_Lock = true;
	private bool turnRight_Complete_Lock = true;
	private bool drift_Complete_Lock = true;
	private bool lookLeft_Complete_Lock = true;
	private bool lookRight_Complete_Lock = true;
	private bool toggleMode_Complete_Lock = true;	
	private bool hoverForward_Complete_Lock = true;
	private bool hoverBackward_Complete_Lock = true;
	private bool hoverStrafeLeft_Complete_Lock = true;
	private bool hoverStrafeRight_Complete_Lock = true;
	private bool hoverTurnLeft_Complete_Lock = true;
	private bool hoverTurnRight_Complete_Lock = true;
	private bool usePickup_Complete_Lock = true;	
	private bool useSpecial_Complete_Lock = true;




	// Use this for initialization
	void Start () {
		// Starts in the kart steps with the acceleration prompt showing and only its lock
		// released.
		kartModeTextures = true;
		hoverModeTextures = false;
		accelerate.guiTexture.enabled = true;
		acceleration_Complete_Lock = false;
		endTutorial = false;
	}
	
	// Update is called once per frame
	void Update () {

		// Kart steps fire only while their lock is false and kartModeTextures is true.
		if(Input.GetKeyDown("w") && kartModeTextures && acceleration_Complete_Lock == false)
		{
			complete.guiTexture.enabled = true;
			// Invoke takes the method name as a string, so renaming a Pause_ method means changing
			// this string too. For example, pressing w at time t shows complete, and at t + 2
			// seconds Pause_Acceleration hides it and shows the brake prompt.
			Invoke("Pause_Acceleration", 2);
		}

		if(Input.GetKeyDown("s") && kartModeTextures && brake_Complete_Lock == false)
		{
			complete.guiTexture.enabled = true;
			Invoke("Pause_Brake", 2);
		}

		if(Input.GetKeyDown("a") && kartModeTextures && turnLeft_Complete_Lock == false)
		{
			complete.guiTexture.enabled = true;
			Invoke("Pause_TurnLeft", 2);
		}

		if(Input.GetKeyDown("d") && kartModeTextures && turnRight_Complete_Lock == false)
		{
			complete.guiTexture.enabled = true;
			Invoke("Pause_TurnRight", 2);
		}

		// The drift, look and mode-toggle checks test no mode flag, so their locks alone gate
		// them.
		if(Input.GetKeyDown("space") && drift_Complete_Lock == false)
		{
			complete.guiTexture.enabled = true;
			Invoke("Pause_Drift", 2);
		}

		if(Input.GetKeyDown("z") && lookLeft_Complete_Lock == false)
		{
			complete.guiTexture.enabled = true;
			Invoke("Pause_LookLeft", 2);
		}

		if(Input.GetKeyDown("c") && lookRight_Complete_Lock == false)
		{
			complete.guiTexture.enabled = true;
			Invoke("Pause_LookRight", 2);
		}

		if(Input.GetKeyDown("f") && toggleMode_Complete_Lock == false)
		{
			complete.guiTexture.enabled = true;
			Invoke("Pause_ToggleMode", 2);
		}



		// The hover steps reuse w, s, a and d. They can fire only once Pause_ToggleMode has set
		// hoverModeTextures.
		if(Input.GetKeyDown("w") && hoverModeTextures && hoverForward_Complete_Lock == false)
		{
			complete.guiTexture.enabled = true;
			Invoke("Pause_HoverForward", 2);
		}

		if(Input.GetKeyDown("s") && hoverModeTextures && hoverBackward_Complete_Lock == false)
		{
			complete.guiTexture.enabled = true;
			Invoke("Pause_HoverBackward", 2);
		}

		if(Input.GetKeyDown("a") && hoverModeTextures && hoverStrafeLeft_Complete_Lock == false)
		{
			complete.guiTexture.enabled = true;
			Invoke("Pause_HoverStrafeLeft", 2);
		}

		if(Input.GetKeyDown("d") && hoverModeTextures && hoverStrafeRight_Complete_Lock == false)
		{
			complete.guiTexture.enabled = true;
			Invoke("Pause_HoverStrafeRight", 2);
		}

		if(Input.GetKeyDown("j") && hoverModeTextures && hoverTurnLeft_Complete_Lock == false)
		{
			complete.guiTexture.enabled = true;
			Invoke("Pause_HoverTurnLeft", 2);
		}

		if(Input.GetKeyDown("l") && hoverModeTextures && hoverTurnRight_Complete_Lock == false)
		{
			complete.guiTexture.enabled = true;
			Invoke("Pause_HoverTurnRight", 2);
		}

		// Like drift, the pickup and special steps depend only on their locks.
		if(Input.GetKeyDown("e") && usePickup_Complete_Lock == false)
		{
			complete.guiTexture.enabled = true;
			Invoke("Pause_UsePickup", 2);
		}

		if(Input.GetKeyDown("r") && useSpecial_Complete_Lock == false)
		{
			complete.guiTexture.enabled = true;
			Invoke("Pause_UseSpecial", 2);
		}

		//***ENDING TUTORIAL***
		if(endTutorial == true)
		{
			// The scene is loaded by name, so a scene called MenuScreens must be included in the
			// build.
			Application.LoadLevel("MenuScreens");
		}
	}

	/// <summary>
	/// Pause_Acceleration runs two seconds after w is pressed. It hides the complete texture and
	/// this step's prompt, relocks acceleration, and hands over to the brake step. Each Pause_
	/// method below follows the same pattern for the next link in the chain.
	/// </summary>
	void Pause_Acceleration()
	{
		complete.guiTexture.enabled = false;
		accelerate.guiTexture.enabled = false;
		acceleration_Complete_Lock = true;

		brake_Complete_Lock = false;
		brake.guiTexture.enabled = true;
	}

	void Pause_Brake()
	{
		complete.guiTexture.enabled = false;
		brake.guiTexture.enabled = false;
		brake_Complete_Lock = true;
		
		turnLeft_Complete_Lock = false;
		turnLeft.guiTexture.enabled = true;
	}

	void Pause_TurnLeft()
	{
		complete.guiTexture.enabled = false;
		turnLeft.guiTexture.enabled = false;
		turnLeft_Complete_Lock = true;
		
		turnRight_Complete_Lock = false;
		turnRight.guiTexture.enabled = true;
	}

	void Pause_TurnRight()
	{
		complete.guiTexture.enabled = false;
		turnRight.guiTexture.enabled = false;
		turnRight_Complete_Lock = true;
		
		drift_Complete_Lock = false;
		drift.guiTexture.enabled = true;
	}

	void Pause_Drift()
	{
		complete.guiTexture.enabled = false;
		drift.guiTexture.enabled = false;
		drift_Complete_Lock = true;
		
		lookLeft_Complete_Lock = false;
		lookLeft.guiTexture.enabled = true;
	}

	void Pause_LookLeft()
	{
		complete.guiTexture.enabled = false;
		lookLeft.guiTexture.enabled = false;
		lookLeft_Complete_Lock = true;
		
		lookRight_Complete_Lock = false;
		lookRight.guiTexture.enabled = true;
	}

	void Pause_LookRight()
	{
		complete.guiTexture.enabled = false;
		lookRight.guiTexture.enabled = false;
		lookRight_Complete_Lock = true;
		
		toggleMode_Complete_Lock = false;
		modeToggle.guiTexture.enabled = true;
	}

	/// <summary>
	/// Besides moving on to hover forward, this step switches the mode flags. After it, w, s, a and
	/// d presses count for the hover steps instead of the kart steps.
	/// </summary>
	void Pause_ToggleMode()
	{
		complete.guiTexture.enabled = false;
		modeToggle.guiTexture.enabled = false;
		toggleMode_Complete_Lock = true;

		hoverForward_Complete_Lock = false;
		hover_Forward.guiTexture.enabled = true;

		hoverModeTextures = true;
		kartModeTextures = false;
	}

	void Pause_HoverForward()
	{
		complete.guiTexture.enabled = false;
		hover_Forward.guiTexture.enabled = false;
		hoverForward_Complete_Lock = true;
		
		hoverBackward_Complete_Lock = false;
		hover_Backward.guiTexture.enabled = true;
	}

	void Pause_HoverBackward()
	{
		complete.guiTexture.enabled = false;
		hover_Backward.guiTexture.enabled = false;
		hoverBackward_Complete_Lock = true;
		
		hoverStrafeLeft_Complete_Lock = false;
		hover_StrafeLeft.guiTexture.enabled = true;
	}

	void Pause_HoverStrafeLeft()
	{
		complete.guiTexture.enabled = false;
		hover_StrafeLeft.guiTexture.enabled = false;
		hoverStrafeLeft_Complete_Lock = true;
		
		hoverStrafeRight_Complete_Lock = false;
		hover_StrafeRight.guiTexture.enabled = true;
	}

	void Pause_HoverStrafeRight()
	{
		complete.guiTexture.enabled = false;
		hover_StrafeRight.guiTexture.enabled = false;
		hoverStrafeRight_Complete_Lock = true;
		
		hoverTurnLeft_Complete_Lock = false;
		hover_TurnLeft.guiTexture.enabled = true;
	}

	void Pause_HoverTurnLeft()
	{
		complete.guiTexture.enabled = false;
		hover_TurnLeft.guiTexture.enabled = false;
		hoverTurnLeft_Complete_Lock = true;
		
		hoverTurnRight_Complete_Lock = false;
		hover_TurnRight.guiTexture.enabled = true;
	}

	/// <summary>
	/// This is the last hover step. The chain then moves on to use pickup, which is checked without
	/// any mode flag.
	/// </summary>
	void Pause_HoverTurnRight()
	{
		complete.guiTexture.enabled = false;
		hover_TurnRight.guiTexture.enabled = false;
		hoverTurnRight_Complete_Lock = true;

		usePickup_Complete_Lock = false;
		usePickup.guiTexture.enabled = true;;
	}

	void Pause_UsePickup()
	{
		complete.guiTexture.enabled = false;
		usePickup.guiTexture.enabled = false;
		usePickup_Complete_Lock = true;
		
		useSpecial_Complete_Lock = false;
		useSpecial.guiTexture.enabled = true;
	}

	/// <summary>
	/// This is the final step. It unlocks no further step and sets endTutorial, so the next Update
	/// loads the menu scene.
	/// </summary>
	void Pause_UseSpecial()
	{
		complete.guiTexture.enabled = false;
		useSpecial.guiTexture.enabled = false;
		useSpecial_Complete_Lock = true;

		endTutorial = true;
	}
}

/*
 * Shows a pause menu in offline play. The Pause button toggles it only while the game controller's
 * countdown and hasEnded flags are both false, and each toggle sends changePause to AI-tagged
 * objects. OnGUI stops the clock while the menu or a confirmation screen is up. The confirmations
 * either return to the menu, or reset the clock and leave through getOuttaTown.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour {
	
	public bool paused = false;	
	public bool retreat = false;
	public bool quittime = false;
	
	public GUIStyle Option0Style;
	public GUIStyle Option1Style;
	public GUIStyle Option2Style;
	public GUIStyle Option3Style;

	public OfflineController theSwitchIsOnOFF;
		
	void Start() {
		// Needs a GameObject named GameController carrying an OfflineController, because Update
		// reads it every frame.
		theSwitchIsOnOFF = GameObject.Find("GameController").GetComponent<OfflineController>();
		Option0Style.font = Resources.Load<Font>("Fonts/FuturaExtended");
		Option1Style.font = Resources.Load<Font>("Fonts/FuturaExtended");
		Option2Style.font = Resources.Load<Font>("Fonts/FuturaExtended");
		Option3Style.font = Resources.Load<Font>("Fonts/FuturaExtended");
		Option0Style.alignment = TextAnchor.UpperCenter;
		Option1Style.alignment = TextAnchor.UpperCenter;
		Option2Style.alignment = TextAnchor.UpperCenter;
		Option3Style.alignment = TextAnchor.UpperCenter;
		Option0Style.fontSize = 20;
		Option1Style.fontSize = 20;
		Option2Style.fontSize = 20;
		Option3Style.fontSize = 20;
		Option0Style.padding.top = 70;
		Option1Style.padding.top = 45;
		Option2Style.padding.top = 45;
		Option3Style.padding.top = 45;
	}
	
	void Update() {
		if (theSwitchIsOnOFF.countdown == false && theSwitchIsOnOFF.hasEnded == false) {
			// GetButtonDown is true for one frame per press, so a press flips the state once. The
			// clock is stopped in OnGUI, but it is restored here on unpause.
			if(Input.GetButtonDown("Pause") && !paused) {
				paused = true;
				
				
				GameObject[] thearray1 = GameObject.FindGameObjectsWithTag("AI");
				foreach(GameObject x in thearray1) x.BroadcastMessage("changePause");
				
			}
			
			else if(Input.GetButtonDown("Pause") && paused) {
				paused = false;
				// Resume clock
				Time.timeScale = 1;
				
				GameObject[] thearray1 = GameObject.FindGameObjectsWithTag("AI");
				foreach(GameObject x in thearray1) x.BroadcastMessage("changePause");
			}
			
		}
	}
	
	/// <summary>
	/// Any string other than these two names does nothing.
	/// </summary>
	void getOuttaTown (string PlaceToGo) {
		if(PlaceToGo == ("Main Menu")) {
			Application.LoadLevel("MenuScreens");
		}
		if (PlaceToGo == ("Quit")) {
			Application.Quit();
		}
	}
	
	void OnGUI() {
		


		// Pause menu's where the party's at, where the party's at, the party's at menu.
	
		
		if(paused) {
			
			// Stop the clock
			Time.timeScale = 0;

				//Buttons
				if(GUI.Button(new Rect(Screen.width/2 - 128, Screen.height/2 - 125, 256, 128), "Resume", Option1Style)) { 
					// Same steps as the keyboard unpause in Update: clear the flag, restart the
					// clock, toggle AI pause.
					paused = false;
					
					// Resume clock
					Time.timeScale = 1;
					
					GameObject[] thearray1 = GameObject.FindGameObjectsWithTag("AI");
					foreach(GameObject x in thearray1) x.BroadcastMessage("changePause");					
				}
				
				if(GUI.Button(new Rect(Screen.width/2 - 128, Screen.height/2, 256, 128), "Main Menu", Option2Style)) {
					paused = false;
					retreat = true;
				}

				if(GUI.Button(new Rect(Screen.width/2 - 128, Screen.height/2 + 125, 256, 128), "Quit", Option3Style)) {
					paused = false;
					quittime = true;
				}
			}
		
		if(retreat) {
			
			// Stop the clock
			Time.timeScale = 0;
			
			// The label uses Option0Style, the one style with 70 rather than 45 pixels of top
			// padding.
			GUI.Label(new Rect(Screen.width/2 - 192, 0, 384, 192), "Are you sure?", Option0Style);
			if(GUI.Button(new Rect(Screen.width/2 - 128, Screen.height/2 - 125, 256, 128), "Yes", Option2Style)) {
				// Time.timeScale is global and persists across level loads, so it is reset before
				// leaving; otherwise the next scene would start frozen.
				Time.timeScale = 1;	
				getOuttaTown("Main Menu");
			}
			
			if(GUI.Button(new Rect(Screen.width/2 - 128, Screen.height/2 + 25, 256, 128), "No", Option3Style)) {
				retreat = false;
				paused = true;
			}
			
			
			
			
			
		}
		
		
		if(quittime) {
			
			// Stop the clock
			Time.timeScale = 0;
			
			GUI.Label(new Rect(Screen.width/2 - 192, 0, 384, 192), "Are you sure?", Option0Style);
			if(GUI.Button(new Rect(Screen.width/2 - 128, Screen.height/2 - 125, 256, 128), "Yes", Option2Style)) {
				Time.timeScale = 1;
				getOuttaTown("Quit");
			}
			
			if(GUI.Button(new Rect(Screen.width/2 - 128, Screen.height/2 + 25, 256, 128), "No", Option3Style)) {
				quittime = false;
				paused = true;
			}
			
			
			
			
			
		}
		
	}		
	
	/// <summary>
	/// Reports false while a confirmation screen is open, since paused is cleared when one opens.
	/// </summary>
	public bool getPause()
	{

		return paused;

	}
}

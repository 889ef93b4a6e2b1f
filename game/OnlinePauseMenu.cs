/*
 * Draws the in-match pause menu with immediate-mode GUI driven by three flags. Escape sets paused,
 * and each frame OnGUI shows the menu or one of two confirmation screens, holding Time.timeScale
 * at 0 while any is up. Only Resume restarts the clock and notifies AI objects; the confirmations
 * load the menu scene, quit, or return to the menu.
 */
using UnityEngine;

public class OnlinePauseMenu : MonoBehaviour {
	
	private bool paused = false;	
	private bool disjoint = false;
	private bool quittime = false;
	
	public GUIStyle Option0Style;
	public GUIStyle Option1Style;
	public GUIStyle Option2Style;
	public GUIStyle Option3Style;
		
	void Start() {
		// All four styles get the same font, centering and size; Option0 alone gets 70 pixels of
		// top padding instead of 45.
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

		// GetKey stays true while the key is held, which only sets the flag again; leaving the
		// menu goes through Resume.
		if(Input.GetKey("escape")) paused = true;
		
	}
	
	void OnGUI() {
		
		// Buttons are 256 by 128 and centered: at 1280 pixels wide, x = 640 - 128 = 512. The three
		// menu buttons step 125 pixels down the screen.
		if(paused) {
			
			// Stop the clock
			Time.timeScale = 0;
			
			//Buttons
			if(GUI.Button(new Rect(Screen.width/2 - 128, Screen.height/2 - 125, 256, 128), "Resume", Option1Style)) { 
				paused = false;
				
				// Resume clock
				Time.timeScale = 1;
				
				//Turn back on AI movement
				GameObject[] thearray1 = GameObject.FindGameObjectsWithTag("AI");
				// BroadcastMessage calls changePause on every component of each AI-tagged object
				// and its children.
				foreach(GameObject x in thearray1) x.BroadcastMessage("changePause");
			}
			
			if(GUI.Button(new Rect(Screen.width/2 - 128, Screen.height/2, 256, 128), "Disconnect", Option2Style)) {
				paused = false;
				disjoint = true;
			}

			if(GUI.Button(new Rect(Screen.width/2 - 128, Screen.height/2 + 125, 256, 128), "Quit", Option3Style)) {
				paused = false;
				quittime = true;
			}
		}
		
		if(disjoint) {
			
			// Stop the clock
			Time.timeScale = 0;
			
			GUI.Label(new Rect(Screen.width/2 - 192, 0, 384, 192), "Are you sure?", Option1Style);
			if(GUI.Button(new Rect(Screen.width/2 - 128, Screen.height/2 - 125, 256, 128), "Yes", Option2Style)) {
				Application.LoadLevel("MenuScreens");
			}
			
			if(GUI.Button(new Rect(Screen.width/2 - 128, Screen.height/2 + 25, 256, 128), "No", Option3Style)) {
				// No swaps the flags back, so the pause menu is drawn again from the next frame.
				disjoint = false;
				paused = true;
			}
			
			
			
			
			
		}
		
		
		if(quittime) {
			
			// Stop the clock
			Time.timeScale = 0;
			
			GUI.Label(new Rect(Screen.width/2 - 192, 0, 384, 192), "Are you sure?", Option1Style);
			if(GUI.Button(new Rect(Screen.width/2 - 128, Screen.height/2 - 125, 256, 128), "Yes", Option2Style)) {
				Application.Quit();
			}
			
			if(GUI.Button(new Rect(Screen.width/2 - 128, Screen.height/2 + 25, 256, 128), "No", Option3Style)) {
				quittime = false;
				paused = true;
			}
			
			
			
			
			
		}		
	}		
}

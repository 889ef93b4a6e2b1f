/*
 * Runs the online lobby where each player picks a character, then a kart, then an item, and the
 * host collects everyone's picks before loading the stage. Update raycasts mouse clicks from
 * whichever of the three selection cameras is active and moves through the stages with the flags
 * nameAndBusiness, licenseToUhDrive and showMeTheItem. OnGUI draws the matching name and
 * description panels, the waiting screens and the disconnect dialogs. Picks live in three lists on
 * the shared DataController, indexed by each player's onlinePlayerNumber. Clients send their picks
 * to the host by RPC; the host writes them with the Register methods and rebroadcasts each whole
 * list, which other peers rebuild through the Clear and AddTo RPCs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Every RPC here goes through networkView, so this component needs a NetworkView on its
/// GameObject. Start also expects a scene object named DataController that carries both a
/// DataController and a Tips component.
/// </summary>
public class OnlineMenuController : MonoBehaviour {

	/// <summary>
	/// Transform last hit by the mouse raycast, from either a click or a hover. Its name decides
	/// every selection branch in Update.
	/// </summary>
	public Transform selected;
	public AudioSource clickAudio;

	/// <summary>
	/// True while the disconnect confirmation dialog is open. It blocks clicks in Update and swaps
	/// the normal screen in OnGUI for the Yep/Nope dialog.
	/// </summary>
	bool existentialDespair = false;
	/// <summary>
	/// Tip text shown on both waiting screens. Start sets it once and Tippy refreshes it every ten
	/// seconds.
	/// </summary>
	public string tipsy = string.Empty;
	
	/// <summary>
	/// Each of these three becomes true once a character, kart or item has been clicked. Each gates
	/// both its panel in OnGUI and its Next button in Update.
	/// </summary>
	public bool personToPlay = false;
	public bool kartToKruise = false;
	public bool weaponToWield = false;
	/// <summary>
	/// Set on the host by ThingsForOnlinePlayersToDo when no clients remain, or on any peer by
	/// OnDisconnectedFromServer. While set, Update ignores clicks and OnGUI shows the
	/// return-to-menu overlay.
	/// </summary>
	public bool disconnected = false;

	/// <summary>
	/// Every name here must exist in the scene with a Light component, because lightBreaker looks
	/// each one up on every call.
	/// </summary>
	public string[] lightNames = {"KathyLight" , "KtronLight" , "PHLight" , "GregLight" , "GramLight" , "DonLight" , "RWLight" , "BOLight" , "BRLight", "BuLight" , "BTLight" , "LTLight" , "AcidLight" , "BoomLight" , "CalLight" , "ChainLight" , "FlameLight" , "MineLight" , "HammLight" , "PulseLight" , "ShieLight", "RangLight", "LeafScreenLight", "IllusoryLight" , "FreezeLight", "SkyLight" , "GraveLight" , "CaveLight"};	
	
	/// <summary>
	/// Camera the click and hover rays are cast from. cameraChanger keeps it in step with whichever
	/// stage camera is enabled.
	/// </summary>
	public Camera currCam;
	public Camera charCamera;
	public Camera itemCamera;
	public Camera kartCamera;

	/// <summary>
	/// Found in Start. It holds the player handles, this player's number, the three pick lists, and
	/// the room and stage details shared with other scenes.
	/// </summary>
	public DataController DaController;
	public Tips Tipster;
	public int tipTimer;

	public Character myChar;
	public KartStyle  myKart;
	public Item       myItem;
	
	GameObject[] AIKarts;
	public GameObject BotKart;
	
	
	public Texture daButtonTexture;
	public Texture daMultiplayerOverlay;
	public Texture daInputOverlay;
	public Texture daLevelButtonOverlay;
	public Texture daStartButtonOverlay;

	public GUIStyle daGUIStyle;
	public GUIStyle daGUIMultiStyle;

	public GUIStyle daLevelStyle;
	public GUIStyle daInputStyle;
	public GUIStyle daStartStyle;
	public GUIStyle daNiceTextStyle;
	public GUIStyle daSwellTextStyle;
	public GUIStyle daNewyGUIStyle;

	public AudioClip on_select_kathy;
	public AudioClip on_select_ktron;
	public AudioClip on_select_hippy;
	public AudioClip on_select_granny;
	public AudioClip on_select_pumpkin;
	public AudioClip on_select_don;
	/// <summary>
	/// Stopped and restarted with the chosen character's clip on every character click, so voices
	/// never overlap.
	/// </summary>
	public AudioSource voices;
	
	/// <summary>
	/// CharNames and charWriteUps are parallel arrays indexed by Charno, so their entries must stay
	/// in the same order. koalaChooser matches against CharNames, not against scene object names.
	/// </summary>
	public string[] CharNames = {"Kathy Koala" , "Koalatron" , "Pumpkin Head" , "Greg Koala" , "Granny Koala" , "Don Koalio" };
	public string[] charWriteUps = { "A bashful, nerdy girl-next-door type. Most days, Kathy would prefer to curl up with a good book and a warm glass of milk, but she enjoys a good kart battle here and there." , "A cyborg constructed from the latest technological advances and the broken body of a skilled kart battler. Oddly enough, he was named 'Koalatron' *before* the accident." , "The local evil genius, supervillian, and all-around 'bad guy'. Some say he chose the Pumpkin Head as a sign of what he'd become; others say the pumpkin chose *him*." , "A lover, not a fighter... and it just so happens that he loves kart battling! When he's not behind the wheel, he can be found tending to his all-natural eucalyptus garden." , "50 years ago, Karolina Koala was the Sydney Circuit's greatest champion. 50 years later, she's still driving circles around today's kids, showing that this old girl's still got it." , "The head of the Koala Mafia's local chapter. A friendly sort, if you stay on his good side. Don't tell anyone, but he doesn't smoke - that cigar's made of chocolate." };

	/// <summary>
	/// kartIdents and kartWriteUps share the Kartno index in the same way.
	/// </summary>
	public string[] kartIdents = { "Buggy" , "Box Tank" , "Round Tank" , "Derby Racer" , "Racer Orange" , "Formula Racer"};
	string[] kartWriteUps = { "Fairly Balanced stats, though its acceleration is better than average" , "The Hover Mode champion! But it's not so great in Racer Mode" , "It accelerates slowly, but it's got the best top speeds in the game" , "Quicker than normal while in Racer Mode, though it's a bit worse in Hover Mode" , "Perfectly balanced stats!" , "Fast as can be in Racer Mode, but it's lousy while in Hover Mode"};

	/// <summary>
	/// itemNames and itemWriteUps share the Itemno index. itemPicker leaves Itemno unchanged for a
	/// name not found here.
	/// </summary>
	public string[] itemNames = {"Acid Rain" , "Boom Bang" , "Caltrops" , "Chain Lightning" , "Flamethrower" , "Gravity Mine" , "Hammer" , "Item Pulse" , "Shield" , "Rang-A-Rang" , "Leaf Screen" , "Illusory" , "Freeze Blast"};
	public string[] itemWriteUps = { "Showers down toxins, hurting enemies over time. Try to avoid the rain yourself" , "Fires a short-fused missile in a straight line" , "Lays a spike trap. Non-hovering enemies who drive over it will take damage" , "Shoots a close-range bolt of lightning. Can jump between nearby foes" , "Blasts a jet of fire forwards, hurting enemies in front of the kart" , "Lays an explosive trap. Enemies who hover over it are forced into kart mode" , "Swings a massive mallet to deal direct damage to enemies in front of the kart" , "Knocks away all enemy items" , "Briefly protects the player from enemy attacks. Also lets user damage other players by colliding into them" , "Hurls a boomerang that homes in on a nearby enemy to deal damage" , "Decreases opponent visibility temporarily" , "Temporarily makes player invisible to opponents" , "Briefly slows & freezes nearby enemies." };
	
	/// <summary>
	/// True while the character stage is showing. It is cleared only once a free character is
	/// confirmed.
	/// </summary>
	bool nameAndBusiness = true;
	
	/// <summary>
	/// Set when the confirmed character already belongs to another human slot. OnGUI then shows the
	/// TAKEN notice instead of the character panel, until another character is clicked.
	/// </summary>
	bool itstaken = false;
	private int Charno = 0;
	
	/// <summary>
	/// True during the kart stage, from a confirmed character until a confirmed kart.
	/// </summary>
	bool licenseToUhDrive  = false;
	private int Kartno = 0;
	
	/// <summary>
	/// True during the item stage. Unlike kart clicks, item clicks in Update are handled only while
	/// this is set.
	/// </summary>
	bool showMeTheItem = false;
	private int Itemno = 0;
	
	/// <summary>
	/// Start sets exactly one of these from DataController.playerType. Any value other than "Host"
	/// makes this peer a client.
	/// </summary>
	bool isHost;
	bool isClient;
	/// <summary>
	/// These are the final screens. waitingForClients belongs to the host and waitingForHost to a
	/// client; each is set once the item is confirmed.
	/// </summary>
	bool waitingForClients = false;
	bool waitingForHost = false;
	
	public HostData iWannaBeAPartOfIt;
	/// <summary>
	/// OnMasterServerEvent fills this whenever the master server delivers a host list.
	/// </summary>
	private HostData[] hostList;
	
	/// <summary>
	/// Trailing dots for the waiting messages. Tappy cycles them through "", ".", ".." and "...".
	/// </summary>
	private string drummingPeriods = string.Empty;
	
	/// <summary>
	/// Copied from RatioSetter in Start. Every GUI rectangle is built from fractions of these plus
	/// RatioSetter's offsets.
	/// </summary>
	private int screenWidth;
	private int screenHeight;

	
	/// <summary>
	/// Sets normal time, so the WaitForSeconds delays in Tippy and Tappy advance; those delays run
	/// on scaled time and would stall at a scale of 0.
	/// </summary>
	void Awake(){
		Time.timeScale = 1f;
		daNiceTextStyle.normal.textColor = Color.black;
	}
	
	// Use this for initialization
	void Start () {
		screenWidth = RatioSetter.screenWidth;
		screenHeight = RatioSetter.screenHeight;
		
		// Paddings scale with the screen using integer division. For example, a 1500 by 900 screen
		// gives the input style 20 px left padding and 18 px top.
		daInputStyle.padding.left = screenWidth/75;
		daInputStyle.padding.top  = screenHeight/50;
		
		daStartStyle.padding.left = screenWidth/75;
		daStartStyle.padding.top  = screenHeight/100;
		
		daNiceTextStyle.padding.left = screenWidth/40;
		daNiceTextStyle.padding.right = screenWidth/40;
		daNiceTextStyle.padding.top = screenHeight/40;
		
		daSwellTextStyle.padding.top  = screenHeight/40;
		
		
		// Begins on the character stage, where only the character camera renders.
		charCamera.enabled = true;
		itemCamera.enabled = false;
		kartCamera.enabled = false;

		currCam = charCamera;
		// No entry in lightNames matches this name, so every light ends at intensity 0.
		lightBreaker("notADangThingHasThisName");

		personToPlay = false;
		kartToKruise = false;
		weaponToWield = false;

		// NULL marks a category not picked yet. The host's Start button stays hidden while any
		// item slot is still NULL.
		myChar = (Character.NULL);
		myKart = (KartStyle.NULL);
		myItem = (Item.NULL);
		
		// Both lookups need the DataController object. If Find returns null, GetComponent throws
		// and the rest of Start never runs.
		DaController = GameObject.Find("DataController").GetComponent<DataController>();
		Tipster = GameObject.Find("DataController").GetComponent<Tips>();
		
		// Appends one NULL slot per known player, so all three pick lists line up index by index
		// with onlinePlayerHandles. The Register RPCs and CreateAI index into these slots.
		for(int i = 0; i < DaController.onlinePlayerHandles.Count; i++){
			DaController.onlinePlayerDudes.Add (Character.NULL);
			DaController.onlineKartBuilds.Add (KartStyle.NULL);
			DaController.onlineTieredItems.Add (Item.NULL);
		}

		if(DaController.playerType == "Host"){
			isHost = true;
		}else{
			isClient = true;
		}
		
		// RPCMode.All runs CreateAI on this peer and on every connected peer. Each one evaluates
		// its own Network.connections count.
		if(DaController.withAI){
			networkView.RPC("CreateAI", RPCMode.All);
		}
		
		// Shows a first tip at once. It then starts the ten-second tip loop and the quarter-second
		// dots loop, which keep running as long as this object does.
		Tipster.LazyTipSetter();
		tipsy = Tipster.GetTip();
		StartCoroutine(Tippy());
		StartCoroutine(Tappy());
	}
	
	/// <summary>
	/// Sets the light named dimmer to intensity 0.3 and turns every other light in lightNames to 0,
	/// so at most one spotlight is on. A name that matches nothing darkens them all. Each call runs
	/// GameObject.Find for every name, so one missing light object makes the call throw.
	/// </summary>
	void lightBreaker(string dimmer){
		
			for(int x= 0; x < lightNames.Length; x++){
				if(dimmer == lightNames[x]){
					GameObject.Find(lightNames[x]).GetComponent<Light>().intensity = 0.3f;
				}else{
					GameObject.Find(lightNames[x]).GetComponent<Light>().intensity = 0f;
				}
			}
		
	}

	
	/// <summary>
	/// Enables champCam, disables the other two, and makes champCam the raycast source. changerCam
	/// starts as charCamera, so a camera that is none of the three ends with charCamera re-enabled:
	/// it is switched off in the first else and back on at the end.
	/// </summary>
	void cameraChanger(Camera champCam){
		
		Camera changerCam = charCamera;
		
		if(champCam == charCamera){
			changerCam = charCamera;
		}else{
			charCamera.enabled = false;
		}
		
		if(champCam == itemCamera){
			changerCam = itemCamera;
		}else{
			itemCamera.enabled = false;
		}
		
		if(champCam == kartCamera){
			changerCam = kartCamera;
		}else{
			kartCamera.enabled = false;
		}
		
		changerCam.enabled = true;
		currCam = changerCam;
		
	}
	
	/// <summary>
	/// Sets Charno to the index of trigger in CharNames; for example, "Greg Koala" gives 3. A name
	/// not in the list leaves Charno as it was, so callers must pass display names, not scene
	/// object names.
	/// </summary>
	void koalaChooser(string trigger){
		
		for(int x= 0; x < CharNames.Length; x++){
			if(CharNames[x] == trigger){
				Charno = x;
			}
		}
		
	}
	
	/// <summary>
	/// Same lookup against kartIdents into Kartno; for example, "Derby Racer" gives 3.
	/// </summary>
	void carQuerier(string trigger){
		
		for(int x= 0; x < kartIdents.Length; x++){
			if(kartIdents[x] == trigger){
				Kartno = x;
			}
		}
	}
		
	/// <summary>
	/// Same lookup against itemNames into Itemno; for example, "Chain Lightning" gives 3.
	/// </summary>
	void itemPicker(string trigger){
		
		for(int x= 0; x < itemNames.Length; x++){
			if(itemNames[x] == trigger){
				Itemno = x;
			}
		}
		
	}
	

	/// <summary>
	/// Immediate-mode GUI, rebuilt on every GUI event. Each button is an empty-text GUI.Button for
	/// the click area, followed by a GUI.Label on the same rectangle for the styled caption, and
	/// later calls draw on top. The confirm dialog replaces the normal screen; the disconnected
	/// overlay draws independently of it.
	/// </summary>
	void OnGUI(){

		float xOffset = RatioSetter.xOffset;
		float yOffset = RatioSetter.yOffset;
		
		// Both messages use the same centred box, a third of the screen wide and high. On a 1200
		// by 900 screen it spans x 400 to 800 and y 300 to 600, plus offsets.
		if(disconnected){
			
			if(isClient){
				GUI.Label(new Rect((xOffset+screenWidth/3), (yOffset+screenHeight/3), screenWidth/3, screenHeight/3), string.Empty , daNewyGUIStyle );
				GUI.Label(new Rect((xOffset+screenWidth/3), (yOffset+screenHeight/3), screenWidth/3, screenHeight/3), "\n\nSorry, you seem to have lost connection with the server." , daSwellTextStyle );
			}
			
			if(isHost){
				GUI.Label(new Rect((xOffset+screenWidth/3), (yOffset+screenHeight/3), screenWidth/3, screenHeight/3), string.Empty , daNewyGUIStyle );
				GUI.Label(new Rect((xOffset+screenWidth/3), (yOffset+screenHeight/3), screenWidth/3, screenHeight/3), "\n\nSorry, all clients seem to have disconnected from the server. Your session will be closed." , daSwellTextStyle );
			}
			
			
			// The button is screenWidth/7 wide and starts screenWidth/14 left of centre, so it
			// sits centred. The host also shuts its server and master server listing before the
			// room fields are cleared and the menu scene loads.
			if(GUI.Button(new Rect((xOffset+(screenWidth/2)-(screenWidth/14)) , yOffset+screenHeight/2 , screenWidth/7, screenHeight/16), string.Empty, daStartStyle)){
				if(isHost){
					StopServer();
				}
				ClientAmnesia();
				Application.LoadLevel("MenuScreens");
			}
			GUI.Label(new Rect((xOffset+(screenWidth/2)-(screenWidth/14)) , yOffset+screenHeight/2 , screenWidth/7, screenHeight/16), "Return to Main Menu" , daSwellTextStyle);
		}
		
		// Yep leaves the lobby the same way as the disconnected button, and Nope closes the
		// dialog. The two buttons are screenWidth/10 wide, one ending and the other starting at
		// the horizontal centre.
		if(existentialDespair){
			GUI.Label(new Rect((xOffset+screenWidth/3), (yOffset+screenHeight/3), screenWidth/3, screenHeight/3), string.Empty , daNewyGUIStyle );
			
			if(isHost){
				GUI.Label(new Rect((xOffset+screenWidth/3), (yOffset+screenHeight/3), screenWidth/3, screenHeight/3), "\n\nAre you sure you'd like to disconnect? As the host, by disconnecting, you will force all other players to disconnect." , daSwellTextStyle );
			}else{
				GUI.Label(new Rect((xOffset+screenWidth/3), (yOffset+screenHeight/3), screenWidth/3, screenHeight/3), "\n\nAre you sure you'd like to disconnect?" , daSwellTextStyle );
			}
			
			if(GUI.Button(new Rect(((xOffset+screenWidth/2)-(screenWidth/10)) , yOffset+screenHeight/2 , screenWidth/10, screenHeight/16), string.Empty, daStartStyle)){
				if(isHost){
					StopServer();
				}
				ClientAmnesia();
				Application.LoadLevel("MenuScreens");
			}
			if(GUI.Button(new Rect((xOffset+screenWidth/2) , yOffset+screenHeight/2 , screenWidth/10, screenHeight/16), string.Empty, daStartStyle)){
				existentialDespair = false;
			}
			GUI.Label(new Rect(((xOffset+screenWidth/2)-(screenWidth/10)) , yOffset+screenHeight/2 , screenWidth/10, screenHeight/16), "Yep" , daSwellTextStyle);
			GUI.Label(new Rect((xOffset+screenWidth/2) , yOffset+screenHeight/2 , screenWidth/10, screenHeight/16), "Nope" , daSwellTextStyle);
		}else{
			
			// Disconnect button at the top edge, centred like the return button. Clicking it only
			// opens the confirmation dialog.
			if(GUI.Button(new Rect((xOffset+(screenWidth/2)-(screenWidth/20)) , yOffset , screenWidth/10, screenHeight/16), string.Empty, daStartStyle)){
				existentialDespair = true;
			}
			GUI.Label(new Rect((xOffset+(screenWidth/2)-(screenWidth/20)) , yOffset , screenWidth/10, screenHeight/16), "Disconnect" , daSwellTextStyle );
		
			
			// The TAKEN notice wins over the character panel. The panel appears only during the
			// character stage, after a character has been clicked.
			if(itstaken){
				
				GUI.skin.textArea.wordWrap = true;
				GUI.Label(new Rect((xOffset+27*screenWidth/70) , (yOffset+7*screenHeight/8) , screenWidth/4, screenHeight/10) , daButtonTexture , daGUIStyle );
				GUI.Label(new Rect((xOffset+27*screenWidth/70) , (yOffset+7*screenHeight/8) , screenWidth/4, screenHeight/10), "That character is TAKEN" , daNiceTextStyle);
			}else if(nameAndBusiness && personToPlay){

				GUI.skin.textArea.wordWrap = true;
				// Each panel draws an empty label in daNewyGUIStyle as the backing box, then its
				// text over the same rectangle.
				GUI.Label(new Rect(((xOffset+3*screenWidth/8)) , (yOffset+2*screenHeight/7) , screenWidth/4 + 5, screenHeight/10) , string.Empty , daNewyGUIStyle);
				GUI.Label(new Rect(((xOffset+3*screenWidth/8)) , (yOffset+2*screenHeight/7) , screenWidth/4 + 5, screenHeight/10),  CharNames[Charno] , daSwellTextStyle);
				
				GUI.Label(new Rect((xOffset+screenWidth/4) , yOffset+7*screenHeight/8 , screenWidth/2, screenHeight/8), string.Empty , daNewyGUIStyle );
				GUI.Label(new Rect((xOffset+screenWidth/4) , yOffset+7*screenHeight/8 , screenWidth/2, screenHeight/10), charWriteUps[Charno], daNiceTextStyle);
				
			}
			
			
			// The kart and item panels follow the same pattern, using Kartno and Itemno into their
			// parallel arrays.
			if(licenseToUhDrive && kartToKruise){
				
				GUI.skin.textArea.wordWrap = true;
				GUI.Label(new Rect(((xOffset+3*screenWidth/8)) , (yOffset+2*screenHeight/7) , screenWidth/4 + 5, screenHeight/10), string.Empty , daNewyGUIStyle);
				GUI.Label(new Rect(((xOffset+3*screenWidth/8)) , (yOffset+2*screenHeight/7) , screenWidth/4 + 5, screenHeight/10),  kartIdents[Kartno] , daSwellTextStyle);
				
				GUI.Label(new Rect((xOffset+screenWidth/4) , yOffset+7*screenHeight/8 , screenWidth/2, screenHeight/8), string.Empty , daNewyGUIStyle );
				GUI.Label(new Rect((xOffset+screenWidth/4) , yOffset+7*screenHeight/8 , screenWidth/2, screenHeight/10), kartWriteUps[Kartno] , daNiceTextStyle);
			}
			
			if(showMeTheItem && weaponToWield){
				
				GUI.skin.textArea.wordWrap = true;
				GUI.Label(new Rect(((xOffset+3*screenWidth/8)) , (yOffset+2*screenHeight/7) , screenWidth/4 + 5, screenHeight/10), string.Empty , daNewyGUIStyle);
				GUI.Label(new Rect(((xOffset+3*screenWidth/8)) , (yOffset+2*screenHeight/7) , screenWidth/4 + 5, screenHeight/10), itemNames[Itemno] , daSwellTextStyle);
				
				GUI.Label(new Rect((xOffset+screenWidth/4) , yOffset+7*screenHeight/8 , screenWidth/2, screenHeight/8), string.Empty , daNewyGUIStyle );
				GUI.Label(new Rect((xOffset+screenWidth/4) , yOffset+7*screenHeight/8 , screenWidth/2, screenHeight/10), itemWriteUps[Itemno] , daNiceTextStyle);
				
			}
			
			// Host's lobby screen. It builds one line per connected handle and shows them with the
			// room and stage names.
			if(waitingForClients){
				
				string PlayerList = string.Empty;
				bool itemsSet = true;

				for(int j = 0; j < DaController.onlinePlayerHandles.Count; j++){
					PlayerList = PlayerList + "\n" + DaController.onlinePlayerHandles[j];
				}
				
				GUI.Label(new Rect((xOffset+screenWidth/8), (yOffset+screenHeight/5), 3*screenWidth/4, 3*screenHeight/5), string.Empty, daGUIMultiStyle); 
				GUI.Label(new Rect((xOffset+screenWidth/8), (yOffset+screenHeight/5), 3*screenWidth/4, 3*screenHeight/5),
                          DaController.onlinePlayerHandles.Count + " player(s) connected to server \"" + DaController.roomName + "\"" + "\n\nStage: " + DaController.onlineLevelTheName +
                          "\nCurrent Players:" + PlayerList ,daSwellTextStyle);
				
					// The Start button appears only when no item slot is NULL. Slots filled by
					// CreateAI already hold Rocket, so they count as done. The loop runs to the
					// handle count, so the item list must hold at least that many entries.
					for(int j = 0; j < DaController.onlinePlayerHandles.Count; j++){
						if(DaController.onlineTieredItems[j] == Item.NULL){
							itemsSet = false;
						}
					}

					if(itemsSet){
						if(GUI.Button(new Rect((xOffset+(screenWidth/2)-(screenWidth/20)) , (yOffset+((screenHeight/2)+(screenHeight/9))) , screenWidth/10, screenHeight/15), string.Empty, daStartStyle)){
							HostStartOnlineGame();
						}
						GUI.Label(new Rect((xOffset+(screenWidth/2)-(screenWidth/20)) , (yOffset+((screenHeight/2)+(screenHeight/9))) , screenWidth/10, screenHeight/15), "Start Game" , daSwellTextStyle);
					}else{
						// Until every item slot is set, the waiting text animates with Tappy's
						// dots.
						GUI.Label(new Rect(xOffset+screenWidth/8, (yOffset+((screenHeight/2)+(screenHeight/9))) , 3*screenWidth/4, screenHeight/15) , "WAITING FOR CLIENTS" + drummingPeriods, daNiceTextStyle);
					}
				
				GUI.Label(new Rect(xOffset+screenWidth/8, (yOffset+((screenHeight/2)+(screenHeight/6))) , 3*screenWidth/4, 3*screenHeight/5), tipsy, daNiceTextStyle);
			}
			
			// Client's waiting screen shows the same list without a start control. Clients move on
			// only when the host's ClientStartOnlineGame RPC arrives.
			if(waitingForHost){
				
				string PlayerList = string.Empty;
				for(int j = 0; j < DaController.onlinePlayerHandles.Count; j++){
					PlayerList = PlayerList + "\n" + DaController.onlinePlayerHandles[j];
				}
				
				GUI.Label(new Rect((xOffset+screenWidth/8), (yOffset+screenHeight/5), 3*screenWidth/4, 3*screenHeight/5), string.Empty, daGUIMultiStyle); 
				GUI.Label(new Rect((xOffset+screenWidth/8), (yOffset+screenHeight/5), 3*screenWidth/4, 3*screenHeight/5),
				          DaController.onlinePlayerHandles.Count + " player(s) connected to server \"" + DaController.roomName + "\"" + "\n\nStage: " + DaController.onlineLevelTheName +
				          "\nCurrent Players:" + PlayerList ,daSwellTextStyle);
				
				GUI.Label(new Rect(xOffset+screenWidth/8, (yOffset+((screenHeight/2)+(screenHeight/9))) , 3*screenWidth/4, screenHeight/15) , "WAITING FOR OTHER PLAYERS" + drummingPeriods , daNiceTextStyle);
				
				GUI.Label(new Rect(xOffset+screenWidth/8, (yOffset+((screenHeight/2)+(screenHeight/6))) , 3*screenWidth/4, 3*screenHeight/5), tipsy, daNiceTextStyle);
			}
		}
	}
	
	/// <summary>
	/// Waits ten seconds of scaled time, then picks a fresh tip. It restarts itself with a new
	/// StartCoroutine rather than looping, so the cycle continues until the object is destroyed or
	/// its coroutines are stopped.
	/// </summary>
	IEnumerator Tippy(){
		yield return new WaitForSeconds(10);
		Tipster.LazyTipSetter();
		tipsy = Tipster.GetTip();
		StartCoroutine(Tippy());
	}

	/// <summary>
	/// Every quarter second it steps the dots from empty to one, two, three and back to empty, so a
	/// full cycle takes one second. A value outside these four cases would match nothing and freeze
	/// the dots.
	/// </summary>
	IEnumerator Tappy(){
		yield return new WaitForSeconds(0.25f);
		switch(drummingPeriods){
		case "":
			drummingPeriods = ".";
			break;
		case ".":
			drummingPeriods = "..";
			break;
		case "..":
			drummingPeriods = "...";
			break;
		case "...":
			drummingPeriods = "";
			break;
		}
		StartCoroutine(Tappy());
	}
	
	// Update is called once per frame
	void Update () {
		// Runs before input handling, so a host that has lost all clients stops accepting clicks
		// on the same frame.
		ThingsForOnlinePlayersToDo();
		
		// Clicks are ignored while the confirm dialog or the disconnected overlay is up. Frames
		// without an accepted click fall to the hover branch below.
		if(Input.GetMouseButtonDown(0) && !existentialDespair && !disconnected){
			
			// The ray starts from the active stage camera and stops at the nearest collider. Every
			// selection below compares that collider's object name.
			Ray ray = currCam.camera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			
			if (Physics.Raycast(ray,out hit,Mathf.Infinity)){
				selected = hit.transform;
				
				
				// Each character branch plays the click and voice, starts the Pickin animation and
				// spotlight, and records both the display index and the Character value. Every
				// branch's else turns Pickin off, so any hit, even on a kart, clears Pickin on all
				// but the clicked character. All six character objects are looked up on every hit.
				if(selected.name == "Koalatron"){
					itstaken = false;
					clickAudio.Play();
					voices.Stop();
					voices.clip = on_select_ktron;
					voices.Play();
					GameObject.Find("Koalatron").GetComponent<Animator>().SetBool("Pickin",true);
					lightBreaker("KtronLight");
					koalaChooser("Koalatron");
					personToPlay = true;
					myChar = (Character.Koalatron);
				}else{
					GameObject.Find("Koalatron").GetComponent<Animator>().SetBool("Pickin",false);
				}
				
				if(selected.name == "Kathy"){
					itstaken = false;
					clickAudio.Play();
					voices.Stop();
					voices.clip = on_select_kathy;
					voices.Play();
					GameObject.Find("Kathy").GetComponent<Animator>().SetBool("Pickin",true);
					lightBreaker("KathyLight");
					koalaChooser("Kathy Koala");
					personToPlay = true;
					myChar = (Character.Kathy);
				}else{
					GameObject.Find("Kathy").GetComponent<Animator>().SetBool("Pickin",false);
				}
				
				if(selected.name == "PumpkinHead"){
					itstaken = false;
					clickAudio.Play();
					voices.Stop();
					voices.clip = on_select_pumpkin;
					voices.Play();
					GameObject.Find("PumpkinHead").GetComponent<Animator>().SetBool("Pickin",true);
					lightBreaker("PHLight");
					koalaChooser("Pumpkin Head");
					personToPlay = true;
					myChar = (Character.PumpkinHead);
				}else{
					GameObject.Find("PumpkinHead").GetComponent<Animator>().SetBool("Pickin",false);
				}
				
				if(selected.name == "Greg"){
					itstaken = false;
					clickAudio.Play();
					voices.Stop();
					voices.clip = on_select_hippy;
					voices.Play();
					GameObject.Find("Greg").GetComponent<Animator>().SetBool("Pickin",true);
					lightBreaker("GregLight");
					koalaChooser("Greg Koala");
					personToPlay = true;
					myChar = (Character.Greg);
				}else{
					GameObject.Find("Greg").GetComponent<Animator>().SetBool("Pickin",false);
				}
				if(selected.name == "Granny"){
					itstaken = false;
					clickAudio.Play();
					voices.Stop();
					voices.clip = on_select_granny;
					voices.Play();
					GameObject.Find("Granny").GetComponent<Animator>().SetBool("Pickin",true);
					lightBreaker("GramLight");
					koalaChooser("Granny Koala");
					personToPlay = true;
					myChar = (Character.Granny);
				}else{
					GameObject.Find("Granny").GetComponent<Animator>().SetBool("Pickin",false);
				}
				
				if(selected.name == "DonKoalioo"){
					itstaken = false;
					clickAudio.Play();
					voices.Stop();
					voices.clip = on_select_don;
					voices.Play();
					GameObject.Find("DonKoalioo").GetComponent<Animator>().SetBool("Pickin",true);
					lightBreaker("DonLight");
					koalaChooser("Don Koalio");
					personToPlay = true;
					myChar = (Character.Don);
				}else{
					GameObject.Find("DonKoalioo").GetComponent<Animator>().SetBool("Pickin",false);
				}

				// A character counts as taken when some slot holds the same Character and that
				// slot's handle is not "AI " followed by its index. For example, slot 2 with
				// handle "AI 2" holding Koalatron does not block Koalatron, but a human in slot 1
				// holding it does.
				if(selected.name == "Char_Next" || selected.name == "Char_Next_Leaf"){
					if(personToPlay){

						itstaken = false;

						for(int i=0; i < DaController.onlinePlayerDudes.Count; i++){
							if(myChar == DaController.onlinePlayerDudes[i] && DaController.onlinePlayerHandles[i] != "AI " + i){
								itstaken = true;
							}
						}

						if(!itstaken){
							
							clickAudio.Play();
							
							// A client sends the pick to the server, while the host writes its own
							// slot directly. Either way, the host then rebroadcasts the character
							// list.
							if(isClient){
								TellThemAboutMyCharacter();
							}else{
								RegisterClientCharacter(myChar.ToString() , DaController.onlinePlayerNumber);
							}
							
							// Leaves the character stage for the kart stage and switches the ray
							// source to the kart camera.
							nameAndBusiness = false;
							licenseToUhDrive = true;
							cameraChanger(kartCamera);
						}
					}
				}
				
				
				// Kart clicks check no stage flag, only what the active camera's ray reaches.
				// Object, display and enum names differ here: RacerOrange is shown as "Racer
				// Orange" and stored as KartStyle.BlueOrange.
				if(selected.name == "RacerOrange"){
					clickAudio.Play();
					lightBreaker("BOLight");
					carQuerier("Racer Orange");
					kartToKruise = true;
					myKart = (KartStyle.BlueOrange);
				}
				
				if(selected.name == "RacerWhite"){
					clickAudio.Play();
					lightBreaker("RWLight");
					carQuerier("Formula Racer");
					kartToKruise = true;
					myKart = (KartStyle.RedWhite);
				}
				
				if(selected.name == "LowTank"){
					clickAudio.Play();
					lightBreaker("LTLight");
					carQuerier("Round Tank");
					kartToKruise = true;
					myKart = (KartStyle.LowTank);
				}
				
				if(selected.name == "Buggy"){
					clickAudio.Play();
					lightBreaker("BuLight");
					carQuerier("Buggy");
					kartToKruise = true;
					myKart = (KartStyle.Buggy);
				}
				
				if(selected.name == "BoxTank"){
					clickAudio.Play();
					lightBreaker("BTLight");
					carQuerier("Box Tank");
					kartToKruise = true;
					myKart = (KartStyle.BoxTank);
				}
				
				if(selected.name == "RacerBlue"){
					clickAudio.Play();
					lightBreaker("BRLight");
					carQuerier("Derby Racer");
					kartToKruise = true;
					myKart = (KartStyle.BlueRed);
				}
				
				// Confirming a kart moves to the item stage. It sets the clicked Next object's
				// "Outline Color" material property to white, then sends or registers the kart the
				// same way as the character.
				if(selected.name == "Kart_Next" || selected.name == "Kart_Next_Leaf"){
					if(kartToKruise){

						clickAudio.Play();
						
						licenseToUhDrive = false;
						showMeTheItem = true;
						selected.renderer.material.SetColor("Outline Color" , Color.white);
						
						if(isClient){
							TellThemAboutMyKart();
						}else{
							RegisterClientKart(myKart.ToString() , DaController.onlinePlayerNumber);
						}
						
						cameraChanger(itemCamera);
					}
				}
				
				
				// Item clicks count only during the item stage. As with karts, the names can
				// differ: Item_BoomBang is shown as "Boom Bang" and stored as Item.Rocket.
				if(showMeTheItem){
					if(selected.name == "Item_AcidRain"){
						clickAudio.Play();
						lightBreaker("AcidLight");
						itemPicker("Acid Rain");
						weaponToWield = true;
						
						myItem = (Item.AcidRain);
					}
					if(selected.name == "Item_BoomBang"){
						clickAudio.Play();
						lightBreaker("BoomLight");
						itemPicker("Boom Bang");
						weaponToWield = true;
						
						myItem = (Item.Rocket);
					}
					if(selected.name == "Item_Caltrops"){
						clickAudio.Play();
						lightBreaker("CalLight");
						itemPicker("Caltrops");
						weaponToWield = true;
						
						myItem = (Item.Caltrops);
					}
					if(selected.name == "Item_ChainLightning"){
						clickAudio.Play();
						lightBreaker("ChainLight");
						itemPicker("Chain Lightning");
						weaponToWield = true;
						
						myItem = (Item.ChainLightning);
					}
					if(selected.name == "Item_Flamethrower"){
						clickAudio.Play();
						lightBreaker("FlameLight");
						itemPicker("Flamethrower");
						weaponToWield = true;
						
						myItem = (Item.Flamethrower);
					}
					if(selected.name == "Item_GravityMine"){
						clickAudio.Play();
						lightBreaker("MineLight");
						itemPicker("Gravity Mine");
						weaponToWield = true;
						
						myItem = (Item.Mine);
					}
					if(selected.name == "Item_Hammer"){
						clickAudio.Play();
						lightBreaker("HammLight");
						itemPicker("Hammer");
						weaponToWield = true;
						
						myItem = (Item.Hammer);
					}
					if(selected.name == "Item_ItemPulse"){
						clickAudio.Play();
						lightBreaker("PulseLight");
						itemPicker("Item Pulse");
						weaponToWield = true;
						
						myItem = (Item.ItemPulse);
					}
					if(selected.name == "Item_Shield"){
						clickAudio.Play();
						lightBreaker("ShieLight");
						itemPicker("Shield");
						weaponToWield = true;
						
						myItem = (Item.Shield);
					}
					
					if(selected.name == "Item_RangARang"){
						clickAudio.Play();
						lightBreaker("RangLight");
						itemPicker("Rang-A-Rang");
						weaponToWield = true;
						
						myItem = (Item.RangARang);
					}
					if(selected.name == "Item_SpeedBoost"){
						clickAudio.Play();
						lightBreaker("SpeedLight");
						itemPicker("Speed Boost");
						weaponToWield = true;
						
						myItem = (Item.SpeedBoost);
					}
					if(selected.name == "Item_LeafScreen"){
						clickAudio.Play();
						lightBreaker("LeafScreenLight");
						itemPicker("Leaf Screen");
						weaponToWield = true;
						
						myItem = (Item.LeafScreen);
					}
					if(selected.name == "Item_IllusoryTrap"){
						clickAudio.Play();
						lightBreaker("IllusoryLight");
						itemPicker("Illusory");
						weaponToWield = true;
						
						myItem = (Item.Illusory);
					}
					if(selected.name == "Item_FreezeBlast"){
						clickAudio.Play();
						lightBreaker("FreezeLight");
						itemPicker("Freeze Blast");
						weaponToWield = true;
						
						myItem = (Item.FreezeBlast);
					}
					
					// Confirming the item ends selection: a client waits for the host, and the
					// host waits for clients. Both Item_Next objects are destroyed, so no later
					// code may look them up by name.
					if(selected.name == "Item_Next" || selected.name == "Item_Next_Leaf"){
						if(weaponToWield){
							clickAudio.Play();

							if(isClient){
								TellThemAboutMyItem();
								waitingForHost = true;
							}else{
								RegisterClientItem(myItem.ToString() , DaController.onlinePlayerNumber);
								waitingForClients = true;
							}
							
							showMeTheItem = false;
							Destroy (GameObject.Find("Item_Next"));
							Destroy (GameObject.Find("Item_Next_Leaf"));
						}
					}
				}
			}
		}else{
			
			//swelly hover, BABY!
			Ray ray = currCam.camera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			
			if (Physics.Raycast(ray,out hit,Mathf.Infinity)){
				selected = hit.transform;
				
				// Hover: every Next button's Hoverin is cleared first, then set on the pair under
				// the mouse, so both halves of a button animate together and only one pair stays
				// raised.
				GameObject.Find("Char_Next").GetComponent<Animator>().SetBool("Hoverin", false);
				GameObject.Find("Char_Next_Leaf").GetComponent<Animator>().SetBool("Hoverin", false);
				
				GameObject.Find("Kart_Next").GetComponent<Animator>().SetBool("Hoverin", false);
				GameObject.Find("Kart_Next_Leaf").GetComponent<Animator>().SetBool("Hoverin", false);
				
				// Item_Next and Item_Next_Leaf are destroyed once either waiting flag is set.
				// Skipping their lookups then avoids calling GetComponent on a null result.
				if(!waitingForHost && !waitingForClients){
					GameObject.Find("Item_Next").GetComponent<Animator>().SetBool("Hoverin", false);
					GameObject.Find("Item_Next_Leaf").GetComponent<Animator>().SetBool("Hoverin", false);
				}
				
				if(selected.name == "Char_Next" || selected.name == "Char_Next_Leaf"){
					GameObject.Find("Char_Next").GetComponent<Animator>().SetBool("Hoverin", true);
					GameObject.Find("Char_Next_Leaf").GetComponent<Animator>().SetBool("Hoverin", true);
				}
				
				if(selected.name == "Kart_Next" || selected.name == "Kart_Next_Leaf"){
					GameObject.Find("Kart_Next").GetComponent<Animator>().SetBool("Hoverin", true);
					GameObject.Find("Kart_Next_Leaf").GetComponent<Animator>().SetBool("Hoverin", true);
				}
				
				if(!waitingForHost && !waitingForClients){
					if(selected.name == "Item_Next" || selected.name == "Item_Next_Leaf"){
						GameObject.Find("Item_Next").GetComponent<Animator>().SetBool("Hoverin", true);
						GameObject.Find("Item_Next_Leaf").GetComponent<Animator>().SetBool("Hoverin", true);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Host-only check, run every frame. The disconnected overlay turns on on the first frame
	/// Network.connections is empty.
	/// </summary>
	void ThingsForOnlinePlayersToDo(){
		if(isHost){
			if(Network.connections.Length < 1){
				disconnected = true;
			}
		}
	}
	
	/// <summary>
	/// Keeps the master server's host list when one arrives and ignores every other master server
	/// event.
	/// </summary>
	void OnMasterServerEvent(MasterServerEvent msEvent){
		if(msEvent == MasterServerEvent.HostListReceived){
			hostList = MasterServer.PollHostList();
		}
	}
	
	/// <summary>
	/// Runs on the host, either called locally or sent by a client through
	/// TellThemAboutMyCharacter; charName is a Character value's ToString(). An idd outside the
	/// list is dropped. An unknown name leaves the slot unchanged but still triggers the
	/// rebroadcast, which leaves every other peer with a copy of the host's list.
	/// </summary>
	[RPC]
	void RegisterClientCharacter(string charName , int idd){
		
		if(idd < 0 || idd >= DaController.onlinePlayerDudes.Count){
			return;
		}
		
		switch(charName){
			
		case "Kathy":
			DaController.onlinePlayerDudes[idd] = Character.Kathy;
			break;
		case "Koalatron":
			DaController.onlinePlayerDudes[idd] = Character.Koalatron;
			break;
			
		case "PumpkinHead":
			DaController.onlinePlayerDudes[idd] = Character.PumpkinHead;
			break;
			
		case "Greg":
			DaController.onlinePlayerDudes[idd] = Character.Greg;
			break;

		case "Granny":
			DaController.onlinePlayerDudes[idd] = Character.Granny;
			break;
			
		case "Don":
			DaController.onlinePlayerDudes[idd] = Character.Don;
			break;
		}
		
		networkView.RPC("ClearDudeList",RPCMode.Others);
		
		// Sends one entry per player handle, after the clear, so receivers rebuild the list from
		// empty in slot order.
		for(var i = 0; i < DaController.onlinePlayerHandles.Count; i++){
			networkView.RPC("AddToDudeList",RPCMode.Others, DaController.onlinePlayerDudes[i].ToString());
		}
	}
	
	/// <summary>
	/// Same flow for karts, keyed by KartStyle names. Here the rebroadcast walks the kart list's
	/// own length.
	/// </summary>
	[RPC]
	void RegisterClientKart(string kartName , int idd){
		
		if(idd < 0 || idd >= DaController.onlineKartBuilds.Count){
			return;
		}
		
		switch(kartName){
		case "BlueOrange":
			DaController.onlineKartBuilds[idd] = KartStyle.BlueOrange;
			break;
		case "BlueRed":
			DaController.onlineKartBuilds[idd] = KartStyle.BlueRed;
			break;
			
		case "Buggy":
			DaController.onlineKartBuilds[idd] = KartStyle.Buggy;
			break;
			
		case "BoxTank":
			DaController.onlineKartBuilds[idd] = KartStyle.BoxTank;
			break;
			
		case "LowTank":
			DaController.onlineKartBuilds[idd] = KartStyle.LowTank;
			break;
			
		case "RedWhite":
			DaController.onlineKartBuilds[idd] = KartStyle.RedWhite;
			break;
		}
		
		networkView.RPC("ClearKartList",RPCMode.Others);
		
		for(var i = 0; i < DaController.onlineKartBuilds.Count; i++){
			networkView.RPC("AddToKartList",RPCMode.Others, DaController.onlineKartBuilds[i].ToString());
		}
	}
	
	/// <summary>
	/// Same flow for items, keyed by Item names and rebroadcast over the item list's length.
	/// </summary>
	[RPC]
	void RegisterClientItem(string itemName , int idd){
		
		if(idd < 0 || idd >= DaController.onlineTieredItems.Count){
			return;
		}
		
		switch(itemName){
		case "Rocket":
			DaController.onlineTieredItems[idd] = Item.Rocket;
			break;
		case "RangARang":
			DaController.onlineTieredItems[idd] = Item.RangARang;
			break;
		case "Caltrops":
			DaController.onlineTieredItems[idd] = Item.Caltrops;
			break;
			
		case "SpeedBoost":
			DaController.onlineTieredItems[idd] = Item.SpeedBoost;
			break;
			
		case "Mine":
			DaController.onlineTieredItems[idd] = Item.Mine;
			break;
			
		case "Shield":
			DaController.onlineTieredItems[idd] = Item.Shield;
			break;
		case "Hammer":
			DaController.onlineTieredItems[idd] = Item.Hammer;
			break;
		case "Flamethrower":
			DaController.onlineTieredItems[idd] = Item.Flamethrower;
			break;
		case "AcidRain":
			DaController.onlineTieredItems[idd] = Item.AcidRain;
			break;
		case "ItemPulse":
			DaController.onlineTieredItems[idd] = Item.ItemPulse;
			break;
		case "ChainLightning":
			DaController.onlineTieredItems[idd] = Item.ChainLightning;
			break;
		case "LeafScreen":
			DaController.onlineTieredItems[idd] = Item.LeafScreen;
			break;
			
		case "Illusory":
			DaController.onlineTieredItems[idd] = Item.Illusory;
			break;
			
		case "FreezeBlast":
			DaController.onlineTieredItems[idd] = Item.FreezeBlast;
			break;
		}
		
		networkView.RPC("ClearItemList",RPCMode.Others);
		
		for(var i = 0; i < DaController.onlineTieredItems.Count; i++){
			networkView.RPC("AddToItemList",RPCMode.Others, DaController.onlineTieredItems[i].ToString());
		}
	}
	
	/// <summary>
	/// Tells every other peer to load first, then loads the scene for the stored stage. Stages.NULL
	/// or any other value loads nothing on the host, while clients act on their own onlineLevel.
	/// </summary>
	void HostStartOnlineGame(){
		networkView.RPC("ClientStartOnlineGame",RPCMode.Others);
		
		switch(DaController.onlineLevel){
		case Stages.Skyscraper:
			Application.LoadLevel("ONLINESkyScraperLevel");
			break;
			
		case Stages.Graveyard:
			Application.LoadLevel("ONLINEGraveyardLevel");
			break;
			
		case Stages.Cave:
			Application.LoadLevel("ONLINECaveLevel");
			break;
		}
	}
	
	/// <summary>
	/// Closes all connections and removes this game from the master server listing.
	/// </summary>
	void StopServer(){
		Network.Disconnect();
		MasterServer.UnregisterHost();
	}
	
	//If the connection to the client/host drops, tell them we've disconnected
	void OnDisconnectedFromServer(NetworkDisconnection info){
		disconnected = true;
	}
	
	/// <summary>
	/// Sends this player's pick as its enum name, with its slot number, to the server, where
	/// RegisterClientCharacter stores and rebroadcasts it. The kart and item senders below work the
	/// same way.
	/// </summary>
	void TellThemAboutMyCharacter(){
		networkView.RPC("RegisterClientCharacter", RPCMode.Server, myChar.ToString() ,  DaController.onlinePlayerNumber);
	}
	
	void TellThemAboutMyKart(){
		networkView.RPC("RegisterClientKart", RPCMode.Server, myKart.ToString() ,  DaController.onlinePlayerNumber);
	}
	
	void TellThemAboutMyItem(){
		networkView.RPC("RegisterClientItem", RPCMode.Server, myItem.ToString() ,  DaController.onlinePlayerNumber);
	}
	
	/// <summary>
	/// Stores room, host and stage. A level string other than the three known names leaves
	/// onlineLevel as it was.
	/// </summary>
	[RPC]
	void SetServerValues(string room, string host, string level){
		DaController.roomName = room;
		DaController.hostName = host;
		if(level == "Skyscraper"){
			DaController.onlineLevel = Stages.Skyscraper;
		}else if(level == "Graveyard"){
			DaController.onlineLevel = Stages.Graveyard;
		}else if(level == "Cave"){
			DaController.onlineLevel = Stages.Cave;
		}
	}
	
	//When a client disconnects from a server, clear all the connection variables
	void ClientAmnesia(){
		DaController.roomName = string.Empty;
		DaController.hostName = string.Empty;
		// With Stages.NULL, both start methods load nothing until SetServerValues sets a stage
		// again.
		DaController.onlineLevel = Stages.NULL;
	}

	/// <summary>
	/// Receiving half of RegisterClientCharacter's rebroadcast. The clear must arrive before the
	/// adds for the rebuilt list to match the host's.
	/// </summary>
	[RPC]
	void ClearDudeList(){
		DaController.onlinePlayerDudes.Clear ();
	}
	
	/// <summary>
	/// Appends the Character named by pn. A name matching no case appends nothing, leaving the list
	/// one short, so every later slot shifts down an index.
	/// </summary>
	[RPC]
	void AddToDudeList(string pn){
		switch(pn){
		case "NULL":
			DaController.onlinePlayerDudes.Add(Character.NULL);
			break;
		case "Kathy":
			DaController.onlinePlayerDudes.Add(Character.Kathy);
			break;
		case "Koalatron":
			DaController.onlinePlayerDudes.Add(Character.Koalatron);
			break;
			
		case "PumpkinHead":
			DaController.onlinePlayerDudes.Add(Character.PumpkinHead);
			break;
			
		case "Greg":
			DaController.onlinePlayerDudes.Add(Character.Greg);
			break;

		case "Granny":
			DaController.onlinePlayerDudes.Add(Character.Granny);
			break;
			
		case "Don":
			DaController.onlinePlayerDudes.Add(Character.Don);
			break;
		}
	}
	
	[RPC]
	void ClearKartList(){
		DaController.onlineKartBuilds.Clear();
	}
	
	/// <summary>
	/// Kart counterpart, fed by RegisterClientKart, with the same rule for unknown names.
	/// </summary>
	[RPC]
	void AddToKartList(string pn){
		switch(pn){
		case "NULL":
			DaController.onlineKartBuilds.Add(KartStyle.NULL);
			break;
		case "BlueOrange":
			DaController.onlineKartBuilds.Add(KartStyle.BlueOrange);
			break;
		case "BlueRed":
			DaController.onlineKartBuilds.Add(KartStyle.BlueRed);
			break;
		case "Buggy":
			DaController.onlineKartBuilds.Add(KartStyle.Buggy);
			break;
		case "BoxTank":
			DaController.onlineKartBuilds.Add(KartStyle.BoxTank);
			break;
		case "LowTank":
			DaController.onlineKartBuilds.Add(KartStyle.LowTank);
			break;
		case "RedWhite":
			DaController.onlineKartBuilds.Add(KartStyle.RedWhite);
			break;
		}
	}
	
	[RPC]
	void ClearItemList(){
		DaController.onlineTieredItems.Clear();
	}
	
	[RPC]
	void AddToItemList(string pn){
		// Item counterpart, fed by RegisterClientItem, with the same rule for unknown names.
		switch(pn){
		case "NULL":
			DaController.onlineTieredItems.Add(Item.NULL);
			break;
		case "Rocket":
			DaController.onlineTieredItems.Add(Item.Rocket);
			break;
		case "RangARang":
			DaController.onlineTieredItems.Add(Item.RangARang);
			break;
		case "Caltrops":
			DaController.onlineTieredItems.Add(Item.Caltrops);
			break;
			
		case "SpeedBoost":
			DaController.onlineTieredItems.Add(Item.SpeedBoost);
			break;
			
		case "Mine":
			DaController.onlineTieredItems.Add(Item.Mine);
			break;
			
		case "Shield":
			DaController.onlineTieredItems.Add(Item.Shield);
			break;
		case "Hammer":
			DaController.onlineTieredItems.Add(Item.Hammer);
			break;
		case "Flamethrower":
			DaController.onlineTieredItems.Add(Item.Flamethrower);
			break;
		case "AcidRain":
			DaController.onlineTieredItems.Add(Item.AcidRain);
			break;
		case "ItemPulse":
			DaController.onlineTieredItems.Add(Item.ItemPulse);
			break;
		case "ChainLightning":
			DaController.onlineTieredItems.Add(Item.ChainLightning);
			break;
		case "LeafScreen":
			DaController.onlineTieredItems.Add(Item.LeafScreen);
			break;
		
		case "Illusory":
			DaController.onlineTieredItems.Add(Item.Illusory);
			break;
			
		case "FreezeBlast":
			DaController.onlineTieredItems.Add(Item.FreezeBlast);
			break;
		}
	}
	
	[RPC]
	void ClientStartOnlineGame(){
		// Runs on clients when the host starts. It loads by the onlineLevel set through
		// SetServerValues, so a client whose stage was never set stays in the lobby.
		switch(DaController.onlineLevel){
		case Stages.Skyscraper:
			Application.LoadLevel("ONLINESkyScraperLevel");
			break;
			
		case Stages.Graveyard:
			Application.LoadLevel("ONLINEGraveyardLevel");
			break;
			
		case Stages.Cave:
			Application.LoadLevel("ONLINECaveLevel");
			break;
		}
	}
	
	//Fills the empty player slots with AI
	[RPC]
	void CreateAI(){
		// Slots 0 up to the connection count stay with the players. Every later slot up to 5 gets
		// Koalatron, BlueOrange and Rocket; for example, 2 connections fill slots 3, 4 and 5. All
		// four cases run the same loop. The lists need at least six entries, and 0 or more than 4
		// connections change nothing.
		switch(Network.connections.Length){
		case 1:
			for(int bt = Network.connections.Length + 1; bt < 6; bt++){
				DaController.onlinePlayerDudes[bt] = Character.Koalatron;
				DaController.onlineKartBuilds[bt] = KartStyle.BlueOrange;
				DaController.onlineTieredItems[bt] = Item.Rocket;
			}
			break;
		case 2:
			for(int bt = Network.connections.Length + 1; bt < 6; bt++){
				DaController.onlinePlayerDudes[bt] = Character.Koalatron;
				DaController.onlineKartBuilds[bt] = KartStyle.BlueOrange;
				DaController.onlineTieredItems[bt] = Item.Rocket;
			}
			break;
		case 3:
			for(int bt = Network.connections.Length + 1; bt < 6; bt++){
				DaController.onlinePlayerDudes[bt] = Character.Koalatron;
				DaController.onlineKartBuilds[bt] = KartStyle.BlueOrange;
				DaController.onlineTieredItems[bt] = Item.Rocket;
			}
			break;
		case 4:
			for(int bt = Network.connections.Length + 1; bt < 6; bt++){
				DaController.onlinePlayerDudes[bt] = Character.Koalatron;
				DaController.onlineKartBuilds[bt] = KartStyle.BlueOrange;
				DaController.onlineTieredItems[bt] = Item.Rocket;
			}
			break;
		default:
			break;
		}
	}
}

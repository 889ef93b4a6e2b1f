/*
 * Runs the main menu scene. Each screen is a camera looking at clickable 3D objects, and a click
 * is resolved by raycasting through the active camera and matching the name of the object hit.
 * Offline picks of character, kart, tiered item and stage are written into the persistent
 * DataController before the stage scene loads, while OnGUI draws the 2D overlays selected by a set
 * of bool flags. Online, the host starts a legacy Network server and re-registers it with the
 * MasterServer every frame, and clients list hosts and join one. RPCs keep every DataController's
 * player list in step until the host loads OnlineMenuScreens for everyone.
 */
using UnityEngine;
using System.Collections;

public class MenuController : MonoBehaviour{
	
	/// <summary>
	/// Game type used by both RegisterHost and RequestHostList. Hosts and clients find each other
	/// only when this value matches on both sides.
	/// </summary>
	const string typeName="KoalaKarts";
	public Transform selected;
	public AudioSource clickAudio;
	/// <summary>
	/// Overlay flags for the quit dialog, the help screen and the credits. While any of them is
	/// set, the start screen's 3D buttons ignore clicks and OnGUI hides the Quit button.
	/// </summary>
	bool existentialDespair=false;
	bool helpMeOut=false;
	bool insertCredits=false;
	/// <summary>
	/// Set once a character, kart or item has been picked. The matching Next object does nothing
	/// until then, and the name panels only show when these are true.
	/// </summary>
	public bool personToPlay;
	public bool kartToKruise;
	public bool weaponToWield;
	/// <summary>
	/// Stage picked offline. Stage_Next loads a scene only for Skyscraper, Graveyard or Cave, and
	/// the stage panel stays hidden while it is NULL.
	/// </summary>
	public Stages levelToLoad;
	/// <summary>
	/// The camera of the screen being shown. cameraChanger keeps it in step, and Update raycasts
	/// through it for both clicks and hovers.
	/// </summary>
	public Camera currCam;
	public Camera startCamera;
	public Camera charCamera;
	public Camera onlineCamera;
	public Camera itemCamera;
	public Camera kartCamera;
	public Camera stageCamera;
	public Camera spCamera;
	/// <summary>
	/// Both are looked up in Start on the object named DataController, which carries the chosen
	/// data and the tips.
	/// </summary>
	public DataController DaController;
	public Tips Tipster;
	public string tipsy=string.Empty;
	public int tipTimer=0;
	GameObject[] AIKarts;
	
	/// <summary>
	/// Width and height of the original device's world, set in the inspector.
	/// </summary>
	public float originalW=1920; // set the width of the world on the original device
	public float originalH=1080; // set the height of the world on the original device
	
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
	public GUIStyle daSkyStyle;
	public GUIStyle daGraveStyle;
	public GUIStyle daCaveStyle;
	public GUIStyle daHintStyle;
	public GUIStyle daCredStyle;
	public GUIStyle daNewyGUIStyle;
	public GUIStyle levelSelectGUIStyle;
	
	public AudioClip on_select_kathy;
	public AudioClip on_select_ktron;
	public AudioClip on_select_hippy;
	public AudioClip on_select_granny;
	public AudioClip on_select_pumpkin;
	public AudioClip on_select_don;
	public AudioSource voices;
	/// <summary>
	/// Every light that lightBreaker touches. Each name must exist in the scene, because
	/// lightBreaker finds them with GameObject.Find and uses the result without a null check.
	/// </summary>
	public string[] lightNames=new string[]{"KathyLight","KtronLight","PHLight","GregLight","GramLight","DonLight","RWLight","BOLight","BRLight",
		"BuLight","BTLight","LTLight","AcidLight","BoomLight","CalLight","ChainLight","FlameLight","MineLight","HammLight",
		"PulseLight","ShieLight","RangLight","LeafScreenLight","IllusoryLight","FreezeLight","SkyLight","GraveLight","CaveLight"};
	
	/// <summary>
	/// Which selection screen is open. OnGUI shows that screen's name and description panel only
	/// while this flag and the matching pick flag are both set.
	/// </summary>
	bool nameAndBusiness=false;
	/// <summary>
	/// Display names in the same order as charWriteUps. koalaChooser turns a name into Charno,
	/// which indexes both arrays.
	/// </summary>
	public string[] CharNames=new string[]{"Kathy Koala","Koalatron","Pumpkin Head","Greg Koala","Granny Koala","Don Koalio"};
	int Charno=0;
	public string[] charWriteUps=new string[]{"A bashful, nerdy girl-next-door type. Most days, Kathy would prefer to curl up with a good book and a warm glass of milk, but she enjoys a good kart battle here and there.","A cyborg constructed from the latest technological advances and the broken body of a skilled kart battler. Oddly enough, he was named 'Koalatron' *before* the accident.","The local evil genius, supervillian, and all-around 'bad guy'. Some say he chose the Pumpkin Head as a sign of what he'd become; others say the pumpkin chose *him*.","A lover, not a fighter... and it just so happens that he loves kart battling! When he's not behind the wheel, he can be found tending to his all-natural eucalyptus garden.","50 years ago, Karolina Koala was the Sydney Circuit's greatest champion. 50 years later, she's still driving circles around today's kids, showing that this old girl's still got it.","The head of the Koala Mafia's local chapter. A friendly sort, if you stay on his good side. Don't tell anyone, but he doesn't smoke - that cigar's made of chocolate."};
	
	bool licenseToUhDrive=false;
	/// <summary>
	/// Kart names in the same order as kartWriteUps, indexed together through Kartno.
	/// </summary>
	public string[] kartIdents=new string[]{"Buggy","Box Tank","Round Tank","Derby Racer","Racer Orange","Formula Racer"};
	int Kartno=0;
	string[] kartWriteUps=new string[]{"Fairly balanced stats, though its acceleration is better than average","The Hover Mode champion! But it's not so great in Racer Mode","It accelerates slowly, but it's got the best top speeds in the game","Quicker than normal while in Racer Mode, though it's a bit worse in Hover Mode","Perfectly balanced stats!","Fast as can be in Racer Mode, but it's lousy while in Hover Mode"};
	
	bool showMeTheItem=false;
	/// <summary>
	/// Item names in the same order as itemWriteUps, indexed together through Itemno.
	/// </summary>
	public string[] itemNames=new string[]{"Acid Rain","Boom Bang","Caltrops","Chain Lightning","Flamethrower","Gravity Mine","Hammer","Item Pulse","Shield","Rang-A-Rang","Leaf Screen","Illusory","Freeze Blast"};
	int Itemno=0;
	public string[] itemWriteUps=new string[]{"Showers down toxins, hurting enemies over time. Try to avoid the rain yourself","Fires a short-fused missile in a straight line","Lays a spike trap. Enemies who drive over it will take damage","Shoots a close-range bolt of lightning. Can jump between nearby foes","Blasts a jet of fire forwards, hurting enemies in front of the kart over time","Lays an explosive trap. Enemies who drive over it are forced into kart mode","Swings a massive mallet to deal direct damage to enemies in front of the kart","Knocks away all enemy items","Briefly protects the player from enemy attacks. Also lets user damage other players by colliding into them","Hurls a boomerang that homes in on a nearby enemy to deal damage","Decreases opponent visibility temporarily","Temporarily makes player invisible to opponents","Briefly slows & freezes nearby enemies."};
	
	bool realEstate=false;
	/// <summary>
	/// stageSelector sets both Stageno and Descriptionno from the position in this array.
	/// levelDescriptions and onlineLevelDescriptions must therefore follow the same stage order.
	/// </summary>
	public string[] stageIdents=new string[]{"Marsupial Corporate Towers","Eucalyptus Bluff Resting Grounds","Koalastone Crystal Caverns"};
	int Stageno=0;
	public string[] levelDescriptions=new string[]{"Easy to fall off on this level.","A wide open level.","There are two banks on this level."};
	int Descriptionno=0;
	
	/// <summary>
	/// Online screen state. serverSetup shows the host form and clientSetup shows the host list,
	/// while waitingForClients and waitingForHost show the lobbies. isHost drives the per-frame
	/// MasterServer registration.
	/// </summary>
	bool serverSetup=false;
	bool clientSetup=false;
	bool isHost=false;
	bool isClient=false;
	bool waitingForClients=false;
	bool waitingForHost=false;
	/// <summary>
	/// The host picked in the join list. The host's comment and the Join Server button appear once
	/// this is set, and it is cleared on disconnect.
	/// </summary>
	public HostData iWannaBeAPartOfIt;
	HostData[] hostList;
	/// <summary>
	/// On the host, the number of client connections, with the host itself not counted.
	/// ThingsForOnlinePlayersToDo refreshes it every frame.
	/// </summary>
	public int dudesOnMyServer=0;
	/// <summary>
	/// Placeholder texts. Awake overwrites them with the inspector values of playerName and
	/// serverName, so a focused field that still holds the placeholder is emptied.
	/// </summary>
	string defaultPlayerName="Enter Player Name Here";
	string defaultServerName="Enter Server Name Here";
	public string playerName="Enter Player Name Here";
	public string serverName="Enter Server Name Here";
	/// <summary>
	/// Stage picked in the host form. It is copied into DaController only when Create Server is
	/// pressed.
	/// </summary>
	public Stages onlineLevel;
	
	public string[] onlineLevelDescriptions=new string[]{"Easy to fall off on this level.","A wide open level.","There are two banks on this level."};
	
	/// <summary>
	/// Cycles through "", ".", ".." and "..." every 0.25 s (Tappy) to animate the waiting messages.
	/// </summary>
	string drummingPeriods=string.Empty;
	
	/// <summary>
	/// Layout size copied from RatioSetter in Start. rx and ry hold the GUI scale used by the host
	/// form.
	/// </summary>
	int screenWidth; int screenHeight; float rx; float ry;
	
	void Awake(){
		// Tippy and Tappy wait with WaitForSeconds, which scales with Time.timeScale, so normal
		// speed is set before anything else in the menu runs.
		Time.timeScale = 1f;
		
		daNiceTextStyle.normal.textColor=Color.black;
		
		// Keeps the inspector values as the placeholders that the text fields clear on focus.
		defaultPlayerName=this.playerName;
		defaultServerName=this.serverName;
		
	}
	
	// Use this for initialization
	void Start(){
		
		// The menu opens on the start screen with every other screen camera off, and currCam
		// pointing at the start camera for raycasts.
		startCamera.enabled=true;
		charCamera.enabled=false;
		onlineCamera.enabled=false;
		itemCamera.enabled=false;
		kartCamera.enabled=false;
		stageCamera.enabled=false;
		spCamera.enabled=false;
		currCam=startCamera;
		
		// GUI padding scales with the layout size using integer division. At 1920 by 1080, the
		// input style gets 25 px left padding (1920/75) and 21 px top padding (1080/50).
		screenWidth=RatioSetter.screenWidth;
		screenHeight=RatioSetter.screenHeight;
		
		daInputStyle.padding.left=screenWidth/75;
		daInputStyle.padding.top=screenHeight/50;
		daStartStyle.padding.left=screenWidth/75;
		daStartStyle.padding.top=screenHeight/100;
		daNiceTextStyle.padding.left=screenWidth/40;
		daNiceTextStyle.padding.right=screenWidth/40;
		daNiceTextStyle.padding.top=screenHeight/50;
		daSwellTextStyle.padding.top=screenHeight/50;
		
		// No light has this name, so every light in lightNames drops to intensity 0.
		lightBreaker("notADangThingHasThisName"); //this is the stupidest way to do this
		
		// Clears the pick gates, then links the persistent data and tips objects.
		// CleanDaController must run after DaController is set, since it writes through it.
		personToPlay = false; kartToKruise = false; weaponToWield = false;
		DaController=GameObject.Find("DataController").GetComponent<DataController>();
		Tipster=GameObject.Find ("DataController").GetComponent<Tips>();
		CleanDaController();
		
		// Shows a first tip at once. Tippy then replaces it every 10 s, and Tappy starts the dot
		// animation.
		Tipster.LazyTipSetter();
		tipsy=Tipster.GetTip();
		StartCoroutine(Tippy());
		StartCoroutine(Tappy());
	}
	
	/// <summary>
	/// Sets the light named by dimmer to intensity 0.3 and every other listed light to 0, so at
	/// most one selection is lit.
	/// </summary>
	void lightBreaker(string dimmer){	//this is the stupidest way to do this
			for(int i=0; i<lightNames.Length; i++){
				if(dimmer == lightNames[i]){
					GameObject.Find(lightNames[i]).GetComponent<Light>().intensity=0.3f;
				} else {
					GameObject.Find(lightNames[i]).GetComponent<Light>().intensity=0f;
				}
			}
	}
	
	/// <summary>
	/// Disables every screen camera except champCam, then enables the chosen one and records it in
	/// currCam. If champCam is none of the seven, My_Camera stays startCamera, which is disabled
	/// first and then enabled again at the end.
	/// </summary>
	void cameraChanger(Camera champCam){
		
		Camera My_Camera=startCamera;
		
		if (champCam==startCamera) {My_Camera=startCamera;} 
		else {startCamera.enabled=false;}
		
		if (champCam==charCamera) {My_Camera=charCamera;} 
		else {charCamera.enabled=false;}
		
		if (champCam==onlineCamera) {My_Camera=onlineCamera;} 
		else {onlineCamera.enabled=false;}
		
		if (champCam==itemCamera) {My_Camera=itemCamera;} 
		else {itemCamera.enabled=false;}
		
		if (champCam==kartCamera) {My_Camera=kartCamera;} 
		else {kartCamera.enabled=false;}
		
		if (champCam==stageCamera) {My_Camera=stageCamera;} 
		else {stageCamera.enabled=false;}
		
		if (champCam==spCamera) {My_Camera=spCamera;} 
		else {spCamera.enabled=false;}
		
		My_Camera.enabled=true;
		currCam=My_Camera;
		
	}
	
	/// <summary>
	/// Linear search by display name. The last match wins, and an unknown name leaves Charno
	/// unchanged. carQuerier and itemPicker below work the same way.
	/// </summary>
	void koalaChooser(string trigger){
		
		for(int i=0; i < CharNames.Length; i++){
			
			if(CharNames[i] == trigger){
				
				Charno=i;
				
			}
			
		}
		
	}
	
	void carQuerier(string trigger){
		
		for(int i=0; i < kartIdents.Length; i++){
			
			if(kartIdents[i] == trigger){
				
				Kartno=i;
				
			}
			
		}
		
	}
	
	void itemPicker(string trigger){
		
		for(int i=0; i < itemNames.Length; i++){
			
			if(itemNames[i] == trigger){
				
				Itemno=i;
				
			}
			
		}
		
	}
	
	/// <summary>
	/// Moves both the stage index and the description index, so the name and its description always
	/// change together.
	/// </summary>
	void stageSelector(string trigger){
		
		for(int i=0; i < stageIdents.Length; i++){
			
			if(stageIdents[i] == trigger){
				
				Stageno=i;
				Descriptionno=i;
				
			}
			
		}
		
	}
	
	
	/// <summary>
	/// Each overlay block draws whenever its flag is set, so several can stack in one pass.
	/// Rectangles are fractions of RatioSetter's screenWidth and screenHeight, shifted by its
	/// offsets. At 1920 by 1080 with zero offsets, the Quit button sits at x 864 (960 minus 96), y
	/// 972, and is 192 wide by 67 high.
	/// </summary>
	void OnGUI(){	//The important stuff here is the sizes of the various GUI elements. 
		float offsetX=RatioSetter.xOffset; float offsetY=RatioSetter.yOffset;
		float RatX=Screen.width/originalW; float RatY=Screen.height/originalH;
		// This gets the position of the player screen in relation to the window size 
		initStyle();
		
		if(currCam==startCamera && !helpMeOut && !insertCredits && !existentialDespair){
			//The newer GUI style allows us to have something as a clickable button.
			if (GUI.Button (new Rect(offsetX+(screenWidth/2-(screenWidth/10/2)),offsetY+(9*screenHeight/10),screenWidth/10,screenHeight/16), string.Empty, daStartStyle)){
				existentialDespair=true;
			}
			GUI.Label(new Rect(offsetX+(screenWidth/2-(screenWidth/10/2)),offsetY+(9*screenHeight/10),screenWidth/10,screenHeight/16),"Quit Game",daSwellTextStyle);
		}
		
		// The quit dialog sits in the middle third of the layout. Yep quits the application and
		// Nope clears the flag.
		if(existentialDespair){
			GUI.Label(new Rect(offsetX+screenWidth/3,offsetY+screenHeight/3,screenWidth/3,screenHeight/3),string.Empty,daNewyGUIStyle);
			GUI.Label(new Rect(offsetX+screenWidth/3,offsetY+screenHeight/3,screenWidth/3,screenHeight/3),"\n\nAre you sure you'd like to quit?",daSwellTextStyle);
			if (GUI.Button (new Rect(offsetX+(screenWidth/2-(screenWidth/10)),offsetY+(screenHeight/2),screenWidth/10,screenHeight/16), string.Empty, daStartStyle)){
				Application.Quit();
			}
			if (GUI.Button (new Rect(offsetX+screenWidth/2,offsetY+screenHeight/2,screenWidth/10,screenHeight/16), string.Empty, daStartStyle)){
				existentialDespair=false;
			}
			GUI.Label(new Rect(offsetX+(screenWidth/2-(screenWidth/10)),offsetY+(screenHeight/2),screenWidth/10,screenHeight/16),"Yep",daSwellTextStyle);
			GUI.Label(new Rect(offsetX+screenWidth/2,offsetY+screenHeight/2,screenWidth/10,screenHeight/16),"Nope",daSwellTextStyle);
		}
		
		// Help and credits fill the whole layout, and each one's button toggles its own flag off.
		if(helpMeOut){
			
			GUI.Label(new Rect(offsetX,offsetY,screenWidth,screenHeight),string.Empty,daHintStyle);
			
			if (GUI.Button (new Rect(offsetX+(screenWidth/2-(screenWidth/10/2)),offsetY+(9*screenHeight/10),screenWidth/10,screenHeight/16), string.Empty, daStartStyle)){
				
				helpMeOut=!helpMeOut;
				
			}
			
			GUI.Label(new Rect(offsetX+(screenWidth/2-(screenWidth/10/2)),offsetY+(9*screenHeight/10),screenWidth/10,screenHeight/16),"Close Window",daSwellTextStyle);
			
			
		}
		
		if(insertCredits){
			
			GUI.Label(new Rect(offsetX,offsetY,screenWidth,screenHeight),string.Empty,daCredStyle);
			
			if (GUI.Button (new Rect(offsetX+(screenWidth/2-(screenWidth/10/2)),offsetY+(9*screenHeight/10),screenWidth/10,screenHeight/16), string.Empty, daStartStyle)){
				
				insertCredits=!insertCredits;
				
			}
			
			GUI.Label(new Rect(offsetX+(screenWidth/2-(screenWidth/10/2)),offsetY+(9*screenHeight/10),screenWidth/10,screenHeight/16),"Close Window",daSwellTextStyle);
			
			
		}
		
		// Name and description panels for the selection screens. The first box holds the name and
		// the wider box near the bottom holds the write-up.
		if(nameAndBusiness && personToPlay){
			GUI.skin.textArea.wordWrap=true;
			GUI.Label(new Rect(offsetX+3*screenWidth/8,offsetY+2*screenHeight/7,screenWidth/4+5,screenHeight/10),string.Empty,daNewyGUIStyle);
			GUI.Label(new Rect(offsetX+3*screenWidth/8,offsetY+2*screenHeight/7,screenWidth/4+5,screenHeight/10),CharNames[Charno],daSwellTextStyle);
			
			GUI.Label(new Rect(offsetX+screenWidth/4,offsetY+7*screenHeight/8,screenWidth/2,screenHeight/8),string.Empty,daNewyGUIStyle);
			GUI.Label(new Rect(offsetX+screenWidth/4,offsetY+7*screenHeight/8,screenWidth/2,screenHeight/10),charWriteUps[Charno],daNiceTextStyle);
		}
		
		if(licenseToUhDrive && kartToKruise){
			GUI.skin.textArea.wordWrap=true;
			GUI.Label(new Rect(offsetX+3*screenWidth/8,offsetY+2*screenHeight/7,screenWidth/4+5,screenHeight/10),string.Empty,daNewyGUIStyle);
			GUI.Label(new Rect(offsetX+3*screenWidth/8,offsetY+2*screenHeight/7,screenWidth/4+5,screenHeight/10),kartIdents[Kartno],daSwellTextStyle);
			
			GUI.Label(new Rect(offsetX+screenWidth/4,offsetY+7*screenHeight/8,screenWidth/2,screenHeight/8),string.Empty,daNewyGUIStyle);
			GUI.Label(new Rect(offsetX+screenWidth/4,offsetY+7*screenHeight/8,screenWidth/2,screenHeight/10),kartWriteUps[Kartno],daNiceTextStyle);
		}
		
		if(showMeTheItem && weaponToWield){
			GUI.skin.textArea.wordWrap=true;
			GUI.Label(new Rect(offsetX+3*screenWidth/8,offsetY+2*screenHeight/7,screenWidth/4+5,screenHeight/10),string.Empty,daNewyGUIStyle);
			GUI.Label(new Rect(offsetX+3*screenWidth/8,offsetY+2*screenHeight/7,screenWidth/4+5,screenHeight/10),itemNames[Itemno],daSwellTextStyle);
			
			GUI.Label(new Rect(offsetX+screenWidth/4,offsetY+7*screenHeight/8,screenWidth/2,screenHeight/8),string.Empty,daNewyGUIStyle);
			GUI.Label(new Rect(offsetX+screenWidth/4,offsetY+7*screenHeight/8,screenWidth/2,screenHeight/10),itemWriteUps[Itemno],daNiceTextStyle);
		}
		
		// The highlight box is chosen by comparing the stage's display name, so it depends on the
		// exact strings in stageIdents.
		if(realEstate && levelToLoad!=Stages.NULL){
			GUI.skin.textArea.wordWrap=true;
			GUI.Label(new Rect(offsetX+3*screenWidth/8,offsetY+2*screenHeight/7,screenWidth/4+5,screenHeight/10),string.Empty,daNewyGUIStyle);
			GUI.Label(new Rect(offsetX+3*screenWidth/8,offsetY+2*screenHeight/7,screenWidth/4+5,screenHeight/10),stageIdents[Stageno],daSwellTextStyle);
			
			if(stageIdents[Stageno] == "Marsupial Corporate Towers"){
				GUI.Box(new Rect(offsetX+3.45f*screenWidth/10,offsetY+2*screenHeight/5,screenWidth/4+130,screenHeight/2.4f),
						string.Empty, levelSelectGUIStyle);
			} if(stageIdents[Stageno] == "Eucalyptus Bluff Resting Grounds"){
				GUI.Box(new Rect(offsetX+(screenWidth/55-5),offsetY+2*screenHeight/5,screenWidth/4+140,screenHeight/2.4f),
						string.Empty, levelSelectGUIStyle);
			} if(stageIdents[Stageno] == "Koalastone Crystal Caverns"){
				GUI.Box(new Rect(offsetX+screenWidth/1.5f,offsetY+2*screenHeight/5,screenWidth/4+150,screenHeight/2.4f),
						string.Empty, levelSelectGUIStyle);
			}
			GUI.Label(new Rect(offsetX+3*screenWidth/8,offsetY+7*screenHeight/8,screenWidth/4+5,25+screenHeight/10),daButtonTexture,daGUIStyle);
			GUI.Label(new Rect(offsetX+3*screenWidth/8,offsetY+7*screenHeight/8,screenWidth/4+5,screenHeight/10),
				"Level Description: \n"+levelDescriptions[Descriptionno],daNiceTextStyle);
		}
		
		
		// Host form with player name, server name, stage choice and Create Server. Stage choice
		// only changes onlineLevel until Create Server copies it over.
		if(serverSetup){
			
			GUI.Label(new Rect(offsetX+(screenWidth/3),offsetY+(screenHeight/5),3*screenWidth/5,3*screenHeight/5),
						string.Empty, daGUIMultiStyle);
			
			GUI.SetNextControlName("PlayerName");
			// Both fields are capped at 25 characters.
			playerName = GUI.TextField(new Rect (offsetX+(screenWidth/2+screenWidth/30),offsetY+((screenHeight/5)+screenHeight/36),screenWidth/5,screenHeight/15), 
										playerName, 25, daInputStyle);
			GUI.SetNextControlName("ServerName");
			serverName = GUI.TextField(new Rect (offsetX+(screenWidth/2+screenWidth/30),offsetY+((screenHeight/5)+screenHeight/8),screenWidth/5,screenHeight/15), 
										serverName, 25, daInputStyle);
			
			// Focusing a field that still shows its placeholder empties it, so the player types
			// over a blank field.
			if(GUI.GetNameOfFocusedControl () == "PlayerName" && playerName == defaultPlayerName){
				playerName = string.Empty;
			}
			
			if(GUI.GetNameOfFocusedControl () == "ServerName" && serverName == defaultServerName){
				serverName = string.Empty;
			}
			
			GUI.Label(new Rect(offsetX+(screenWidth/2+screenWidth/12),offsetY+(screenHeight/4+screenHeight/6),screenWidth/10,screenHeight/24),
						"Select A Level",daGUIStyle);
			
			// Scales the GUI matrix by the ratio of window size to RatioSetter's size. The matrix
			// applies to every control drawn after it in this pass.
			rx = Screen.width/screenWidth; ry = Screen.height/screenHeight; // calculate hor/vert ratio
			GUI.matrix=Matrix4x4.TRS(new Vector3(0,0,0),Quaternion.identity,new Vector3(rx, ry, 1)); // update the guimatrix to scale automatically
			
			// Each stage button sets the enum for the server and the display name shown in the
			// lobby, then moves the description index to match.
			if(GUI.Button (new Rect(offsetX+(screenWidth/2-screenWidth/12),offsetY+(screenHeight/3+screenHeight/7),screenWidth/10,screenWidth/10), string.Empty, daSkyStyle)){
				onlineLevel=Stages.Skyscraper;
				DaController.onlineLevelTheName="Marsupial Corporate Towers";
				stageSelector(DaController.onlineLevelTheName);
			}
			
			if(GUI.Button (new Rect(offsetX+(screenWidth/2+screenWidth/12),offsetY+(screenHeight/3+screenHeight/7),screenWidth/10,screenWidth/10), string.Empty, daGraveStyle)){
				onlineLevel=Stages.Graveyard;
				DaController.onlineLevelTheName="Eucalyptus Bluff Resting Grounds";
				stageSelector(DaController.onlineLevelTheName);
			}
			
			//Interestingly enough, it seems the above sorcery with the matrix require a pinch of TRS. Don't know why.
			if(GUI.Button (new Rect(offsetX+(screenWidth/2+screenWidth/4),offsetY+(screenHeight/3+screenHeight/7),screenWidth/10,screenWidth/10), string.Empty, daCaveStyle)){
				onlineLevel=Stages.Cave;
				DaController.onlineLevelTheName="Koalastone Crystal Caverns";
				stageSelector(DaController.onlineLevelTheName);
			}
			
			// Create Server copies the stage, room and host name into DaController and puts the
			// host first in the handle list, so the host is index 0 (OnServerInitialized also sets
			// player number 0). It then switches to the lobby and starts the server.
			if(GUI.Button (new Rect(offsetX+(screenWidth/2+screenWidth/12),offsetY+(screenHeight/2+5*screenHeight/28),screenWidth/10,screenHeight/15), string.Empty, daStartStyle)){
				DaController.onlineLevel=this.onlineLevel; //not sure why I needed to make this explicit
				DaController.roomName=this.serverName;
				DaController.hostName=this.playerName;
				DaController.onlinePlayerHandles.Add(playerName);
				serverSetup=false; waitingForClients=true; isHost=true; isClient=false;
				StartServer();
				// Destroying the Host and Join objects stops another host or join click on this
				// screen.
				Destroy(GameObject.Find("Online_Host")); Destroy(GameObject.Find("Online_Host_Leaf"));
				Destroy(GameObject.Find("Online_Join")); Destroy(GameObject.Find("Online_Join_Leaf"));
				
			}
			
			// Draws a highlight box around the stage button currently picked.
			switch(this.onlineLevel){
			case Stages.Skyscraper:
				GUI.Box(new Rect(offsetX+(screenWidth/2-screenWidth/12-5),offsetY+(screenHeight/3+screenHeight/7-5),screenWidth/10+10,screenWidth/10+10),
					string.Empty, levelSelectGUIStyle);
				break;
			case Stages.Graveyard:
				GUI.Box(new Rect(offsetX+(screenWidth/2+screenWidth/12-5),offsetY+(screenHeight/3+screenHeight/7-5),screenWidth/10+10,screenWidth/10+10),
					string.Empty, levelSelectGUIStyle);
				break;
			case Stages.Cave:
				GUI.Box(new Rect(offsetX+(screenWidth/2+screenWidth/4-5),offsetY+(screenHeight/3+screenHeight/7-5),screenWidth/10+10,screenWidth/10+10),
					string.Empty, levelSelectGUIStyle);
				break;
			}
			
			GUI.Label(new Rect(offsetX+(screenWidth/2+screenWidth/12),offsetY+(screenHeight/2+5*screenHeight/28),screenWidth/10,screenHeight/15),
						"Create Server",daSwellTextStyle);
			
			GUI.Label(new Rect(offsetX+3*screenWidth/8,offsetY+screenHeight/1.25f,screenWidth/4+5,screenHeight*5),daButtonTexture,daGUIStyle);
			GUI.Label(new Rect(offsetX+3*screenWidth/8,offsetY+screenHeight/1.25f,screenWidth/4+5,screenHeight*5),stageIdents[Stageno],daNiceTextStyle);
			GUI.Label(new Rect(offsetX+3*screenWidth/8,offsetY+screenHeight/1.125f,screenWidth/4+5,25+screenHeight*5),daButtonTexture,daGUIStyle);
			GUI.Label(new Rect(offsetX+3*screenWidth/8,offsetY+screenHeight/1.125f,screenWidth/4+5,screenHeight*5),
				"Level Description: \n"+onlineLevelDescriptions[Descriptionno],daNiceTextStyle);
			
			
		}
		
		// Join screen. RefreshHostList sends a request on every GUI pass, and hostList only
		// changes when OnMasterServerEvent receives an answer.
		if(clientSetup){
			
			RefreshHostList();
			
			GUI.Label(new Rect(offsetX+(screenWidth/3),offsetY+(screenHeight/5),3*screenWidth/5,3*screenHeight/5),
						string.Empty, daGUIMultiStyle);
			
			GUI.SetNextControlName("PlayerName");
			playerName = GUI.TextField(new Rect(offsetX+(screenWidth/2+screenWidth/30),offsetY+((screenHeight/5)+screenHeight/36),screenWidth/5,screenHeight/15), 
										playerName, 25, daInputStyle);
			
			if(GUI.GetNameOfFocusedControl () == "PlayerName" && playerName == defaultPlayerName){
				playerName = string.Empty;
			}
			
			if(hostList!=null){
				
				for (int i = 0; i < hostList.Length; i++){
					
					// Hides hosts registered as "Closed". Hosts are listed only once a real player
					// name is typed.
					if(hostList[i].comment!="Closed" && playerName!="Enter Player Name Here" && playerName!=string.Empty){
						
						// One row per host index, starting one row below a fifth of the height. At
						// height 1080, host 0 sits at y 324 (216 + 108) and host 1 at y 432.
						if (GUI.Button(new Rect(offsetX+10*screenWidth/27,offsetY+((screenHeight/5) + ((i+1) * (screenHeight/10))),screenWidth/5,screenHeight/15), string.Empty, daStartStyle)){
							iWannaBeAPartOfIt=hostList[i];
						}
						
						GUI.Label(new Rect(offsetX+10*screenWidth/27,offsetY+((screenHeight/5) + ((i+1) * (screenHeight/10))),screenWidth/5,screenHeight/15), hostList[i].gameName,daNiceTextStyle);
						
					}
					
				}
				
			}
			
			// Shows the picked host's comment, which ThingsForOnlinePlayersToDo fills with host,
			// player count and stage.
			if(iWannaBeAPartOfIt!=null){
				
				GUI.Label(new Rect(offsetX+3*screenWidth/5,offsetY+3*screenHeight/10,screenWidth/4,screenHeight/15), iWannaBeAPartOfIt.comment,daNiceTextStyle);
				// Join Server connects through JoinServer. It hides the join form and shows the
				// client lobby, which fills in once the host's RPCs arrive.
				if(GUI.Button(new Rect(offsetX+(screenWidth/2+screenWidth/12),offsetY+(screenHeight/2+5*screenHeight/28),screenWidth/10,screenHeight/15), string.Empty, daStartStyle)){
					serverName=iWannaBeAPartOfIt.gameName;
					JoinServer(iWannaBeAPartOfIt);
					clientSetup=false; isClient=true; waitingForHost=true;
					Destroy(GameObject.Find("Online_Host")); Destroy(GameObject.Find("Online_Host_Leaf"));
					Destroy(GameObject.Find("Online_Join")); Destroy(GameObject.Find("Online_Join_Leaf"));
				}
				GUI.Label(new Rect(offsetX+(screenWidth/2+screenWidth/12),offsetY+(screenHeight/2+5*screenHeight/28),screenWidth/10,screenHeight/15),
						"Join Server",daSwellTextStyle);
				
			}
			
		}
		
		// Host lobby, listing every handle in DaController on its own line below the room and
		// stage.
		if(waitingForClients==true){
			string thisDude=string.Empty;
			for(int i=0; i<DaController.onlinePlayerHandles.Count; i++){
				thisDude=thisDude+"\n"+DaController.onlinePlayerHandles[i];
			}
			GUI.Label(new Rect(offsetX+screenWidth/8, offsetY+screenHeight/5,3*screenWidth/4, 3*screenHeight/5), string.Empty, daGUIMultiStyle);
			GUI.Label(new Rect(offsetX+screenWidth/8, offsetY+screenHeight/5,3*screenWidth/4, 3*screenHeight/5), DaController.onlinePlayerHandles.Count+
						" player(s) connected to server \""+DaController.roomName+"\"\n\nStage: "+ DaController.onlineLevelTheName+
						"\nCurrent Players:" + thisDude, daSwellTextStyle);
			// With 1 to 4 clients the host may start a small game with withAI off. With exactly 5
			// clients, six players counting the host, the server is marked Closed and a full game
			// can start. At 0, or any other count, only the waiting text shows.
			if(dudesOnMyServer>0 && dudesOnMyServer<6){
				if(dudesOnMyServer<5){
					if(GUI.Button(new Rect(offsetX+(screenWidth/2-screenWidth/20), offsetY+(screenHeight/2+screenHeight/9), screenWidth/10, screenHeight/15), string.Empty, daStartStyle)){
						DaController.withAI = false;
						HostStartOnlineGame();
					}
					GUI.Label(new Rect(offsetX+(screenWidth/2-screenWidth/20), offsetY+(screenHeight/2+screenHeight/9), screenWidth/10, screenHeight/15),"Start Small Game",daSwellTextStyle);
				} else {
					MasterServer.RegisterHost(typeName, serverName, "Closed");
					if(GUI.Button(new Rect(offsetX+(screenWidth/2-screenWidth/20), offsetY+(screenHeight/2+screenHeight/9), screenWidth/10, screenHeight/15), string.Empty, daStartStyle)){
						HostStartOnlineGame();
					}
					GUI.Label(new Rect(offsetX+(screenWidth/2-screenWidth/20), offsetY+(screenHeight/2+screenHeight/9), screenWidth/10, screenHeight/15),"Start Game",daSwellTextStyle);
				}
			} else {
				GUI.Label(new Rect(offsetX+screenWidth/8,offsetY+(screenHeight/2+screenHeight/9), 3*screenWidth/4, screenHeight/15),
						"WAITING FOR CLIENTS"+drummingPeriods,daNiceTextStyle);
			}
			GUI.Label(new Rect(offsetX+screenWidth/8,offsetY+(screenHeight/2+screenHeight/6), 3*screenWidth/4, 3*screenHeight/5), tipsy,daNiceTextStyle);
		}
		
		// Client lobby. Its handle list is the copy the host keeps rebuilding through
		// PopulatePlayerList.
		if(waitingForHost==true){
			string thisDude=string.Empty;
			for(int i=0; i<DaController.onlinePlayerHandles.Count; i++){
				thisDude=thisDude+"\n"+DaController.onlinePlayerHandles[i];
			}
			GUI.Label(new Rect(offsetX+screenWidth/8, offsetY+screenHeight/5,3*screenWidth/4, 3*screenHeight/5), string.Empty, daGUIMultiStyle);
			GUI.Label(new Rect(offsetX+screenWidth/8, offsetY+screenHeight/5,3*screenWidth/4, 3*screenHeight/5), DaController.onlinePlayerHandles.Count+
						" player(s) connected to server \""+DaController.roomName+"\"\n\nStage: "+ DaController.onlineLevelTheName+
						"\nCurrent Players:" + thisDude, daSwellTextStyle);
			GUI.Label(new Rect(offsetX+screenWidth/8,offsetY+(screenHeight/2+screenHeight/9), 3*screenWidth/4, screenHeight/15),
						"WAITING FOR OTHER PLAYERS"+drummingPeriods,daNiceTextStyle);
			GUI.Label(new Rect(offsetX+screenWidth/8,offsetY+(screenHeight/2+screenHeight/6), 3*screenWidth/4, 3*screenHeight/5), tipsy,daNiceTextStyle);
			
		}
	}
	
	/// <summary>
	/// Each run waits 10 s, swaps the tip and then starts a fresh copy of itself, so tips keep
	/// rotating for as long as this object exists.
	/// </summary>
	IEnumerator Tippy(){
		yield return new WaitForSeconds(10.0f);
		Tipster.LazyTipSetter();
		tipsy=Tipster.GetTip();
		StartCoroutine(Tippy());
	}
	
	
	/// <summary>
	/// Advances the dots every 0.25 s, so a full cycle from empty to three dots takes one second.
	/// Each run starts the next one.
	/// </summary>
	IEnumerator Tappy(){
		
		yield return new WaitForSeconds(0.25f);
		
		switch(drummingPeriods){
			case "":
				drummingPeriods=".";
				break;
			case ".":
				drummingPeriods="..";
				break;
			case "..":
				drummingPeriods="...";
				break;
			case "...":
				drummingPeriods=string.Empty;
				break;
		}
		
		
		StartCoroutine(Tappy());
	}
	
	// Update is called once per frame
	void Update (){
		
		// Host registration runs every frame before any input is handled.
		ThingsForOnlinePlayersToDo();
		
		// A click in this frame is handled as a selection. In any other frame the ray only drives
		// the hover animations.
		if(Input.GetMouseButtonDown (0)){
			Ray ray=currCam.camera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit, Mathf.Infinity)){
				selected=hit.transform;
				// Only the start screen's buttons are blocked by open overlays. The checks below
				// run on every click.
				if(!insertCredits && !helpMeOut && !existentialDespair){
				
					if(selected.name == "Start_Play" || selected.name == "Start_Tire"){
						clickAudio.Play();
						cameraChanger(spCamera);
					}
					
					if(selected.name == "Start_Help" || selected.name == "Start_Help_Leaf"){
						clickAudio.Play();
						helpMeOut = !helpMeOut;
					}
					
					if(selected.name == "Start_Credits" || selected.name == "Start_Credits_Leaf"){
						clickAudio.Play();
						insertCredits = !insertCredits;
					}
				}

				
				// Every click is matched by object name against all screens. Names must therefore
				// be unique across the scene, since several checks can fire for one hit.
				if(selected.name == "SP_Back" || selected.name == "SP_Back_Leaf"){
					clickAudio.Play();
					cameraChanger(startCamera);
				}
				
				if(selected.name == "SP_Single" || selected.name == "SP_Single_Leaf"){
					clickAudio.Play();
					nameAndBusiness=true;
					cameraChanger(charCamera);
				}
				
				if(selected.name == "SP_Multi" || selected.name == "SP_Multi_Leaf"){
					clickAudio.Play();
					cameraChanger(onlineCamera);
				}
				
				if(selected.name == "Char_Back" || selected.name == "Char_Back_Leaf"){
					clickAudio.Play();
					nameAndBusiness=false;
					cameraChanger(spCamera);
				}
				
				// Picking a character plays its voice line, sets its Pickin animation, lights it,
				// shows its name and write-up, and stores the Character. Each else branch clears
				// Pickin on characters not hit, so all six objects must exist in the scene.
				if(selected.name == "Koalatron"){
					clickAudio.Play();
					voices.Stop();
					voices.clip=on_select_ktron;
					voices.Play();
					GameObject.Find("Koalatron").GetComponent<Animator>().SetBool("Pickin",true);
					lightBreaker("KtronLight");
					koalaChooser("Koalatron");
					personToPlay = true;
					DaController.offlinePlayerDude=Character.Koalatron;
				} else { GameObject.Find("Koalatron").GetComponent<Animator>().SetBool("Pickin",false);}
				
				if(selected.name == "Kathy"){
					clickAudio.Play();
					voices.Stop();
					voices.clip=on_select_kathy;
					voices.Play();
					GameObject.Find("Kathy").GetComponent<Animator>().SetBool("Pickin",true);
					lightBreaker("KathyLight");
					koalaChooser("Kathy Koala");
					personToPlay = true;
					DaController.offlinePlayerDude=Character.Kathy;
				} else { GameObject.Find("Kathy").GetComponent<Animator>().SetBool("Pickin",false);}
				
				if(selected.name == "PumpkinHead"){
					clickAudio.Play();
					voices.Stop();
					voices.clip=on_select_pumpkin;
					voices.Play();
					GameObject.Find("PumpkinHead").GetComponent<Animator>().SetBool("Pickin",true);
					lightBreaker("PHLight");
					koalaChooser("Pumpkin Head");
					personToPlay = true;
					DaController.offlinePlayerDude=Character.PumpkinHead;
				} else { GameObject.Find("PumpkinHead").GetComponent<Animator>().SetBool("Pickin",false);}
				
				if(selected.name == "Greg"){
					clickAudio.Play();
					voices.Stop();
					voices.clip=on_select_hippy;
					voices.Play();
					GameObject.Find("Greg").GetComponent<Animator>().SetBool("Pickin",true);
					lightBreaker("GregLight");
					koalaChooser("Greg Koala");
					personToPlay = true;
					DaController.offlinePlayerDude=Character.Greg;
				} else { GameObject.Find("Greg").GetComponent<Animator>().SetBool("Pickin",false);}
				
				if(selected.name == "Granny"){
					clickAudio.Play();
					voices.Stop();
					voices.clip=on_select_granny;
					voices.Play();
					GameObject.Find("Granny").GetComponent<Animator>().SetBool("Pickin",true);
					lightBreaker("GramLight");
					koalaChooser("Granny Koala");
					personToPlay = true;
					DaController.offlinePlayerDude=Character.Granny;
				} else { GameObject.Find("Granny").GetComponent<Animator>().SetBool("Pickin",false);}
				
				if(selected.name == "DonKoalioo"){
					clickAudio.Play();
					voices.Stop();
					voices.clip=on_select_don;
					voices.Play();
					GameObject.Find("DonKoalioo").GetComponent<Animator>().SetBool("Pickin",true);
					lightBreaker("DonLight");
					koalaChooser("Don Koalio");
					personToPlay = true;
					DaController.offlinePlayerDude=Character.Don;
				} else { GameObject.Find("DonKoalioo").GetComponent<Animator>().SetBool("Pickin",false);}
				
				// Moves on to the kart screen only after a character has been picked.
				if(selected.name == "Char_Next" || selected.name == "Char_Next_Leaf"){
					if (personToPlay==true) {
						clickAudio.Play(); nameAndBusiness=false; licenseToUhDrive=true;
						cameraChanger(kartCamera);
					}
				}

				if(selected.name == "Kart_Back" || selected.name == "Kart_Back_Leaf"){
					clickAudio.Play(); licenseToUhDrive=false; nameAndBusiness=true;
					cameraChanger(charCamera);
				}
				
				// Each kart object maps to a display name for the panel and a KartStyle value for
				// the race. For example, RacerOrange shows "Racer Orange" and stores BlueOrange.
				if(selected.name == "RacerOrange"){
					clickAudio.Play();
					lightBreaker("BOLight");
					carQuerier("Racer Orange");
					kartToKruise = true;
					DaController.offlineKartBuild=KartStyle.BlueOrange;
				}
				
				if(selected.name == "RacerWhite"){
					clickAudio.Play();
					lightBreaker("RWLight");
					carQuerier("Formula Racer");
					kartToKruise = true;
					DaController.offlineKartBuild=KartStyle.RedWhite;
				}
				
				if(selected.name == "LowTank"){
					clickAudio.Play();
					lightBreaker("LTLight");
					carQuerier("Round Tank");
					kartToKruise = true;
					DaController.offlineKartBuild=KartStyle.LowTank;
				}
				
				if(selected.name == "Buggy"){
					clickAudio.Play();
					lightBreaker("BuLight");
					carQuerier("Buggy");
					kartToKruise = true;
					DaController.offlineKartBuild=KartStyle.Buggy;
				}
				
				if(selected.name == "BoxTank"){
					clickAudio.Play();
					lightBreaker("BTLight");
					carQuerier("Box Tank");
					kartToKruise = true;
					DaController.offlineKartBuild=KartStyle.BoxTank;
				}
				
				if(selected.name == "RacerBlue"){
					clickAudio.Play();
					lightBreaker("BRLight");
					carQuerier("Derby Racer");
					kartToKruise = true;
					DaController.offlineKartBuild=KartStyle.BlueRed;
				}
				
				// Moves on to the item screen only after a kart has been picked, and sets the
				// clicked Next object's outline colour to white.
				if(selected.name == "Kart_Next" || selected.name == "Kart_Next_Leaf"){
					if (kartToKruise==true) {
						clickAudio.Play(); licenseToUhDrive=false; showMeTheItem=true;
						selected.renderer.material.SetColor("Outline Color", Color.white);
						cameraChanger(itemCamera);
					}
				}
				
				if(selected.name == "Item_Back" || selected.name == "Item_Back_Leaf"){
					clickAudio.Play(); showMeTheItem=false; licenseToUhDrive=true;
					cameraChanger(kartCamera);
				}
				
				// Object names, display names and Item values differ. For example, Item_BoomBang
				// shows "Boom Bang" and stores Item.Rocket.
				if(selected.name == "Item_AcidRain"){
					clickAudio.Play();
					lightBreaker("AcidLight");
					itemPicker("Acid Rain");
					weaponToWield = true;
					DaController.offlineTieredItem=Item.AcidRain;
				}
				
				if(selected.name == "Item_BoomBang"){
					clickAudio.Play();
					lightBreaker("BoomLight");
					itemPicker("Boom Bang");
					weaponToWield = true;
					DaController.offlineTieredItem=Item.Rocket;
				}
				
				if(selected.name == "Item_Caltrops"){
					clickAudio.Play();
					lightBreaker("CalLight");
					itemPicker("Caltrops");
					weaponToWield = true;
					DaController.offlineTieredItem=Item.Caltrops;
				}
				
				if(selected.name == "Item_ChainLightning"){
					clickAudio.Play();
					lightBreaker("ChainLight");
					itemPicker("Chain Lightning");
					weaponToWield = true;
					DaController.offlineTieredItem=Item.ChainLightning;
				}
				
				if(selected.name == "Item_Flamethrower"){
					clickAudio.Play();
					lightBreaker("FlameLight");
					itemPicker("Flamethrower");
					weaponToWield = true;
					DaController.offlineTieredItem=Item.Flamethrower;
				}
				
				if(selected.name == "Item_GravityMine"){
					clickAudio.Play();
					lightBreaker("MineLight");
					itemPicker("Gravity Mine");
					weaponToWield = true;
					DaController.offlineTieredItem=Item.Mine;
				}
				
				if(selected.name == "Item_Hammer"){
					clickAudio.Play();
					lightBreaker("HammLight");
					itemPicker("Hammer");
					weaponToWield = true;
					DaController.offlineTieredItem=Item.Hammer;
				}
				
				if(selected.name == "Item_ItemPulse"){
					clickAudio.Play();
					lightBreaker("PulseLight");
					itemPicker("Item Pulse");
					weaponToWield = true;
					DaController.offlineTieredItem=Item.ItemPulse;
				}
				
				if(selected.name == "Item_Shield"){
					clickAudio.Play();
					lightBreaker("ShieLight");
					itemPicker("Shield");
					weaponToWield = true;
					DaController.offlineTieredItem=Item.Shield;
				}
				
				if(selected.name == "Item_RangARang"){
					clickAudio.Play();
					lightBreaker("RangLight");
					itemPicker("Rang-A-Rang");
					weaponToWield = true;
					DaController.offlineTieredItem=Item.RangARang;
				}
				
				if(selected.name == "Item_SpeedBoost"){
					clickAudio.Play();
					lightBreaker("SpeedLight");
					itemPicker("Speed Boost");
					weaponToWield = true;
					DaController.offlineTieredItem=Item.SpeedBoost;
				}
				
				if(selected.name == "Item_LeafScreen"){
					clickAudio.Play();
					lightBreaker("LeafScreenLight");
					itemPicker("Leaf Screen");
					weaponToWield = true;
					DaController.offlineTieredItem=Item.LeafScreen;
				}
				
				if(selected.name == "Item_IllusoryTrap"){
					clickAudio.Play();
					lightBreaker("IllusoryLight");
					itemPicker("Illusory");
					weaponToWield = true;
					DaController.offlineTieredItem=Item.Illusory;
				}
				
				if(selected.name == "Item_FreezeBlast"){
					clickAudio.Play();
					lightBreaker("FreezeLight");
					itemPicker("Freeze Blast");
					weaponToWield = true;
					DaController.offlineTieredItem=Item.FreezeBlast;
				}
				
				// Moves on to the stage screen only after an item has been picked.
				if(selected.name == "Item_Next" || selected.name == "Item_Next_Leaf"){
					if (weaponToWield==true) {
						clickAudio.Play(); showMeTheItem=false; realEstate=true;
						cameraChanger(stageCamera);
					}
				}

				if(selected.name == "Stage_Back" || selected.name == "Stage_Back_Leaf"){
					clickAudio.Play(); realEstate=false; showMeTheItem=true;
					cameraChanger(itemCamera);
				}
				
				// Picking a stage lights it, moves the name and description index, and sets
				// levelToLoad.
				if(selected.name == "Stage_Skyscraper"){
					clickAudio.Play();
					lightBreaker("SkyLight"); stageSelector("Marsupial Corporate Towers");
					levelToLoad=Stages.Skyscraper;
				}
				
				if(selected.name == "Stage_Graveyard"){
					clickAudio.Play();
					lightBreaker("GraveLight"); stageSelector("Eucalyptus Bluff Resting Grounds");
					levelToLoad=Stages.Graveyard;
				}
				
				if(selected.name == "Stage_Cave"){
					clickAudio.Play();
					lightBreaker("CaveLight"); stageSelector("Koalastone Crystal Caverns");
					levelToLoad=Stages.Cave;
				}

				// Loads the scene that matches levelToLoad. With no stage picked, nothing happens.
				if(selected.name == "Stage_Next" || selected.name == "Stage_Next_Leaf"){
					
					if (levelToLoad==Stages.Skyscraper) {
						clickAudio.Play(); Application.LoadLevel("SkyScraperLevel");
					} else if (levelToLoad==Stages.Graveyard) {
						clickAudio.Play(); Application.LoadLevel("Graveyard");
					} else if (levelToLoad==Stages.Cave) {
						clickAudio.Play(); Application.LoadLevel("Cave");
					}
				}
				
				// Leaving the online screen disconnects and unregisters, then reloads MenuScreens
				// so every flag starts fresh.
				if(selected.name == "Online_Back" || selected.name == "Online_Back_Leaf"){
					StopServer();
					Application.LoadLevel("MenuScreens");
				}
				
				// Host and Join are ignored while either lobby is open, so a player in a lobby
				// cannot open the other form.
				if(selected.name == "Online_Host" || selected.name == "Online_Host_Leaf"){
					if (waitingForHost==false && waitingForClients==false) {
						clickAudio.Play(); clientSetup=false; serverSetup=true;
					}
				}
				
				if(selected.name == "Online_Join" || selected.name == "Online_Join_Leaf"){
					if (waitingForHost==false && waitingForClients==false) {
						clickAudio.Play();
						RefreshHostList(); serverSetup=false; clientSetup=true;
					}
				}

			}
		} else {
			// Hover: every Hoverin flag is cleared first, then set again only for the pair under
			// the pointer, so exactly one button pair animates. Every named object has to exist,
			// or GetComponent is called on null.
			Ray ray=currCam.camera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit, Mathf.Infinity)){
				selected=hit.transform;
				GameObject.Find("Start_Play").GetComponent<Animator>().SetBool("Hoverin",false);
				GameObject.Find("Start_Help").GetComponent<Animator>().SetBool("Hoverin",false);
				GameObject.Find("Start_Help_Leaf").GetComponent<Animator>().SetBool("Hoverin",false);
				GameObject.Find("Start_Credits").GetComponent<Animator>().SetBool("Hoverin",false);
				GameObject.Find("Start_Credits_Leaf").GetComponent<Animator>().SetBool("Hoverin",false);
				GameObject.Find("SP_Back").GetComponent<Animator>().SetBool("Hoverin",false);
				GameObject.Find("SP_Back_Leaf").GetComponent<Animator>().SetBool("Hoverin",false);
				GameObject.Find("SP_Single").GetComponent<Animator>().SetBool("Hoverin",false);
				GameObject.Find("SP_Single_Leaf").GetComponent<Animator>().SetBool("Hoverin",false);
				GameObject.Find("SP_Multi").GetComponent<Animator>().SetBool("Hoverin",false);
				GameObject.Find("SP_Multi_Leaf").GetComponent<Animator>().SetBool("Hoverin",false);
				GameObject.Find("Char_Back").GetComponent<Animator>().SetBool("Hoverin",false);
				GameObject.Find("Char_Back_Leaf").GetComponent<Animator>().SetBool("Hoverin",false);
				GameObject.Find("Char_Next").GetComponent<Animator>().SetBool("Hoverin",false);
				GameObject.Find("Char_Next_Leaf").GetComponent<Animator>().SetBool("Hoverin",false);
				GameObject.Find("Kart_Back").GetComponent<Animator>().SetBool("Hoverin",false);
				GameObject.Find("Kart_Back_Leaf").GetComponent<Animator>().SetBool("Hoverin",false);
				GameObject.Find("Kart_Next").GetComponent<Animator>().SetBool("Hoverin",false);
				GameObject.Find("Kart_Next_Leaf").GetComponent<Animator>().SetBool("Hoverin",false);
				GameObject.Find("Item_Back").GetComponent<Animator>().SetBool("Hoverin",false);
				GameObject.Find("Item_Back_Leaf").GetComponent<Animator>().SetBool("Hoverin",false);
				GameObject.Find("Item_Next").GetComponent<Animator>().SetBool("Hoverin",false);
				GameObject.Find("Item_Next_Leaf").GetComponent<Animator>().SetBool("Hoverin",false);
				GameObject.Find("Stage_Back").GetComponent<Animator>().SetBool("Hoverin",false);
				GameObject.Find("Stage_Back_Leaf").GetComponent<Animator>().SetBool("Hoverin",false);
				GameObject.Find("Stage_Next").GetComponent<Animator>().SetBool("Hoverin",false);
				GameObject.Find("Stage_Next_Leaf").GetComponent<Animator>().SetBool("Hoverin",false);
				
				// Start_Tire triggers the hover but only Start_Play is animated.
				if(selected.name == "Start_Play" || selected.name == "Start_Tire"){
					
					GameObject.Find("Start_Play").GetComponent<Animator>().SetBool("Hoverin",true);
					
				}
				
				if(selected.name == "Start_Help" || selected.name == "Start_Help_Leaf"){
					
					GameObject.Find("Start_Help").GetComponent<Animator>().SetBool("Hoverin",true);
					GameObject.Find("Start_Help_Leaf").GetComponent<Animator>().SetBool("Hoverin",true);
					
				}
				
				if(selected.name == "Start_Credits" || selected.name == "Start_Credits_Leaf"){
					
					GameObject.Find("Start_Credits").GetComponent<Animator>().SetBool("Hoverin",true);
					GameObject.Find("Start_Credits_Leaf").GetComponent<Animator>().SetBool("Hoverin",true);
					
				}
				
				if(selected.name == "SP_Back" || selected.name == "SP_Back_Leaf"){
					
					GameObject.Find("SP_Back").GetComponent<Animator>().SetBool("Hoverin",true);
					GameObject.Find("SP_Back_Leaf").GetComponent<Animator>().SetBool("Hoverin",true);
					
				}
				
				if(selected.name == "SP_Single" || selected.name == "SP_Single_Leaf"){
					
					GameObject.Find("SP_Single").GetComponent<Animator>().SetBool("Hoverin",true);
					GameObject.Find("SP_Single_Leaf").GetComponent<Animator>().SetBool("Hoverin",true);
					
				}
				
				if(selected.name == "SP_Multi" || selected.name == "SP_Multi_Leaf"){
					
					GameObject.Find("SP_Multi").GetComponent<Animator>().SetBool("Hoverin",true);
					GameObject.Find("SP_Multi_Leaf").GetComponent<Animator>().SetBool("Hoverin",true);
					
				}
				
				if(selected.name == "Char_Back" || selected.name == "Char_Back_Leaf"){
					
					GameObject.Find("Char_Back").GetComponent<Animator>().SetBool("Hoverin",true);
					GameObject.Find("Char_Back_Leaf").GetComponent<Animator>().SetBool("Hoverin",true);
					
				}

				if(selected.name == "Char_Next" || selected.name == "Char_Next_Leaf"){
					
					GameObject.Find("Char_Next").GetComponent<Animator>().SetBool("Hoverin",true);
					GameObject.Find("Char_Next_Leaf").GetComponent<Animator>().SetBool("Hoverin",true);
					
				}
				
				if(selected.name == "Kart_Back" || selected.name == "Kart_Back_Leaf"){
					
					GameObject.Find("Kart_Back").GetComponent<Animator>().SetBool("Hoverin",true);
					GameObject.Find("Kart_Back_Leaf").GetComponent<Animator>().SetBool("Hoverin",true);
					
				}
				
				if(selected.name == "Kart_Next" || selected.name == "Kart_Next_Leaf"){
					
					GameObject.Find("Kart_Next").GetComponent<Animator>().SetBool("Hoverin",true);
					GameObject.Find("Kart_Next_Leaf").GetComponent<Animator>().SetBool("Hoverin",true);
					
				}
				
				if(selected.name == "Item_Back" || selected.name == "Item_Back_Leaf"){
					
					GameObject.Find("Item_Back").GetComponent<Animator>().SetBool("Hoverin",true);
					GameObject.Find("Item_Back_Leaf").GetComponent<Animator>().SetBool("Hoverin",true);
					
				}
				
				if(selected.name == "Item_Next" || selected.name == "Item_Next_Leaf"){
					
					GameObject.Find("Item_Next").GetComponent<Animator>().SetBool("Hoverin",true);
					GameObject.Find("Item_Next_Leaf").GetComponent<Animator>().SetBool("Hoverin",true);
					
				}
				
				if(selected.name == "Stage_Back" || selected.name == "Stage_Back_Leaf"){
					
					GameObject.Find("Stage_Back").GetComponent<Animator>().SetBool("Hoverin",true);
					GameObject.Find("Stage_Back_Leaf").GetComponent<Animator>().SetBool("Hoverin",true);
					
				}
				
				if(selected.name == "Stage_Next" || selected.name == "Stage_Next_Leaf"){
					
					GameObject.Find("Stage_Next").GetComponent<Animator>().SetBool("Hoverin",true);
					GameObject.Find("Stage_Next_Leaf").GetComponent<Animator>().SetBool("Hoverin",true);
					
				}
				
			}
			
		}
		
		
	}
	
	/// <summary>
	/// While hosting, re-registers every frame. The comment carries the host name, the player count
	/// (connections plus the host) and the stage. At 5 or more connections it is replaced by
	/// "Closed", which the join list hides.
	/// </summary>
	void ThingsForOnlinePlayersToDo(){
		
		if(isHost){
			dudesOnMyServer=Network.connections.Length;
			if(dudesOnMyServer<5){
				//Wish I had an easy way to update something over a network without flooding it with repeated messages...
				MasterServer.RegisterHost(typeName, serverName, "Host: "+DaController.hostName+"\nPlayers: "+
												(dudesOnMyServer+1)+"\nStage: "+DaController.onlineLevelTheName);
			}else{
				MasterServer.RegisterHost(typeName, serverName, "Closed");
			}
		}
		
	}
	
	/// <summary>
	/// Ends any network session and resets every online field of the persistent DataController, so
	/// a new visit to the menu starts clean. The offline picks are not touched.
	/// </summary>
	void CleanDaController(){
		StopServer();
		DaController.onlineLevel=Stages.NULL; DaController.onlineLevelTheName=string.Empty;
		DaController.onlinePlayerDudes.Clear(); DaController.onlinePlayerHandles.Clear();
		DaController.onlineTieredItems.Clear(); DaController.onlineKartBuilds.Clear();
		DaController.roomName=string.Empty; DaController.hostName=string.Empty;
		DaController.onlinePlayerNumber = (-1); DaController.playerType=string.Empty;
		
		DaController.withAI=false; DaController.boohoo=false; DaController.spectate=false;
		
		DaController.allMyCameras.Clear();
		DaController.allMyStalkees.Clear(); DaController.oneTrueStalkee=string.Empty;
		DaController.onlineAI=0;
		
		DaController.leafToBankCount=0; DaController.bank=null; DaController.node=null;
		
	}
	//*******************	ONLINE STUFF		***************************************
	void OnMasterServerEvent(MasterServerEvent msEvent){
		// Only a HostListReceived event replaces hostList, and other MasterServer events leave it
		// as it was.
		if (msEvent == MasterServerEvent.HostListReceived)
			hostList = MasterServer.PollHostList();
	}
	
	/// <summary>
	/// Runs on the host once the server is up. The host always takes player number 0, matching its
	/// handle at the front of the list.
	/// </summary>
	void OnServerInitialized(){
		isHost=true; isClient=false; DaController.playerType="Host";
		DaController.onlinePlayerNumber=0;
	}
	
	//*************
	
	[RPC] void RegisterClient(string clientName){ //this function is run on the server when a client is first registered
		
		// Runs on the server. A placeholder or empty name is ignored, and any other name is
		// appended, so duplicate names are kept. The full list is then resent to the clients.
		if(clientName!="Enter Player Name Here" && clientName!=string.Empty){
			DaController.onlinePlayerHandles.Add(clientName);
			PopulatePlayerList();
		}
		
	}
	
	/// <summary>
	/// Resends the whole roster to every client through this object's networkView. Each client
	/// clears its list, gets each handle with its index, and then receives room, host and stage.
	/// The RPC names are strings and must match the method names.
	/// </summary>
	[RPC] void PopulatePlayerList(){ //this function is run on the server and passed to all the clients
		
		networkView.RPC("ClearPlayerList", RPCMode.Others);
		for (int i=0; i<DaController.onlinePlayerHandles.Count; i++){
			networkView.RPC("AddToPlayerList", RPCMode.Others, DaController.onlinePlayerHandles[i], i);
		}
		networkView.RPC("SetServerValues", RPCMode.Others, DaController.roomName, DaController.hostName, DaController.onlineLevel.ToString());
	}
	
	/// <summary>
	/// When a client leaves, the host resets the list to itself at index 0 and asks the remaining
	/// clients to register again. Their indexes are then reassigned in the order the replies
	/// arrive.
	/// </summary>
	void OnPlayerDisconnected(){
		if(DaController.playerType=="Host"){
			ClearPlayerList();
			DaController.onlinePlayerHandles.Add(playerName);
			DaController.onlinePlayerNumber=0;
			networkView.RPC("TellThemAboutMe", RPCMode.Others);
		}
	}
	
	/// <summary>
	/// Marks the server Closed and clears every menu flag. It tells the clients to start before
	/// this scene is unloaded, then loads OnlineMenuScreens.
	/// </summary>
	void HostStartOnlineGame(){
		clickAudio.Play();
		MasterServer.RegisterHost(typeName, serverName, "Closed");
		serverSetup=false; clientSetup=false; waitingForClients=false; waitingForHost=false;
		isHost=false; isClient=false;
		networkView.RPC("ClientStartOnlineGame", RPCMode.Others);
		Application.LoadLevel("OnlineMenuScreens");
	}
	
	//*************
	
	void OnConnectedToServer(){
		// A client that connects registers its name with the server at once.
		isClient=true; DaController.playerType="Client";
		TellThemAboutMe();
	}
	
	/// <summary>
	/// Losing the server clears the copied room and roster, then returns the client to MenuScreens.
	/// </summary>
	void OnDisconnectedFromServer(NetworkDisconnection info){
		ClientAmnesia();
		waitingForHost=false;
		iWannaBeAPartOfIt=null;
		Application.LoadLevel("MenuScreens");
	}
	
	/// <summary>
	/// Sent to the server only. RegisterClient runs there with this player's name.
	/// </summary>
	[RPC] void TellThemAboutMe(){
		networkView.RPC("RegisterClient",RPCMode.Server, playerName);
	}
	
	/// <summary>
	/// The stage arrives as the Stages enum's name. An unknown name leaves the previous stage
	/// fields unchanged.
	/// </summary>
	[RPC] void SetServerValues(string room, string host, string level){
		DaController.roomName=room; DaController.hostName=host;
		if(level=="Skyscraper"){
			DaController.onlineLevel=Stages.Skyscraper; DaController.onlineLevelTheName="Marsupial Corporate Towers";
		}else if (level=="Graveyard"){
			DaController.onlineLevel=Stages.Graveyard; DaController.onlineLevelTheName="Eucalyptus Bluff Resting Grounds";
		}else if (level=="Cave"){
			DaController.onlineLevel=Stages.Cave; DaController.onlineLevelTheName="Koalastone Crystal Caverns";
		}
	}
	
	void ClientAmnesia(){
		ClearPlayerList(); DaController.roomName=string.Empty; DaController.hostName=string.Empty;
		DaController.onlineLevel=Stages.NULL; DaController.onlineLevelTheName=string.Empty;
	}
	
	/// <summary>
	/// Resetting the player number to -1 lets AddToPlayerList find this player's index again as the
	/// roster comes in.
	/// </summary>
	[RPC] void ClearPlayerList(){
		DaController.onlinePlayerHandles.Clear();
		DaController.onlinePlayerNumber=-1;
	}
	
	/// <summary>
	/// A client takes the first index whose handle equals its own playerName. If two players share
	/// the name Sam at 1 and 2, both end up with number 1.
	/// </summary>
	[RPC] void AddToPlayerList(string pn, int idd){
		DaController.onlinePlayerHandles.Add(pn);
		if (DaController.onlinePlayerNumber==-1 && playerName == pn) {DaController.onlinePlayerNumber=idd;}
	}
	
	/// <summary>
	/// Runs on each client when the host starts the game, and mirrors HostStartOnlineGame's reset
	/// before loading the same scene.
	/// </summary>
	[RPC] void ClientStartOnlineGame(){
		clickAudio.Play();
		serverSetup=false; clientSetup=false; waitingForClients=false; waitingForHost=false; isHost=false;
		Application.LoadLevel("OnlineMenuScreens");
	}
	
	//*************
	
	void StartServer(){
		// Allows 6 connections on port 25000. NAT punchthrough is used when the machine has no
		// public address, and registration starts without a comment until the next frame adds one.
		Network.InitializeServer(6, 25000, !Network.HavePublicAddress());
		MasterServer.RegisterHost(typeName, serverName);
	}
	
	/// <summary>
	/// Disconnects and removes the MasterServer registration. Start runs this every time the menu
	/// loads.
	/// </summary>
	void StopServer(){
		Network.Disconnect();
		MasterServer.UnregisterHost();
	}
	
	void RefreshHostList(){
		MasterServer.RequestHostList(typeName);
	}
	
	/// <summary>
	/// Connects only with a typed player name, because the server drops placeholder or empty names.
	/// </summary>
	void JoinServer(HostData hostData){
		if(playerName!="Enter Player Name Here" && playerName!=string.Empty){
			Network.Connect(hostData);
		}
	}
	
	void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info){
		
	}
	
	//*****************************************************
	void initStyle(){
		// Builds the highlight style the first time it is found null, reading GUI.skin, which
		// Unity only allows inside OnGUI. An inspector-assigned style is kept.
		if(levelSelectGUIStyle==null){
			levelSelectGUIStyle=new GUIStyle(GUI.skin.box);
			levelSelectGUIStyle.normal.background=makeTexture(2,2,new Color(1f,1f,1f,.3f));
		}
	}
	
	/// <summary>
	/// Fills a w by h texture with one colour. For the highlight, a 2 by 2 texture gets 4 pixels of
	/// white at 30% alpha, and Apply uploads them.
	/// </summary>
	Texture2D makeTexture(int w, int h, Color c)
	{
    	Color[] pix = new Color[w * h];
    	for(int i = 0; i < pix.Length; i++)
        	pix[i] = c;
 
    	Texture2D result = new Texture2D(w, h);
    	result.SetPixels(pix);
    	result.Apply();
 
    	return result;
	}
	
	/// <summary>
	/// Fills the remaining slots up to index 5 with AI handles on every machine. With 1 client, the
	/// host is 0 and the client 1, so AI 2 to AI 5 are added, and with 4 clients only AI 5 is
	/// added. It relies on dudesOnMyServer, which only the host updates.
	/// </summary>
	[RPC] void CreateAI(){
		switch(dudesOnMyServer){
			case 1:
				networkView.RPC("AddToPlayerList", RPCMode.All, "AI 2", 2);
				networkView.RPC("AddToPlayerList", RPCMode.All, "AI 3", 3);
				networkView.RPC("AddToPlayerList", RPCMode.All, "AI 4", 4);
				networkView.RPC("AddToPlayerList", RPCMode.All, "AI 5", 5);
				break;
			case 2:
				networkView.RPC("AddToPlayerList", RPCMode.All, "AI 3", 3);
				networkView.RPC("AddToPlayerList", RPCMode.All, "AI 4", 4);
				networkView.RPC("AddToPlayerList", RPCMode.All, "AI 5", 5);
				break;
			case 3:
				networkView.RPC("AddToPlayerList", RPCMode.All, "AI 4", 4);
				networkView.RPC("AddToPlayerList", RPCMode.All, "AI 5", 5);
				break;
			case 4:
				networkView.RPC("AddToPlayerList", RPCMode.All, "AI 5", 5);
				break;
		}
	}
	
}

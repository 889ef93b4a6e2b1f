/*
 * Runs one online kart match on each peer. Awake picks this player's spawn pose from the current
 * stage's tables by DataController.onlinePlayerNumber and, on a host with AI enabled, spawns bot
 * karts into the free slots; Start then network-instantiates the local kart for the chosen
 * character and style. Update re-reads the tagged karts every frame, starts a one-second countdown
 * once the host is known and a connection exists, releases every kart at zero, gathers rival HUD
 * objects once, and ends the match when at most one competitor is left. EndGame is forwarded to
 * other peers by RPC, and OnGUI draws every screen from the shared flags.
 */
using UnityEngine;

public class OnlineController : MonoBehaviour {

	/// <summary>
	/// CountdownTimer decrements this once per second, OnGUI shows it while countdown is true, and
	/// Update releases the karts once it reaches 0.
	/// </summary>
	private int timer = 5; //Whole "Get Ready" countdown should be a total of 5+1 seconds

	/// <summary>
	/// Local player's spawn pose, filled in Awake from the table of the current stage and read by
	/// playerSetup in Start.
	/// </summary>
	private Vector3 startPlace;
	private Quaternion startRot;
	/// <summary>
	/// Inspector slots for the kart prefabs: six character prefixes with six styles each, from
	/// which playerSetup picks one by character and KartStyle.
	/// </summary>
	[System.Serializable]
	public class KartObjects
	{
		public GameObject KathyRedWhite;
		public GameObject KathyBlueOrange;
		public GameObject KathyBlueRed;
		public GameObject KathyBuggy;
		public GameObject KathyLowTank;
		public GameObject KathyBoxTank;
		public GameObject KtronRedWhite;
		public GameObject KtronBlueOrange;
		public GameObject KtronBlueRed;
		public GameObject KtronBuggy;
		public GameObject KtronLowTank;
		public GameObject KtronBoxTank;
		public GameObject PHRedWhite;
		public GameObject PHBlueOrange;
		public GameObject PHBlueRed;
		public GameObject PHBuggy;
		public GameObject PHLowTank;
		public GameObject PHBoxTank;
		public GameObject GregRedWhite;
		public GameObject GregBlueOrange;
		public GameObject GregBlueRed;
		public GameObject GregBuggy;
		public GameObject GregLowTank;
		public GameObject GregBoxTank;
		public GameObject GrannyRedWhite;
		public GameObject GrannyBlueOrange;
		public GameObject GrannyBlueRed;
		public GameObject GrannyBuggy;
		public GameObject GrannyLowTank;
		public GameObject GrannyBoxTank;
		public GameObject DonRedWhite;
		public GameObject DonBlueOrange;
		public GameObject DonBlueRed;
		public GameObject DonBuggy;
		public GameObject DonLowTank;
		public GameObject DonBoxTank;
	}
	/// <summary>
	/// playerSetup sets this source's clip to the character's start line, and Update plays it once
	/// when the countdown reaches zero.
	/// </summary>
	public AudioSource voices;
	public AudioClip on_start_kathy;
	public AudioClip on_start_ktron;
	public AudioClip on_start_hippie;
	public AudioClip on_start_don;
	public AudioClip on_start_granny;
	public AudioClip on_start_pumpkin;
	public KartObjects Karts;

	/// <summary>
	/// Spawn positions for the Skyscraper stage, indexed by player number in Awake and by bot slot
	/// in PlaceAI, so indexes must stay within 0 to 5.
	/// </summary>
	Vector3[] StartPoints = {new Vector3(229.6255f, 126.4454f, -606.8917f), new Vector3(1319.178f, 128.9882f, 28.78168f),
		new Vector3(963.0899f, 81.14234f, 33.54394f), new Vector3(1028.235f, 59.36854f, -403.1926f),
		new Vector3(262.412f, 119.3342f, -79.97511f), new Vector3(599.7848f, 131.278f, -236.7388f)};
	/// <summary>
	/// Yaw for each Skyscraper slot, paired by index with StartPoints.
	/// </summary>
	Quaternion[] StartRots = {Quaternion.Euler(0f, 90f, 0f), Quaternion.Euler(0f, -90f, 0f),Quaternion.Euler(0f, 97.0387f, 0f),
		Quaternion.Euler(0f, 0f, 0f),Quaternion.Euler(0f, 79.73917f, 0f),Quaternion.Euler(0f, 128.6992f, 0f)};

	/// <summary>
	/// PlaceAI overwrites entries 2 to 5 of this array with lower positions before spawning bots
	/// there, and those values stay for the life of this component.
	/// </summary>
	Vector3[] StartPoints_Graveyard = {new Vector3(-2.1941f, 1893.04f, -131.29f), new Vector3(109.577f, 1879.05f, -363.5854f),
		new Vector3(-286.0262f, 1833.029f, -1162.452f), new Vector3(-1062.039f, 1825.651f, 212.7688f),
		new Vector3(-532.8409f, 1843.623f, -314.1766f), new Vector3(246.365f, 1905.884f, 269.6882f)};
	/// <summary>
	/// Holds the same angles as StartRots, paired by index with StartPoints_Graveyard.
	/// </summary>
	Quaternion[] StartRots_Graveyard = {Quaternion.Euler(0f, 90f, 0f), Quaternion.Euler(0f, -90f, 0f),Quaternion.Euler(0f, 97.0387f, 0f),
		Quaternion.Euler(0f, 0f, 0f),Quaternion.Euler(0f, 79.73917f, 0f),Quaternion.Euler(0f, 128.6992f, 0f)};

	/// <summary>
	/// Cave spawn positions, paired by index with StartRots_Cave.
	/// </summary>
	Vector3[] StartPoints_Cave = {new Vector3(256.88f, 1941.15f, 281.17f), new Vector3(-453.55f, 1948.7f, -79.09f),
		new Vector3(259.53f, 1906.53f, -489.55f), new Vector3(-170.8f, 1909.7f, -445.6f),
		new Vector3(-27.3f, 1897.22f, 361.88f), new Vector3(34.36f, 1900.6f, -45.39f)};
	Quaternion[] StartRots_Cave = {Quaternion.Euler(0f, 215f, 0f), Quaternion.Euler(0f, 0f, 0f),Quaternion.Euler(0f, 300f, 0f),
		Quaternion.Euler(0f, 350f, 0f),Quaternion.Euler(0f, 200f, 0f),Quaternion.Euler(0f, 105f, 0f)};

	/// <summary>
	/// Set by OnDisconnectedFromServer; OnGUI checks it first, so the disconnect screen hides every
	/// other screen.
	/// </summary>
	public bool disconnected = false;
	public bool countdown = false; //if true, script starts timer
	/// <summary>
	/// True on the host from Start, and on clients once the StartGameTimer RPC arrives; Update will
	/// not start the countdown until it is set.
	/// </summary>
	private bool bossHasArrived = false;
	public bool hasBegun = false; //turns true to signal that the timer is over
	/// <summary>
	/// Set by EndGame; it keeps Update from calling EndGame again and makes OnGUI show the winner
	/// screen.
	/// </summary>
	private bool hasEnded = false;
	/// <summary>
	/// When true, OnGUI empties the HUD and shows the eliminated banner while the match continues.
	/// </summary>
	public bool boohoo = false;
	public bool FirstTimeInGame = true;
	/// <summary>
	/// Overwritten in playerSetup from DataController; it chooses the prefab set, the start voice
	/// clip and the win or lose line in EndGame.
	/// </summary>
	public Character meee = Character.Kathy;

	private KoalaVoices kk_voices = null;
	/// <summary>
	/// Makes foesLive run only once, on the first frame after the countdown ends.
	/// </summary>
	private bool theEnemiesAreHere = false;

	/// <summary>
	/// Re-found by tag every frame; together with AIKarts it gives playersInPlay.
	/// </summary>
	private GameObject[] theKarts;
	private GameObject[] AIKarts;
	public GameObject BotKart;
	public int playersInPlay;
	/// <summary>
	/// Index into DataController.onlinePlayerHandles for the winner screen; EndGame sets it only
	/// when exactly one Kart-tagged object remains, otherwise it keeps its value.
	/// </summary>
	public int winnerNumber = 0;

	private Stages whereAmI;
	private bool timer_went_off = false;

	private DataController DaController;
	/// <summary>
	/// OnGUI blanks life icons 1 to maxLife in six-slot arrays, so it has to stay at 5 or below.
	/// </summary>
	public int maxLife = 0;
	public int[] maxAILife; //Not the maximum number of AI rivals to be in contention with,
	//but rather how many lives each AI rival can have. Dist from center not implemented.
	public int daRivalCount = 0;

	//Used for updating the item hud in-game:
	private GameObject[] daliveshad;
	/// <summary>
	/// Both arrays have six slots but are filled only at 1 to 5, to match the 1-based names
	/// LivesHad_n and LivesGone_n; slot 0 stays null.
	/// </summary>
	private GameObject[] dalivesgone;

	//Used to update the player's health bar
	private GameObject[] dahp;

	/// <summary>
	/// Filled at 1..rival count from objects Enemy1, Enemy2 and so on in foesLive; OnGUI sets their
	/// texture to eh0.
	/// </summary>
	private GameObject[] dafoe;
	//Used to update the health bars of the enemies
	public Texture eh0;
	/// <summary>
	/// Indexed [rival row 1..5, life 1..5], matching names such as LiveRed3_Enemy2; row and column
	/// 0 are never filled.
	/// </summary>
	private GameObject[,] dalivereds;
	private GameObject[,] dalivegreens;
	/// <summary>
	/// Parent transforms of Kart-tagged objects that another peer owns, filled in foesLive.
	/// </summary>
	public Transform[] darivals;
	/// <summary>
	/// Font, size and wrapping are set in Start, replacing whatever the inspector gave.
	/// </summary>
	public GUIStyle TimerStyle;
	public GUIStyle FinerStyle;

	/// <summary>
	/// Runs before Start, so startPlace and startRot are ready when playerSetup spawns the kart.
	/// The three stage checks are separate ifs, but as the stage values differ at most one of them
	/// runs.
	/// </summary>
	void Awake(){
		DaController = GameObject.Find ("DataController").GetComponent<DataController>();
		whereAmI = DaController.onlineLevel;
		if ((whereAmI == Stages.Skyscraper)){
			startPlace = StartPoints[DaController.onlinePlayerNumber];
			startRot = StartRots[DaController.onlinePlayerNumber];
			// Only a host with AI enabled spawns bots, and it counts connections at scene load, so
			// a client that connects later does not change how many bots there are.
			if (DaController.withAI && DaController.playerType == "Host"){
				PlaceAI();
			}
		} if ((whereAmI == Stages.Graveyard)){
			startPlace = StartPoints_Graveyard[DaController.onlinePlayerNumber];
			startRot = StartRots_Graveyard[DaController.onlinePlayerNumber];
			if (DaController.withAI && DaController.playerType == "Host"){
				PlaceAI();
			}
		} if ((whereAmI == Stages.Cave)){
			startPlace = StartPoints_Cave[DaController.onlinePlayerNumber];
			startRot = StartRots_Cave[DaController.onlinePlayerNumber];
			if (DaController.withAI && DaController.playerType == "Host"){
				PlaceAI();
			}
		}

		// HUD life icons are looked up once here by name; a missing object leaves a null that
		// OnGUI would dereference.
		daliveshad = new GameObject[6];
		dalivesgone = new GameObject[6];
		for (int p = 1; p < 6; p++){
			daliveshad[p] = GameObject.Find("LivesHad_"+p);
			dalivesgone[p] = GameObject.Find("LivesGone_"+p);
		}

		// HP_0 to HP_3 are the health bar pieces; OnGUI shows HP_0 alone to draw an empty bar.
		dahp = new GameObject[4];
		for(int u = 0; u < 4; u++){
			dahp[u] = GameObject.Find("HP_"+u);
		}

		// Provides the win and lose voice lines played in EndGame.
		kk_voices = GameObject.Find("voices").GetComponent<KoalaVoices>();

	}
	// Use this for initialization
	void Start () {
		// Restores normal time so the one-second InvokeRepeating ticks run at real speed.
		Time.timeScale = 1;
		TimerStyle.font = Resources.Load<Font>("Fonts/FuturaExtended");
		TimerStyle.fontSize = 20;
		TimerStyle.wordWrap = true;
		FinerStyle.font = Resources.Load<Font>("Fonts/FuturaExtended");
		FinerStyle.fontSize = 14;
		FinerStyle.wordWrap = true;
		// Spawns the local kart using the pose Awake chose.
		playerSetup(DaController.onlinePlayerNumber);
		// The host marks itself as arrived, and the buffered RPC also reaches clients that connect
		// later, so they can leave the waiting screen.
		if(DaController.playerType == "Host"){
			bossHasArrived = true;
			if(networkView.isMine){
				networkView.RPC("StartGameTimer", RPCMode.OthersBuffered);
			}
		}


	}

	// Update is called once per frame
	void Update () {
		// Because tags are re-read every frame, destroyed karts drop out of playersInPlay at once.
		theKarts = GameObject.FindGameObjectsWithTag ("Kart");
		AIKarts = GameObject.FindGameObjectsWithTag("AI");
		playersInPlay = theKarts.Length + AIKarts.Length;

		if(!hasBegun){
			// Example: a host with no clients waits here; once one client joins,
			// Network.connections.Length is 1 and the countdown starts. On a client the server
			// counts as its connection, so the RPC alone unblocks it.
			if (bossHasArrived && Network.connections.Length >= 1){
				// The first tick comes after 1 second and the next ones every second after that.
				InvokeRepeating("CountdownTimer", 1, 1);
				countdown = true;
				hasBegun = true;
				FirstTimeInGame = false;

			}
		} else {
			// Once timer is 0 this block runs every frame, setting hasStarted again each time;
			// timer_went_off makes the start voice play once.
			if (timer <= 0){
				foreach (GameObject kart in theKarts){
					kart.GetComponent<OnlineKartController>().hasStarted = true;
				}
				foreach (GameObject AI in AIKarts){
					AI.GetComponent<OnlineAI>().hasStarted = true;
				}
				countdown = false;
				if(!timer_went_off){
					voices.Play();
					timer_went_off = true;
				}
			}
			// Rival data is gathered only after the countdown, when every peer's kart should
			// exist.
			if (!countdown && !(theEnemiesAreHere)){
				foesLive();
			}
			// Needs the countdown to be over so a match does not end before karts are released;
			// hasEnded stops it ending twice.
			if (playersInPlay <= 1 && !(countdown) && !hasEnded){
				EndGame();
			}
		}
	}

	/// <summary>
	/// The screens form one if/else chain in priority order: disconnected, then winner, then
	/// waiting for host, then empty HUD. The eliminated banner is drawn on its own after them.
	/// </summary>
	void OnGUI(){
		if(countdown){
			// A 200 by 100 box centred on the screen.
			GUI.Box(new Rect((Screen.width/2)-100, (Screen.height/2)-50, 200, 100), timer.ToString(),TimerStyle);
		}

		if(disconnected){
			GUI.Box (new Rect((Screen.width/2)-150,(Screen.height/2)-200,300,225), "Sorry, you've been\ndisconnected\nfrom the server",TimerStyle);
			if (GUI.Button (new Rect((Screen.width/2)-100,(Screen.height/2)+50,200,100),"Main Menu",TimerStyle)){
				Application.LoadLevel("MenuScreens");
			}
			if (GUI.Button (new Rect((Screen.width/2)-100,(Screen.height/2)+175,200,100),"Quit",TimerStyle)){
				Application.Quit();
			}
		} else if(hasEnded && hasBegun && !(disconnected)){
			// winnerNumber is the index chosen in EndGame, and it is 0 when no single kart was
			// left.
			string theWinner = DaController.onlinePlayerHandles[winnerNumber];
			GUI.Box (new Rect((Screen.width/2)-150,(Screen.height/2)-200,300,100), theWinner + " Won!",TimerStyle);
			if (GUI.Button (new Rect((Screen.width/2)-100,(Screen.height/2)+50,200,100),"Main Menu",TimerStyle)){
				Application.LoadLevel("MenuScreens");
			}
			if (GUI.Button (new Rect((Screen.width/2)-100,(Screen.height/2)+175,200,100),"Quit",TimerStyle)){
				Application.Quit();
			}
		} else if(!hasBegun && !hasEnded && !bossHasArrived){
			GUI.Box (new Rect((Screen.width/2)-150,(Screen.height/2)-100,300,225), "Your game will begin\nonce the host has\njoined the server",TimerStyle);
		} else if(hasEnded || boohoo){
			for (int c = 1; c <= maxLife; c++){
				daliveshad[c].GetComponent<GUITexture>().enabled = false;
				dalivesgone[c].GetComponent<GUITexture>().enabled = true;
			}
			dahp[0].GetComponent<GUITexture>().enabled = true;
			for (int j = 1; j <= 3; j++){
				dahp[j].GetComponent<GUITexture>().enabled = false;
			}
			// Rival i uses HUD row i+1. Example: maxAILife[0] = 3 turns on LiveRed1 to LiveRed3 of
			// Enemy1, turns off LiveRed4 and LiveRed5, and hides all five greens.
			for(int rivals = 0; rivals < daRivalCount; rivals++){
				int idx = rivals+1;
				dafoe[idx].GetComponent<GUITexture>().texture = eh0;
				for (int l = 1; l < 6; l++){
					if (l <= maxAILife[rivals]){
						dalivereds[idx,l].GetComponent<GUITexture>().enabled = true;
					} else {
						dalivereds[idx,l].GetComponent<GUITexture>().enabled = false;
					}
					dalivegreens[idx,l].GetComponent<GUITexture>().enabled = false;
				}
			}

		}

		// Overlay for a player knocked out while others play on; it reports the live playersInPlay
		// count.
		if (boohoo && !(hasEnded)){
			GUI.Box (new Rect((Screen.width/2)-250,0,500,200), "You've been eliminated, but the game's still going!\nPlayers in Play: "+playersInPlay+"\nLook around with the mouse, use WASD to move the camera\nHold Shift to move quickly.", FinerStyle);
		}
	}

	/// <summary>
	/// Looks up this player's KartStyle and Character in DataController by player number and spawns
	/// the matching prefab with Network.Instantiate in group 0, so every peer gets a copy. Kathy
	/// and Koalatron spawn at startRot, the other characters with identity rotation. An unmatched
	/// style falls to each default case. Afterwards the kart is renamed PlayerKart_n and its child
	/// components are given the style and character.
	/// </summary>
	void playerSetup(int playNo){

		if (GameObject.Find("DataController")){
			KartStyle playerStyle = DaController.onlineKartBuilds[playNo];
			meee = DaController.onlinePlayerDudes[playNo];
			
			//Figure out who the client is and spawn them accordingly.
			
			/*** CALLING NETWORK.INSTANTIATE INSTEAD OF JUST INSTANTIATE FIXES THE TRANSFORM PROBLEM ON THE WARPER KARTS, SINCE NETWORK.INSTANTIATE
			 * AUTOMATICALLY ADDS THE NETWORKTRANSFORMVIEW SCRIPT.
			 **/
			
			GameObject daKart;
			
			// Any character other than the first five tested lands in the final else and uses the
			// Don prefabs and voice.
			if(meee == Character.Kathy){
				voices.clip = on_start_kathy;
				switch(playerStyle){
				case KartStyle.BlueOrange:
					daKart = (GameObject)Network.Instantiate(Karts.KathyBlueOrange,startPlace,startRot,0);
					break;
				case KartStyle.BlueRed:
					daKart = (GameObject)Network.Instantiate(Karts.KathyBlueRed,startPlace,startRot,0);
					break;
				case KartStyle.Buggy:
					daKart = (GameObject)Network.Instantiate(Karts.KathyBuggy,startPlace,startRot,0);
					break;
				case KartStyle.LowTank:
					daKart = (GameObject)Network.Instantiate(Karts.KathyLowTank,startPlace,startRot,0);
					break;
				case KartStyle.RedWhite:
					daKart = (GameObject)Network.Instantiate(Karts.KathyRedWhite,startPlace,startRot,0);
					break;
				case KartStyle.BoxTank:
					daKart = (GameObject)Network.Instantiate(Karts.KathyBoxTank,startPlace,startRot,0);
					break;
				default:
					daKart = (GameObject)Network.Instantiate(Karts.KathyBlueOrange,startPlace,startRot,0);
					break;
				}
			} else if (meee == Character.Koalatron){
				voices.clip = on_start_ktron;
				switch(playerStyle){
				case KartStyle.BlueOrange:
					daKart = (GameObject)Network.Instantiate(Karts.KtronBlueOrange,startPlace,startRot,0);
					break;
				case KartStyle.BlueRed:
					daKart = (GameObject)Network.Instantiate(Karts.KtronBlueRed,startPlace,startRot,0);
					break;
				case KartStyle.Buggy:
					daKart = (GameObject)Network.Instantiate(Karts.KtronBuggy,startPlace,startRot,0);
					break;
				case KartStyle.LowTank:
					daKart = (GameObject)Network.Instantiate(Karts.KtronLowTank,startPlace,startRot,0);
					break;
				case KartStyle.RedWhite:
					daKart = (GameObject)Network.Instantiate(Karts.KtronRedWhite,startPlace,startRot,0);
					break;
				case KartStyle.BoxTank:
					daKart = (GameObject)Network.Instantiate(Karts.KtronBoxTank,startPlace,startRot,0);
					break;
				default:
					daKart = (GameObject)Network.Instantiate(Karts.KtronBlueOrange,startPlace,startRot,0);
					break;
				}
			} else if (meee == Character.PumpkinHead){
				voices.clip = on_start_pumpkin;
				switch(playerStyle){
				case KartStyle.BlueOrange:
					daKart = (GameObject)Network.Instantiate(Karts.PHBlueOrange,startPlace,Quaternion.identity,0);
					break;
				case KartStyle.BlueRed:
					daKart = (GameObject)Network.Instantiate(Karts.PHBlueRed,startPlace,Quaternion.identity,0);
					break;
				case KartStyle.Buggy:
					daKart = (GameObject)Network.Instantiate(Karts.PHBuggy,startPlace,Quaternion.identity,0);
					break;
				case KartStyle.LowTank:
					daKart = (GameObject)Network.Instantiate(Karts.PHLowTank,startPlace,Quaternion.identity,0);
					break;
				case KartStyle.RedWhite:
					daKart = (GameObject)Network.Instantiate(Karts.PHRedWhite,startPlace,Quaternion.identity,0);
					break;
				case KartStyle.BoxTank:
					daKart = (GameObject)Network.Instantiate(Karts.PHBoxTank,startPlace,Quaternion.identity,0);
					break;
				default:
					daKart = (GameObject)Network.Instantiate(Karts.PHRedWhite,startPlace,Quaternion.identity,0);
					break;
				}
			} else if (meee == Character.Greg){
				voices.clip = on_start_hippie;
				switch(playerStyle){
				case KartStyle.BlueOrange:
					daKart = (GameObject)Network.Instantiate(Karts.GregBlueOrange,startPlace,Quaternion.identity,0);
					break;
				case KartStyle.BlueRed:
					daKart = (GameObject)Network.Instantiate(Karts.GregBlueRed,startPlace,Quaternion.identity,0);
					break;
				case KartStyle.Buggy:
					daKart = (GameObject)Network.Instantiate(Karts.GregBuggy,startPlace,Quaternion.identity,0);
					break;
				case KartStyle.LowTank:
					daKart = (GameObject)Network.Instantiate(Karts.GregLowTank,startPlace,Quaternion.identity,0);
					break;
				case KartStyle.RedWhite:
					daKart = (GameObject)Network.Instantiate(Karts.GregRedWhite,startPlace,Quaternion.identity,0);
					break;
				case KartStyle.BoxTank:
					daKart = (GameObject)Network.Instantiate(Karts.GregBoxTank,startPlace,Quaternion.identity,0);
					break;
				default:
					daKart = (GameObject)Network.Instantiate(Karts.GregRedWhite,startPlace,Quaternion.identity,0);
					break;
				}
			} else if (meee == Character.Granny){
				voices.clip = on_start_granny;
				switch(playerStyle){
				case KartStyle.BlueOrange:
					daKart = (GameObject)Network.Instantiate(Karts.GrannyBlueOrange,startPlace,Quaternion.identity,0);
					break;
				case KartStyle.BlueRed:
					daKart = (GameObject)Network.Instantiate(Karts.GrannyBlueRed,startPlace,Quaternion.identity,0);
					break;
				case KartStyle.Buggy:
					daKart = (GameObject)Network.Instantiate(Karts.GrannyBuggy,startPlace,Quaternion.identity,0);
					break;
				case KartStyle.LowTank:
					daKart = (GameObject)Network.Instantiate(Karts.GrannyLowTank,startPlace,Quaternion.identity,0);
					break;
				case KartStyle.RedWhite:
					daKart = (GameObject)Network.Instantiate(Karts.GrannyRedWhite,startPlace,Quaternion.identity,0);
					break;
				case KartStyle.BoxTank:
					daKart = (GameObject)Network.Instantiate(Karts.GrannyBoxTank,startPlace,Quaternion.identity,0);
					break;
				default:
					daKart = (GameObject)Network.Instantiate(Karts.GrannyRedWhite,startPlace,Quaternion.identity,0);
					break;
				}
			} else {
				voices.clip = on_start_don;
				switch(playerStyle){
				case KartStyle.BlueOrange:
					daKart = (GameObject)Network.Instantiate(Karts.DonBlueOrange,startPlace,Quaternion.identity,0);
					break;
				case KartStyle.BlueRed:
					daKart = (GameObject)Network.Instantiate(Karts.DonBlueRed,startPlace,Quaternion.identity,0);
					break;
				case KartStyle.Buggy:
					daKart = (GameObject)Network.Instantiate(Karts.DonBuggy,startPlace,Quaternion.identity,0);
					break;
				case KartStyle.LowTank:
					daKart = (GameObject)Network.Instantiate(Karts.DonLowTank,startPlace,Quaternion.identity,0);
					break;
				case KartStyle.RedWhite:
					daKart = (GameObject)Network.Instantiate(Karts.DonRedWhite,startPlace,Quaternion.identity,0);
					break;
				case KartStyle.BoxTank:
					daKart = (GameObject)Network.Instantiate(Karts.DonBoxTank,startPlace,Quaternion.identity,0);
					break;
				default:
					daKart = (GameObject)Network.Instantiate(Karts.DonRedWhite,startPlace,Quaternion.identity,0);
					break;
				}
			}
			//SetParent only works for an instantiation, not a network instantiation.
			
			daKart.name = "PlayerKart_" + playNo;
			// Style and character are pushed into the kart's child components after spawning,
			// since the prefab does not carry the player's choice.
			daKart.GetComponentInChildren<OnlineKartItemsController>().kartStyle = playerStyle;
			daKart.GetComponentInChildren<OnlineKartItemsController>().kartCharacter = meee;
			daKart.GetComponentInChildren<OnlineKartStatus>().character = meee;
			
			//This part is the headlights for the caverns level.
			if (whereAmI == Stages.Cave){
				
				// The headlight search needs the child path Player/KartModel; if it is missing the
				// method just returns, since this is its last step.
				Transform daKartModelSet = daKart.transform.Find("Player/KartModel");
				if (!daKartModelSet){
					return;
				}
				// Every direct child named headlight gets its Light turned on, however many there
				// are.
				for (int q = 0; q < daKartModelSet.childCount; q++){
					if (daKartModelSet.GetChild(q).name == "headlight"){
						daKartModelSet.GetChild(q).GetComponent<Light>().enabled = true;
					}
				}
			}
		}
	}


	/// <summary>
	/// Trace from 5: five ticks take it to 4, 3, 2, 1, 0, and the sixth tick finds 0 and cancels
	/// the repeat, so one more second passes after the zero appears.
	/// </summary>
	void CountdownTimer(){
		if(timer > 0){
			timer--;
		} else {
			CancelInvoke("CountdownTimer");
		}
	}

	/// <summary>
	/// Runs once on the first frame after the countdown. Each Kart-tagged object this peer does not
	/// own is taken as a rival; darivals is sized on the basis that exactly one kart is local.
	/// AI-tagged karts are not counted. maxAILife has five slots, so at most five rivals fit.
	/// </summary>
	void foesLive(){
		theEnemiesAreHere = true;
		maxAILife = new int[5]{0,0,0,0,0};
		//Only look for rivals... Use this line only if the player is playing with human rivals on their team
		GameObject[] killerKarts = GameObject.FindGameObjectsWithTag("Kart");
		darivals = new Transform[killerKarts.Length-1];
		int idx = 0;
		for(int a = 0; a < killerKarts.Length; a++){
			if(!killerKarts[a].GetComponent<NetworkView>().isMine){
				darivals[idx] = killerKarts[a].transform.parent;
				idx++;
			}
		}
		// Each rival's current life count from GetLives goes into maxAILife at the same index as
		// in darivals, and daRivalCount counts how many were read.
		for (int i = 0; i < darivals.Length; i++){
			if(darivals[i] != this.gameObject.transform.parent){
				if(i < darivals.Length){
					maxAILife[i] = darivals[i].GetComponentInChildren<OnlineKartStatus>().GetLives();
					daRivalCount++;
				} else {
					maxAILife[i] = 0;
				}
			}
		}

		// Enemy HUD names start at 1, so slot p holds Enemy p for each rival.
		dafoe = new GameObject[6];
		for(int p = 1; p <= darivals.Length; p++){
			dafoe[p] = GameObject.Find("Enemy"+p);
		}

		// Red and green life icons are fetched for rival rows 1..rival count and lives 1 to 5;
		// OnGUI later indexes these rows.
		dalivereds = new GameObject[6,6];
		dalivegreens = new GameObject[6,6];
		for(int gaa = 1; gaa <= darivals.Length; gaa++){
			for (int b = 1; b < 6; b++){
				dalivereds[gaa,b] = GameObject.Find("LiveRed"+b+"_Enemy"+gaa);
				dalivegreens[gaa,b] = GameObject.Find("LiveGreen"+b+"_Enemy"+gaa);
			}
		}
	}


	/// <summary>
	/// Clients receive this from the buffered RPC the host sends in Start; Update then starts the
	/// countdown.
	/// </summary>
	[RPC] public void StartGameTimer(){
		//Host in this case is the intended Server
		bossHasArrived = true;
	}

	/// <summary>
	/// Reloads the scene currently loaded on the peer that runs it.
	/// </summary>
	[RPC] public void RestartLevel(){
		Application.LoadLevel(Application.loadedLevel);
	}

	//(Used only when info.type == NetworkDisconnection.LostConnection,
	//according to the Unity docs:
	//
	//http://docs.unity3d.com/documentation/ScriptReference/Network.OnDisconnectedFromServer.html
	//)
	void OnDisconnectedFromServer (NetworkDisconnection info){
		// The flag is set before EndGame so OnGUI shows the disconnect screen rather than the
		// winner screen.
		disconnected = true;
		EndGame();
	}

	[RPC]
	void EndGame(){
		hasEnded = true;
		DaController.boohoo = false;
		GameObject [] theWinnerKart = GameObject.FindGameObjectsWithTag("Kart");
		
		foreach (GameObject kaaaa in theWinnerKart){
			if (theWinnerKart.Length == 1){
				winnerNumber = kaaaa.GetComponent<OnlineKartController>().playerNumber;

				if (DaController.onlinePlayerNumber == winnerNumber){
					kk_voices.OnWin(meee);
				} else {
					kk_voices.OnLose(meee);
				}
			}

			Destroy (kaaaa);
		}
		// Only the owner of this NetworkView forwards the call, so peers that receive it do not
		// send it back again.
		if(networkView.isMine){
			networkView.RPC("EndGame",RPCMode.OthersBuffered);
		}
	}

	[RPC]
	void PlaceAI(){

		Debug.Log("AI is here.");
		switch(Network.connections.Length){

		case(1):
			for (int i = Network.connections.Length+1; i < 6; i++){

				if (whereAmI == Stages.Skyscraper){
					BotKart = (GameObject)Network.Instantiate(DaController.AIKart,StartPoints[i],Quaternion.identity,0);
				}
				else if (whereAmI == Stages.Cave){
					BotKart = (GameObject)Network.Instantiate(DaController.AIKart,StartPoints_Cave[i],Quaternion.identity,0);
				} else {
					// On the Graveyard stage the table entry is replaced by a lower position
					// before spawning, e.g. slot 2 goes from y 1833.029 to 1818.15 at nearly the
					// same x and z.
					switch (i){
					case(2):
						StartPoints_Graveyard[i] = new Vector3(-286.03f, 1818.15f, -1162.45f);
						break;
					case (3):
						StartPoints_Graveyard[i] = new Vector3(-1062.04f, 1801.874f, 212.77f);
						break;
					case(4):
						StartPoints_Graveyard[i] = new Vector3(-532.84f, 1823.55f, -314.18f);
						break;
					default:
						StartPoints_Graveyard[i] = new Vector3(246.37f, 1885.189f, 269.69f);
						break;
					}
					BotKart = (GameObject)Network.Instantiate(DaController.AIKart,StartPoints_Graveyard[i],Quaternion.identity,0);
				}
			}
			break;
		case(2):
			for (int i = Network.connections.Length+1; i < 6; i++){
				
				if (whereAmI == Stages.Skyscraper){
					BotKart = (GameObject)Network.Instantiate(DaController.AIKart,StartPoints[i],Quaternion.identity,0);
				}
				else if (whereAmI == Stages.Cave){
					BotKart = (GameObject)Network.Instantiate(DaController.AIKart,StartPoints_Cave[i],Quaternion.identity,0);
				} else {
					switch (i){
					case (3):
						StartPoints_Graveyard[i] = new Vector3(-1062.04f, 1801.874f,212.77f);
						break;
					case(4):
						StartPoints_Graveyard[i] = new Vector3(-532.84f, 1823.55f, -314.18f);
						break;
					default:
						StartPoints_Graveyard[i] = new Vector3(246.37f, 1885.189f, 269.69f);
						break;
					}
					//Don't wonder why the hell the elses above these are labelled as the port cases. The netIDs push the AI instantiation over.
					BotKart = (GameObject)Network.Instantiate(DaController.AIKart,StartPoints_Graveyard[i],Quaternion.identity,0);
				}
			}
			break;
		case(3):
			for (int i = Network.connections.Length+1; i < 6; i++){
				
				if (whereAmI == Stages.Skyscraper){
					BotKart = (GameObject)Network.Instantiate(DaController.AIKart,StartPoints[i],Quaternion.identity,0);
				}
				else if (whereAmI == Stages.Cave){
					BotKart = (GameObject)Network.Instantiate(DaController.AIKart,StartPoints_Cave[i],Quaternion.identity,0);
				} else {
					switch (i){
					case (4):
						StartPoints_Graveyard[i] = new Vector3(-532.84f, 1823.55f, -314.18f);
						break;
					default:
						StartPoints_Graveyard[i] = new Vector3(246.37f, 1885.189f, 269.69f);
						break;
					}
					//Don't wonder why the hell the elses above these are labelled as the port cases. The netIDs push the AI instantiation over.
					BotKart = (GameObject)Network.Instantiate(DaController.AIKart,StartPoints_Graveyard[i],Quaternion.identity,0);
				}
			}
			break;
		case(4):
			for (int i = Network.connections.Length+1; i < 6; i++){
				
				if (whereAmI == Stages.Skyscraper){
					BotKart = (GameObject)Network.Instantiate(DaController.AIKart,StartPoints[i],Quaternion.identity,0);
				}
				else if (whereAmI == Stages.Cave){
					BotKart = (GameObject)Network.Instantiate(DaController.AIKart,StartPoints_Cave[i],Quaternion.identity,0);
				} else {
					//Just one rival, player 5
						StartPoints_Graveyard[i] = new Vector3(246.37f, 1885.189f, 269.69f);

					//Don't wonder why the hell the elses above these are labelled as the port cases. The netIDs push the AI instantiation over.
					BotKart = (GameObject)Network.Instantiate(DaController.AIKart,StartPoints_Graveyard[i],Quaternion.identity,0);
				}
			}
			break;

		// Zero connections, or five or more, spawn no bots.
		default:
			//When the server isn't hosting anyone, get the player to at least wait
			//until another opponent joins
			break;
		}



	}
}

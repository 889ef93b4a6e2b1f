using UnityEngine;

public class OnlineKartController : MonoBehaviour {

	// Input button names for the racer
	private string buttonFire;
	private string buttonFire2; 
	private string buttonHover;

	//For blastline dependent on levelName
	private string whoAmI;
	private int blastLine;

	public bool hasStarted;
	private bool rooted = false;
	private float rootTimer;

	//So it knows which explosion to use lel
	public GameObject Explosion;

	//So you know which kart to animate
	private string kartName;

	private Animation anim;

	//So other scripts can reference them
	[System.NonSerialized]
	public OnlineKartStatus		kartStatus;
	[System.NonSerialized]
	public KartWheelGeomController	GeomController;
	[System.NonSerialized]
	public OnlineKartItemsController	ItemsController;
	[System.NonSerialized]
	public KartMotionController 		MotionController;
	[System.NonSerialized]
	public KartTransformation   		Transformation;


	// Used for syncing Player Position/etc.
	private float			lastSynchronizationTime = 0f;
	private float			syncDelay = 0f;
	private float			syncTime = 0f;
	private Vector3			syncStartPosition = Vector3.zero;
	private Vector3			syncEndPosition = Vector3.zero;
	private Quaternion		syncStartRotation = Quaternion.identity;
	private Quaternion		syncEndRotation = Quaternion.identity;

	// Used to hold player info and to equip the correct models
	public int 			playerNumber;
	public string 		myName;
	public Character 	myChar;
	public KartStyle  	myKart;
	public Item			myItem;

	private DataController DaController;

	// Animation state synced over the network
	public AnimStates	lastAnimation;
	public AnimStates	currentAnimation = AnimStates.IntoRacer;

	void Awake () {
		whoAmI = Application.loadedLevelName; // This is to set the blastline for different maps
		if(whoAmI == "ONLINESkyScraperLevel")
			blastLine = 0;
		if(whoAmI == "ONLINEGraveyardLevel")
			blastLine = 1700;
		if(whoAmI == "ONLINECaveLevel")
			blastLine = 1750;

		// Grab all needed components for online kart to work properly

		DaController = GameObject.Find ("DataController").GetComponent<DataController> ();

		kartStatus 		= GetComponent<OnlineKartStatus> ();
		GeomController 	= GetComponent<KartWheelGeomController> ();
		ItemsController = GetComponent<OnlineKartItemsController> ();
		MotionController= GetComponent<KartMotionController> ();
		Transformation 	= GetComponent<KartTransformation> ();
		anim			= GetComponentInChildren<Animation>();
	}

	void Start () {
		RemindMe ();
		syncStartPosition = transform.position;
		syncEndPosition = transform.position;
		Transform[] trs = gameObject.GetComponentsInChildren<Transform>();
		foreach ( Transform tr in trs ) 
		{
			if (tr.gameObject.tag == "MyKart")
			{
				kartName = tr.gameObject.name;
			}
		}
	}

	void Update () {
		if (networkView.isMine){
			if ( hasStarted && !rooted){
				//Hovercraft mode activation
				if ( Input.GetButtonDown ( "Toggle Kart Mode" ) ) {
					Transformation.ToggleHoverMode ();
				}

				KartMotionController.CMD Cmd = new KartMotionController.CMD ();

				//Continuously checking for input
				if (Input.GetAxis ( "Accelerate" ) > 0f || Input.GetButton ( "Accelerate Keyboard" )) { 	
					Cmd.BinaryCMDs |=  KartMotionController.CMD.BINARY_CMDS.Accelerate;
				}

				else if (Input.GetAxis ( "Go Back" ) > 0f || Input.GetButton ( "Go Back Keyboard" )) { 	
					Cmd.BinaryCMDs |= KartMotionController.CMD.BINARY_CMDS.BrakeReverse;
				}

				Cmd.HoverForward = Input.GetAxisRaw ( "Move Hoverkraft Forward" );
				//START Hovercraft Forward or Backward animation sync
				//Forward animation
				if (Cmd.HoverForward > 0.1f) {
					if(Transformation.Mode == KartMode.Hovercraft){
						//tell anim for this kart to play hover forward animation
						anim.CrossFade(kartName + "_HoverForwards");
						SyncAnimation ( "HoverForwards" );
					}
				} 

				//Backward animation
				else if (Cmd.HoverForward < -0.1f) {
					if(Transformation.Mode == KartMode.Hovercraft){
						//tell anim for this kart to play hover backward animation
						anim.CrossFade(kartName + "_HoverBackwards");
						SyncAnimation ( "HoverBackwards" );
					}
				}
				// END Hovercraft Forward or Backward animation sync

				Cmd.HoverRight = Input.GetAxisRaw ( "Move Hoverkraft Right" );
				//START Hovercraft Right or Left animation sync
				//Right animation
				if (Cmd.HoverRight > 0.1f) {
					if(Transformation.Mode == KartMode.Hovercraft){
						//tell anim for this kart to play hover Right animation
						anim.CrossFade(kartName + "_HoverStrafe_Right");
						SyncAnimation ( "HoverStrafe_Right" );
					}
				} 

				//Left animation
				else if (Cmd.HoverRight < -0.1f) {
					if(Transformation.Mode == KartMode.Hovercraft){
						//tell anim for this kart to play hover Left animation
						anim.CrossFade(kartName + "_HoverStrafe_Left");
						SyncAnimation ( "HoverStrafe_Left" );
					}
				}
				// END Hovercraft Right or Left animation sync

				//START idol animation
				if ((Transformation.Mode == KartMode.Hovercraft) && Mathf.Abs(Cmd.HoverForward) < 0.1f && Mathf.Abs(Cmd.HoverRight) < 0.1f) {
					//tell anim for this kart to play idol animation
					anim.CrossFade(kartName + "_IdleHover");
					SyncAnimation ( "IdleHover" );
				}
				//END idol animation

				Cmd.Turn = Input.GetAxisRaw ( "Turn Kart" );
				//START Normal Turn_Right or Normal Turn_Left animation sync
				//Normal Turn_Right animation
				if (Cmd.Turn > 0.1f) {
					if(Transformation.Mode == KartMode.Kart){
						//tell anim for this kart to play normal turn right animation
						anim.CrossFade(kartName + "_NormalTurn_Right");
						SyncAnimation ( "NormalTurn_Right" );
					}
				}

				//Normal Turn_Left animation
				else if (Cmd.Turn < -0.1f) {
					if(Transformation.Mode == KartMode.Kart){
						//tell anim for this kart to play normal turn left animation
						anim.CrossFade(kartName + "_NormalTurn_Left");
						SyncAnimation ( "NormalTurn_Left" );
					}
				} else {
					if(Transformation.Mode == KartMode.Kart){
						//tell anim for this kart to play idol animation
						anim.CrossFade(kartName + "_IdleKart");
						SyncAnimation ( "IdleKart" );
					}
				}
				// END Normal Turn_Right or Normal Turn_Left animation sync

				Cmd.HoverTurn = Input.GetAxisRaw ( "Turn Hoverkraft" );
				//START Hovercraft Turn_Right or Turn_Left animation sync
				//Turn_Right animation
				if (Cmd.HoverTurn > 0.1f) {
					if(Transformation.Mode == KartMode.Hovercraft){
						//tell anim for this kart to play hover turn right animation
						anim.CrossFade(kartName + "_HoverTurn_Right");
						SyncAnimation ( "HoverTurn_Right" );
					}
				}

				//Turn_Left animation
				else if (Cmd.HoverTurn < -0.1f) {
					if(Transformation.Mode == KartMode.Hovercraft){
						//tell anim for this kart to play hover turn left animation
						anim.CrossFade(kartName + "_HoverTurn_Left");
						SyncAnimation ( "HoverTurn_Left" );
					}
				}
				// END Hovercraft Turn_Right or Turn_Left animation sync

				Cmd.Drift = Input.GetAxisRaw ( "Drift" );

				if (Cmd.Drift < 0f) {
					Cmd.Drift = 0f;
				}

				MotionController.Cmd = Cmd;

			}
			// To Blastline or not to Blastline
			if(this.transform.position.y < blastLine){
				kartStatus.SubtractLife();
				kartStatus.Respawn();
			}
			if ( Input.GetButtonDown ( "Use Found Weapon" ) ) {
				ItemsController.UseItem ();
			}
			if ( Input.GetButtonDown ( "Use Preselected Weapon" ) ) {
				ItemsController.UseTieredWeapon ();
			}

			if(rooted){
				if(rootTimer > 0f)
					rootTimer -= Time.deltaTime;
				else 
					rooted = false;
			}
		} 
		else{
			syncEndPosition = transform.position;
			SyncedMovement();
			syncStartPosition = transform.position;

			// Play the animation the owner last reported
			if (lastAnimation != currentAnimation) {
				lastAnimation = currentAnimation;
				anim.CrossFade(kartName + "_" + System.Enum.GetName(typeof(AnimStates), currentAnimation));
			}
		}		
		
	}

//*****************************************************************
	// Remind any player who just joined what everyone else picked 
//*****************************************************************
	void RemindMe(){
		if (networkView.isMine) {
			playerNumber = DaController.onlinePlayerNumber;
			myName = DaController.onlinePlayerHandles [playerNumber];
			myChar = DaController.onlinePlayerDudes [playerNumber];
			myKart = DaController.onlineKartBuilds [playerNumber];
			myItem = DaController.onlineTieredItems [playerNumber];
			
			networkView.RPC ("RemindThem", RPCMode.OthersBuffered , playerNumber);
		}
	}
	// Update on Name, Char, Kart, and Weapon
	[RPC]
	void RemindThem (int pn){
		playerNumber = pn;
		myName = DaController.onlinePlayerHandles[ pn ];
		myChar = DaController.onlinePlayerDudes[ pn ];
		myKart = DaController.onlineKartBuilds[ pn ];
		myItem = DaController.onlineTieredItems[ pn ];
		
		//give my kart the appropriate weapon if I already have one...
		ItemsController.SetTieredItem ( myItem );
	}
	
    // ~~~RPC's~~~
	[RPC]
	void Die(){
		GameObject.Find("OnlineGameController").GetComponent<OnlineController>().playersInPlay--;
		if (networkView.isMine){
			networkView.RPC("Die", RPCMode.OthersBuffered);
		}
	}
		
	public void RootKart ( float rootTime ) {
		rooted = true;
		rootTimer = rootTime;
	}
	[RPC]
	void checkBlastline(){
		if(this.transform.position.y < blastLine){
			kartStatus.SubtractLife();
			kartStatus.Respawn();
		}
		if (networkView.isMine){
			networkView.RPC("checkBlastline", RPCMode.OthersBuffered);
		}
	}
	void OnSerializeNetworkView ( BitStream stream, NetworkMessageInfo info ){
	
		// Synchronize player position
		Vector3 syncPosition = transform.position;
		Vector3 syncVelocity = Vector3.zero;
		int syncAnimation = 0;
		if ( stream.isWriting ) {
			syncPosition = transform.position;
			stream.Serialize ( ref syncPosition );
			
			syncVelocity = rigidbody.velocity;
			stream.Serialize ( ref syncVelocity );

			syncAnimation = (int)currentAnimation;
			stream.Serialize ( ref syncAnimation );
		}
		else {
			stream.Serialize ( ref syncPosition );
			stream.Serialize ( ref syncVelocity );
			syncTime = 0f;
			syncDelay = Time.time - lastSynchronizationTime;
			lastSynchronizationTime = Time.time;
			
			syncEndPosition = syncPosition + syncVelocity * syncDelay;
			syncStartPosition = rigidbody.position;

			stream.Serialize ( ref syncAnimation );
			currentAnimation = (AnimStates)syncAnimation;
		}
	}
	
	void SyncedMovement(){
		syncTime += Time.deltaTime;

		transform.position = Vector3.Lerp(syncStartPosition, syncEndPosition, syncDelay > 0f ? syncTime / syncDelay : 1f);
	}

	// Rpc to sync animation
	[RPC]
	public void SyncAnimation (string animationValue){
		currentAnimation = (AnimStates)System.Enum.Parse(typeof(AnimStates), animationValue);
		if (networkView.isMine){
			networkView.RPC ("SyncAnimation", RPCMode.OthersBuffered, animationValue);
		}
	}

	public enum AnimStates {
		IdleHover = 0,
		IdleKart = 1,
		HoverForwards = 2,
		HoverBackwards = 3,
		HoverStrafe_Right = 4,
		HoverStrafe_Left = 5,
		HoverTurn_Right = 6,
		HoverTurn_Left = 7,
		NormalTurn_Right = 8,
		NormalTurn_Left = 9,
		IntoHover = 10,
		IntoRacer = 11,
	}
}

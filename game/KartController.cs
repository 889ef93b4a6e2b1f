/*
 * Turns player input into a KartMotionController.CMD each frame, and drives hover toggling, dirt
 * kicking, item use, the kart's legacy Animation clips and the characters' Animator flags. Awake
 * picks a fall height from the scene name and caches sibling components. Start finds character
 * objects by name and reads the kart name from a child tagged "MyKart"; Update uses that name as
 * the prefix of every clip name. Input is read only once hasStarted is true and while the kart is
 * not rooted, and a kart below the fall height is respawned. RootKart starts a countdown that
 * Update runs down.
 */
using UnityEngine;
using System;

public class KartController : MonoBehaviour {
	
	public int playerNumber = 1;
	
	private string buttonFire;
	private string buttonFire2;
	private string buttonHover;
	private string whoAmI;
	/// <summary>
	/// The y value below which the kart counts as fallen; it stays 0 for any scene not named in
	/// Awake.
	/// </summary>
	private int blastLine;
	
	/// <summary>
	/// While false, Update skips all input but still runs the fall check and the root countdown.
	/// </summary>
	public bool hasStarted;
	
	/// <summary>
	/// While true, input is ignored; rootTimer is the remaining time in seconds.
	/// </summary>
	private bool rooted;
	private float rootTimer;
	
	public GameObject Explosion;
	
	private string kartName;
	
	public GameObject nerrrrd;
	public GameObject ktron5000;
	public GameObject pumakin;
	public GameObject gregolio;
	public GameObject grammaClown;
	public GameObject theDon;
	
	[NonSerialized] public KartStatus kartStatus;
	[NonSerialized] public KartWheelGeomController GeomController;
	[NonSerialized] public KartItemsController ItemsController;
	[NonSerialized] public KartMotionController MotionController;
	[NonSerialized] public KartTransformation Transformation;
	private Animation anim;
	
	// Use this for initialization
	void Awake() {
		// Also read in Update, where the "Tutorial" scene is spared the life loss on a fall.
		whoAmI = Application.loadedLevelName;
		//this means that level 1 is selected or the Skyscraper levels are selected
		if (whoAmI == "Level 1" || whoAmI == "Skyscraper" || whoAmI == "SkyScraperLevel")
		{
			blastLine = 0; //this will be the height at which the characters explode
		}
		if (whoAmI == "Graveyard")
		{
			blastLine = 1700;
		}
		if (whoAmI == "Cave")
		{
			blastLine = 1750;
		}
			// Update uses these references without null checks, so each component must sit on the
			// same GameObject as this script.
			kartStatus = GetComponent<KartStatus>();        //store a reference to the KartStatus script on this Kart
			GeomController = GetComponent<KartWheelGeomController>();	//store a reference to the KartWheelGeomController script on this Kart
			ItemsController = GetComponent<KartItemsController>();		//store a reference to the KartItemsController script on this Kart
			MotionController = GetComponent<KartMotionController>();		//store a reference to the KartMotionController script on this Kart
			Transformation = GetComponent<KartTransformation>();		//store a reference to the KartTransformation script on this Kart
			
			// The first Animation found on this object or its children; every clip below is played
			// through it.
			anim = GetComponentInChildren<Animation>();
	}
	
	void Start (){
		// A Find result replaces the inspector value only when a matching object exists; otherwise
		// the field keeps its assigned value, and Update skips that character if it is null.
		if (GameObject.Find("Kathy"))
		{
			nerrrrd = GameObject.Find("Kathy");
		}
		if (GameObject.Find("Koalatron"))
		{
			ktron5000 = GameObject.Find("Koalatron");
		}
		if (GameObject.Find("PumpkinHead"))
		{
			pumakin = GameObject.Find("PumpkinHead");
		}
		if (GameObject.Find("Greg"))
		{
			gregolio = GameObject.Find("Greg");
		}
		if (GameObject.Find("Granny"))
		{
			grammaClown = GameObject.Find("Granny");
		}
		if (GameObject.Find("DonKoalioo"))
		{
			theDon = GameObject.Find("DonKoalioo");
		}
		// The search includes the kart's own transform; if several children are tagged "MyKart",
		// the last one visited sets kartName, and if none is, string concatenation treats the null
		// name as empty.
		Transform[] allChildren = gameObject.GetComponentsInChildren<Transform>();
        foreach (Transform child in allChildren)
		{
			if(child.gameObject.tag == "MyKart")
			{
				kartName = child.gameObject.name;
			}
		}
	}
		
	
	
	// Update is called once per frame
	void Update () {
	
		
		
		if (hasStarted == true && rooted == false)
		{
			if (Input.GetButtonDown("Toggle Kart Mode"))
			{
				Transformation.ToggleHoverMode();
			}
		
			
			if (Input.GetButtonDown("Accelerate Keyboard"))
			{
				GeomController.KickDirt();
			}
			
			
			//create the control MOTION CONTROLLER
			KartMotionController.CMD Cmd = new KartMotionController.CMD();
			
			
			// Because of the else-if, accelerating wins when both accelerate and reverse are held,
			// and the Animator's "Movin" flag follows only the accelerate branch.
			if (Input.GetAxis("Accelerate") > 0 || Input.GetButton("Accelerate Keyboard"))
			{
				//if the accelerator is pressed
				
				Cmd.BinaryCMDs |= KartMotionController.CMD.BINARY_CMDS.Accelerate;
				if (pumakin)
				{
					pumakin.GetComponent<Animator>().SetBool("Movin", true);
				}
			}
			else if (Input.GetAxis ("Go Back") > 0 || Input.GetButton("Go Back Keyboard"))
			{
				Cmd.BinaryCMDs |= KartMotionController.CMD.BINARY_CMDS.BrakeReverse;
				if (pumakin)
				{
					pumakin.GetComponent<Animator>().SetBool("Movin", false);
				}
			}
			else
			{
				if (pumakin)
				{
					pumakin.GetComponent<Animator>().SetBool("Movin", false);
				}
			}
			
			if (Input.GetButtonDown ("Use Found Weapon"))
			{
				ItemsController.UseItem();
			}
			
			if (Input.GetButtonDown ("Use Preselected Weapon"))
			{
				ItemsController.UseTieredWeapon();
				
			}
			
			// The 0.1 dead zone decides the clip; for example, forward 0.05 and right 0.05 fall
			// inside it on both axes, so only the idle hover clip is faded in.
			Cmd.HoverForward = Input.GetAxisRaw ("Move Hoverkraft Forward");
			
			if (Cmd.HoverForward > 0.1f)
			{
				if(Transformation.Mode == KartMode.Hovercraft)
				anim.CrossFade(kartName + "_HoverForwards");
			}
			else if (Cmd.HoverForward < -0.1f)
			{
				if(Transformation.Mode == KartMode.Hovercraft)
				anim.CrossFade(kartName + "_HoverBackwards");
			}
			
			Cmd.HoverRight = Input.GetAxisRaw ("Move Hoverkraft Right");
			
			if (Cmd.HoverRight > 0.1f)
			{
				if(Transformation.Mode == KartMode.Hovercraft)
					anim.CrossFade(kartName + "_HoverStrafe_Right");
			}
			else if (Cmd.HoverRight < -0.1f)
			{
				if(Transformation.Mode == KartMode.Hovercraft)
					anim.CrossFade(kartName + "_HoverStrafe_Left");
			}
			
			if (Transformation.Mode == KartMode.Hovercraft)
			{
				if (Mathf.Abs(Cmd.HoverForward) < 0.1f && Mathf.Abs(Cmd.HoverRight) < 0.1f)
				{
					anim.CrossFade(kartName + "_IdleHover");
				}
			}
			
			
			Cmd.Turn = Input.GetAxisRaw ("Turn Kart");
			
			// Turning harder than 0.2 adds Accelerate even with no pedal pressed; a turn of 0.15
			// plays the turn clip without accelerating.
			if (Mathf.Abs(Cmd.Turn) > 0.2f)
			{
				Cmd.BinaryCMDs |= KartMotionController.CMD.BINARY_CMDS.Accelerate;
			}
			
			if (Cmd.Turn > 0.1f)
			{
				if(Transformation.Mode == KartMode.Kart)
					anim.CrossFade(kartName + "_NormalTurn_Right");
			}
			else if (Cmd.Turn < -0.1f)
			{
				if(Transformation.Mode == KartMode.Kart)
					anim.CrossFade(kartName + "_NormalTurn_Left");
			}
			else 
			{
				// The idle clip is faded in only when it is not already playing, so its fade is
				// not restarted every frame, unlike the turn clips.
				if(Transformation.Mode == KartMode.Kart)
					if(!anim.IsPlaying(kartName + "_IdleKart"))
						anim.CrossFade(kartName + "_IdleKart");
				
			}
			
			// Each character first clears both turn flags, then sets one from the sign of the raw
			// turn axis, with no dead zone, unlike the 0.1 used for clips.
			if (nerrrrd)
			{
				nerrrrd.GetComponent<Animator>().SetBool("Rightin", false);
				nerrrrd.GetComponent<Animator>().SetBool("Leftin", false);
				if (Input.GetAxisRaw ("Turn Kart") > 0)
				{
					nerrrrd.GetComponent<Animator>().SetBool("Nothin", false);
					nerrrrd.GetComponent<Animator>().SetBool("Rightin", true);
				}
				else if (Input.GetAxisRaw ("Turn Kart") < 0)
				{
					nerrrrd.GetComponent<Animator>().SetBool("Nothin", false);
					nerrrrd.GetComponent<Animator>().SetBool("Leftin", true);
				}
				
			}
			
			if (ktron5000)
			{
				ktron5000.GetComponent<Animator>().SetBool("Rightin", false);
				ktron5000.GetComponent<Animator>().SetBool("Leftin", false);
				if (Input.GetAxisRaw ("Turn Kart") > 0)
				{
					ktron5000.GetComponent<Animator>().SetBool("Nothin", false);
					ktron5000.GetComponent<Animator>().SetBool("Rightin", true);
				}
				else if (Input.GetAxisRaw ("Turn Kart") < 0)
				{
					ktron5000.GetComponent<Animator>().SetBool("Nothin", false);
					ktron5000.GetComponent<Animator>().SetBool("Leftin", true);
				}
				
			}
			
			if (gregolio)
			{
				gregolio.GetComponent<Animator>().SetBool("Rightin", false);
				gregolio.GetComponent<Animator>().SetBool("Leftin", false);
				if (Input.GetAxisRaw ("Turn Kart") > 0)
				{
					gregolio.GetComponent<Animator>().SetBool("Nothin", false);
					gregolio.GetComponent<Animator>().SetBool("Rightin", true);
				}
				else if (Input.GetAxisRaw ("Turn Kart") < 0)
				{
					gregolio.GetComponent<Animator>().SetBool("Nothin", false);
					gregolio.GetComponent<Animator>().SetBool("Leftin", true);
				}
				
			}
			
			if (grammaClown)
			{
				grammaClown.GetComponent<Animator>().SetBool("Rightin", false);
				grammaClown.GetComponent<Animator>().SetBool("Leftin", false);
				if (Input.GetAxisRaw ("Turn Kart") > 0)
				{
					grammaClown.GetComponent<Animator>().SetBool("Nothin", false);
					grammaClown.GetComponent<Animator>().SetBool("Rightin", true);
				}
				else if (Input.GetAxisRaw ("Turn Kart") < 0)
				{
					grammaClown.GetComponent<Animator>().SetBool("Nothin", false);
					grammaClown.GetComponent<Animator>().SetBool("Leftin", true);
				}
				
			}
			
			if (theDon)
			{
				theDon.GetComponent<Animator>().SetBool("Rightin", false);
				theDon.GetComponent<Animator>().SetBool("Leftin", false);
				if (Input.GetAxisRaw ("Turn Kart") > 0)
				{
					theDon.GetComponent<Animator>().SetBool("Nothin", false);
					theDon.GetComponent<Animator>().SetBool("Rightin", true);
				}
				else if (Input.GetAxisRaw ("Turn Kart") < 0)
				{
					theDon.GetComponent<Animator>().SetBool("Nothin", false);
					theDon.GetComponent<Animator>().SetBool("Leftin", true);
				}
				
			}
			
			Cmd.HoverTurn = Input.GetAxisRaw ("Turn Hoverkraft");
			
			if (Cmd.HoverTurn > 0.1f)
			{
				if(Transformation.Mode == KartMode.Hovercraft)
					anim.CrossFade(kartName + "_HoverTurn_Right");
			}
			else if (Cmd.HoverTurn < -0.1f)
			{
				if(Transformation.Mode == KartMode.Hovercraft)
					anim.CrossFade(kartName + "_HoverTurn_Left");
			}
			
			// Negative drift input is clamped to zero, so only the positive half of the axis
			// counts.
			Cmd.Drift = Input.GetAxisRaw ("Drift");
			if (Cmd.Drift < 0)
				Cmd.Drift = 0;
			
				// When input is gated off, this field is not reassigned and keeps whatever value
				// it last held.
				MotionController.Cmd = Cmd;
		}
		
		// This check runs whatever hasStarted and rooted are. For example, in the Graveyard scene
		// a kart at y 1699 is below 1700 and is respawned.
		if (transform.position.y < blastLine)
		{
			if(whoAmI != "Tutorial")
			kartStatus.SubtractLife();
			// The mode is forced to Hovercraft before ToggleHoverMode, so the toggle always starts
			// from the same mode, whatever mode the kart was in.
			kartStatus.SetKartMode(KartMode.TransitioningToKart);
			Transformation.SetKartMode(KartMode.Hovercraft);
			Transformation.ToggleHoverMode();
			kartStatus.Respawn();
		}
		  
		// After RootKart(2), input stays blocked for about two seconds; rooted clears on the first
		// frame whose timer is already at or below zero.
		if (rooted == true)
		{
			if (rootTimer > 0)
			{
				rootTimer -= Time.deltaTime;
			}
			else
			{
				rooted = false;
			}
		}
	}
	
	/// <summary>
	/// The tag is cleared before the AI objects receive "newEnemyList", and the controller's two
	/// counts each drop by one before the kart is destroyed.
	/// </summary>
	void Die(){
		tag = "Untagged";
		
		GameObject[] myEnemies = GameObject.FindGameObjectsWithTag("AI");
		for (int i = 0; i < myEnemies.Length; i++) {
			myEnemies[i].BroadcastMessage("newEnemyList");
		}
		GameObject.Find("GameController").GetComponent<OfflineController>().playersInPlay--;
		GameObject.Find("GameController").GetComponent<OfflineController>().totalInPlay--;
		Destroy(gameObject);
	}
	
	/// <summary>
	/// A new call replaces any remaining time rather than adding to it; a zero or negative time
	/// still blocks input for one frame before Update clears rooted.
	/// </summary>
	public void RootKart(float rootTime)
	{
		rooted = true;
		rootTimer = rootTime;
	}
	
}

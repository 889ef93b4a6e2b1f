/*
 * Drives the local player's heads-up display by turning GUITexture components on scene objects on
 * and off. It acts only on the instance whose networkView belongs to this client. Start looks up
 * the player's own HUD objects by name once. Update keeps a running maximum of lives and, once the
 * OnlineController reports that the race has begun and its countdown is over, calls foesLive a
 * single time to gather the other karts and the enemy-panel objects. OnGUI then reads
 * OnlineKartStatus and OnlineKartItemsController on every call and chooses which images to show
 * for points, leaves, lives, hits, weapon tier, held item, tiered item, cooldown and up to five
 * rivals.
 */
using UnityEngine;

public class OnlineKartGUIController : MonoBehaviour {

	/// <summary>
	/// Refreshed from OnlineKartItemsController on every OnGUI call.
	/// </summary>
	public ItemTier				daTier;
	/// <summary>
	/// Receives the previous value of daTier just before OnGUI refreshes it.
	/// </summary>
	public ItemTier				daLastTier;
	/// <summary>
	/// Highest life count seen for this kart since foesLive last set it. Update raises it and
	/// copies it to OnlineController.maxLife, and OnGUI uses it to decide how many lost-life icons
	/// to show.
	/// </summary>
	public int					maxLife;
	/// <summary>
	/// Starting lives of each rival, recorded once in foesLive and indexed like darivals. OnGUI
	/// draws this many red pips for each enemy slot.
	/// </summary>
	public int[]				maxAILife;
	/// <summary>
	/// Number of rivals counted in foesLive. OnGUI fills the enemy slots below this count and
	/// blanks the rest, and only foesLive ever raises it.
	/// </summary>
	public int					daRivalCount;
	/// <summary>
	/// Keeps foesLive to a single call. It also holds back the enemy panel in OnGUI until the
	/// arrays that foesLive fills exist.
	/// </summary>
	private bool				theEnemiesAreHere = false;
	public bool					endgameDisplay;
	
	/// <summary>
	/// Frame textures for a rival slot, chosen in OnGUI from that rival's hit count.
	/// </summary>
	public Texture				eh3;
	public Texture				eh2;
	public Texture				eh1;
	public Texture				eh0;
	
	/// <summary>
	/// Start fills these arrays by object name. Several of them begin at index 1 and leave element
	/// 0 null, so any loop that reads them must keep the same start index.
	/// </summary>
	private GameObject[]		dapoints;
	private GameObject[]		daleaves;
	
	private GameObject[]		daliveshad;
	private GameObject[]		dalivesgone;
	
	private GameObject[]		dahp;
	private GameObject[]		dacooldown;
	
	private GameObject[]		dafoe;
	/// <summary>
	/// Grids indexed as [enemy slot, pip], both running from 1 to 5, and filled in foesLive.
	/// </summary>
	private GameObject[,]		dalivereds;
	private GameObject[,]		dalivegreens;
	
	private GameObject[]		daweapontier;
	
	/// <summary>
	/// Parent transforms of every other kart tagged Kart, in the order FindGameObjectsWithTag
	/// returned them.
	/// </summary>
	public Transform[]			darivals;
	private OnlineController	daOnline;
	
	
	// Use this for initialization
	void Start () {

		// Only the client that owns this kart looks up the HUD objects. On other instances every
		// array stays null, which is why Update and OnGUI repeat the same check.
		if (networkView.isMine)
		{

			theEnemiesAreHere = false;
			// The shared OnlineController supplies hasBegun and countdown to Update and receives
			// maxLife from it.
			daOnline = GameObject.Find("OnlineGameController").GetComponent<OnlineController>();
			
			// Slot g holds Points_(g*10), so slot 3 holds Points_30.
			dapoints = new GameObject[10];
			for(int i = 1; i < 10; i++)
			{
				int calc = (i * 10);
				dapoints[i] = GameObject.Find("Points_"+calc.ToString());
			}
			
			daleaves = new GameObject[11];
			for(int i = 1; i < 11; i++)
			{
				daleaves[i] = GameObject.Find("Leaves_"+i.ToString());
			}
					
			daliveshad = new GameObject[6];
			dalivesgone = new GameObject[6];
			for(int p = 1; p < 6; p++)
			{
				daliveshad[p] = GameObject.Find("LivesHad_"+p.ToString());
				dalivesgone[p] = GameObject.Find("LivesGone_"+p.ToString());
			}
					
			dahp = new GameObject[4];
			for(int p = 0; p < 4; p++)
			{
				dahp[p] = GameObject.Find("HP_"+p.ToString());
			}
				
			// Holds 31 cooldown frames, CoolDown_0 to CoolDown_30. The count must match the 31
			// used in OnGUI.
			dacooldown = new GameObject[31];
			for(int p = 0; p < 31; p++)
			{
				dacooldown[p] = GameObject.Find("CoolDown_"+p.ToString());
			}
			
			daweapontier = new GameObject[4];
			for(int p = 1; p < 4; p++)
			{
				daweapontier[p] = GameObject.Find("WTN_"+p.ToString());
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (networkView.isMine)
		{
			
			
			// Lives rising from 3 to 4 raise maxLife to 4. Falling lives never lower it.
			if (maxLife < GetComponent<OnlineKartStatus>().GetLives())
			{
				maxLife = GetComponent<OnlineKartStatus>().GetLives();
				daOnline.maxLife = maxLife;
			}
			
			
			// Waits until the race has started and the countdown is over, so that every kart
			// exists before foesLive searches for them.
			if (!theEnemiesAreHere && daOnline.hasBegun && !daOnline.countdown)
			{
				foesLive();
			}
		}
	}
	
	/*Run code to activate GUI*/
	void OnGUI()
	{
		if (networkView.isMine)
		{
			
			int life = GetComponent<OnlineKartStatus>().GetLives();
			int hit = GetComponent<OnlineKartStatus>().GetHits();
			// A negative hit count is clamped to 0, so HP_0 shows instead of no image at all.
			if (hit < 0) { hit = 0; }
			
			int daP = GetComponent<OnlineKartStatus>().GetCurrentPoints();
			int daL = GetComponent<OnlineKartStatus>().GetCurrentLeaves();



			int d;
			for (int g = 1; g < 10; g++)
			{
				d = (g * 10);
				/*PRETTY POINTS (Tens)*/
				if (d == (daP / 10))
				{
					dapoints[g].GetComponent<GUITexture>().enabled = true;
				}
				else
				{
					dapoints[g].GetComponent<GUITexture>().enabled = false;
				}
			}
			
			// Exactly one leaves image is on when daL is 1 to 10. A value of 0 or more than 10
			// hides them all.
			for (int g = 1; g < 11; g++)
			{
				/*PRETTY LEAVES*/
				if (g == daL)
				{
					daleaves[g].GetComponent<GUITexture>().enabled = true;
				}
				else
				{
					daleaves[g].GetComponent<GUITexture>().enabled = false;
				}
			}
			
			// Five life slots. With life 2 and maxLife 4, slots 1 and 2 show LivesHad, slots 3 and
			// 4 show LivesGone, and slot 5 shows neither.
			for (int i = 1; i <= 5; i++)
			{
				/*PRETTY KirbyLIFE*/
				if (i <= life)
				{
					daliveshad[i].GetComponent<GUITexture>().enabled = true;
					dalivesgone[i].GetComponent<GUITexture>().enabled = false;
				}
				else if (i > life && i <= maxLife)
				{
					daliveshad[i].GetComponent<GUITexture>().enabled = false;
					dalivesgone[i].GetComponent<GUITexture>().enabled = true;
				}
				else
				{
					daliveshad[i].GetComponent<GUITexture>().enabled = false;
					dalivesgone[i].GetComponent<GUITexture>().enabled = false;
				}
			}
			
			// Shows HP_hit for hit counts 0 to 3. A hit count above 3 hides all four images.
			for (int i = 0; i <= 3; i++)
			{
				/*PRETTY HP*/
				if (i == hit)
				{
					dahp[i].GetComponent<GUITexture>().enabled = true;
				}
				else
				{
					dahp[i].GetComponent<GUITexture>().enabled = false;
				}
			}
			
			// The held item, the tiered weapon and its tier are read fresh from
			// OnlineKartItemsController on each call.
			Item daPickup = GetComponent<OnlineKartItemsController>().CurrentItem;
			Item tierT = GetComponent<OnlineKartItemsController>().tieredWeapon;
			daLastTier = daTier;
			daTier = GetComponent<OnlineKartItemsController>().tieredWeaponTier;
			// Converts the zero-based tier enum to the slot numbers 1 to 3 used by the WTN_ and
			// BACKGROUND_Tier objects, so an enum value of 0 lights slot 1.
			int positiveTier = ((int)daTier + 1);
			for(int i = 1; i < 4; i++)
			{
				if (i == positiveTier)
				{
					daweapontier[i].GetComponent<GUITexture>().enabled = true;
					GameObject.Find("BACKGROUND_Tier"+i.ToString()).GetComponent<GUITexture>().enabled = true;
				}
				else
				{
					daweapontier[i].GetComponent<GUITexture>().enabled = false;
					GameObject.Find("BACKGROUND_Tier"+i.ToString()).GetComponent<GUITexture>().enabled = false;
				}
			}
			
			/*Cool down ring*/
			
			float currentWindow = GetComponent<OnlineKartItemsController>().cooldownTimer;
			float baseWindow = GetComponent<OnlineKartItemsController>().GetCooldownTime();
			// Splits the cooldown into 31 equal steps, one for each CoolDown_ frame.
			float divideWindow = baseWindow / 31;
			
			// A held item only turns its own icon on. The icons are turned off, all together, only
			// when the slot reads Item.NULL.
			if (daPickup != Item.NULL)
			{
				switch(daPickup)
				{
					case Item.AcidRain:
						GameObject.Find("Pickup_AcidRain").GetComponent<GUITexture>().enabled = true;
						break;
					case Item.Caltrops:
						GameObject.Find("Pickup_Caltrops").GetComponent<GUITexture>().enabled = true;
						break;
					case Item.ChainLightning:
						GameObject.Find("Pickup_ChainLightning").GetComponent<GUITexture>().enabled = true;
						break;
					case Item.Flamethrower:
						GameObject.Find("Pickup_Flamethrower").GetComponent<GUITexture>().enabled = true;
						break;
					case Item.FreezeBlast:
						GameObject.Find("Pickup_FreezeBlast").GetComponent<GUITexture>().enabled = true;
						break;
					case Item.Hammer:
						GameObject.Find("Pickup_Hammer").GetComponent<GUITexture>().enabled = true;
						break;
					case Item.Illusory:
						GameObject.Find("Pickup_IllusoryTrap").GetComponent<GUITexture>().enabled = true;
						break;
					case Item.ItemPulse:
						GameObject.Find("Pickup_ItemPulse").GetComponent<GUITexture>().enabled = true;
						break;
					case Item.LeafScreen:
						GameObject.Find("Pickup_LeafScreen").GetComponent<GUITexture>().enabled = true;
						break;
					case Item.Mine:
						GameObject.Find("Pickup_Mine").GetComponent<GUITexture>().enabled = true;
						break;
					case Item.RangARang:
						GameObject.Find("Pickup_Boomerang").GetComponent<GUITexture>().enabled = true;
						break;
					case Item.Rocket:
						GameObject.Find("Pickup_Rocket").GetComponent<GUITexture>().enabled = true;
						break;
					case Item.Shield:
						GameObject.Find("Pickup_Shield").GetComponent<GUITexture>().enabled = true;
						break;
					case Item.SpeedBoost:
						GameObject.Find("Pickup_SpeedBoost").GetComponent<GUITexture>().enabled = true;
						break;
					default:
						/*nothing*/
						break;
				}
			}
			else
			{
				GameObject.Find("Pickup_Caltrops").GetComponent<GUITexture>().enabled = false;
				GameObject.Find("Pickup_Hammer").GetComponent<GUITexture>().enabled = false;
				GameObject.Find("Pickup_Boomerang").GetComponent<GUITexture>().enabled = false;
				GameObject.Find("Pickup_Rocket").GetComponent<GUITexture>().enabled = false;
				GameObject.Find("Pickup_Shield").GetComponent<GUITexture>().enabled = false;
				GameObject.Find("Pickup_AcidRain").GetComponent<GUITexture>().enabled = false;
				GameObject.Find("Pickup_Flamethrower").GetComponent<GUITexture>().enabled = false;
				GameObject.Find("Pickup_ItemPulse").GetComponent<GUITexture>().enabled = false;
				GameObject.Find("Pickup_Mine").GetComponent<GUITexture>().enabled = false;
				GameObject.Find("Pickup_SpeedBoost").GetComponent<GUITexture>().enabled = false;
				GameObject.Find("Pickup_ChainLightning").GetComponent<GUITexture>().enabled = false;
				GameObject.Find("Pickup_LeafScreen").GetComponent<GUITexture>().enabled = false;
				GameObject.Find("Pickup_IllusoryTrap").GetComponent<GUITexture>().enabled = false;
				GameObject.Find("Pickup_FreezeBlast").GetComponent<GUITexture>().enabled = false;
			}
			
			/*Tiering*/
			if (tierT != Item.NULL)
			{
				// Tiered weapon icons follow the same pattern: a match turns one on, and Item.NULL
				// turns them all off.
				switch(tierT)
				{
					case Item.AcidRain:
						GameObject.Find("Tiered_AcidRain").GetComponent<GUITexture>().enabled = true;
						break;
					case Item.Caltrops:
						GameObject.Find("Tiered_Caltrops").GetComponent<GUITexture>().enabled = true;
						break;
					case Item.ChainLightning:
						GameObject.Find("Tiered_ChainLightning").GetComponent<GUITexture>().enabled = true;
						break;
					case Item.Flamethrower:
						GameObject.Find("Tiered_Flamethrower").GetComponent<GUITexture>().enabled = true;
						break;
					case Item.Hammer:
						GameObject.Find("Tiered_Hammer").GetComponent<GUITexture>().enabled = true;
						break;
					case Item.ItemPulse:
						GameObject.Find("Tiered_ItemPulse").GetComponent<GUITexture>().enabled = true;
						break;
					case Item.LeafScreen:
						GameObject.Find("Tiered_LeafScreen").GetComponent<GUITexture>().enabled = true;
						break;
					case Item.Mine:
						GameObject.Find("Tiered_Mine").GetComponent<GUITexture>().enabled = true;
						break;
					case Item.RangARang:
						GameObject.Find("Tiered_Boomerang").GetComponent<GUITexture>().enabled = true;
						break;
					case Item.Rocket:
						GameObject.Find("Tiered_Rocket").GetComponent<GUITexture>().enabled = true;
						break;
					case Item.Shield:
						GameObject.Find("Tiered_Shield").GetComponent<GUITexture>().enabled = true;
						break;
					case Item.Illusory:
						GameObject.Find("Tiered_IllusoryTrap").GetComponent<GUITexture>().enabled = true;
						break;
					case Item.FreezeBlast:
						GameObject.Find("Tiered_FreezeBlast").GetComponent<GUITexture>().enabled = true;
						break;
					default:
						/*nothing*/
						break;
				}
			}
			else
			{
				GameObject.Find("Tiered_Caltrops").GetComponent<GUITexture>().enabled = false;
				GameObject.Find("Tiered_Hammer").GetComponent<GUITexture>().enabled = false;
				GameObject.Find("Tiered_Boomerang").GetComponent<GUITexture>().enabled = false;
				GameObject.Find("Tiered_Rocket").GetComponent<GUITexture>().enabled = false;
				GameObject.Find("Tiered_Shield").GetComponent<GUITexture>().enabled = false;
				GameObject.Find("Tiered_AcidRain").GetComponent<GUITexture>().enabled = false;
				GameObject.Find("Tiered_Flamethrower").GetComponent<GUITexture>().enabled = false;
				GameObject.Find("Tiered_ItemPulse").GetComponent<GUITexture>().enabled = false;
				GameObject.Find("Tiered_Mine").GetComponent<GUITexture>().enabled = false;
				GameObject.Find("Tiered_ChainLightning").GetComponent<GUITexture>().enabled = false;
				GameObject.Find("Tiered_LeafScreen").GetComponent<GUITexture>().enabled = false;
				GameObject.Find("Tiered_IllusoryTrap").GetComponent<GUITexture>().enabled = false;
				GameObject.Find("Tiered_FreezeBlast").GetComponent<GUITexture>().enabled = false;
			}
				
			// A timer at its full length or at zero counts as ready. The ready image is shown and
			// every ring frame is hidden.
			if (currentWindow == baseWindow || currentWindow == 0)
			{
				GameObject.Find("CoolDown_Ready").GetComponent<GUITexture>().enabled = true;
				for(int i = 0; i < 31; i++)
				{
					dacooldown[i].GetComponent<GUITexture>().enabled = false;
				}
			}
			else
			{
				GameObject.Find("CoolDown_Ready").GetComponent<GUITexture>().enabled = false;
				
				// Elapsed time divided by the step length picks the frame. With base 6.2 and
				// current 3.1, the step is 0.2 and (6.2-3.1)/0.2 = 15.5, so frame 15 is shown. The
				// modulo wraps an elapsed time of exactly 31 steps back to frame 0.
				int findMe = Mathf.FloorToInt(((baseWindow - currentWindow) / divideWindow) % 31);
				
				for(int i = 0; i < 31; i++)
				{
					if (i == findMe)
					{
						dacooldown[i].GetComponent<GUITexture>().enabled = true;
					}
					else
					{
						dacooldown[i].GetComponent<GUITexture>().enabled = false;
					}
				}
			}

			/*PRETTY FOE*/
			if (theEnemiesAreHere)
			{
				// Up to five enemy slots. Rival index i maps to HUD slot i+1, because dafoe,
				// dalivereds and dalivegreens start at 1.
				for(int i = 0; i < 5; i++)
				{
					int ifori = (i + 1);
					
					if (i < daRivalCount)
					{
						int whatKind;
						int live;
						
						// A rival without an OnlineKartStatus among its children is drawn with 0
						// hits and 0 lives.
						if(darivals[i].GetComponentInChildren<OnlineKartStatus>() == null)
							{ whatKind = 0; live = 0; }
						else
							{ whatKind = darivals[i].GetComponentInChildren<OnlineKartStatus>().GetHits();
							 live = darivals[i].GetComponentInChildren<OnlineKartStatus>().GetLives(); }
						
						// The hit count picks the frame texture: 3, 2 and 1 map to eh3, eh2 and
						// eh1. Any other value, including 0 or anything above 3, uses eh0.
						switch(whatKind)
						{
							case 3:
								dafoe[ifori].GetComponent<GUITexture>().texture = eh3;
								break;
							case 2:
								dafoe[ifori].GetComponent<GUITexture>().texture = eh2;
								break;
							case 1:
								dafoe[ifori].GetComponent<GUITexture>().texture = eh1;
								break;
							default:
								dafoe[ifori].GetComponent<GUITexture>().texture = eh0;
								break;
						}
						
						// Red pips mark the lives the rival had when foesLive ran, and green pips
						// mark its current lives. With maxAILife 3 and live 1, pips 1 to 3 are red
						// and pip 1 is green.
						for (int j = 1; j < 6; j++)
						{
							if (j <= maxAILife[i])
							{
								dalivereds[ifori, j].GetComponent<GUITexture>().enabled = true;
							}
							else
							{
								dalivereds[ifori, j].GetComponent<GUITexture>().enabled = false;
							}
							
							if (j <= live)
							{
								dalivegreens[ifori, j].GetComponent<GUITexture>().enabled = true;
							}
							else
							{
								dalivegreens[ifori, j].GetComponent<GUITexture>().enabled = false;
							}
						}
			
						// Portrait and kart icons are per-slot objects named with the slot number,
						// such as Kathy2 for slot 2. An unmatched character falls back to the
						// Pumpkin image, and an unmatched kart falls back to the Buggy image.
						if(darivals[i].GetComponentInChildren<OnlineKartController>() != null)
						{
							Character guyK = darivals[i].GetComponentInChildren<OnlineKartController>().myChar;
							KartStyle kart = darivals[i].GetComponentInChildren<OnlineKartController>().myKart;
							
							switch(guyK)
							{
								case Character.Kathy:
								GameObject.Find("Kathy"+ifori).GetComponent<GUITexture>().enabled = true;
								break;
								case Character.Koalatron:
								GameObject.Find("Koalatron"+ifori).GetComponent<GUITexture>().enabled = true;
								break;
								case Character.PumpkinHead:
								GameObject.Find("Pumpkin"+ifori).GetComponent<GUITexture>().enabled = true;
								break;
								case Character.Greg:
								GameObject.Find("Hippy"+ifori).GetComponent<GUITexture>().enabled = true;
								break;
								case Character.Granny:
								GameObject.Find("Granny"+ifori).GetComponent<GUITexture>().enabled = true;
								break;
								case Character.Don:
								GameObject.Find("Don"+ifori).GetComponent<GUITexture>().enabled = true;
								break;
								default:
								GameObject.Find("Pumpkin"+ifori).GetComponent<GUITexture>().enabled = true;
								break;
							}
							
							switch(kart)
							{
								case KartStyle.Buggy:
								GameObject.Find("Buggy"+ifori).GetComponent<GUITexture>().enabled = true;
								break;
								case KartStyle.LowTank:
								GameObject.Find("RoundTank"+ifori).GetComponent<GUITexture>().enabled = true;
								break;
								case KartStyle.BlueOrange:
								GameObject.Find("RacerOrange"+ifori).GetComponent<GUITexture>().enabled = true;
								break;
								case KartStyle.RedWhite:
								GameObject.Find("RacerWhite"+ifori).GetComponent<GUITexture>().enabled = true;
								break;
								case KartStyle.BlueRed:
								GameObject.Find("RacerBlue"+ifori).GetComponent<GUITexture>().enabled = true;
								break;
								case KartStyle.BoxTank:
								GameObject.Find("LowTank"+ifori).GetComponent<GUITexture>().enabled = true;
								break;
								default:
								GameObject.Find("Buggy"+ifori).GetComponent<GUITexture>().enabled = true;
								break;
							}
						}
					}
					else
					{
						// Slots beyond the rival count hide the frame and all ten pips.
						dafoe[ifori].GetComponent<GUITexture>().enabled = false;
						
						for (int j = 1; j < 6; j++)
						{
							dalivereds[ifori, j].GetComponent<GUITexture>().enabled = false;
							dalivegreens[ifori, j].GetComponent<GUITexture>().enabled = false;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Called once from Update. It sets the flag first, then resets maxLife to the current lives,
	/// so lives gained earlier no longer count. Because it runs inside Update, the arrays below are
	/// filled before the next OnGUI call sees the flag.
	/// </summary>
	void foesLive()
	{
		theEnemiesAreHere = true;
		
		maxLife = GetComponent<OnlineKartStatus>().GetLives();
		
		maxAILife = new int[5];

		/*This is for the opponents list above*/
		GameObject[] theRivals = GameObject.FindGameObjectsWithTag("Kart");
		// The length assumes this kart is itself among the tagged objects, which leaves exactly
		// one place for each other kart.
		darivals = new Transform[theRivals.Length - 1];
		
		int p = 0;
		for(int i = 0; i < theRivals.Length; i++)
		{
			if (theRivals[i] != gameObject)
			{
				// p advances only for other karts, so the rivals are packed from index 0 onward.
				darivals[p] = theRivals[i].transform.parent;
				p++;
			}
		}
		
		for(int i = 0; i < darivals.Length; i++)
		{
			// Each stored rival is compared with this kart's own parent. A match is only logged.
			// Any other rival has its current lives recorded in maxAILife and is counted in
			// daRivalCount.
			if (darivals[i] != gameObject.transform.parent)
			{
				Debug.Log("MY NAME IS "+gameObject.transform.parent.name+" WHICH ISN'T "+darivals[i].name+" ISN'T THAT COOL");
				if (i < darivals.Length)
				{
					maxAILife[i] = darivals[i].GetComponentInChildren<OnlineKartStatus>().GetLives();
					daRivalCount++;
				}
				else
				{
					maxAILife[i] = 0;
				}
			}
			else
			{
				Debug.Log("MY NAME IS "+gameObject.transform.parent.name+" AKA "+darivals[i].name+" ISN'T THAT COOL");
			}
		}
		
		/*More magic for the opponent displayers since they can only see 5 coincidentally*/
		dafoe = new GameObject[6];
		// Enemy panel slots are numbered 1 to 5, and index 0 of dafoe stays null.
		for(int i = 1; i < 6; i++)
		{
			dafoe[i] = GameObject.Find("Enemy"+i.ToString());
		}
		
		dalivereds = new GameObject[6,6];
		dalivegreens = new GameObject[6,6];
		for(int i = 1; i < 6; i++)
		{
			for(int p2 = 1; p2 < 6; p2++)
			{
				// Pip object names combine the pip number and the slot number, so LiveRed2_Enemy4
				// goes to dalivereds[4,2].
				dalivereds[i,p2] = GameObject.Find("LiveRed"+p2.ToString()+"_Enemy"+i.ToString());
				dalivegreens[i,p2] = GameObject.Find("LiveGreen"+p2.ToString()+"_Enemy"+i.ToString());
			}
		}
	}
}

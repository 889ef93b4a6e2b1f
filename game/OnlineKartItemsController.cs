/*
 * Runs a kart's item system in networked play: it picks up item boxes and leaves, fires one-shot
 * items and a tiered weapon on a cooldown, and applies incoming effects such as acid rain,
 * caltrops, freeze slowdowns, leaf screens and invisibility. Most actions run on the owning
 * instance first and are then repeated on other clients through RPCs, guarded by
 * networkView.isMine so that remote copies do not send them again. Update ticks every timed state
 * (cooldown, acid damage, leaf screen, invisibility, freeze) down to zero and then ends it.
 * Trigger callbacks match colliders by GameObject name, so spawned items are renamed to those
 * exact strings when created.
 */
using UnityEngine;
using System.Linq;

public class OnlineKartItemsController : MonoBehaviour 
{
	#region Constants
	/// <summary>
	/// Banked-leaf thresholds used by UpgradeTieredWeapon: 0–2 leaves give Tier1, 3–5 give Tier2,
	/// and 6 or more give Tier3.
	/// </summary>
	private const int LEAVES_TO_TIER_2 = 3;
	private const int LEAVES_TO_TIER_3 = 6;
	#endregion

	#region Item Objects
	[System.Serializable]
	public class LeafScreen
	{
		public Texture2D LeafScreenT1;
		public Texture2D LeafScreenT2;
		public Texture2D LeafScreenT3;
	}
	[System.Serializable]
	public class ItemPulse
	{
		public GameObject ItemPulseT1;
		public GameObject ItemPulseT2;
		public GameObject ItemPulseT3;
	}
	[System.Serializable]
	public class ItemObjects
	{
		public GameObject RangARang;
		public GameObject Rocket;
		public GameObject Caltrops;
		public GameObject Mine;
		public GameObject Shield;
		public GameObject Hammer;
		public GameObject Flamethrower;
		public GameObject AcidRain;
		public GameObject ChainLightning;
		public LeafScreen LeafScreen;
		public GameObject FreezeBlast;
		public ItemPulse ItemPulse;
	}
	public ItemObjects Items;
	#endregion
	#region Item Objects
	public bool onCooldown;
	public float cooldownTimer;
	
	/// <summary>
	/// Tiered-weapon cooldown in seconds, indexed as [(int)tieredWeapon, (int)tieredWeaponTier];
	/// for example, a weapon whose enum value is 3, at a tier that casts to 1, gets
	/// cooldownValues[3,1] = 20.
	/// </summary>
	private float[,] cooldownValues = new float[,] {{0.0f, 0.0f, 0.0f}, {0.0f, 0.0f, 0.0f},
		{30, 25, 20}, {25, 20, 15}, {30, 25, 15},
		{40, 25, 20}, {30, 20, 15}, {40, 30, 20},
		{30, 20, 15}, {35, 25, 20}, {40, 25, 15},
		{60, 50, 40}, {35, 30, 25}, {55, 45, 35},
		{40, 30, 20}, {40, 30, 20}};
	public Transform SpawnPoint;
	public Transform MineSpawnPoint;
	public Transform FlamethrowerPoint;
	public GameObject Explosion;
	
	public bool shieldEnabled;
	
	private bool inAcidRain;
	private float acidTimer;
	/// <summary>
	/// Seconds between acid damage ticks while inside an AcidRain trigger.
	/// </summary>
	private float acidSecPerHit = 0.75f;
	private Collider acidCollider;
	private GameObject acidRainSender;
	
	//leaf screen stuff
	private float[] leafScreenTierTimes = new float[] {5.0f, 3.0f, 2.0f};
	private bool affectedByLeafScreen;
	private Texture2D leafScreenTexture;
	private float leafScreenTimer;
	
	//illusory stuff
	public bool invisible;
	/// <summary>
	/// Invisibility duration per tier, indexed by (int)tier, so a higher tier lasts longer (5, 7,
	/// then 10 seconds).
	/// </summary>
	private float[] illusoryTierTimes = new float[] {5.0f, 7.0f, 10.0f};
	private float illusoryTimer;

	public AudioSource healthPickupAudio;
	public AudioSource shieldPickupAudio;
	public AudioSource speedBoostAudio;

	/// <summary>
	/// Unmodified kart speed captured in Awake; SlowKart scales from this value rather than from
	/// the current speed, so overlapping slows do not compound.
	/// </summary>
	private float baseSpeed;
	private bool frozen;
	private float freezeTimer;
	
	public bool rangARangSuccess;
	/// <summary>
	/// Set on entering a FreezeBlast and cleared on exit or when speed returns, so a Tier3 blast
	/// deals its hit only once per entry.
	/// </summary>
	private bool inFreezeBlast;

	#endregion
	#region Class member definition
	[System.NonSerialized]
	public OnlineKartStatus kartStatus;
	private KartMotionController kartMotion;
	
	public KartStyle kartStyle { get; set; }
	public Character kartCharacter { get; set; }
	
	public Item CurrentItem;
	
	public Item tieredWeapon;	//defaults to NULL
	public ItemTier tieredWeaponTier;	//defaults to Tier1
	#endregion
	#region Unity Hooks
	/// <summary>
	/// Only the locally owned kart reads its starting tiered weapon from the scene's
	/// DataController, indexed by its online player number; remote copies keep the default until
	/// told otherwise.
	/// </summary>
	void Start()
	{
		if (networkView.isMine && GameObject.Find("DataController")) {
			DataController data = GameObject.Find("DataController").GetComponent<DataController>();
			int playerIndex = data.onlinePlayerNumber;
			
			SetTieredItem(data.onlineTieredItems[playerIndex]);
		}
	}
	
	void Awake()
	{
		kartStatus = this.GetComponent<OnlineKartStatus>();
		// Primes the cooldown timer from the current weapon and tier, so the first cooldown
		// started in Update has a full duration.
		cooldownTimer = GetCooldownTime();
		baseSpeed = GetComponent<KartMotionController>().UF_KartSpeed;
	}
	
	void Update()
	{
		if (onCooldown)
		{
			// Cooldown counts down to zero; on expiry the weapon becomes usable again, the timer
			// refills for the next use, and rangARangSuccess is cleared.
			if (cooldownTimer > 0.0f) {
				cooldownTimer -= Time.deltaTime;
			} else {
				onCooldown = false;
				cooldownTimer = GetCooldownTime();
				rangARangSuccess = false;
			}
		}
		
		// A destroyed trigger collider compares as null in Unity, so this ends acid exposure when
		// the rain object is removed without firing OnTriggerExit.
		if (inAcidRain && !acidCollider)
		{
			inAcidRain = false;
		}
		
		if (inAcidRain)
		{
			// Applies one hit every acidSecPerHit (0.75 s) while exposure lasts; the first hit
			// lands 0.75 s after entering, because OnTriggerEnter sets the timer to that value.
			if (acidTimer > 0.0f)
			{
				acidTimer -= Time.deltaTime;
			} else
			{
				kartStatus.Hit(acidRainSender);
				acidTimer = acidSecPerHit;
			}
		}
		
		if (affectedByLeafScreen)
		{
			if (leafScreenTimer > 0.0f)
			{
				leafScreenTimer -= Time.deltaTime;
			} else
			{
				affectedByLeafScreen = false;
			}
		}
		
		if (invisible)
		{
			if (illusoryTimer > 0.0f)
			{
				illusoryTimer -= Time.deltaTime;
			} else
			{
				GoVisible();
			}
		}
		
		// When the freeze timer runs out, ReapplySpeed restores baseSpeed and clears both freeze
		// flags.
		if (frozen)
		{
			if (freezeTimer > 0.0f)
			{
				freezeTimer -= Time.deltaTime;
			} else
			{
				ReapplySpeed();
			}
		}
	}
	#endregion
	#region Item Use
	/// <summary>
	/// Fires the one-shot held item, always at Tier1, empties the slot, and then the owner repeats
	/// the call on other clients as a buffered RPC so that clients joining later also see it.
	/// </summary>
	[RPC]
	public void UseItem()
	{
		switch (CurrentItem)
		{
		case Item.NULL: break;
		case Item.RangARang: UseRangARang(ItemTier.Tier1); break;
		case Item.Caltrops: PlaceCaltrops(ItemTier.Tier1); break;
		case Item.Rocket: UseRocket(ItemTier.Tier1); break;
		case Item.SpeedBoost: EnableSpeedBoost(ItemTier.Tier1); break;
		case Item.Mine: PlaceMine(ItemTier.Tier1); break;
		case Item.Shield: DeployShield(ItemTier.Tier1); break;
		case Item.Hammer: UseHammer(ItemTier.Tier1); break;
		case Item.Flamethrower: UseFlamethrower(ItemTier.Tier1); break;
		case Item.AcidRain: UseAcidRain(ItemTier.Tier1); break;
		case Item.ItemPulse: UseItemPulse(ItemTier.Tier1, false); break;
		case Item.ChainLightning: UseChainLightning(ItemTier.Tier1); break;
		case Item.LeafScreen: UseLeafScreen(ItemTier.Tier1); break;
		case Item.Illusory: UseIllusory(ItemTier.Tier1); break;
		case Item.FreezeBlast: UseFreezeBlast(ItemTier.Tier1); break;
		}
		CurrentItem = Item.NULL;

		if (networkView.isMine)
		{
			networkView.RPC ("UseItem", RPCMode.OthersBuffered);
		}
	}
	
	[RPC]
	public void UseTieredWeapon()
	{
		// Pressing the tiered weapon during its cooldown does nothing locally, but the owner still
		// forwards the call to other clients.
		if (!onCooldown)
		{
			cooldownTimer = GetCooldownTime();
			
			switch (tieredWeapon)
			{
			case Item.NULL: break;
			case Item.RangARang: UseRangARang(tieredWeaponTier); break;
			case Item.Caltrops: PlaceCaltrops(tieredWeaponTier); break;
			case Item.Rocket: UseRocket(tieredWeaponTier); break;
			case Item.SpeedBoost: EnableSpeedBoost(tieredWeaponTier); break;
			case Item.Mine: PlaceMine(tieredWeaponTier); break;
			case Item.Shield: DeployShield(tieredWeaponTier); break;
			case Item.Hammer: UseHammer(tieredWeaponTier); break;
			case Item.Flamethrower: UseFlamethrower(tieredWeaponTier); break;
			case Item.AcidRain: UseAcidRain(tieredWeaponTier); break;
			// Passing true tells the pulse not to empty this kart's own held item slot.
			case Item.ItemPulse: UseItemPulse(tieredWeaponTier, true); break;
			case Item.ChainLightning: UseChainLightning(tieredWeaponTier); break;
			case Item.LeafScreen: UseLeafScreen(tieredWeaponTier); break;
			case Item.Illusory: UseIllusory(tieredWeaponTier); break;
			case Item.FreezeBlast: UseFreezeBlast(tieredWeaponTier); break;
			}
			
			onCooldown = true;
		}

		if (networkView.isMine)
		{
			networkView.RPC ("UseTieredWeapon", RPCMode.OthersBuffered);
		}
	}
	
	private void EnableSpeedBoost(ItemTier itemTier)
	{
		GetComponent<KartMotionController>().Boost();
		
		Transform boost = transform.FindChild("Boost_Effect");
		
		if (boost != null)
		{
			boost.GetComponent<ParticleSystem>().Play();
		}

		speedBoostAudio.Play();
	}
	
	private void UseRocket(ItemTier itemTier)
	{
		GameObject missile = (GameObject) Instantiate(Items.Rocket, SpawnPoint.transform.position, SpawnPoint.transform.rotation);
		
		missile.GetComponent<Projectile>().Initialize(this.gameObject, itemTier);
		
		missile.name = "Rocket";
	}
	
	private void UseRangARang(ItemTier itemTier)
	{
		GameObject rang = (GameObject) Instantiate(Items.RangARang, SpawnPoint.transform.position, SpawnPoint.transform.rotation);
		
		rang.GetComponent<RangARang>().Initialize(this.gameObject, itemTier);
		
		rang.name = "RangARang";
	}
	
	private void PlaceMine(ItemTier itemTier)
	{
		GameObject mine = (GameObject) Instantiate(Items.Mine, MineSpawnPoint.transform.position, MineSpawnPoint.transform.rotation);
		
		mine.GetComponent<GravityMine>().Initialize(this.gameObject, itemTier);
		
		mine.name = "Mine";
	}
	
	private void PlaceCaltrops(ItemTier itemTier)
	{
		// Caltrops drop behind the mine point, pushed back further at higher tiers: the offset is
		// (int)tier × 2 units, so a tier that casts to 2 lands 4 units behind.
		GameObject trap = (GameObject) Instantiate(Items.Caltrops, MineSpawnPoint.transform.position - MineSpawnPoint.transform.forward * (int) itemTier * 2, MineSpawnPoint.transform.rotation);
		
		trap.GetComponent<Caltrops>().Initialize(this.gameObject, itemTier);
		
		trap.name = "Caltrops";
	}
	
	private void DeployShield(ItemTier itemTier)
	{
		GameObject shield = (GameObject) Instantiate(Items.Shield, transform.position, transform.rotation);
		
		shield.GetComponent<Shield>().Initialize(this.gameObject, itemTier);
		
		shield.name = "Shield";
		
		shieldEnabled = true;
	}
	
	private void UseHammer(ItemTier itemTier)
	{
		// The hammer spawns 10 units above the kart; OnTriggerEnter later finds the owning kart
		// through the hammer collider's grandparent.
		GameObject hammer = (GameObject) Instantiate(Items.Hammer, new Vector3(transform.position.x, transform.position.y + 10, transform.position.z), transform.rotation);
		
		hammer.GetComponent<Hammer>().Initialize(this.gameObject, itemTier);
		
		hammer.name = "HammerAim";
	}
	
	private void UseFlamethrower(ItemTier itemTier)
	{
		GameObject flames = (GameObject) Instantiate(Items.Flamethrower, FlamethrowerPoint.position, FlamethrowerPoint.rotation);
		
		flames.GetComponent<Flamethrower>().Initialize(this.gameObject, itemTier);
		
		// Parented to the kart so the flames move with it.
		flames.transform.parent = this.transform;
		
		flames.name = "Flamethrower";
	}
	
	private void UseAcidRain(ItemTier itemTier)
	{
		// Rain is placed 100 units ahead of the kart and turned to face downward.
		GameObject rain = (GameObject) Instantiate(Items.AcidRain, transform.position + transform.forward * 100, Quaternion.Euler(90f, 0, 0));
		
		rain.GetComponent<AcidRain>().Initialize(this.gameObject, itemTier);
		
		rain.name = "AcidRain";
	}
	
	[RPC]
	private void UseAcidRainRPC(int itemTier)
	{
		UseAcidRain((ItemTier) itemTier);
	}
	
	/// <summary>
	/// Clears held items on every kart tagged "Kart" or "AI", and at Tier2 and Tier3 also puts each
	/// affected kart's tiered weapon on a full cooldown. The caster's own held item is kept when
	/// the pulse comes from the tiered weapon, but the caster is still put on cooldown at higher
	/// tiers. AI karts are only affected if they currently hold an item.
	/// </summary>
	private void UseItemPulse(ItemTier itemTier, bool isTieredWeapon)
	{
		GameObject[] playerKarts = GameObject.FindGameObjectsWithTag("Kart");
		GameObject[] AIKarts = GameObject.FindGameObjectsWithTag("AI");
		int total = playerKarts.Length + AIKarts.Length;
		GameObject[] allKarts = new GameObject[total];
		allKarts = playerKarts.Concat(AIKarts).ToArray();
		
		foreach (GameObject k in allKarts) {
			if (k.tag == "Kart") {
				OnlineKartItemsController script = k.GetComponent<OnlineKartItemsController>();
				
				if (k == this.gameObject)
				{
					if (script != null)
					{
						if (!isTieredWeapon)
						{
							script.CurrentItem = Item.NULL;
						}
						
						if (itemTier == ItemTier.Tier2 || itemTier == ItemTier.Tier3)
						{
							script.cooldownTimer = script.GetCooldownTime();
							script.onCooldown = true;
						}
					}
				} else if (script != null)
				{
					script.CurrentItem = Item.NULL;
					
					if (itemTier == ItemTier.Tier2 || itemTier == ItemTier.Tier3)
					{
						script.cooldownTimer = script.GetCooldownTime();
						script.onCooldown = true;
					}
				}
			} else {
				RacingAI script = k.GetComponent<RacingAI>();
				
				if (script.GetItem() != Item.NULL)
				{
					script.currItem = Item.NULL;
					
					if (itemTier == ItemTier.Tier2 || itemTier == ItemTier.Tier3)
					{
						script.cooldownTimer = script.GetCooldownTime();
						script.onCooldown = true;
					}
				}
			}
		}
			
		// Spawns a visual pulse parented to the kart, which lasts longer at higher tiers (1.25,
		// 1.5 or 1.8 seconds).
		switch (itemTier)
		{
		case ItemTier.Tier1:
			GameObject tempT1 = (GameObject) Instantiate(Items.ItemPulse.ItemPulseT1, this.transform.position, this.transform.rotation);
			tempT1.transform.parent = this.transform;
			Destroy(tempT1, 1.25f);
			break;
		case ItemTier.Tier2:
			GameObject tempT2 = (GameObject) Instantiate(Items.ItemPulse.ItemPulseT2, this.transform.position, this.transform.rotation);
			tempT2.transform.parent = this.transform;
			
			Destroy(tempT2, 1.5f);
			break;
		case ItemTier.Tier3:
			GameObject tempT3 = (GameObject) Instantiate(Items.ItemPulse.ItemPulseT3, this.transform.position, this.transform.rotation);
			tempT3.transform.parent = this.transform;
			Destroy(tempT3, 1.8f);
			break;
		}	

		if (networkView.isMine)
		{
			networkView.RPC ("UseItemPulseRPC", RPCMode.OthersBuffered, (int) itemTier, isTieredWeapon);
		}

	}
	
	[RPC]
	private void UseItemPulseRPC(int pItemTier, bool isTiered)
	{
		UseItemPulse((ItemTier)pItemTier, isTiered);
	}
	
	private void UseChainLightning(ItemTier itemTier)
	{
		GameObject lightning = (GameObject) Instantiate(Items.ChainLightning, FlamethrowerPoint.transform.position, FlamethrowerPoint.transform.rotation);
		
		lightning.name = "ChainLightning";
		
		lightning.GetComponent<ChainLightning>().Initialize(this.gameObject, itemTier);
	}
	
	private void UseLeafScreen(ItemTier itemTier)
	{
		// Sent only to other clients, so the caster's own instance never sets
		// affectedByLeafScreen.
		networkView.RPC ("EnableLeafScreen", RPCMode.Others, (int) itemTier);
	}
	
	private void UseIllusory(ItemTier itemTier)
	{
		illusoryTimer = illusoryTierTimes[(int) itemTier];
		GoInvisible(itemTier);
	}
	
	private void UseFreezeBlast(ItemTier itemTier)
	{
		GameObject blast = (GameObject) Instantiate(Items.FreezeBlast, FlamethrowerPoint.transform.position, FlamethrowerPoint.transform.rotation);
		
		blast.name = "FreezeBlast";
		
		blast.GetComponent<FreezeBlast>().Initialize(this.gameObject, itemTier);

		if (networkView.isMine)
		{
			networkView.RPC ("UseFreezeBlastRPC", RPCMode.OthersBuffered, (int) itemTier);
		}

	}
	
	[RPC]
	private void UseFreezeBlastRPC(int itemTier)
	{
		UseFreezeBlast((ItemTier)itemTier);
	}
	#endregion
	
	#region Leaf Screen
	[RPC]
	public void EnableLeafScreen(int pItemTier)
	{
		EnableLeafScreen((ItemTier) pItemTier);
	}

	/// <summary>
	/// Selects the overlay texture for the tier, falling back to the Tier1 texture for any other
	/// value, and starts the screen timer that Update counts down.
	/// </summary>
	public void EnableLeafScreen(ItemTier pItemTier)
	{
		switch(pItemTier)
		{
		case ItemTier.Tier1: leafScreenTexture = Items.LeafScreen.LeafScreenT1; break;
		case ItemTier.Tier2: leafScreenTexture = Items.LeafScreen.LeafScreenT2; break;
		case ItemTier.Tier3: leafScreenTexture = Items.LeafScreen.LeafScreenT3; break;
		default: leafScreenTexture = Items.LeafScreen.LeafScreenT1; break;			
		}

		leafScreenTimer = leafScreenTierTimes[(int) pItemTier];
		affectedByLeafScreen = true;
	}
	
	void OnGUI()
	{
		// Draws the overlay only on instances not owned by this client, covering the viewport of
		// the "Player Camera" found under this kart's parent, converted from viewport fractions to
		// pixels.
		if (affectedByLeafScreen && !this.networkView.isMine)
		{
			Camera cam = transform.parent.Find("Player Camera").GetComponent<Camera>();
			
			Rect screenSize = cam.rect;
			Vector3 position = cam.ViewportToScreenPoint(new Vector3(0, 0));
			
			Rect newSize = new Rect(position.x, position.y, screenSize.width * Screen.width, screenSize.height * Screen.height);
			
			GUI.DrawTexture(newSize, leafScreenTexture);
		}
	}
	#endregion
	#region Illusory
	private void GoInvisible(ItemTier itemTier)
	{
		// Outline alpha per tier, indexed by (int)tier; for example, index 2 leaves the outline at
		// 0.1 alpha while the body alpha is set to 0.
		float[] alphaValues = new float[] {1.0f, 0.5f, 0.1f};
		
		Renderer[] renderers = this.GetComponentsInChildren<Renderer>();
		
		foreach (Renderer renderer in renderers)
		{
			// Each renderer gets its own material instance through .material; the shader is
			// swapped before the colours are edited, so the new shader's properties are the ones
			// written.
			renderer.material.shader = Shader.Find("Toon/Basic Outline");
			
			Color color = renderer.material.color;
			color.a = 0.0f;
			renderer.material.color = color;
			
			color = renderer.material.GetColor("_OutlineColor");
			color.a = alphaValues[(int) itemTier];
			renderer.material.SetColor("_OutlineColor", color);
			
			renderer.castShadows = false;
		}
		
		invisible = true;
	}
	
	private void GoVisible()
	{
		invisible = false;
		
		Renderer[] renderers = this.GetComponentsInChildren<Renderer>();
		
		foreach (Renderer renderer in renderers)
		{
			// Undoes GoInvisible by restoring the lit shader, full alpha on body and outline, and
			// shadow casting.
			renderer.material.shader = Shader.Find("Toon/Lighted Outline");
			
			Color color = renderer.material.color;
			color.a = 1.0f;
			renderer.material.color = color;
			
			color = renderer.material.GetColor("_OutlineColor");
			color.a = 1.0f;
			renderer.material.SetColor("_OutlineColor", color);
			
			renderer.castShadows = true;
		}
	}
	#endregion
	#region Freeze Blast
	/// <summary>
	/// Sets the kart's speed to baseSpeed times the slowdown factor, for example base 40 with
	/// slowdown 0.5 gives 20, and starts the freeze timer that Update counts down before
	/// ReapplySpeed runs.
	/// </summary>
	public void SlowKart(float slowdown, float duration)
	{
		GetComponent<KartMotionController>().UF_KartSpeed = baseSpeed * slowdown;
		freezeTimer = duration;
		frozen = true;
	}
	
	public void ReapplySpeed()
	{
		GetComponent<KartMotionController>().UF_KartSpeed = baseSpeed;
		frozen = false;
		inFreezeBlast = false;
	}
	#endregion
	#region Triggers
	void OnTriggerEnter(Collider other)
	{
		// Banking happens only when the kart carries at least one leaf.
		if (other.gameObject.name == "Bank" && kartStatus.GetCurrentLeaves() > 0) {			
			kartStatus.BankLeaves();
		}
		
		// Caltrops only hit a kart with no shield that is in Kart mode; the dropper's own caltrops
		// hit it only once canHitSender is set. The trap is destroyed one second after a hit.
		if (other.gameObject.name == "Caltrops" && !shieldEnabled && GetComponent<KartTransformation>().Mode == KartMode.Kart)
		{
			if (other.GetComponent<Caltrops>().GetSender() == this.gameObject)
			{
				if (other.GetComponent<Caltrops>().canHitSender)
				{
					kartStatus.Hit(other.gameObject.GetComponent<Caltrops>().GetSender());
					Destroy(other.gameObject, 1f);
				}
			} else
			{
				kartStatus.Hit(other.gameObject.GetComponent<Caltrops>().GetSender());
				Destroy(other.gameObject, 1f);
			}
		}
		
		// Skips the hammer when the collider's grandparent is this kart, so the user is never hit
		// by its own swing.
		if (other.gameObject.name == "Hammer" && !shieldEnabled && other.transform.parent.parent.gameObject != this.gameObject)
		{
			kartStatus.Hit(other.gameObject.transform.parent.parent.GetComponentInChildren<Hammer>().GetSender());
		}
		
		// Entering acid rain starts the damage timer once; OnTriggerStay keeps the exposure flag
		// and collider current afterwards.
		if (other.gameObject.name == "AcidRain" && !inAcidRain && !shieldEnabled)
		{
			acidTimer = acidSecPerHit;
			inAcidRain = true;
			acidCollider = other;
			acidRainSender = other.gameObject.GetComponent<AcidRain>().GetSender();
		}
		
		if (other.gameObject.name == "FreezeBlast")
		{
			FreezeBlast blast = other.gameObject.GetComponent<FreezeBlast>();
			if (blast.GetSender() != this.gameObject && !shieldEnabled)
			{
				// The slow applies on every entry, but the Tier3 hit only lands if the kart was
				// not already inside a blast.
				SlowKart(blast.GetSlowdown(), blast.GetDuration());
				
				if (blast.GetItemTier() == ItemTier.Tier3 && !inFreezeBlast)
				{
					kartStatus.Hit(blast.GetSender());
				}
				
				inFreezeBlast = true;
			}
		}

		if (other.GetComponent<OnlineItemSpawner>())
		{
			// The owner reads the spawner's item, consumes the box, marks the spawner's onus flag,
			// and then adds the item, which also reaches other clients through CanonizeItem.
			// Remote copies only consume the box and play the sound.
			if (networkView.isMine)
			{
			Item item = other.GetComponent<OnlineItemSpawner>().GetItem();
			other.GetComponent<OnlineItemSpawner>().PickUp();
			other.GetComponent<OnlineItemSpawner>().onus = true;
			if (item != Item.NULL)
			{
				shieldPickupAudio.Play();
			}
			AddItem(item);
			}
			else
			{
				other.GetComponent<OnlineItemSpawner>().PickUp();
				shieldPickupAudio.Play();
			}
		}
	}
	
	void OnTriggerStay(Collider other)
	{
		if (other.gameObject.name == "AcidRain" && !shieldEnabled)
		{
			inAcidRain = true;
			acidCollider = other;
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		// Health leaves are collected when the kart leaves their trigger, not when it enters.
		if (other.gameObject.name == "Health Leaf")
		{
			Destroy(other.gameObject);
			kartStatus.AddLeaf();
			healthPickupAudio.Play();
		}
		
		if (other.gameObject.name == "AcidRain")
		{
			inAcidRain = false;
		}
		
		// Leaving caltrops stops the kart, with the same rule for the sender as on entry; unlike
		// on entry, shield and kart mode are not checked here.
		if (other.gameObject.name == "Caltrops")
		{
			Caltrops caltrops = other.gameObject.GetComponent<Caltrops>();
			if (caltrops.GetSender() == this.gameObject)
			{
				if (caltrops.canHitSender)
				{
					GetComponent<KartMotionController>().Stop();
				}
			} else
			{
				GetComponent<KartMotionController>().Stop();
			}
		}
		
		if (other.gameObject.name == "FreezeBlast")
		{
			inFreezeBlast = false;
		}
	}
	#endregion
	#region Utility
	//Called when an item box is picked up
	private void AddItem(Item item)
	{
		// A Leaf goes straight to the leaf count; any other item fills the slot only if it is
		// empty, so a second box does not replace a held item. The item name is sent to others
		// either way.
		if (networkView.isMine)
		{
			if (item == Item.Leaf)
			{
				kartStatus.AddLeaf();
			} else if (CurrentItem == Item.NULL)
			{
				CurrentItem = item;
			}
			networkView.RPC ("CanonizeItem", RPCMode.OthersBuffered, item.ToString());
		}
	}
	
	[RPC]
	private void CanonizeItem(string itemy)
	{
		if (CurrentItem == Item.NULL)
		{
			switch (itemy)
			{
			case "Leaf": kartStatus.AddLeaf (); break;
			case "Rocket": CurrentItem = Item.Rocket; break;
			case "RangARang": CurrentItem = Item.RangARang; break;
			case "Caltrops": CurrentItem = Item.Caltrops; break;
			case "SpeedBoost": CurrentItem = Item.SpeedBoost; break;
			case "Mine": CurrentItem = Item.Mine; break;
			case "Shield": CurrentItem = Item.Shield; break;
			case "Hammer": CurrentItem = Item.Hammer; break;
			case "Flamethrower": CurrentItem = Item.Flamethrower; break;
			case "AcidRain": CurrentItem = Item.AcidRain; break;
			case "ItemPulse": CurrentItem = Item.ItemPulse; break;
			case "ChainLightning": CurrentItem = Item.ChainLightning; break;
			case "LeafScreen": CurrentItem = Item.LeafScreen; break;
			case "Illusory": CurrentItem = Item.Illusory; break;
			case "FreezeBlast": CurrentItem = Item.FreezeBlast; break;
			}
		}
	}
	
	[RPC]
	public void UpgradeTieredWeapon(int bankedLeaves)
	{
		// Maps the banked-leaf count to a tier, for example 4 leaves gives Tier2. If the tier
		// changes, the cooldown is cancelled and refilled, so the upgraded weapon is usable at
		// once.
		ItemTier oldTier = tieredWeaponTier;
		
		if (bankedLeaves < LEAVES_TO_TIER_2) {
			tieredWeaponTier = ItemTier.Tier1;
		}
		else if (bankedLeaves >= LEAVES_TO_TIER_2 && bankedLeaves < LEAVES_TO_TIER_3) {
			tieredWeaponTier = ItemTier.Tier2;
		}
		else if (bankedLeaves >= LEAVES_TO_TIER_3) {
			tieredWeaponTier = ItemTier.Tier3;
		}
		
		if (tieredWeaponTier != oldTier)
		{
			onCooldown = false;
			cooldownTimer = GetCooldownTime();
		}
		
		if (networkView.isMine)
		{
			networkView.RPC ("UpgradeTieredWeapon", RPCMode.OthersBuffered, bankedLeaves);
		}
	}

	[RPC]
	public float GetCooldownTime()
	{
		if (networkView.isMine)
		{
			networkView.RPC ("GetCooldownTime", RPCMode.OthersBuffered);
		}
		return cooldownValues[(int)tieredWeapon, (int)tieredWeaponTier];
	}

	[RPC]
	public Item GetItem()
	{
		if (networkView.isMine) {
			networkView.RPC ("GetItem", RPCMode.OthersBuffered);
		}
		return CurrentItem;
	}
	
	/// <summary>
	/// Changing the weapon always resets the tier to Tier1; the cooldown timer is not recomputed
	/// here.
	/// </summary>
	public void SetTieredItem(Item pItem)
	{
		tieredWeapon = pItem;
		tieredWeaponTier = ItemTier.Tier1;
	}
	#endregion
}

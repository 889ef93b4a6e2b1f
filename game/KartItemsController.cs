/*
 * Runs one kart's weapons. The first is a one-shot item collected from spawners. The second is the
 * tiered weapon picked in the menu, which fires on a cooldown and gets stronger as leaves are
 * banked. UseItem and UseTieredWeapon both route an Item value to a Use or Place method; most of
 * these instantiate a prefab and pass it this kart as sender along with a tier. Update counts down
 * the timers for cooldown, acid rain damage, leaf screen, invisibility and slowdown, and the
 * trigger callbacks start those states, deal hits through KartStatus and collect spawner items.
 * KartStatus calls UpgradeTieredWeapon after banking, which sets the tier that GetCooldownTime
 * reads.
 */
using UnityEngine;
using System.Linq;

public class KartItemsController : MonoBehaviour 
{
	#region Constants
	/// <summary>
	/// Banked-leaf thresholds used by UpgradeTieredWeapon: 0 to 2 banked leaves give Tier1, 3 to 5
	/// give Tier2, and 6 or more give Tier3.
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
	/// <summary>
	/// Prefab groups set in the inspector. Items that change look by tier hold one asset per tier,
	/// and UseItemPulse picks the matching pulse prefab.
	/// </summary>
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
	/// Cooldown seconds, with one row per Item value and one column per ItemTier value.
	/// GetCooldownTime reads it as cooldownValues[(int)tieredWeapon, (int)tieredWeaponTier], so the
	/// rows must cover every Item value that can become the tiered weapon, or the lookup throws
	/// IndexOutOfRangeException.
	/// </summary>
	private float[,] cooldownValues = new float[,] {{0.0f, 0.0f, 0.0f}, {0.0f, 0.0f, 0.0f},
		{30, 25, 20}, {25, 20, 15}, {30, 25, 15},
		{40, 25, 20}, {30, 20, 15}, {40, 30, 20},
		{30, 20, 15}, {35, 25, 20}, {40, 25, 15},
		{60, 50, 40}, {35, 30, 25}, {55, 45, 35},
		{40, 30, 20}, {40, 30, 20}};
	/// <summary>
	/// SpawnPoint launches rockets and rang-a-rangs, MineSpawnPoint drops mines and caltrops, and
	/// FlamethrowerPoint emits flames, chain lightning and freeze blasts.
	/// </summary>
	public Transform SpawnPoint;
	public Transform MineSpawnPoint;
	public Transform FlamethrowerPoint;
	public GameObject Explosion;
	
	/// <summary>
	/// DeployShield turns this on. While it is true, the caltrops, hammer, acid rain and freeze
	/// blast triggers leave this kart alone.
	/// </summary>
	public bool shieldEnabled;
	
	/// <summary>
	/// Acid rain state: the rain collider the kart is standing in, the kart to credit for the
	/// damage, and a countdown that lands one hit every acidSecPerHit seconds. At 0.75 s, three
	/// seconds in the rain give four hits.
	/// </summary>
	private bool inAcidRain;
	private float acidTimer;
	private float acidSecPerHit = 0.75f;
	private Collider acidCollider;
	private GameObject acidRainSender;
	
	//leaf screen stuff
	private float[] leafScreenTierTimes = new float[] {5.0f, 3.0f, 2.0f};
	public bool affectAILeafScreen;	//offline there is no other player to blind: the AI karts read this
	private float leafScreenTimer;
	
	//illusory stuff
	public bool invisible;
	/// <summary>
	/// Invisibility length in seconds, indexed by (int)itemTier.
	/// </summary>
	private float[] illusoryTierTimes = new float[] {5.0f, 7.0f, 10.0f};
	private float illusoryTimer;

	public AudioSource healthPickupAudio;
	public AudioSource shieldPickupAudio;
	public AudioSource speedBoostAudio;

	/// <summary>
	/// Read once in Awake. SlowKart scales from this base and ReapplySpeed writes it back, so a
	/// second slow replaces the first instead of compounding it.
	/// </summary>
	private float baseSpeed;
	private bool frozen;
	private float freezeTimer;
	
	public bool rangARangSuccess;
	/// <summary>
	/// Limits a Tier3 freeze blast to one hit per entry. It is cleared when the kart leaves the
	/// blast or when its speed is restored.
	/// </summary>
	private bool inFreezeBlast;

	#endregion
	#region Class member definition
	/// <summary>
	/// Filled in Awake from the same object and used by every hit, leaf and bank path.
	/// </summary>
	[System.NonSerialized]
	public KartStatus kartStatus;
	
	public KartStyle kartStyle { get; set; }
	public Character kartCharacter { get; set; }
	
	public Item CurrentItem;
	
	public Item tieredWeapon;	//defaults to NULL
	public ItemTier tieredWeaponTier;	//defaults to Tier1
	#endregion
	#region Unity Hooks
	/// <summary>
	/// Start runs after Awake, so the tiered weapon picked in the menu replaces the default after
	/// Awake has already read a cooldown. When no object named DataController exists, the kart
	/// keeps the default weapon.
	/// </summary>
	void Start()
	{
		if (GameObject.Find("DataController")) {
			DataController data = GameObject.Find("DataController").GetComponent<DataController>();
			
			SetTieredItem(data.offlineTieredItem);
		}
	}
	
	/// <summary>
	/// Needs KartStatus and KartMotionController on the same object. baseSpeed is captured here,
	/// before any slow can change UF_KartSpeed.
	/// </summary>
	void Awake()
	{
		kartStatus = this.GetComponent<KartStatus>();
		cooldownTimer = GetCooldownTime();
		baseSpeed = GetComponent<KartMotionController>().UF_KartSpeed;
	}
	
	void Update()
	{
		// When the countdown runs out, the weapon is ready again and the timer is reloaded for the
		// current weapon and tier.
		if (onCooldown)
		{
			if (cooldownTimer > 0.0f) {
				cooldownTimer -= Time.deltaTime;
			} else {
				onCooldown = false;
				cooldownTimer = GetCooldownTime();
				rangARangSuccess = false;
			}
		}
		
		// A destroyed collider compares equal to null in Unity. This check stops the damage when
		// the rain disappears while the kart is still inside it, because no exit may be reported.
		if (inAcidRain && !acidCollider)
		{
			inAcidRain = false;
		}
		
		if (inAcidRain)
		{
			if (acidTimer > 0.0f)
			{
				acidTimer -= Time.deltaTime;
			} else
			{
				// The first hit lands acidSecPerHit seconds after entering, and after that one
				// lands every 0.75 s while inAcidRain holds.
				kartStatus.Hit(acidRainSender);
				acidTimer = acidSecPerHit;
			}
		}
		
		// This only times the blinding window. Other code reads affectAILeafScreen to apply the
		// effect.
		if (affectAILeafScreen)
		{
			if (leafScreenTimer > 0.0f)
			{
				leafScreenTimer -= Time.deltaTime;
			} else
			{
				affectAILeafScreen = false;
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
	/// Fires the held one-shot item at Tier1 whatever the tiered weapon's tier is, then empties the
	/// slot. AddItem only fills an empty slot, so the next spawner pickup can land.
	/// </summary>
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
	}
	
	/// <summary>
	/// Fires only when the weapon is off cooldown. The timer is reloaded from the table before
	/// firing so it matches the current weapon and tier, and onCooldown is set after the switch so
	/// Update starts counting down on the next frame.
	/// </summary>
	public void UseTieredWeapon()
	{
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
			// Passing true tells UseItemPulse to leave this kart's own one-shot item in place.
			case Item.ItemPulse: UseItemPulse(tieredWeaponTier, true); break;
			case Item.ChainLightning: UseChainLightning(tieredWeaponTier); break;
			case Item.LeafScreen: UseLeafScreen(tieredWeaponTier); break;
			case Item.Illusory: UseIllusory(tieredWeaponTier); break;
			case Item.FreezeBlast: UseFreezeBlast(tieredWeaponTier); break;
			}
			
			onCooldown = true;
		}
	}
	
	/// <summary>
	/// The tier is not used, so every boost is the same. The particle effect plays only if a child
	/// named Boost_Effect exists.
	/// </summary>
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
		// The caltrops are placed behind MineSpawnPoint at twice the tier's integer value in
		// units. For example, a tier whose integer value is 2 puts them 4 units back.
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
		// The hammer spawns 10 units above the kart's position with the kart's rotation.
		GameObject hammer = (GameObject) Instantiate(Items.Hammer, new Vector3(transform.position.x, transform.position.y + 10, transform.position.z), transform.rotation);
		
		hammer.GetComponent<Hammer>().Initialize(this.gameObject, itemTier);
		
		hammer.name = "HammerAim";
	}
	
	private void UseFlamethrower(ItemTier itemTier)
	{
		GameObject flames = (GameObject) Instantiate(Items.Flamethrower, FlamethrowerPoint.position, FlamethrowerPoint.rotation);
		
		flames.GetComponent<Flamethrower>().Initialize(this.gameObject, itemTier);
		
		// Parenting keeps the flames attached to the kart as it moves and turns.
		flames.transform.parent = this.transform;
		
		flames.name = "Flamethrower";
	}
	
	private void UseAcidRain(ItemTier itemTier)
	{
		// The rain appears 100 units ahead along the kart's forward direction. It is pitched 90
		// degrees about x in world space, whatever the kart's heading.
		GameObject rain = (GameObject) Instantiate(Items.AcidRain, transform.position + transform.forward * 100, Quaternion.Euler(90f, 0, 0));
		
		rain.GetComponent<AcidRain>().Initialize(this.gameObject, itemTier);
		
		rain.name = "AcidRain";
	}
	
	/// <summary>
	/// Strips the one-shot items from every kart tagged Kart or AI. At Tier2 and Tier3 it also puts
	/// every player's tiered weapon on cooldown, and every AI that was holding an item, this kart
	/// included.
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
				KartItemsController script = k.GetComponent<KartItemsController>();
				
				// On this kart the one-shot item is cleared only for a one-shot pulse. A tiered
				// pulse keeps it, and the cooldown rule still applies to this kart as well.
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
				// AI karts are affected only when they are holding an item. Their slot and
				// cooldown live on RacingAI.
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
		
		// The visual pulse follows the kart and is destroyed after 1.25, 1.5 or 1.8 seconds,
		// depending on the tier.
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
	}
	
	private void UseChainLightning(ItemTier itemTier)
	{
		GameObject lightning = (GameObject) Instantiate(Items.ChainLightning, FlamethrowerPoint.transform.position, FlamethrowerPoint.transform.rotation);
		
		lightning.name = "ChainLightning";
		
		lightning.GetComponent<ChainLightning>().Initialize(this.gameObject, itemTier);
	}
	
	private void UseLeafScreen(ItemTier itemTier)
	{
		// The screen lasts leafScreenTierTimes[(int)itemTier] seconds, and Update clears the flag
		// when the time runs out.
		leafScreenTimer = leafScreenTierTimes[(int) itemTier];
		affectAILeafScreen = true;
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
	}
	#endregion
	
	#region Illusory
	private void GoInvisible(ItemTier itemTier)
	{
		// Outline alpha indexed by tier integer value: 1.0, then 0.5, then 0.1. The body itself is
		// set to alpha 0.
		float[] alphaValues = new float[] {1.0f, 0.5f, 0.1f};
		
		Renderer[] renderers = this.GetComponentsInChildren<Renderer>();
		
		foreach (Renderer renderer in renderers)
		{
			// Each renderer is switched to the Toon/Basic Outline shader and loses shadow casting,
			// leaving only the tier-dependent outline visible.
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
			// Sets Toon/Lighted Outline and full alpha on every child renderer, whatever shader it
			// had before GoInvisible.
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
	/// Scales from baseSpeed rather than the current speed. With baseSpeed 40 and slowdown 0.5,
	/// speed becomes 20, and a second blast at 0.5 still gives 20. Each call restarts the timer at
	/// the new duration.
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
		// Banking happens only when the kart is carrying leaves. KartStatus then adds them to the
		// banked total and calls back UpgradeTieredWeapon.
		if (other.gameObject.name == "Bank" && kartStatus.GetCurrentLeaves() > 0) {			
			kartStatus.BankLeaves();
		}
		
		// Caltrops hurt only an unshielded kart in Kart mode. The kart that dropped them is hit
		// only once canHitSender is set. A hit destroys the caltrops one second later.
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
		
		// Skips the kart whose object is the collider's grandparent. The credit goes to the sender
		// of the Hammer found under that grandparent.
		if (other.gameObject.name == "Hammer" && !shieldEnabled && other.transform.parent.parent.gameObject != this.gameObject)
		{
			kartStatus.Hit(other.gameObject.transform.parent.parent.GetComponentInChildren<Hammer>().GetSender());
		}
		
		// Entering starts the damage timer and records the rain and its sender. The inAcidRain
		// check stops a second rain from resetting a countdown that is already running.
		if (other.gameObject.name == "AcidRain" && !inAcidRain && !shieldEnabled)
		{
			acidTimer = acidSecPerHit;
			inAcidRain = true;
			acidCollider = other;
			acidRainSender = other.gameObject.GetComponent<AcidRain>().GetSender();
		}
		
		// Every entry applies the slow. A Tier3 blast also deals one hit unless inFreezeBlast
		// shows the kart is already inside.
		if (other.gameObject.name == "FreezeBlast")
		{
			FreezeBlast blast = other.gameObject.GetComponent<FreezeBlast>();
			if (blast.GetSender() != this.gameObject && !shieldEnabled)
			{
				SlowKart(blast.GetSlowdown(), blast.GetDuration());
				
				if (blast.GetItemTier() == ItemTier.Tier3 && !inFreezeBlast)
				{
					kartStatus.Hit(blast.GetSender());
				}
				
				inFreezeBlast = true;
			}
		}

		// Any ItemSpawner trigger empties the spawner, so the item has to be read before PickUp
		// sets it to NULL. The sound plays only for a real item.
		if (other.GetComponent<ItemSpawner>())
		{
			Item item = other.GetComponent<ItemSpawner>().GetItem();
			other.GetComponent<ItemSpawner>().PickUp();
			if (item != Item.NULL)
			{
				shieldPickupAudio.Play();
			}
			AddItem(item);
		}
	}
	
	void OnTriggerStay(Collider other)
	{
		// Keeps the rain collider current for Update's null check. It also turns damage on again
		// when the kart stays in rain after its shield stops being enabled.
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
		
		// Leaving caltrops stops the kart under the same sender rule as the hit on entry.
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
		// Leaves go to KartStatus whatever is in the slot. Any other item is taken only when the
		// slot is empty, so a second box is wasted while an item is held.
		if (item == Item.Leaf)
		{
			kartStatus.AddLeaf();
		} else if (CurrentItem == Item.NULL)
		{
			CurrentItem = item;
		}
	}
	
	//Called by KartStatus when leaves are banked
	public void UpgradeTieredWeapon(int bankedLeaves)
	{
		// Example: banking brings the total to 4, which falls between 3 and 5, so the tier becomes
		// Tier2. A total of 7 gives Tier3.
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
		
		// A tier change ends any running cooldown and reloads the timer, so the upgraded weapon
		// can fire at once.
		if (tieredWeaponTier != oldTier)
		{
			onCooldown = false;
			cooldownTimer = GetCooldownTime();
		}
	}

	public float GetCooldownTime()
	{
		// Requires that tieredWeapon and tieredWeaponTier fall inside the table's rows and
		// columns.
		return cooldownValues[(int)tieredWeapon, (int)tieredWeaponTier];
	}
	
	//Ends the cooldown at once (a Tier 3 Rang-A-Rang that hits)
	public void ResetCooldown()
	{
		onCooldown = false;
		cooldownTimer = GetCooldownTime();
	}
	
	/// <summary>
	/// The tier drops back to Tier1. The cooldown timer is left alone until the next
	/// UseTieredWeapon or reset reloads it.
	/// </summary>
	public void SetTieredItem(Item pItem)
	{
		tieredWeapon = pItem;
		tieredWeaponTier = ItemTier.Tier1;
	}
	#endregion
}

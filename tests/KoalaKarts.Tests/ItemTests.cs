// Items: the player's pre-selected weapon and found pickups, each item reaching an AI kart, the item
// boxes, leaves and bank; then the rules of KartItemsController and ItemSpawner. An offline race on the Skyscraper
// stage; the AI karts are held still (speed 0, unarmed) so that only the player's items act.
using UnityEngine;
using Xunit;

public class ItemTests
{
	static GameObject Player { get { return GameObject.Find("Player"); } }
	static KartItemsController Items { get { return Play.Get<KartItemsController>("Player"); } }

	// Puts AIKart1 at place (in the player's frame, on the ground) with all its hits, unarmed (no shield) and still (agent and body);
	// it runs its own Update only when started. The other AI karts wait, stopped, 300 units behind.
	static RacingAI Target (Vector3 place, bool started = false)
	{
		Transform player = Player.transform;
		for (int i = 1; i <= 5; i++) {
			RacingAI ai = Play.Get<RacingAI>("AIKart" + i);
			ai.hasStarted = started && i == 1;
			ai.speed = 0f;
			ai.GetComponent<NavMeshAgent>().speed = 0f;
			ai.rigidbody.velocity = Vector3.zero;
			ai.onCooldown = false;
			ai.tieredWeapon = Item.NULL;
			ai.currItem = Item.NULL;
			if (ai.shieldEnabled) ai.gameObject.SendMessage("DisableShield");
			ai.hits = 3;
			Vector3 p = player.position + player.rotation * (i == 1 ? place : new Vector3(i * 30f - 30f, 0f, -300f));
			ai.transform.position = new Vector3(p.x, ai.transform.position.y, p.z);
			ai.transform.rotation = player.rotation;
		}
		return Play.Get<RacingAI>("AIKart1");
	}

	// Drives the kart (or AI kart) straight onto an object's place: its triggers see it in the next frames.
	static void Onto (Host host, GameObject kart, string name)
	{
		Vector3 at = GameObject.Find(name).transform.position;
		kart.transform.position = new Vector3(at.x, kart.transform.position.y, at.z);
		host.Do("frames 2");
	}

	// A Tier 1 mine of AIKart1's, left 10 units ahead of the player's kart, going off 2 s later.
	static void Mine (Host host)
	{
		GameObject mine = (GameObject)Object.Instantiate(Items.Items.Mine, Player.transform.position + Player.transform.forward * 10f, Quaternion.identity);
		mine.GetComponent<GravityMine>().Initialize(GameObject.Find("AIKart1"), ItemTier.Tier1);
		host.Do("wait 2.2");
	}

	static string Hud (Item item)
	{
		return "Pickup_" + (item == Item.RangARang ? "Boomerang" : item == Item.Illusory ? "IllusoryTrap" : item.ToString());
	}

	static Host Race (string item)
	{
		Host host = Play.OfflineRace(item: item);
		Target(new Vector3(0f, 0f, -300f));
		return host;
	}

	[Fact]
	public void PreselectedWeaponFiresThenCoolsDownOnTheRing ()
	{
		Host host = Race("Item_BoomBang");
		host.Do("tap Use Preselected Weapon");
		Assert.NotNull(GameObject.Find("Rocket"));
		host.Do("wait 1", "tap Use Preselected Weapon");
		Assert.Null(GameObject.Find("Rocket"));
		Assert.True(Items.onCooldown);
		host.Do("wait 14");
		Assert.False(Play.HudOn("CoolDown_Ready"));
		Assert.True(Play.HudOn("CoolDown_15"));
	}

	[Fact]
	public void FoundPickupIsUsedOnce ()
	{
		Host host = Race("Item_Shield");
		Play.Get<ItemSpawner>("ItemSpawner2").currentItem = Item.Rocket;
		Onto(host, Player, "ItemSpawner2");
		Assert.True(Play.HudOn("Pickup_Rocket"));
		host.Do("tap Use Found Weapon");
		Assert.NotNull(GameObject.Find("Rocket"));
		Assert.Equal(Item.NULL, Items.CurrentItem);
		Assert.False(Items.onCooldown);
		host.Do("frames 1");
		Assert.False(Play.HudOn("Pickup_Rocket"));
	}

	[Fact]
	public void RocketExplodesOnAIKart ()
	{
		Host host = Play.OfflineRace(item: "Item_BoomBang");
		RacingAI ai = Target(new Vector3(0f, 0f, 100f));
		host.Do("tap Use Preselected Weapon", "wait 0.5");
		Assert.Equal(2, ai.hits);
		Assert.Null(GameObject.Find("Rocket"));
	}

	// The boomerang bends: an AI kart 21.6 units left and 63.3 ahead, where its curve passes half way when it finds no
	// target, is hit.
	[Fact]
	public void RangARangHitsAIKartOnItsCurve ()
	{
		Host host = Play.OfflineRace(item: "Item_RangARang");
		RacingAI ai = Target(new Vector3(-21.6f, 0f, 63.3f));
		host.Do("tap Use Preselected Weapon", "wait 1");
		Assert.Equal(2, ai.hits);
	}

	// An AI kart in the fan off to the right, away from the untargeted curve: the boomerang homes on it.
	[Fact]
	public void RangARangHomesOnAIKartItFound ()
	{
		Host host = Play.OfflineRace(item: "Item_RangARang");
		RacingAI ai = Target(new Vector3(20f, 0f, 60f));
		host.Do("tap Use Preselected Weapon", "wait 1");
		Assert.Equal(2, ai.hits);
	}

	[Fact]
	public void CaltropsHitAndSlowAIKartDrivingOverThem ()
	{
		Host host = Play.OfflineRace(item: "Item_Caltrops");
		RacingAI ai = Target(new Vector3(0f, 0f, 60f), true);
		host.Do("tap Use Preselected Weapon", "frames 2");
		Onto(host, ai.gameObject, "Caltrops");
		Assert.Equal(2, ai.hits);
		Assert.Equal(15f, ai.GetComponent<NavMeshAgent>().acceleration);
		Assert.Null(GameObject.Find("Caltrops"));
	}

	[Fact]
	public void GravityMineDetonatesNearAIKart ()
	{
		Host host = Play.OfflineRace(item: "Item_GravityMine");
		RacingAI ai = Target(new Vector3(0f, 0f, -20f));
		host.Do("tap Use Preselected Weapon", "wait 1.5");
		Assert.Equal(3, ai.hits);
		host.Do("wait 1");
		Assert.Equal(2, ai.hits);
		Assert.Null(GameObject.Find("Mine"));
	}

	// A mine another racer left beside a hovering kart forces it back to kart mode and roots it: the player's input is
	// ignored until the root time is over.
	[Fact]
	public void GravityMineGroundsAndRootsHoveringKart ()
	{
		Host host = Race("Item_BoomBang");
		host.Do("tap Toggle Kart Mode", "wait 1.5");
		KartTransformation form = Play.Get<KartTransformation>("Player");
		Assert.Equal(KartMode.Hovercraft, form.Mode);
		Mine(host);
		Assert.Equal(2, Player.GetComponent<KartStatus>().GetHits());
		Assert.NotEqual(KartMode.Hovercraft, form.Mode);
		host.Do("wait 1.5", "tap Use Preselected Weapon");
		Assert.Null(GameObject.Find("Rocket"));
		host.Do("wait 0.5", "tap Use Preselected Weapon");
		Assert.NotNull(GameObject.Find("Rocket"));
	}

	[Fact]
	public void ShieldHitsAIKartItTouchesOnce ()
	{
		Host host = Play.OfflineRace(item: "Item_Shield");
		RacingAI ai = Target(new Vector3(0f, 0f, 30f));
		host.Do("tap Use Preselected Weapon", "frames 2");
		Assert.True(Items.shieldEnabled);
		ai.transform.position = Player.transform.position + Player.transform.forward * 4.5f;
		host.Do("wait 1");
		Assert.Equal(2, ai.hits);
	}

	[Fact]
	public void HammerHitsAIKartInFront ()
	{
		Host host = Play.OfflineRace(item: "Item_Hammer");
		RacingAI ai = Target(new Vector3(0f, 0f, 10f));
		host.Do("tap Use Preselected Weapon", "frames 3");
		Assert.Equal(2, ai.hits);
		host.Do("wait 1");
		Assert.Null(GameObject.Find("Hammer"));
	}

	[Fact]
	public void FlamethrowerBurnsAIKartInFront ()
	{
		Host host = Play.OfflineRace(item: "Item_Flamethrower");
		RacingAI ai = Target(new Vector3(0f, 0f, 8f));
		host.Do("tap Use Preselected Weapon", "frames 3");
		Assert.Equal(2, ai.hits);
		Assert.Same(Player.transform, GameObject.Find("Flamethrower").transform.parent);
	}

	// The rain falls 124.6 units ahead (100 + range / 4) once the 3 s to aim it are over; the kart faces away from the
	// pool, whose air would hold it up.
	[Fact]
	public void AcidRainHitsAIKartUnderItAgainAndAgain ()
	{
		Host host = Play.OfflineRace(item: "Item_AcidRain");
		Player.transform.rotation = Quaternion.Euler(0f, -90f, 0f);
		RacingAI ai = Target(new Vector3(0f, 0f, 124.6f), true);
		host.Do("tap Use Preselected Weapon", "wait 2.8");
		Assert.Equal(3, ai.hits);
		host.Do("wait 1.4");
		Assert.Equal(2, ai.hits);
		host.Do("wait 1");
		Assert.Equal(1, ai.hits);
	}

	// Held left, the aim turns 60 degrees, as far as it goes: the rain falls there.
	[Fact]
	public void AcidRainFallsWhereThePlayerAims ()
	{
		Host host = Play.OfflineRace(item: "Item_AcidRain");
		Player.transform.rotation = Quaternion.Euler(0f, -90f, 0f);
		RacingAI ai = Target(new Vector3(-107.9f, 0f, 62.3f), true);
		host.Do("hold AimAxisX -1", "tap Use Preselected Weapon", "wait 4.2");
		Assert.Equal(2, ai.hits);
	}

	[Fact]
	public void ChainLightningBouncesToNextAIKart ()
	{
		Host host = Play.OfflineRace(item: "Item_ChainLightning");
		RacingAI first = Target(new Vector3(0f, 0f, 40f));
		RacingAI second = Play.Get<RacingAI>("AIKart2");
		second.transform.position = first.transform.position + Player.transform.right * 20f;
		Items.tieredWeaponTier = ItemTier.Tier2;
		host.Do("frames 1", "tap Use Preselected Weapon");
		Assert.Equal(2, first.hits);
		Assert.Equal(2, second.hits);
		Assert.NotNull(GameObject.Find("ChainLightning").GetComponent<LineRenderer>());
	}

	[Fact]
	public void FreezeBlastSlowsAIKartForAWhile ()
	{
		Host host = Play.OfflineRace(item: "Item_FreezeBlast");
		RacingAI ai = Target(new Vector3(0f, 0f, 20f), true);
		NavMeshAgent agent = ai.GetComponent<NavMeshAgent>();
		host.Do("frames 2");
		float normal = agent.acceleration;
		host.Do("tap Use Preselected Weapon", "frames 2");
		Assert.Equal(normal - 6f, agent.acceleration);
		host.Do("wait 2.5");
		Assert.Equal(normal, agent.acceleration);
		Assert.Equal(3, ai.hits);
	}

	[Fact]
	public void ItemPulseClearsOthersHeldItems ()
	{
		Host host = Play.OfflineRace(item: "Item_ItemPulse");
		RacingAI ai = Target(new Vector3(0f, 0f, 40f));
		ai.currItem = Item.Rocket;
		Onto(host, Player, "ItemSpawner2");
		Item mine = Items.CurrentItem;
		host.Do("tap Use Preselected Weapon");
		Assert.Equal(Item.NULL, ai.currItem);
		Assert.False(ai.onCooldown);
		Assert.Equal(mine, Items.CurrentItem);
		Assert.NotNull(Player.transform.FindChild("ItemPulseT1(Clone)"));
	}

	// Offline nobody's screen is covered: RacingAI.aiVision reads affectAILeafScreen for the tier's time.
	[Fact]
	public void LeafScreenBlindsAIForFiveSeconds ()
	{
		Host host = Race("Item_LeafScreen");
		host.Do("tap Use Preselected Weapon", "wait 4.5");
		Assert.True(Items.affectAILeafScreen);
		host.Do("wait 1");
		Assert.False(Items.affectAILeafScreen);
	}

	[Fact]
	public void IllusoryHidesKartForFiveSeconds ()
	{
		Host host = Race("Item_IllusoryTrap");
		Renderer body = Player.GetComponentInChildren<Renderer>();
		host.Do("tap Use Preselected Weapon", "wait 4.5");
		Assert.True(Items.invisible);
		Assert.Equal("Toon/Basic Outline", body.material.shader.name);
		Assert.Equal(0f, body.material.color.a);
		host.Do("wait 1");
		Assert.False(Items.invisible);
		Assert.Equal("Toon/Lighted Outline", body.material.shader.name);
	}

	[Fact]
	public void SpeedBoostPushesKartForward ()
	{
		Host host = Race("Item_SpeedBoost");
		float z = Player.transform.position.z;
		host.Do("tap Use Preselected Weapon", "wait 0.5");
		Assert.True(Player.transform.position.z > z + 1f);
		Assert.True(Player.transform.FindChild("Boost_Effect").GetComponent<ParticleSystem>().isPlaying);
		Assert.True(Items.speedBoostAudio.isPlaying);
	}

	[Fact]
	public void ItemBoxesGiveItemsAndFillAgain ()
	{
		Host host = Race("Item_BoomBang");
		ItemSpawner box = Play.Get<ItemSpawner>("ItemSpawner2");
		Item held = box.GetItem();
		Onto(host, Player, "ItemSpawner2");
		Assert.Equal(held, Items.CurrentItem);
		Assert.True(Play.HudOn(Hud(held)));
		Assert.Equal(0, box.transform.childCount);
		Onto(host, Player, "ItemSpawner1");
		Assert.Equal(1, Player.GetComponent<KartStatus>().GetCurrentLeaves());
		RacingAI ai = Play.Get<RacingAI>("AIKart2");
		Onto(host, ai.gameObject, "ItemSpawner3");
		Assert.NotEqual(Item.NULL, ai.currItem);
		Assert.Equal(Item.NULL, Play.Get<ItemSpawner>("ItemSpawner3").GetItem());
		host.Do("wait 5");
		Assert.NotEqual(Item.NULL, box.GetItem());
		Assert.NotNull(box.transform.FindChild("ItemBox"));
	}

	// An AI kart that drives onto a box the player's kart has just emptied heads for a box that still holds an item.
	[Fact]
	public void AI_AtAnEmptyBoxHeadsForAFullOne ()
	{
		Host host = Race("Item_BoomBang");
		RacingAI ai = Target(new Vector3(0f, 0f, -300f));
		Onto(host, Player, "ItemSpawner2");
		Onto(host, ai.gameObject, "ItemSpawner2");
		Assert.Equal(Item.NULL, ai.currItem);
		Assert.NotEqual("ItemSpawner2", ai.closestItemSpawn.name);
		Assert.NotEqual(Item.NULL, ai.closestItemSpawn.GetComponent<ItemSpawner>().GetItem());
	}

	// The player's kart 100 units behind an AI kart is out of its weapon's range; turned round, the AI has it in range.
	[Fact]
	public void AI_KartBehindIsOutOfRange_AheadInRange ()
	{
		Host host = Race("Item_BoomBang");
		RacingAI ai = Target(new Vector3(0f, 0f, 100f), true);
		ai.tieredWeapon = Item.Rocket;
		ai.enemyInRange = false;
		host.Do("frames 1");
		Assert.False(ai.enemyInRange);
		ai.transform.rotation = Player.transform.rotation * Quaternion.Euler(0f, 180f, 0f);
		host.Do("frames 1");
		Assert.True(ai.enemyInRange);
	}

	// An item box 50 units ahead of an AI kart is no kart to steer round.
	[Fact]
	public void AI_SeesNoWallInAnItemBoxAhead ()
	{
		Host host = Race("Item_BoomBang");
		RacingAI ai = Target(new Vector3(0f, 0f, -300f), true);
		Vector3 box = GameObject.Find("ItemSpawner3").transform.position, away = box - Player.transform.position;
		away = new Vector3(away.x, 0f, away.z).normalized;
		ai.transform.position = new Vector3(box.x, ai.transform.position.y, box.z) + away * 50f;
		ai.transform.rotation = Quaternion.LookRotation(-away);
		host.Do("frames 1");
		Assert.False(ai.wallSeen);
	}

	// The player's kart 100 units ahead of an AI kart: with its rocket weapon cooling down the AI fires the rocket it
	// holds, one rocket; holding a boomerang (the kart beyond its reach) it fires its rocket weapon alone and keeps the
	// boomerang.
	[Fact]
	public void AI_HeldItemAndTieredWeaponFireApart ()
	{
		Host host = Race("Item_BoomBang");
		RacingAI ai = Target(new Vector3(0f, 0f, -100f), true);
		ai.tieredWeapon = Item.Rocket;
		ai.onCooldown = true;
		ai.cooldownTimer = 5f;
		ai.currItem = Item.Rocket;
		host.Do("frames 1");
		Assert.Equal(1, Play.Shots(ai.gameObject, "Rocket"));
		Assert.Equal(Item.NULL, ai.currItem);
		host.Do("wait 1.5");
		Target(new Vector3(0f, 0f, -100f), true);
		ai.tieredWeapon = Item.Rocket;
		ai.currItem = Item.RangARang;
		host.Do("frames 1");
		Assert.Equal(1, Play.Shots(ai.gameObject, "Rocket"));
		Assert.Equal(0, Play.Shots(ai.gameObject, "RangARang"));
		Assert.Equal(Item.RangARang, ai.currItem);
	}

	// Three leaves (one from the leaf box, two lying about: an AI kart took the third), then banked: 300 points, Tier 2,
	// and the weapon's cooldown over at once.
	[Fact]
	public void LeavesBankedIntoPointsAndNextTier ()
	{
		Host host = Race("Item_BoomBang");
		KartStatus status = Player.GetComponent<KartStatus>();
		Vector3 start = Player.transform.position;
		host.Do("tap Use Preselected Weapon");
		Onto(host, Player, "ItemSpawner1");
		for (int i = 0; i < 2; i++) {
			Onto(host, Player, "Health Leaf");
			Player.transform.position = start;
			host.Do("frames 2");
		}
		Assert.Equal(3, status.GetCurrentLeaves());
		Assert.True(Play.HudOn("Leaves_3"));
		Onto(host, Player, "Bank");
		Assert.Equal(0, status.GetCurrentLeaves());
		Assert.Equal(300, status.GetCurrentPoints());
		Assert.True(Play.HudOn("Points_30"));
		Assert.Equal(ItemTier.Tier2, Items.tieredWeaponTier);
		Assert.True(Play.HudOn("WTN_2"));
		Assert.False(Items.onCooldown);
	}

	// KartItemsController: a box's item is taken only into empty hands (the box is emptied either way).
	[Fact]
	public void Rule_PickupHeldOnlyWhenHandsEmpty ()
	{
		Host host = Race("Item_BoomBang");
		Play.Get<ItemSpawner>("ItemSpawner2").currentItem = Item.Hammer;
		Play.Get<ItemSpawner>("ItemSpawner3").currentItem = Item.Flamethrower;
		Onto(host, Player, "ItemSpawner2");
		Onto(host, Player, "ItemSpawner3");
		Assert.Equal(Item.Hammer, Items.CurrentItem);
		Assert.Equal(Item.NULL, Play.Get<ItemSpawner>("ItemSpawner3").GetItem());
	}

	[Fact]
	public void Rule_CooldownEndsThenWeaponFiresAgain ()
	{
		Host host = Race("Item_BoomBang");
		host.Do("tap Use Preselected Weapon", "wait 29");
		Assert.True(Items.onCooldown);
		host.Do("wait 1.5");
		Assert.False(Items.onCooldown);
		Assert.True(Play.HudOn("CoolDown_Ready"));
		host.Do("tap Use Preselected Weapon");
		Assert.NotNull(GameObject.Find("Rocket"));
	}

	// A shield keeps its kart from blasts while it lasts (Tier 1: 5 s), then clears shieldEnabled and goes.
	[Fact]
	public void Rule_ShieldBlocksHitsUntilItEnds ()
	{
		Host host = Race("Item_Shield");
		KartStatus status = Player.GetComponent<KartStatus>();
		host.Do("tap Use Preselected Weapon");
		Mine(host);
		Assert.Equal(3, status.GetHits());
		host.Do("wait 3");
		Assert.False(Items.shieldEnabled);
		Assert.Null(GameObject.Find("Shield"));
		Mine(host);
		Assert.Equal(2, status.GetHits());
	}

	// AIKart1's acid rain falls 98.4 units ahead of it, on the player's kart: with its shield up the kart takes no hit.
	[Fact]
	public void Rule_ShieldKeepsAcidRainOff ()
	{
		Host host = Play.OfflineRace(item: "Item_Shield");
		RacingAI ai = Target(new Vector3(0f, 0f, -98.4f));
		KartStatus status = Player.GetComponent<KartStatus>();
		host.Do("tap Use Preselected Weapon");
		GameObject rain = (GameObject)Object.Instantiate(Items.Items.AcidRain, ai.transform.position, Quaternion.identity);
		rain.GetComponent<AcidRain>().Initialize(ai.gameObject, ItemTier.Tier1);
		host.Do("wait 2");
		Assert.True(status.GetHits() == 3 && status.GetLives() == 3);
	}

	// Each "Item"-tagged thing that touches a shield uses up one of its hits (Tier 1: one), then it pops.
	[Fact]
	public void Rule_ShieldPopsOnTheItemsItTakes ()
	{
		Host host = Play.OfflineRace(item: "Item_Shield");
		RacingAI ai = Target(new Vector3(0f, 0f, 60f));
		ai.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
		host.Do("tap Use Preselected Weapon");
		GameObject rocket = (GameObject)Object.Instantiate(Items.Items.Rocket, ai.SpawnPoint.position, ai.SpawnPoint.rotation);
		rocket.GetComponent<Projectile>().Initialize(ai.gameObject, ItemTier.Tier1);
		host.Do("wait 0.5");
		Assert.False(Items.shieldEnabled);
		Assert.Null(GameObject.Find("Shield"));
	}

	// A Tier 1 freeze blast from another racer: the kart drives at 0.3 of its speed for 3 seconds.
	[Fact]
	public void Rule_FreezeSlowsKartUntilItWearsOff ()
	{
		Host host = Race("Item_BoomBang");
		RacingAI ai = Target(new Vector3(0f, 0f, 20f));
		KartMotionController motion = Play.Get<KartMotionController>("Player");
		float speed = motion.UF_KartSpeed;
		GameObject blast = (GameObject)Object.Instantiate(Items.Items.FreezeBlast, ai.FlamethrowerPoint.position, ai.transform.rotation);
		blast.GetComponent<FreezeBlast>().Initialize(ai.gameObject, ItemTier.Tier1);
		host.Do("wait 2.5");
		Assert.Equal(speed * 0.3f, motion.UF_KartSpeed);
		host.Do("wait 1");
		Assert.Equal(speed, motion.UF_KartSpeed);
	}

	// A Tier 2 pulse also puts the tiered weapon of every racer who held an item on cooldown.
	[Fact]
	public void Rule_ItemPulseTier2PutsWeaponsOnCooldown ()
	{
		Host host = Play.OfflineRace(item: "Item_ItemPulse");
		RacingAI ai = Target(new Vector3(0f, 0f, 40f));
		ai.currItem = Item.Rocket;
		Items.tieredWeaponTier = ItemTier.Tier2;
		host.Do("tap Use Preselected Weapon");
		Assert.Equal(Item.NULL, ai.currItem);
		Assert.True(ai.onCooldown);
	}

	// ItemSpawner: a leaf spawner adds ten seconds each time it fills, so its second leaf comes 15 s after the first
	// is taken, not 5.
	[Fact]
	public void Rule_LeafSpawnerFillsAgainAfterFifteenSeconds ()
	{
		Host host = Race("Item_BoomBang");
		ItemSpawner leaves = Play.Get<ItemSpawner>("ItemSpawner1");
		Onto(host, Player, "ItemSpawner1");
		host.Do("wait 6");
		Assert.Equal(Item.NULL, leaves.GetItem());
		host.Do("wait 10");
		Assert.Equal(Item.Leaf, leaves.GetItem());
		Assert.NotNull(leaves.transform.FindChild("LeafItem"));
	}
}

// The online race (the Cave's headlights included) and OnlineKartStatus's rules, played by two or three
// players of one process: Hosty (player 1 of the process, online player number 0) and Guest (player 2, number 1), and
// Third (player 3, number 2) when asked for.
using System.Linq;
using UnityEngine;
using Xunit;

static class Online
{
	// Hosty's server on the stage (Skyscraper, Graveyard or Cave), joined by Guest (and Third), through the lobby and the
	// loadout (Hosty: Kathy, Buggy, Acid Rain; Guest: Greg, LowTank, Hammer; Third: Granny, BoxTank, Shield) into the
	// online level, in the countdown's first frames. The current player is Hosty.
	public static Host Race (string stage = "Skyscraper", bool third = false)
	{
		Host host = new Host();
		host.Do("seed 1", "click Start_Play", "click SP_Multi", "click Online_Host", "type PlayerName Hosty",
			"type ServerName Room1", "press " + stage, "press Create Server", "frames 2");
		Join(host, 2, "Guest");
		if (third) Join(host, 3, "Third");
		host.Do("peer 1", "frames 2", "press Start Small Game", "frames 3");
		Loadout(host, 1, "Kathy", "Buggy", "Item_AcidRain");
		Loadout(host, 2, "Greg", "LowTank", "Item_Hammer");
		if (third) Loadout(host, 3, "Granny", "BoxTank", "Item_Shield");
		host.Do("peer 1", "frames 2", "press Start Game");
		return host;
	}

	static void Join (Host host, int peer, string name)
	{
		host.Do("peer " + peer, "click Start_Play", "click SP_Multi", "click Online_Join", "type PlayerName " + name, "frames 2",
			"press Room1", "press Join Server", "frames 3");
	}

	static void Loadout (Host host, int peer, string koala, string kart, string item)
	{
		host.Do("peer " + peer, "click " + koala, "click Char_Next", "click " + kart, "click Kart_Next", "click " + item,
			"click Item_Next", "frames 2");
	}

	// Player number n's kart (its "Kart"-tagged Player) on the current player's machine: its own or the remote copy.
	public static GameObject Kart (int n)
	{
		return GameObject.FindGameObjectsWithTag("Kart").FirstOrDefault(k => k.GetComponent<OnlineKartController>().playerNumber == n);
	}

	public static OnlineKartStatus Status (int n)
	{
		return Kart(n).GetComponent<OnlineKartStatus>();
	}

	// Moves player number n's kart on its owner's machine (the others see it through the network) and runs three frames.
	public static void Place (Host host, int n, Vector3 position)
	{
		host.Do("peer " + (n + 1));
		Kart(n).transform.position = position;
		host.Do("frames 3");
	}

	// Player number n's kart falls below the blast line, as off the level's edge, times times.
	public static void Fall (Host host, int n, int times)
	{
		host.Do("peer " + (n + 1));
		for (int i = 0; i < times; i++) {
			Vector3 p = Kart(n).transform.position;
			Place(host, n, new Vector3(p.x, -10f, p.z));
		}
	}

	// Runs the check on the machine of each player named.
	public static void OnEach (Host host, System.Action check, params int[] peers)
	{
		foreach (int peer in peers) {
			host.Do("peer " + peer);
			check();
		}
	}

	public static bool Box (Host host, string text)
	{
		return host.current.gui.Any(r => r.kind == "Box" && r.text == text);
	}
}

public class OnlineRaceTests
{
	[Fact]
	public void CountdownOnceTheHostIsThere_KartsStart_LastKartWins ()
	{
		Host host = Online.Race();
		host.Do("frames 1");
		Online.OnEach(host, () => Assert.True(Online.Box(host, "5")), 1, 2);
		host.Do("wait 6");
		Online.OnEach(host, () => Assert.True(Online.Kart(0).GetComponent<OnlineKartController>().hasStarted &&
			Online.Kart(1).GetComponent<OnlineKartController>().hasStarted), 1, 2);
		Online.Fall(host, 1, 3);
		host.Do("frames 3");
		Online.OnEach(host, () => Assert.True(Online.Box(host, "Hosty Won!") && Play.Get<AudioSource>("voices").clip.name == "on_win_kathy"), 1);
		Online.OnEach(host, () => Assert.True(Online.Box(host, "Hosty Won!") && Play.Get<AudioSource>("voices").clip.name == "on_lose_hippie"), 2);
	}

	// Hosty (Kathy) starts at player 0's start point facing along its 90 degrees' turn, +x.
	[Fact]
	public void KartFacesItsStartRotation ()
	{
		Host host = Online.Race();
		host.Do("frames 1");
		Assert.True(Vector3.Distance(Online.Kart(0).transform.forward, Vector3.right) < 0.01f);
	}

	[Fact]
	public void DrivingIsSeenOnTheOtherMachine ()
	{
		Host host = Online.Race();
		host.Do("wait 6", "peer 2");
		Vector3 start = Online.Kart(1).transform.position;
		host.Do("hold Accelerate", "hold Turn Kart", "wait 1");
		Vector3 facing = Online.Kart(1).transform.forward;
		host.Do("peer 1");
		Assert.True(Vector3.Distance(Online.Kart(1).transform.position, start) > 10f);
		Assert.True(Vector3.Angle(Online.Kart(1).transform.forward, facing) < 5f);
		Assert.Equal("LowTank_NormalTurn_Right", Online.Kart(1).GetComponentInChildren<Animation>().playingClip);
	}

	// Guest's kart runs into the second item spawner, which holds an acid rain (seed 1).
	[Fact]
	public void PickupIsHeldAndUsedOnBothMachines ()
	{
		Host host = Online.Race();
		host.Do("frames 2");
		Online.Place(host, 1, GameObject.Find("ItemSpawner2").transform.position - Vector3.up);
		host.Do("frames 1");	// Hosty's copy of the kart moves to the position sent a frame after it arrives
		Online.OnEach(host, () => Assert.True(Online.Kart(1).GetComponent<OnlineKartItemsController>().CurrentItem == Item.AcidRain &&
			GameObject.Find("ItemSpawner2").transform.childCount == 0), 1, 2);
		host.Do("peer 2", "tap Use Found Weapon", "frames 2");
		Online.OnEach(host, () => Assert.True(Online.Kart(1).GetComponent<OnlineKartItemsController>().CurrentItem == Item.NULL &&
			GameObject.Find("AcidRain") != null), 1, 2);
	}

	// With three players the third item spawner holds a freeze blast (seed 1); the name the host sends must give
	// it back on every machine.
	[Fact]
	public void FreezeBlastBoxGivesTheGuestItsPickup_HeldAndUsedOnEveryMachine ()
	{
		Host host = Online.Race(third: true);
		host.Do("frames 2");
		Online.Place(host, 1, GameObject.Find("ItemSpawner3").transform.position - Vector3.up);
		Online.OnEach(host, () => Assert.Equal(Item.FreezeBlast, Online.Kart(1).GetComponent<OnlineKartItemsController>().CurrentItem), 1, 3, 2);
		Assert.True(Play.HudOn("Pickup_FreezeBlast"));
		host.Do("peer 2", "tap Use Found Weapon", "frames 2");
		Online.OnEach(host, () => Assert.True(Online.Kart(1).GetComponent<OnlineKartItemsController>().CurrentItem == Item.NULL &&
			GameObject.Find("FreezeBlast") != null), 1, 2, 3);
	}

	// Third's kart, its shield up, waits on the ground where Hosty's acid rain falls: while the shield lasts it takes no hit.
	[Fact]
	public void ShieldedKartUnderAcidRainTakesNoHits ()
	{
		Host host = Online.Race(third: true);
		host.Do("wait 6", "peer 1");
		Transform hosty = Online.Kart(0).transform;
		Vector3 rain = hosty.position + hosty.forward * 124f;
		Online.Place(host, 2, new Vector3(rain.x, GameObject.Find("ItemSpawner1").transform.position.y - 1f, rain.z));
		host.Do("peer 3", "tap Use Preselected Weapon", "peer 1", "tap Use Preselected Weapon", "wait 2");
		Online.OnEach(host, () => Assert.True(Online.Status(2).GetHits() == 3 && Online.Status(2).GetLives() == 3), 1, 2, 3);
	}

	// Guest's hammer, its tiered weapon, hits Hosty's kart put in front of it.
	[Fact]
	public void HudShowsTheSameHitsOnBothMachines ()
	{
		Host host = Online.Race();
		host.Do("wait 6", "peer 2");
		Transform guest = Online.Kart(1).transform;
		Online.Place(host, 0, guest.position + guest.forward * 7f);
		host.Do("peer 2", "tap Use Preselected Weapon", "frames 3", "peer 1");
		Assert.True(Play.HudOn("HP_2") && !Play.HudOn("HP_3"));
		host.Do("peer 2");
		Assert.Equal("eh2", Play.Get<GUITexture>("Enemy1").texture.name);
		Assert.True(Play.HudOn("Kathy1") && Play.HudOn("Buggy1") && Play.HudOn("LiveGreen3_Enemy1"));
		Assert.True(Play.HudOn("Tiered_Hammer") && !Play.HudOn("Tiered_AcidRain"));
	}

	[Fact]
	public void EscapePausesThatMachineOnly_DisconnectLeavesForTheMenu ()
	{
		Host host = Online.Race();
		host.Do("peer 2", "tap escape", "frames 1");
		Assert.True(host.Shows("Resume") && Time.timeScale == 0f);
		host.Do("peer 1");
		Assert.Equal(1f, Time.timeScale);
		Vector3 hosty = Online.Kart(0).transform.position;
		host.Do("peer 2", "frames 2");
		Assert.True(Vector3.Distance(Online.Kart(0).transform.position, hosty) < 1f);	// the paused machine still shows Hosty's kart
		host.Do("press Disconnect");
		Assert.True(host.Shows("Are you sure?"));
		host.Do("press Yes");
		Assert.Equal("MenuScreens", host.current.LevelName);
	}

	// With two players the game would end in the same frame, so a third one plays on.
	[Fact]
	public void TheEliminatedPlayerAloneIsTold_ItsKartLeavesEveryMachine ()
	{
		Host host = Online.Race(third: true);
		host.Do("wait 6");
		Online.Fall(host, 1, 3);
		host.Do("frames 2");
		Online.OnEach(host, () => Assert.True(Online.Kart(1) == null && !host.Shows("Won!")), 1, 2, 3);
		Online.OnEach(host, () => Assert.False(host.Shows("You've been eliminated")), 1, 3);
		host.Do("peer 2");
		Assert.True(host.Shows("You've been eliminated, but the game's still going!\nPlayers in Play: 2"));
	}

	[Fact]
	public void OnlineCave_EachPlayersKartHasItsHeadlightOn ()
	{
		Host host = Online.Race("Cave");
		host.Do("frames 1");
		Assert.Equal("ONLINECaveLevel", host.current.LevelName);
		Online.OnEach(host, () => Assert.True(Online.Kart(0).transform.Find("KartModel/headlight").GetComponent<Light>().enabled), 1);
		Online.OnEach(host, () => Assert.True(Online.Kart(1).transform.Find("KartModel/headlight").GetComponent<Light>().enabled), 2);
	}
}

// The rules of OnlineKartStatus: every machine counts the same hits, lives, leaves and points.
public class OnlineKartStatusTests
{
	// Hosty's acid rain, its tiered weapon, falls 124 units ahead of it once the 3 s to aim it are over, where Guest's
	// kart waits on the ground.
	[Fact]
	public void ThreeHitsCostALife_AndRespawn_OnEveryMachine ()
	{
		Host host = Online.Race();
		host.Do("wait 6", "peer 2");
		Vector3 start = Online.Kart(1).transform.position;
		host.Do("peer 1");
		Transform hosty = Online.Kart(0).transform;
		Vector3 rain = hosty.position + hosty.forward * 124f;
		Online.Place(host, 1, new Vector3(rain.x, GameObject.Find("ItemSpawner1").transform.position.y - 1f, rain.z));
		host.Do("peer 1", "tap Use Preselected Weapon", "wait 4");
		Online.OnEach(host, () => Assert.True(Online.Status(1).GetHits() == 2 && Online.Status(1).GetLives() == 3), 1, 2);
		host.Do("wait 2");
		Online.OnEach(host, () => Assert.True(Online.Status(1).GetHits() == 3 && Online.Status(1).GetLives() == 2 &&
			Vector3.Distance(Online.Kart(1).transform.position, start) < 1f), 1, 2);
	}

	// Hosty's kart runs through the three loose leaves, then into the bank.
	[Fact]
	public void LeavesAndBankedPoints_AndTheTierTheyBuy_AreTheSameOnEveryMachine ()
	{
		Host host = Online.Race();
		host.Do("wait 6", "peer 1");
		for (int i = 0; i < 3; i++) {
			Vector3 leaf = GameObject.Find("Health Leaf").transform.position;
			Online.Place(host, 0, leaf - Vector3.up);
			Online.Place(host, 0, leaf + new Vector3(0f, 0f, 20f));
			host.Do("peer 1");
		}
		Online.OnEach(host, () => Assert.Equal(3, Online.Status(0).GetCurrentLeaves()), 1, 2);
		Online.Place(host, 0, GameObject.Find("Bank").transform.position);
		Online.OnEach(host, () => Assert.True(Online.Status(0).GetCurrentLeaves() == 0 && Online.Status(0).GetCurrentPoints() == 300 &&
			Online.Kart(0).GetComponent<OnlineKartItemsController>().tieredWeaponTier == ItemTier.Tier2), 1, 2);
	}
}

// The online AI kart (no menu makes one today) in the countdown of an online race: the same scene object on each
// machine, so its NetworkView is the host's on both, armed with the players' item prefabs.
public class OnlineAITests
{
	static OnlineAI[] Bots (Host host, Vector3 place)
	{
		OnlineAI[] bots = new OnlineAI[2];
		for (int peer = 1; peer <= 2; peer++) {
			host.Do("peer " + peer);
			OnlineKartItemsController.ItemObjects arms = Online.Kart(0).GetComponent<OnlineKartItemsController>().Items;
			GameObject kart = new GameObject("OnlineAIKart");
			kart.tag = "AI";
			kart.transform.position = place;
			kart.AddComponent<Rigidbody>();
			kart.AddComponent<BoxCollider>();
			kart.AddComponent<NavMeshAgent>();
			kart.AddComponent<NetworkView>();
			foreach (string name in new[] {"SpawnPoint", "MineSpawnPoint", "FlamethrowerPoint", "ProjectileSpawnPoint"}) {
				Transform point = new GameObject(name).transform;
				point.parent = kart.transform;
				point.localPosition = new Vector3(0f, 1.5f, name == "MineSpawnPoint" ? -4f : 8f);
			}
			OnlineAI ai = bots[peer - 1] = kart.AddComponent<OnlineAI>();
			ai.Rocket = arms.Rocket;
			ai.RangARang = arms.RangARang;
			ai.Caltrops = arms.Caltrops;
			ai.Mine = arms.Mine;
			ai.hitEffect = ai.Explosion = Online.Kart(0).GetComponent<OnlineKartController>().Explosion;
		}
		host.Do("peer 1", "frames 1");
		return bots;
	}

	// The bot 400 units behind Hosty's kart, away from everything else.
	static Vector3 Aside (Host host)
	{
		host.Do("peer 1");
		return Online.Kart(0).transform.position + new Vector3(0f, 1f, -400f);
	}

	// The host's bot uses the boomerang it holds: the other machine's bot throws it, and no rocket with it.
	[Fact]
	public void HeldBoomerangIsThrownOnTheOtherMachine_WithoutARocket ()
	{
		Host host = Online.Race();
		OnlineAI[] bots = Bots(host, Aside(host));
		bots[0].currItem = bots[1].currItem = Item.RangARang;
		bots[0].gameObject.SendMessage("UseItem");
		host.Do("frames 2", "peer 2");
		Assert.Equal(1, Play.Shots(bots[1].gameObject, "RangARang"));
		Assert.Equal(0, Play.Shots(bots[1].gameObject, "Rocket"));
	}

	// A started bot's last hit of its last life takes it out of the race.
	[Fact]
	public void BotOutOfLivesLeavesTheRace ()
	{
		Host host = Online.Race();
		OnlineAI[] bots = Bots(host, Aside(host));
		bots[0].hasStarted = true;
		bots[0].lives = 1;
		bots[0].hits = 1;
		bots[0].Hit();
		host.Do("frames 2");
		Assert.Null(GameObject.Find("OnlineAIKart"));
	}

	// A started bot holding caltrops drops them once: its hands are empty and the other machine has the caltrops.
	[Fact]
	public void HeldCaltropsAreDroppedOnce ()
	{
		Host host = Online.Race();
		OnlineAI[] bots = Bots(host, Aside(host));
		bots[0].hasStarted = true;
		bots[0].currItem = Item.Caltrops;
		host.Do("frames 3");
		Assert.Equal(Item.NULL, bots[0].currItem);
		host.Do("peer 2");
		Assert.NotNull(GameObject.Find("Caltrops"));
	}

	// A started bot with an item box 50 units ahead sees no wall there.
	[Fact]
	public void StartedBotSeesNoWallInAnItemBoxAhead ()
	{
		Host host = Online.Race();
		Vector3 box = GameObject.Find("ItemSpawner2").transform.position, away = box - Online.Kart(0).transform.position;
		away = new Vector3(away.x, 0f, away.z).normalized;
		OnlineAI[] bots = Bots(host, box + away * 50f);
		bots[0].transform.rotation = Quaternion.LookRotation(-away);
		bots[0].hasStarted = true;
		host.Do("frames 1");
		Assert.False(bots[0].wallSeen);
	}

	// Guest's kart (the last the bot looks at) 50 units behind a started bot is out of its rocket's range; turned round,
	// the bot has it in range.
	[Fact]
	public void KartBehindTheBotIsOutOfRange_AheadInRange ()
	{
		Host host = Online.Race();
		host.Do("frames 2");
		Transform guest = Online.Kart(1).transform;
		OnlineAI[] bots = Bots(host, guest.position + guest.forward * 50f + Vector3.up);
		bots[0].transform.rotation = guest.rotation;
		bots[0].hasStarted = true;
		host.Do("frames 1");
		Assert.False(bots[0].enemyInRange);
		bots[0].transform.rotation = guest.rotation * Quaternion.Euler(0f, 180f, 0f);
		host.Do("frames 1");
		Assert.True(bots[0].enemyInRange);
	}

	// Guest's kart empties the second item box; the host's bot driven onto it then heads for a box that holds an item.
	[Fact]
	public void BotAtAnEmptyBoxHeadsForAFullOne ()
	{
		Host host = Online.Race();
		OnlineAI[] bots = Bots(host, Aside(host));
		Vector3 box = GameObject.Find("ItemSpawner2").transform.position;
		Online.Place(host, 1, box - Vector3.up);
		Online.Place(host, 1, box + new Vector3(0f, 0f, 60f));
		host.Do("peer 1");
		bots[0].transform.position = box;
		host.Do("frames 2");
		Assert.NotEqual("ItemSpawner2", bots[0].closestItemSpawn.name);
		Assert.NotEqual(Item.NULL, bots[0].closestItemSpawn.GetComponent<OnlineItemSpawner>().GetItem());
	}
}

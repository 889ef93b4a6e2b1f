// The online race (jobs J44-J48, J50, issue 7's Cave headlights) and OnlineKartStatus's rules, played by two or three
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
	public void J44_CountdownOnceTheHostIsThere_KartsStart_LastKartWins ()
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

	[Fact]
	public void J45_DrivingIsSeenOnTheOtherMachine ()
	{
		Host host = Online.Race();
		host.Do("wait 6", "peer 2");
		Vector3 start = Online.Kart(1).transform.position;
		host.Do("hold Accelerate", "hold Turn Kart", "wait 1", "peer 1");
		Assert.True(Vector3.Distance(Online.Kart(1).transform.position, start) > 10f);
		Assert.Equal("LowTank_NormalTurn_Right", Online.Kart(1).GetComponentInChildren<Animation>().playingClip);
	}

	// Guest's kart runs into the second item spawner, which holds an acid rain (seed 1).
	[Fact]
	public void J46_PickupIsHeldAndUsedOnBothMachines ()
	{
		Host host = Online.Race();
		host.Do("frames 2");
		Online.Place(host, 1, GameObject.Find("ItemSpawner2").transform.position - Vector3.up);
		Online.OnEach(host, () => Assert.True(Online.Kart(1).GetComponent<OnlineKartItemsController>().CurrentItem == Item.AcidRain &&
			GameObject.Find("ItemSpawner2").transform.childCount == 0), 1, 2);
		host.Do("peer 2", "tap Use Found Weapon", "frames 2");
		Online.OnEach(host, () => Assert.True(Online.Kart(1).GetComponent<OnlineKartItemsController>().CurrentItem == Item.NULL &&
			GameObject.Find("AcidRain") != null), 1, 2);
	}

	// Issue 12: with three players the third item spawner holds a freeze blast (seed 1); the name the host sends must give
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

	// Guest's hammer, its tiered weapon, hits Hosty's kart put in front of it.
	[Fact]
	public void J47_HudShowsTheSameHitsOnBothMachines ()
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
	public void J48_EscapePausesThatMachineOnly_DisconnectLeavesForTheMenu ()
	{
		Host host = Online.Race();
		host.Do("peer 2", "tap escape", "frames 1");
		Assert.True(host.Shows("Resume") && Time.timeScale == 0f);
		host.Do("peer 1");
		Assert.Equal(1f, Time.timeScale);
		host.Do("peer 2", "press Disconnect");
		Assert.True(host.Shows("Are you sure?"));
		host.Do("press Yes");
		Assert.Equal("MenuScreens", host.current.LevelName);
	}

	// With two players the game would end in the same frame, so a third one plays on.
	[Fact]
	public void J50_TheEliminatedPlayerAloneIsTold_ItsKartLeavesEveryMachine ()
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
	public void Issue7_OnlineCave_EachPlayersKartHasItsHeadlightOn ()
	{
		Host host = Online.Race("Cave");
		host.Do("frames 1");
		Assert.Equal("ONLINECaveLevel", host.current.LevelName);
		Online.OnEach(host, () => Assert.True(Online.Kart(0).transform.Find("KartModel/headlight").GetComponent<Light>().enabled), 1);
		Online.OnEach(host, () => Assert.True(Online.Kart(1).transform.Find("KartModel/headlight").GetComponent<Light>().enabled), 2);
	}
}

// Issue 8's rules of OnlineKartStatus: every machine counts the same hits, lives, leaves and points.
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

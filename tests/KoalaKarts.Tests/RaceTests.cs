// The offline race and the rules it rests on: KartStatus, pause, the blast line, the AI's flames
// and weapon tiers.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Shared helpers for the race tests. Each one finds its objects by name in the scene the host has
/// loaded, so a test must load a race or the Tutorial before using them.
/// </summary>
static class RaceKit
{
	/// <summary>
	/// Looked up again on every access, so it reads null once the player's kart is destroyed; the
	/// win and lose tests check for that.
	/// </summary>
	public static GameObject Player { get { return GameObject.Find("Player"); } }
	public static KartStatus Status { get { return Play.Get<KartStatus>("Player"); } }
	public static AudioSource Voices { get { return Play.Get<OfflineController>("GameController").voices; } }

	/// <summary>
	/// The tests pass 1 to 5, which gives the names "AIKart1" to "AIKart5".
	/// </summary>
	public static RacingAI AI (int n)
	{
		return Play.Get<RacingAI>("AIKart" + n);
	}

	// The menus clicked through to an offline race, whose countdown then begins.
	public static Host Menus (string koala = "Kathy", string kart = "Buggy", string stage = "Stage_Skyscraper")
	{
		Host host = new Host();
		// These are the same clicks as Play.OfflineRace, but without its "wait 6", boomerang
		// clean-up and respawn, so the caller sees the countdown from its first digit. The weapon
		// choice is always Item_BoomBang.
		host.Do("seed 1", "click Start_Play", "click SP_Single", "click " + koala, "click Char_Next", "click " + kart, "click Kart_Next",
			"click Item_BoomBang", "click Item_Next", "click " + stage, "click Stage_Next");
		return host;
	}

	// A started race whose AI karts stand still (OfflineController starts them once only), so that the test alone acts.
	public static Host Calm ()
	{
		Host host = Play.OfflineRace();
		// Setting hasStarted back to false only keeps the karts still because OfflineController
		// starts them once. A later countdown tick would not restart them.
		for (int i = 1; i <= 5; i++) Hold(AI(i), true);
		return host;
	}

	/// <summary>
	/// With still true, the kart's start flag and NavMeshAgent are switched off. With still false,
	/// both are switched back on. The velocity is zeroed in either case, so a released kart starts
	/// from rest.
	/// </summary>
	public static void Hold (RacingAI ai, bool still)
	{
		ai.hasStarted = !still;
		ai.GetComponent<NavMeshAgent>().enabled = !still;
		ai.rigidbody.velocity = Vector3.zero;
	}

	// An AI kart's caltrops dropped under the player's kart: its trigger hits the kart (KartItemsController).
	public static void Spike (Host host)
	{
		// The trap uses AI kart 1's own Caltrops prefab and is placed at the player's kart. The
		// tests count each call as one hit on the player.
		GameObject trap = (GameObject)Object.Instantiate(AI(1).Caltrops, Player.transform.position, Quaternion.identity);
		trap.name = "Caltrops";
		// AIKart1 is passed as the sender at Tier1, so the trap counts as an enemy's item.
		trap.GetComponent<Caltrops>().Initialize(GameObject.Find("AIKart1"), ItemTier.Tier1);
		// Two frames give the trigger time to register the overlap before the caller asserts.
		host.Do("frames 2");
	}

	/// <summary>
	/// This needs an exact match, unlike Play.Shows, which uses Contains. That way a countdown
	/// digit such as "4" is not found inside some other text.
	/// </summary>
	public static bool Box (Host host, string text)
	{
		return host.current.gui.Any(r => r.text == text);
	}

	/// <summary>
	/// Height is dropped, so only ground distance counts. For example, (0,0,0) and (3,10,4) give 5.
	/// </summary>
	public static float Flat (Vector3 a, Vector3 b)
	{
		return Vector3.Distance(new Vector3(a.x, 0f, a.z), new Vector3(b.x, 0f, b.z));
	}
}

public class OfflineRaceTests
{
	[Fact]
	public void CountdownThenTheChosenKartStarts ()
	{
		// A different koala, kart and stage from the defaults, so the checks below show that the
		// menu choices reach the race.
		Host host = RaceKit.Menus("Granny", "LowTank", "Stage_Cave");
		Assert.True(RaceKit.Box(host, "5"));
		// The countdown starts at "5" right after the menus, and 1.5 seconds later it shows "4".
		host.Do("wait 1.5");
		Assert.True(RaceKit.Box(host, "4"));
		Assert.False(Play.Get<KartController>("Player").hasStarted);
		// 5.5 seconds after the menus the countdown is over: no "1" box is left, and both the
		// player's kart and the AI karts have started.
		host.Do("wait 4");
		Assert.False(RaceKit.Box(host, "1"));
		Assert.True(Play.Get<KartController>("Player").hasStarted);
		Assert.True(RaceKit.AI(3).hasStarted);
		Transform kart = GameObject.Find("PlayerKart").transform, model = kart.Find("Player/KartModel");
		// The spawn point on Stage_Cave is checked to within one unit.
		Assert.True(Vector3.Distance(new Vector3(-360.57f, 1954.37f, -223.75f), kart.position) < 1f);
		Assert.NotNull(model.Find("LowTank"));
		Assert.NotNull(model.Find("Granny"));
		Assert.Equal(Character.Granny, RaceKit.Status.character);
		Assert.True(model.Find("headlight").GetComponent<Light>().enabled);
		Assert.Equal("on_start_granny", RaceKit.Voices.clip.name);
		Assert.True(RaceKit.Voices.isPlaying);
	}

	[Fact]
	public void LastAIKartOut_YouWinAndTheWinLine ()
	{
		Host host = RaceKit.Calm();
		// Each AI kart is left with one life, one hit and no shield. The test expects Hit(null),
		// with no attacker, to knock it out, which ends the race in the player's favour.
		for (int i = 1; i <= 5; i++) {
			RacingAI ai = RaceKit.AI(i);
			ai.hasStarted = true;
			ai.shieldEnabled = false;
			ai.lives = 1;
			ai.hits = 1;
			ai.Hit(null);
		}
		host.Do("frames 3");
		Assert.True(host.Shows("You Win!"));
		// The player's kart is gone once the race ends.
		Assert.Null(RaceKit.Player);
		AudioSource voices = Play.Get<KoalaVoices>("voices").voices;
		Assert.Equal("on_win_kathy", voices.clip.name);
		Assert.True(voices.isPlaying);
		Assert.True(Play.HudOn("HP_0"));
		host.Do("press Main Menu");
		Assert.Equal("MenuScreens", host.current.LevelName);
	}

	[Fact]
	public void AcceleratorDrivesTheKartAndSpinsItsWheels ()
	{
		// The AI karts are held still so that nothing but the player's input moves the kart.
		Host host = RaceKit.Calm();
		Vector3 start = RaceKit.Player.transform.position;
		KartWheelGeomController geom = RaceKit.Player.GetComponent<KartWheelGeomController>();
		Quaternion wheel = geom.wheels[0].localRotation;
		host.Do("hold Accelerate", "wait 1", "tap Accelerate Keyboard");
		// The test expects the kart to start facing +z on this stage, and to move more than 10
		// units that way in one second.
		Assert.True(RaceKit.Player.transform.position.z - start.z > 10f);
		Assert.True(Quaternion.Angle(wheel, geom.wheels[0].localRotation) > 0.5f);
		Assert.True(geom.dirt[0].isPlaying);
	}

	[Fact]
	public void ToggleIntoHoverPutsTheWheelsAwayAndBack ()
	{
		Host host = RaceKit.Calm();
		KartTransformation shape = RaceKit.Player.GetComponent<KartTransformation>();
		GameObject wheel = RaceKit.Player.GetComponent<KartWheelGeomController>().wheels[0].gameObject;
		// 1.5 seconds is enough for the change of mode to finish. The wheels' GameObjects are
		// inactive while hovering.
		host.Do("tap Toggle Kart Mode", "wait 1.5");
		Assert.Equal(KartMode.Hovercraft, shape.Mode);
		Assert.False(wheel.active);
		Vector3 start = RaceKit.Player.transform.position;
		host.Do("hold Move Hoverkraft Forward", "wait 1", "release Move Hoverkraft Forward");
		Assert.True(RaceKit.Flat(start, RaceKit.Player.transform.position) > 5f);
		host.Do("tap Toggle Kart Mode", "wait 1.5");
		Assert.Equal(KartMode.Kart, shape.Mode);
		Assert.True(wheel.active);
	}

	// Hovering out of an AI kart's caltrops stops the kart for half a second (KartMotionController.Stop).
	[Fact]
	public void HoveringOutOfCaltropsStopsTheKart ()
	{
		Host host = RaceKit.Calm();
		host.Do("tap Toggle Kart Mode", "wait 1.5", "hold Move Hoverkraft Forward", "wait 1");
		// The kart is still moving forward in hover mode when the caltrops land under it.
		RaceKit.Spike(host);
		host.Do("wait 0.3");
		Vector3 stopped = RaceKit.Player.transform.position;
		host.Do("wait 0.2");
		// 0.3 to 0.5 seconds after the hit, the kart moves less than half a unit, so the stop
		// lasts until about half a second after the hit.
		Assert.True(RaceKit.Flat(stopped, RaceKit.Player.transform.position) < 0.5f);
		host.Do("wait 1");
		// Move Hoverkraft Forward is still held, so the kart drives on once the stop ends.
		Assert.True(RaceKit.Flat(stopped, RaceKit.Player.transform.position) > 10f);
	}

	[Fact]
	public void FallingBelowTheBlastLineCostsALifeAndPutsTheKartBack ()
	{
		Host host = RaceKit.Calm();
		Vector3 start = RaceKit.Player.transform.position;
		// The kart is dropped 100 units down and moved 30 units sideways on both axes, so the
		// return to the start point is measurable.
		RaceKit.Player.transform.position = start + new Vector3(30f, -100f, 30f);
		host.Do("frames 2");
		Assert.Equal(2, RaceKit.Status.GetLives());
		Assert.True(Vector3.Distance(start, RaceKit.Player.transform.position) < 1f);
		// Respawning starts a change back into kart mode.
		Assert.Equal(KartMode.TransitioningToKart, RaceKit.Player.GetComponent<KartTransformation>().Mode);
		host.Do("wait 2");
		// Two seconds later the count is still 2, so one fall costs exactly one life.
		Assert.Equal(2, RaceKit.Status.GetLives());
	}

	[Fact]
	public void TheCameraFollowsBehindAndAbove ()
	{
		Host host = RaceKit.Calm();
		// The kart is turning, so the camera is checked while it follows a changing heading.
		host.Do("hold Accelerate", "hold Turn Kart 1", "wait 2");
		Transform eye = GameObject.Find("Player Camera").transform, kart = RaceKit.Player.transform;
		Vector3 back = RaceKit.Player.GetComponent<KartMotionController>().m_RealRotation * Vector3.back;
		// The kart's own rotation gives its backward direction. The camera must sit more than 11
		// units along it, 11 to 13 units away on the ground, and 4 to 7 units higher.
		Assert.True(Vector3.Dot(eye.position - kart.position, back) > 11f);
		Assert.InRange(RaceKit.Flat(eye.position, kart.position), 11f, 13f);
		Assert.InRange(eye.position.y - kart.position.y, 4f, 7f);
	}

	[Fact]
	public void NineHitsTakeThreeLives_YouLoseAndTheLoseLine ()
	{
		Host host = RaceKit.Calm();
		Vector3 start = RaceKit.Player.transform.position;
		// The kart is driven away first, so being near the start afterwards can only come from a
		// respawn.
		host.Do("hold Accelerate", "wait 1", "release Accelerate");
		for (int i = 0; i < 3; i++) RaceKit.Spike(host);
		// Three hits cost one life (3 to 2), and the kart goes back to the start.
		Assert.Equal(2, RaceKit.Status.GetLives());
		Assert.Equal(3, RaceKit.Status.GetHits());
		Assert.True(Vector3.Distance(start, RaceKit.Player.transform.position) < 1f);
		// Six more hits take the last two lives.
		for (int i = 0; i < 6; i++) RaceKit.Spike(host);
		host.Do("frames 2");
		Assert.Null(RaceKit.Player);
		Assert.True(host.Shows("You Lose!"));
		AudioSource voices = Play.Get<KoalaVoices>("voices").voices;
		Assert.Equal("on_lose_kathy", voices.clip.name);
		Assert.True(voices.isPlaying);
	}

	[Fact]
	public void AIKartsRaceAndHitThePlayer ()
	{
		// Menus rather than Calm, so the AI karts run freely. 4.9 seconds is just before the
		// countdown ends.
		Host host = RaceKit.Menus();
		host.Do("wait 4.9");
		Vector3[] before = Enumerable.Range(1, 5).Select(i => RaceKit.AI(i).transform.position).ToArray();
		// The text printed during the next 4 seconds is kept, to look for the AI's hit line.
		string said = host.Do("wait 4");
		Assert.True(Enumerable.Range(1, 5).All(i => RaceKit.Flat(before[i - 1], RaceKit.AI(i).transform.position) > 20f));
		Assert.Contains("AI HIT SOMEONE", said);
	}

	[Fact]
	public void HudShowsDamageLeavesAndWeapon ()
	{
		Host host = RaceKit.Calm();
		// At the start, the HUD shows full damage and lives bars, the Tiered_Rocket weapon and
		// WTN_1. The hammer and the cooldown mark are hidden.
		Assert.True(Play.HudOn("HP_3") && Play.HudOn("LivesHad_3") && Play.HudOn("Tiered_Rocket") && Play.HudOn("WTN_1"));
		Assert.False(Play.HudOn("Tiered_Hammer") || Play.HudOn("CoolDown_0"));
		RaceKit.Spike(host);
		Assert.True(Play.HudOn("HP_2"));
		Assert.False(Play.HudOn("HP_3"));
		Vector3 start = RaceKit.Player.transform.position;
		// The kart is moved onto the leaf for two frames so it can be picked up. It then goes back
		// to the start before the HUD is read.
		RaceKit.Player.transform.position = GameObject.Find("Health Leaf").transform.position;
		host.Do("frames 2");
		RaceKit.Player.transform.position = start;
		host.Do("frames 2");
		Assert.True(Play.HudOn("Leaves_1"));
	}

	[Fact]
	public void PauseStopsTimeAndTheAI_ResumeGoesOn ()
	{
		// OfflineRace rather than Calm, so the AI karts are moving and a pause is visible in their
		// positions.
		Host host = Play.OfflineRace();
		host.Do("tap Pause", "frames 1");
		Vector3 ai = RaceKit.AI(2).transform.position;
		host.Do("wait 1");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(RaceKit.AI(2).isPaused);
		// The position is compared exactly, so the AI kart must not move at all while paused.
		Assert.Equal(ai, RaceKit.AI(2).transform.position);
		host.Do("press Resume");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(RaceKit.AI(2).isPaused);
		host.Do("wait 1");
		Assert.NotEqual(ai, RaceKit.AI(2).transform.position);
	}

	[Fact]
	public void DrivingIntoThePoolTurnsTheCameraUnderwater ()
	{
		Host host = RaceKit.Calm();
		Assert.False(GameObject.Find("WaterOverlay") != null);
		// Four seconds of driving forward from the start reach the pool.
		host.Do("hold Accelerate", "wait 4");
		Assert.True(GameObject.Find("WaterOverlay") != null);
		// The fog density is compared to three decimal places.
		Assert.Equal(0.03f, RenderSettings.fogDensity, 3);
		host.Do("wait 3");	// on through the pool's far side: the camera leaves the water
		Assert.False(GameObject.Find("WaterOverlay") != null);
		Assert.Equal(0f, RenderSettings.fogDensity);
	}

	[Fact]
	public void TheBankTravelsItsWayPoints ()
	{
		Host host = RaceKit.Calm();
		Vector3 bank = GameObject.Find("Bank").transform.position;
		host.Do("wait 1");
		// The Bank moves 15 to 25 ground units in one second, which shows it is moving along its
		// way points.
		Assert.InRange(RaceKit.Flat(bank, GameObject.Find("Bank").transform.position), 15f, 25f);
	}

	[Fact]
	public void TutorialPromptsFollowEachKeyInTurn ()
	{
		Host host = new Host();
		host.Do("load Tutorial", "frames 1");
		string[] prompts = {"accelerate", "brake", "turnLeft", "turnRight", "drift", "lookLeft", "lookRight", "modeToggle",
			"hover_Forward", "hover_Backward", "hover_StrafeLeft", "hover_StrafeRight", "hover_TurnLeft", "hover_TurnRight",
			"usePickup", "useSpecial"};
		// keys[i] answers prompts[i]. w, s, a and d appear twice: first for kart driving, then for
		// hovering after "f" changes the mode.
		string[] keys = {"w", "s", "a", "d", "space", "z", "c", "f", "w", "s", "a", "d", "j", "l", "e", "r"};
		for (int i = 0; i < keys.Length; i++) {
			Assert.True(Play.HudOn(prompts[i]), prompts[i]);
			host.Do("tap " + keys[i]);
			Assert.True(Play.HudOn("complete"));
			// 2.1 seconds lets the "complete" mark give way to the next prompt. After the
			// sixteenth prompt, the Tutorial returns to the menus.
			host.Do("wait 2.1");
		}
		Assert.Equal("MenuScreens", host.current.LevelName);
	}
}

// The rules under the race: KartStatus's leaves, bank, points and tiers, the blast line's Tutorial case, pause by key,
// and the AI's flames and tiers.
public class RaceRuleTests
{
	[Fact]
	public void KartStatus_LeavesStopAtTen ()
	{
		Host host = RaceKit.Calm();
		// Eleven leaves are added, but the count stops at ten.
		for (int i = 0; i < 11; i++) RaceKit.Status.AddLeaf();
		Assert.Equal(10, RaceKit.Status.GetCurrentLeaves());
	}

	/// <summary>
	/// Banking gives 100 points a leaf up to nine leaves. Two leaves give Tier1, three give Tier2,
	/// and six or more give Tier3. Ten leaves give no points but an extra life (3 to 4).
	/// </summary>
	[Theory]
	[InlineData(2, 200, 3, ItemTier.Tier1)]
	[InlineData(3, 300, 3, ItemTier.Tier2)]
	[InlineData(6, 600, 3, ItemTier.Tier3)]
	[InlineData(9, 900, 3, ItemTier.Tier3)]
	[InlineData(10, 0, 4, ItemTier.Tier3)]
	public void KartStatus_BankingTurnsLeavesIntoPointsLivesAndTiers (int leaves, int points, int lives, ItemTier tier)
	{
		Host host = RaceKit.Calm();
		for (int i = 0; i < leaves; i++) RaceKit.Status.AddLeaf();
		// Touching the Bank banks the leaves. Every case leaves the kart with none.
		RaceKit.Player.transform.position = GameObject.Find("Bank").transform.position;
		host.Do("frames 2");
		Assert.Equal(0, RaceKit.Status.GetCurrentLeaves());
		Assert.Equal(points, RaceKit.Status.GetCurrentPoints());
		Assert.Equal(lives, RaceKit.Status.GetLives());
		Assert.Equal(tier, RaceKit.Player.GetComponent<KartItemsController>().tieredWeaponTier);
	}

	[Fact]
	public void BlastLine_InTheTutorialPutsTheKartBackWithoutALifeLost ()
	{
		Host host = new Host();
		host.Do("load Tutorial", "frames 1");
		Vector3 start = RaceKit.Player.transform.position;
		RaceKit.Player.transform.position = start + new Vector3(0f, -50f, 0f);
		host.Do("frames 2");
		// In the Tutorial a fall keeps all 3 lives, but the kart is still put back at the start.
		Assert.Equal(3, RaceKit.Status.GetLives());
		Assert.True(Vector3.Distance(start, RaceKit.Player.transform.position) < 1f);
	}

	[Fact]
	public void Pause_SecondPressResumesTimeAndTheAI ()
	{
		Host host = Play.OfflineRace();
		host.Do("tap Pause", "frames 1", "tap Pause", "frames 1");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(RaceKit.AI(1).isPaused);
		Assert.False(host.Shows("Resume"));
	}

	[Fact]
	public void Pause_IsIgnoredDuringTheCountdown ()
	{
		Host host = RaceKit.Menus();
		// One second after the menus the countdown is still running, so the Pause key has no
		// effect.
		host.Do("wait 1", "tap Pause", "frames 1");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(host.Shows("Resume"));
	}

	// An AI kart with no rival in sight (the player's kart held beyond 500 units, the other AI karts still in the far
	// corners) drives with a flame jet kept on it, as its attacker's follows it: hit on entering, burnt again a second
	// later, and running away.
	[Fact]
	public void AI_InAFlameJetIsHitOverTimeAndRunsAway ()
	{
		Host host = RaceKit.Calm();
		Vector3 centre = RaceKit.Player.transform.position;
		// The player's kart is made kinematic so it stays 1200 units away. AI karts 1 to 4 go to
		// the corners (-450,+450), (+450,+450), (-450,-450) and (+450,-450) around the start,
		// leaving AI kart 5 with no rival in sight.
		RaceKit.Player.rigidbody.isKinematic = true;
		RaceKit.Player.transform.position = centre + new Vector3(0f, 0f, -1200f);
		for (int i = 1; i <= 4; i++) RaceKit.AI(i).transform.position = centre + new Vector3(i % 2 == 0 ? 450f : -450f, 0f, i < 3 ? 450f : -450f);
		RacingAI ai = RaceKit.AI(5);
		RaceKit.Hold(ai, false);
		GameObject flames = (GameObject)Object.Instantiate(ai.FlameThrower, ai.transform.position, ai.transform.rotation);
		flames.name = "Flamethrower";
		// AI kart 5's own flamethrower prefab, sent by AIKart1 at Tier3, so it counts as an
		// enemy's attack.
		flames.GetComponent<Flamethrower>().Initialize(GameObject.Find("AIKart1"), ItemTier.Tier3);
		for (int i = 0; i < 80; i++) {
			// Each frame, the flames are put 11 units back from the AI kart along the flames'
			// facing, so they stay on it as it drives.
			flames.transform.position = ai.transform.position - flames.transform.forward * 11f;
			host.Do("frames 1");
		}
		Assert.True(ai.runningAway);
		// After 80 frames the kart is running away, and its hits read exactly 1.
		Assert.Equal(1, ai.hits);
	}

	[Fact]
	public void AI_BankingThreeLeavesGivesATier2Weapon ()
	{
		Host host = RaceKit.Calm();
		RacingAI ai = RaceKit.AI(3);
		// AI kart 3 starts with no points and is then given three leaves to bank.
		Assert.Equal(0, ai.currPts);
		ai.currLeaf = 3;
		ai.hasLeaf = true;
		RaceKit.Hold(ai, false);
		host.Do("wait 2");
		// Within two seconds of being released it has banked them, with the same 300 points and
		// Tier2 as the player's three-leaf case.
		Assert.Equal(300, ai.currPts);
		Assert.Equal(ItemTier.Tier2, ai.tieredWeaponTier);
	}
}

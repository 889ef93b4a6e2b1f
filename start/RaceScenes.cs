// The race scenes, built in code as the engine would load them: blank placeholders (no art) for every object that the
// race scripts find by name or tag, with their inspector values. A level is a flat ground on layer 10 whose top lies
// half a unit below the start point (above the level's blast line: 0, 1700, 1750), so the karts land on it; around the
// start stand the way points, item spawners, leaves, the moving bank and a water pool, all on that ground.
using System.Linq;
using UnityEngine;

static class RaceScenes
{
	static readonly string[] pickups = {"AcidRain", "Caltrops", "ChainLightning", "Flamethrower", "Hammer", "ItemPulse",
		"LeafScreen", "Mine", "Boomerang", "Rocket", "Shield", "SpeedBoost", "IllusoryTrap", "FreezeBlast"};
	static readonly string[] offlinePortraits = {"Koalatron", "Buggy"};
	static readonly string[] onlinePortraits = {"Koalatron", "Buggy", "Kathy", "Pumpkin", "Hippy", "Granny", "Don",
		"RoundTank", "RacerOrange", "RacerWhite", "RacerBlue", "LowTank"};
	// The AI karts wait abreast of the start and one far behind it, so that none runs into the player's kart at once.
	static readonly Vector3[] aiPlaces = {new Vector3(-120f, 0f, 0f), new Vector3(-60f, 0f, 0f), new Vector3(0f, 0f, -120f),
		new Vector3(60f, 0f, 0f), new Vector3(120f, 0f, 0f)};
	static readonly string[] prompts = {"hover_TurnRight", "hover_TurnLeft", "hover_StrafeRight", "hover_StrafeLeft",
		"hover_Forward", "hover_Backward", "accelerate", "brake", "turnRight", "turnLeft", "lookLeft", "lookRight", "drift",
		"modeToggle", "usePickup", "useSpecial", "complete"};

	// OnlineController.StartPoints, StartPoints_Graveyard and StartPoints_Cave, one a player number.
	static readonly Vector3[] skyscraperStarts = {new Vector3(229.6255f, 126.4454f, -606.8917f),
		new Vector3(1319.178f, 128.9882f, 28.78168f), new Vector3(963.0899f, 81.14234f, 33.54394f),
		new Vector3(1028.235f, 59.36854f, -403.1926f), new Vector3(262.412f, 119.3342f, -79.97511f),
		new Vector3(599.7848f, 131.278f, -236.7388f)};
	static readonly Vector3[] graveyardStarts = {new Vector3(-2.1941f, 1893.04f, -131.29f),
		new Vector3(109.577f, 1879.05f, -363.5854f), new Vector3(-286.0262f, 1833.029f, -1162.452f),
		new Vector3(-1062.039f, 1825.651f, 212.7688f), new Vector3(-532.8409f, 1843.623f, -314.1766f),
		new Vector3(246.365f, 1905.884f, 269.6882f)};
	static readonly Vector3[] caveStarts = {new Vector3(256.88f, 1941.15f, 281.17f), new Vector3(-453.55f, 1948.7f, -79.09f),
		new Vector3(259.53f, 1906.53f, -489.55f), new Vector3(-170.8f, 1909.7f, -445.6f),
		new Vector3(-27.3f, 1897.22f, 361.88f), new Vector3(34.36f, 1900.6f, -45.39f)};

	public static void SkyScraperLevel ()
	{
		Offline(new Vector3(537.9975f, 84.78632f, -594.4707f));
	}

	public static void Graveyard ()
	{
		Offline(new Vector3(20.649307f, 1900.4818f, -150.35686f));
	}

	public static void Cave ()
	{
		Offline(new Vector3(-360.57f, 1954.37f, -223.75f));
	}

	public static void OnlineSkyScraperLevel ()
	{
		Online(skyscraperStarts, "Node");
	}

	// The bank of this one follows "OnlineBankNode" way points (its stage name is "Eucalyptus Bluff Resting Grounds").
	public static void OnlineGraveyardLevel ()
	{
		Online(graveyardStarts, "OnlineBankNode");
	}

	public static void OnlineCaveLevel ()
	{
		Online(caveStarts, "Node");
	}

	// The tutorial's prompts (hidden until TutorialController shows them) and an already started kart on a ground.
	public static void Tutorial ()
	{
		TutorialController tutorial = new GameObject("TutorialController").AddComponent<TutorialController>();
		foreach (string name in prompts) {
			GUITexture prompt = Build.Hud(name);
			prompt.enabled = false;
			typeof(TutorialController).GetField(name).SetValue(tutorial, prompt.gameObject);
		}
		Vector3 start = new Vector3(0f, 10f, 0f);
		Ground("Ground", start - new Vector3(0f, 0.5f, 0f), 1000f, 1000f);
		Prefabs.TutorialKart(start, Prefabs.Items());
	}

	// An offline level: OfflineController instantiates the player's kart at start, five AI karts wait around it.
	static void Offline (Vector3 start)
	{
		Build.Persistent();
		Prefabs.ItemSet items = Prefabs.Items();
		Vector3 floor = start - new Vector3(0f, 0.5f, 0f);
		Ground("Ground", floor, 1000f, 1000f);

		GameObject game = new GameObject("GameController");
		OfflineController offline = game.AddComponent<OfflineController>();
		game.AddComponent<PauseMenu>();
		offline.voices = Build.Audio(game);
		Build.Clips(offline);
		offline.eh0 = Build.Tex("eh0");
		Prefabs.FillKarts(offline.Karts, items);
		Voices();

		for (int i = 0; i < aiPlaces.Length; i++)
			Prefabs.AIKart("AIKart" + (i + 1), floor + aiPlaces[i], items);

		Arena(floor, "Node", items, false);
	}

	// An online level: OnlineController network-instantiates each player's kart at its start point, each standing on a
	// pad half a unit below it; the pads stand over one ground under all of them, whose top lies below the lowest pad.
	// The way points, spawners, leaves, bank and pool lie on that ground around player 0's start.
	static void Online (Vector3[] starts, string bankNodeTag)
	{
		Build.Persistent();
		Prefabs.ItemSet items = Prefabs.Items();
		float low = starts.Min(s => s.y) - 0.5f;
		float minX = starts.Min(s => s.x), maxX = starts.Max(s => s.x), minZ = starts.Min(s => s.z), maxZ = starts.Max(s => s.z);
		Ground("Ground", new Vector3((minX + maxX) / 2f, low, (minZ + maxZ) / 2f), maxX - minX + 1000f, maxZ - minZ + 1000f);
		for (int i = 0; i < starts.Length; i++)
			Ground("StartPad" + i, starts[i] - new Vector3(0f, 0.5f, 0f), 200f, 200f);

		GameObject game = new GameObject("OnlineGameController");
		OnlineController online = game.AddComponent<OnlineController>();
		game.AddComponent<NetworkView>();
		online.voices = Build.Audio(game);
		Build.Clips(online);
		online.eh0 = Build.Tex("eh0");
		Prefabs.FillKarts(online.Karts, items);
		new GameObject("PauseMenu").AddComponent<OnlinePauseMenu>();
		Voices();

		Arena(new Vector3(starts[0].x, low, starts[0].z), bankNodeTag, items, true);
	}

	// What every race has around centre (on the ground's top): eight way points 250 units out, four item spawners (the
	// first gives leaves), three loose leaves, the bank travelling the way points, a water pool with the air above it,
	// and the HUD.
	static void Arena (Vector3 centre, string nodeTag, Prefabs.ItemSet items, bool online)
	{
		for (int i = 1; i <= 8; i++)
			Build.Obj(nodeTag + i, null, centre + Around(i * 45f, 250f), nodeTag);

		for (int i = 1; i <= 4; i++) {
			Vector3 place = centre + Around(i * 90f - 45f, 120f) + Vector3.up;
			GameObject spawn = Build.Obj("ItemSpawner" + i, null, place, "ItemSpawn");
			Build.Box(spawn, new Vector3(6f, 6f, 6f), true);
			if (online) {
				spawn.AddComponent<NetworkView>();
				OnlineItemSpawner spawner = spawn.AddComponent<OnlineItemSpawner>();
				spawner.itemBox = items.ItemBox;
				spawner.itemLeaf = items.LeafItem;
				spawner.healthSpawner = i == 1;
			} else {
				ItemSpawner spawner = spawn.AddComponent<ItemSpawner>();
				spawner.itemBox = items.ItemBox;
				spawner.itemLeaf = items.LeafItem;
				spawner.healthSpawner = i == 1;
			}
		}

		for (int i = 0; i < 3; i++)
			Build.Box(Build.Obj("Health Leaf", null, centre + Around(i * 120f + 30f, 60f) + Vector3.up), new Vector3(4f, 4f, 4f),
				true);

		GameObject bank = Build.Obj("Bank", null, centre + Around(45f, 250f), "Bank");
		Build.Box(bank, new Vector3(12f, 12f, 12f), true);
		bank.AddComponent<MovingBank>();
		bank.AddComponent<FloatingBankFun>();

		// The pool, 150 units ahead of the start, reaches 8 units up, over a kart's camera; the air above it turns the
		// fog back.
		GameObject overlay = Build.Hud("WaterOverlay").gameObject;
		GameObject bubbles = Build.Obj("WaterBubbles", null, centre + new Vector3(0f, 4f, 150f));
		bubbles.AddComponent<ParticleSystem>();
		GameObject water = Build.Obj("Water", null, centre + new Vector3(0f, 3f, 150f));
		Build.Box(water, new Vector3(80f, 10f, 80f), true);
		WaterTrigger wet = water.AddComponent<WaterTrigger>();
		wet.waterOverlay = overlay;
		wet.waterBubbles = bubbles;
		GameObject air = Build.Obj("AboveWater", null, centre + new Vector3(0f, 23f, 150f));
		Build.Box(air, new Vector3(80f, 30f, 80f), true);
		AboveWater dry = air.AddComponent<AboveWater>();
		dry.waterOverlay = overlay;
		dry.waterBubbles = bubbles;
		UnderWater under = Build.Obj("UnderWater", null, centre + new Vector3(0f, 20f, 0f)).AddComponent<UnderWater>();
		under.waterLevel = centre.y + 8f;
		under.normalColor = RenderSettings.fogColor;
		under.underwaterColor = new Color(0.047f, 0.094f, 0.184f, 1f);

		Hud(online ? onlinePortraits : offlinePortraits);
		new GameObject("InGameGUI").AddComponent<InGameGIUController>().coolDown_Ready = GameObject.Find("CoolDown_Ready");
	}

	// Every HUD picture KartGUIController, OnlineKartGUIController and the two race controllers find by name. The rivals'
	// portraits, the weapon pictures and the cooldown frames start hidden: the HUD scripts only ever turn on each rival's
	// own, the held weapon's and, while a weapon cools down, one frame.
	static void Hud (string[] portraits)
	{
		for (int i = 1; i <= 9; i++) Build.Hud("Points_" + i * 10);
		for (int i = 1; i <= 10; i++) Build.Hud("Leaves_" + i);
		for (int i = 1; i <= 5; i++) {
			Build.Hud("LivesHad_" + i);
			Build.Hud("LivesGone_" + i);
			Build.Hud("Enemy" + i);
			for (int j = 1; j <= 5; j++) {
				Build.Hud("LiveRed" + j + "_Enemy" + i);
				Build.Hud("LiveGreen" + j + "_Enemy" + i);
			}
			foreach (string portrait in portraits) Build.Hud(portrait + i).enabled = false;
		}
		for (int i = 0; i <= 3; i++) Build.Hud("HP_" + i);
		for (int i = 0; i <= 30; i++) Build.Hud("CoolDown_" + i).enabled = false;
		Build.Hud("CoolDown_Ready");
		for (int i = 1; i <= 3; i++) {
			Build.Hud("WTN_" + i);
			Build.Hud("BACKGROUND_Tier" + i);
		}
		foreach (string item in pickups) {
			Build.Hud("Pickup_" + item);
			if (item != "SpeedBoost") Build.Hud("Tiered_" + item).enabled = false;
		}
	}

	// The race controllers' KoalaVoices, found as "voices", with its own source and the end-of-race lines.
	static void Voices ()
	{
		GameObject voices = new GameObject("voices");
		KoalaVoices koala = voices.AddComponent<KoalaVoices>();
		koala.voices = Build.Audio(voices);
		Build.Clips(koala);
	}

	// A flat solid box on the wheels' layer (10) with its top at top.
	static void Ground (string name, Vector3 top, float width, float length)
	{
		GameObject ground = Build.Obj(name, null, top - new Vector3(0f, 5f, 0f));
		ground.layer = 10;
		Build.Box(ground, new Vector3(width, 10f, length), false);
	}

	// A point on the ground distance units from the centre, degrees clockwise from +Z.
	static Vector3 Around (float degrees, float distance)
	{
		double a = degrees * System.Math.PI / 180.0;
		return new Vector3((float)System.Math.Sin(a) * distance, 0f, (float)System.Math.Cos(a) * distance);
	}
}

// The race scenes' prefabs, built in code as the engine would load them from the assets: the item prefabs, the 36 player
// kart prefabs (offline and online), the AI karts and the Tutorial's kart, blank placeholders with the components,
// children and inspector values that the scripts walk (scenes.md 2.5). A kart's Player stands on its wheels: the
// wheel probes sit at the Player's origin, its box collider a little above, its front along +Z.
using UnityEngine;

static class Prefabs
{
	public class ItemSet
	{
		public GameObject Rocket, RangARang, Caltrops, Mine, Shield, Hammer, Flamethrower, AcidRain, ChainLightning,
			FreezeBlast, ItemPulseT1, ItemPulseT2, ItemPulseT3, Explosion, HitEffect, LifeLeaf, ItemBox, LeafItem;
		public Texture LeafScreenT1, LeafScreenT2, LeafScreenT3;
	}

	// KartObjects names a prefab <prefix><style>; each character's model and each style's model (the child tagged
	// "MyKart", whose name starts the animation clips' names) are named as the menus name them.
	static readonly string[] prefixes = {"Kathy", "Ktron", "PH", "Greg", "Granny", "Don"};
	static readonly string[] characterModels = {"Kathy", "Koalatron", "PumpkinHead", "Greg", "Granny", "DonKoalioo"};
	static readonly Character[] characters = {Character.Kathy, Character.Koalatron, Character.PumpkinHead, Character.Greg,
		Character.Granny, Character.Don};
	static readonly KartStyle[] styles = {KartStyle.RedWhite, KartStyle.BlueOrange, KartStyle.BlueRed, KartStyle.Buggy,
		KartStyle.LowTank, KartStyle.BoxTank};
	static readonly string[] kartModels = {"RacerWhite", "RacerOrange", "RacerBlue", "Buggy", "LowTank", "BoxTank"};
	static readonly WheelPosition[] wheels = {WheelPosition.FL, WheelPosition.FR, WheelPosition.RR, WheelPosition.RL};
	static readonly Vector3[] wheelPlaces = {new Vector3(-1.2f, 0f, 1.6f), new Vector3(1.2f, 0f, 1.6f),
		new Vector3(1.2f, 0f, -1.6f), new Vector3(-1.2f, 0f, -1.6f)};
	static readonly Vector3 kartSize = new Vector3(3f, 1.5f, 5f), kartCenter = new Vector3(0f, 1f, 0f);

	public static ItemSet Items ()
	{
		ItemSet items = new ItemSet();
		items.Explosion = Effect("Explosion");
		items.HitEffect = Effect("HitEffect");
		items.ItemPulseT1 = Effect("ItemPulseT1");
		items.ItemPulseT2 = Effect("ItemPulseT2");
		items.ItemPulseT3 = Effect("ItemPulseT3");
		items.LifeLeaf = Effect("LifeLeaf");
		items.ItemBox = Spinner("ItemBox");
		items.LeafItem = Spinner("LeafItem");
		items.LeafScreenT1 = Build.Tex("LeafScreenT1");
		items.LeafScreenT2 = Build.Tex("LeafScreenT2");
		items.LeafScreenT3 = Build.Tex("LeafScreenT3");

		// The rocket flies by its rigidbody and explodes on touching anything solid; shields count it as an Item. Its box
		// reaches along its flight (its +X once Projectile turns it) as far as it flies in a physics step (500 * 0.02).
		GameObject rocket = new GameObject("Rocket");
		rocket.tag = "Item";
		Projectile projectile = rocket.AddComponent<Projectile>();
		projectile.explosion = items.Explosion;
		projectile.launchSound = Build.Audio(rocket);
		projectile.explosionSound = Build.Audio(rocket);
		rocket.AddComponent<Rigidbody>().useGravity = false;
		Build.Box(rocket, new Vector3(10f, 1f, 1f), false);
		items.Rocket = Engine.MakePrefab(rocket);

		GameObject rang = new GameObject("RangARang");
		rang.tag = "Item";
		rang.AddComponent<RangARang>().Explosion = items.Explosion;
		Build.Box(rang, new Vector3(2f, 1f, 2f), true);
		items.RangARang = Engine.MakePrefab(rang);

		GameObject caltrops = new GameObject("Caltrops");
		caltrops.AddComponent<Caltrops>();
		Build.Box(caltrops, new Vector3(4f, 1f, 4f), true);
		items.Caltrops = Engine.MakePrefab(caltrops);

		GameObject mine = new GameObject("Mine");
		mine.AddComponent<GravityMine>().explosion = items.Explosion;
		Sphere(mine, 2f);
		items.Mine = Engine.MakePrefab(mine);

		// The shield is placed at the user's Player (its wheels' height): its sphere wraps the kart's box and a little more.
		GameObject shield = new GameObject("Shield");
		shield.AddComponent<Shield>();
		Sphere(shield, 4f).center = kartCenter;
		items.Shield = Engine.MakePrefab(shield);

		// The hammer's victims take a trigger named "Hammer" whose parent's parent is the user: the instance of
		// actualHammer is renamed "Hammer" and parented to the user, so the trigger is its child, ahead along its +X
		// (the instance is turned -90 degrees about Y, +X then points the user's way).
		GameObject actualHammer = new GameObject("ActualHammer");
		Build.Box(Build.Obj("Hammer", actualHammer.transform, new Vector3(4f, 0f, 0f)), new Vector3(6f, 6f, 6f), true);
		GameObject hammer = new GameObject("HammerAim");
		hammer.AddComponent<Hammer>().actualHammer = Engine.MakePrefab(actualHammer);
		items.Hammer = Engine.MakePrefab(hammer);

		GameObject flames = new GameObject("Flamethrower");
		flames.AddComponent<Flamethrower>();
		flames.AddComponent<ParticleSystem>();
		Build.Box(flames, new Vector3(6f, 6f, 10f), true).center = new Vector3(0f, 0f, 5f);
		items.Flamethrower = Engine.MakePrefab(flames);

		// The rain itself is turned 90 degrees about X (its +Z points down) and spread radius/5 wide: its trigger is a
		// column from the cloud down to the ground. Its AcidRain stays disabled: the victims only read its sender.
		GameObject actualRain = new GameObject("ActualAcidRain");
		actualRain.AddComponent<AcidRain>().enabled = false;
		Build.Box(actualRain, new Vector3(10f, 10f, 42f), true).center = new Vector3(0f, 0f, 20f);
		GameObject rain = new GameObject("AcidRain");
		rain.AddComponent<AcidRain>().actualAcidRain = Engine.MakePrefab(actualRain);
		rain.AddComponent<Projector>();
		items.AcidRain = Engine.MakePrefab(rain);

		GameObject lightning = new GameObject("ChainLightning");
		lightning.AddComponent<ChainLightning>();
		lightning.AddComponent<LineRenderer>();
		items.ChainLightning = Engine.MakePrefab(lightning);

		GameObject freeze = new GameObject("FreezeBlast");
		freeze.AddComponent<FreezeBlast>();
		freeze.AddComponent<ParticleEmitter>();
		SphereCollider blast = freeze.GetComponent<SphereCollider>();
		blast.isTrigger = true;
		blast.radius = 32.8f;
		items.FreezeBlast = Engine.MakePrefab(freeze);
		return items;
	}

	public static void FillKarts (OfflineController.KartObjects karts, ItemSet items)
	{
		for (int c = 0; c < characters.Length; c++)
			for (int s = 0; s < styles.Length; s++) {
				string name = prefixes[c] + styles[s];
				typeof(OfflineController.KartObjects).GetField(name).SetValue(karts, Engine.MakePrefab(Kart(name, c, s, items, false, true)));
			}
	}

	public static void FillKarts (OnlineController.KartObjects karts, ItemSet items)
	{
		for (int c = 0; c < characters.Length; c++)
			for (int s = 0; s < styles.Length; s++) {
				string name = prefixes[c] + styles[s];
				GameObject kart = Engine.MakePrefab(Kart(name, c, s, items, true, true));
				Network.RegisterPrefab(kart);
				typeof(OnlineController.KartObjects).GetField(name).SetValue(karts, kart);
			}
	}

	// An offline player kart standing in the scene, already started (only OfflineController starts karts), without the
	// race HUD that the Tutorial does not have.
	public static GameObject TutorialKart (Vector3 position, ItemSet items)
	{
		GameObject kart = Kart("PlayerKart", 0, 1, items, false, false);
		kart.transform.position = position;
		kart.GetComponentInChildren<KartController>().hasStarted = true;
		return kart;
	}

	public static GameObject AIKart (string name, Vector3 position, ItemSet items)
	{
		GameObject ai = Build.Obj(name, null, position, "AI");
		ai.AddComponent<Rigidbody>();
		Build.Box(ai, new Vector3(3f, 2.5f, 5f), false).center = new Vector3(0f, 1f, 0f);	// holds its origin (ChainLightning casts from there), over a spawn point's height (RangARang looks there)
		ai.AddComponent<NavMeshAgent>();
		Transform model = Build.Obj("KartModel", ai.transform, new Vector3(0f, 0.5f, 0f)).transform;
		Build.Obj("Buggy", model, Vector3.zero, "MyKart").AddComponent<Animation>();
		Wheels(ai.transform, false);

		RacingAI racer = ai.AddComponent<RacingAI>();
		Points(ai.transform, out racer.SpawnPoint, out racer.MineSpawnPoint, out racer.FlamethrowerPoint);
		racer.hitEffect = items.HitEffect;
		racer.RangARang = items.RangARang;
		racer.Rocket = items.Rocket;
		racer.Caltrops = items.Caltrops;
		racer.Mine = items.Mine;
		racer.Shield = items.Shield;
		racer.Explosion = items.Explosion;
		racer.LifeLeaf1 = items.LifeLeaf;
		racer.LifeLeaf2 = items.LifeLeaf;
		racer.Hammer = items.Hammer;
		racer.FlameThrower = items.Flamethrower;
		racer.AcidRain = items.AcidRain;
		racer.ChainLightning = items.ChainLightning;
		racer.speed = 10f;
		racer.TransformationTime = 1f;
		return ai;
	}

	// One player kart of character c and style s (scenes.md 2.5 a, b): the root holds Player and Player Camera. Without
	// hud it has no KartGUIController, which needs the race's GameController, AI karts and HUD.
	static GameObject Kart (string name, int c, int s, ItemSet items, bool online, bool hud)
	{
		GameObject root = new GameObject(name);
		GameObject player = Build.Obj("Player", root.transform, Vector3.zero, "Kart");
		player.AddComponent<Rigidbody>();
		Build.Box(player, kartSize, false).center = kartCenter;
		Transform model = Build.Obj("KartModel", player.transform, new Vector3(0f, 0.5f, 0f)).transform;
		model.gameObject.AddComponent<Renderer>();	// the kart's look, which Illusory fades
		Build.Obj(kartModels[s], model, Vector3.zero, "MyKart").AddComponent<Animation>();
		Build.Obj(characterModels[c], model, new Vector3(0f, 1f, 0f)).AddComponent<Animator>();
		Build.Obj("headlight", model, new Vector3(0f, 0.5f, 2.5f)).AddComponent<Light>().enabled = false;
		Build.Obj("Boost_Effect", player.transform, new Vector3(0f, 1f, -2.5f)).AddComponent<ParticleSystem>();
		Transform spawn, mine, flame;
		Points(player.transform, out spawn, out mine, out flame);
		Wheels(player.transform, true);
		Motion(player.AddComponent<KartMotionController>());
		player.AddComponent<KartTransformation>().TransformationTime = 1f;

		if (online) {
			NetworkView view = player.AddComponent<NetworkView>();
			view.observed = player.transform;	// the other peers take the kart's position and rotation
			player.AddComponent<OnlineKartController>().Explosion = items.Explosion;
			player.AddComponent<OnlineKartStatus>().character = characters[c];
			Arm(player.AddComponent<OnlineKartItemsController>(), items, spawn, mine, flame);
			Faces(player.AddComponent<OnlineKartGUIController>());
		} else {
			player.AddComponent<KartController>().Explosion = items.Explosion;
			player.AddComponent<KartStatus>().character = characters[c];
			Arm(player.AddComponent<KartItemsController>(), items, spawn, mine, flame);
			if (hud) Faces(player.AddComponent<KartGUIController>());
		}

		GameObject eye = Build.Obj("Player Camera", root.transform, new Vector3(0f, 5f, -12f), "MainCamera");
		eye.AddComponent<Camera>();
		Kamera kamera = eye.AddComponent<Kamera>();
		kamera.KartToPointAt = player.transform;
		kamera.DistanceBehind = 12f;
		kamera.DistanceAbove = 5f;
		kamera.TValueLookDown = 0.3f;
		kamera.normalFogColor = RenderSettings.fogColor;
		return root;
	}

	// The spawn points every items user has: rockets leave ahead, clear of the kart for their whole box, mines and
	// caltrops behind.
	static void Points (Transform kart, out Transform spawn, out Transform mine, out Transform flame)
	{
		spawn = Build.Obj("SpawnPoint", kart, new Vector3(0f, 1.5f, 8f)).transform;
		mine = Build.Obj("MineSpawnPoint", kart, new Vector3(0f, 0.5f, -4f)).transform;
		flame = Build.Obj("FlamethrowerPoint", kart, new Vector3(0f, 1f, 3f)).transform;
		Build.Obj("ProjectileSpawnPoint", kart, new Vector3(0f, 1.5f, 3f));
	}

	// Driving at 40 units a second (UF_KartSpeed times 40), hovering at 30, turning 2 radians a second at full speed.
	static void Motion (KartMotionController motion)
	{
		motion.UF_KartSpeed = 1f;
		motion.UF_KartSpeedReverse = 0.5f;
		motion.UF_KartSpeedGrip = 0.1f;
		motion.UF_TurnSpeed = 2f;
		motion.UF_TurnSpeedGrip = 0.2f;
		motion.UF_AdditionalTurn = 5f;
		motion.UF_AdditionalTurnGrip = 0.2f;
		motion.UF_DriftTurn = 1f;
		motion.UF_AdditionalTurnDrift = 5f;
		motion.UF_HoverSpeed = 0.75f;
		motion.UF_HoverSpeedGrip = 0.1f;
		motion.UF_HoverTurnSpeed = 2f;
		motion.UF_HoverTurnGrip = 0.2f;
		motion.UF_AdditionalTurnHover = 10f;
		motion.UF_AdditionalTurnHoverGrip = 0.2f;
		motion.UF_Curve_Gravity = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
		motion.UF_MaxGravity = 1f;
	}

	// The twins KartItemsController and OnlineKartItemsController have the same inspector.
	static void Arm (dynamic controller, ItemSet items, Transform spawn, Transform mine, Transform flame)
	{
		controller.Items.RangARang = items.RangARang;
		controller.Items.Rocket = items.Rocket;
		controller.Items.Caltrops = items.Caltrops;
		controller.Items.Mine = items.Mine;
		controller.Items.Shield = items.Shield;
		controller.Items.Hammer = items.Hammer;
		controller.Items.Flamethrower = items.Flamethrower;
		controller.Items.AcidRain = items.AcidRain;
		controller.Items.ChainLightning = items.ChainLightning;
		controller.Items.FreezeBlast = items.FreezeBlast;
		controller.Items.LeafScreen.LeafScreenT1 = (Texture2D)items.LeafScreenT1;
		controller.Items.LeafScreen.LeafScreenT2 = (Texture2D)items.LeafScreenT2;
		controller.Items.LeafScreen.LeafScreenT3 = (Texture2D)items.LeafScreenT3;
		controller.Items.ItemPulse.ItemPulseT1 = items.ItemPulseT1;
		controller.Items.ItemPulse.ItemPulseT2 = items.ItemPulseT2;
		controller.Items.ItemPulse.ItemPulseT3 = items.ItemPulseT3;
		controller.SpawnPoint = spawn;
		controller.MineSpawnPoint = mine;
		controller.FlamethrowerPoint = flame;
		controller.Explosion = items.Explosion;
		GameObject go = controller.gameObject;
		controller.healthPickupAudio = Build.Audio(go);
		controller.shieldPickupAudio = Build.Audio(go);
		controller.speedBoostAudio = Build.Audio(go);
	}

	// The HUD's enemy faces, from three hits left down to none (KartGUIController and OnlineKartGUIController).
	static void Faces (dynamic hud)
	{
		hud.eh0 = Build.Tex("eh0");
		hud.eh1 = Build.Tex("eh1");
		hud.eh2 = Build.Tex("eh2");
		hud.eh3 = Build.Tex("eh3");
	}

	// Four wheels at the kart's corners (for a player kart also its ground probes), each with a model that spins and is
	// put away in hover mode; the back two kick up dirt.
	static void Wheels (Transform kart, bool probes)
	{
		KartWheelGeomController geom = kart.gameObject.AddComponent<KartWheelGeomController>();
		geom.wheels = new Transform[wheels.Length];
		geom.dirt = new ParticleSystem[2];
		for (int i = 0; i < wheels.Length; i++) {
			GameObject wheel = Build.Obj("Wheel" + wheels[i], kart, wheelPlaces[i]);
			if (probes) wheel.AddComponent<KartWheelPhysics>().Position = wheels[i];
			geom.wheels[i] = Build.Obj("WheelModel", wheel.transform, new Vector3(0f, 0.5f, 0f)).transform;
			if (i >= 2) geom.dirt[i - 2] = Build.Obj("Dirt", wheel.transform, Vector3.zero).AddComponent<ParticleSystem>();
		}
	}

	static SphereCollider Sphere (GameObject go, float radius)
	{
		SphereCollider sphere = go.AddComponent<SphereCollider>();
		sphere.radius = radius;
		sphere.isTrigger = true;
		return sphere;
	}

	static GameObject Effect (string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<ParticleSystem>();
		return Engine.MakePrefab(go);
	}

	// What an item spawner shows: spinning, with no collider (the spawner's own trigger is what racers touch).
	static GameObject Spinner (string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<ItemSpinner>();
		return Engine.MakePrefab(go);
	}
}

// The two menu scenes, built in code as the engine would load them: blank placeholders (no art) for every object that
// MenuController and OnlineMenuController find, light and click. Each sub-menu has its own camera, 100 units apart on x,
// looking +Z; its click objects stand in a grid 20 units in front of it, left of the screen's centre, clear of the menus'
// GUI buttons, spaced so that none hides another from its camera.
using UnityEngine;

static class MenuScenes
{
	static readonly string[] none = new string[0];
	static readonly string[] koalas = {"Kathy", "Koalatron", "PumpkinHead", "Greg", "Granny", "DonKoalioo"};
	static readonly string[] karts = {"RacerOrange", "RacerWhite", "LowTank", "Buggy", "BoxTank", "RacerBlue"};
	static readonly string[] items = {"Item_AcidRain", "Item_BoomBang", "Item_Caltrops", "Item_ChainLightning",
		"Item_Flamethrower", "Item_GravityMine", "Item_Hammer", "Item_ItemPulse", "Item_Shield", "Item_RangARang",
		"Item_SpeedBoost", "Item_LeafScreen", "Item_IllusoryTrap", "Item_FreezeBlast"};

	public static void MenuScreens ()
	{
		Build.Persistent();
		GameObject host = new GameObject("MenuController");
		MenuController menu = host.AddComponent<MenuController>();
		host.AddComponent<NetworkView>();
		Lights(menu.lightNames);

		menu.startCamera = SubMenu("StartCamera", 0, new[] {"Start_Play", "Start_Help", "Start_Help_Leaf", "Start_Credits",
			"Start_Credits_Leaf"}, new[] {"Start_Tire"});
		menu.spCamera = SubMenu("SPCamera", 1, new[] {"SP_Back", "SP_Back_Leaf", "SP_Single", "SP_Single_Leaf", "SP_Multi",
			"SP_Multi_Leaf"}, none);
		menu.charCamera = SubMenu("CharCamera", 2, Join(koalas, "Char_Back", "Char_Back_Leaf", "Char_Next", "Char_Next_Leaf"), none);
		menu.kartCamera = SubMenu("KartCamera", 3, new[] {"Kart_Back", "Kart_Back_Leaf", "Kart_Next", "Kart_Next_Leaf"}, karts);
		menu.itemCamera = SubMenu("ItemCamera", 4, new[] {"Item_Back", "Item_Back_Leaf", "Item_Next", "Item_Next_Leaf"}, items);
		menu.stageCamera = SubMenu("StageCamera", 5, new[] {"Stage_Back", "Stage_Back_Leaf", "Stage_Next", "Stage_Next_Leaf"},
			new[] {"Stage_Skyscraper", "Stage_Graveyard", "Stage_Cave"});
		menu.onlineCamera = SubMenu("OnlineCamera", 6, none, new[] {"Online_Back", "Online_Back_Leaf", "Online_Host",
			"Online_Host_Leaf", "Online_Join", "Online_Join_Leaf"});
		Outlined();

		menu.clickAudio = Build.Audio(host);
		menu.clickAudio.clip = Build.Clip("click");
		menu.voices = Build.Audio(Build.Obj("Voices", host.transform, Vector3.zero));
		Build.Clips(menu);
		menu.daButtonTexture = Build.Tex("daButtonTexture");
		menu.daSkyStyle.normal.background = (Texture2D)Build.Tex("Skyscraper");
		menu.daGraveStyle.normal.background = (Texture2D)Build.Tex("Graveyard");
		menu.daCaveStyle.normal.background = (Texture2D)Build.Tex("Cave");
	}

	public static void OnlineMenuScreens ()
	{
		Build.Persistent();
		GameObject host = new GameObject("OnlineMenuController");
		OnlineMenuController menu = host.AddComponent<OnlineMenuController>();
		host.AddComponent<NetworkView>();
		Lights(menu.lightNames);

		menu.charCamera = SubMenu("CharCamera", 0, Join(koalas, "Char_Next", "Char_Next_Leaf"), none);
		menu.kartCamera = SubMenu("KartCamera", 1, new[] {"Kart_Next", "Kart_Next_Leaf"}, karts);
		menu.itemCamera = SubMenu("ItemCamera", 2, new[] {"Item_Next", "Item_Next_Leaf"}, items);
		Outlined();

		menu.clickAudio = Build.Audio(host);
		menu.clickAudio.clip = Build.Clip("click");
		menu.voices = Build.Audio(Build.Obj("Voices", host.transform, Vector3.zero));
		Build.Clips(menu);
		menu.daButtonTexture = Build.Tex("daButtonTexture");
	}

	// The lights that lightBreaker turns down by name.
	static void Lights (string[] names)
	{
		foreach (string name in names)
			Build.Obj(name, null, Vector3.zero).AddComponent<Light>();
	}

	// One sub-menu: its camera at x = 100 * index, and its click objects (the animated ones with an Animator for the
	// "Hoverin"/"Pickin" bools) in rows of four, 3 units apart, 20 units in front of it.
	static Camera SubMenu (string cameraName, int index, string[] animated, string[] plain)
	{
		Vector3 origin = new Vector3(100f * index, 0f, 0f);
		Camera camera = Build.Obj(cameraName, null, origin).AddComponent<Camera>();
		string[] names = Join(animated, plain);
		for (int i = 0; i < names.Length; i++) {
			GameObject go = Build.Obj(names[i], null, origin + new Vector3(-12f + 3f * (i % 4), 6f - 3f * (i / 4), 20f));
			Build.Box(go, Vector3.one, false);
			if (i < animated.Length) go.AddComponent<Animator>();
		}
		return camera;
	}

	// Kart_Next and its leaf take an outline colour on their material when clicked.
	static void Outlined ()
	{
		GameObject.Find("Kart_Next").AddComponent<Renderer>();
		GameObject.Find("Kart_Next_Leaf").AddComponent<Renderer>();
	}

	static string[] Join (string[] first, params string[] second)
	{
		string[] all = new string[first.Length + second.Length];
		first.CopyTo(all, 0);
		second.CopyTo(all, first.Length);
		return all;
	}
}

// The offline menus of MenuScreens, and the menus' layout on another screen size.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds its own Host and drives the menus by named clicks and presses; Cams is internal
/// so that LobbyTests can reuse it.
/// </summary>
public class MenuTests
{
	// The names of the enabled cameras (the menus keep exactly one on).
	internal static string Cams (Host host)
	{
		// Joins, with spaces, the names of the enabled cameras among the current player's active
		// components, so tests comparing the result with one name also fail if a second camera is
		// left on.
		return string.Join(" ", host.current.ActiveComponents(typeof(Camera)).Cast<Camera>().Where(c => c.enabled).Select(c => c.name));
	}

	/// <summary>
	/// A fresh host is seeded and run one frame, then clicks each name in order; with no names it
	/// stays on the title screen, as QuitDialog uses it.
	/// </summary>
	static Host Through (params string[] clicks)
	{
		Host host = new Host();
		host.Do("seed 1", "frames 1");
		foreach (string name in clicks) host.Do("click " + name);
		return host;
	}

	// The choice's light alone is lit.
	static void OnlyLit (string light)
	{
		// Walks every name in MenuController.lightNames: the named light must be at 0.3 and all
		// the others at 0.
		foreach (string name in Play.Get<MenuController>("MenuController").lightNames)
			Assert.Equal(name == light ? 0.3f : 0f, Play.Get<Light>(name).intensity);
	}

	static DataController Data ()
	{
		return Play.Get<DataController>("DataController");
	}

	[Fact]
	public void TitleAndModeNavigation ()
	{
		Host host = Through("Start_Tire");
		Assert.Equal("SPCamera", Cams(host));
		// The later hover must win: SP_Single_Leaf's Hoverin is on and SP_Multi's is off again.
		host.Do("hover SP_Multi", "hover SP_Single");
		Assert.True(Play.Get<Animator>("SP_Single_Leaf").GetBool("Hoverin"));
		Assert.False(Play.Get<Animator>("SP_Multi").GetBool("Hoverin"));
		host.Do("click SP_Back_Leaf");
		Assert.Equal("StartCamera", Cams(host));
		host.Do("click Start_Play", "click SP_Multi");
		Assert.Equal("OnlineCamera", Cams(host));
	}

	[Theory]
	[InlineData("Start_Help")]
	[InlineData("Start_Credits_Leaf")]
	public void HelpAndCreditsOverlays (string button)
	{
		Host host = Through(button);
		Assert.True(host.Shows("Close Window"));
		Assert.False(host.Shows("Quit Game"));
		// While an overlay is open, clicking Start_Play must not leave the title, so StartCamera
		// stays the only camera on.
		host.Do("click Start_Play");
		Assert.Equal("StartCamera", Cams(host));
		host.Do("press Close Window");
		Assert.True(host.Shows("Quit Game"));
		Assert.False(host.Shows("Close Window"));
	}

	[Fact]
	public void QuitDialog ()
	{
		Host host = Through();
		host.Do("press Quit Game");
		Assert.True(host.Shows("\n\nAre you sure you'd like to quit?"));
		host.Do("press Nope");
		Assert.False(host.Shows("Are you sure"));
		Assert.False(host.Quit);
		// After Nope, the dialog is asked for again and confirmed; only then does host.Quit turn
		// true.
		host.Do("press Quit Game", "press Yep");
		Assert.True(host.Quit);
	}

	[Fact]
	public void CharacterSelect ()
	{
		Host host = Through("Start_Play", "SP_Single", "Char_Next");
		Assert.Equal("CharCamera", Cams(host));
		host.Do("click Greg");
		Assert.Equal(Character.Greg, Data().offlinePlayerDude);
		Assert.True(host.Shows("Greg Koala"));
		AudioSource voices = Play.Get<MenuController>("MenuController").voices;
		Assert.True(voices.isPlaying);
		Assert.Equal("on_select_hippy", voices.clip.name);
		Assert.True(Play.Get<Animator>("Greg").GetBool("Pickin"));
		OnlyLit("GregLight");
		host.Do("click Char_Next");
		Assert.Equal("KartCamera", Cams(host));
	}

	[Fact]
	public void KartSelect ()
	{
		Host host = Through("Start_Play", "SP_Single", "Greg", "Char_Next", "LowTank");
		Assert.Equal(KartStyle.LowTank, Data().offlineKartBuild);
		Assert.True(host.Shows("Round Tank"));
		OnlyLit("LTLight");
		host.Do("click Kart_Next");
		Assert.Equal("ItemCamera", Cams(host));
	}

	[Fact]
	public void WeaponSelect ()
	{
		Host host = Through("Start_Play", "SP_Single", "Greg", "Char_Next", "LowTank", "Kart_Next", "Item_GravityMine");
		Assert.Equal(Item.Mine, Data().offlineTieredItem);
		Assert.True(host.Shows("Gravity Mine"));
		OnlyLit("MineLight");
		host.Do("click Item_Next");
		Assert.Equal("StageCamera", Cams(host));
	}

	// The stage boxes keep the inspector's style: no new style and texture at each GUI call.
	[Fact]
	public void StageSelectLaunchesRace ()
	{
		Host host = Through("Start_Play", "SP_Single", "Greg", "Char_Next", "LowTank", "Kart_Next", "Item_Hammer", "Item_Next", "Stage_Graveyard");
		Assert.True(host.Shows("Eucalyptus Bluff Resting Grounds"));
		Assert.True(host.Shows("Level Description: \nA wide open level."));
		OnlyLit("GraveLight");
		// The style object is kept before two more GUI frames, and Assert.Same then checks it by
		// reference, so a style rebuilt with equal values would still fail.
		GUIStyle boxes = Play.Get<MenuController>("MenuController").levelSelectGUIStyle;
		host.Do("frames 2");
		Assert.Same(boxes, Play.Get<MenuController>("MenuController").levelSelectGUIStyle);
		host.Do("click Stage_Next");
		Assert.Equal("Graveyard", host.current.LevelName);
	}

	[Fact]
	public void TipsRotateAndDotsDrum ()
	{
		Host host = Through("Start_Play", "SP_Multi", "Online_Host");
		host.Do("type PlayerName Hosty", "type ServerName Tips", "press Create Server");
		// The tip is the last GUI record drawn on the hosting player's screen.
		string tip = host.current.gui.Last().text;
		Assert.Matches("^(TIP|KOALA FACT): ", tip);
		HashSet<string> waiting = new HashSet<string>();
		// Four samples 15 frames apart go into a set; the assertion needs all four dot counts, so
		// each sample must catch a different count, and ordering by length lists them from no dots
		// to three.
		for (int i = 0; i < 4; i++) {
			host.Do("frames 15");
			waiting.Add(host.current.gui.Single(r => r.text != null && r.text.StartsWith("WAITING")).text);
		}
		Assert.Equal(new[] {"WAITING FOR CLIENTS", "WAITING FOR CLIENTS.", "WAITING FOR CLIENTS..", "WAITING FOR CLIENTS..."}, waiting.OrderBy(t => t.Length));
		host.Do("wait 10");
		Assert.NotEqual(tip, host.current.gui.Last().text);
	}

	// RatioSetter: the menus keep the original 16:9 shape, centred, on a taller and on a wider screen.
	[Theory]
	[InlineData(1280, 1024, 0, 152, 1280, 720)]
	[InlineData(2560, 1080, 320, 0, 1920, 1080)]
	public void MenuRectsFitAnotherScreen (int width, int height, float x, float y, float w, float h)
	{
		// The screen size is set on a fresh host before any step, so every menu is laid out at
		// that size.
		Host host = new Host();
		host.current.screenWidth = width;
		host.current.screenHeight = height;
		foreach (string step in new[] {"click Start_Help", "press Close Window", "press Quit Game", "press Nope", "click Start_Tire", "click SP_Single", "click PumpkinHead"}) {
			host.Do(step);
			// After every step, each GUI rect must lie inside the screen; r.ToString() is the
			// failure message, naming the record that spills over.
			Assert.All(host.current.gui, r => Assert.True(r.rect.x >= 0 && r.rect.y >= 0 && r.rect.x + r.rect.width <= width && r.rect.y + r.rect.height <= height, r.ToString()));
			// For 1280x1024, full width gives a height of 720, centred at (1024-720)/2 = 152; for
			// 2560x1080, full height gives a width of 1920, centred at (2560-1920)/2 = 320.
			if (step == "click Start_Help") Assert.Equal(new Rect(x, y, w, h), host.current.gui[0].rect);
		}
		Assert.True(host.Shows("Pumpkin Head"));
	}
}

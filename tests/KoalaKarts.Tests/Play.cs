// Test helpers: a game run through the start program's host, as a player types it.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	// Runs the commands one a line and gives back what they printed.
	public static string Do (this Host host, params string[] commands)
	{
		return string.Concat(commands.Select(c => host.Do(c)));
	}

	// The single-player menus from the title screen to the start of an offline race, countdown included.
	public static Host OfflineRace (string koala = "Kathy", string kart = "Buggy", string item = "Item_BoomBang", string stage = "Stage_Skyscraper")
	{
		Host host = new Host();
		host.Do("seed 1", "click Start_Play", "click SP_Single", "click " + koala, "click Char_Next", "click " + kart, "click Kart_Next",
			"click " + item, "click Item_Next", "click " + stage, "click Stage_Next", "wait 6");
		// The boomerangs the AI karts threw in the race's first second home on the player's kart: they are put away and
		// the kart starts afresh, so that each test's own steps act alone.
		foreach (RangARang rang in Object.FindObjectsOfType(typeof(RangARang))) rang.gameObject.active = false;
		GameObject.Find("Player").GetComponent<KartStatus>().Respawn();
		host.Do("frames 1");
		return host;
	}

	public static T Get<T> (string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	public static bool HudOn (string name)
	{
		return Get<GUITexture>(name).enabled;
	}

	// The rockets or boomerangs (name "Rocket" or "RangARang") in flight that the kart by sent.
	public static int Shots (GameObject by, string name)
	{
		int shots = 0;
		foreach (GameObject item in GameObject.FindGameObjectsWithTag("Item"))
			if (item.name == name && (name == "Rocket" ? item.GetComponent<Projectile>().GetSender() : item.GetComponent<RangARang>().GetSender()) == by)
				shots++;
		return shots;
	}

	public static bool Shows (this Host host, string text)
	{
		return host.current.gui.Any(r => r.text != null && r.text.Contains(text));
	}
}

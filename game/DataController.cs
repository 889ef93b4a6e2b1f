using UnityEngine;
using System.Collections.Generic;

// Holds what the player chose in the menus and carries it into the races, offline and online.
// Lives on the object "DataController" beside Tips and survives every Application.LoadLevel.
public class DataController : MonoBehaviour {
	
	// offline race
	public Character offlinePlayerDude;
	public KartStyle offlineKartBuild;
	public Item offlineTieredItem;
	
	// online game
	public Stages onlineLevel;
	public string onlineLevelTheName = string.Empty;
	public string roomName = string.Empty;
	public string hostName = string.Empty;
	public List<string> onlinePlayerHandles = new List<string>();
	public List<Character> onlinePlayerDudes = new List<Character>();
	public List<KartStyle> onlineKartBuilds = new List<KartStyle>();
	public List<Item> onlineTieredItems = new List<Item>();
	public int onlinePlayerNumber = -1;
	public string playerType = string.Empty;	// "Host", "Client" or empty
	public bool withAI = false;
	public bool boohoo = false;
	public bool spectate = false;
	public List<Camera> allMyCameras = new List<Camera>();
	public List<string> allMyStalkees = new List<string>();
	public string oneTrueStalkee = string.Empty;
	public int onlineAI = 0;
	public int leafToBankCount = 0;
	public GameObject bank;
	public GameObject node;
	public GameObject AIKart;	// the online AI kart prefab
	
	void Awake () {
		// MenuScreens brings a fresh copy each time it loads: the one that came through from before keeps
		// the data, so the fresh one gives way and GameObject.Find("DataController") finds only one.
		foreach (Object other in FindObjectsOfType(typeof(DataController))) {
			if (other != this) {
				DestroyImmediate(gameObject);
				return;
			}
		}
		DontDestroyOnLoad(gameObject);
	}
}

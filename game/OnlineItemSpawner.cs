/*
 * Keeps one item pickup point in step across networked peers through RPCs. SpawnItem picks an
 * item, parents a leaf or box model under the spawner and sends the item's name to the others,
 * where CanonizeItem rebuilds the model and the enum value. When the owning instance sees a kart
 * enter, it empties the slot, sets onus and relays the tag. Update then counts spawnTimer down and
 * respawns only where onus is set.
 */
using UnityEngine;
using System;
using System.Linq;

public class OnlineItemSpawner : MonoBehaviour {

	public bool healthSpawner = false;

	public float spawnTimer = 0f; // Counts down the seconds until the next spawn
	public float spawnTime = 5f; // 5 seconds from removal to respawn
	
	public Item currentItem = Item.NULL; // What does the spawner currently hold
	public bool onus = false;

	public GameObject itemBox;
	public GameObject itemLeaf;

	public DataController DaController;

	void Start() {

		DaController = GameObject.Find("DataController").GetComponent<DataController>();

		// Only the host places the first item; the other peers receive it through the CanonizeItem
		// call that SpawnItem sends.
		if(DaController.playerType == "Host") SpawnItem();

		spawnTimer = spawnTime; // Every spawner spawns its first item at the same time
		
	}
	
	void Update() {

		// If the spawner isn't holding anything, begin timer for future item!
		if(currentItem == Item.NULL) {

			// If the timer is still counting down, do nothing
			if(spawnTimer > 0f) spawnTimer -= Time.deltaTime;
			
			// Otherwise, spawn new item
			else if(onus == true) {
				// Acknowledge defeat
				onus = false;
				SpawnItem();
				Debug.Log ("IT'S YOUUUUUU");
				spawnTimer = spawnTime;
			}

			else if(onus == false) {
				// Without onus this instance never spawns; it restarts the countdown and waits for
				// a peer's CanonizeItem to fill the slot.
				Debug.Log ("IT'S MEEEEEEE");
				spawnTimer = spawnTime;

			}


		}
		
	}

	[RPC]
	public Item GetItem() {
		
		// The owner relays this as a buffered call, so peers that connect later also receive it.
		if(networkView.isMine) networkView.RPC("GetItem", RPCMode.OthersBuffered);

		return currentItem;

	}
		
	void SpawnItem() {
		
		Debug.Log ("Okay I'm gonna set item");
		Item thisItem;

		if(healthSpawner) {
			// Every leaf spawn lengthens the wait by ten seconds: from the default 5, the next
			// wait is 15, then 25.
			spawnTime += 10;
			thisItem = Item.Leaf;
		}			
		
		else {
			// The two reroll loops below together keep Leaf and SpeedBoost out of ordinary
			// spawners.
			thisItem = GetRandomItem<Item>();
			
			// Haaacky hacky - make sure speed boosts and leaves aren't on the map
			while(thisItem == Item.SpeedBoost) thisItem = GetRandomItem<Item>();	
			while(thisItem == Item.Leaf || thisItem == Item.SpeedBoost) thisItem = GetRandomItem<Item>();	
		}
		
		// Everything parents to the spawner for neatness, frame of reference, and Clean Code
		if(thisItem == Item.Leaf) {
			
			GameObject newItem = (GameObject)Instantiate(itemLeaf, 
			                                    transform.position,
			                                    transform.rotation);
			
			newItem.transform.parent = transform;
			newItem.name = "LeafItem";
		}
		
		else {

			GameObject newItem = (GameObject)Instantiate(itemBox, 
			                                             transform.position,
			                                             transform.rotation);
			
			newItem.transform.parent = transform;
			newItem.name = "ItemBox";

		}

	
		// The spawner knows what it contains
		currentItem = thisItem;
		// RPCMode.Others skips this instance, which already has the model and currentItem; peers
		// rebuild both from the enum name.
		networkView.RPC("CanonizeItem", RPCMode.Others, thisItem.ToString());
		
	}
	
	[RPC]
	public void CanonizeItem(string itemy) {
		Debug.Log ("Okay I'm gonna canonize item");
	
		// The model depends only on the string, so any name but Leaf gets a box. That includes a
		// name the switch below ignores, which leaves currentItem as it was.
		if(itemy == "Leaf") {

			GameObject newItem = (GameObject)Instantiate(itemLeaf, 
			                                             transform.position,
			                                             transform.rotation);
			
			newItem.transform.parent = transform;
			newItem.name = "LeafItem";
		}
		
		else {
			
			GameObject newItem = (GameObject)Instantiate(itemBox, 
			                                             transform.position,
			                                             transform.rotation);
			
			newItem.transform.parent = transform;
			newItem.name = "ItemBox";
			
		}

		switch(itemy) {
		case "Leaf":
			currentItem = Item.Leaf;
			break;
		case "Rocket":
			currentItem = Item.Rocket;
			break;
		case "RangARang":
			currentItem = Item.RangARang;
			break;
		case "Caltrops":
			currentItem = Item.Caltrops;
			break;
		case "SpeedBoost":
			currentItem = Item.SpeedBoost;
			break;
		case "Mine":
			currentItem = Item.Mine;
			break;
		case "Shield":
			currentItem = Item.Shield;
			break;
		case "Hammer":
			currentItem = Item.Hammer;
			break;
		case "Flamethrower":
			currentItem = Item.Flamethrower;
			break;
		case "AcidRain":
			currentItem = Item.AcidRain;
			break;
		case "ItemPulse":
			currentItem = Item.ItemPulse;
			break;
		case "ChainLightning":
			currentItem = Item.ChainLightning;
			break;
		case "LeafScreen":
			currentItem = Item.LeafScreen;
			break;
		case "Illusory":
			currentItem = Item.Illusory;
			break;
		case "FreezeBlast":
			currentItem = Item.FreezeBlast;
			break;
		default:
			break;
	}
	}
	
	[RPC]
	public void PickUp() {
		
		// Destroy is deferred to the end of the frame, so childCount stays fixed during the loop
		// below and every child model is reached.
		currentItem = Item.NULL;
		
		// Delete visual aid
		if(transform.childCount > 0) 
			for(int i = 0; i < transform.childCount; i++) 
				Destroy(transform.GetChild(i).gameObject);

		if(networkView.isMine) networkView.RPC("PickUp", RPCMode.OthersBuffered);

	}
	
	void OnTriggerEnter(Collider col) {

		TriggerEffect(col.gameObject.tag);
	
	}

	void TriggerEffect(string name) {
		
		// Only the owner acts and relays; every tag is forwarded, but only Kart changes state here
		// or in CanonizeEffect.
		if(networkView.isMine) {
			
			if (name.Equals("Kart")) {
				currentItem = Item.NULL;
				onus = true;
			}

			networkView.RPC("CanonizeEffect", RPCMode.OthersBuffered, name);
		}
	}



	[RPC]
	public void CanonizeEffect(string name) {
		
		// Peers empty the slot but never set onus, so the respawn stays with the owner.
		if(name.Equals("Kart")) {
			currentItem = Item.NULL;
		}

	}
		
		private static T GetRandomItem<T> ()
		{
			var values = Enum.GetValues (typeof(T));
			// Int Random.Range excludes its upper bound, so indices run from 1 to Length - 1. The
			// first entry of the value array, which Enum.GetValues sorts by underlying value, is
			// never drawn.
			var item = (T)values.GetValue (UnityEngine.Random.Range (1,values.Length));
			
			return item;
		}

}

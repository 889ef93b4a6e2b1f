using UnityEngine;
using System;

public class ItemSpawner : MonoBehaviour {

	public bool healthSpawner = false;

	public float spawnTimer = 0f; // Counts down the seconds until the next spawn
	public float spawnTime = 5f; // 5 seconds from removal to respawn
	
	public Item currentItem = Item.NULL; // What does the spawner currently hold

	public GameObject itemBox;
	public GameObject itemLeaf;
	
	void Start() {

		SpawnItem();

		spawnTimer = spawnTime; // Every spawner spawns its first item at the same time
		
	}
	
	void Update() {

		// If the spawner isn't holding anything, begin timer for future item!
		if(currentItem == Item.NULL) {

			// If the timer is still counting down, do nothing
			if(spawnTimer > 0f) spawnTimer -= Time.deltaTime;
			
			// Otherwise, spawn new item
			else {
				SpawnItem();
				spawnTimer = spawnTime;
			}

		}
		
	}

	public Item GetItem() {

		return currentItem;

	}
		
	void SpawnItem() {
		
		Item thisItem;

		if(healthSpawner) {
			spawnTime += 10;
			thisItem = Item.Leaf;
		}			
		
		else {
			thisItem = GetRandomItem<Item>();
			
			// Make sure speed boosts and leaves aren't on the map
			while(thisItem == Item.SpeedBoost || thisItem == Item.Leaf) thisItem = GetRandomItem<Item>();	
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
		
	}
	
	public void PickUp() {
		
		currentItem = Item.NULL;
		
		// Delete visual aid
		if(transform.childCount > 0) 
			for(int i = 0; i < transform.childCount; i++) 
				Destroy(transform.GetChild(i).gameObject);

	}
		
		private static T GetRandomItem<T> ()
		{
			var values = Enum.GetValues (typeof(T));
			var item = (T)values.GetValue (UnityEngine.Random.Range (1,values.Length));
			
			return item;
		}

}

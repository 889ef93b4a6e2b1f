/*
 * A shield attaches to the kart or AI that used it and damages other racers it touches. It absorbs
 * a tier-dependent number of Item-tagged hits and removes itself when its timer runs out or its
 * hits are used up. Initialize must run before Update does anything: it sets lifetime and hits
 * from the tier, resizes the shield for non-AI senders and parents it to the sender. Both ways of
 * ending clear the shieldEnabled flag on the sender's controller, which the rocket and boomerang
 * read to skip shielded racers.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Scripts/Item Scripts/Shield")]
public class Shield : MonoBehaviour {
	
	bool initialized = false;
	GameObject sender;
	ItemTier itemTier;

    /// <summary>
    /// Indexed by the tier's int value: index 0 lasts 5 seconds and absorbs 1 item, while index 2
    /// lasts 15 seconds and absorbs 3.
    /// </summary>
    float[] tierLifetime = { 5.0f, 10.0f, 15.0f };
    int[] tierHits = { 1, 2, 3 };
    float lifetime;
    float timer;
	int hits;
	
	/// <summary>
	/// Racers already struck by this shield, so staying in or re-entering the trigger hits each one
	/// only once per shield.
	/// </summary>
	List<GameObject> targetsHit = new List<GameObject>();
	
	public GameObject GetSender(){
		return sender;
	}

    void Start() {
		
	}
	
	//Initialize the shield object, grab the sender and tier, and Scale th eshield to the kart's bounding box if it is a player
	//AIs Have predefined box colliders they use to expand
    public void Initialize(GameObject pSender, ItemTier pItemTier) {

		sender = pSender;
		itemTier = pItemTier;
        lifetime = tierLifetime[(int)itemTier];
        timer = lifetime;
		hits = tierHits[(int)itemTier];
		if(sender.tag != "AI"){
			ScaleToKart();
		}

        // Setting the parent keeps the world position set in ScaleToKart, so the Buggy downward
        // shift becomes a fixed local offset under the kart.
        transform.parent = sender.transform;
        initialized = true;
    }

	public void Initialize(GameObject pSender, int pItemTier) {
		Initialize(pSender, (ItemTier)pItemTier);
	}

	//update and see when timer is up, so when the shield destroys itself
    void Update() {
        if (initialized)
        {
            if (timer > 0.0f)
            {
                timer -= Time.deltaTime;
            }
            else
            {
                // Checks run in offline, online, then AI order. A sender with none of these
                // controllers still loses the shield object, but no flag is cleared.
                if (sender.GetComponent<KartItemsController>() != null) {
                    sender.GetComponent<KartItemsController>().shieldEnabled = false;
                }
                else if (sender.GetComponent<OnlineKartItemsController>() != null)
                {
                    sender.GetComponent<OnlineKartItemsController>().shieldEnabled = false;
                }
                else if (sender.GetComponent<RacingAI>() != null)
                {
                    sender.GetComponent<RacingAI>().shieldEnabled = false;
                }
                Destroy(gameObject);
            }
        }
    }

	//Scale to a predefined object based off hte model used.
	void ScaleToKart () 
	{
		KartStyle kart_style;
        Character kart_character;
		if(sender.GetComponent<KartItemsController>() != null){
			kart_style = sender.GetComponent<KartItemsController>().kartStyle;
            kart_character = sender.GetComponent<KartItemsController>().kartCharacter;
		}
		else{
			kart_style = sender.GetComponent<OnlineKartItemsController>().kartStyle;
            kart_character = sender.GetComponent<OnlineKartItemsController>().kartCharacter;
		}
		switch (kart_style)
		{
			case (KartStyle.LowTank):
				transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
				break;
			case (KartStyle.BoxTank) :
				transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
				break;
			case (KartStyle.Buggy) :
                switch (kart_character) {
                    case Character.Koalatron:
                    case Character.PumpkinHead:
                    case Character.Greg:
                    case Character.Granny:
                        // For these four Buggy characters, the shield is lowered 7 world units
                        // before it is parented.
                        transform.position = new Vector3(transform.position.x, transform.position.y - 7.0f, transform.position.z);                        
                        break;
                }
				transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
				break;
			default :
				break;
		}
	}
	
	//if the shield hits something (either an item or kart) pop the shield
    void OnTriggerEnter(Collider col)
    {
		bool shieldChecker = false;
        if (col.gameObject != sender)
        {
			if(col.tag == "Kart"){
				if(col.GetComponent<KartStatus>() != null){
					KartStatus target = col.GetComponent<KartStatus>();
					// A kart with KartStatus is assumed to also carry KartItemsController. A kart
					// without KartStatus is handled as online.
					shieldChecker = col.GetComponent<KartItemsController>().shieldEnabled;      
					if(!shieldChecker && !targetsHit.Contains(col.gameObject)){    
						target.Hit(sender);   
						targetsHit.Add(col.gameObject);
					}
				}
				else {
					OnlineKartStatus oTarget = col.GetComponent<OnlineKartStatus>();
					shieldChecker = col.GetComponent<OnlineKartItemsController>().shieldEnabled; 
					if(!shieldChecker && !targetsHit.Contains(col.gameObject)){   
						oTarget.Hit(sender);  
							targetsHit.Add(col.gameObject);     
					}
				}
			}
			else if(col.tag == "AI"){
				RacingAI AITarget = col.GetComponent<RacingAI>();
				shieldChecker = AITarget.shieldEnabled;
				if(!shieldChecker && !targetsHit.Contains(col.gameObject)){ 
					AITarget.Hit(sender);    
					targetsHit.Add(col.gameObject);
				}
			}
			else if(col.gameObject.tag == "Item"){
				// Each Item-tagged contact uses up one hit, and the shield pops when the count
				// reaches zero.
				hits--;
				if(hits == 0){
					PopShield();
				}
			}
        }
    }
	
	//Enable the kart again
    public void PopShield()
    {
		if(sender.GetComponent<KartItemsController>() != null){  
	       	sender.GetComponent<KartItemsController>().shieldEnabled = false; 
			Destroy(gameObject);
		}
		else if(sender.GetComponent<OnlineKartItemsController>() != null){  
	       	sender.GetComponent<OnlineKartItemsController>().shieldEnabled = false; 
			Destroy(gameObject);
		}
		else if(sender.GetComponent<RacingAI>() != null){  
	       	sender.GetComponent<RacingAI>().shieldEnabled = false; 
			Destroy(gameObject);
		}
    }
}

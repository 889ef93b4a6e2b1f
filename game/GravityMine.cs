using UnityEngine;
using System.Linq;

[AddComponentMenu("Scripts/Item Scripts/Gravity Mine")]
public class GravityMine : MonoBehaviour 
{
	const float CONVERSION_FACTOR = 3.28f;

	bool	initialized = false;
	ItemTier itemTier;
	float[] tierRadii			= {20*CONVERSION_FACTOR, 35*CONVERSION_FACTOR, 60*CONVERSION_FACTOR}; //Tier1, Tier2, Tier3
	float blastRadius;
	float blastRadiusSqr;
	float[] tierRootTimes		= {2,3,4}; //Tier1, Tier2, Tier3
	
	float       detonationTime; // How long mine is left alone before automatically detonating
	float       detonationTimer; // Timer to detonate mine
	float		rootTime; // how long to root for in seconds
    public GameObject explosion; // explosion prefab

    public GameObject sender;
    float[] tierDetonationTimes = { 2.0f, 2.0f, 30 }; //Tier1, Tier2, Tier3

    /// <returns>The sender.</returns>
	public GameObject GetSender()
	{
		return sender;
	}

    /// <summary>
    /// Initialize the specified pSender and pItemTier.
    /// </summary> 
    public void Initialize(GameObject pSender, ItemTier pItemTier)
	{
		itemTier 			= pItemTier;

		detonationTime 		= tierDetonationTimes[(int)itemTier];
		detonationTimer 	= detonationTime;

		blastRadius			= tierRadii[(int)itemTier];
		blastRadiusSqr		= Mathf.Pow(blastRadius,2); //pre-calc the square because it'll probably be used lots of times later
		rootTime			= tierRootTimes[(int)itemTier];

		initialized 		= true;

		sender = pSender;
	}

	public void Initialize(GameObject pSender, int pItemTier)
	{
		Initialize(pSender, (ItemTier)pItemTier);
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		if (initialized)
		{
			if (detonationTimer>0)
			{
				detonationTimer -= Time.deltaTime;
			}
			else
			{
				Detonate();
			}
		}
	}

    /// <summary>
    /// Uses the find affected targets method to return all karts within radius and apply root to them
    /// Will instantiate the explosion at the object's position and destroy the mine
    /// </summary>
    void Detonate()
	{
        //Instantiate explosion
		GameObject pSplosion = (GameObject)Instantiate(explosion,transform.position,Quaternion.identity);
        Destroy(pSplosion,1.5f);
		initialized = false;

		GameObject[] inSplosionRange = FindAffectedTargets();

		foreach (GameObject objectInRange in inSplosionRange)
		{
			KartStatus data = objectInRange.GetComponent<KartStatus>();
			if (data != null)
			{
				if(data != null)
				{
					//apply damage
					if (!data.GetComponent<KartItemsController>().shieldEnabled)
					{
						data.Hit(sender);
					}
					
					//if hovercraft
					if(objectInRange.GetComponent<KartTransformation>().Mode == KartMode.Hovercraft)
					{
						//turn the kart off
						objectInRange.GetComponent<KartTransformation>().ToggleHoverMode();
						objectInRange.GetComponent<KartController>().RootKart(rootTime);
					}
				}
			}
            else if(objectInRange.GetComponent<OnlineKartStatus>())
            {
                OnlineKartStatus onlineData = objectInRange.GetComponent<OnlineKartStatus>();
                if(onlineData != null)
                {
                    //apply damage
                    if (!onlineData.GetComponent<OnlineKartItemsController>().shieldEnabled)
                    {
                        onlineData.Hit(sender);
                    }

                    //if hovercraft
                    if (objectInRange.GetComponent<KartTransformation>().Mode == KartMode.Hovercraft)
                    {
                        //turn the kart off
                        objectInRange.GetComponent<KartTransformation>().ToggleHoverMode();
                        objectInRange.GetComponent<OnlineKartController>().RootKart(rootTime);
                    }
                }
            }
			else if(gameObject)
			{
				RacingAI aiData= objectInRange.GetComponent<RacingAI>();
				if(aiData != null && !aiData.shieldEnabled)
				{
					{
						aiData.Hit(sender);
					}		
				}
			}
		}

		Destroy(gameObject);
	}
	
	/// <summary>
	/// Method to determine if targets are within range of mine
	/// </summary>
	/// <returns>The affected targets.</returns>
	GameObject[] FindAffectedTargets()
	{
		GameObject[] caughtKarts = GameObject.FindGameObjectsWithTag("Kart");
		GameObject[] caughtAI = GameObject.FindGameObjectsWithTag("AI");
		
		// Concatenate all arrays into one
		int length = caughtKarts.Length + caughtAI.Length;
		GameObject[] karts = new GameObject[length];
		karts = caughtKarts.Concat(caughtAI).ToArray();
		
		System.Collections.Generic.List<GameObject> targetsInRange = new System.Collections.Generic.List<GameObject>();
		
		//Go through the karts and determine if the kart is in range
		foreach(GameObject kart in karts)
		{
			//If the sqr magnitude is within the range, the kart will be root
			if ((transform.position - kart.transform.position).sqrMagnitude < blastRadiusSqr && kart != sender)
			{
				targetsInRange.Add(kart);
			}

		}
		
		return targetsInRange.ToArray();
	}

    /// <summary>
    /// Detonate the mine on collision if Tier3
    /// </summary>
    /// <param name="col">Other.</param>
    void OnTriggerEnter(Collider col) 
    {
		if(initialized && itemTier == ItemTier.Tier3)
		{
			if (col.gameObject.tag == "Kart" || col.gameObject.tag == "AI")
			{
				if(col.gameObject != sender)
				{
					Detonate();
				}				
			}
		}
    }
}

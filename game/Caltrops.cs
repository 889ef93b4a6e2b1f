/*
 * Sets up a dropped hazard whose footprint grows with tier, and counts down its tier lifetime
 * before destroying itself. Once the first 2 seconds have passed, it flips canHitSender to true.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Item Scripts/Caltrops")]
public class Caltrops : MonoBehaviour {
	bool	initialized = false;
	float[] tierLifetime	= {30, 60, 90}; //Tier1, Tier2, Tier3
	float	lifetime;
	float	timer	= 0;
	GameObject sender;
	ItemTier itemTier;
	
	[HideInInspector]
	public bool canHitSender = false;

	public void Initialize(GameObject pSender, ItemTier pItemTier)
	{
		sender 			= pSender;
		itemTier 		= pItemTier;
		
		// Lifetime is 30, 60 or 90 seconds, by tier index.
		lifetime		= tierLifetime[(int)itemTier];
		timer			= lifetime;

		// Scale is the tier index plus 1, so tier 3 is three times wider on x and z, with its
		// height unchanged.
		float scaleVal = (int)itemTier + 1;
		transform.localScale = new Vector3(scaleVal,1,scaleVal);

		initialized		= true;
	}

	public void Initialize(GameObject pSender, int pItemTier)
	{
		Initialize(pSender, (ItemTier)pItemTier);
	}

	void Update ()
	{
		if (initialized)
		{
			if (timer > 0)
			{
				timer-=Time.deltaTime;

				// Becomes true once 2 seconds have elapsed, for example when the tier 1 timer
				// drops below 28.
				if (timer < lifetime - 2 && canHitSender == false)
				{
					canHitSender = true;
				}
			}	

			else
			{
				Destroy(gameObject);
			}
		}
	
	}

	public GameObject GetSender()
	{
		return sender;
	}
}

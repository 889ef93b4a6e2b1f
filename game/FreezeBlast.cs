using UnityEngine;

/// <summary>
/// Used for instantiating and initializing the Freeze Blast item.
/// Will slow down affected karts to a constant depending on the tier.
/// Deals no damage unless Tier 3.
/// </summary>
[AddComponentMenu("Scripts/Item Scripts/Freeze Blast")]
[RequireComponent(typeof(SphereCollider))]
public class FreezeBlast : MonoBehaviour {
	const float CONVERSION_FACTOR = 3.28f; //converts m to ft
	
	//Cached Reference Variables
	SphereCollider col;
	
	//Passed in from the kart item controller
	GameObject	sender;
	ItemTier 	itemTier;
	
	//Tier stat variables
	private float[] tierRadius			= {10.0f*CONVERSION_FACTOR, 15.0f*CONVERSION_FACTOR, 20.0f*CONVERSION_FACTOR}; //Tier1, Tier2, Tier3 
	private float[] tierParticleEnergy 	= {1,3,5};
	private float[] tierSlowdown		= {0.3f, 0.5f, 1f};
	private float[] tierDuration		= {3,6,3};
	
	private float radius;
	private float particleEnergy;
	private float slowdown;
	private float duration;
	
	/// <summary>
	/// Destroy the object after 5 seconds
	/// </summary>
	float timer = 5f;	
	
	/// <summary>
	/// Initializes the variables and calls the method <see cref="AffectTargets"/>.
	/// </summary>
	/// <param name='pSender'>
	/// The player's gameObject
	/// </param>
	/// <param name='pItemTier'>
	/// The tier of the item
	/// </param>
	public void Initialize(GameObject pSender, ItemTier pItemTier) 
	{
		sender 			= pSender;
		itemTier 		= pItemTier;
		
		radius			= tierRadius[(int)itemTier];
		particleEnergy	= tierParticleEnergy[(int)itemTier];
		slowdown		= tierSlowdown[(int)itemTier];
		duration		= tierDuration[(int)itemTier];

		col 			= GetComponent<SphereCollider>();
		col.center		= Vector3.zero;
		col.radius 		= radius;
		col.isTrigger 	= true;

		ParticleEmitter particles			= GetComponent<ParticleEmitter>();
		particles.minEnergy					= particleEnergy;
		particles.maxEnergy					= particleEnergy; 
		
		AffectTargets();

		Destroy(gameObject,5f);
			
	}
	
	/// <summary>
	/// Destroys the object once timer &lt; 0
	/// </summary>
	void Update () 
	{
		timer -= Time.deltaTime;
		
		if(timer < 0)
			Destroy(gameObject);
	}
	
	private void AffectTargets()
	{
		System.Collections.Generic.List<GameObject> objectsToAffect = new System.Collections.Generic.List<GameObject>();
		Collider[] componentsInRange = Physics.OverlapSphere(transform.position, radius);
		foreach(Collider _componentInRange in componentsInRange)
		{
			//add the component's GameObject if it's not already in the list to be affected AND it isn't the sender
			if(!objectsToAffect.Contains(_componentInRange.gameObject) && _componentInRange.gameObject != sender)
				objectsToAffect.Add(_componentInRange.gameObject);
		}	
		
		foreach(GameObject objectToAffect in objectsToAffect)
		{
			//Slow down the kart
			if(objectToAffect.tag == "Kart")
			{
				if(objectToAffect.GetComponent<KartItemsController>() != null)
				{
					objectToAffect.GetComponent<KartItemsController>().SlowKart(slowdown,duration);
					if(itemTier == ItemTier.Tier3)
					{
						objectToAffect.GetComponent<KartStatus>().Hit(sender);
					}
				}
				else if(objectToAffect.GetComponent<OnlineKartItemsController>() != null)
				{
					objectToAffect.GetComponent<OnlineKartItemsController>().SlowKart(slowdown,duration);
					if(itemTier == ItemTier.Tier3)
					{
						objectToAffect.GetComponent<OnlineKartStatus>().Hit(sender);
					}
				}
			}
			
			//Damage the RacingAI
			if(objectToAffect.tag == "AI" && itemTier == ItemTier.Tier3)
			{
				objectToAffect.GetComponent<RacingAI>().Hit(sender);
			}
		}
	}
	
	public float GetSlowdown()
	{
		return slowdown;
	}
	
	public float GetDuration()
	{
		return duration;
	}
	
	public ItemTier GetItemTier()
	{
		return itemTier;
	}
	
	public GameObject GetSender()
	{
		return sender;
	}
	
}

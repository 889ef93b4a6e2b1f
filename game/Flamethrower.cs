using UnityEngine;

[AddComponentMenu("Scripts/Item Scripts/Flamethrower")]
public class Flamethrower : MonoBehaviour {
		//Constants
	const float CONVERSION_FACTOR = 3.28f;
	
	bool	initialized	= false;
	ItemTier itemTier;
	GameObject sender;
	float[] tierDuration = {5, 10, 12}; //Tier1, Tier2, Tier3
	
	//Box collider
	Vector3[] tierColCenter 	= {new Vector3(0,0,5), new Vector3(0,0,8), new Vector3(0,0,11)}; //Tier1, Tier2, Tier3
	Vector3[] tierColSize		= {new Vector3(6,6,10), new Vector3(9,9,16), new Vector3(12,12,22)}; //Tier1, Tier2, Tier3
	
	float	duration;

	//Timers
	public float	timer	= 0;

	public GameObject GetSender()
	{
		return sender;
	}

	/// Initialize the Flamethrower collider and particles, deal fire damage in the ontriggerenter method
	public void Initialize(GameObject pSender, ItemTier pItemTier)
	{
		sender 			= pSender;
		itemTier 		= pItemTier;
		duration		= tierDuration[(int)itemTier];
		timer			= duration;

		ParticleSystem particles = GetComponent<ParticleSystem>();
		particles.startLifetime = (int)itemTier+2;
		particles.emissionRate = ((int)itemTier +1)*75;

		BoxCollider col			= GetComponent<BoxCollider>();
		col.center				= tierColCenter[(int)itemTier];
		col.size				= tierColSize[(int)itemTier];

		initialized		= true;
		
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
			if(timer > 0)
				timer-= Time.deltaTime;
			else
			{
				Destroy(gameObject);
			}
		}
	}

	/// <summary>
	/// Raises the trigger enter event.
	/// Checks for karts and the ai. Damages them.
	/// </summary>
	/// <param name="other">Other.</param>
	void OnTriggerEnter(Collider other)
	{
			if(other.tag == "Kart" && other.gameObject != sender)
			{	
			if(other.GetComponent<KartStatus>() != null)
			{
				if (!other.GetComponent<KartItemsController>().shieldEnabled)
				{
					other.GetComponent<KartStatus>().Hit(sender);
				}
			}
			else if(!other.GetComponent<OnlineKartItemsController>().shieldEnabled)
				{
					other.GetComponent<OnlineKartStatus>().Hit(sender);
				}
			}
			
			//Affect the AI
			if(other.tag == "AI" && !other.GetComponent<RacingAI>().shieldEnabled)
			{
				other.GetComponent<RacingAI>().Hit(sender);
		}
	}
	
	
	

}

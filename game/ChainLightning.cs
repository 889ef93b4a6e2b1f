using UnityEngine;
using System.Collections.Generic; //For lists
using System.Linq;

[AddComponentMenu("Scripts/Item Scripts/ChainLightning")]
public class ChainLightning : MonoBehaviour {

	//Constants
	const float CONVERSION_FACTOR = 3.28f;
	const float SPEED = 50f;

	bool	initialized   = false;
	ItemTier itemTier;
	float[] tierRange		 	= {25*CONVERSION_FACTOR, 30*CONVERSION_FACTOR, 40*CONVERSION_FACTOR}; //Tier1, Tier2, Tier3
	float[] tierSecondaryRange 	= {20*CONVERSION_FACTOR, 20*CONVERSION_FACTOR, 20*CONVERSION_FACTOR}; //Tier1, Tier2, Tier3
	int[] 	tierBounces 		= {0, 1, 3}; //Tier1, Tier2, Tier3

	// Target variables
	float range;			// Primary target range
	float secondaryRange;	// Range from hit target
	float bounces;			// The amount of targets to be hit by the bolt

	GameObject sender;		// The object which launched the Lightning bolt
	GameObject initialTarget;	// The first object hit
	GameObject currentTarget;	// The current target

	// Lists
	List<GameObject> kartsHit = new List<GameObject>();	// List of all the karts hit by the bolt
	List<GameObject> targetList = new List<GameObject>();	// List of all the targets in the form of GameObjects - ORDERED

	int timesBounced = 0;

	bool targetsCalculated = false;

	public GameObject GetSender()
	{
		return sender;
	}

	/// Initialize the variables
	public void Initialize(GameObject pSender, ItemTier pItemTier) 
	{
		sender 			= pSender;
		itemTier		= pItemTier;
		range			= tierRange[(int)itemTier];
		secondaryRange	= tierSecondaryRange[(int)itemTier];
		bounces			= tierBounces[(int)itemTier];

		targetList.Add(sender); // Make sure that the sender is the first object in the list	
		
		initialTarget = DetectFirstTarget();

		targetList.Add(initialTarget);
		
		currentTarget = initialTarget;

		initialized = true;

		DoInteraction();
	}

	public void Initialize(GameObject pSender, int pItemTier)
	{
		Initialize(pSender, (ItemTier)pItemTier);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (initialized && initialTarget != null && targetsCalculated)
		{
			MakeLightningBolt();
		}
	}

	/// Detects the targets and applies damage to them one after another
	void DoInteraction()
	{
		while (currentTarget != null && timesBounced < bounces)
		{
			ApplyDamageToTarget();
			MoveToNextTarget();
		}
		
		if (currentTarget != null && timesBounced == bounces)
		{
			ApplyDamageToTarget();
		}
	
		targetsCalculated = true;

		Destroy(gameObject, 2f); // Destroy the bolt object after the duration of the item
	}

	/// Method to return the first closest target within a cone 
	/// <returns>The first target within an angle.</returns>
	GameObject DetectFirstTarget()
	{
		List<GameObject> targetsWithinAngle = new List<GameObject>();
		
		Quaternion rotateLeft = Quaternion.AngleAxis(-60, Vector3.up);	// Rotate the "ray" left 60 degrees
		Quaternion rotateRight = Quaternion.AngleAxis(4, Vector3.up);	// Rotate the "ray" right 4 degrees
		
		RaycastHit hit;
		
		Quaternion _lookRotation = transform.rotation * rotateLeft;
		Vector3 _direction = _lookRotation * Vector3.forward;
		Vector3 _rayStart = transform.position;
		
		for (int i = 0; i < 30; i++) // Cast each ray
		{
			if (Physics.Raycast(_rayStart, _direction, out hit, range))
			{
				GameObject hitObject = hit.collider.gameObject;
				if(hitObject.tag == "Kart" || hitObject.tag == "AI" || hitObject.tag == "DEBUGKART") // Ray hits a kart
				{
					if (hitObject != sender && !kartsHit.Contains(hitObject) && !targetsWithinAngle.Contains(hitObject)) //Set it to be the current target
					{
						targetsWithinAngle.Add(hitObject);
					}
				}
			}
			
			_direction = rotateRight * _direction;
		}
		
		GameObject closestTarget = GetClosestTarget(targetsWithinAngle);
		
		return closestTarget;
	}

	/// Method to return the closest target in a full circle around the current target
	/// <returns>The first target.</returns>
	GameObject DetectNextTarget()
	{
		List<GameObject> targetsWithinAngle = new List<GameObject>();
		
		Quaternion rotateLeft = Quaternion.AngleAxis(0, Vector3.up);	// Start the "ray" facing forward
		Quaternion rotateRight = Quaternion.AngleAxis(4, Vector3.up);	// Rotate the "ray" right 4 degrees
		
		Quaternion _lookRotation = transform.rotation * rotateLeft;
		Vector3 _direction = _lookRotation * Vector3.forward;
		Vector3 _rayStart = currentTarget.transform.position;
		
		for (int i = 0; i < 90; i++) // Cast each ray
		{
			RaycastHit [] hits = Physics.RaycastAll(_rayStart, _direction, secondaryRange);
			foreach(RaycastHit hit in hits) //iterate over all the hits
			{
				GameObject hitObject = hit.collider.gameObject;
				if(hitObject.tag == "Kart" || hitObject.tag == "AI" || hitObject.tag == "DEBUGKART") // Ray hits a kart
				{
					if (hitObject != sender && !kartsHit.Contains(hitObject) && !targetsWithinAngle.Contains(hitObject)) //Set it to be the current target
					{
						targetsWithinAngle.Add(hitObject);
					}
				}
			}
			
			_direction = rotateRight * _direction;
		}
		
		GameObject closestTarget = GetClosestTarget(targetsWithinAngle);

		return closestTarget;
	}

	/// Return the target closest to the initializing object
	GameObject GetClosestTarget(List<GameObject> targets)
	{
		float targetOneDistSqr = Mathf.Infinity;
		GameObject targetOne = null;

		foreach(GameObject target in targets)
		{
			Vector3 dist = target.transform.position - transform.position;
			float distSqr = dist.sqrMagnitude;

			if (distSqr < targetOneDistSqr)
			{
				targetOne = target;
				targetOneDistSqr = distSqr;
			}
		}
		return targetOne;
	}

	/// Method that moves the bolt from the current target to the next
	void MoveToNextTarget()
	{
		timesBounced++;

		kartsHit.Add(currentTarget);
		currentTarget = DetectNextTarget();

		if (currentTarget != null)
		{
			targetList.Add(currentTarget);			// Add the target the the list
		}
	}

	/// Method that is called every frame to visualize the bolt in terms of a line
	void MakeLightningBolt()
	{
		LineRenderer lightningBolt = GetComponent<LineRenderer>(); // Get reference to the lightning bolt line renderer
		GameObject[] targets = targetList.ToArray();			// Convert the targets list to an array for easier access

		if (targets.Length > 1)	// If there is more than one target for the bolt to hit
		{
			lightningBolt.SetVertexCount(targets.Length * 4 - 3 - (targets.Length - 2));	// # of targets * 4 (verticies) - 1 (for the middle point of the bolt being drawn)

			float jitter = 2.0f; // How much random variation in the vertex pos. is in the 'curvy lines'
			int verticesDrawn = 0; // Keep a count of how many vertices have been drawn (The line can only have a maximum of the number of targets * 4

			lightningBolt.SetPosition(0, targets[0].transform.position); // Set the position of the first vertex to the initialTarget
			verticesDrawn++;

			for (int i = 0; i < targets.Length - 1; i++) 
			{
				for (int j = 1; j < 4; j++) // Go through 4 times to connect the 4 points to the next vertex together
				{
					Vector3 pos = Vector3.Lerp(targets[i].transform.position, targets[i + 1].transform.position, j / 3f);
					
					pos.x += Random.Range(-jitter, jitter);
					pos.y += Random.Range(-jitter, jitter);
					pos.z += Random.Range(-jitter, jitter);

					lightningBolt.SetPosition(verticesDrawn, pos);
					verticesDrawn++;
				}
				
				lightningBolt.SetPosition(verticesDrawn, targets[i+1].transform.position);
			}	
		}
	}
	
	/// Method that applies the damage (hit++) to the kart being hit
	void ApplyDamageToTarget()
	{
		bool shieldActive = false;
		
		if (currentTarget.tag == "Kart")
		{
			if(currentTarget.GetComponent<KartStatus>() != null)
			{
				KartStatus currentTargetStatus = currentTarget.GetComponent<KartStatus>();
				shieldActive = currentTarget.GetComponent<KartItemsController>().shieldEnabled;
				if (!shieldActive)
				{
					currentTargetStatus.Hit(sender);
				}
			}
			else
			{
				OnlineKartStatus currentTargetStatus = currentTarget.GetComponent<OnlineKartStatus>();
				shieldActive = currentTarget.GetComponent<OnlineKartItemsController>().shieldEnabled;
				if (!shieldActive)
				{
					currentTargetStatus.Hit(sender);
				}
			}
		}
		else if (currentTarget.tag == "AI")
		{
			RacingAI currentTargetStatus = currentTarget.GetComponent<RacingAI>();
			shieldActive = currentTargetStatus.shieldEnabled;
			if (!shieldActive)
			{
				currentTargetStatus.Hit(sender);
			}
		}
		
		
		
	}
}

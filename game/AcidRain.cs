/*
 * Runs an aimable target marker that, after an aiming window, drops an acid rain cloud prefab
 * above the ground beneath it. Initialize must run first. It sets the tier's range and duration,
 * moves the marker forward and 50 units up, and parents it to the sender. A player steers the
 * marker in LateUpdate for 3 seconds, and then Update spawns the cloud. For an AI-tagged sender,
 * the marker snaps to full range ahead and the cloud spawns on the first Update. The cloud and
 * marker are destroyed when the tier duration runs out or the fallback timer expires, whichever
 * comes first.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Item Scripts/Acid Rain")]
public class AcidRain : MonoBehaviour {
	//Constants
	const float MIN_AIM_DISTANCE = 40;
	const float MAX_AIM_MODIFIER = 100;
	/// <summary>
	/// Ranges and radii are multiplied by this, so the tier 1 range of 30 becomes 98.4 units.
	/// </summary>
	const float CONVERSION_FACTOR = 3.28f; //converts m to ft

	const float delay = 3f;

	bool	initialized		= false;
	ItemTier itemTier;
	public GameObject actualAcidRain;
	GameObject instantiatedAcidRain;
	/// <summary>
	/// Indexed by the ItemTier cast to int, so only tiers 0 to 2 are valid. The cloud scale divides
	/// these by 5: tier 1 gives 65.6/5 = 13.12.
	/// </summary>
	float[]		tierRadius		= {20*CONVERSION_FACTOR, 25*CONVERSION_FACTOR, 35*CONVERSION_FACTOR}; //Tier1, Tier2, Tier3
	float[]		tierRange		= {30*CONVERSION_FACTOR, 40*CONVERSION_FACTOR, 60*CONVERSION_FACTOR}; //Tier1, Tier2, Tier3
	float[]		tierDuration	= {6,7,8}; //Tier1, Tier2, Tier3
	float cloudHeight			= 40f;
	int		aimSensitivity 		= 90;

	public	bool			usedByAI=false;
	GameObject sender;
	float	range;
	float	duration;
	float	durationTimer;
	bool	used			= false;
	bool	instantiated	= false;
	float	angleMax		= 60;
	/// <summary>
	/// Counts down from 11 seconds in every state, so it bounds the marker's lifetime even if the
	/// cloud never spawns.
	/// </summary>
	float	fallbackTimer	= 8 + delay;
	float	aimTimer		= delay;
	float	startingAngle	= 0;
	float aimValue			= 0;
	float translateValue	= 0;

	public GameObject GetSender()
	{
		return sender;
	}

	public void Initialize(GameObject pSender, ItemTier pItemTier)
	{
		itemTier 		= pItemTier;
		sender			= pSender;

		// Checking the tag picks the AI branch in Update and turns off player aiming in
		// LateUpdate.
		if (sender.gameObject.tag == "AI")
		{
			usedByAI = true;
		}

		range		= tierRange[(int)itemTier];
		duration	= tierDuration[(int)itemTier];
		durationTimer = duration;

		// Starts the marker a quarter of the range ahead, for example 131.2/4 = 32.8 units at tier
		// 2.
		transform.position += sender.transform.forward*(range/4f);
		transform.position = new Vector3(transform.position.x,transform.position.y+50,transform.position.z);
		// Parenting keeps the marker moving and turning with the sender between aim adjustments.
		transform.parent 	= sender.transform;
		initialized			= true;
	}

	public void Initialize(GameObject pSender, int pItemTier)
	{
		Initialize(pSender, (ItemTier)pItemTier);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!usedByAI)
		{
			aimTimer -= Time.deltaTime;
			// The player's cloud spawns once, after the 3 second aim window has elapsed.
			if (!instantiated && aimTimer <= 0)
			{
				instantiatedAcidRain = (GameObject)Instantiate(actualAcidRain, transform.position, Quaternion.Euler(90, 0, 0));
			
				RaycastHit hit;
				Vector3 hitPoint;
			
				// Cloud height is measured from the ground under the marker; if nothing is hit
				// below, the sender's height is used instead.
				if (Physics.Raycast(transform.position, -Vector3.up, out hit))
				{
					hitPoint=hit.point;
				}
				else
				{
					hitPoint = sender.transform.position;
				}
				instantiatedAcidRain.name = "AcidRain";
				instantiatedAcidRain.transform.position = new Vector3(transform.position.x,hitPoint.y+cloudHeight,transform.position.z);
				instantiatedAcidRain.transform.localScale = new Vector3 (tierRadius[(int)itemTier]/5, tierRadius[(int)itemTier]/5, 1);

				// Hiding the projector and setting used ends aiming in LateUpdate.
				GetComponent<Projector>().enabled = false;
				instantiated=true;
				used = true;
			}
		}

		else
		{
			// AI senders get no aiming: the marker is placed at full range straight ahead every
			// frame.
			transform.position = sender.transform.position + sender.transform.forward*range;
			if (!instantiated)
			{
				instantiatedAcidRain = (GameObject)Instantiate(actualAcidRain, transform.position, Quaternion.Euler(90, 0, 0));
				
				RaycastHit hit;
				Vector3 hitPoint;
				
				if (Physics.Raycast(transform.position, -Vector3.up, out hit))
				{
					hitPoint=hit.point;
				}
				else
				{
					hitPoint = sender.transform.position;
				}
				instantiatedAcidRain.name = "AcidRain";
				instantiatedAcidRain.transform.position = new Vector3(transform.position.x,hitPoint.y+cloudHeight,transform.position.z);
				instantiatedAcidRain.transform.localScale = new Vector3 (tierRadius[(int)itemTier]/5, tierRadius[(int)itemTier]/5, 1);

				GetComponent<Projector>().enabled = false;
				instantiated=true;
				used = true;
			}
		}

		//remove projector after set duration
		if (instantiated)
		{
			// The duration countdown starts only after the cloud exists.
			if (durationTimer>0)
			{
				durationTimer -= Time.deltaTime;
			}

			else
			{
				Destroy(instantiatedAcidRain);
				Destroy(gameObject);
			}
		}

		fallbackTimer -= Time.deltaTime;

		// Destroys both objects once the fallback time runs out, even if the duration countdown
		// has not finished.
		if (fallbackTimer<0)
		{
			Destroy(instantiatedAcidRain);
			Destroy(gameObject);
		}
	}

	//rotate and translate away from kart
	void LateUpdate()
	{
		// Aiming runs only after Initialize and before the cloud spawns, and only for non-AI
		// senders.
		if (initialized && !used && !usedByAI)
		{
			float rot = 0;
			float t = 0;
			aimValue = Input.GetAxis("AimAxisX");
			translateValue = Input.GetAxis("AimAxisY");

			rot = aimValue * aimSensitivity * Time.deltaTime;
			t = translateValue * aimSensitivity * Time.deltaTime;

			//rotation
			Vector3 temp = new Vector3(transform.position.x,sender.transform.position.y,transform.position.z);
			Vector3 dir = temp-sender.transform.position;
			dir.Normalize();

			// Signed angle from the sender's forward direction, with the sign taken from the cross
			// product. For example, at current 55 and rot 10, the clamp gives 60, so it rotates
			// only 5.
			float current = Vector3.Angle(sender.transform.forward,dir) * (Vector3.Cross(sender.transform.forward,dir).y > 0 ? 1 : -1);
			float clampedAngle = Mathf.Clamp(current + rot, -angleMax, angleMax); //limit rotation to angleMax degrees either side
			rot = clampedAngle-current;
				
			transform.RotateAround(sender.transform.position, Vector3.up, rot);
		

			//translation
			temp = new Vector3(transform.position.x,sender.transform.position.y,transform.position.z);
			dir = temp-sender.transform.position;
			dir.Normalize();
			transform.Translate(dir*t,Space.World);
			

			Vector3 temp2 = new Vector3(transform.position.x,sender.transform.position.y,transform.position.z);
			
			float dist = Vector3.Distance(sender.transform.position,temp2);
			
			//translate back if too close or too far
			if (dist<MIN_AIM_DISTANCE || dist > range + MAX_AIM_MODIFIER)
			{
				transform.Translate(dir*-t,Space.World);
			}
		}
	}
}

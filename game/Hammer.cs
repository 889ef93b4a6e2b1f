using UnityEngine;
using System.Linq;

[AddComponentMenu("Scripts/Item Scripts/Hammer")]
public class Hammer : MonoBehaviour {
	public GameObject actualHammer;
	const float FORWARD_OFFSET = 5; //This is the length of the kart.

	float scale;
	float startingAngle = 0;	
	
	//constants
	const float CONVERSION_FACTOR = 3.28f; //converts m to ft
	float range	= 5*CONVERSION_FACTOR;
	float rangeSqr;
	
	public GameObject sender;
	Transform target;
	ItemTier itemTier;
	public 	GameObject GetSender()
	{
		return sender;
	}
	
	public void Initialize(GameObject pSender, ItemTier pItemTier)
	{
		itemTier 		= pItemTier;
		sender			= pSender;
		
		//add forward offset for child object
		transform.position += sender.transform.forward*range + sender.transform.forward*FORWARD_OFFSET;
		
		range *= CONVERSION_FACTOR;
		rangeSqr = (Mathf.Pow(range,2));
		
		scale = (int)itemTier+1;
		
		//set this as child of player object because we'll use the player's rotation to handle it
		transform.parent 	= sender.transform;

		//Make the actual hammer
		Transform flamethrowerPoint = sender.transform.FindChild("FlamethrowerPoint");
		GameObject hammerPlane = (GameObject)Instantiate(actualHammer, flamethrowerPoint.position, sender.transform.rotation);
		hammerPlane.name = "Hammer";
		
		// Set the plane's position
		hammerPlane.transform.position = new Vector3(hammerPlane.transform.position.x, hammerPlane.transform.position.y, hammerPlane.transform.position.z);
		
		// Rotate the plane towards the player
		hammerPlane.transform.Rotate(new Vector3(0, -90,0));
		
		// Scale steh plane to be more visible (May need to adjust scaling for different sized planes)
		hammerPlane.transform.localScale = new Vector3(scale, scale, scale);
		
		// Set the plane to be a child of the object that called this script
		hammerPlane.transform.parent = sender.transform;
		
		Destroy(hammerPlane, 0.8f);
		Destroy(gameObject, 0.8f);
	}
	
	public void Initialize(GameObject pSender, int pItemTier)
	{
		Initialize(pSender, (ItemTier)pItemTier);
	}
	
	public void SetTargetSender(GameObject pSender)
	{
		Initialize(pSender, ItemTier.Tier1);
	}

	Transform FindTarget()
	{
		GameObject[] kartsWithTag = GameObject.FindGameObjectsWithTag("Kart");
		GameObject[] aisWithTag = GameObject.FindGameObjectsWithTag("AI");
		
		// Concatenate all arrays into one
		int length = kartsWithTag.Length + aisWithTag.Length;
		GameObject[] allOfThem = new GameObject[length];
		allOfThem = kartsWithTag.Concat(aisWithTag).ToArray();
		
		//Find the nearest target
		float lowestDist = Mathf.Infinity;
		GameObject closestTarget = allOfThem[0];
		
		foreach(GameObject target in allOfThem)
		{
			Vector3 diff = transform.position - target.transform.position;
			float sqrDist = diff.sqrMagnitude;
			
			if (sqrDist < lowestDist)
			{
				if (target != sender)
				{
					closestTarget = target;
					lowestDist = sqrDist;
				}
			}
		}
		return closestTarget.transform;
	}
	
	/// <summary>
	/// Checks to make sure that the target is in range of the hammer
	/// </summary>
	/// <returns></returns>
	bool TargetInRange()
	{
		if((target.transform.position - sender.transform.position).sqrMagnitude <= rangeSqr)
			return true;
		
		return false;
	}
	
	/// <summary>
	/// If target is in range, lock on and move above the target.
	/// Otherwise, just move above the sender's position.
	/// </summary>
	void DoInteraction()
	{
		if(TargetInRange() == true)
		{
			//Lock on
			transform.position = new Vector3(target.transform.position.x,target.transform.position.y+50,target.transform.position.z); //50 is the height above the target
		}
		else
		{
			transform.position = new Vector3(sender.transform.position.x+5*CONVERSION_FACTOR,sender.transform.position.y+50,sender.transform.position.z); //50 is the height above the sender
		}
		
		Destroy(gameObject,5f);
	}
	
	
		
}

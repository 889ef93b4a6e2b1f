/*
 * A boomerang item flies along a quadratic Bezier curve from the sender's spawn point, past a
 * control point in front of the sender, toward an end point. It destroys itself after about one
 * second of flight. Initialize picks the nearest Kart, AI or DEBUGKART in a fan of rays and fixes
 * the start and control points. Update advances the curve parameter by frame time and places the
 * object on the curve. Hitting an unshielded racer calls Hit for the sender, and at Tier3 the
 * first such hit also refreshes the sender's cooldown.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Scripts/Item Scripts/Rang a Rang")]
public class RangARang : MonoBehaviour
{
	bool initialized = false;
	ItemTier itemTier;
	private const float CONVERSION_FACTOR = 3.28f;

	float[] tierRange = { 30*CONVERSION_FACTOR, 40*CONVERSION_FACTOR, 50*CONVERSION_FACTOR };
	float range;
    float fov = 60.0f;

	public GameObject Explosion;

    GameObject sender, target;
	Transform spawnPoint;
    Vector3 startPoint, endPoint, controlPoint;
    float bezierTime;
	GameObject pathMidPt;

	public GameObject GetSender(){
		return sender;
	}

	public void setTargetSender (GameObject pSender){
		Initialize(pSender, ItemTier.Tier1);
	}

	//initialize rang a rang, just grab the tier, sender then all the bezier stuff.
	public void Initialize (GameObject pSender, ItemTier pItemTier){
		itemTier = pItemTier;
		range = tierRange[(int)itemTier];
		sender = pSender;
        // Detection casts from this object's own position and rotation at the moment Initialize
        // runs, not from the spawn point found below.
        target = DetectTarget();
		spawnPoint = sender.transform.Find("ProjectileSpawnPoint");
		startPoint = spawnPoint.position;
		controlPoint = CalculateControlPoint();
		endPoint = CalculateRandomEndPoint();
		initialized = true;
	}

	public void Initialize (GameObject pSender, int pItemTier){
		Initialize(pSender, (ItemTier)pItemTier);
	}

	//update the movement along the bezier curve
    void Update() {
        if (initialized)
        {
            // The curve parameter is raw elapsed seconds, so the flight always lasts about one
            // second whatever the tier or distance.
            bezierTime += Time.deltaTime;

            if (bezierTime >= 1.0f) {
                Destroy(gameObject);
            }

            //update endpoint if target found
            if (target != null) {
                endPoint = target.transform.position;
            }
            
            if (gameObject == null) { return; }
            // Without a target the end point is recomputed from the sender's current transform
            // every frame, so the return leg follows the sender as it moves.
            if (target == null) { endPoint = CalculateRandomEndPoint(); }
            transform.position = Bezier(startPoint, controlPoint, endPoint, bezierTime);
        }
    }

    //detect if target (AI or Player) in the boomerang's path
    GameObject DetectTarget() {
        List<GameObject> targets = new List<GameObject>();
		// The fan starts 60 degrees to one side of forward and turns 4 degrees per ray, so 30 rays
		// cover -60 to +56 degrees.
		Quaternion overallRot = Quaternion.AngleAxis(-fov, Vector3.up);
		Quaternion incRot = Quaternion.AngleAxis(4.0f, Vector3.up);

        RaycastHit hit;
		Quaternion direction = this.transform.rotation * overallRot;
		Vector3 forwardDir = direction * Vector3.forward;
		Vector3 position = transform.position;
		
		for(int i = 0; i < 30; i++) {
			if (Physics.Raycast(position, forwardDir, out hit, range))
			{
				GameObject hitObject = hit.collider.gameObject;
				if (hitObject.tag == "Kart" || hitObject.tag == "AI" || hitObject.tag == "DEBUGKART") {
					// Only the first collider each ray meets counts, so a racer behind a wall or
					// another kart is not found. Duplicates from neighbouring rays are dropped.
					if (hitObject != sender && !targets.Contains(hitObject))
						targets.Add(hitObject);
				}
			}
			forwardDir = incRot * forwardDir;
		} 
		
        return GetClosestTarget (targets);
	}

    GameObject GetClosestTarget(List<GameObject> targets) {
        float shortestDistance = Mathf.Infinity;
        GameObject target = null;
        foreach (GameObject go in targets) {
            float distance = (go.transform.position - transform.position).sqrMagnitude;
            if (distance < shortestDistance) {
                target = go;
                shortestDistance = distance;
            }
        }
        return target;
    }

    //hits the player, destroy self
    void OnTriggerEnter(Collider col)
    {
		if(col.gameObject != sender && col.gameObject.tag != "ItemSpawn"){
			if(col.gameObject.tag == "Kart"){
				if(col.gameObject.GetComponent<KartItemsController>() != null){
					KartItemsController shieldChecker = col.gameObject.GetComponent<KartItemsController>();    
                    if (!shieldChecker.shieldEnabled)
                    {
						col.gameObject.GetComponent<KartItemsController>().kartStatus.Hit(sender);
						// The Tier3 bonus is given once, guarded by rangARangSuccess. Online
						// senders get the same effect below by clearing onCooldown and refilling
						// cooldownTimer directly.
						if(itemTier == ItemTier.Tier3){
							KartItemsController sendingKart = sender.GetComponent<KartItemsController>();
							if(sendingKart != null && sendingKart.rangARangSuccess == false){
								sendingKart.ResetCooldown();
								sendingKart.rangARangSuccess = true;
							}
						}
					}
				}
				else{
					OnlineKartItemsController shieldChecker = col.gameObject.GetComponent<OnlineKartItemsController>(); 
					if(!shieldChecker.shieldEnabled)
					{
						col.gameObject.GetComponent<OnlineKartItemsController>().kartStatus.Hit(sender);
                        if(itemTier == ItemTier.Tier3){
							OnlineKartItemsController sendingKart = sender.GetComponent<OnlineKartItemsController>();
							if(sendingKart != null && sendingKart.rangARangSuccess == false){
								sendingKart.onCooldown = false;
								sendingKart.cooldownTimer = sendingKart.GetCooldownTime();
								sendingKart.rangARangSuccess = true;
							}
						}
					}
				}
            }
			if(col.gameObject.tag == "AI")
			{
				RacingAI shieldChecker = col.gameObject.GetComponent<RacingAI>(); 
				if(!shieldChecker.shieldEnabled)
				{
					col.gameObject.GetComponent<RacingAI>().Hit(sender);
					if(itemTier == ItemTier.Tier3){
						// For AI hits the bonus looks only for KartItemsController, so an online
						// or AI sender gets null here and no bonus.
						KartItemsController sendingKart = sender.GetComponent<KartItemsController>();
						if(sendingKart != null && sendingKart.rangARangSuccess == false){
							sendingKart.ResetCooldown();
							sendingKart.rangARangSuccess = true;
						}
					}
				}
			}
        }
    }

    void OnCollisionExit() {
        Destroy(gameObject);
    }

	//using a bezier curve, use quadratic equation to go from A to C in a curve
    Vector3 Bezier(Vector3 start, Vector3 control, Vector3 end, float t) {
        // Quadratic Bezier: at t = 0.5 the point is 0.25·start + 0.5·control + 0.25·end, so the
        // control point bends the path but is never reached.
        return (1 - t) * (1 - t) * start + 2.0f * t * (1 - t) * control + t * t * end;
    }

	//calculate where the parabola curves
	Vector3 CalculateControlPoint() {
		// With a target, the control point is 100 units straight ahead of the sender. Without one,
		// it is turned 35 degrees about the sender's up axis, giving a sideways arc.
		if (target != null) {
			Vector3 normal = sender.transform.position - target.transform.position;
			normal.Normalize();
			Vector3 reflection = Vector3.Reflect(normal, sender.transform.forward);
			reflection.Normalize();
			return sender.transform.position + sender.transform.forward * 100.0f;
		}
		return sender.transform.position + Quaternion.AngleAxis(35.0f, sender.transform.up) * sender.transform.forward * 100.0f;
	}

	//calculate where the boomerang will wind back in
	Vector3 CalculateRandomEndPoint() {
		if (sender != null) {
			// Turned the opposite way from the untargeted control point, so the path swings back
			// across the sender's front.
			return sender.transform.position + Quaternion.AngleAxis(-60.0f, sender.transform.up) * sender.transform.forward * 100.0f;
		}
		return new Vector3(0.0f, 0.0f, 0.0f);
	}
}

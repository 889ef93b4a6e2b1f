/*
 * A rocket flies in a straight line from where it is launched. It explodes once it has gone past
 * its tier's range, or when it touches anything other than the kart that fired it. Initialize must
 * run first: until it sets the sender, tier, squared distances and direction, Update does nothing.
 * The explosion gathers every Kart- and AI-tagged object within the tier radius and calls Hit on
 * each one without an active shield, passing the sender.
 */
using UnityEngine;
using System.Linq;

[AddComponentMenu("Scripts/Item Scripts/Rocket")]
public class Projectile : MonoBehaviour {

	bool initialized = false;
	ItemTier itemTier;
	private const float CONVERSION_FACTOR = 3.28f;

    /// <summary>
    /// Both arrays are indexed by the tier cast to int, so a tier whose int value is outside 0 to 2
    /// throws IndexOutOfRangeException.
    /// </summary>
    float[] tierRange = {80*CONVERSION_FACTOR, 100*CONVERSION_FACTOR, 120*CONVERSION_FACTOR}; //range  projectile will fly, 80-120 meters
    float[] tierRadius = {20*CONVERSION_FACTOR, 30*CONVERSION_FACTOR, 40*CONVERSION_FACTOR}; //radius of explosion damage, 20-40 meters
    float ProjectileSpeed = 500f;
	float range, radius;

    Vector3 startPosition = Vector3.zero;
    Vector3 currentPosition = Vector3.zero;

    public GameObject explosion;
    public AudioSource launchSound;
    public AudioSource explosionSound;

    GameObject sender;
    float traveledDistanceSqr;
    float rangeSqr;
    float radiusSqr;

	Vector3 direction;

	public GameObject GetSender(){
		return sender;
	}

	public void SetSender (GameObject pSender){
		Initialize(pSender, ItemTier.Tier1);
	}

	//Initialize the rocket, grab who the sender is and the tier.  Create items based off that and play the launch noise
	public void Initialize (GameObject pSender, ItemTier pItemTier){
        sender = pSender;
        itemTier = pItemTier;
		transform.Rotate( 0f, -90f, 0f, Space.Self );
        startPosition = transform.position;
        currentPosition = startPosition;
		range = tierRange[(int)itemTier];
        radius = tierRadius[(int)itemTier];
        // Squared so Update and FindAffectedTargets can compare sqrMagnitude without a square
        // root. At index 0 the rocket flies until it is more than 262.4² ≈ 68,854 squared units
        // from its start.
        rangeSqr = Mathf.Pow((range), 2);
        radiusSqr = Mathf.Pow((radius), 2);
        direction = sender.transform.forward;
        launchSound.Play();
        initialized = true;
	}

	public void Initialize (GameObject pSender, int pItemTier){
		Initialize(pSender, (ItemTier)pItemTier);
	}

	//Update the movment of the rocket and see when it reaches max range to explode
	void Update(){
		if(initialized){
            // Velocity is reassigned every frame, so any change from collisions or gravity is
            // overwritten on the next frame.
            rigidbody.velocity = direction * ProjectileSpeed;
            currentPosition = transform.position;
            traveledDistanceSqr = (currentPosition - startPosition).sqrMagnitude;
            if (traveledDistanceSqr > rangeSqr) {
                Explode();
            }
		}
	}

	void Explode (){
        //Instantiate the explosion object at the rocket's location
        GameObject explode = (GameObject)Instantiate(explosion, transform.position, Quaternion.identity);
        explosionSound.Play();
        initialized = false;
        //Find the targets whose distance to this projectile is less than its explosion radius and not the sender
        GameObject[] targets = FindAffectedTargets();
		// A Kart-tagged object is treated as an offline kart if it has KartItemsController,
		// otherwise as an online kart. A kart with neither controller is skipped.
		foreach(GameObject target in targets){
			if(target.tag == "Kart"){
				if(target.GetComponent<KartItemsController>() != null && !target.GetComponent<KartItemsController>().shieldEnabled){
					target.GetComponent<KartStatus>().Hit(sender);
				}
				else if(target.GetComponent<OnlineKartItemsController>() != null && !target.GetComponent<OnlineKartItemsController>().shieldEnabled){
					target.GetComponent<OnlineKartStatus>().Hit(sender);
				}
			}
			if(target.tag == "AI" && !target.GetComponent<RacingAI>().shieldEnabled){
				target.GetComponent<RacingAI>().Hit(sender);
			}
		}

        Destroy(gameObject);
        Destroy(explode, 5);
    }

	//find all the targets within the spherical explosion radius of this rocket
    GameObject[] FindAffectedTargets()
    {
        GameObject[] Karts = GameObject.FindGameObjectsWithTag("Kart");
        GameObject[] CPUKarts = GameObject.FindGameObjectsWithTag("AI");
        int length = Karts.Length + CPUKarts.Length;
        GameObject[] allTargets = new GameObject[length];
        allTargets = Karts.Concat(CPUKarts).ToArray();

        System.Collections.Generic.List<GameObject> targetsHit = new System.Collections.Generic.List<GameObject>();

        foreach (GameObject t in allTargets){
            if (t != sender)
            {
                if ((transform.position - t.transform.position).sqrMagnitude < radiusSqr)
                {
                    targetsHit.Add(t);
                }
            }
        }

        return targetsHit.ToArray(); 
    }
    [RPC]
    private void OnCollisionEnter(Collision col)
    {
		// Touching the sender, as happens at launch, is ignored. Any other collider, including
		// track geometry, detonates the rocket.
		if(initialized && col.gameObject != sender){
		Explode();
		}
    }
}

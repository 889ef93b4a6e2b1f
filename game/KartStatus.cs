using UnityEngine;

//The player kart's hits, lives, leaves and points (the rules RacingAI keeps for the AI karts).
//Lives on the "Kart"-tagged Player object, beside KartController and KartItemsController.
public class KartStatus : MonoBehaviour 
{
	#region Constants
	private const int HITS_PER_LIFE = 3;
	private const int STARTING_LIVES = 3;
	private const int MAX_LEAVES = 10;
	private const int POINTS_PER_LEAF = 100;
	#endregion
	#region Class member definition
	public Character character;
	
	private int hits = HITS_PER_LIFE;
	private int lives = STARTING_LIVES;
	private int currentLeaves;
	private int bankedLeaves;
	private int points;
	private KartMode kartMode;
	
	//where the kart started the race, above the blast line
	private Vector3 startPosition;
	private Quaternion startRotation;
	#endregion
	#region Unity Hooks
	void Start()
	{
		startPosition = transform.position;
		startRotation = transform.rotation;
	}
	#endregion
	#region Gameplay
	//The weapons test the shield before they call this
	public void Hit(GameObject sender)
	{
		hits--;
		if (hits == 0)
		{
			SubtractLife();
			Respawn();
		}
	}
	
	public void SubtractLife()
	{
		lives--;
		if (lives == 0)
		{
			//KartController.Die takes the kart out of the race
			gameObject.SendMessage("Die");
		}
	}
	
	public void SetKartMode(KartMode mode)
	{
		kartMode = mode;
	}
	
	public void Respawn()
	{
		transform.position = startPosition;
		transform.rotation = startRotation;
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		
		hits = HITS_PER_LIFE;
		currentLeaves = 0;
	}
	#endregion
	#region Leaves
	public void AddLeaf()
	{
		if (currentLeaves < MAX_LEAVES)
		{
			currentLeaves++;
		}
	}
	
	public void BankLeaves()
	{
		bankedLeaves += currentLeaves;
		points += POINTS_PER_LEAF * currentLeaves;
		currentLeaves = 0;
		if (points > 900)
		{
			lives++;
			points -= 1000;
		}
		
		GetComponent<KartItemsController>().UpgradeTieredWeapon(bankedLeaves);
	}
	#endregion
	#region Accessors
	public int GetLives() { return lives; }
	public int GetHits() { return hits; }
	public int GetCurrentPoints() { return points; }
	public int GetCurrentLeaves() { return currentLeaves; }
	#endregion
}

using UnityEngine;

//The online kart's hits, lives, leaves and points, with the rules of KartStatus. Lives on the
//"Kart"-tagged Player object beside its NetworkView. Every player's machine runs its own copy of
//the weapons, triggers and bank, so Hit, AddLeaf and BankLeaves are called on every machine: the
//kart's owner alone counts them, and its RPCs give every other machine the same numbers.
public class OnlineKartStatus : MonoBehaviour 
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
		if (networkView.isMine)
		{
			LoseHit();
			if (hits == 0)
			{
				SubtractLife();
				Respawn();
			}
		}
	}
	
	[RPC]
	private void LoseHit()
	{
		hits--;
		
		if (networkView.isMine)
		{
			networkView.RPC ("LoseHit", RPCMode.OthersBuffered);
		}
	}
	
	[RPC]
	public void SubtractLife()
	{
		lives--;
		if (lives == 0)
		{
			if (networkView.isMine)
			{
				//OnlineKartController.Die tells every player, and the eliminated player gets the message
				gameObject.SendMessage("Die");
				GameObject.Find("OnlineGameController").GetComponent<OnlineController>().boohoo = true;
			}
			//the kart leaves play on every machine
			Destroy(gameObject);
		}
		
		if (networkView.isMine)
		{
			networkView.RPC ("SubtractLife", RPCMode.OthersBuffered);
		}
	}
	
	[RPC]
	public void Respawn()
	{
		transform.position = startPosition;
		transform.rotation = startRotation;
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		
		hits = HITS_PER_LIFE;
		currentLeaves = 0;
		
		if (networkView.isMine)
		{
			networkView.RPC ("Respawn", RPCMode.OthersBuffered);
		}
	}
	#endregion
	#region Leaves
	public void AddLeaf()
	{
		if (networkView.isMine)
		{
			GainLeaf();
		}
	}
	
	[RPC]
	private void GainLeaf()
	{
		if (currentLeaves < MAX_LEAVES)
		{
			currentLeaves++;
		}
		
		if (networkView.isMine)
		{
			networkView.RPC ("GainLeaf", RPCMode.OthersBuffered);
		}
	}
	
	public void BankLeaves()
	{
		if (networkView.isMine)
		{
			DepositLeaves();
			
			//mirrors itself to the other players
			GetComponent<OnlineKartItemsController>().UpgradeTieredWeapon(bankedLeaves);
		}
	}
	
	[RPC]
	private void DepositLeaves()
	{
		bankedLeaves += currentLeaves;
		points += POINTS_PER_LEAF * currentLeaves;
		currentLeaves = 0;
		if (points > 900)
		{
			lives++;
			points -= 1000;
		}
		
		if (networkView.isMine)
		{
			networkView.RPC ("DepositLeaves", RPCMode.OthersBuffered);
		}
	}
	#endregion
	#region Accessors
	public int GetLives() { return lives; }
	public int GetHits() { return hits; }
	public int GetCurrentPoints() { return points; }
	public int GetCurrentLeaves() { return currentLeaves; }
	#endregion
}

/*
 * Drives a computer-controlled racer that patrols a loop of "Node" objects, hunts nearby karts,
 * picks up items from spawns, carries leaves to the bank, and fires a one-shot item plus a
 * permanent tiered weapon. Start rolls the tiered weapon and gathers the nodes, item spawns,
 * enemies and bank, and nothing else runs until hasStarted is set. Each Update then runs vision
 * and obstacle checks, advances the hazard, shield, respawn and cooldown timers, and picks exactly
 * one task. It sets one task flag (findingBank, chasing, runningAway, findingItem or findingEnemy)
 * so that newPath aims the NavMeshAgent at the matching target. Trigger callbacks feed state back
 * in: leaves, items, hazards, hits and banking. Banked leaves then raise the tier that indexes the
 * cooldownValues table.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RacingAI : MonoBehaviour
{

    /// <summary>
    /// Handlers get the mode being entered. ToggleHoverMode raises the start event with the
    /// transitioning mode, and Update raises the complete event with the final Kart or Hovercraft
    /// mode once TransformationTime has passed.
    /// </summary>
    public delegate void TransformationStartAction(KartMode mode);
    public delegate void TransformationCompleteAction(KartMode mode);
    public event TransformationStartAction OnTransformationStart;
    public event TransformationCompleteAction OnTransformationComplete;

    /// <summary>
    /// Compared against the running total of banked leaves: 0–2 gives Tier1, 3–5 gives Tier2, 6 or
    /// more gives Tier3.
    /// </summary>
    private const int LEAVES_TO_TIER_2 = 3, LEAVES_TO_TIER_3 = 6;

    private NavMeshAgent nma;
    private NavMeshPath path;
    private NavMeshPathStatus status; 
    private ItemSpawner its;
    private PauseMenu pm;    

    /// <summary>
    /// Patrol route, filled in Start in the order FindGameObjectsWithTag returns the "Node"
    /// objects. currNode and nodeNum step through it cyclically.
    /// </summary>
    public List<GameObject> nodeList;
    public GameObject currNode;    
    private int nodeNum;
    public int atNode, nodeListSize;
    /// <summary>
    /// Candidate item spawns. findclosestItemSpawn prunes empty ones and refills the list when
    /// fewer than two remain.
    /// </summary>
    public List<GameObject> itemSpawnList;
    public GameObject closestItemSpawn;

    /// <summary>
    /// currItem is a single-use pickup and is reset to Item.NULL after every UseItem. tieredWeapon
    /// is fixed at Start and reusable, limited by onCooldown and cooldownTimer.
    /// </summary>
    public Item currItem, tieredWeapon;
    public ItemTier tieredWeaponTier;
    public bool onCooldown;
    public float shieldTimer = 5f;
    public float cooldownTimer;

    //float times between damage ticks for acid rain
    private float acidSecPerHit = 0.5f;
    /// <summary>
    /// Starts at 5 but is set to acidSecPerHit when an acid trigger is entered. It is then
    /// decremented at half real speed, so each damage tick takes one real second.
    /// </summary>
    private float acidTimer = 5f;

    //float time between damage ticks for flamethrower
    private float flameSecPerHit = 0.5f;
    /// <summary>
    /// Shared by the in-flame damage tick and the flameThrowerUsed chase window, so both decrement
    /// the same value when both are active.
    /// </summary>
    private float flameTimer = 5f;

    //times for specific item freeze frame usages
    private float caltropsSpeedTimer = 1f;
    /// <summary>
    /// hammerAnimationTimer is loaded from this on each hammer swing. While it runs and no leaf is
    /// held, the kart keeps chasing with zero stopping distance.
    /// </summary>
    private float hammerAnimationTime = 1.5f;
    private bool hammerAnimationDone = true;
    /// <summary>
    /// While this counts down after a freeze blast hit, 6 is subtracted from the agent's
    /// acceleration in every movement method.
    /// </summary>
    private float freezeBlastTimer = 2f;

    //hit locations
    public Transform SpawnPoint;
    public Transform MineSpawnPoint;
    public Transform FlamethrowerPoint;

    //hit effect
    public GameObject hitEffect;

    //item projectiles
    public GameObject RangARang, Rocket, Caltrops, Mine, Shield, Explosion, 
                         LifeLeaf1, LifeLeaf2, Hammer, FlameThrower, AcidRain, ChainLightning;

    //leaf banking
    private int bankedLeaves;
    /// <summary>
    /// Found by tag in Start. findBank, newPath and the bank trigger use its position as the leaf
    /// drop-off.
    /// </summary>
    public GameObject bank;

    /// <summary>
    /// enemyFound is set by aiVision and read by the task choice. enemyInRange is set by attack
    /// when an aim test passes, and gates the "Using tiered weapon" block.
    /// </summary>
    public bool enemyFound, enemyInRange;

    //array of enemies
    public GameObject[] aiEnemies, playerEnemies;
    //list of enemies
    public List<GameObject> enemies;
    //players
    public List<GameObject> players;
    //closest enemy to trigger
    public GameObject closestEnemy;
    //item of the closest enemy
    public KartController item;

    //enable/disable shield
    public bool shieldEnabled; 

    //freeze frame transform positioning for items
    private bool inAcidRain, acidRainUsed;
    /// <summary>
    /// Remembered so Update can clear inAcidRain once the hazard object is destroyed without an
    /// OnTriggerExit.
    /// </summary>
    private Collider acidCollider;
    private bool inFlameThrower, flameThrowerUsed;
    private Collider flameCollider;
    /// <summary>
    /// Copied from currNode each runAway frame. newPath uses it as the path target while
    /// runningAway is set.
    /// </summary>
    private Vector3 safeDestination;
    private bool hitByCaltrops;
    /// <summary>
    /// Subtracted from nma.acceleration. For example, with speed 10 normal acceleration is 20 + 5 =
    /// 25, and it drops to 20 while caltrops are active.
    /// </summary>
    private float caltropsSlowSpeed;
    private float hammerAnimationTimer;
    public string itemName;
    private bool hitByFreezeBlast;
    private float freezeBlastSpeed;
    
    //speed of vehicle
    public float speed = 10f;

    //respawning
    public bool respawning; private float respawnTimer, respawnTime = 2f; Vector3 respawnPosition; Quaternion respawnRotation;

    /// <summary>
    /// Points from banked leaves, leafPtVal per leaf. bankLeaves converts more than 900 points into
    /// an extra life.
    /// </summary>
    public int currPts;
    private int leafPtVal = 100;

    //flag for storing leaf on kart
    public int currLeaf;
    /// <summary>
    /// hasLeaf overrides every other task and sends the kart to the bank. isDestroyed makes the
    /// next Update untag and destroy the object.
    /// </summary>
    public bool hasLeaf, hasStarted, isDestroyed;
    /// <summary>
    /// Reset each Update and set by the first OnTriggerEnter after it, so only one trigger is
    /// processed per Update cycle.
    /// </summary>
    private bool isColliding;

    public bool isPaused, wallSeen;

    private Ray ray; private RaycastHit groundHit;
    /// <summary>
    /// Task flags, kept mutually exclusive by the task choice in Update. newPath reads them in the
    /// order chasing, findingBank, runningAway, findingItem, then defaults to currNode.
    /// </summary>
    public bool attacking, findingEnemy, findingItem, chasing, findingBank, runningAway, oneMoreAlive;

    //Toggle for hover or Ai Mode
    public bool kartMode = true;

    //health & lives
    public int hits = 3, lives = 3;

    //animation
    Animation anim;

    //toggle modes
    public float timeToSwitchModes;
    /// <summary>
    /// Holds the rolled countdown so it can be restored after each completed transformation.
    /// </summary>
    public float tempNum;

    //FOV
    float totalFOV = 180f;

    public float TransformationTime = 1f;
    private float m_CurrentTime;
    /// <summary>
    /// Indexed as [(int)tieredWeapon, (int)tieredWeaponTier], so the integer values of Item and
    /// ItemTier must match the row and column order. For example, tier column 1 of the row marked
    /// Rocket gives 4.4 seconds, and any value beyond the 13 rows or 3 columns throws
    /// IndexOutOfRangeException.
    /// </summary>
    private float[,] cooldownValues = new float[,]{    { 0, 0, 0}, //NULL
                                                           { 0, 0, 0}, //Blank
                                                           { 5, 4.4f, 3 }, //Rocket
                                                           { 6.5f, 4.8f, 2.5f }, //Flamethrower
                                                           { 11.5f, 9.625f, 7 }, //Caltrops
                                                           { 10, 6.25f, 5.125f }, //RangARang
                                                           { 7.5f, 5, 3.75f }, //Acid Rain
                                                           { 10.85f, 7.5f, 6.25f }, //ChainLightning
                                                           { 6.75f, 4.5f, 2.5f }, //Shield
                                                           { 11, 8, 6 }, //Hammer
                                                           { 13.25f, 10, 7.5f }, //ItemPulse
                                                           { 15, 13.75f, 12.5f }, //LeafScreen
                                                           { 12, 6, 4 }, //FreezeBlast
                                                        };
    /// <summary>
    /// Current transformation state. Only ToggleHoverMode, the completion step in Update and
    /// SetKartMode change it.
    /// </summary>
    private KartMode m_Mode;
    public KartMode Mode
    {
        get { return m_Mode; }
    }

    void Start()
    {
        // The agent is cached here, and every movement method and newPath uses the cached
        // reference.
        nma = GetComponent<NavMeshAgent>();
        nma.autoBraking = true;

        // Unity's integer Random.Range excludes its upper bound, so weaponRoll is 1 to 8 and every
        // case below can be chosen.
        int weaponRoll = Random.Range(1, 8 + 1);
        switch (weaponRoll)
        {
            case 1://Rocket
                setTieredItem(Item.Rocket);
                itemName = "Rocket";
                break;
            case 2://Flamethrower!
                setTieredItem(Item.Flamethrower);
                itemName = "Flamethrower";
                break;
            case 3://Caltrops!
                setTieredItem(Item.Caltrops);
                itemName = "Caltrops";
                break;
            case 4://Range-A-Rang
                setTieredItem(Item.RangARang);
                itemName = "RangARang";
                break;
            case 5: //acid rain
                setTieredItem(Item.AcidRain);
                itemName = "AcidRain";
                break;
            case 6://Chain lightning
                setTieredItem(Item.ChainLightning);
                itemName = "ChainLightning";
                break;
            case 7: //shield
                setTieredItem(Item.Shield);
                itemName = "Shield";
                break;
            case 8: //hammer
                setTieredItem(Item.Hammer);
                itemName = "Hammer";
                break;
        }
        // Primed from the freshly rolled weapon at Tier1 so the first cooldown length matches the
        // table.
        cooldownTimer = GetCooldownTime();

        //Set point for rays
        ray = new Ray(Vector3.zero, Vector3.down);

        //Add item spawns
        itemSpawnList = new List<GameObject>();
        GameObject[] items = GameObject.FindGameObjectsWithTag("ItemSpawn");
        for (int i = 0; i < items.Length; i++)
        {
            itemSpawnList.Add(items[i]);
        }

        //Add nodes to the nodelist
        nodeList = new List<GameObject>();
        GameObject[] nodes = GameObject.FindGameObjectsWithTag("Node");
        for (int i = 0; i < nodes.Length; i++)
        {
            nodeList.Add(nodes[i]);
        }
        nodeListSize = nodeList.Count;
        // Requires at least one "Node"-tagged object in the scene, otherwise indexing the empty
        // list throws.
        currNode = nodeList[0];
        nodeNum = 0;

        // The position is overwritten by a random node in respawn, and the rotation captured here
        // is reused on every respawn.
        respawnPosition = transform.position;
        respawnRotation = transform.rotation;
        respawnTimer = respawnTime;

        aiEnemies = GameObject.FindGameObjectsWithTag("AI");
        playerEnemies = GameObject.FindGameObjectsWithTag("Kart");

        // AI- and Kart-tagged objects are concatenated so enemies holds both. detectEnemy later
        // removes this kart's own entry.
        GameObject[] combinedEnemies = new GameObject[aiEnemies.Length + playerEnemies.Length];
        aiEnemies.CopyTo(combinedEnemies, 0);
        playerEnemies.CopyTo(combinedEnemies, aiEnemies.Length);
        enemies = new List<GameObject>();
        for (int i = 0; i < combinedEnemies.Length; i++)
        {
            enemies.Add(combinedEnemies[i]);
        }

        // Integer Range yields 500 to 5999. Update subtracts 1 per frame, so at 60 frames per
        // second a roll of 3000 waits about 50 seconds before a transformation.
        timeToSwitchModes = Random.Range(500, 6000);
        tempNum = timeToSwitchModes;

        bank = GameObject.FindGameObjectWithTag("Bank");
        anim = GetComponentInChildren<Animation>();
    }

    public void SetKartMode(KartMode KartTheMode)
    {
        // Sets the mode directly without raising either transformation event.
        m_Mode = KartTheMode;
    }

    void Update()
    {
        if (hasStarted)
        {
            // The tag is cleared before the search so the broadcast only reaches the remaining AI,
            // whose newEnemyList rebuild will then exclude this kart.
            if (isDestroyed)
            {
                gameObject.tag = "Untagged";
                GameObject[] aiEnemiesLeft = GameObject.FindGameObjectsWithTag("AI");
                for (int i = 0; i < aiEnemiesLeft.Length; i++)
                {
                    aiEnemiesLeft[i].BroadcastMessage("newEnemyList");

                }
                Destroy(gameObject);
            }
            if (isDestroyed == false)
            {
                //Detect enemies
                aiVision();

                avoid();

                //Adjust the origin of the ray to the soon to be new position
                ray.origin = transform.position;

                // Counts frames rather than seconds, so the wait between transformations scales
                // with frame rate.
                timeToSwitchModes -= 1f;
                AnimationCheck(m_Mode);
                GetComponent<KartWheelGeomController>().SpinWheels(speed);
                
                nma.updateRotation = true;
                nma.updatePosition = true;

#region Move along path
                // Rebuilds the path whenever the agent's current one cannot fully reach its
                // target.
                if (nma.pathStatus == NavMeshPathStatus.PathPartial || nma.pathStatus == NavMeshPathStatus.PathInvalid)
                {
                    newPath();
                }
                #endregion

                #region Pausing
                if (isPaused == true)
                {
                    transform.rotation = transform.rotation;

                }
                #endregion

                #region Check if Transformation Should Occur
                // ToggleHoverMode is called every frame below the threshold. It only acts in the
                // Kart or Hovercraft state, so it starts one transition that this block then times
                // to completion.
                if (timeToSwitchModes < 15)
                {
                    ToggleHoverMode();
                    if (m_Mode == KartMode.TransitioningToKart || m_Mode == KartMode.TransitioningToHovercraft)
                    {
                        m_CurrentTime += Time.deltaTime;
                        // With TransformationTime 1, the final mode is set and the completion
                        // event raised after one accumulated second. The frame countdown is then
                        // restored from tempNum.
                        if (m_CurrentTime >= TransformationTime)
                        {
                            m_CurrentTime = 0;
                            timeToSwitchModes = tempNum;
                            switch (m_Mode)
                            {
                                case KartMode.TransitioningToKart:
                                    m_Mode = KartMode.Kart;
                                    if (OnTransformationComplete != null)
                                    {
                                        OnTransformationComplete(KartMode.Kart);
                                    }
                                    break;
                                case KartMode.TransitioningToHovercraft:
                                    m_Mode = KartMode.Hovercraft;
                                    if (OnTransformationComplete != null)
                                    {
                                        OnTransformationComplete(KartMode.Hovercraft);
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
                #endregion

                #region Ground Raycast - rotate the kart based on angle with ground
                // The ray starts at the kart's current position and points straight down. On a
                // hit, the first rotation tilts the kart's up axis to the ground normal.
                if (Physics.Raycast(ray, out groundHit))
                {
                    if (isPaused == false)
                    {
                        transform.rotation = (Quaternion.FromToRotation(Vector3.up, groundHit.normal)) * transform.rotation;
                        if (Vector3.Angle(transform.position, groundHit.normal) > 90)
                        {
                            var anglez = Vector3.Angle(transform.position, groundHit.normal);
                            Quaternion rot = Quaternion.Euler(0, -anglez, 0);
                            transform.rotation = Quaternion.Slerp(transform.rotation, rot, Time.deltaTime);
                        }
                        if (Vector3.Angle(transform.position, groundHit.normal) < 90)
                        {
                            var anglez = Vector3.Angle(transform.position, groundHit.normal);
                            Quaternion rot = Quaternion.Euler(0, anglez, 0);
                            transform.rotation = Quaternion.Slerp(transform.rotation, rot, Time.deltaTime * 2);
                        }
                    }
                }
                #endregion

                isColliding = false;

                #region Special Item Updates
                // The hazard object can be destroyed while the kart is inside it, so a null
                // collider ends the damage state here.
                if (inFlameThrower && flameCollider == null)
                {
                    inFlameThrower = false;
                }
                if (inFlameThrower == true)
                {
                    // Halving deltaTime means a 0.5 s tick takes one real second before Hit is
                    // applied and the timer reloads.
                    if (flameTimer > 0)
                    {
                        flameTimer -= Time.deltaTime / 2;
                    }
                    else
                    {
                        Hit(null);
                        flameTimer = flameSecPerHit;
                    }
                }
                // After firing a flamethrower the kart keeps chasing at zero stopping distance
                // until flameTimer runs out. It then drops the chase flag.
                if (flameThrowerUsed == true && hasLeaf == false && enemyInRange == true)
                {
                    if (flameTimer > 0)
                    {
                        flameTimer -= Time.deltaTime / 2;
                        runningAway = false;
                        chasing = true;
                        nma.stoppingDistance = 0f;
                    }
                    else
                    {
                        flameThrowerUsed = false;
                        chasing = false;
                    }
                }
                // Holds the chase for the hammer swing. Clearing enemyInRange stops the
                // tiered-weapon block from firing again during the swing.
                if (hammerAnimationDone == false && hasLeaf == false)
                {
                    if (hammerAnimationTimer > 0)
                    {
                        hammerAnimationTimer -= Time.deltaTime;
                        chasing = true;
                        nma.stoppingDistance = 0f;
                        enemyInRange = false;
                    }
                    else
                    {
                        hammerAnimationDone = true;
                        chasing = false;
                    }
                }

                if (inAcidRain && acidCollider == null)
                {
                    inAcidRain = false;
                }
                if (inAcidRain == true)
                {
                    if (acidTimer > 0)
                    {
                        acidTimer -= Time.deltaTime / 2;
                    }
                    else
                    {
                        Hit(null);
                        acidTimer = acidSecPerHit;
                    }
                }
                // acidTimer is shared with the acid damage tick above, so both branches count down
                // the same value.
                if (acidRainUsed == true)
                {
                    if (acidTimer > 0)
                    {
                        acidTimer -= Time.deltaTime;
                    }
                    else
                    {
                        Destroy(AcidRain);
                        acidRainUsed = false;
                    }
                }
                // caltropsSlowSpeed is only applied through the acceleration formula in the
                // movement methods, not to speed directly.
                if (hitByCaltrops == true)
                {
                    if (caltropsSpeedTimer > 0)
                    {
                        caltropsSlowSpeed = 5;
                        caltropsSpeedTimer -= Time.deltaTime;
                    }
                    else
                    {
                        caltropsSlowSpeed = 0;
                        hitByCaltrops = false;
                    }
                }
                if (hitByFreezeBlast == true)
                {
                    if (freezeBlastTimer > 0)
                    {
                        freezeBlastSpeed = 6;
                        freezeBlastTimer -= Time.deltaTime;
                    }
                    else
                    {
                        freezeBlastSpeed = 0;
                        hitByFreezeBlast = false;
                    }
                }
                #endregion

                #region Shield Update
                // The shield lasts shieldTimer seconds from deployment. DisableShield then
                // restores the 5 second value for the next use.
                if (shieldEnabled)
                {
                    if (shieldTimer > 0f)
                    {
                        shieldTimer -= Time.deltaTime;
                    }
                    else
                    {
                        DisableShield();
                    }
                }
                #endregion

                #region Respawning
                // Falling below y = -200 respawns the kart immediately, without the delay or a
                // lost life.
                if (transform.position.y < -200)
                {
                    respawn();
                }

                // Set by SubtractLife. The kart waits respawnTime (2 s) and is held still for the
                // final half second before respawn moves it.
                if (respawning == true)
                {
                    if (respawnTimer > 0)
                    {
                        respawnTimer -= Time.deltaTime;
                        if (respawnTimer < 0.5f)
                        {
                            this.rigidbody.velocity = Vector3.zero;
                        }
                    }
                    else
                    {
                        respawn();
                        respawnTimer = respawnTime;

                    }
                }
                #endregion

                #region Item Cooldowns
                // When the timer expires, the next cooldown length is preloaded from the current
                // weapon and tier. UseTieredItem also reloads it when it fires.
                if (onCooldown == true)
                {
                    if (cooldownTimer > 0f)
                    {
                        cooldownTimer -= Time.deltaTime;
                    }
                    else
                    {
                        onCooldown = false;
                        cooldownTimer = GetCooldownTime();
                    }
                }

                // Caltrops as a tiered weapon need no target, so they are dropped each time the
                // cooldown ends.
                if (tieredWeapon == Item.Caltrops && !onCooldown)
                {
                    UseTieredItem();
                }

                // A picked-up caltrops item is placed on the first frame it is held.
                if (currItem == Item.Caltrops)
                {
                    UseItem();
                }
                #endregion

                #region Using tiered weapon
                // closestEnemy must already be assigned, which aiVision does earlier in this frame
                // through detectEnemy.
                if (closestEnemy.CompareTag("Kart") && enemyFound == true && enemyInRange == true && hasLeaf == false && onCooldown == false)
                {
                    attacking = true;
                    attack();
                }
               
                if (enemyFound == true && enemyInRange == true && currItem != Item.NULL && tieredWeapon != Item.NULL && hasLeaf == false)
                {
                    // Shield and ItemPulse are spent as soon as an enemy is in range. A Leaf held
                    // in currItem is discarded instead.
                    if (currItem == Item.Shield || currItem == Item.ItemPulse || currItem == Item.Leaf)
                    {
                        if (currItem == Item.Leaf)
                        {
                            currItem = Item.NULL;
                        }
                        else
                        {
                            UseItem();
                        }
                    }
                    if (tieredWeapon == Item.Shield)
                    {
                        UseTieredItem();
                    }
                }
                #endregion

                #region AI Modes - Decide What Task To Do
                // Task priority, with each level excluding the ones below: carrying a leaf, then a
                // found enemy, then standing in acid or flame, then having no item while the
                // weapon cools down, otherwise patrolling nodes.
                if (hasLeaf == true)
                {
                    findingBank = true;
                    findingEnemy = false;
                    findingItem = false;
                    chasing = false;
                    runningAway = false;
                    attacking = false;
                    findBank();
                }
                else if (enemyFound == true && hasLeaf == false)
                {
                    chasing = true;
                    findingBank = false;
                    findingEnemy = false;
                    findingItem = false;
                    runningAway = false;
                    chase();
                }

                else if (inAcidRain == true || inFlameThrower == true)
                {
                    runningAway = true;
                    findingBank = false;
                    findingEnemy = false;
                    findingItem = false;
                    chasing = false;
                    attacking = false;
                    runAway();
                }

                else if (currItem == Item.NULL && hasLeaf == false && enemyFound == false && onCooldown == true)
                {
                    findingItem = true;
                    findingBank = false;
                    findingEnemy = false;
                    chasing = false;
                    runningAway = false;
                    attacking = false;
                    findclosestItemSpawn();
                    findWeapon();
                }
                else
                {
                    findingEnemy = true;
                    findingItem = false;
                    findingBank = false;
                    chasing = false;
                    runningAway = false;
                    attacking = false;
                    findEnemy();
                }
            #endregion
            }
        }
    }
    #region New AI Actions
    void findEnemy()
    {
        //Move to;
        if ((Vector3.Distance(currNode.transform.position, transform.position) < 100))
        {
            // Within 100 units of the current node it advances to the next one, wrapping from the
            // last index to 0. For example, with 5 nodes, index 4 goes to 0.
            nodeNum++;
            if (nodeNum > nodeListSize - 1)
            {
                nodeNum = 0;
            }
            currNode = nodeList[nodeNum];
            atNode = nodeNum;
            newPath();
        }
        // With the default speed of 10, patrol speed is 330, acceleration 25 and angular speed
        // 580. The other tasks use a factor of 38, giving speed 380.
        nma.speed = this.speed * 33;
        nma.acceleration = 20f + (this.speed / 2) - caltropsSlowSpeed - freezeBlastSpeed;
        nma.angularSpeed = nma.speed + 250f;
        // The rigidbody is also pushed straight along the kart's facing at speed each frame,
        // alongside the agent's steering.
        rigidbody.velocity = transform.forward * speed;
        gameObject.GetComponent<NavMeshAgent>().destination = currNode.transform.position;
        // A finished path with no distance left is rebuilt so the agent doesn't stop at its
        // target.
        if (nma.pathStatus == NavMeshPathStatus.PathComplete && nma.remainingDistance == 0)
        {
            newPath();
        }
    }

    void findWeapon()
    {
        //Move to;
        nma.speed = this.speed * 38;
        nma.acceleration = 20f + (this.speed / 2) - caltropsSlowSpeed - freezeBlastSpeed;
        nma.angularSpeed = nma.speed + 250f;
        rigidbody.velocity = transform.forward * speed;
        // closestItemSpawn must be set, which happens in the same Update through
        // findclosestItemSpawn just before this call.
        GetComponent<NavMeshAgent>().destination = closestItemSpawn.transform.position;
        if (nma.pathStatus == NavMeshPathStatus.PathComplete && nma.remainingDistance == 0)
        {
            newPath();
        }
    }

    void chase()
    {
        // Stops 47 units short of the target. Within 250 units, attack runs every frame of the
        // chase.
        nma.stoppingDistance = 47;
        if (Vector3.Distance(transform.position, closestEnemy.transform.position) < 250 && hasLeaf == false)
        {
            chasing = false;
            attack();
        }
        nma.speed = this.speed * 38;
        nma.acceleration = 20f + (this.speed / 2) - caltropsSlowSpeed - freezeBlastSpeed;
        // The turn rate gets +500 instead of +250, so with speed 10 the agent turns at 880 degrees
        // per second while chasing.
        nma.angularSpeed = nma.speed + 500f;
        rigidbody.velocity = transform.forward * speed;
        gameObject.GetComponent<NavMeshAgent>().destination = closestEnemy.transform.position;
        if (nma.pathStatus == NavMeshPathStatus.PathComplete && nma.remainingDistance == 0)
        {
            newPath();
        }
    }

    void findBank()
    {
        // A near-zero stopping distance lets the kart actually reach the bank trigger, which is
        // what banks the leaves.
        nma.stoppingDistance = 1;
        nma.speed = this.speed * 38;
        nma.acceleration = 20f + (this.speed / 2) - caltropsSlowSpeed - freezeBlastSpeed;
        nma.angularSpeed = nma.speed + 250f;
        rigidbody.velocity = transform.forward * speed;
        // The destination is only set from 5 units away or more.
        if (Vector3.Distance(transform.position, bank.transform.position) >= 5)
        {
            gameObject.GetComponent<NavMeshAgent>().destination = bank.transform.position;
        }
    }

    void runAway()
    {
        nma.speed = this.speed * 38;
        nma.acceleration = 20f + (this.speed / 2) - caltropsSlowSpeed - freezeBlastSpeed;
        nma.angularSpeed = nma.speed + 250f;
        rigidbody.velocity = transform.forward * speed;
        safeDestination = currNode.transform.position;
        gameObject.GetComponent<NavMeshAgent>().destination = safeDestination;
        // Needs an exact position match with the node, so runningAway usually clears through the
        // task choice instead.
        if (nma.pathStatus == NavMeshPathStatus.PathComplete && transform.position == safeDestination)
        {
            runningAway = false;
            newPath();
        }
    }

    /// <summary>
    /// Builds a fresh NavMeshPath to the target chosen by the first true task flag and installs it
    /// on the agent. This is the only method that calls CalculatePath and SetPath.
    /// </summary>
    void newPath()
    {
        path = new NavMeshPath();
        if (chasing == true)//Go towards the object
        {
            nma.CalculatePath(closestEnemy.transform.position, path);
            nma.SetPath(path);
            nma.autoRepath = true;
        }
        else if (findingBank == true)
        {
            nma.CalculatePath(bank.transform.position, path);
            nma.SetPath(path);
            nma.autoRepath = true;
        }
        else if (runningAway == true)
        {
            nma.CalculatePath(safeDestination, path);
            nma.SetPath(path);
            nma.autoRepath = true;
        }
        else if (findingItem == true)
        {
            // Refreshes the nearest stocked spawn before using its position, since spawns empty as
            // items are taken.
            findclosestItemSpawn();
            nma.CalculatePath(closestItemSpawn.transform.position, path);
            nma.SetPath(path);
            nma.autoRepath = true;
        }
        else
        {
            nma.CalculatePath(currNode.transform.position, path);
            nma.SetPath(path);
            nma.autoRepath = true;
        }
    }

    /// <summary>
    /// Runs first in each Update, so closestEnemy and enemyFound are up to date before the attack
    /// and task-choice code reads them.
    /// </summary>
    void aiVision()
    {
        var playerarr = GameObject.FindGameObjectsWithTag("Kart");

        // The last Kart in the array that passes the test wins, and each Kart that fails triggers
        // a full nearest-enemy search instead.
        foreach (GameObject player in playerarr)
        {
            //detects the player 500 units away
            if (Vector3.Distance(transform.position, player.transform.position) <= 500 && hasLeaf == false ||
            ((GetHits() >= player.GetComponent<KartStatus>().GetHits()) && (GetLives() >= player.GetComponent<KartStatus>().GetLives()) && hasLeaf == false && !player.GetComponent<KartItemsController>().invisible && Vector3.Distance(transform.position, player.transform.position) <= 250 && !player.GetComponent<KartItemsController>().affectAILeafScreen || oneMoreAlive == true)
            )
            {
                // && binds tighter than ||, and the stats clause also needs no leaf and a distance
                // of 250 or less. So this branch is taken exactly when a Kart is within 500 units
                // and no leaf is held, or when oneMoreAlive is set.
                closestEnemy = player;
                chase();

            }
            else
            {
                detectEnemy();
            }
        }


        //determines if the player is within a given angle from the AI
        
        float halfFOV = totalFOV / 2.0f;
        Quaternion leftRotation_1 = Quaternion.AngleAxis(-halfFOV, Vector3.up);
        Quaternion rightRotation_1 = Quaternion.AngleAxis(halfFOV, Vector3.up);

        // Rotating forward by -90 and +90 degrees about world up gives opposite vectors for a
        // level kart. The scale factors don't affect Vector3.Angle.
        Vector3 leftRayDirection_1 = leftRotation_1 * this.transform.forward * 10f;
        Vector3 rightRayDirection_1 = rightRotation_1 * this.transform.forward * 10f;

        //The wider this is, the larger the FOV.
        float bound = Vector3.Angle(leftRayDirection_1 * 15, rightRayDirection_1 * 15);

        // bound is in degrees (180 for a level kart) but is compared with a distance in world
        // units. With a level kart, an enemy within 180 units counts as found.
        float distance;
        if (closestEnemy != null)
        {
            distance = Vector3.Distance(closestEnemy.transform.position, transform.position);
        }
        else
        {
            detectEnemy();
            distance = Vector3.Distance(closestEnemy.transform.position, transform.position);
        }
        // FindWithTag returns one Kart-tagged object. If that object is the closest enemy, it
        // counts as found at any distance.
        if (bound > distance || closestEnemy == GameObject.FindWithTag("Kart"))
        {
            enemyFound = true;
            if (enemyFound == true)
            {
                chase();

            }
        }
        else
        {
            enemyFound = false;
            enemyInRange = false;
        }
        
    }

    /// <summary>
    /// Chooses which weapon to fire from the angle between the kart's facing and the enemy and from
    /// their distance. The first matching branch wins.
    /// </summary>
    void attack()
    {
        // Half-widths of 45, 36 and 30 degrees. For a level kart the bounds below come out as
        // bound_1 = 90, bound_2 = 60 and bound_3 = 72.
        float attackVisionAngle1 = totalFOV / 4.0f;
        float attackVisionAngle2 = totalFOV / 5.0f;
        float attackVisionAngle3 = totalFOV / 6.0f;
        Quaternion leftRotation_1 = Quaternion.AngleAxis(-attackVisionAngle1, Vector3.up);
        Quaternion rightRotation_1 = Quaternion.AngleAxis(attackVisionAngle1, Vector3.up);

        Quaternion leftRotation_2 = Quaternion.AngleAxis(-attackVisionAngle2, Vector3.up);
        Quaternion rightRotation_2 = Quaternion.AngleAxis(attackVisionAngle2, Vector3.up);

        Quaternion leftRotation_3 = Quaternion.AngleAxis(-attackVisionAngle3, Vector3.up);
        Quaternion rightRotation_3 = Quaternion.AngleAxis(attackVisionAngle3, Vector3.up);

        Vector3 leftRayDirection_1 = leftRotation_1 * this.transform.forward * 10f;
        Vector3 rightRayDirection_1 = rightRotation_1 * this.transform.forward * 10f;

        Vector3 leftRayDirection_2 = leftRotation_2 * this.transform.forward * 9f;
        Vector3 rightRayDirection_2 = rightRotation_2 * this.transform.forward * 9f;

        Vector3 leftRayDirection_3 = leftRotation_3 * this.transform.forward * 7f;
        Vector3 rightRayDirection_3 = rightRotation_3 * this.transform.forward * 7f;

        float distance = Vector3.Distance(closestEnemy.transform.position, this.transform.position);
        float angle = Vector3.Angle(this.transform.forward, closestEnemy.transform.position - this.transform.position);
        float bound_1 = Vector3.Angle(leftRayDirection_1 * 15, rightRayDirection_1 * 15);
        float bound_2 = Vector3.Angle(leftRayDirection_3 * 7, rightRayDirection_3 * 7);
        float bound_3 = Vector3.Angle(leftRayDirection_2 * 7, rightRayDirection_2 * 7);
        if (enemyFound)
        {

            // Flamethrower fires when the enemy is within bound_2 (60 degrees for a level kart).
            // ChainLightning also needs a distance of 82 or less. currItem is checked before the
            // tiered weapon.
            if (angle < bound_2 && currItem == Item.Flamethrower || angle < bound_2 && tieredWeapon == Item.Flamethrower || angle < bound_2 && currItem == Item.ChainLightning && distance <= 82 || angle < bound_2 && tieredWeapon == Item.ChainLightning && distance <= 82)
            {
                if (currItem == Item.Flamethrower)
                {
                    enemyInRange = true;
                    UseItem();
                    flameThrowerUsed = true;
                }
                else if (currItem == Item.ChainLightning)
                {
                    enemyInRange = true;
                    UseItem();
                }
                else if (tieredWeapon == Item.ChainLightning)
                {
                    enemyInRange = true;
                    UseTieredItem();
                }
                else
                {
                    // Reached only when the tiered weapon is Flamethrower, since the other three
                    // matches are handled above.
                    enemyInRange = true;
                    UseTieredItem();
                    flameThrowerUsed = true;
                }
            }
            else if (bound_1 > bound_3 && currItem == Item.Hammer && angle < 30 && distance < 25 || bound_1 > bound_3 && tieredWeapon == Item.Hammer && angle < 30 && distance < 25)
            {
                if (currItem == Item.Hammer)
                {
                    enemyInRange = true;
                    UseItem();
                    hammerAnimationDone = false;
                    hammerAnimationTimer = hammerAnimationTime;
                }
                else
                {
                    enemyInRange = true;
                    UseTieredItem();
                    hammerAnimationDone = false;
                    hammerAnimationTimer = hammerAnimationTime;
                }
            }

            else if (distance <= 250 && (angle < 15))
            {
                enemyInRange = true;
                // RangARang also needs 90 units or less, while Rocket fires anywhere in the
                // 250-unit, 15-degree cone. The single item and the tiered weapon are tested
                // independently, so both can fire in one call.
                if (currItem == Item.RangARang && 90 >= distance || currItem == Item.Rocket)
                {
                    UseItem();
                }
                if (tieredWeapon == Item.RangARang && 90 >= distance || tieredWeapon == Item.Rocket)
                {
                    UseTieredItem();
                }

            }
            else if (distance < 130 && bound_1 < 30 && currItem == Item.AcidRain || distance < 130 && bound_1 < 30 && tieredWeapon == Item.AcidRain)
            {
                enemyInRange = true;
                if (currItem == Item.AcidRain)
                {
                    UseItem();
                }
                else
                {
                    UseTieredItem();
                }

            }
            else
            {
                // When no aim test matches, both the held item and the tiered weapon are fired
                // anyway. UseTieredItem still respects the cooldown.
                UseItem();
                UseTieredItem();
            }
        }
        else if (enemyInRange == true)
        {
            UseItem();
            UseTieredItem();
            if (Vector3.Distance(transform.position, closestEnemy.transform.position) < 150)
            {
                // RotateTowards with a 360-radian step turns the facing fully onto the enemy in
                // one call when it is within 150 units.
                transform.forward = Vector3.RotateTowards(transform.forward, closestEnemy.transform.position - transform.position, 360, 0);
            }
        }
        else
        {
            // With neither flag set, enemyFound is set so the next frame's task choice keeps
            // chasing.
            enemyFound = true;
            attacking = false;
        }
    }

    //Determines the distance to an object
    int ByDistance(GameObject a, GameObject b)
    {
        // Comparison for List.Sort that orders objects by ascending distance from this kart.
        var aD = Vector3.Distance(transform.position, a.transform.position);
        var bD = Vector3.Distance(transform.position, b.transform.position);

        return aD.CompareTo(bD);
    }

    GameObject findclosestItemSpawn()
    {
        // Tracks squared distances, which rank the same as distances without a square root.
        float shortestDistance = Mathf.Infinity;

        GameObject[] items = GameObject.FindGameObjectsWithTag("ItemSpawn");

        // Refills from the scene when the list has fewer than two entries. Spawns already present
        // are added again.
        if (itemSpawnList.Count < 2)
        {
            for (int i=0; i < items.Length; i++)
            {
                itemSpawnList.Add(items[i]);
            }
        }

        // Iterates a copy so the Remove calls below don't break the enumeration. For each listed
        // spawn, the inner loop finds its scene entry by reference.
        foreach (GameObject item in itemSpawnList.ToArray())
        {
            Vector3 distance = item.transform.position - this.transform.position;
            var squareDistance = distance.sqrMagnitude;
            for (int i=0; i < items.Length; i++)
            {
                Item spawnItem =items[i].GetComponent<ItemSpawner>().GetItem();
                // Empty spawns are dropped from the list, and only a stocked spawn nearer than the
                // best so far replaces closestItemSpawn.
                if (spawnItem == Item.NULL)
                {
                itemSpawnList.Remove(items[i]);

                }
                else if (squareDistance < shortestDistance && spawnItem != Item.NULL && items[i] == item)
                {
                    closestItemSpawn = item;
                    shortestDistance = squareDistance;
                }
            }
            if (item != null)
            {
                itemSpawnList.Sort(ByDistance);
            }
        }
        // If no stocked spawn matched, the previous closestItemSpawn is returned unchanged.
        return closestItemSpawn;
    }

    //Determines the closest enemy
    GameObject detectEnemy()
    {
        // Scans enemies for the nearest one by squared distance, removing this kart's own entry
        // when met. closestEnemy keeps its previous value if no other enemy exists.
        float shortestDistance = Mathf.Infinity;

        foreach (var enemy in enemies.ToArray())
        {
            Vector3 distance = enemy.transform.position - this.transform.position;
            var squareDistance = distance.sqrMagnitude;
            if (enemy == this.gameObject)
            {
                enemies.Remove(enemy);
            }
            else
            {
                // Sorting only reorders the live list. The loop walks the earlier copy, so the
                // scan order is unchanged.
                enemies.Sort(ByDistance);
                if (squareDistance < shortestDistance)
                {
                    closestEnemy = enemy;
                    shortestDistance = squareDistance;
                }
            }
        }
        return closestEnemy;
    }
    #endregion

    void respawn()
    {
        // Integer Range excludes nodeList.Count, so any node can be chosen.
        int randnum = UnityEngine.Random.Range(0, nodeList.Count);
        GameObject respawnNode = nodeList[randnum];
        respawnPosition = respawnNode.transform.position;
        // Hits and carried leaves are reset here rather than in Hit, so a kart that lost a life
        // comes back with 3 hits and no leaf.
        hits = 3;
        currLeaf = 0;

        this.transform.position = respawnPosition;
        this.transform.rotation = respawnRotation;
        respawning = false;
    }

    #region Collision
    void OnTriggerEnter(Collider other)
    {
        // Only the first trigger after each Update is handled. A second overlap in the same cycle
        // is ignored until isColliding is cleared.
        if (isColliding) return;
        isColliding = true;

        #region Karts Collecting Leaf Pieces
        // Pickups are matched by exact object name, so renamed instances aren't recognised.
        if (other.gameObject.name == "Health Leaf")
        {
            Destroy(other.gameObject);
            hasLeaf = true;
            currLeaf += 1;
        }
        #endregion

        #region Hitting Players
        if (other.gameObject.name == "Mine")
        {
            // Mines only hurt the kart in hover mode (kartMode false). In kart mode the method
            // returns, which also skips every check below for this trigger.
            if (kartMode == false)
            {
                if ( gameObject != null)
                {
            if (other.transform != null || gameObject != null)
            {
                // The mine's sender is credited through Hit, which notifies it with
                // successfull_hit.
                Hit(other.transform.GetComponentInChildren<GravityMine>().GetSender());
                }
                    Destroy(other.gameObject);
                }
            }
            else
            {
                return;
            }
        }
        if (other.gameObject.name == "FreezeBlast")
        {
            hitByFreezeBlast = true;
        }

        // Caltrops only affect the kart in kart mode, where they deal a hit and start the
        // slowdown. Otherwise the method returns early.
        if (other.gameObject.name == "Caltrops")
        {
            if (kartMode == true)
            {
                hitByCaltrops = true;
                Hit(other.gameObject.GetComponent<Caltrops>().GetSender());
                Destroy(other.gameObject);
            }
            else
            {
                return;
            }
        }
        if (other.gameObject.name == "Hammer")
        {
            // Ignores a hammer whose grandparent has this kart's name, so a kart's own swing
            // doesn't hurt it.
            if (other.transform.parent.parent.name == gameObject.name)
            {
                return;
            }
            Hit(other.transform.parent.parent.GetComponentInChildren<Hammer>().GetSender());
        }
        #endregion 

        #region Item Spawn
        // An empty spawn sends the kart to the next stocked one. A stocked spawn is emptied
        // through PickUp and its item is stored through AddItem.
        if (other.gameObject.tag == "ItemSpawn" || other.gameObject.name == "ItemBox")
        {
            Item item = other.GetComponent<ItemSpawner>().GetItem();
            if (item == Item.NULL)
            {
                findclosestItemSpawn();
            }
            else
            {
                other.GetComponent<ItemSpawner>().PickUp();
                AddItem(item);
            }
        }
        #endregion 

        #region Freeze Frame Transforms
        // Only the first entry starts the damage tick. Later entries into an acid or flame area
        // don't reset its timer or collider.
        if (other.gameObject.name == "AcidRain" && inAcidRain == false)
        {
            acidTimer = acidSecPerHit;
            inAcidRain = true;
            acidCollider = other;
        }
        if (other.gameObject.name == "Flamethrower" && inFlameThrower == false)
        {
            flameTimer = flameSecPerHit;
            inFlameThrower = true;
            flameCollider = other;
        }
        #endregion

        #region Banking & Bank Explosion
        if (other.gameObject.name == "Bank")
        {
            // Banking also clears hasLeaf, so the next Update drops the bank task.
            bankLeaves();
            Instantiate(Explosion, other.transform.position, other.transform.rotation);
            hasLeaf = false;
        }
        #endregion 

        #region Course Transforms
        // Applies a 20-unit impulse along x toward the ramp's x position. No x force is applied
        // when the coordinates are equal.
        if (other.gameObject.tag == "JumpRamp")
        {
            if (transform.position.x > other.gameObject.transform.position.x)
            {
                gameObject.rigidbody.AddForce(Vector3.left * 20, ForceMode.Impulse);
            }
            if (transform.position.x < other.gameObject.transform.position.x)
            {
                gameObject.rigidbody.AddForce(Vector3.right * 20, ForceMode.Impulse);
            }
        }

        // Applies a 25-unit impulse per axis toward the boundary object's position on x and z, so
        // a diagonal offset gets two impulses.
        if (other.gameObject.tag == "InvisibleBoundary")
        {
            if (transform.position.x > other.gameObject.transform.position.x)
            {
                gameObject.rigidbody.AddForce(Vector3.left * 25, ForceMode.Impulse);
            }
            if (transform.position.x < other.gameObject.transform.position.x)
            {
                gameObject.rigidbody.AddForce(Vector3.right * 25, ForceMode.Impulse);
            }
            if (transform.position.z > other.gameObject.transform.position.z)
            {
                gameObject.rigidbody.AddForce(Vector3.back * 25, ForceMode.Impulse);
            }
            if (transform.position.z < other.gameObject.transform.position.z)
            {
                gameObject.rigidbody.AddForce(Vector3.forward * 25, ForceMode.Impulse);
            }
        }
        #endregion
    }

    /// <summary>
    /// Hazard damage also stops when the collider is destroyed, which Update checks through the
    /// stored collider.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name == "AcidRain")
        {
            inAcidRain = false;
        }
        if (other.gameObject.name == "Flamethrower")
        {
            inFlameThrower = false;
        }
    }

    void OnCollisionEnter(Collision col)
    {
        // Pushes the other kart's rigidbody away from this one on each axis where their positions
        // differ, with 25 units of impulse per axis.
        if (col.gameObject.tag == "Kart" || col.gameObject.tag == "AI")
        {
            if (transform.position.x > col.gameObject.transform.position.x)
            {
                col.rigidbody.AddForce(Vector3.left * 25, ForceMode.Impulse);
            }
            if (transform.position.x < col.gameObject.transform.position.x)
            {
                col.rigidbody.AddForce(Vector3.right * 25, ForceMode.Impulse);
            }
            if (transform.position.z > col.gameObject.transform.position.z)
            {
                col.rigidbody.AddForce(Vector3.back * 25, ForceMode.Impulse);
            }
            if (transform.position.z < col.gameObject.transform.position.z)
            {
                col.rigidbody.AddForce(Vector3.forward * 25, ForceMode.Impulse);
            }
        }
    }
    #endregion

    #region Items
    //Pickup Item
    void AddItem(Item item)
    {
        // A new pickup replaces any held item. Mine, LeafScreen, FreezeBlast and Illusory are
        // stored as ChainLightning, RangARang, Flamethrower and Hammer. A Leaf adds to the carried
        // leaves instead of changing currItem.
        switch (item)
        {
            case Item.RangARang:
                currItem = Item.RangARang;
                break;
            case Item.Caltrops:
                currItem = Item.Caltrops;
                break;
            case Item.Rocket:
                currItem = Item.Rocket;
                break;
            case Item.Mine:
                        currItem = Item.ChainLightning;
                break;
            case Item.Shield:
                currItem = Item.Shield;
                break;
            case Item.Hammer:
                currItem = Item.Hammer;
                break;
            case Item.Leaf:
                        hasLeaf = true;
                        currLeaf += 1;            
                break;
            case Item.Flamethrower:
                currItem = Item.Flamethrower;
                break;
            case Item.AcidRain:
                currItem = Item.AcidRain;
                break;
            case Item.ItemPulse:
                currItem = Item.ItemPulse;
                break;
            case Item.ChainLightning:
                currItem = Item.ChainLightning;
                break;
            case Item.LeafScreen:
                    currItem = Item.RangARang;
                break;
            case Item.FreezeBlast:
                    currItem = Item.Flamethrower;
                break;
            case Item.Illusory:
                    currItem = Item.Hammer;
                break;
        }
        // Clears the item task so the next task choice can move on once an item is in hand.
        findingItem = false;
    }

    //Banking Leafs

    private void bankLeaves()
    {
        // For example, carrying 3 leaves at 800 points gives 1100 points. That passes 900, so one
        // life is added and 100 points remain, and 950 would leave -50.
        bankedLeaves += currLeaf;
        currPts += leafPtVal * currLeaf;
        currLeaf = 0;
        // At most one life is granted per deposit, however far the total is above the threshold.
        if (currPts > 900)
        {
            lives += 1;
            //Shows the threshold carry over
            currPts -= 1000;
        }
        hasLeaf = false;
        findingBank = false;
        // Passes the running total of all banked leaves, so tiers only rise over a match.
        UpgradeTieredWeapon(bankedLeaves);
    }

    void UseItem()
    {
        // Always fires at Tier1. currItem is only cleared after the switch because ShootItem reads
        // it.
        switch (currItem)
        {
            case Item.NULL:

                break;

            case Item.RangARang:
                ShootItem( ItemTier.Tier1, false);
                break;

            case Item.Caltrops:
                PlaceCaltrops(ItemTier.Tier1);
                break;
            
            case Item.Rocket:
                ShootItem(ItemTier.Tier1, false);
                break;

            case Item.Shield:
                DeployShield( ItemTier.Tier1);
                break;

            case Item.Hammer:
                UseHammer(ItemTier.Tier1);
                break;

            case Item.Flamethrower:
                UseFlamethrower(ItemTier.Tier1);
                break;

            case Item.AcidRain:
                UseAcidRain(ItemTier.Tier1);
                break;

            case Item.ItemPulse:
                UseItemPulse(ItemTier.Tier1);
                break;

            case Item.ChainLightning:
                UseChainLightning(ItemTier.Tier1);
                break;
        }
        currItem = Item.NULL;
    }
    /// <summary>
    /// Fires only when not on cooldown, then reloads cooldownTimer from the table. onCooldown is
    /// set even when nothing fired, so a call during cooldown doesn't shorten the wait.
    /// </summary>
    void UseTieredItem()
    {
        if (!onCooldown)
        {
            cooldownTimer = GetCooldownTime();
            switch (tieredWeapon)
            {

                case Item.RangARang:
                    ShootItem(tieredWeaponTier, true);
                    break;
                case Item.Caltrops:
                    PlaceCaltrops(tieredWeaponTier);
                    break;
                case Item.Rocket:
                    ShootItem(tieredWeaponTier, true);
                    break;

                case Item.Shield:
                    DeployShield(tieredWeaponTier);
                    break;

                case Item.Hammer:
                    UseHammer(tieredWeaponTier);
                    break;

                case Item.Flamethrower:
                    UseFlamethrower(tieredWeaponTier);
                    break;

                case Item.AcidRain:
                    UseAcidRain(tieredWeaponTier);
                    break;

                case Item.ChainLightning:
                    UseChainLightning(tieredWeaponTier);
                    break;
            }
            
        }
        onCooldown = true;
    }

    void ShootItem(ItemTier itemTier, bool isTieredWeapon)
    {
        // Exactly one of the two switches is active: the first spawns from currItem for single
        // items, and the second from tieredWeapon for the tiered weapon.
        switch (isTieredWeapon ? Item.NULL : this.currItem)
        {
            case Item.Rocket:
                GameObject rocket = (GameObject)Instantiate(Rocket, SpawnPoint.transform.position, SpawnPoint.transform.rotation);
                rocket.GetComponent<Projectile>().Initialize(this.gameObject, itemTier);
                // The spawned object's name is set because trigger handling elsewhere matches by
                // object name.
                rocket.name = "Rocket";
                
                break;
            case Item.RangARang:
                GameObject rang = (GameObject)Instantiate(RangARang, SpawnPoint.transform.position, SpawnPoint.transform.rotation);
                rang.GetComponent<RangARang>().Initialize(this.gameObject, itemTier);
                rang.name = "RangARang";
                break;
        }
        switch (isTieredWeapon ? tieredWeapon : Item.NULL)
        {
            case Item.Rocket:
                GameObject rocket = (GameObject)Instantiate(Rocket, SpawnPoint.transform.position, SpawnPoint.transform.rotation);
                rocket.GetComponent<Projectile>().Initialize(this.gameObject, itemTier);
                rocket.name = "Rocket";
                break;
            case Item.RangARang:
                GameObject rang = (GameObject)Instantiate(RangARang, SpawnPoint.transform.position, SpawnPoint.transform.rotation);
                rang.GetComponent<RangARang>().Initialize(this.gameObject, itemTier);
                rang.name = "RangARang";
                break;
        }
    }

    void PlaceCaltrops(ItemTier itemTier)
    {
        GameObject caltrops = (GameObject)Instantiate(Caltrops, MineSpawnPoint.transform.position, MineSpawnPoint.transform.rotation);
        caltrops.GetComponent<Caltrops>().Initialize(this.gameObject, itemTier);
        caltrops.name = "Caltrops";
    }

    void DeployShield(ItemTier itemTier)
    {
        GameObject shield = (GameObject)Instantiate(Shield, transform.position, transform.rotation);
        shield.GetComponent<Shield>().Initialize(this.gameObject, itemTier);
        // Parented under the kart and named "Shield", which DisableShield relies on to find and
        // destroy it.
        shield.transform.parent = transform;
        shield.name = "Shield";
        shieldEnabled = true;
    }

    void DisableShield()
    {
        shieldEnabled = false;
        shieldTimer = 5f;
        // transform.Find matches a direct child by name, so it finds the instance made by
        // DeployShield.
        Destroy(transform.Find("Shield").gameObject);
    }

    void UseHammer(ItemTier itemTier)
    {
        GameObject hammer = (GameObject)Instantiate(Hammer, SpawnPoint.transform.position, transform.rotation);
        hammer.GetComponent<Hammer>().Initialize(this.gameObject, itemTier);
        hammer.name = "HammerAim";
    }

    void UseFlamethrower(ItemTier itemTier)
    {
        GameObject flame = (GameObject)Instantiate(FlameThrower, FlamethrowerPoint.position, FlamethrowerPoint.rotation);
        flame.GetComponent<Flamethrower>().Initialize(this.gameObject, itemTier);
        // Parented so the flame area moves with the kart. The "Flamethrower" name is what
        // OnTriggerEnter matches on other karts.
        flame.transform.parent = transform;
        flame.name = "Flamethrower";
    }

    void UseAcidRain(ItemTier itemTier)
    {
        // Spawns on top of the current closestEnemy rather than at the kart's own spawn point.
        GameObject acid = (GameObject)Instantiate(AcidRain, closestEnemy.transform.position, Quaternion.Euler(90, 0, 0));
        acid.GetComponent<AcidRain>().Initialize(this.gameObject, itemTier);
        acid.name = "AcidRain";
    }

    void UseChainLightning(ItemTier itemTier)
    {
        GameObject lightning = (GameObject)Instantiate(ChainLightning, FlamethrowerPoint.transform.position, FlamethrowerPoint.transform.rotation);
        lightning.GetComponent<ChainLightning>().Initialize(this.gameObject, itemTier);
        lightning.name = "ChainLightning";
    }

    void UseItemPulse(ItemTier itemTier)
    {
        // Clears the held item of every Kart and AI, this kart included, since it is tagged with
        // one of these tags and is found too.
        GameObject[] kartarr = GameObject.FindGameObjectsWithTag("Kart");
        GameObject[] aiarr = GameObject.FindGameObjectsWithTag("AI");
        int size = (playerEnemies.Length + aiEnemies.Length);
        GameObject[] enemyarr = new GameObject[size];
        // Concat builds the real array, replacing the one sized from the Start-time counts.
        enemyarr = kartarr.Concat(aiarr).ToArray();

        foreach (GameObject enemy in enemyarr)
        {
            if (enemy.tag =="Kart")
            {
            KartItemsController enemyItem = enemy.GetComponent<KartItemsController>();
            if (enemyItem != null)
            {
                enemyItem.CurrentItem = Item.NULL;
                    // The tier check adds a cooldown to each target on top of clearing its item.
                    if (itemTier == ItemTier.Tier2 || itemTier == ItemTier.Tier3)
                    {
                        enemyItem.cooldownTimer = enemyItem.GetCooldownTime();
                        enemyItem.onCooldown = true;
                    }
            }
            }
            else
            {
                RacingAI enemyItemAI = enemy.GetComponent<RacingAI>();
                if (enemyItemAI.GetItem() != Item.NULL)
                {
                    enemyItemAI.currItem = Item.NULL;
                    if (itemTier == ItemTier.Tier2 || itemTier == ItemTier.Tier3)
                    {
                        enemyItemAI.cooldownTimer = enemyItemAI.GetCooldownTime();
                        enemyItemAI.onCooldown = true;
                    }
                }
            }
        }
    }

    #endregion

    #region Gameplay
    //Call when hit by another vehicle
    public void Hit(GameObject sender)
    {
        // An active shield blocks a hit unless the kart is standing in acid rain.
        if (shieldEnabled == true && inAcidRain == false)
        {
            return;
        }
        hits--;
        // Hits are not reset here. respawn restores them to 3 after the delay set by SubtractLife.
        if (hits == 0)
        {
            SubtractLife();
        }

        /*Hit Effect*/
        GameObject hit = (GameObject)Instantiate(hitEffect, this.transform.position, Quaternion.identity);
        // The effect is parented to the kart so it follows it, and removed after one second.
        hit.transform.parent = this.transform;
        Destroy(hit, 1f);

        if (sender != null)
        {
            // SendMessage calls successfull_hit on the attacker. Its default options log an error
            // if no component there has that method.
            sender.SendMessage("successfull_hit");
        }
    }

    void SubtractLife()
    {
        lives--;
        if (lives == 0)
        {
            // Reduces the controller's in-play count before marking the kart destroyed. The next
            // Update then untags and destroys it.
            GameObject.Find("GameController").GetComponent<OfflineController>().totalInPlay = GameObject.Find("GameController").GetComponent<OfflineController>().totalInPlay - 1;
            isDestroyed = true;
        }
        else
        {
            respawning = true;
        }
    }

    void avoid()
    {
        // Bit masks for layers 12 and 14, used to limit each forward raycast to one layer.
        int playerMask = 1 << 12;
        int aiMask = 1 << 14;

        RaycastHit hit;

        // A layer-12 hit closer than 100 units sets wallSeen and rebuilds the path.
        if(Physics.Raycast(transform.position, transform.forward, out hit, Mathf.Infinity, playerMask) && hit.distance <100)
        {
            wallSeen = true;
            newPath();
        }

        // wallSeen is only cleared when the layer-14 ray hits nothing.
        if(Physics.Raycast(transform.position, transform.forward, out hit, Mathf.Infinity, aiMask))
        {
            if(hit.distance < 25)
            {
                newPath();
            }
        }

        else
        {
            wallSeen = false;
        }
    }
    #endregion

    #region Tiered Weapon & Enemy List
    void UpgradeTieredWeapon( int bankedLeaves)
    {
        if (bankedLeaves < LEAVES_TO_TIER_2)
        {
            tieredWeaponTier = ItemTier.Tier1;
        }
        else if (bankedLeaves >= LEAVES_TO_TIER_2 && bankedLeaves < LEAVES_TO_TIER_3)
        {
            tieredWeaponTier = ItemTier.Tier2;
        }
        else if (bankedLeaves >= LEAVES_TO_TIER_3)
        {
            tieredWeaponTier = ItemTier.Tier3;
        }
        // Reloads the cooldown length for the new tier so the next cooldown uses the faster value.
        cooldownTimer = GetCooldownTime();
    }

    void setTieredItem(Item item)
    {
        tieredWeapon = item;
        // Every rolled weapon starts at Tier1, whatever tier was held before.
        tieredWeaponTier = ItemTier.Tier1;
    }

    void newEnemyList()
    {
        // Called through BroadcastMessage by a kart that is being destroyed. It rebuilds enemies
        // from the AI and Kart tags still present.
        aiEnemies = GameObject.FindGameObjectsWithTag("AI");
        playerEnemies = GameObject.FindGameObjectsWithTag("Kart");
        enemies = new List<GameObject>();
        for (int i = 0; i < aiEnemies.Length; i++)
        {
            enemies.Add(aiEnemies[i]);

        }
        for (int i = 0; i < playerEnemies.Length; i++)
        {
            enemies.Add(playerEnemies[i]);
        }
        // oneMoreAlive is set only when exactly one tagged object remains. aiVision then chases
        // Karts regardless of distance or held leaf.
        if (enemies.Count == 1)
        {
            oneMoreAlive = true;
        }
        else
        {
            oneMoreAlive = false;
        }
    }
    #endregion
    #region AccessorMethodsItem

    #region ItemInformation

    public string GetItemName()
    {
        return itemName;
    }

    public int GetHits() { return hits; }
    public int GetLives() { return lives; }
    public Item GetItem() { return currItem; }
    public Item GetTieredWeapon() { return tieredWeapon; }
    public bool GetCooldown() { return onCooldown; }
    private List<GameObject> GetEnemyList() { return enemies; }
    public bool GetShieldEnabled() { return shieldEnabled; }

    #endregion

    public float GetCooldownTime()
    {
        // Reads the table at the current weapon and tier. tieredWeapon and tieredWeaponTier must
        // both be in range of its 13 rows and 3 columns.
        return cooldownValues[(int)tieredWeapon, (int)tieredWeaponTier];
    }
    #endregion

    #region Pausing
    public void changePause()
    {
        if (isPaused == true)
        {
            isPaused = false;
        }
        else
        {
            isPaused = true;
        }
    }
    #endregion
    
    #region Hovering
    public void ToggleHoverMode()
    {
        // The object tagged "MyKart" must exist. Its name is the prefix for every animation clip
        // this AI plays.
        string Name = GameObject.FindWithTag("MyKart").name;
        switch (m_Mode)
        {
            // Only the two stable modes start a transition. kartMode is flipped at the start, so
            // mine and caltrops rules switch before the animation finishes.
            case KartMode.Kart:
                m_Mode = KartMode.TransitioningToHovercraft;
                if (OnTransformationStart != null)
                {
                    OnTransformationStart(KartMode.TransitioningToHovercraft);
                }
                anim.Play(Name + "_IntoHover");
                kartMode = false;
                break;
            case KartMode.Hovercraft:
                m_Mode = KartMode.TransitioningToKart;
                if (OnTransformationStart != null)
                {
                    OnTransformationStart(m_Mode);
                }
                anim.Play(Name + "_IntoRacer");
                kartMode = true;
                break;
            default:
                break;
        }
    }

    //Animate the AI's transitions
    public void AnimationCheck(KartMode mode)
    {
        // Runs every frame with the current mode. When several CrossFade calls match in one frame,
        // the later one takes over the fade.
        string Name = GameObject.FindWithTag("MyKart").name;
        if (mode == KartMode.Kart)
        {
            // In kart mode both tests pass for a dot product between -0.5 and 0.5. For example, at
            // 0 the left-turn clip is crossfaded last.
            if (Vector3.Dot(transform.right, Vector3.right) < .5f)
            {
                anim.CrossFade(Name + "_NormalTurn_Right");
            }
            if (Vector3.Dot(transform.right, Vector3.right) > -0.5f)
            {
                anim.CrossFade(Name + "_NormalTurn_Left");
            }
        }
        else if (mode == KartMode.Hovercraft)
        {
            if (Vector3.Dot(transform.right, Vector3.right) > .5f)
            {
                anim.CrossFade(Name + "_HoverTurn_Left");
            }
            if (Vector3.Dot(transform.right, Vector3.right) < -0.5f)
            {
                anim.CrossFade(Name + "_HoverTurn_Right");
            }
            // These velocity tests run after the turn tests, so any forward, backward or sideways
            // motion overrides the turn clip. The strafe clips, checked last, win whenever there
            // is sideways velocity.
            if (Vector3.Dot(transform.forward, this.rigidbody.velocity.normalized) > 0)
            {
                anim.CrossFade(Name + "_HoverForwards");
            }
            if (Vector3.Dot(transform.forward, this.rigidbody.velocity.normalized) < 0)
            {
                anim.CrossFade(Name + "_HoverBackwards");
            }
            if (Vector3.Dot(transform.right, this.rigidbody.velocity.normalized) > 0)
            {
                anim.CrossFade(Name + "_HoverStrafe_Right");
            }
            if (Vector3.Dot(transform.right, this.rigidbody.velocity.normalized) < 0)
            {
                anim.CrossFade(Name + "_HoverStrafe_Left");
            }
        }
    }
    #endregion
    /// <summary>
    /// Called on this kart through SendMessage from the Hit method of a kart it damaged. It only
    /// logs.
    /// </summary>
    public void successfull_hit()
    {
        Debug.Log("AI HIT SOMEONE");
    }
}

/*
 * Runs one computer-controlled kart in an online match. Start gathers item spawns and enemies.
 * Each Update then counts down the effect timers (flame, hammer, acid, caltrops, shield, respawn,
 * cooldown) and fires items through networkView RPCs. It then sets exactly one state flag and
 * steers the NavMeshAgent toward the bank, an enemy, an item spawn or a safe spot. aiVision and
 * detectEnemy choose closestEnemy, and findclosestItemSpawn chooses closestItemSpawn. newPath
 * reads whichever state flag is set, so Update's state switch has to run before any repath that
 * depends on it. Trigger callbacks handle pickups, leaves and damage, and bankLeaves turns carried
 * leaves into points.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Linq;


using System;

public class OnlineAI : MonoBehaviour
{
    //Private Variables
    private const int LEAVES_TO_TIER_2 = 3;
    private const int LEAVES_TO_TIER_3 = 6;

    //Connections
    private NavMeshAgent nma;
    private NavMeshPath path;
    private NavMeshPathStatus status;
    private OnlineItemSpawner its;
    private AudioSource sba;
    private OnlineController oc;
    private DataController dc;
    private OnlineMenuController omc;

    //Variables
    public List<GameObject> itemSpawnList;
    public GameObject closestItemSpawn;
    public Item currItem;
    public Item tieredWeapon;
    public ItemTier tieredWeaponTier;
    public bool onCooldown;
    public float cooldownTimer;
    public Transform SpawnPoint, MineSpawnPoint, FlamethrowerPoint;
    public GameObject hitEffect;
    public GameObject RangARang, Rocket, Caltrops, Mine, Shield, Explosion, LifeLeaf1, LifeLeaf2, Hammer, FlameThrower, AcidRain, ChainLightning;
    private int bankedLeaves;
    public GameObject bank;
    public bool enemyFound, enemyInRange;
    public GameObject[] aiEnemies, playerEnemies;
    public List<GameObject> enemies, players;
    public GameObject closestEnemy;
    public KartController item;
    public bool shieldEnabled;
    /// <summary>
    /// GetCooldownTime reads this table as [(int)tieredWeapon, (int)tieredWeaponTier], so rows
    /// follow the numeric order of Item and the three columns follow ItemTier. For example, row 3
    /// at tier index 1 gives 4.8 seconds. An item value past the last row, or a tier outside 0..2,
    /// throws IndexOutOfRangeException.
    /// </summary>
    private float[,] cooldownValues = {
            {0,0,0},{0,0,0}, //NULLS
            {5,4.4f,3},{6,4.8f,2.5f}, {9.5f,8.625f,6},{7.5f,5,3.75f},
            {10,7.5f,6.25f},{6,4,2}, {11,8,6}, {11.25f,10,7.5f}, {15,13.75f,12.5f},
            {10,6,4}
        };

    //Timers
    public float shieldTimer = 5.0f;
    /// <summary>
    /// acidTimer is reset to this after every acid hit. Update drains acidTimer at half of
    /// Time.deltaTime, so 0.5 here means one Hit per real second while standing in acid.
    /// </summary>
    private float acidSecPerHit = 0.5f;
    private float acidTimer = 5.0f;
    /// <summary>
    /// flameTimer is shared by two things: OnTriggerEnter sets it to this value when enemy flame
    /// touches the kart, and Update drains it at half rate while this kart's own flamethrower is in
    /// use.
    /// </summary>
    private float flameSecPerHit = 0.5f;
    private float flameTimer = 5.0f;
    /// <summary>
    /// attack loads hammerAnimationTimer with this value. While it runs down, Update keeps chasing
    /// true and enemyInRange false.
    /// </summary>
    private float hammerAnimationTime = 1.5f;
    private float hammerAnimationTimer;
    private bool hammerAnimationDone = true;

    //flags
    private bool inAcidRain;
    private bool acidRainUsed;
    private Collider acidCollider;
    private bool inFlameThrower;
    private bool flameThrowerUsed;
    private Collider flameCollider;
    /// <summary>
    /// Written by runAway; the runningAway branch of newPath paths toward it.
    /// </summary>
    private Vector3 safeDestination;

    //Speeds
    public float speed = 2f;
    /// <summary>
    /// Set by the Caltrops trigger. While caltropsSpeedTimer is positive, Update sets
    /// caltropsSlowSpeed to 5, which is subtracted from agent acceleration.
    /// </summary>
    private bool hitByCaltrops;
    private float caltropsSlowSpeed;
    private float caltropsSpeedTimer;

    //Respawn
    public bool hoverMode, respawning;
    /// <summary>
    /// After SubtractLife sets respawning, respawnTimer runs down from respawnTime (2 seconds).
    /// During the last half second Update zeroes the rigidbody velocity.
    /// </summary>
    private float respawnTimer, respawnTime = 2.0f;
    /// <summary>
    /// respawn overwrites respawnPosition with a random item spawn's position. respawnRotation
    /// keeps the rotation captured in Start.
    /// </summary>
    private Vector3 respawnPosition;
    private Quaternion respawnRotation;

    //Stats
    private int leafPtVal = 100;
    /// <summary>
    /// Hits left in the current life. Hit decrements it, reaching exactly 0 costs a life, and
    /// respawn sets it back to 3.
    /// </summary>
    public int hits = 3;
    public int currPts;
    public int lives = 3;
    /// <summary>
    /// Leaves carried but not yet banked. bankLeaves clears it and so does respawn, so carried
    /// leaves are lost on respawn.
    /// </summary>
    public int currLeaf;
    public bool hasLeaf;

    //flags
    public bool hasStarted, isDestroyed;
    /// <summary>
    /// Update clears this every frame and OnTriggerEnter sets it. So only the first trigger entered
    /// between two Updates is processed; later ones return early.
    /// </summary>
    private bool isColliding;
    public bool isPaused;

    //Raycast stuff
    public bool wallSeen;

    //Vision
    private float totalFOV = 180f;

    //Ground Check
    private Ray ray;
    private RaycastHit groundHit;


    /// <summary>
    /// Line colour reused by drawPath.
    /// </summary>
    private Color c;

    //States
    public bool attacking, findingEnemy, findingItem, chasing, findingBank, runningAway;




    // Use this for initialization
    void Start()
    {
        //Connections and Initializations
        nma = GetComponent<NavMeshAgent>();
        // Lets the agent slow down as it nears each destination instead of overshooting it.
        nma.autoBraking = true;

        // Transform.Find returns null when no child has that name. The projectile, mine and flame
        // spawners all dereference these points, so the prefab needs these children.
        SpawnPoint = transform.Find("SpawnPoint");
        MineSpawnPoint = transform.Find("MineSpawnPoint");
        FlamethrowerPoint = transform.Find("FlamethrowerPoint");

        // The kart starts with a Tier1 Rocket as its tiered weapon. cooldownTimer is filled from
        // the table before any use, because GetCooldownTime indexes by tieredWeapon and
        // tieredWeaponTier.
        setTieredItem(Item.Rocket);
        cooldownTimer = GetCooldownTime();

        // Points straight down; Update only moves its origin.
        ray = new Ray(Vector3.zero, -Vector3.up);

        // Snapshot of all ItemSpawn-tagged objects. findclosestItemSpawn later prunes empty spawns
        // from it and refills it when it drops below two entries.
        itemSpawnList = new List<GameObject>();
        GameObject[] gos = GameObject.FindGameObjectsWithTag("ItemSpawn");
        for (int i = 0; i < gos.Length; i++)
        {
            itemSpawnList.Add(gos[i]);
        }

        // respawn takes a new position but keeps this starting rotation.
        respawnPosition = transform.position;
        respawnRotation = transform.rotation;
        respawnTimer = respawnTime;

        // enemies merges AI-tagged and Kart-tagged objects. This kart is included if it is tagged
        // AI; detectEnemy drops it from the list on its first pass.
        aiEnemies = GameObject.FindGameObjectsWithTag("AI");
        playerEnemies = GameObject.FindGameObjectsWithTag("Kart");
        GameObject[] combinedEnemies = new GameObject[aiEnemies.Length + playerEnemies.Length];

        aiEnemies.CopyTo(combinedEnemies, 0);
        playerEnemies.CopyTo(combinedEnemies, aiEnemies.Length);

        enemies = new List<GameObject>();
        for (int i = 0; i < combinedEnemies.Length; i++)
        {
            enemies.Add(combinedEnemies[i]);
        }

    }



    //Update is called once per frame
    void Update()
    {
        // Nothing runs until hasStarted is set from outside this class.
        if (hasStarted)
        {
            // The tag is cleared first so that newEnemyList, which other AIs run through
            // BroadcastMessage, no longer finds this object under "AI". Destroy takes effect at
            // the end of the frame, and the !isDestroyed block below is skipped meanwhile.
            if (isDestroyed)
            {
                gameObject.tag = "Untagged";
                GameObject[] AI = GameObject.FindGameObjectsWithTag("AI");
                for (int i = 0; i < AI.Length; i++)
                {
                    AI[i].BroadcastMessage("newEnemyList");
                }
                Destroy(gameObject);
            }
            if (!isDestroyed)
            {
                //Vision and Navigation
                drawPath(nma.path);
                aiVision();
                avoid();
                ray.origin = transform.position;
                nma.updateRotation = true;
                nma.updatePosition = true;

                

                // A partial or invalid agent path is replaced at once with one toward the target
                // of the current state.
                if (nma.pathStatus == NavMeshPathStatus.PathPartial || nma.pathStatus == NavMeshPathStatus.PathInvalid)
                {
                    newPath();
                }
                // Ground alignment runs only while isPaused is true. It first tilts the kart onto
                // the hit normal, then slerps yaw toward an angle taken from position and normal.
                if (Physics.Raycast(ray, out groundHit) && isPaused)
                {
                    transform.rotation = Quaternion.FromToRotation(Vector3.up, groundHit.normal) * transform.rotation;
                    if (Vector3.Angle(transform.position, groundHit.normal) > 90)
                    {
                        float newzangle = Vector3.Angle(transform.position, groundHit.normal);
                        Quaternion newz = Quaternion.Euler(0, -newzangle, 0);

                        transform.rotation = Quaternion.Slerp(transform.rotation, newz, Time.deltaTime);
                    }
                    if (Vector3.Angle(transform.position, groundHit.normal) < 90)
                    {
                        float newzangle = Vector3.Angle(transform.position, groundHit.normal);
                        Quaternion newz = Quaternion.Euler(0, newzangle, 0);

                        transform.rotation = Quaternion.Slerp(transform.rotation, newz, Time.deltaTime);
                    }

                    else
                    {
                        transform.rotation = transform.rotation;
                    }
                }

                // Reopens OnTriggerEnter for the next physics step.
                isColliding = false;


                //Item status updates
                if (inFlameThrower && (flameCollider == null))
                {
                    inFlameThrower = false;
                }

                // While this kart's flamethrower is in use and the target is in range, the kart
                // keeps chasing with stoppingDistance 0. The timer drains at half rate, so a value
                // of 5 lasts 10 seconds. After that, flameThrowerUsed and chasing are cleared.
                if (flameThrowerUsed && !hasLeaf && enemyInRange)
                {
                    if (flameTimer > 0)
                    {
                        flameTimer -= Time.deltaTime / 2;
                        runningAway = false;
                        chasing = true;
                        nma.stoppingDistance = 0;
                    }
                    else
                    {
                        flameThrowerUsed = false;
                        chasing = false;
                    }
                }
                // A hammer swing locks the kart into chasing for hammerAnimationTime. enemyInRange
                // is held false so the in-range item block below does not fire during the swing.
                if (!hammerAnimationDone && !hasLeaf)
                {
                    if (hammerAnimationTimer > 0)
                    {
                        hammerAnimationTimer -= Time.deltaTime;
                        chasing = true;
                        enemyInRange = false;
                    }
                    else
                    {
                        hammerAnimationDone = true;
                        chasing = false;
                    }
                }
                if (inAcidRain && (acidCollider == null))
                {
                    inAcidRain = false;
                }
                // acidTimer drains at half speed. Starting from 0.5 it empties after 1 second, Hit
                // runs, and the timer resets, so three seconds in acid cost a full life.
                if (inAcidRain)
                {
                    if (acidTimer > 0)
                    {
                        acidTimer -= Time.deltaTime / 2;
                    }
                    else
                    {
                        Hit();
                        acidTimer = acidSecPerHit;
                    }
                }
                // Shares acidTimer with the block above. When it empties, the AcidRain field is
                // destroyed and the flag cleared.
                if (acidRainUsed)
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
                // caltropsSlowSpeed holds at 5 while the timer is positive and drops to 0 when it
                // runs out, which restores normal acceleration.
                if (hitByCaltrops)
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
                // The shield lasts shieldTimer seconds (5 by default). Then DisableShield removes
                // the child object and resets the timer.
                if (shieldEnabled)
                {
                    if (shieldTimer > 0)
                    {
                        shieldTimer -= Time.deltaTime;
                    }
                    else
                    {
                        DisableShield();
                    }
                }
                // Falling below y = -200 respawns the kart at once. It goes through respawn
                // directly, so no life is taken.
                if (transform.position.y < -200)
                {
                    respawn();
                }
                // respawning is set by SubtractLife. The 2-second delay runs here, and the timer
                // is restored for the next death.
                if (respawning)
                {
                    if (respawnTimer > 0)
                    {
                        respawnTimer -= Time.deltaTime;
                        if (respawnTimer < 0.5f)
                        {
                            rigidbody.velocity = Vector3.zero;
                        }
                    }
                    else
                    {
                        respawn();
                        respawnTimer = respawnTime;
                    }
                }
                // When the cooldown ends, the timer is preloaded from the table for the next
                // tiered use, which UseTieredItem reloads anyway.
                if (onCooldown)
                {
                    if (cooldownTimer > 0)
                    {
                        cooldownTimer -= Time.deltaTime;
                    }
                    else
                    {
                        onCooldown = false;
                        cooldownTimer = GetCooldownTime();
                    }
                }

                // Use items depending on current item state and handle item states 
                if (tieredWeapon == Item.Caltrops && !onCooldown || tieredWeapon == Item.Mine && !onCooldown)

                {
                    networkView.RPC("UseTieredItem", RPCMode.OthersBuffered);
                }
                // A Caltrops or Mine pickup is used in the same frame it is held. The local
                // UseItem call clears currItem, so it fires only once.
                if (currItem == Item.Caltrops || currItem == Item.Mine)
                {
                    UseItem();
                }
                // Attacks are launched only against Kart-tagged targets. closestEnemy must already
                // be set by aiVision or detectEnemy.
                if (closestEnemy.CompareTag("Kart") && enemyFound && enemyInRange && !hasLeaf)
                {
                    attacking = true;
                    attack();
                }
                // Shield and ItemPulse are fired as soon as an enemy is in range. A Leaf in
                // currItem is simply discarded. The outer test needs both currItem and
                // tieredWeapon to be non-NULL.
                if (enemyFound && enemyInRange && currItem != Item.NULL && tieredWeapon != Item.NULL && !hasLeaf)
                {
                    // Only Shield, ItemPulse and Leaf are handled here; attack item kinds are
                    // fired from attack.
                    if (currItem == Item.Shield || currItem == Item.ItemPulse || currItem == Item.Leaf)
                    {
                        if (currItem == Item.Leaf)
                        {
                            currItem = Item.NULL;
                        }
                        else
                        {
                            networkView.RPC("UseItem", RPCMode.OthersBuffered);
                        }
                    }
                    if (tieredWeapon == Item.Shield || tieredWeapon == Item.ItemPulse)
                    {
                        networkView.RPC("UseTieredItem", RPCMode.OthersBuffered);
                    }
                }

                //State Switching
                if (hasLeaf)
                {
                    findingBank = true;
                    findingEnemy = false;
                    findingItem = false;
                    chasing = false;
                    runningAway = false;
                    findBank();
                }

                else if (enemyFound && !hasLeaf)
                {

                    chasing = true;
                    findingBank = false;
                    findingEnemy = false;
                    findingItem = false;
                    runningAway = false;
                    chase();

                }
                else if (inAcidRain || inFlameThrower)
                {

                    runningAway = true;
                    findingBank = false;
                    findingEnemy = false;
                    findingItem = false;
                    chasing = false;
                    runAway();
                }
                else if (currItem == Item.NULL && !hasLeaf && !enemyFound && onCooldown)
                {

                    findingItem = true;
                    findingBank = false;
                    findingEnemy = false;
                    chasing = false;
                    runningAway = false;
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

            }
        }
    }

    /// <summary>
    /// Sets agent speed, acceleration and turn rate from speed, pushes the rigidbody forward, and
    /// sets the agent destination. Once the agent reports a complete path with zero remaining
    /// distance, newPath picks the next target.
    /// </summary>
    void findEnemy()
    {
        nma.speed = speed * 25;
        nma.acceleration = 10 + (speed / 2) - caltropsSlowSpeed;
        nma.angularSpeed = nma.speed + 150;
        rigidbody.velocity = transform.forward * speed;
        gameObject.GetComponent<NavMeshAgent>().destination = closestItemSpawn.transform.position;
        if (nma.pathStatus == NavMeshPathStatus.PathComplete && nma.remainingDistance == 0)
        {
            newPath();
        }
    }

    /// <summary>
    /// Same drive settings as findEnemy. The destination is closestItemSpawn, which
    /// findclosestItemSpawn has just refreshed in Update.
    /// </summary>
    void findWeapon()
    {
        nma.speed = speed * 25;
        nma.acceleration = 10 + (speed / 2) - caltropsSlowSpeed;
        nma.angularSpeed = nma.speed + 150;
        rigidbody.velocity = transform.forward * speed;
        GetComponent<NavMeshAgent>().destination = closestItemSpawn.transform.position;
        if (nma.pathStatus == NavMeshPathStatus.PathComplete && nma.remainingDistance == 0)
        {
            newPath();
        }
    }

    /// <summary>
    /// Within 250 units, attack is triggered every frame the kart chases. The agent stops 25 units
    /// short of the target and turns faster (+500) than in the other states.
    /// </summary>
    void chase()
    {
        nma.stoppingDistance = 25;
        if (Vector3.Distance(transform.position, closestEnemy.transform.position) < (250) && !hasLeaf)
        {
            chasing = false;
            attack();
        }
        nma.speed = speed * 25;
        nma.acceleration = 10 + (speed / 2) - caltropsSlowSpeed;
        nma.angularSpeed = nma.speed + 500;
        rigidbody.velocity = transform.forward * speed;
        gameObject.GetComponent<NavMeshAgent>().destination = closestEnemy.transform.position;
        if (nma.pathStatus == NavMeshPathStatus.PathComplete && nma.remainingDistance == 0)
        {
            newPath();
        }
    }

    /// <summary>
    /// Stopping distance 1 lets the kart drive into the bank trigger, where OnTriggerEnter banks
    /// the leaves. The destination is only updated while the kart is 5 units or more from the bank.
    /// </summary>
    void findBank()
    {
        nma.stoppingDistance = 1;
        nma.speed = speed * 25;
        nma.acceleration = 10 + (speed / 2) - caltropsSlowSpeed;
        nma.angularSpeed = nma.speed + 150;
        rigidbody.velocity = transform.forward * speed;
        if (Vector3.Distance(transform.position, bank.transform.position) >= 5)
        {
            gameObject.GetComponent<NavMeshAgent>().destination = bank.transform.position;
        }
    }

    /// <summary>
    /// Heads for closestItemSpawn as a refuge and stores it in safeDestination so newPath's
    /// runningAway branch uses the same point. It stops running away only when the position equals
    /// that point exactly.
    /// </summary>
    void runAway()
    {
        nma.speed = speed * 25;
        nma.acceleration = 10 + (speed / 2) - caltropsSlowSpeed;
        nma.angularSpeed = nma.speed + 150;
        rigidbody.velocity = transform.forward * speed;
        safeDestination = closestItemSpawn.transform.position;
        gameObject.GetComponent<NavMeshAgent>().destination = safeDestination;
        if (nma.pathStatus == NavMeshPathStatus.PathComplete && transform.position == safeDestination)
        {
            runningAway = false;
            newPath();
        }
    }

    /// <summary>
    /// Builds a fresh NavMeshPath toward the target of the first set state flag and applies it to
    /// the agent with autoRepath on. The last branch first refreshes closestItemSpawn, so that
    /// target is current.
    /// </summary>
    void newPath()
    {

        path = new NavMeshPath();
        if (chasing)
        {
            nma.CalculatePath(closestEnemy.transform.position, path);
            nma.SetPath(path);
            nma.autoRepath = true;
        }
        else if (findingBank)
        {
            nma.CalculatePath(bank.transform.position, path);
            nma.SetPath(path);
            nma.autoRepath = true;
        }
        else if (runningAway)
        {
            nma.CalculatePath(safeDestination, path);
            nma.SetPath(path);
            nma.autoRepath = true;
        }
        else if (findingItem)
        {
            nma.CalculatePath(closestItemSpawn.transform.position, path);
            nma.SetPath(path);
            nma.autoRepath = true;
        }
        else
        {
            findclosestItemSpawn();
            nma.CalculatePath(closestItemSpawn.transform.position, path);
            nma.SetPath(path);
            nma.autoRepath = true;
        }
    }

    /// <summary>
    /// Picks a kart to chase and decides enemyFound. &amp;&amp; binds tighter than ||, so a kart
    /// qualifies either when it is within 300 units or when this AI has at least its hits and lives
    /// and it is not invisible, in both cases only with no leaf. A later kart in the loop overrides
    /// an earlier one, and each non-matching kart triggers detectEnemy, which may reset
    /// closestEnemy to the nearest entry in enemies.
    /// </summary>
    void aiVision()
    {



        var karts = GameObject.FindGameObjectsWithTag("Kart");
        foreach (var kart in karts)
        {
            if (Vector3.Distance(transform.position, kart.transform.position) <= 300 && !hasLeaf || GetHits() >= kart.GetComponent<OnlineKartStatus>().GetHits() && GetLives() >= kart.GetComponent<OnlineKartStatus>().GetLives() && !hasLeaf && !kart.GetComponent<OnlineKartItemsController>().invisible)
            {
                closestEnemy = kart;
                chase();
            }

            else
            {
                detectEnemy();
            }

        }
        // Both rays share the same length and sit 90 degrees either side of forward. angle is
        // therefore always 180, and the test below amounts to the enemy being closer than 180
        // units.
        float visionAngle = totalFOV / 2f;

        Quaternion rotLeft = Quaternion.AngleAxis(-visionAngle, Vector3.up);
        Quaternion rotRight = Quaternion.AngleAxis(visionAngle, Vector3.up);
        Vector3 leftRayDirection = (rotLeft * transform.forward) * 10;
        Vector3 rightRayDirection = (rotRight * transform.forward) * 10;
        float angle = Vector3.Angle((leftRayDirection * 15), (rightRayDirection * 15));
        float distanceToClosestEnemy = Vector3.Distance(closestEnemy.transform.position, transform.position);


        // The other way to set enemyFound is for closestEnemy to be the first object
        // GameObject.FindWithTag("Kart") returns. Losing sight clears both enemyFound and
        // enemyInRange.
        if (angle > distanceToClosestEnemy || closestEnemy == GameObject.FindWithTag("Kart"))
        {
            enemyFound = true;
            if (enemyFound)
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
    /// Picks a weapon by the target's angle and distance and fires it through RPCs. The cone angles
    /// are fixed: totalFOV/4, /5 and /6 give ±45, ±36 and ±30, so angle1, angle2 and angle3 are 90,
    /// 72 and 60 degrees. angleToClosestEnemy is the unsigned angle from forward to the target.
    /// </summary>
    void attack()
    {
        float attackVisionAngle1 = totalFOV / 4f;
        float attackVisionAngle2 = totalFOV / 5.0f;
        float attackVisionAngle3 = totalFOV / 6.0f;
        Quaternion rotLeft1 = Quaternion.AngleAxis(-attackVisionAngle1, Vector3.up);
        Quaternion rotRight1 = Quaternion.AngleAxis(attackVisionAngle1, Vector3.up);
        Quaternion rotLeft2 = Quaternion.AngleAxis(-attackVisionAngle2, Vector3.up);
        Quaternion rotRight2 = Quaternion.AngleAxis(attackVisionAngle2, Vector3.up);
        Quaternion rotLeft3 = Quaternion.AngleAxis(-attackVisionAngle3, Vector3.up);
        Quaternion rotRight3 = Quaternion.AngleAxis(attackVisionAngle3, Vector3.up);

        Vector3 leftRayDirection1 = (rotLeft1 * transform.forward) * 10;
        Vector3 rightRayDirection1 = (rotRight1 * transform.forward) * 10;
        Vector3 leftRayDirection2 = (rotLeft2 * transform.forward) * 9;
        Vector3 rightRayDirection2 = (rotRight2 * transform.forward) * 9;
        Vector3 leftRayDirection3 = (rotLeft3 * transform.forward) * 7;
        Vector3 rightRayDirection3 = (rotRight3 * transform.forward) * 7;
        float distanceToClosestEnemy = Vector3.Distance(closestEnemy.transform.position, transform.position);
        float angleToClosestEnemy = Vector3.Angle(transform.forward, closestEnemy.transform.position - transform.position);


        float angle1 = Vector3.Angle((leftRayDirection1 * 15), (rightRayDirection1 * 15));
        float angle3 = Vector3.Angle((leftRayDirection3 * 7), (rightRayDirection3 * 7));
        float angle2 = Vector3.Angle((leftRayDirection2 * 7), (rightRayDirection2 * 7));

        // Flamethrower or ChainLightning fire when the target is within 60 degrees of forward. The
        // current item is checked before the tiered weapon, and a flame use sets flameThrowerUsed
        // for the chase lock in Update.
        if (enemyFound)
        {
            if (angleToClosestEnemy < angle3 && currItem == Item.Flamethrower || angleToClosestEnemy < angle3 && tieredWeapon == Item.Flamethrower || angleToClosestEnemy < angle3 && currItem == Item.ChainLightning || angleToClosestEnemy < angle3 && tieredWeapon == Item.ChainLightning)
            {
                if (currItem == Item.Flamethrower)
                {
                    enemyInRange = true;
                    networkView.RPC("UseItem", RPCMode.OthersBuffered);
                    flameThrowerUsed = true;
                }
                else if (currItem == Item.ChainLightning)
                {
                    enemyInRange = true;
                    networkView.RPC("UseItem", RPCMode.OthersBuffered);
                }
                else if (tieredWeapon == Item.ChainLightning)
                {
                    enemyInRange = true;
                    networkView.RPC("UseTieredItem", RPCMode.OthersBuffered);
                }
                else
                {
                    enemyInRange = true;
                    networkView.RPC("UseTieredItem", RPCMode.OthersBuffered);
                    flameThrowerUsed = true;
                }
            }

            else if (angle1 > angle2 && currItem == Item.Hammer && angleToClosestEnemy < 10 || angle1 > angle2 && tieredWeapon == Item.Hammer && angleToClosestEnemy < 10)
            {
                if (currItem == Item.Hammer)
                {
                    enemyInRange = true;
                    networkView.RPC("UseItem", RPCMode.OthersBuffered);
                    hammerAnimationDone = false;
                    hammerAnimationTimer = hammerAnimationTime;
                }
                else
                {
                    enemyInRange = true;
                    networkView.RPC("UseTieredItem", RPCMode.OthersBuffered);
                    hammerAnimationDone = false;
                    hammerAnimationTimer = hammerAnimationTime;
                }

            }
            else if (distanceToClosestEnemy < 75f && angleToClosestEnemy < 15)
            {
                enemyInRange = true;
                if (currItem == Item.RangARang || currItem == Item.Rocket)
                {
                    networkView.RPC("UseItem", RPCMode.OthersBuffered);
                }
                if (tieredWeapon == Item.RangARang || tieredWeapon == Item.Rocket)
                {
                    networkView.RPC("UseTieredItem", RPCMode.OthersBuffered);
                }
            }
            else if (distanceToClosestEnemy < 100f && angle1 < 10f && currItem == Item.AcidRain || distanceToClosestEnemy < 100f && angle1 < 10f && tieredWeapon == Item.AcidRain)
            {
                enemyInRange = true;
                if (currItem == Item.AcidRain)
                {
                    networkView.RPC("UseItem", RPCMode.OthersBuffered);
                }
                else
                {
                    networkView.RPC("UseTieredItem", RPCMode.OthersBuffered);
                }
            }


            else
            {
                networkView.RPC("UseItem", RPCMode.OthersBuffered);
                networkView.RPC("UseTieredItem", RPCMode.OthersBuffered);
            }
        }

        else if (enemyInRange == true)
        {
            networkView.RPC("UseItem", RPCMode.OthersBuffered);
            networkView.RPC("UseTieredItem", RPCMode.OthersBuffered);
            if (Vector3.Distance(transform.position, closestEnemy.transform.position) < 150)
            {
                transform.forward = Vector3.RotateTowards(transform.forward, closestEnemy.transform.position - transform.position, 360, 0);
            }
        }

        else
        {
            enemyFound = true;
            attacking = false;
        }
    }

    /// <summary>
    /// Comparison for List.Sort that orders objects nearest first. Targets 10 and 20 units away
    /// give 10.CompareTo(20) = -1, so the first one comes before the second.
    /// </summary>
    int ByDistance(GameObject a, GameObject b)
    {
        float distA = Vector3.Distance(transform.position, a.transform.position);
        float distB = Vector3.Distance(transform.position, b.transform.position);

        // CompareTo() method.
        return distA.CompareTo(distB);
    }

    //Finds closest item
    GameObject findclosestItemSpawn()
    {
        float distance = Mathf.Infinity;
        GameObject[] itemSpawns = GameObject.FindGameObjectsWithTag("ItemSpawn");
        if (itemSpawnList.Count < 2)
        {
            for (int i = 0; i < itemSpawns.Length; i++)
            {
                itemSpawnList.Add(itemSpawns[i]);
            }
        }

        foreach (GameObject go in itemSpawnList.ToArray())
        {
            Vector3 diff = go.transform.position - transform.position;
            float curDistance = diff.sqrMagnitude;
            for (int i = 0; i < itemSpawns.Length; i++)
            {
                Item item = itemSpawns[i].GetComponent<OnlineItemSpawner>().GetItem();
                if (item == Item.NULL)
                {
                    itemSpawnList.Remove(itemSpawns[i]);
                }
                else
                {
                    if (curDistance < distance && item != Item.NULL && itemSpawns[i] == go)
                    {
                        closestItemSpawn = go;
                        distance = curDistance;
                    }

                }
            }
            if (go != null)
            {
                itemSpawnList.Sort(ByDistance);
            }
        }
        return closestItemSpawn;
    }

    /// <summary>
    /// Adds every Kart-tagged object to enemies when the first one found is missing, removes this
    /// kart itself, and picks the entry with the smallest squared distance as closestEnemy. The
    /// loop walks a copy, so Remove and Sort inside it do not break enumeration.
    /// </summary>
    GameObject detectEnemy()
    {
        float distance = Mathf.Infinity;
        var Players = GameObject.FindGameObjectsWithTag("Kart");
        if (!enemies.Contains(GameObject.FindGameObjectWithTag("Kart")))
        {
            for (var i = 0; i < Players.Length; i++)
            {
                enemies.Add(Players[i]);
            }
        }
        // Add enemy karts to list of enemies. 

        foreach (GameObject go in enemies.ToArray())
        {
            Vector3 diff = go.transform.position - transform.position;
            float curDistance = diff.sqrMagnitude;
            if (go == gameObject)
            {
                enemies.Remove(go);
            }
            else
            {
                enemies.Sort(ByDistance);
                if (curDistance < distance)
                {
                    closestEnemy = go;
                    distance = curDistance;
                }
            }
        }
        return closestEnemy;
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so the index is always valid for a
    /// non-empty itemSpawnList; an empty list throws. Hits go back to 3 and carried leaves are
    /// dropped, while lives are untouched.
    /// </summary>
    void respawn()
    {
        int random = UnityEngine.Random.Range(0, itemSpawnList.Count);
        GameObject respawnSpawn = itemSpawnList[random];
        respawnPosition = respawnSpawn.transform.position;
        hits = 3;
        currLeaf = 0;
        transform.position = respawnPosition;
        transform.rotation = respawnRotation;
        respawning = false;
    }

    /// <summary>
    /// Handles pickups, hazards and pushes by matching the other object's name or tag. The spawn
    /// methods below rename their clones to these exact names, since Instantiate otherwise appends
    /// "(Clone)". Every check is a separate if, so one object could match several.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (isColliding)
        {
            return;
        }
        isColliding = true;
        if (other.gameObject.name == "Explosion" && other.gameObject.name == "Rocket")
        {
            return;
        }
        // Picking up a leaf switches Update into bank-seeking through hasLeaf.
        if (other.gameObject.name == "Health Leaf")
        {
            Destroy(other.gameObject);
            hasLeaf = true;
            currLeaf++;
        }
        if (other.gameObject.name == "Mine")
        {
            Destroy(other.gameObject);
        }
        if (other.gameObject.name == "Caltrops")
        {
            hitByCaltrops = true;
            Destroy(other.gameObject);
            Hit();
        }
        if (other.gameObject.name == "Hammer" || other.gameObject.name == "Rocket" || other.gameObject.name == "RangARang")
        {
            Hit();
        }
        // An empty spawn sends the kart to the next nearest one. Otherwise the spawner is emptied
        // with PickUp and its item replaces currItem. Both branches need an OnlineItemSpawner on
        // the other object.
        if (other.gameObject.tag == "ItemSpawn" || other.gameObject.name == "ItemBox")
        {
            Item item = other.GetComponent<OnlineItemSpawner>().GetItem();
            if (item == Item.NULL)
            {
                findclosestItemSpawn();
            }
            else
            {
                other.GetComponent<OnlineItemSpawner>().PickUp();
                AddItem(item);
            }
        }
        // Only the first entry starts the damage clock. The first Hit lands after acidSecPerHit at
        // half-rate drain, which is 1 second.
        if (other.gameObject.name == "AcidRain")
        {
            if (!inAcidRain)
            {
                acidTimer = acidSecPerHit;
                inAcidRain = true;
                acidCollider = other;
            }
        }
        if (other.gameObject.name == "FlameThrower")
        {
            if (!inFlameThrower)
            {
                flameTimer = flameSecPerHit;
                inFlameThrower = true;
                flameCollider = other;
            }
        }
        // Banking adds leaves to the score, spawns an Explosion at the bank, and lets the state
        // switch leave the bank state on the next frame.
        if (other.gameObject.name == "Bank")
        {
            bankLeaves();
            Instantiate(Explosion, other.transform.position, other.transform.rotation);
            hasLeaf = false;
        }
        // Pushes the kart away from the ramp's centre along x with an impulse of 20. With equal x
        // no force is applied.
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
        // Pushes away from the boundary's centre on x and z independently, so a diagonal approach
        // gets two impulses of 25.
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
    }
    /// <summary>
    /// Leaving acid or flame stops the damage and run-away states. Update also clears these flags
    /// when the collider has been destroyed.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name == "AcidRain")
        {
            inAcidRain = false;
        }
        if (other.gameObject.name == "FlameThrower")
        {
            inFlameThrower = false;
        }
        
    }

    /// <summary>
    /// Shoves any kart or AI it hits away from this kart's position, one impulse of 25 per axis
    /// where the positions differ. The other body needs a Rigidbody.
    /// </summary>
    void OnCollisionEnter(Collision col)
    {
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

    /// <summary>
    /// A new pickup replaces currItem. A Leaf only adds to the carried leaves and leaves currItem
    /// alone. LeafScreen becomes a Rocket and FreezeBlast a RangARang, and item values with no case
    /// leave currItem unchanged.
    /// </summary>
    void AddItem(Item item)
    {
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
                currItem = Item.Mine;
                break;
            case Item.Shield:
                currItem = Item.Shield;
                break;
            case Item.Hammer:
                currItem = Item.Hammer;
                break;
            case Item.Leaf:
                hasLeaf = true;
                currLeaf++;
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
                currItem = Item.Rocket;
                break;
            case Item.FreezeBlast:
                currItem = Item.RangARang;
                break;
        }
        findingItem = false;
    }

    /// <summary>
    /// For example, carrying 3 leaves adds 3 to bankedLeaves and 300 to currPts, then clears the
    /// carried count and the leaf flag.
    /// </summary>
    void bankLeaves()
    {
        bankedLeaves += currLeaf;
        currPts += (leafPtVal * currLeaf);
        currLeaf = 0;
        hasLeaf = false;
        findingBank = false;
    }

    /// <summary>
    /// Sends the effect RPC for currItem to the other peers, clears currItem, and on the owning
    /// peer re-sends UseItem to the others. On those peers networkView.isMine is false, so the echo
    /// goes no further.
    /// </summary>
    [RPC]
    void UseItem()
    {
        switch (currItem)
        {
            case Item.NULL:
                break;
            case Item.RangARang:
                networkView.RPC("ShootItem", RPCMode.OthersBuffered, ItemTier.Tier1, false);
                break;
            case Item.Caltrops:
                networkView.RPC("PlaceCaltrops", RPCMode.OthersBuffered, ItemTier.Tier1);
                break;
            case Item.Rocket:
                networkView.RPC("ShootItem", RPCMode.OthersBuffered, ItemTier.Tier1, false);
                break;
            case Item.Mine:
                networkView.RPC("PlaceMine", RPCMode.OthersBuffered, ItemTier.Tier1);
                break;
            case Item.Shield:
                networkView.RPC("DeployShield", RPCMode.OthersBuffered, ItemTier.Tier1);
                break;
            case Item.Hammer:
                networkView.RPC("UseHammer", RPCMode.OthersBuffered, ItemTier.Tier1);
                break;
            case Item.Flamethrower:
                networkView.RPC("UseFlamethrower", RPCMode.OthersBuffered, ItemTier.Tier1);
                break;
            case Item.AcidRain:
                networkView.RPC("UseAcidRain", RPCMode.OthersBuffered, ItemTier.Tier1);
                break;
            case Item.ItemPulse:
                networkView.RPC("UseItemPulse", RPCMode.OthersBuffered, ItemTier.Tier1);
                break;
            case Item.ChainLightning:
                networkView.RPC("UseChainLightning", RPCMode.OthersBuffered, ItemTier.Tier1);
                break;
        }
        currItem = Item.NULL;
        if (networkView.isMine)
        {
            networkView.RPC("UseItem", RPCMode.OthersBuffered);
        }
    }

    /// <summary>
    /// Fires only when off cooldown and always sets onCooldown afterwards. Update then drains
    /// cooldownTimer until the weapon is free again. On the owner the call is repeated on the other
    /// peers.
    /// </summary>
    [RPC]
    void UseTieredItem()
    {
        if (!onCooldown)
        {
            cooldownTimer = GetCooldownTime();
            ShootItem(tieredWeaponTier, true);
        }
        onCooldown = true;
        if (networkView.isMine)
        {
            networkView.RPC("UseTieredItem", RPCMode.OthersBuffered);
        }
    }

    /// <summary>
    /// With isTieredWeapon true the switch tests Item.NULL, so no case matches and the tiered path
    /// always spawns a Rocket at the tier given. Otherwise a Rocket or RangARang is spawned from
    /// currItem, and any other item spawns nothing.
    /// </summary>
    [RPC]
    private void ShootItem(ItemTier itemTier, bool isTieredWeapon)
    {
        GameObject rocket;
        switch (isTieredWeapon ? Item.NULL : currItem)
        {
            case Item.Rocket:
                rocket = (GameObject)Instantiate(Rocket, SpawnPoint.transform.position, SpawnPoint.transform.rotation);
                rocket.GetComponent<Projectile>().Initialize(gameObject, itemTier);
                rocket.name = "Rocket";
                break;
            case Item.RangARang:
                GameObject rang = (GameObject)Instantiate(RangARang, SpawnPoint.transform.position, SpawnPoint.transform.rotation);
                rang.GetComponent<RangARang>().Initialize(gameObject, itemTier);
                rang.name = "RangARang";
                break;
        }

        if (!isTieredWeapon)
        {
            return;
        }
        rocket = (GameObject)Instantiate(Rocket, SpawnPoint.transform.position, SpawnPoint.transform.rotation);
        rocket.GetComponent<Projectile>().Initialize(gameObject, itemTier);
        rocket.name = "Rocket";
    }

    /// <summary>
    /// Mines and caltrops appear at MineSpawnPoint and carry the names OnlineTriggerEnter looks
    /// for.
    /// </summary>
    [RPC]
    void PlaceMine(ItemTier itemTier)
    {
        GameObject mine = (GameObject)Instantiate(Mine, MineSpawnPoint.transform.position, MineSpawnPoint.transform.rotation);
        mine.GetComponent<GravityMine>().Initialize(gameObject, itemTier);
        mine.name = "Mine";
    }

    [RPC]
    void PlaceCaltrops(ItemTier itemTier)
    {
        GameObject caltrops = (GameObject)Instantiate(Caltrops, MineSpawnPoint.transform.position, MineSpawnPoint.transform.rotation);
        caltrops.GetComponent<Caltrops>().Initialize(gameObject, itemTier);
        caltrops.name = "Caltrops";
    }

    /// <summary>
    /// The shield is parented and named "Shield" so DisableShield can find it with transform.Find.
    /// shieldEnabled starts Update's 5-second countdown.
    /// </summary>
    [RPC]
    void DeployShield(ItemTier itemTier)
    {
        var shield = (GameObject)Instantiate(Shield, transform.position, transform.rotation);
        shield.GetComponent<Shield>().Initialize(gameObject, itemTier);
        shield.transform.parent = transform;
        shield.name = "Shield";
        shieldEnabled = true;
    }

    /// <summary>
    /// Requires a child named "Shield"; without one, transform.Find returns null and reading
    /// .gameObject throws.
    /// </summary>
    [RPC]
    void DisableShield()
    {
        shieldEnabled = false;
        shieldTimer = 5.0f;
        Destroy(transform.Find("Shield").gameObject);
    }

    /// <summary>
    /// Spawns the hammer 10 units above the kart with its rotation, named "HammerAim".
    /// </summary>
    [RPC]
    void UseHammer(ItemTier itemTier)
    {
        var hammer = (GameObject)Instantiate(Hammer, new Vector3(transform.position.x, transform.position.y + 10, transform.position.z), transform.rotation);
        hammer.GetComponent<Hammer>().Initialize(gameObject, itemTier);
        hammer.name = "HammerAim";
    }

    /// <summary>
    /// Parenting keeps the flame attached to FlamethrowerPoint while the kart moves.
    /// </summary>
    [RPC]
    void UseFlamethrower(ItemTier itemTier)
    {
        var flame = (GameObject)Instantiate(FlameThrower, FlamethrowerPoint.position, FlamethrowerPoint.rotation);
        flame.GetComponent<Flamethrower>().Initialize(gameObject, itemTier);
        flame.transform.parent = transform;
        flame.name = "Flamethrower";
    }

    /// <summary>
    /// Drops the acid field on the current target, rotated 90 degrees about x. closestEnemy must be
    /// set.
    /// </summary>
    [RPC]
    void UseAcidRain(ItemTier itemTier)
    {
        var acid = (GameObject)Instantiate(AcidRain, closestEnemy.transform.position, Quaternion.Euler(90, 0, 0));
        acid.GetComponent<AcidRain>().Initialize(gameObject, itemTier);
        acid.name = "AcidRain";
    }

    [RPC]
    void UseChainLightning(ItemTier itemTier)
    {
        var flash = (GameObject)Instantiate(ChainLightning, FlamethrowerPoint.transform.position, FlamethrowerPoint.transform.rotation);
        flash.GetComponent<ChainLightning>().Initialize(gameObject, itemTier);
        flash.name = "ChainLightning";

    }

    /// <summary>
    /// Strips the current item from every Kart and AI object found now. Tier2 and Tier3 also reset
    /// each victim's cooldown timer and put it on cooldown. The array built from the cached counts
    /// is replaced at once by the Concat result, which holds the live set.
    /// </summary>
    [RPC]
    void UseItemPulse(ItemTier itemTier)
    {
        var karts = GameObject.FindGameObjectsWithTag("Kart");
        var AIs = GameObject.FindGameObjectsWithTag("AI");
        var totalEnemies = playerEnemies.Length + aiEnemies.Length;
        GameObject[] all = new GameObject[totalEnemies]; 
        all = karts.Concat(AIs).ToArray();
        foreach (GameObject enemy in all)
        {
            if(enemy.tag == "Kart")
            {
                var enemyItemController = enemy.GetComponent<KartItemsController>();
                if(enemyItemController != null)
                {
                    enemyItemController.CurrentItem = Item.NULL;
                    if(itemTier == ItemTier.Tier2 || itemTier == ItemTier.Tier3)
                    {
                        enemyItemController.cooldownTimer = enemyItemController.GetCooldownTime();
                        enemyItemController.onCooldown = true;
                    }
                }
            }
            else
            {
                var enemyAIController = enemy.GetComponent<RacingAI>();
                if(enemyAIController.GetItem() != Item.NULL)
                {
                    enemyAIController.currItem = Item.NULL;
                    if(itemTier == ItemTier.Tier2 || itemTier == ItemTier.Tier3)
                    {
                        enemyAIController.cooldownTimer = enemyAIController.GetCooldownTime();
                        enemyAIController.onCooldown = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each call removes one hit and shows a hit effect for 1 second. Only reaching exactly 0 costs
    /// a life; hits come back only through respawn.
    /// </summary>
    public void Hit()
    {
        hits--;
        if (hits == 0)
        {
            SubtractLife();
        }
        var particleEffect = (GameObject)Instantiate(hitEffect, transform.position, Quaternion.identity);
        particleEffect.transform.parent = transform;
        Destroy(particleEffect, 1.0f);
    }

    /// <summary>
    /// The last life lowers the controller's playersInPlay and flags the kart for removal in the
    /// next Update. Any other life loss starts the timed respawn.
    /// </summary>
    void SubtractLife()
    {
        lives--;
        if (lives == 0)
        {
            (GameObject.Find("OnlineGameController")).GetComponent<OnlineController>().playersInPlay -= 1;
            isDestroyed = true;
        }
        else
        {
            respawning = true;
        }

    }

    /// <summary>
    /// Casts forward against layer 12 and layer 14 only (bit masks 1&lt;&lt;12 and 1&lt;&lt;14). A
    /// layer-12 hit within 100 units sets wallSeen and repaths, and a layer-14 hit within 25 units
    /// repaths. wallSeen is cleared only when the layer-14 ray hits nothing.
    /// </summary>
    void avoid()
    {
        RaycastHit hit;
        int mask = 1 << 12;
        int mask2 = 1 << 14;

        if (Physics.Raycast(transform.position, transform.forward, out hit, Mathf.Infinity, mask))
        {
            if (hit.distance < 100)
            {
                wallSeen = true;
                newPath();
            }
        }


        if (Physics.Raycast(transform.position, transform.forward, out hit, Mathf.Infinity, mask2))
        {
            if (hit.distance < 25)
            {
                newPath();
            }

        }
        else
        {
            wallSeen = false;
        }


    }

    /// <summary>
    /// The parameter hides the bankedLeaves field. For example, 4 gives Tier2 and 7 gives Tier3.
    /// The cooldown is reloaded for the new tier, and the owner forwards the upgrade to the other
    /// peers.
    /// </summary>
    [RPC]
    void UpgradeTieredWeapon(int bankedLeaves)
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
        cooldownTimer = GetCooldownTime();
        if (networkView.isMine)
        {
            networkView.RPC("UpgradeTieredWeapon", RPCMode.OthersBuffered, bankedLeaves);
        }
    }

    /// <summary>
    /// Sets the tiered weapon and resets it to Tier1, which changes the cooldownValues entry
    /// GetCooldownTime returns.
    /// </summary>
    private void setTieredItem(Item item)
    {
        tieredWeapon = item;
        tieredWeaponTier = ItemTier.Tier1;
    }

    /// <summary>
    /// Reached through BroadcastMessage from an AI that is being destroyed. It rebuilds enemies as
    /// AI objects followed by karts, and detectEnemy later removes this kart from that list.
    /// </summary>
    private void newEnemyList()
    {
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
    }

    /// <summary>
    /// Debug.DrawLine shows the agent path in the Scene view, white when complete, red when
    /// invalid, yellow when partial. With fewer than two corners nothing is drawn, and the first
    /// segment has zero length because next starts at corner 0.
    /// </summary>
    void drawPath(NavMeshPath path)
    {
        if (path.corners.Length < 2)
            return;

        switch (path.status)
        {
            case NavMeshPathStatus.PathComplete:
                c = Color.white;
                break;
            case NavMeshPathStatus.PathInvalid:
                c = Color.red;
                break;
            case NavMeshPathStatus.PathPartial:
                c = Color.yellow;
                break;
        }

        var next = path.corners[0];
        for (int i = 0; i < path.corners.Length; i++)
        {
            var current = path.corners[i];
            Debug.DrawLine(next, current, c);
            next = current;
        }

    }

    /// <summary>
    /// Clears isPaused, which stops the ground alignment in Update.
    /// </summary>
    public void changePause()
    {
        isPaused = false;
    }

    //Returns hits
    public int GetHits()
    {
        return hits;
    }

    //Getters
    public int GetLives()
    {
        return lives;
    }

    /// <summary>
    /// On the owner this also sends GetItem to the other peers, where the returned value is not
    /// used.
    /// </summary>
    [RPC]
    public Item GetItem()
    {
        if (networkView.isMine)
        {
            networkView.RPC("GetItem", RPCMode.OthersBuffered);
        }
        return currItem;
    }

    public Item GetTieredWeapon()
    {
        return tieredWeapon;
    }

    public bool GetCooldown()
    {
        return onCooldown;
    }

    private List<GameObject> GetEnemyList()
    {
        return enemies;

    }

    public bool GetShieldEnabled()
    {
        return shieldEnabled;
    }

    /// <summary>
    /// Looks up cooldownValues by weapon and tier; for example row 4 at tier index 2 gives 6
    /// seconds. On the owner it also sends the call to the other peers.
    /// </summary>
    [RPC]
    public float GetCooldownTime()
    {
        if (networkView.isMine)
        {
            networkView.RPC("GetCooldownTime", RPCMode.OthersBuffered);
        }
        return cooldownValues[(int)tieredWeapon, (int)tieredWeaponTier];
    }
}

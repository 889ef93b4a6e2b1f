/*
 * Drives the player's heads-up display by switching GUITexture objects in the scene on and off,
 * rather than drawing anything itself. Start finds those objects by name, caches them in arrays
 * indexed by the number in their names, and records the starting lives of the player and of
 * AIKart1 to AIKart5. Update raises the stored player maximum when lives grow. On every call,
 * OnGUI reads hits, lives, points, leaves, held items, weapon tier and item cooldown from the
 * kart's components and the AI karts, then sets each texture's enabled flag to match. OnGUI
 * indexes the arrays that Start fills, so Start must have run first.
 */
using UnityEngine;

/// <summary>
/// The Kart GUI controller. Controls the behaviour and elements of the player GUI such as items held and kart stats.
/// </summary>
public class KartGUIController : MonoBehaviour 
{
    /// <summary>
    /// Weapon tier read from KartItemsController on the latest OnGUI call; before it is overwritten
    /// there, daLastTier receives the value from the call before.
    /// </summary>
    public ItemTier daTier;
    public ItemTier daLastTier;
    //Create a variable
    public int maxLife;
    //Create an array
    public int[] maxAILife;
    /// <summary>
    /// When true, every enemy head shows eh0, red slots show each enemy's starting lives, and all
    /// green slots are hidden.
    /// </summary>
    public bool endgameDisplay;
    
    /// <summary>
    /// Enemy head textures picked by an AI kart's hit count: eh3, eh2 and eh1 for 3, 2 and 1 hits,
    /// and eh0 for any other count.
    /// </summary>
    public Texture eh3;
    public Texture eh2;
    public Texture eh1;
    public Texture eh0;
    
    /// <summary>
    /// Most display arrays are filled from index 1 so that an index matches the number in the
    /// object's name; index 0 stays null in these arrays.
    /// </summary>
    private GameObject[] dapoints;
    private GameObject[] daleaves;
    private GameObject[] daliveshad;
    private GameObject[] dalivesgone;
    private GameObject[] dahp;
    /// <summary>
    /// CoolDown_0 to CoolDown_30 are the 31 frames of the cooldown sweep; the array is filled from
    /// index 0.
    /// </summary>
    private GameObject[] dacooldown;
    private GameObject[] dafoe; //The enemy head array
    /// <summary>
    /// Indexed as [enemy number, life slot], both running from 1 to 5.
    /// </summary>
    private GameObject[,] dalivereds; //The enemy lives display array
    private GameObject[,] dalivegreens; //The enemy lives display array
    private GameObject[] daweapontier;
    private OfflineController daOffline;
    // Use this for initialization
    void Start () 
    {
        // An object named GameController with an OfflineController must exist when Start runs; its
        // maxLife is kept equal to this script's maxLife.
        daOffline = GameObject.Find("GameController").GetComponent<OfflineController>();       
        //Assign the player's max lives
        maxLife = GetComponent<KartStatus>().GetLives();
        daOffline.maxLife = maxLife;
        //Assign the max lives for all AI karts
        maxAILife = new int[5];
        // AIKart1 to AIKart5 must all exist when Start runs, because their lives are read straight
        // from the found objects.
        for (int a = 0; a < 5; a++)
        {
            int karty = a + 1;
            string daKartName = "AIKart" + karty;
            maxAILife[a] = GameObject.Find(daKartName).GetComponent<RacingAI>().GetLives();
        }
        //Create the array for the points display
        dapoints = new GameObject[10];
        // Index i holds Points_(i*10), for example index 3 holds Points_30, so the objects used
        // are Points_10 to Points_90.
        for (int i = 1; i < 10; i++)
        {
            int h = i * 10;            
            dapoints[i] = GameObject.Find("Points_" + h);           
        }
        //Create the array for display leaves
        daleaves = new GameObject[11];
        for (int i = 1; i < 11; i++)
        {
            // Leaves_1 to Leaves_10, where each index equals the leaf count it stands for.
            daleaves[i] = GameObject.Find("Leaves_" + i);            
        }
        //Create the array for the lives held and lives gone
        daliveshad = new GameObject[6];
        dalivesgone = new GameObject[6];
        
        for (int i = 1; i < 6; i++)
        {            
            daliveshad[i] = GameObject.Find("LivesHad_" + i);
            dalivesgone[i] = GameObject.Find("LivesGone_" + i);            
        }
        //Create the array for the damage display
        dahp = new GameObject[4];
        // HP_0 to HP_3 start at index 0, so the index equals the hit count it shows.
        for (int i = 0; i < 4; i++)
        {
            dahp[i] = GameObject.Find("HP_" + i);           
        }
        //Create the array for the item cooldown display
        dacooldown = new GameObject[31];
        for (int i = 0; i < 31; i++)
        {
            dacooldown[i] = GameObject.Find("CoolDown_" + i);
        }
        //Create the array for the enemy karts
        dafoe = new GameObject[6];
        for (int i = 1; i < 6; i++)
        {
            // EnemyN is the head image for AIKartN, with the same number.
            dafoe[i] = GameObject.Find("Enemy" + i);
        }
        //Create the arrays for the enemy life displays
        dalivereds = new GameObject[6, 6];
        dalivegreens = new GameObject[6, 6];
        for (int i = 1; i < 6; i++)
        {
            for (int j = 1; j < 6; j++)
            {
                // For example, [2, 4] holds LiveRed4_Enemy2 and LiveGreen4_Enemy2.
                dalivereds[i, j] = GameObject.Find("LiveRed" + j + "_Enemy" + i);
                dalivegreens[i, j] = GameObject.Find("LiveGreen" + j + "_Enemy" + i);
            }
        }
        //Create the arrays for the weapon tier display
        daweapontier = new GameObject[4];
        for (int i = 1; i < 4; i++)
        {
            // WTN_1 to WTN_3, one per weapon tier.
            daweapontier[i] = GameObject.Find("WTN_" + i);
        }
    }
    void Update()
    {
        //Update the HUD display for the player's maximum kart lives
        //in case they increase throughout the level
        if (maxLife < GetComponent<KartStatus>().GetLives())
        {
            maxLife = GetComponent<KartStatus>().GetLives();
            // Keeps the OfflineController copy equal to the new maximum.
            daOffline.maxLife = maxLife;
        }
    }
    /// <summary>
    /// Unity can call OnGUI several times per frame, so every display is rebuilt from the current
    /// kart state on each call instead of being tracked between calls.
    /// </summary>
    void OnGUI()
    {
        
        //Set the GUI display for the enemy karts, including their heads and lives
        for (int i = 0; i < 5; i++)
        {
            // karty is the 1-based number used in object names and display arrays, while i stays
            // 0-based for maxAILife.
            int karty = i + 1;
            int currenthits; //The AI kart's current number of hits
            int currentlives; //The AI kart's current number of lives
            string karyW = "AIKart" + karty;
            // When no object named AIKartN is found, hits and lives are taken as zero, so its head
            // shows eh0 and all its green slots go off.
            if (!GameObject.Find(karyW))
            {
                currenthits = 0;
                currentlives = 0;
            }
            else
            {
                currenthits = GameObject.Find(karyW).GetComponent<RacingAI>().GetHits();               
                currentlives = GameObject.Find(karyW).GetComponent<RacingAI>().GetLives();
            }
            // These two images are switched on for every enemy on each call; nothing in this
            // script turns them off.
            GameObject.Find("Koalatron" + karty).GetComponent<GUITexture>().enabled = true;
            GameObject.Find("Buggy" + karty).GetComponent<GUITexture>().enabled = true;
            if (endgameDisplay)
            {
                //Set the enemy head texture
                dafoe[karty].GetComponent<GUITexture>().texture = eh0;
                //The GUI Enemy visual lives display
                //Creates two enemy visual life displays per enemy: a red and a green version
                for (int h = 1; h < 6; h++)
                {
                    // Red slots mark the enemy's starting lives and green slots its current lives
                    // on top of them; in this branch only the red ones stay visible.
                    if (h <= maxAILife[i])
                    {
                        dalivereds[karty, h].GetComponent<GUITexture>().enabled = true;
                    }
                    else
                    {
                        dalivereds[karty, h].GetComponent<GUITexture>().enabled = false;
                    }
                    dalivegreens[karty, h].GetComponent<GUITexture>().enabled = false;
                }
            }
            else
            {
                // Hit counts above 3 or below 1 fall through to eh0.
                switch (currenthits)
                {
                    case 3:
                        dafoe[karty].GetComponent<GUITexture>().texture = eh3;
                        break;
                    case 2:
                        dafoe[karty].GetComponent<GUITexture>().texture = eh2;
                        break;
                    case 1:
                        dafoe[karty].GetComponent<GUITexture>().texture = eh1;
                        break;
                    default:
                        dafoe[karty].GetComponent<GUITexture>().texture = eh0;
                        break;
                }
                //The GUI Enemy visual lives display
                //Creates two enemy visual life displays per enemy: a red and a green version
                for (int h = 1; h < 6; h++)
                {
                    // For example, with starting lives 3 and current lives 2, red slots 1 to 3 and
                    // green slots 1 to 2 are on, while slots 4 and 5 show nothing.
                    if (h <= maxAILife[i])
                    {
                        dalivereds[karty, h].GetComponent<GUITexture>().enabled = true;
                    }
                    else
                    {
                        dalivereds[karty, h].GetComponent<GUITexture>().enabled = false;
                    }
                    if (h <= currentlives)
                    {
                        dalivegreens[karty, h].GetComponent<GUITexture>().enabled = true;
                    }
                    else
                    {
                        dalivegreens[karty, h].GetComponent<GUITexture>().enabled = false;
                    }
                }
            }
            
            
        }
        //Grab the current lives and hp from our Kart Status script
        int lives = GetComponent<KartStatus>().GetLives();
        int hits = GetComponent<KartStatus>().GetHits();
        // A negative hit count is shown as HP_0; counts above 3 leave every HP image off.
        if (hits < 0)
        {
            hits = 0;
        }
        int currentpoints = GetComponent<KartStatus>().GetCurrentPoints();
        int currentleaves = GetComponent<KartStatus>().GetCurrentLeaves();

        //The GUI visual points display
        for (int i = 1; i < 10; i++)
        {
            int k = i * 10;
            // Integer division makes slot i light only when currentpoints / 10 equals i*10,
            // meaning points from i*100 to i*100+9. For example, 305 gives 30 and lights slot 3,
            // while 315 gives 31 and lights no slot.
            if (k == (currentpoints / 10))
            {
                dapoints[i].GetComponent<GUITexture>().enabled = true;
            }
            else
            {
                dapoints[i].GetComponent<GUITexture>().enabled = false;
            }
        }
        //The GUI Item visual leaves display
        for (int i = 1; i < 11; i++)
        {
            // Only the image for the exact leaf count is shown; a count of 0 or above 10 shows
            // none.
            if (i == currentleaves)
            {
                daleaves[i].GetComponent<GUITexture>().enabled = true;
            }
            else
            {
                daleaves[i].GetComponent<GUITexture>().enabled = false;
            }
        }
        //The GUI Player visual lives display
        for (int i = 1; i <= 5; i++)
        {
            // Each slot has three states: held up to lives, lost from lives+1 to maxLife, and
            // hidden above maxLife. For example, with lives 2 and maxLife 4, slots 1 and 2 show
            // held, 3 and 4 show gone, and 5 shows neither.
            if (i <= lives)
            {
                daliveshad[i].GetComponent<GUITexture>().enabled = true;
                dalivesgone[i].GetComponent<GUITexture>().enabled = false;
            }
            else if (i > lives && i <= maxLife)
            {
                daliveshad[i].GetComponent<GUITexture>().enabled = false;
                dalivesgone[i].GetComponent<GUITexture>().enabled = true;
            }
            else
            {
                daliveshad[i].GetComponent<GUITexture>().enabled = false;
                dalivesgone[i].GetComponent<GUITexture>().enabled = false;
            }
        }
        //The GUI Player visual damage display
        for (int i = 0; i <= 3; i++)
        {
            // Exactly one HP image is on when hits is between 0 and 3.
            if (i == hits)
            {
                dahp[i].GetComponent<GUITexture>().enabled = true;
            }
            else
            {
                dahp[i].GetComponent<GUITexture>().enabled = false;
            }
        }

        //--------- Pickup item displays. These controls where to anchor the GUIs and whether to display the appropriate one when a pickup is held.
        //Grab a reference to our item pickup types
        Item currentpickup = GetComponent<KartItemsController>().CurrentItem;
        Item currenttierpickup = GetComponent<KartItemsController>().tieredWeapon;
        //GUI Tier weapon
        daLastTier = daTier;
        daTier = GetComponent<KartItemsController>().tieredWeaponTier;
        // The tier's underlying value plus one picks the slot, so a value of 0 lights WTN_1 and
        // BACKGROUND_Tier1; a value outside 0 to 2 lights no slot.
        int daCurrentTierDisplayed = (int)daTier + 1;
        for (int i = 1; i < 4; i++)
        {
            if (i == daCurrentTierDisplayed)
            {
                daweapontier[i].GetComponent<GUITexture>().enabled = true;
                // The tier backgrounds are found by name on every call instead of being cached
                // like WTN_N.
                GameObject.Find("BACKGROUND_Tier" + i).GetComponent<GUITexture>().enabled = true;
            }
            else
            {
                daweapontier[i].GetComponent<GUITexture>().enabled = false;
                GameObject.Find("BACKGROUND_Tier" + i).GetComponent<GUITexture>().enabled = false;
            }
        }
        //GUI pickup item
        if (currentpickup != Item.NULL)
        {
            // Only the held item's texture is turned on in this branch, and the others are not
            // turned off. The whole set is cleared only once CurrentItem is Item.NULL. RangARang
            // maps to Pickup_Boomerang and Illusory to Pickup_IllusoryTrap.
            switch (currentpickup)
            {
                case Item.AcidRain:
                    GameObject.Find("Pickup_AcidRain").GetComponent<GUITexture>().enabled = true;
                    break;
                case Item.Caltrops:
                    GameObject.Find("Pickup_Caltrops").GetComponent<GUITexture>().enabled = true;
                    break;
                case Item.ChainLightning:
                    GameObject.Find("Pickup_ChainLightning").GetComponent<GUITexture>().enabled = true;
                    break;  
                case Item.Flamethrower:
                    GameObject.Find("Pickup_Flamethrower").GetComponent<GUITexture>().enabled = true;
                    break;
                case Item.Hammer:
                    GameObject.Find("Pickup_Hammer").GetComponent<GUITexture>().enabled = true;
                    break;
                case Item.ItemPulse:
                    GameObject.Find("Pickup_ItemPulse").GetComponent<GUITexture>().enabled = true;
                    break;
                case Item.LeafScreen:
                    GameObject.Find("Pickup_LeafScreen").GetComponent<GUITexture>().enabled = true;
                    break;
                case Item.Mine:
                    GameObject.Find("Pickup_Mine").GetComponent<GUITexture>().enabled = true;
                    break;
                case Item.RangARang:
                    GameObject.Find("Pickup_Boomerang").GetComponent<GUITexture>().enabled = true;
                    break;
                case Item.Rocket:
                    GameObject.Find("Pickup_Rocket").GetComponent<GUITexture>().enabled = true;
                    break;
                case Item.Shield:
                    GameObject.Find("Pickup_Shield").GetComponent<GUITexture>().enabled = true;
                    break;
                case Item.SpeedBoost:
                    GameObject.Find("Pickup_SpeedBoost").GetComponent<GUITexture>().enabled = true;
                    break;
                case Item.Illusory:
                    GameObject.Find("Pickup_IllusoryTrap").GetComponent<GUITexture>().enabled = true;
                    break;
                case Item.FreezeBlast:
                    GameObject.Find("Pickup_FreezeBlast").GetComponent<GUITexture>().enabled = true;
                    break;
            }
        }
        else
        {
            // All fourteen pickup images are hidden while no item is held, which clears whatever
            // the switch above turned on.
            GameObject.Find("Pickup_Caltrops").GetComponent<GUITexture>().enabled = false;
            GameObject.Find("Pickup_Hammer").GetComponent<GUITexture>().enabled = false;
            GameObject.Find("Pickup_Boomerang").GetComponent<GUITexture>().enabled = false;
            GameObject.Find("Pickup_Rocket").GetComponent<GUITexture>().enabled = false;
            GameObject.Find("Pickup_Shield").GetComponent<GUITexture>().enabled = false;
            GameObject.Find("Pickup_AcidRain").GetComponent<GUITexture>().enabled = false;
            GameObject.Find("Pickup_Flamethrower").GetComponent<GUITexture>().enabled = false;
            GameObject.Find("Pickup_ItemPulse").GetComponent<GUITexture>().enabled = false;
            GameObject.Find("Pickup_Mine").GetComponent<GUITexture>().enabled = false;
            GameObject.Find("Pickup_SpeedBoost").GetComponent<GUITexture>().enabled = false;
            GameObject.Find("Pickup_ChainLightning").GetComponent<GUITexture>().enabled = false;
            GameObject.Find("Pickup_LeafScreen").GetComponent<GUITexture>().enabled = false;
            GameObject.Find("Pickup_IllusoryTrap").GetComponent<GUITexture>().enabled = false;
            GameObject.Find("Pickup_FreezeBlast").GetComponent<GUITexture>().enabled = false;
        }

        //GUI tier item
        if (currenttierpickup != Item.NULL)
        {
            // Same scheme as the pickup display, using the Tiered_ objects; this switch has no
            // SpeedBoost case, so that item lights no tiered image.
            switch (currenttierpickup)
            {
                case Item.AcidRain:
                    GameObject.Find("Tiered_AcidRain").GetComponent<GUITexture>().enabled = true;
                    break;
                case Item.Caltrops:
                    GameObject.Find("Tiered_Caltrops").GetComponent<GUITexture>().enabled = true;
                    break;
                case Item.ChainLightning:
                    GameObject.Find("Tiered_ChainLightning").GetComponent<GUITexture>().enabled = true;
                    break;
                case Item.Flamethrower:
                    GameObject.Find("Tiered_Flamethrower").GetComponent<GUITexture>().enabled = true;
                    break;
                case Item.Hammer:
                    GameObject.Find("Tiered_Hammer").GetComponent<GUITexture>().enabled = true;
                    break;
                case Item.ItemPulse:
                    GameObject.Find("Tiered_ItemPulse").GetComponent<GUITexture>().enabled = true;
                    break;
                case Item.LeafScreen:
                    GameObject.Find("Tiered_LeafScreen").GetComponent<GUITexture>().enabled = true;
                    break;
                case Item.Mine:
                    GameObject.Find("Tiered_Mine").GetComponent<GUITexture>().enabled = true;
                    break;
                case Item.RangARang:
                    GameObject.Find("Tiered_Boomerang").GetComponent<GUITexture>().enabled = true;
                    break;
                case Item.Rocket:
                    GameObject.Find("Tiered_Rocket").GetComponent<GUITexture>().enabled = true;
                    break;
                case Item.Shield:
                    GameObject.Find("Tiered_Shield").GetComponent<GUITexture>().enabled = true;
                    break;
                case Item.Illusory:
                    GameObject.Find("Tiered_IllusoryTrap").GetComponent<GUITexture>().enabled = true;
                    break;
                case Item.FreezeBlast:
                    GameObject.Find("Tiered_FreezeBlast").GetComponent<GUITexture>().enabled = true;
                    break;
            }
        }
        else
        {
            // All thirteen tiered images are hidden while tieredWeapon is Item.NULL.
            GameObject.Find("Tiered_Caltrops").GetComponent<GUITexture>().enabled = false;
            GameObject.Find("Tiered_Hammer").GetComponent<GUITexture>().enabled = false;
            GameObject.Find("Tiered_Boomerang").GetComponent<GUITexture>().enabled = false;
            GameObject.Find("Tiered_Rocket").GetComponent<GUITexture>().enabled = false;
            GameObject.Find("Tiered_Shield").GetComponent<GUITexture>().enabled = false;
            GameObject.Find("Tiered_AcidRain").GetComponent<GUITexture>().enabled = false;
            GameObject.Find("Tiered_Flamethrower").GetComponent<GUITexture>().enabled = false;
            GameObject.Find("Tiered_ItemPulse").GetComponent<GUITexture>().enabled = false;
            GameObject.Find("Tiered_Mine").GetComponent<GUITexture>().enabled = false;
            GameObject.Find("Tiered_ChainLightning").GetComponent<GUITexture>().enabled = false;
            GameObject.Find("Tiered_LeafScreen").GetComponent<GUITexture>().enabled = false;
            GameObject.Find("Tiered_IllusoryTrap").GetComponent<GUITexture>().enabled = false;
            GameObject.Find("Tiered_FreezeBlast").GetComponent<GUITexture>().enabled = false;
        }
        //The GUI Item Cooldown display. The following controls the clock.
        float daTimeA = GetComponent<KartItemsController>().cooldownTimer;
        // daTimeA is the kart's cooldownTimer and daTimeB the full cooldown length; daT splits
        // that length into 31 equal slices, one per sweep frame.
        float daTimeB = GetComponent<KartItemsController>().GetCooldownTime();        
        float daT = daTimeB / 31;
        // A timer at exactly zero or exactly the full length counts as ready, which shows
        // CoolDown_Ready and hides every sweep frame.
        if (daTimeA == daTimeB || daTimeA == 0)
        {
            GameObject.Find("CoolDown_Ready").GetComponent<GUITexture>().enabled = true;
            for (int i = 0; i < 31; i++)
            {
                dacooldown[i].GetComponent<GUITexture>().enabled = false;
            }
        }
        else
        {
            GameObject.Find("CoolDown_Ready").GetComponent<GUITexture>().enabled = false;
            //GUI sweeper
            int M = Mathf.FloorToInt(((daTimeB - daTimeA) / daT) % 31);
            for (int i = 0; i < 31; i++)
            {
                // At most one sweep frame is on at a time.
                if (i == M)
                {
                    dacooldown[i].GetComponent<GUITexture>().enabled = true;
                }
                else
                {
                    dacooldown[i].GetComponent<GUITexture>().enabled = false;
                }
            }
        }
    }
}

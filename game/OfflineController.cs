/*
 * Runs an offline battle round in a Unity scene. On load it picks a spawn point from the scene
 * name, spawns the player's kart from the character and kart style held by a DataController
 * object, caches the HUD objects and starts a one-second countdown. Every frame it recounts karts
 * by tag. Once the countdown reaches zero it releases every player and AI kart and plays the start
 * voice. When at most one kart remains, or no player kart is left, it decides win or loss,
 * destroys the remaining karts and switches OnGUI to an end screen with replay, menu and quit
 * buttons.
 */
using UnityEngine;

public class OfflineController : MonoBehaviour
{
    /// <summary>
    /// Set once in Update just before EndGame runs. It stops EndGame from running twice and
    /// switches OnGUI to the end screen.
    /// </summary>
    public bool hasEnded = false;
    /// <summary>
    /// Start replaces its clip with the chosen character's start line, and Update plays it once
    /// when the countdown finishes.
    /// </summary>
    public AudioSource voices;
    public AudioClip on_start_kathy;
    public AudioClip on_start_ktron;
    public AudioClip on_start_hippie;
    public AudioClip on_start_don;
    public AudioClip on_start_granny;
    public AudioClip on_start_pumpkin;
    /// <summary>
    /// Option0Style draws the win/lose title box and Options 1 to 3 draw the three buttons. Start
    /// overwrites their font, size, alignment and top padding.
    /// </summary>
    public GUIStyle Option0Style;
    public GUIStyle Option1Style;
    public GUIStyle Option2Style;
    public GUIStyle Option3Style;
    /// <summary>
    /// Found in Awake on the object named "voices". EndGame gives it the character to play a win or
    /// lose line.
    /// </summary>
    public KoalaVoices kk_voices;
    /// <summary>
    /// Copied from DataController in Start. Without a DataController it keeps its inspector value,
    /// which is still passed to OnWin and OnLose.
    /// </summary>
    public Character character;
    /// <summary>
    /// Seconds left in the countdown. CountdownTimer lowers it by one each second, and OnGUI shows
    /// it while countdown is true.
    /// </summary>
    private int timer = 5;
    /// <summary>
    /// Stays true until the first Update with timer at zero releases the karts. It also gates the
    /// timer box in OnGUI.
    /// </summary>
    public bool countdown = true;
    public KartObjects Karts;
    /// <summary>
    /// Loaded scene name. It selects the spawn point in Awake and the headlight step for "Cave" in
    /// Start.
    /// </summary>
    private string whoAmI;
    /// <summary>
    /// If the scene name matches none of the checks in Awake, this stays at the default
    /// Vector3.zero.
    /// </summary>
    private Vector3 startPlace;
    /// <summary>
    /// theKarts and AI and the three counts below are refilled on every frame by KartKount from the
    /// "Kart" and "AI" tags.
    /// </summary>
    public GameObject[] theKarts;
    public GameObject[] AI;
    public int playersInPlay;
    public int aiInPlay;
    public int totalInPlay;
    private bool didWin = false;
    /// <summary>
    /// Highest LivesHad_/LivesGone_ index cleared on the end screen. The arrays only hold indices 1
    /// to 5, so it must stay at most 5.
    /// </summary>
    public int maxLife;
    /// <summary>
    /// Starting lives of AIKart1 to AIKart5, read in Start. Index 0 belongs to AIKart1.
    /// </summary>
    public int[] maxAILife;

    /// <summary>
    /// HUD objects cached by name. In the size-6 arrays, slot 0 is left empty so slots 1 to 5 match
    /// the name suffixes. dahp holds HP_0 to HP_3.
    /// </summary>
    private GameObject[] daliveshad, dalivesgone, dahp, dafoe;
    /// <summary>
    /// The first index is the enemy number 1 to 5 and the second is the life number 1 to 5. Index 0
    /// is unused in both.
    /// </summary>
    private GameObject[,] dalivereds, dalivegreens;
    /// <summary>
    /// Texture placed on every enemy portrait once the round ends.
    /// </summary>
    public Texture eh0;
    public GUIStyle TimerStyle;

    /// <summary>
    /// Unity runs Awake before Start, so startPlace is already set when Start instantiates the
    /// player kart.
    /// </summary>
    void Awake()
    {
        whoAmI = Application.loadedLevelName;

        // These three scene names share one spawn point.
        if (whoAmI == "Level 1" || whoAmI == "Skyscraper" || whoAmI == "SkyScraperLevel")
        {
            startPlace = new Vector3(537.9975f, 84.78632f, -594.4707f);
        }
        else if (whoAmI == "Graveyard")
        {
            startPlace = new Vector3(20.649307f, 1900.4818f, -150.35686f);
        }
        else if (whoAmI == "Cave")
        {
            startPlace = new Vector3(-360.57f, 1954.37f, -223.75f);
        }

        // Needs a scene object named "voices" that carries a KoalaVoices component.
        kk_voices = GameObject.Find("voices").GetComponent<KoalaVoices>();
    }

    void Start()
    {
        // Time.timeScale persists across scene loads, so it is put back to 1 before the countdown
        // starts.
        Time.timeScale = 1;

        // All five styles share one font. The title box gets 70 pixels of top padding and the
        // buttons get 45.
        TimerStyle.font = Resources.Load<Font>("Fonts/FuturaExtended");
        TimerStyle.fontSize = 20;
        Option0Style.font = Resources.Load<Font>("Fonts/FuturaExtended");
        Option1Style.font = Resources.Load<Font>("Fonts/FuturaExtended");
        Option2Style.font = Resources.Load<Font>("Fonts/FuturaExtended");
        Option3Style.font = Resources.Load<Font>("Fonts/FuturaExtended");
        Option0Style.alignment = TextAnchor.UpperCenter;
        Option1Style.alignment = TextAnchor.UpperCenter;
        Option2Style.alignment = TextAnchor.UpperCenter;
        Option3Style.alignment = TextAnchor.UpperCenter;
        Option0Style.fontSize = 20;
        Option1Style.fontSize = 20;
        Option2Style.fontSize = 20;
        Option3Style.fontSize = 20;
        Option0Style.padding.top = 70;
        Option1Style.padding.top = 45;
        Option2Style.padding.top = 45;
        Option3Style.padding.top = 45;

        // The player kart is spawned only when a DataController object exists. Otherwise the scene
        // runs with whatever karts it already contains, and the voice clip stays unchanged.
        if (GameObject.Find("DataController"))
        {
            GameObject dataController = GameObject.Find("DataController");
            KartStyle kartBuild = dataController.GetComponent<DataController>().offlineKartBuild;
            Character playerDude = dataController.GetComponent<DataController>().offlinePlayerDude;

            character = playerDude;

            GameObject myKart;

            // Each branch sets that character's start voice and then picks the prefab for the
            // chosen style. Any character other than the five tested here falls through to the Don
            // branch.
            if (playerDude == Character.Kathy)
            {
                voices.clip = on_start_kathy;

                switch (kartBuild)
                {
                    case KartStyle.BlueOrange:
                        myKart = (GameObject)Instantiate(Karts.KathyBlueOrange, startPlace, Quaternion.identity);
                        break;
                    case KartStyle.BlueRed:
                        myKart = (GameObject)Instantiate(Karts.KathyBlueRed, startPlace, Quaternion.identity);
                        break;
                    case KartStyle.Buggy:
                        myKart = (GameObject)Instantiate(Karts.KathyBuggy, startPlace, Quaternion.identity);
                        break;
                    case KartStyle.LowTank:
                        myKart = (GameObject)Instantiate(Karts.KathyLowTank, startPlace, Quaternion.identity);
                        break;
                    case KartStyle.RedWhite:
                        myKart = (GameObject)Instantiate(Karts.KathyRedWhite, startPlace, Quaternion.identity);
                        break;
                    case KartStyle.BoxTank:
                        myKart = (GameObject)Instantiate(Karts.KathyBoxTank, startPlace, Quaternion.identity);
                        break;
                    // An unlisted style falls back to BlueOrange here and in the Koalatron branch,
                    // but to RedWhite in the other four branches.
                    default:
                        myKart = (GameObject)Instantiate(Karts.KathyBlueOrange, startPlace, Quaternion.identity);
                        break;
                }
            }
            else if (playerDude == Character.Koalatron)
            {
                voices.clip = on_start_ktron;

                switch (kartBuild)
                {
                    case KartStyle.BlueOrange:
                        myKart = (GameObject)Instantiate(Karts.KtronBlueOrange, startPlace, Quaternion.identity);
                        break;
                    case KartStyle.BlueRed:
                        myKart = (GameObject)Instantiate(Karts.KtronBlueRed, startPlace, Quaternion.identity);
                        break;
                    case KartStyle.Buggy:
                        myKart = (GameObject)Instantiate(Karts.KtronBuggy, startPlace, Quaternion.identity);
                        break;
                    case KartStyle.LowTank:
                        myKart = (GameObject)Instantiate(Karts.KtronLowTank, startPlace, Quaternion.identity);
                        break;
                    case KartStyle.RedWhite:
                        myKart = (GameObject)Instantiate(Karts.KtronRedWhite, startPlace, Quaternion.identity);
                        break;
                    case KartStyle.BoxTank:
                        myKart = (GameObject)Instantiate(Karts.KtronBoxTank, startPlace, Quaternion.identity);
                        break;
                    default:
                        myKart = (GameObject)Instantiate(Karts.KtronBlueOrange, startPlace, Quaternion.identity);
                        break;
                }
            }
            else if (playerDude == Character.PumpkinHead)
            {
                voices.clip = on_start_pumpkin;

                switch (kartBuild)
                {
                    case KartStyle.BlueOrange:
                        myKart = (GameObject)Instantiate(Karts.PHBlueOrange, startPlace, Quaternion.identity);
                        break;
                    case KartStyle.BlueRed:
                        myKart = (GameObject)Instantiate(Karts.PHBlueRed, startPlace, Quaternion.identity);
                        break;
                    case KartStyle.Buggy:
                        myKart = (GameObject)Instantiate(Karts.PHBuggy, startPlace, Quaternion.identity);
                        break;
                    case KartStyle.LowTank:
                        myKart = (GameObject)Instantiate(Karts.PHLowTank, startPlace, Quaternion.identity);
                        break;
                    case KartStyle.RedWhite:
                        myKart = (GameObject)Instantiate(Karts.PHRedWhite, startPlace, Quaternion.identity);
                        break;
                    case KartStyle.BoxTank:
                        myKart = (GameObject)Instantiate(Karts.PHBoxTank, startPlace, Quaternion.identity);
                        break;
                    default:
                        myKart = (GameObject)Instantiate(Karts.PHRedWhite, startPlace, Quaternion.identity);
                        break;
                }
            }
            else if (playerDude == Character.Greg)
            {
                voices.clip = on_start_hippie;

                switch (kartBuild)
                {
                    case KartStyle.BlueOrange:
                        myKart = (GameObject)Instantiate(Karts.GregBlueOrange, startPlace, Quaternion.identity);
                        break;
                    case KartStyle.BlueRed:
                        myKart = (GameObject)Instantiate(Karts.GregBlueRed, startPlace, Quaternion.identity);
                        break;
                    case KartStyle.Buggy:
                        myKart = (GameObject)Instantiate(Karts.GregBuggy, startPlace, Quaternion.identity);
                        break;
                    case KartStyle.LowTank:
                        myKart = (GameObject)Instantiate(Karts.GregLowTank, startPlace, Quaternion.identity);
                        break;
                    case KartStyle.RedWhite:
                        myKart = (GameObject)Instantiate(Karts.GregRedWhite, startPlace, Quaternion.identity);
                        break;
                    case KartStyle.BoxTank:
                        myKart = (GameObject)Instantiate(Karts.GregBoxTank, startPlace, Quaternion.identity);
                        break;
                    default:
                        myKart = (GameObject)Instantiate(Karts.GregRedWhite, startPlace, Quaternion.identity);
                        break;
                }
            }
            else if (playerDude == Character.Granny)
            {
                voices.clip = on_start_granny;

                switch (kartBuild)
                {
                    case KartStyle.BlueOrange:
                        myKart = (GameObject)Instantiate(Karts.GrannyBlueOrange, startPlace, Quaternion.identity);
                        break;
                    case KartStyle.BlueRed:
                        myKart = (GameObject)Instantiate(Karts.GrannyBlueRed, startPlace, Quaternion.identity);
                        break;
                    case KartStyle.Buggy:
                        myKart = (GameObject)Instantiate(Karts.GrannyBuggy, startPlace, Quaternion.identity);
                        break;
                    case KartStyle.LowTank:
                        myKart = (GameObject)Instantiate(Karts.GrannyLowTank, startPlace, Quaternion.identity);
                        break;
                    case KartStyle.RedWhite:
                        myKart = (GameObject)Instantiate(Karts.GrannyRedWhite, startPlace, Quaternion.identity);
                        break;
                    case KartStyle.BoxTank:
                        myKart = (GameObject)Instantiate(Karts.GrannyBoxTank, startPlace, Quaternion.identity);
                        break;
                    default:
                        myKart = (GameObject)Instantiate(Karts.GrannyRedWhite, startPlace, Quaternion.identity);
                        break;
                }
            }
            else
            {
                voices.clip = on_start_don;

                switch (kartBuild)
                {
                    case KartStyle.BlueOrange:
                        myKart = (GameObject)Instantiate(Karts.DonBlueOrange, startPlace, Quaternion.identity);
                        break;
                    case KartStyle.BlueRed:
                        myKart = (GameObject)Instantiate(Karts.DonBlueRed, startPlace, Quaternion.identity);
                        break;
                    case KartStyle.Buggy:
                        myKart = (GameObject)Instantiate(Karts.DonBuggy, startPlace, Quaternion.identity);
                        break;
                    case KartStyle.LowTank:
                        myKart = (GameObject)Instantiate(Karts.DonLowTank, startPlace, Quaternion.identity);
                        break;
                    case KartStyle.RedWhite:
                        myKart = (GameObject)Instantiate(Karts.DonRedWhite, startPlace, Quaternion.identity);
                        break;
                    case KartStyle.BoxTank:
                        myKart = (GameObject)Instantiate(Karts.DonBoxTank, startPlace, Quaternion.identity);
                        break;
                    default:
                        myKart = (GameObject)Instantiate(Karts.DonRedWhite, startPlace, Quaternion.identity);
                        break;
                }
            }

            // Every spawned player kart gets this same name whichever prefab was used.
            myKart.name = "PlayerKart";
            // GetComponentInChildren searches the kart and its descendants, so the prefab needs
            // these components somewhere in its hierarchy. They receive the same style and
            // character used to pick it.
            myKart.GetComponentInChildren<KartItemsController>().kartStyle = kartBuild;
            myKart.GetComponentInChildren<KartItemsController>().kartCharacter = playerDude;
            myKart.GetComponentInChildren<KartStatus>().character = playerDude;
            
            // In the Cave scene, headlights under Player/KartModel are switched on. If that path
            // is missing, the return leaves Start entirely: the kart count, countdown, AI lives
            // and HUD lookups below are all skipped, and timer stays at 5.
            if (whoAmI == "Cave")
            {
                Transform kartNow = myKart.transform.Find("Player/KartModel");
                if (!kartNow)
                {
                    return;
                }
                for (int i = 0; i < kartNow.childCount; ++i) 
                {
                    // Only direct children named exactly "headlight" are switched on, each through
                    // its Light component.
                    if (kartNow.GetChild(i).name == "headlight") 
                    {
                        kartNow.GetChild(i).GetComponent<Light>().enabled = true;
                    }
                }
            }
        }

        // Fills the kart arrays and counts before the first Update.
        KartKount();

        // First tick after one second and then every second. Five ticks take timer from 5 to 0,
        // and the sixth tick cancels the repeat.
        InvokeRepeating("CountdownTimer", 1.0f, 1.0f);

        // AIKart1 to AIKart5 must all exist with a RacingAI component. Their lives are read here,
        // before play starts, as starting values. For example, uh_huh 2 reads "AIKart3".
        maxAILife = new int[5];
        for (int uh_huh = 0; uh_huh < 5; ++uh_huh)
        {
            string aiKartName;
            int kartNumber = uh_huh + 1;
            aiKartName = "AIKart" + kartNumber;
            maxAILife[uh_huh] = GameObject.Find(aiKartName).GetComponent<RacingAI>().GetLives();
        }

        // These loops start at 1 to match the HUD name suffixes, so slot 0 of each array stays
        // null.
        daliveshad = new GameObject[6];
        dalivesgone = new GameObject[6];
        for (int ye_eh = 1; ye_eh < 6; ++ye_eh)
        {
            daliveshad[ye_eh] = GameObject.Find("LivesHad_" + ye_eh);
            dalivesgone[ye_eh] = GameObject.Find("LivesGone_" + ye_eh);
        }
        dahp = new GameObject[4];
        for (int oh_wow = 0; oh_wow < 4; ++oh_wow)
        {
            dahp[oh_wow] = GameObject.Find("HP_" + oh_wow);
        }
        dafoe = new GameObject[6];
        for (int amazing = 1; amazing < 6; ++amazing)
        {
            dafoe[amazing] = GameObject.Find("Enemy" + amazing);
        }
        // For example, dalivereds[2, 3] caches the object named "LiveRed3_Enemy2".
        dalivereds = new GameObject[6, 6];
        dalivegreens = new GameObject[6, 6];
        for (int fantastic = 1; fantastic < 6; ++fantastic)
        {
            for (int incredible = 1; incredible < 6; ++incredible)
            {
                dalivereds[fantastic, incredible] = GameObject.Find("LiveRed" + incredible + "_Enemy" + fantastic);
                dalivegreens[fantastic, incredible] = GameObject.Find("LiveGreen" + incredible + "_Enemy" + fantastic);
            }
        }
    }

    void Update()
    {
        KartKount();

        // The end check sits inside this block, so the round cannot end while the countdown is
        // still running.
        if (timer <= 0)
        {
            if (countdown)
            {
                // Cleared first so the release below happens on exactly one frame. It covers only
                // the karts found by this frame's KartKount.
                countdown = false;

                foreach (GameObject player in theKarts)
                {
                    player.GetComponent<KartController>().hasStarted = true;
                }

                foreach (GameObject ai_dude in AI)
                {
                    ai_dude.GetComponent<RacingAI>().hasStarted = true;
                }

                voices.Play();
            }

            // The round ends when one or no karts remain, or when no player kart is left. For
            // example, 1 player and 0 AI gives totalInPlay 1, while 0 players and 2 AI ends
            // through playersInPlay.
            if (totalInPlay <= 1 || playersInPlay < 1)
            {
                if (!hasEnded)
                {
                    hasEnded = true;
                    EndGame();
                }
            }
        }
    }

    /// <summary>
    /// OnGUI can run several times per frame, so the end-screen HUD changes below are reapplied on
    /// every call.
    /// </summary>
    void OnGUI()
    {
        if (countdown)
        {
            GUI.Box(new Rect(Screen.width / 2 - 100, Screen.height / 2 - 50, 200, 100), timer.ToString(), TimerStyle);
        }

        if (hasEnded)
        {
            // Lives markers 1 to maxLife are switched from held to lost.
            for (int i = 1; i <= maxLife; ++i)
            {
                daliveshad[i].GetComponent<GUITexture>().enabled = false;
                dalivesgone[i].GetComponent<GUITexture>().enabled = true;
            }
            // Shows HP_0 and hides HP_1 to HP_3.
            dahp[0].GetComponent<GUITexture>().enabled = true;
            for (int i = 1; i <= 3; ++i)
            {
                dahp[i].GetComponent<GUITexture>().enabled = false;
            }
            // j is i + 1 because maxAILife is zero-based while the HUD names start at 1. For
            // example, maxAILife[0] = 3 turns on LiveRed1 to LiveRed3 for Enemy1, turns off
            // LiveRed4 and LiveRed5, and hides all five greens.
            for (int i = 0; i < 5; ++i)
            {
                int j = i + 1;
                dafoe[j].GetComponent<GUITexture>().texture = eh0;
                for (int ii = 1; ii < 6; ++ii)
                {
                    if (ii <= maxAILife[i])
                    {
                        dalivereds[j, ii].GetComponent<GUITexture>().enabled = true;
                    }
                    else
                    {
                        dalivereds[j, ii].GetComponent<GUITexture>().enabled = false;
                    }
                    dalivegreens[j, ii].GetComponent<GUITexture>().enabled = false;
                }
            }

            // Both branches draw the same three buttons and differ only in the title. Replay
            // reloads the current scene's index, and Main Menu loads "MenuScreens".
            if (didWin)
            {
                GUI.Box(new Rect(Screen.width / 2 - 192, 0, 384, 192), "You Win!", Option0Style);
                if (GUI.Button(new Rect((Screen.width / 2 - 128), (Screen.height / 2 - 75), 256, 128), "Replay?", Option1Style))
                {
                    Application.LoadLevel(Application.loadedLevel);
                }

                if (GUI.Button(new Rect((Screen.width / 2 - 128), (Screen.height / 2 + 50), 256, 128), "Main Menu", Option2Style))
                {
                    Application.LoadLevel("MenuScreens");
                }

                if (GUI.Button(new Rect((Screen.width / 2 - 128), (Screen.height / 2 + 175), 256, 128), "Quit", Option3Style))
                {
                    Application.Quit();
                }
            }
            else
            {
                GUI.Box(new Rect(Screen.width / 2 - 192, 0, 384, 192), "You Lose!", Option0Style);
                if (GUI.Button(new Rect((Screen.width / 2 - 128), (Screen.height / 2 - 75), 256, 128), "Replay?", Option1Style))
                {
                    Application.LoadLevel(Application.loadedLevel);
                }

                if (GUI.Button(new Rect((Screen.width / 2 - 128), (Screen.height / 2 + 50), 256, 128), "Main Menu", Option2Style))
                {
                    Application.LoadLevel("MenuScreens");
                }

                if (GUI.Button(new Rect((Screen.width / 2 - 128), (Screen.height / 2 + 175), 256, 128), "Quit", Option3Style))
                {
                    Application.Quit();
                }
            }
        }
    }

    /// <summary>
    /// Called once a second by InvokeRepeating. It counts timer down to 0, and the next call after
    /// that stops the repeat.
    /// </summary>
    void CountdownTimer()
    {
        if (timer > 0)
        {
            timer--;
        }
        else
        {
            CancelInvoke("CountdownTimer");
        }
    }

    /// <summary>
    /// Tag lookups are repeated every frame, so the counts reflect karts spawned or destroyed since
    /// the last frame.
    /// </summary>
    void KartKount()
    {
        theKarts = GameObject.FindGameObjectsWithTag("Kart");
        playersInPlay = theKarts.Length;

        AI = GameObject.FindGameObjectsWithTag("AI");
        aiInPlay = AI.Length;

        totalInPlay = playersInPlay + aiInPlay;
    }

    /// <summary>
    /// Runs with the counts from the same frame's KartKount. If any player kart is left here, the
    /// end condition means it is the only kart, so a win needs exactly one player kart and no AI.
    /// If none is left, it is a loss.
    /// </summary>
    void EndGame()
    {
        if (playersInPlay < 1)
        {
            didWin = false;
            kk_voices.OnLose(character);
        }
        else
        {
            didWin = true;
            kk_voices.OnWin(character);
        }

        // Removes every remaining kart. Later frames then count zero karts, but hasEnded keeps
        // EndGame from running again.
        GameObject[] karts = GameObject.FindGameObjectsWithTag("Kart");
        foreach (GameObject x in karts)
        {
            Destroy(x);
        }
        GameObject[] aiKarts = GameObject.FindGameObjectsWithTag("AI");
        foreach (GameObject y in aiKarts)
        {
            Destroy(y);
        }
    }

    /// <summary>
    /// Serializable so the inspector shows its fields. It holds one prefab per character and style
    /// pair: 6 characters by 6 styles gives 36 fields, read by the switches in Start.
    /// </summary>
    [System.Serializable]
    public class KartObjects
    {
        public GameObject KathyRedWhite;
        public GameObject KathyBlueOrange;
        public GameObject KathyBlueRed;
        public GameObject KathyBuggy;
        public GameObject KathyLowTank;
        public GameObject KathyBoxTank;
        public GameObject KtronRedWhite;
        public GameObject KtronBlueOrange;
        public GameObject KtronBlueRed;
        public GameObject KtronBuggy;
        public GameObject KtronLowTank;
        public GameObject KtronBoxTank;
        public GameObject PHRedWhite;
        public GameObject PHBlueOrange;
        public GameObject PHBlueRed;
        public GameObject PHBuggy;
        public GameObject PHLowTank;
        public GameObject PHBoxTank;
        public GameObject GregRedWhite;
        public GameObject GregBlueOrange;
        public GameObject GregBlueRed;
        public GameObject GregBuggy;
        public GameObject GregLowTank;
        public GameObject GregBoxTank;
        public GameObject GrannyRedWhite;
        public GameObject GrannyBlueOrange;
        public GameObject GrannyBlueRed;
        public GameObject GrannyBuggy;
        public GameObject GrannyLowTank;
        public GameObject GrannyBoxTank;
        public GameObject DonRedWhite;
        public GameObject DonBlueOrange;
        public GameObject DonBlueRed;
        public GameObject DonBuggy;
        public GameObject DonLowTank;
        public GameObject DonBoxTank;
    }
}

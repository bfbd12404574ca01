using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The game's state, kept across scene loads. The field initializers are the new-game values:
/// LoadDefaults and a missing or broken save file both go back to them. A saved game loads with
/// newGame 0 (SaveUpgrades clears it before saving), a first launch starts with newGame 1.
/// </summary>
public class GameInformation : MonoBehaviour
{

    public static GameInformation information;

    // flags
    public int newGame = 1;
    public bool multiPlayer = false;
    public int gameMode = 0;
    public int activeMode = 0;
    public bool endGame = false;
    public bool gameplayPage = false;
    public int HardmodeUnlocked = 0;
    public int currentAvatarID = 0;
    public string saveScreen = "";

    // resources, in the order of resourceValues
    public float pick = 0;
    public float wood = 0;
    public float water = 0;
    public float stone = 0;
    public float iron = 0;
    public float gold = 0;
    public float diamond = 0;
    public float goldCoins = 0;
    public float energy = 0;

    // worth of one unit of pick, wood, water, stone, iron, gold, diamond: the sell rate divides
    // by it, and a tap finds stone/iron/gold/diamond with chance 1/value (stone 5 = 20% of taps)
    public float[] resourceValues = { 1, 1, 1, 5, 10, 25, 100 };

    // resource texts, formatted by the tap scripts
    public string pickAmount = "0";
    public string woodAmount = "0";
    public string waterAmount = "0";
    public string stoneAmount = "0";
    public string ironAmount = "0";
    public string goldAmount = "0";
    public string diamondAmount = "0";
    public string ppc = "1";
    public string wpc = "1";
    public string wapc = "1";

    // per click values and the double tap bonus on top of them
    public int picksperclick = 1;
    public int woodperclick = 1;
    public int waterperclick = 1;
    public int doubleTap = 0;
    public int doubleTapRunning = 0;
    public int doubleTapPick = 0;
    public int doubleTapWood = 0;
    public int doubleTapWater = 0;

    // tools and workers (the count lists are sized by SaveUpgrades on a new game)
    public int pickaxeTier = 0;
    public int currentPickaxe = 0;
    public int currentAxe = 0;
    public int currentAutominer = 0;
    public int currentHarvester = 0;
    public List<int> pickaxeCounts = new List<int>();
    public List<int> axeCounts = new List<int>();
    public List<int> minerCounts = new List<int>();
    public List<int> harvesterCounts = new List<int>();
    public int waterItemCount = 0;
    public int workers = 0;
    public int autoMiner = 0;
    public int autoMinerMedium = 0;
    public int autoMinerMediumAdv = 0;
    public int autoMinerGolden = 0;
    public int autoMinerDiamond = 0;
    public int autoMinerDiamondAdv = 0;
    public int autoMinerUfm = 0;

    // castles
    public int currentcastlelvl = 0;
    public float castleHealth = 20;
    public int enemCastleLvl = 0;
    public float enemCastleHealth = 20;

    // turrets: base slot -> turret index (-1 empty), and five upgrade levels per slot
    public int turretBaseCount = 0;
    public List<int> turretBase = new List<int>();
    public List<List<int>> turretUpgrades = new List<List<int>>();
    public int enemturretBaseCount = 0;
    public List<int> enemturretBase = new List<int>();
    public List<List<int>> enemturretUpgrades = new List<List<int>>();
    public float towerCharge = 1;

    // minions and AI opponent
    public List<int> minionUpgrades = new List<int>();
    public int minionlvlMy = 0;
    public int minionlvlEnemy = 0;
    public int[] challengeDif = new int[2];
    public int enemTier = 1;
    public int enemProgress = 0;
    public float enemGoldCoins = 0;
    public List<int> enemsendingMinionWave = new List<int>();

    // waves and the units on the field when saved (same index in every list)
    public int spawnCountPlayer = 0;
    public int spawnCountEnemy = 0;
    public int enemyHitpoints = 15;
    public int enemyKillCount = 0;
    public List<bool> enemyIsPlayer = new List<bool>();
    public List<int> enemyType = new List<int>();
    public List<float> enemyPosX = new List<float>();
    public List<float> enemyPosY = new List<float>();
    public List<float> enemyPosZ = new List<float>();
    public List<float> enemyHealths = new List<float>();
    public List<int> enemyNextDes = new List<int>();

    // day and night
    public int dayornight = 0;
    public int dayCount = 0;
    public float daynightTimer = 0;
    public float floTimer = 0;

    // bonus games, wheel and raider
    public float bonusgametimer = 0;
    public int newstone = 10;
    public float pickprize = 0;
    public float woodprize = 0;
    public float waterprize = 0;
    public float stoneprize = 0;
    public float ironprize = 0;
    public float goldprize = 0;
    public float diamondprize = 0;
    public int rewardplayer = 0;
    public int rewardplayerlow = 0;
    public int ufmdefeated = 0;

    // achievement counters
    public int achievementPlayer = 0;
    public int achievementadvertiser = 0;

    string defaults;

    string SavePath { get { return Application.persistentDataPath + "/GameInformation.dat"; } }

    void Awake()
    {

        if (information == null) {

            DontDestroyOnLoad(gameObject);
            information = this;

        } else if (information != this) {

            Destroy(gameObject);
            return;

        }

        // Taken before loading, so it holds the new-game values.
        defaults = JsonUtility.ToJson(this);
        Load();
    }

    void Load()
    {
        LoadDefaults();
        if (File.Exists(SavePath)) {
            try {
                JsonUtility.FromJsonOverwrite(File.ReadAllText(SavePath), this);
            } catch {
                Debug.Log("Saved game could not be loaded, starting a new game");
                LoadDefaults();
            }
        }
    }

    /// <summary>
    /// Goes back to the saved game (or a new one where none is saved) once the start page has
    /// replaced the game page, so neither a match nor the game page's own teardown (CastleLevels
    /// clears newGame as it goes) carries over into the next Play.
    /// </summary>
    public void LoadOnStartPage()
    {
        StartCoroutine(LoadWhenOnStartPage());
    }

    IEnumerator LoadWhenOnStartPage()
    {
        yield return new WaitUntil(() => SceneManager.GetActiveScene().buildIndex == 0);
        Load();
    }

    /// <summary>
    /// Writes the whole state; SaveUpgrades sets newGame 0 first so the save resumes.
    /// </summary>
    public void Save()
    {
        File.WriteAllText(SavePath, JsonUtility.ToJson(this));
    }

    /// <summary>
    /// Puts back the new-game values (newGame 1), e.g. before a multiplayer match.
    /// </summary>
    public void LoadDefaults()
    {
        JsonUtility.FromJsonOverwrite(defaults, this);
    }

}

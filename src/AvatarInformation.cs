using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The player profile, kept across scene loads and saved apart from the game state: level and
/// experience, stars, claimed prizes, tutorials seen, power-ups, prize clock, and the mode lists.
/// The field initializers are the first-launch values; a broken save file goes back to them.
/// Start-page prizes and matches change it away from the game page's saves, so, like ExtraSaves,
/// it also saves itself when focus is lost and when it is destroyed.
/// </summary>
public class AvatarInformation : MonoBehaviour
{

    public static AvatarInformation information;

    // level: PlayerLevel raises playerLevel when experience reaches playerNextLevel
    public int playerLevel = 0;
    public int playerNextLevel = 100;
    public float experience = 0;
    public float extraXP = 0;

    // best stars per challenge, indexed by GameInformation.challengeDif [0] [1]
    public int[][] avatarIDstars = { new int[5], new int[5], new int[5], new int[5], new int[5] };
    public int avatarIDstarsMultiplayer = 0;
    public List<int> multiplayerPrizesAquired = new List<int>();

    public List<int> sawTutorial = new List<int>();
    // power-up counts: 0 double tap, 1 tower charge
    public int[] powerUps = new int[2];
    public int overCharge = 0;
    public bool useTouchPressure = false;

    // prize clock (server time as hhmmss) and the time zone it was set in
    public int prizeTimeGet = 0;
    public int prizeTimeNow = 0;
    public string prizeTimezone = "";
    public string currentVersion = "";
    public string connectedRoom = "";

    // premium modes need a purchase (noAds 1); nothing in the game sets it
    public int noAds = 0;
    // modes: 0 classic, 1 double income, 2 no minions, 3 diamond (premium)
    public List<int> doubleIncomeModes = new List<int> { 1 };
    public List<int> noMinionModes = new List<int> { 2 };
    public List<int> multiplayerDoubleIncomeModes = new List<int> { 1 };
    public List<int> multiplayerNoMinionModes = new List<int> { 2 };
    public List<int> premiumMultiplayerModes = new List<int> { 3 };

    string SavePath { get { return Application.persistentDataPath + "/AvatarInformation.dat"; } }

    void Awake()
    {

        if (information == null) {

            DontDestroyOnLoad(gameObject);
            information = this;

        } else if (information != this) {

            Destroy(gameObject);
            return;

        }

        string defaults = JsonUtility.ToJson(this);

        if (File.Exists(SavePath)) {
            try {
                JsonUtility.FromJsonOverwrite(File.ReadAllText(SavePath), this);
            } catch {
                Debug.Log("Profile could not be loaded, starting a new one");
                JsonUtility.FromJsonOverwrite(defaults, this);
            }
        }
    }

    public void SaveAvatars()
    {
        File.WriteAllText(SavePath, JsonUtility.ToJson(this));
    }

    void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus == false) {
            SaveAvatars();
        }
    }

    void OnDestroy()
    {
        // A duplicate removed in Awake holds no loaded values, so only the kept instance saves.
        if (information == this) {
            SaveAvatars();
        }
    }

    /// <summary>
    /// All challenge stars added up.
    /// </summary>
    public int GetStars()
    {
        int stars = 0;
        foreach (int[] row in avatarIDstars) {
            foreach (int s in row) {
                stars += s;
            }
        }
        return stars;
    }

    /// <summary>
    /// Player level at which a minion's upgrade unlocks: five levels per minion index (minion 0 at
    /// level 5, minion 1 at 10, ...). EnemyAIMy compares its AI level with the same number.
    /// </summary>
    public int GetMinionUpgradeCost(int minion)
    {
        return (minion + 1) * 5;
    }

}

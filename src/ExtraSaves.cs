using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Saves added after the profile: signed-in user names, the chosen multiplayer name, the server
/// start times and which minion upgrades are unlocked. Nothing else calls its save, so, like
/// ScoreManagerMy, it saves itself when focus is lost and when it is destroyed.
/// </summary>
public class ExtraSaves : MonoBehaviour
{

    public static ExtraSaves info;

    public List<string> userNames = new List<string>();
    public string multiplayerNameMy = "";

    // server time (hhmmss) at the last start and the change since the start before it
    public int internetStartTimeLast = 0;
    public int internetStartTimeDifference = 0;

    // one entry per minion prefab: 0 keeps that minion's upgrade hidden (SpawnMinionButton)
    public int[] unlockedMinionUpgrades = { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };

    string SavePath { get { return Application.persistentDataPath + "/ExtraSaves.dat"; } }

    void Awake()
    {

        if (info == null) {

            DontDestroyOnLoad(gameObject);
            info = this;

        } else if (info != this) {

            Destroy(gameObject);
            return;

        }

        string defaults = JsonUtility.ToJson(this);

        if (File.Exists(SavePath)) {
            try {
                JsonUtility.FromJsonOverwrite(File.ReadAllText(SavePath), this);
            } catch {
                Debug.Log("Extra saves could not be loaded");
                JsonUtility.FromJsonOverwrite(defaults, this);
            }
        }
    }

    public void Save()
    {
        File.WriteAllText(SavePath, JsonUtility.ToJson(this));
    }

    void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus == false) {
            Save();
        }
    }

    void OnDestroy()
    {
        // A duplicate removed in Awake holds no loaded values, so only the kept instance saves.
        if (info == this) {
            Save();
        }
    }

}

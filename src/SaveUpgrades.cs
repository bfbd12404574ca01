/*
 * Keeps the game's progress in GameInformation.information and writes it out through its Save
 * call. On a new game, Awake resets every resource and counter, sizes the per-item count lists to
 * the inspector arrays, and fills both turret lists with empty slots; every Awake then bumps an
 * achievement counter. Start then runs setup on each item manager. A save copies every child of
 * the two enemy holders into parallel lists, clears newGame, then saves game and avatars.
 * SaveTheGame, focus loss and pause capture a screenshot first, and the shared pausing flag keeps
 * pause from saving again after focus loss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class SaveUpgrades : MonoBehaviour
{
    /// <summary>
    /// Static handle assigned in Awake; a later Awake replaces it with the newer instance.
    /// </summary>
    public static SaveUpgrades info;
    /// <summary>
    /// The lengths of these inspector arrays fix the sizes of the count lists built on a new game:
    /// items gives minerCounts, wooditems gives harvesterCounts, upgrades gives pickaxeCounts,
    /// woodupgrades gives axeCounts, and turretBases gives both turret lists.
    /// </summary>
    public ItemManagerWater[] wateritems;
    public UpgradeManager[] upgrades;
    public UpgradeManagerWood[] woodupgrades;
    public ItemManager[] items;
    public ItemManagerWood[] wooditems;
    public TurretBaseController[] turretBases;

    Texture2D snapShot;

    /// <summary>
    /// Set while a save started by SaveTheGame, focus loss or pause is under way.
    /// OnApplicationPause returns early while it is set. After focus loss it stays true until focus
    /// returns.
    /// </summary>
    public bool pausing;

    void Awake()
    {
        info = this;

        // Only newGame == 1 resets state; any other value keeps what GameInformation already
        // holds. SaveAllInfo writes 0 here, so once a game has been saved, loading it skips this
        // reset.
        if (GameInformation.information.newGame == 1)
        {
            // One zero per array entry keeps index i matched to items[i]; three items give [0, 0,
            // 0].
            GameInformation.information.minerCounts = new List<int>();
            for (int i = 0; i < items.Length; i++)
            {
                GameInformation.information.minerCounts.Add(0);
            }
            GameInformation.information.harvesterCounts = new List<int>();
            for (int i = 0; i < wooditems.Length; i++)
            {
                GameInformation.information.harvesterCounts.Add(0);
            }
            GameInformation.information.pickaxeCounts = new List<int>();
            for (int i = 0; i < upgrades.Length; i++)
            {
                GameInformation.information.pickaxeCounts.Add(0);
            }
            GameInformation.information.axeCounts = new List<int>();
            for (int i = 0; i < woodupgrades.Length; i++)
            {
                GameInformation.information.axeCounts.Add(0);
            }
            GameInformation.information.waterItemCount = 0;
            GameInformation.information.currentAutominer = 0;
            GameInformation.information.currentHarvester = 0;
            GameInformation.information.currentPickaxe = 0;
            GameInformation.information.pick = 0;
            GameInformation.information.picksperclick = 1;
            GameInformation.information.gold = 0f;
            GameInformation.information.woodperclick = 1;
            GameInformation.information.wood = 0f;
            GameInformation.information.water = 0f;
            GameInformation.information.waterperclick = 1;
            GameInformation.information.stone = 0;
            GameInformation.information.iron = 0;
            GameInformation.information.diamond = 0;
            GameInformation.information.goldCoins = 0;
            GameInformation.information.workers = 0;
            GameInformation.information.enemProgress = 0;
            GameInformation.information.enemGoldCoins = 0;
            // The enemy castle starts at 50 health with level 0.
            GameInformation.information.enemCastleHealth = 50;
            GameInformation.information.enemCastleLvl = 0;
            GameInformation.information.enemturretBaseCount = 0;
            GameInformation.information.enemturretBase = new List<int>();
            GameInformation.information.enemturretUpgrades = new List<List<int>>();
            // Each turret slot gets base -1 and exactly five zero upgrades; with four turretBases,
            // enemturretBase is [-1, -1, -1, -1] and each upgrade list is [0, 0, 0, 0, 0]. The
            // player lists below are built the same way.
            for (int i = 0; i < turretBases.Length; i++)
            {
                GameInformation.information.enemturretBase.Add(-1);
                GameInformation.information.enemturretUpgrades.Add(new List<int>());
                for (int j = 0; j < 5; j++)
                {
                    GameInformation.information.enemturretUpgrades[i].Add(0);
                }

            }
            GameInformation.information.turretBase = new List<int>();
            GameInformation.information.turretUpgrades = new List<List<int>>();
            for (int i = 0; i < turretBases.Length; i++)
            {
                GameInformation.information.turretBase.Add(-1);
                GameInformation.information.turretUpgrades.Add(new List<int>());
                for (int j = 0; j < 5; j++)
                {
                    GameInformation.information.turretUpgrades[i].Add(0);
                }

            }
        }
        // Runs on every Awake, new game or not. The post happens only once the counter exceeds 1,
        // so when it starts at 0 the first load posts nothing.
        GameInformation.information.achievementPlayer++;
        if (GameInformation.information.achievementPlayer>1)
        {
            ScoreManagerMy.info.PostAchievementPlayer();
        }
    }

    void Start()
    {
        // Unity runs Start after the Awake calls of objects loaded with the scene, so these setups
        // see the counts reset above.
        for (int i = 0; i < items.Length; i++)
        {
            items[i].StartSetup();
        }
        for (int i = 0; i < wooditems.Length; i++)
        {
            wooditems[i].StartSetup();
        }
        for (int i = 0; i < wateritems.Length; i++)
        {
            wateritems[i].StartSetup();
        }
    }

    void SaveAllInfo()
    {
        // In multiplayer nothing is recorded or saved and newGame stays as it is, though callers
        // still run StopDoubleTap and capture screenshots.
        if (GameInformation.information.multiPlayer)
        {
            return;
        }

        // Fresh lists each save. The seven lists are parallel: entry k in each describes the same
        // Enemy. Player-holder children come first, so with 2 player and 3 enemy children, indices
        // 0–1 are player minions and 2–4 are enemies. Positions are local to each holder.
        GameInformation.information.enemyIsPlayer = new List<bool>();
        GameInformation.information.enemyPosX = new List<float>();
        GameInformation.information.enemyPosY = new List<float>();
        GameInformation.information.enemyPosZ = new List<float>();
        GameInformation.information.enemyType = new List<int>();
        GameInformation.information.enemyHealths = new List<float>();
        GameInformation.information.enemyNextDes = new List<int>();

        for (int i = 0; i < EnemySaver.info.playerHolder.childCount; i++)
        {
            GameInformation.information.enemyIsPlayer.Add(EnemySaver.info.playerHolder.GetChild(i).GetComponent<Enemy>().myMinion);
            GameInformation.information.enemyPosX.Add(EnemySaver.info.playerHolder.GetChild(i).localPosition.x);
            GameInformation.information.enemyPosY.Add(EnemySaver.info.playerHolder.GetChild(i).localPosition.y);
            GameInformation.information.enemyPosZ.Add(EnemySaver.info.playerHolder.GetChild(i).localPosition.z);
            GameInformation.information.enemyType.Add(EnemySaver.info.playerHolder.GetChild(i).GetComponent<Enemy>().enemyTypeNum);
            GameInformation.information.enemyHealths.Add(EnemySaver.info.playerHolder.GetChild(i).GetComponent<Enemy>().health);
            GameInformation.information.enemyNextDes.Add(EnemySaver.info.playerHolder.GetChild(i).GetComponent<Enemy>().destinationNr);
        }

        for (int i = 0; i < EnemySaver.info.enemyHolder.childCount; i++)
        {
            GameInformation.information.enemyIsPlayer.Add(EnemySaver.info.enemyHolder.GetChild(i).GetComponent<Enemy>().myMinion);
            GameInformation.information.enemyPosX.Add(EnemySaver.info.enemyHolder.GetChild(i).localPosition.x);
            GameInformation.information.enemyPosY.Add(EnemySaver.info.enemyHolder.GetChild(i).localPosition.y);
            GameInformation.information.enemyPosZ.Add(EnemySaver.info.enemyHolder.GetChild(i).localPosition.z);
            GameInformation.information.enemyType.Add(EnemySaver.info.enemyHolder.GetChild(i).GetComponent<Enemy>().enemyTypeNum);
            GameInformation.information.enemyHealths.Add(EnemySaver.info.enemyHolder.GetChild(i).GetComponent<Enemy>().health);
            GameInformation.information.enemyNextDes.Add(EnemySaver.info.enemyHolder.GetChild(i).GetComponent<Enemy>().destinationNr);
        }
        // Cleared before Save so the stored data does not trigger the new-game reset in the next
        // Awake.
        GameInformation.information.newGame = 0;
        GameInformation.information.Save();
        AvatarInformation.information.SaveAvatars();

        Debug.Log("Upgrades Saved");
    }

    /// <summary>
    /// Saves GameInformation, waits 0.1 s of unscaled time, saves again, then saves avatars. Unlike
    /// SaveAllInfo it records no enemies and ignores multiPlayer.
    /// </summary>
    IEnumerator ScreenShot()
    {
        GameInformation.information.Save();
        yield return new WaitForSecondsRealtime(0.1f);
        GameInformation.information.Save();
        AvatarInformation.information.SaveAvatars();
    }

    /// <summary>
    /// Removes the temporary per-click bonuses: picksperclick 5 with doubleTapPick 3 becomes 2.
    /// Zeroing the bonuses and the flag means a second call subtracts nothing. Every save path
    /// except SaveUpgradesNow calls this first, so saved per-click values leave out the bonus.
    /// </summary>
    public void StopDoubleTap()
    {
        if (GameInformation.information.doubleTapRunning == 1)
        {
            GameInformation.information.picksperclick -= GameInformation.information.doubleTapPick;
            GameInformation.information.woodperclick -= GameInformation.information.doubleTapWood;
            GameInformation.information.waterperclick -= GameInformation.information.doubleTapWater;
            GameInformation.information.doubleTapPick = 0;
            GameInformation.information.doubleTapWood = 0;
            GameInformation.information.doubleTapWater = 0;
            GameInformation.information.doubleTapRunning = 0;
        }
    }

    /// <summary>
    /// Skips StopDoubleTap, so an active bonus stays in the saved per-click values.
    /// </summary>
    public void SaveUpgradesNow()
    {
        SaveAllInfo();
    }

    public IEnumerator SaveTheGame()
    {
        pausing = true;
        // The file name is the avatar id plus a fixed suffix. saveScreen stores that name joined
        // to persistentDataPath.
        string screen = GameInformation.information.currentAvatarID + ".viimanepilt";
        Application.CaptureScreenshot(screen);
        GameInformation.information.saveScreen = Path.Combine(Application.persistentDataPath, screen);

        // Waiting for the end of the frame puts the save after this frame's rendering, once the
        // capture has been requested.
        yield return new WaitForEndOfFrame();
        StopDoubleTap();
        SaveAllInfo();
        pausing = false;
    }

    public void SaveUpgradesMainMenu()
    {
        StopDoubleTap();
        SaveAllInfo();
    }

    /// <summary>
    /// Unity lets this message run as a coroutine. On focus loss it waits 0.1 s, captures, waits
    /// another 0.1 s, then stops the bonus and saves. The waits use unscaled time, so a zero
    /// timeScale does not stall them. Regaining focus only clears pausing.
    /// </summary>
    IEnumerator OnApplicationFocus(bool hasFocus)
    {
        pausing = !hasFocus;
        if (pausing)
        {
            Debug.Log("Lost Focus ... saving");
            Debug.Log("Paused = " + !hasFocus + "/ Loading = " + LoadingPanel.info.loading);

            yield return new WaitForSecondsRealtime(0.1f);
            string screen = GameInformation.information.currentAvatarID + ".viimanepilt";
            Application.CaptureScreenshot(screen);
            GameInformation.information.saveScreen = Path.Combine(Application.persistentDataPath, screen);

            yield return new WaitForSecondsRealtime(0.1f);
            StopDoubleTap();
            SaveAllInfo();
            Debug.Log("SavedOnLostFocus");
        }
    }

    IEnumerator OnApplicationPause(bool pause)
    {
        // A focus-loss save already set pausing, so a following pause returns here and no second
        // save runs. Resuming also returns here in that case, and the flag is cleared by the focus
        // handler instead.
        if (pausing)
        {
            yield break;
        }
        pausing = pause;
        if (pausing)
        {
            Debug.Log("Lost Focus ... saving");
            Debug.Log("Paused = " + pausing + "/ Loading = " + LoadingPanel.info.loading);

            // Same capture-then-save sequence as the focus handler, for a pause that was not
            // preceded by focus loss.
            yield return new WaitForSecondsRealtime(0.1f);
            string screen = GameInformation.information.currentAvatarID + ".viimanepilt";
            Application.CaptureScreenshot(screen);
            GameInformation.information.saveScreen = Path.Combine(Application.persistentDataPath, screen);

            yield return new WaitForSecondsRealtime(0.1f);
            StopDoubleTap();
            SaveAllInfo();
            Debug.Log("SavedOnLostFocus");
        }
    }

}

/*
 * Switches the background and castle objects between day and night sets to match
 * GameInformation.dayornight, where 0 means day and 1 means night. Start resets the cycle counters
 * on a new game. It then seeds the local dayTime flag opposite to the stored phase, so
 * CheckDayOrNight applies the matching visuals at once. A coroutine started in OnEnable repeats
 * the same check every second while the component is enabled. Spawner helpers reset every active
 * EnemySpawner under two parent transforms after a delay and report whether each has finished its
 * first wave.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DayNightCycle : MonoBehaviour
{

  /// <summary>
  /// Set in Awake, so the last instance to wake is the one reachable here.
  /// </summary>
  public static DayNightCycle info;

  bool spawntime, spawning;

  public GameObject MonsterSpawnSound;

  public GameObject[] bGfG;
  public GameObject[] dayCastle, nightCastle;
  public GameObject[] dayCastleEnemy, nightCastleEnemy;

  public Transform spawnersPlayer, spawnersEnemy;

  Coroutine ResettingSpawners, CheckingTime;

  /// <summary>
  /// Records which set is on screen; a switch happens only when this disagrees with dayornight, so
  /// visuals change once per phase change instead of every tick.
  /// </summary>
  bool dayTime;

  void Awake()
  {
    info = this;
  }

	void Start()
	{
    GameInformation.information.gameplayPage = true;

		if (GameInformation.information.newGame == 1)
    {
  		  // On a new game, the timer restarts from daynightTimer, the phase becomes day and the
  		  // day and kill counts go to zero.
  		  GameInformation.information.floTimer = GameInformation.information.daynightTimer;
  		  GameInformation.information.dayornight = 0;

        GameInformation.information.dayCount = 0;
    		GameInformation.information.enemyKillCount = 0;
    }
    if (GameInformation.information.dayornight == 0)
		{
			  dayTime = false;
		}
		else
		{
        dayTime = true;
		}
    CheckDayOrNight();
	}

	IEnumerator CheckTime()
	{
		while (true)
		{
			yield return new WaitForSeconds(1f);

				if (GameInformation.information.dayornight == 0 && dayTime == false)
				{
            dayTime = true;
            // bGfG entries 0 and 1 are the day set and 2 and 3 the night set, so the array needs
            // at least four entries.
            bGfG[0].SetActive(true);
            bGfG[1].SetActive(true);
            bGfG[2].SetActive(false);
            bGfG[3].SetActive(false);
            SetCastle();
            SetCastleEnemy();
				}
				else if (GameInformation.information.dayornight == 1 && dayTime == true)
				{
            dayTime = false;
            bGfG[0].SetActive(false);
            bGfG[1].SetActive(false);
            bGfG[2].SetActive(true);
            bGfG[3].SetActive(true);
            SetCastleNight();
            SetCastleNightEnemy();
				}
		}
	}

  void CheckDayOrNight ()
  {
    if (GameInformation.information.dayornight == 0 && dayTime == false)
		{
        dayTime = true;
        bGfG[0].SetActive(true);
        bGfG[1].SetActive(true);
        bGfG[2].SetActive(false);
        bGfG[3].SetActive(false);
        SetCastle();
        SetCastleEnemy();
		}
		else if (GameInformation.information.dayornight == 1 && dayTime == true)
		{
        dayTime = false;
        bGfG[0].SetActive(false);
        bGfG[1].SetActive(false);
        bGfG[2].SetActive(true);
        bGfG[3].SetActive(true);
        SetCastleNight();
        SetCastleNightEnemy();
		}
  }

  public void SetCastle ()
  {
      // Only the first currentcastlelvl entries are toggled, and both castle arrays must be at
      // least that long.
      for (int i = 0; i < GameInformation.information.currentcastlelvl; i++)
      {
          dayCastle[i].SetActive(true);
          nightCastle[i].SetActive(false);
      }
  }
  public void SetCastleNight ()
  {
    for (int i = 0; i < GameInformation.information.currentcastlelvl; i++)
      {
          dayCastle[i].SetActive(false);
          nightCastle[i].SetActive(true);
      }
  }
  public void SetCastleEnemy ()
  {
      // Same pattern for the enemy castle, bounded by enemCastleLvl.
      for (int i = 0; i < GameInformation.information.enemCastleLvl; i++)
      {
          dayCastleEnemy[i].SetActive(true);
          nightCastleEnemy[i].SetActive(false);
      }
  }
  public void SetCastleNightEnemy ()
  {
    for (int i = 0; i < GameInformation.information.enemCastleLvl; i++)
      {
          dayCastleEnemy[i].SetActive(false);
          nightCastleEnemy[i].SetActive(true);
      }
  }


  IEnumerator ResetSpawners()
    {
        Debug.Log("Start Resetting Spawners (1.1 Seconds)");
        // After 1.1 seconds, calls ResetSpawner on each active child that has an EnemySpawner,
        // then clears the handle and both spawn flags.
        yield return new WaitForSeconds(1.1f);
        for (int i = 0; i < spawnersPlayer.childCount; i++)
        {
            if (spawnersPlayer.GetChild(i).gameObject.activeSelf && (spawnersPlayer.GetChild(i).GetComponent<EnemySpawner>()))
            {
                spawnersPlayer.GetChild(i).GetComponent<EnemySpawner>().ResetSpawner();
            }
        }
        for (int i = 0; i < spawnersEnemy.childCount; i++)
        {
            if (spawnersEnemy.GetChild(i).gameObject.activeSelf && (spawnersEnemy.GetChild(i).GetComponent<EnemySpawner>()))
            {
                spawnersEnemy.GetChild(i).GetComponent<EnemySpawner>().ResetSpawner();
            }
        }
        ResettingSpawners = null;
        spawntime = false;
        spawning = false;
        yield break;
    }

    bool CheckSpawners()
    {
        bool isSpawned = false;
        for (int i = 0; i < spawnersPlayer.childCount; i++)
        {
            if (spawnersPlayer.GetChild(i).gameObject.activeSelf && (spawnersPlayer.GetChild(i).GetComponent<EnemySpawner>()))
            {
                // Returns false at the first active spawner whose wave 0 spawned count differs
                // from num. It returns true only if at least one active spawner exists and all
                // have matched, so with no active spawners the result is false.
                if (spawnersPlayer.GetChild(i).GetComponent<EnemySpawner>().wavecomps[0].spawned == spawnersPlayer.GetChild(i).GetComponent<EnemySpawner>().wavecomps[0].num) { isSpawned = true; } else { return false; }
            }
        }
        for (int i = 0; i < spawnersEnemy.childCount; i++)
        {
            if (spawnersEnemy.GetChild(i).gameObject.activeSelf && (spawnersEnemy.GetChild(i).GetComponent<EnemySpawner>()))
            {
                if (spawnersEnemy.GetChild(i).GetComponent<EnemySpawner>().wavecomps[0].spawned == spawnersEnemy.GetChild(i).GetComponent<EnemySpawner>().wavecomps[0].num) { isSpawned = true; } else { return false; }
            }
        }
                return isSpawned;
    }


    private void OnEnable()
    {
        // The null check avoids running a second copy of the loop; OnDisable stops it and clears
        // the handle so that enabling the component again restarts it.
        if (CheckingTime == null)
        {
            CheckingTime = StartCoroutine("CheckTime");
        }
    }

    void OnDisable()
    {
        if (CheckingTime != null)
        {
            StopCoroutine(CheckingTime);
            CheckingTime = null;
        }
    }
}

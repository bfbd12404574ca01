/*
 * Runs a computer opponent in single-player games, keeping its state in
 * GameInformation.information. Start seeds that state, and OnEnable starts Progressing, which
 * every second raises progress by tier times ten and calls NextBuild. NextBuild counts down a wave
 * timer. When the timer has run out and no wave is spawning, it calls CreateMinionWave, which buys
 * a list of minions; SpawningMinions then releases them one by one through SpawnManager. On other
 * ticks NextBuild levels the castle, unlocks turret bases, buys turrets and tries upgrades, all
 * paid from enemGoldCoins. SpawningMinionsR is non-null while a wave is running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnemyAIMy : MonoBehaviour
{
	public GameObject[] resImgs;
	private Coroutine ProgressR;
	/// <summary>
	/// Ticks between waves. Start lowers it by three per enemy tier, so tier 5 turns 90 into 75.
	/// </summary>
	public int waveCooldownMax = 90;
	/// <summary>
	/// Decremented once per Progressing tick and reset to waveCooldownMax when a wave is attempted.
	/// </summary>
	private int waveCooldown = 90;
	/// <summary>
	/// Upper bound on how many minions CreateMinionWave tries to buy.
	/// </summary>
	private int nextWaveCount = 5;
	private Coroutine SpawningMinionsR;
	/// <summary>
	/// Delay before the next spawn, rerolled to 0.5–1.5 seconds after each wait.
	/// </summary>
	private float spawnGap = 1f;
	public int emptyBases;
	public DayNightCycle dayCycle;
	public SpawnManager spawnManager;
	public Transform[] turretBases;
	/// <summary>
	/// Progress thresholds: passing index i while the castle level is at most i adds a level.
	/// </summary>
	public int[] castleLevels;
	/// <summary>
	/// Progress thresholds: passing index i unlocks turret base i.
	/// </summary>
	public int[] turretBaseLevels;
	public float startMoney = 100f;
	public int enemyAILevel;
	/// <summary>
	/// Rolled per spawn to 0, 1 or 2 and passed to SpawnEnemy.
	/// </summary>
	private int upgradeMinion;
	private bool sentWave;
	private void Start()
	{
		// In multiplayer the component leaves all state untouched.
		if (GameInformation.information.multiPlayer)
		{
			return;
		}
		// Only a new game resets the saved opponent state; loaded games keep theirs.
		if (GameInformation.information.newGame == 1)
		{
			GameInformation.information.enemProgress = 0;
			GameInformation.information.enemGoldCoins = 0f;
			GameInformation.information.enemCastleHealth = 20f;
			GameInformation.information.enemCastleLvl = 0;
			GameInformation.information.enemturretBaseCount = 0;
			GameInformation.information.enemturretBase = new List<int>();
			GameInformation.information.enemsendingMinionWave = new List<int>();
		}
		if (GameInformation.information.gameMode == 2 && GameInformation.information.enemTier != 0)
		{
			// Game mode 2 starts progress at a tier-chosen threshold: tier 5 gives index
			// round(3.0)=3, clamped to the last index.
			GameInformation.information.enemProgress = castleLevels[Mathf.RoundToInt(Mathf.Clamp(GameInformation.information.enemTier * 0.6f, 0f, castleLevels.Length - 1))];
		}
		waveCooldownMax -= GameInformation.information.enemTier * 3;
		waveCooldown = waveCooldownMax;
		// Float Random.Range is floored. Tier 4 draws in [2, 8], giving 2–7 and rarely 8; tier 0
		// draws in [1, 5].
		nextWaveCount = Mathf.FloorToInt(Random.Range(Mathf.Clamp(GameInformation.information.enemTier * 0.5f, 1f, 5f), Mathf.Clamp(GameInformation.information.enemTier * 2, 5, 20)));
		if (GameInformation.information.gameMode == 2)
		{
			// Starting gold scales with tier, so tier 0 starts with none.
			startMoney *= GameInformation.information.enemTier;
			GameInformation.information.enemGoldCoins = startMoney;
		}
		// With both difficulties at 1 the level is 2*2=4; it is compared against minion upgrade
		// costs.
		enemyAILevel = (GameInformation.information.challengeDif[0] + 1) * (GameInformation.information.challengeDif[1] + 1);
		SetTurretBases();
	}

	private IEnumerator Progressing()
	{
		while (true)
		{
			yield return new WaitForSeconds(1f);
			// At tier 0 progress stays where Start left it.
			GameInformation.information.enemProgress += GameInformation.information.enemTier * 10;
			NextBuild();
		}
	}

	private void NextBuild()
	{
		// A tick that only finishes the countdown still builds. When the timer is at zero and no
		// wave is spawning, the tick launches a wave and does nothing else. If a wave is still
		// spawning, the timer stays at zero and building continues.
		if (waveCooldown > 0)
		{
			waveCooldown--;
		}
		else if (SpawningMinionsR == null)
		{
			waveCooldown = waveCooldownMax;
			CreateMinionWave();
			return;
		}
		// Each passed threshold at or above the current level adds a level and 5 health, swaps day
		// or night castle visuals and refreshes health. Several levels can come in one tick.
		for (int i = 0; i < castleLevels.Length; i++)
		{
			if (castleLevels[i] <= GameInformation.information.enemProgress && GameInformation.information.enemCastleLvl <= i)
			{
				GameInformation.information.enemCastleLvl++;
				GameInformation.information.enemCastleHealth += 5f;
				if (GameInformation.information.dayornight == 0)
				{
					dayCycle.SetCastleEnemy();
				}
				else
				{
					dayCycle.SetCastleNightEnemy();
				}
				CastleHealth.info.ResetHealths();
			}
		}
		// Each unlocked base appends -1 to enemturretBase, marking it empty, and then the bases
		// are re-shown.
		for (int i = 0; i < turretBaseLevels.Length; i++)
		{
			if (turretBaseLevels[i] < GameInformation.information.enemProgress && GameInformation.information.enemturretBaseCount < i + 1)
			{
				GameInformation.information.enemturretBaseCount = i + 1;
				GameInformation.information.enemturretBase.Add(-1);
				SetTurretBases();
			}
		}
		// Buys at most one turret per tick, on the first active empty base it can afford.
		for (int i = 0; i < turretBases.Length; i++)
		{
			if (!turretBases[i].gameObject.activeSelf || GameInformation.information.enemturretBase[i] >= 0)
			{
				continue;
			}
			// Integer Random.Range excludes its maximum: base 2 draws type 1 or 2, and base 0
			// draws -1 or 0, which is clamped to 0.
			int turretType = Mathf.FloorToInt(Mathf.Clamp(Random.Range(i - 1, i + 1), 0, BuildTurretPanel.info.turretPrefabs.Length - 1));
			if (GameInformation.information.enemGoldCoins >= BuildTurretPanel.info.turretPrefabs[turretType].GetComponent<ShootBullet>().cost)
			{
				GameInformation.information.enemGoldCoins -= BuildTurretPanel.info.turretPrefabs[turretType].GetComponent<ShootBullet>().cost;
				GameObject turret = Object.Instantiate(BuildTurretPanel.info.turretPrefabs[turretType], Vector3.zero, Quaternion.identity);
				// worldPositionStays false keeps the zero position local, so the turret sits on
				// the base.
				turret.transform.SetParent(turretBases[i].GetChild(0), worldPositionStays: false);
				turret.transform.localScale = Vector3.one;
				GameInformation.information.enemturretBase[i] = turretType;
				turret.GetComponent<ShootBullet>().playerTurret = false;
				// A purchase ends the tick, so no upgrades are bought in the same tick.
				return;
			}
		}
		// Slot 0 of each base's upgrade list is read as its reached level. Later slots are set to
		// 1 when bought. Bases with no turret, or at level Count-2 or higher, are skipped.
		for (int i = 0; i < GameInformation.information.enemturretBase.Count; i++)
		{
			if (!turretBases[i].gameObject.activeSelf || turretBases[i].GetChild(0).childCount <= 0 || GameInformation.information.enemturretUpgrades[i][0] >= GameInformation.information.enemturretUpgrades[i].Count - 2)
			{
				continue;
			}
			// With slot 0 at 2, the draw is floor of a value in [3, 4.99], so the level is 3 or 4.
			int upgradeLevel = Mathf.FloorToInt(Random.Range(GameInformation.information.enemturretUpgrades[i][0] + 1, GameInformation.information.enemturretUpgrades[i][0] + 2.99f));
			Debug.Log("Enemy Upgrade turret up :" + upgradeLevel + "... Current : " + GameInformation.information.enemturretUpgrades[i][0]);
			int myNum = turretBases[i].GetChild(0).GetChild(0).GetComponent<ShootBullet>()
				.myNum;
			// The cost comes from the prefab indexed by the built turret's myNum, at
			// upgradeCost[upgradeLevel-1].
			int upgradeCost = BuildTurretPanel.info.turretPrefabs[myNum].GetComponent<ShootBullet>().upgradeCost[upgradeLevel - 1];
			if (GameInformation.information.enemGoldCoins >= upgradeCost && CanBuyTurUpgrade(upgradeLevel - 1, i))
			{
				GameInformation.information.enemGoldCoins -= upgradeCost;
				GameInformation.information.enemturretUpgrades[i][upgradeLevel] = 1;
				// Several bases may upgrade in one tick; each upgraded turret reloads its stats.
				turretBases[i].GetChild(0).GetChild(0).GetComponent<ShootBullet>()
					.ReloadTurretValues();
			}
		}
	}

	/// <summary>
	/// Shows the first enemturretBaseCount bases and hides the rest.
	/// </summary>
	private void SetTurretBases()
	{
		for (int i = 0; i < turretBases.Length; i++)
		{
			if (GameInformation.information.enemturretBaseCount <= i)
			{
				turretBases[i].gameObject.SetActive(value: false);
			}
			else
			{
				turretBases[i].gameObject.SetActive(value: true);
			}
		}
	}

	private void CreateMinionWave()
	{
		int minionType = 0;
		int waveCost = 0;
		// Each call replaces the pending list.
		GameInformation.information.enemsendingMinionWave = new List<int>();
		bool waveFull = false;
		for (int i = 0; i < nextWaveCount; i++)
		{
			if (waveFull)
			{
				break;
			}
			// The type range grows with castle level: level 2 draws in [1, min(4, last index)],
			// floored.
			minionType = Mathf.FloorToInt(Random.Range(GameInformation.information.enemCastleLvl * 0.5f, Mathf.Clamp(GameInformation.information.enemCastleLvl * 2, 0, spawnManager.minionPrefabs.Length - 1)));
			minionType = Mathf.Clamp(minionType, 0, spawnManager.minionPrefabs.Length - 1);
			// waveCost also counts draws that are not added, so after one overshoot no further
			// draw fits.
			waveCost += spawnManager.minionPrefabs[minionType].GetComponent<Enemy>().cost;
			// Going over gold with fewer than 3 minions listed abandons the wave. No gold is
			// spent, and with SpawningMinionsR still null the next try waits a full cooldown.
			if (waveCost > GameInformation.information.enemGoldCoins && GameInformation.information.enemsendingMinionWave.Count < 3)
			{
				GameInformation.information.enemsendingMinionWave = new List<int>();
				return;
			}
			if (waveCost <= GameInformation.information.enemGoldCoins)
			{
				GameInformation.information.enemsendingMinionWave.Add(minionType);
			}
			else if (GameInformation.information.enemsendingMinionWave.Count >= 3)
			{
				// At least 3 minions are already listed, so the wave closes without the
				// unaffordable one.
				waveFull = true;
			}
		}
		// Gold is charged only for listed minions, once the list is final.
		for (int j = 0; j < GameInformation.information.enemsendingMinionWave.Count; j++)
		{
			GameInformation.information.enemGoldCoins -= spawnManager.minionPrefabs[GameInformation.information.enemsendingMinionWave[j]].GetComponent<Enemy>().cost;
		}
		SpawningMinionsR = StartCoroutine(SpawningMinions());
	}

	private IEnumerator SpawningMinions()
	{
		float upMinChance = 0f;
		while (true)
		{
			yield return new WaitForSeconds(spawnGap);
			spawnGap = Random.Range(0.5f, 1.5f);
			if (GameInformation.information.enemsendingMinionWave.Count > 0)
			{
				// Integer roll 0–99: 10% give upgrade 2, 20% give 1, and the rest give 0.
				upMinChance = Random.Range(0, 100);
				if (upMinChance < 10f)
				{
					upgradeMinion = 2;
				}
				else if (upMinChance < 30f)
				{
					upgradeMinion = 1;
				}
				else
				{
					upgradeMinion = 0;
				}
				int enemyupgrading;
				// Sends 1 as the upgrade flag when enemyAILevel reaches the minion type's upgrade
				// cost.
				if (enemyAILevel >= AvatarInformation.information.GetMinionUpgradeCost(GameInformation.information.enemsendingMinionWave[0]))
				{
					enemyupgrading = 1;
					spawnManager.SpawnEnemy(GameInformation.information.enemsendingMinionWave[0], enemyupgrading, upgradeMinion);
					GameInformation.information.enemsendingMinionWave.RemoveAt(0);
				}
				else
				{
					enemyupgrading = 0;
					spawnManager.SpawnEnemy(GameInformation.information.enemsendingMinionWave[0], enemyupgrading, upgradeMinion);
					GameInformation.information.enemsendingMinionWave.RemoveAt(0);
				}
				continue;
			}
			// On an empty list, rerolls the wave size with wider bounds (tier 0 draws in [1, 10]).
			// It then clears SpawningMinionsR so NextBuild can launch again.
			nextWaveCount = Mathf.FloorToInt(Random.Range(Mathf.Clamp(GameInformation.information.enemTier * 0.5f, 1f, 10f), Mathf.Clamp(GameInformation.information.enemTier * 2, 10, 20)));
			SpawningMinionsR = null;
			break;
		}
	}

	private bool CanBuyTurUpgrade(int upNum, int turretPos)
	{
		// Half is round(childCount*0.5); with 8 panel children it is 4. The method rejects upNum
		// when it is between 0 and half, or above half, while its own slot is still 0. So upNum 0
		// and upNum equal to half pass this check.
		if ((upNum > 0 && upNum < Mathf.RoundToInt(TurretUpgradePanel.info.upgradeHolder.childCount * 0.5f) && GameInformation.information.enemturretUpgrades[turretPos][upNum] == 0) || (upNum > Mathf.RoundToInt(TurretUpgradePanel.info.upgradeHolder.childCount * 0.5f) && GameInformation.information.enemturretUpgrades[turretPos][upNum] == 0))
		{
			Debug.Log(upNum + " Canbuy = False at 0");
			return false;
		}
		// Once slot 0 is positive, upgrades must match its parity: an odd level blocks even upNum.
		if (GameInformation.information.enemturretUpgrades[turretPos][0] > 0 && GameInformation.information.enemturretUpgrades[turretPos][0] % 2 != 0 && upNum % 2 == 0)
		{
			Debug.Log(upNum + " already started buying other tier0 ");
			return false;
		}
		// An even level blocks odd upNum.
		if (GameInformation.information.enemturretUpgrades[turretPos][0] > 0 && GameInformation.information.enemturretUpgrades[turretPos][0] % 2 == 0 && upNum % 2 != 0)
		{
			Debug.Log(upNum + " already started buying other tier1 ");
			return false;
		}
		return true;
	}

	private void OnEnable()
	{
		if (!GameInformation.information.multiPlayer)
		{
			ProgressR = StartCoroutine(Progressing());
			// Resumes a wave whose pending list survived a disable or a load.
			if (GameInformation.information.enemsendingMinionWave.Count > 0 && SpawningMinionsR == null)
			{
				SpawningMinionsR = StartCoroutine(SpawningMinions());
			}
		}
	}

	/// <summary>
	/// Progress and a running wave are stopped here; OnEnable starts both again.
	/// </summary>
	private void OnDisable()
	{
		if (ProgressR != null)
		{
			StopCoroutine(ProgressR);
			// Nulling the handles lets OnEnable and NextBuild see that nothing is running.
			ProgressR = null;
		}
		if (SpawningMinionsR != null)
		{
			StopCoroutine(SpawningMinionsR);
			SpawningMinionsR = null;
		}
	}
}

/*
 * Spawns timed waves for one side at spawnLocation. FixedUpdate counts down a half-second
 * cooldown, and once that side's castle level is at least 1 it calls SpawnIt or SpawnItEnemy. Each
 * WaveComponent has a budget num and a running total spawned that grows by each spawned prefab's
 * health. A wave therefore ends when the summed health reaches num, and ResetSpawner zeroes the
 * totals to start the next one.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
	[System.Serializable]
	public class WaveComponent
	{
		public GameObject[] enemyPrefab;

		public int num;

		public int lastType;

		/// <summary>
		/// Starts far above any num, so a component reads as finished.
		/// </summary>
		public int spawned = 9999999;
	}

	public bool playerSpawner;

	private float spawnCoolDown = 0.5f;

	private float spawnCoolDownRemaining;

	public Transform spawnLocation;

	public float bossChance;

	private int differentEnemies;

	private int minRange;

	public SpawnManager spawnManager;

	public WaveComponent[] wavecomps;

	private void Awake()
	{
		if (spawnManager == null)
		{
			spawnManager = GetComponentInParent<SpawnManager>();
		}
	}

	private void Start()
	{
		if (GameInformation.information.newGame == 1 && GameInformation.information.activeMode == 1)
		{
			GameInformation.information.enemyHitpoints = 15;
		}
		differentEnemies = wavecomps[0].enemyPrefab.Length;
		for (int i = 0; i < wavecomps.Length; i++)
		{
			// Setting spawned to num marks every component finished until ResetSpawner runs; only
			// component 0 is then restored from the save.
			wavecomps[i].spawned = wavecomps[i].num;
		}
		if (playerSpawner)
		{
			wavecomps[0].spawned = GameInformation.information.spawnCountPlayer;
		}
		else
		{
			wavecomps[0].spawned = GameInformation.information.spawnCountEnemy;
		}
	}

	private void FixedUpdate()
	{
		spawnCoolDownRemaining -= Time.deltaTime;
		if (playerSpawner && spawnCoolDownRemaining <= 0f && GameInformation.information.currentcastlelvl >= 1)
		{
			SpawnIt();
		}
		else if (!playerSpawner && spawnCoolDownRemaining <= 0f && GameInformation.information.enemCastleLvl >= 1)
		{
			SpawnItEnemy();
		}
	}

	/// <summary>
	/// Resets and spawns immediately. Both calls tag minions by this spawner's playerSpawner and
	/// differ only in which saved count they write.
	/// </summary>
	public void CheatSpawn()
	{
		ResetSpawner();
		SpawnIt();
		SpawnItEnemy();
	}

	/// <summary>
	/// Spawns one minion at full scale without touching wave budgets.
	/// </summary>
	public void SpawnMinion(int num)
	{
		GameObject minion = Object.Instantiate(spawnManager.minionPrefabs[num], spawnLocation.transform.position, spawnLocation.transform.rotation);
		minion.transform.SetParent(spawnLocation.transform);
		minion.transform.SetAsFirstSibling();
		minion.transform.localScale = new Vector3(1f, 1f, 1f);
		minion.GetComponent<Enemy>().myMinion = playerSpawner;
		spawnManager.SpawnSound();
	}

	private void SpawnIt()
	{
		spawnCoolDownRemaining = spawnCoolDown;
		for (int i = 0; i < wavecomps.Length; i++)
		{
			if (wavecomps[i].spawned < wavecomps[i].num)
			{
				differentEnemies = wavecomps[0].enemyPrefab.Length;
				// The clamp catches a minRange at or past the last prefab index.
				int prefabIndex = Random.Range(minRange, differentEnemies);
				if (prefabIndex > differentEnemies - 1)
				{
					prefabIndex = differentEnemies - 1;
				}
				// Example: num 15 with prefab health 5 gives three spawns, at totals 0, 5 and 10.
				wavecomps[i].spawned += Mathf.RoundToInt(wavecomps[i].enemyPrefab[prefabIndex].GetComponent<Enemy>().health);
				GameObject enemy = Object.Instantiate(wavecomps[i].enemyPrefab[prefabIndex], spawnLocation.transform.position, spawnLocation.transform.rotation);
				Debug.Log("Spawned : " + enemy.name);
				enemy.transform.SetParent(spawnLocation.transform);
				enemy.transform.SetAsFirstSibling();
				enemy.transform.localScale = new Vector3(0.1f, 0.1f, 1f);
				enemy.GetComponent<Enemy>().myMinion = playerSpawner;
				// One spawn per cooldown, with earlier components served first.
				break;
			}
			GameInformation.information.spawnCountPlayer = wavecomps[0].spawned;
		}
	}

	private void SpawnItEnemy()
	{
		spawnCoolDownRemaining = spawnCoolDown;
		for (int i = 0; i < wavecomps.Length; i++)
		{
			if (wavecomps[i].spawned < wavecomps[i].num)
			{
				differentEnemies = wavecomps[0].enemyPrefab.Length;
				int prefabIndex = Random.Range(minRange, differentEnemies);
				if (prefabIndex > differentEnemies - 1)
				{
					prefabIndex = differentEnemies - 1;
				}
				wavecomps[i].spawned += Mathf.RoundToInt(wavecomps[i].enemyPrefab[prefabIndex].GetComponent<Enemy>().health);
				GameObject enemy = Object.Instantiate(wavecomps[i].enemyPrefab[prefabIndex], spawnLocation.transform.position, spawnLocation.transform.rotation);
				Debug.Log("Spawned : " + enemy.name);
				enemy.transform.SetParent(spawnLocation.transform);
				enemy.transform.SetAsFirstSibling();
				enemy.transform.localScale = new Vector3(0.1f, 0.1f, 1f);
				enemy.GetComponent<Enemy>().myMinion = playerSpawner;
				break;
			}
			GameInformation.information.spawnCountEnemy = wavecomps[0].spawned;
		}
	}

	public void ResetSpawner()
	{
		Debug.Log("Spawner Reset");
		for (int i = 0; i < wavecomps.Length; i++)
		{
			wavecomps[i].spawned = 0;
		}
		// Plays the parent's AudioSource when the totals are reset.
		GetComponentInParent<AudioSource>().Play();
	}
}

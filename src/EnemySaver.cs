/*
 * Rebuilds saved minions at scene start. For each index of the parallel save lists it instantiates
 * the prefab at the saved position and parents it under the player or enemy holder. It then copies
 * ownership, health and next destination onto Enemy. info points at the most recently awoken
 * instance.
 */
using UnityEngine;

public class EnemySaver : MonoBehaviour
{
	public static EnemySaver info;
	public Transform enemyHolder;
	public Transform playerHolder;
	public GameObject[] enemyPrefabs;
	private void Awake()
	{
		info = this;
	}
	private void Start()
	{
		if (GameInformation.information.enemyType.Count > 0)
		{
			for (int i = 0; i < GameInformation.information.enemyType.Count; i++)
			{
				GameObject enemy = Object.Instantiate(enemyPrefabs[GameInformation.information.enemyType[i]], new Vector3(GameInformation.information.enemyPosX[i], GameInformation.information.enemyPosY[i], GameInformation.information.enemyPosZ[i]), Quaternion.identity);
				if (GameInformation.information.enemyIsPlayer[i])
				{
					// With worldPositionStays false the saved coordinates become local to the
					// holder.
					enemy.transform.SetParent(playerHolder, worldPositionStays: false);
					// A player minion gets upgradeCount 1 when its type has any minion upgrade.
					if (GameInformation.information.minionUpgrades[GameInformation.information.enemyType[i]] > 0)
					{
						enemy.GetComponent<Enemy>().upgradeCount = 1;
					}
				}
				else
				{
					enemy.transform.SetParent(enemyHolder, worldPositionStays: false);
				}
				enemy.GetComponent<Enemy>().myMinion = GameInformation.information.enemyIsPlayer[i];
				enemy.GetComponent<Enemy>().health = GameInformation.information.enemyHealths[i];
				enemy.GetComponent<Enemy>().destinationNr = GameInformation.information.enemyNextDes[i];
				enemy.GetComponent<Enemy>().startFullSpeed = true;
			}
		}
	}
}

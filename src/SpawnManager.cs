/*
 * Spawns lane units for both sides and plays their spawn sound. Awake publishes the instance in
 * the static info field for other scripts to use. Start clears both minion levels on a new game
 * and turns the wave spawners off in multiplayer. Local spawns go under spawnPos[0] for the player
 * or spawnPos[1] for the enemy, while multiplayer spawns go through Photon.
 */
using UnityEngine;

public class SpawnManager : MonoBehaviour
{

	public static SpawnManager info;

	public EnemySpawner enemySpawner;

	public GameObject[] enemySpawners;

	public GameObject[] mySpawners;

	public GameObject[] minionPrefabs;

	AudioSource audios;

	public Transform[] spawnPos;

	public GameObject[] ufmS;


	void Awake() {

		info = this;

		audios = GetComponent<AudioSource> ();

	}

	void Start ()
	{

		if (GameInformation.information.newGame == 1) {

			GameInformation.information.minionlvlMy = 0;
			GameInformation.information.minionlvlEnemy = 0;

		}

		SetSpawner ();
	
	}

	public void SetSpawner() {

		// Waves are local units without instantiation data: in multiplayer only sent minions walk the lane.
		foreach (GameObject s in mySpawners) s.SetActive(!GameInformation.information.multiPlayer);
		foreach (GameObject s in enemySpawners) s.SetActive(!GameInformation.information.multiPlayer);
	}

	public void SpawnMinion(int minion, int upgrad, int tier) {

		GameObject minionT =  Instantiate(minionPrefabs[minion], spawnPos[0].transform.position, spawnPos[0].transform.rotation);
		minionT.transform.SetParent (spawnPos [0]);
		minionT.GetComponent<Enemy> ().myMinion = true;
		minionT.GetComponent<Enemy> ().upgradeCount = upgrad;
		minionT.GetComponent<Enemy> ().bossMultiplier = tier;
		// SetParent keeps the world scale, so resetting the local scale to one makes the unit
		// follow the spawn point's scale instead.
		minionT.transform.localScale = Vector3.one;

		SpawnSound ();

	}

	public void SpawnEnemy(int minion, int upgrad, int tier) {

		GameObject minionT =  Instantiate(minionPrefabs[minion], spawnPos[1].transform.position, spawnPos[1].transform.rotation);
		minionT.transform.SetParent (spawnPos [1]);
		minionT.GetComponent<Enemy> ().myMinion = false;
		minionT.GetComponent<Enemy> ().upgradeCount = upgrad;
		minionT.GetComponent<Enemy> ().bossMultiplier = tier;
		minionT.transform.localScale = Vector3.one;

		SpawnSound ();

	}

	public void SpawnMultiplayer(int minion, int upgrad, int tier) {

		string spawningEnemy = minionPrefabs [minion].name;

		// Photon loads the prefab by name from this resource path, and the data array carries the
		// sender's nickname, upgrade count and tier.
		PhotonNetwork.Instantiate("Prefabs/Enemies/Slimes/"+spawningEnemy, spawnPos[1].transform.position, spawnPos[1].transform.rotation, 0, new object[] { PhotonNetwork.player.NickName, upgrad, tier } );



	}

	public void SpawnSound() {

		// A sound that is already playing is left to finish, so rapid spawns don't restart it.
		if (audios.isPlaying)
			return;
		
		audios.pitch = Random.Range (0.8f, 1.2f);
		audios.Play ();

	}

	public void ShowSingleUFM(int ufs) {

		ufmS [ufs].SetActive (true);

	}

	[PunRPC]
	void ShowMultiUFM(string nam) {

		// A sender other than the local player shows ufmS[1], and the local player's own name
		// shows ufmS[0].
		if (nam != PhotonNetwork.player.NickName) {

			ufmS [1].SetActive (true);

		}


		else 
		if (nam == PhotonNetwork.player.NickName) {
			ufmS [0].SetActive (true);

		}


	}

}

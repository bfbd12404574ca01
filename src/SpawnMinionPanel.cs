/*
 * Builds the minion spawn buttons and decides whether a minion can be bought and sent. Start fills
 * missing upgrade levels with zero for each prefab. ResetPanel and SetupPanel then rebuild one
 * button per SpawnManager prefab and cache its gold, level and upgrade costs in lists indexed like
 * the prefab array. SpawnMinion charges the tiered price from GetBossCost and sends the unit
 * locally or through Photon. CheckCanSpawn limits how many other buttons may be cooling down at
 * once.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SpawnMinionPanel : MonoBehaviour {

	public static SpawnMinionPanel info;

	public Transform minionHolder;

	public GameObject minPrefab;

	public Sprite[] attackTypeSprites;
	public Sprite[] damBars;

	public List <int> goldCosts =  new List<int> (); 			//shortcut to not have to get from minion prefab

	public List <int> levelCosts =  new List<int> ();  		//shortcut to not have to get from minion prefab

	public List <int> upgradeGoldCosts = new List <int> ();

	public List <int> upgradeLvlCosts = new List <int> ();

	public int minionToSpawn;

	public int maxMinionsToSpawnAtOnce = 2;

	public ScrollRect myScroll;

	void Awake() {

		info = this;

	}

	void Start () {

		if (GameInformation.information.minionUpgrades == null ||  GameInformation.information.minionUpgrades.Count < 1) {
			GameInformation.information.minionUpgrades = new List<int> ();
			for (int i = 0; i < SpawnManager.info.minionPrefabs.Length; i++) {

				GameInformation.information.minionUpgrades.Add (0);

			}

		}

		ResetPanel ();
		SetupPanel ();
	
	}

	void SetupPanel() {

		// Returns early when buttons already exist, so the cost lists are only filled alongside a
		// fresh set of buttons.
		if (minionHolder.childCount > 0)
			return;

		Enemy minion;

		for (int i = 0; i < SpawnManager.info.minionPrefabs.Length; i++) {

			GameObject spawnBut = Instantiate (minPrefab);

			minion = SpawnManager.info.minionPrefabs [i].GetComponent<Enemy> ();

			goldCosts.Add (minion.cost);

			levelCosts.Add (minion.levelCost);

			upgradeLvlCosts.Add (AvatarInformation.information.GetMinionUpgradeCost (i));

			// An upgrade costs eight times the spawn price, so a minion costing 10 upgrades for
			// 80.
			upgradeGoldCosts.Add (minion.cost * 8);

			spawnBut.transform.SetParent (minionHolder);

			spawnBut.transform.localScale = Vector3.one;

			spawnBut.transform.GetChild (0).GetComponent<Image> ().sprite = SpawnManager.info.minionPrefabs [i].transform.GetChild (1).GetComponent<Image> ().sprite;

			int but = i;

			SpawnMinionButton script = spawnBut.GetComponent<SpawnMinionButton> ();

			// myNum ties the button to its index in the prefab array and in the cost lists.
			script.myNum = but;

			script.spawnMinions = this;

			script.scrollRect = myScroll;

		}
	}

	void ResetPanel() {

		for (int i = minionHolder.childCount - 1; i >= 0; i--) {

			Destroy(minionHolder.GetChild (i).gameObject);
			// Destroy waits for the frame's end; detached now, the old buttons no longer stop setup.
			minionHolder.GetChild (i).SetParent (null);

		}

		goldCosts = new List <int> ();

		levelCosts = new List <int> ();

		upgradeGoldCosts = new List <int> ();

		upgradeLvlCosts = new List <int> ();

	}

	public bool SpawnMinion(int but, int tier) {

		// Gold is taken before the spawn. With too little gold, an image under the button's sixth
		// child blinks and false is returned.
		if (GameInformation.information.goldCoins >= GetBossCost (goldCosts[but], tier)) {
			GameInformation.information.goldCoins -= GetBossCost (goldCosts [but], tier);
			
				Debug.Log ("Spawning Minion : " + tier + "/" + GetBossCost (goldCosts[but], tier));

				if (GameInformation.information.multiPlayer) {
					SpawnManager.info.SpawnMultiplayer (but, GameInformation.information.minionUpgrades [but], tier);
				} else {
					SpawnManager.info.SpawnMinion (but, GameInformation.information.minionUpgrades [but], tier);
				}

				ScoreManagerMy.info.IncrementMinionsSent ();

				InfoPanel.info.ShowGoldCost(GetBossCost(goldCosts[but], tier), false);

				return true;
			

		} else {

			InfoPanel.info.BlinkImage(minionHolder.GetChild(but).GetChild(5).GetComponentInChildren<Image>(), 2);
			return false;
		}

	}

	public void CheckOpenClose() {

		if (transform.GetChild (0).gameObject.activeSelf) {

			ClosePanel ();

		} else
			OpenPanel ();

	}

	public void OpenPanel() {

		InfoPanel.info.OpenPanels (transform.GetChild (0).gameObject);

		PanelManagerGamePage.info.ClosePanelsExcept (transform.GetChild (0).gameObject);

		if (minionHolder.childCount == 0)
			SetupPanel ();

	}

	public bool CheckCanSpawn(int minionNum) {


		// levelCosts is filled by SetupPanel, so this check needs the panel built first.
		if (AvatarInformation.information.playerLevel < levelCosts [minionNum])
			return false;

		bool canSpawn = true;

		int canSpawnChecker = 0;

			for (int i = 0; i < minionHolder.childCount; i++) {
				
				// Only other buttons count. With the default limit of 2, two other buttons on
				// cooldown block this one, and its own cooldown is not counted.
				if (minionHolder.GetChild (i).GetComponent<SpawnMinionButton> ().cooldownType > 0 && i != minionNum) {
					canSpawnChecker++;
				}
					
				if (canSpawnChecker >= maxMinionsToSpawnAtOnce) {
					return false;
				}
			}

		return canSpawn;
	}

	public int GetBossCost(int cost, int multiplier) {
		int totalCost = cost;

		// The price grows linearly with the tier, plus a rounded 1.2^tier factor. A cost of 10
		// gives 10 at tier 0, 20 at tier 1 and 50 at tier 3 (30 + 10×2).
		totalCost = (cost) * multiplier + (cost) * Mathf.RoundToInt(Mathf.Pow(1.2f, multiplier));

		Debug.Log ("Boss cost : " + multiplier + " = " + totalCost);
		return totalCost;

	}

	public void ClosePanel() {

		InfoPanel.info.ClosePanels (transform.GetChild (0).gameObject);

	}

}

/*
 * Runs the castle-upgrade button: it prices the next level, colors the button and cost labels by
 * affordability, and on purchase spends resources and raises the level. Costs double per level
 * from base values captured in Start, which must run before Castlelvl. An upgrade also calls
 * CastleHealth.info.ResetHealths, swaps the castle art through DayNightCycle, toggles the
 * send-minions button and reports achievements. In multiplayer it broadcasts the new level and
 * health through the UpdateCastle RPC. State is shared through GameInformation.information and
 * AvatarInformation.information.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.SceneManagement;


public class CastleLevels : MonoBehaviour {

	public PlayGames playGames;
	public SpawnManager spawnManager;
	public int[] levelnumbers;
	public Font enigmaB;

	public AudioClip spinTick;

	public GameObject castleBuyButton;

	private int everytenlevels;
	public int loadCastle;
	public GameObject butcastlelevel1;
	public QuitToMainMenu quitToMain;
	public Text castleName;
	public Text castleCostPicks;
	public Text castleCostWood;
	public Text castleCostWater;
	public Text castleCostStone;
	public float castlecostPick;
	public float castlecostWood;
	public float castlecostStone;
	public float castlecostWater;
	public Color normalColor;
	public Color affordable;
	public GameObject castlelvltext;
	public Text workerstext;
	public DayNightCycle dayNightCycle;
	public GameObject sendMinionsBut;

	/// <summary>
	/// Inspector cost values captured before Start overwrites the fields with scaled costs; index
	/// order is pick, wood, water, stone.
	/// </summary>
	private List<float> baseCosts;



	// Use this for initialization
	void Start () {
		baseCosts = new List<float>();
		baseCosts.Add (castlecostPick);
		baseCosts.Add (castlecostWood);
		baseCosts.Add (castlecostWater);
		baseCosts.Add (castlecostStone);

		// Only a fresh game in activeMode 0 restarts at level 0; every other case keeps the stored
		// level.
		if (GameInformation.information.newGame == 1) {
			
			if (GameInformation.information.activeMode == 0) {
				GameInformation.information.currentcastlelvl = 0;
			
			}
		}
		// The cost fields hold the price of the next level and double per level: a base of 100 at
		// level 3 costs 100*round(2^3) = 800.
		castlecostPick = baseCosts [0] * Mathf.Round (Mathf.Pow (2f, GameInformation.information.currentcastlelvl));
		castlecostWood = baseCosts [1] * Mathf.Round (Mathf.Pow (2f, GameInformation.information.currentcastlelvl));
		castlecostWater = baseCosts [2] * Mathf.Round (Mathf.Pow (2f, GameInformation.information.currentcastlelvl));
		castlecostStone = baseCosts [3] * Mathf.Round (Mathf.Pow (2f, GameInformation.information.currentcastlelvl));

		// The label names the level to be bought, one above the current level.
		castleName.text = "Build Castle Level " + (GameInformation.information.currentcastlelvl+1);

		castleCostPicks.text = ((CurrencyConverter.Instance.GetCurrencyIntoString (castlecostPick, false, false))).ToString();
		castleCostWood.text = (CurrencyConverter.Instance.GetCurrencyIntoString (castlecostWood, false, false)).ToString();
		castleCostWater.text = (CurrencyConverter.Instance.GetCurrencyIntoString (castlecostWater, false, false)).ToString();
		castleCostStone.text = (CurrencyConverter.Instance.GetCurrencyIntoString (castlecostStone, false, false)).ToString();

		castlelvltext.GetComponent<Text> ().text = ("" + GameInformation.information.currentcastlelvl);
	

		// Level 12 is the cap, so the button is hidden once it is reached, and Castlelvl also
		// refuses at 12.
		if (GameInformation.information.currentcastlelvl >= 12) {
			castleBuyButton.SetActive (false);
		}

		// Minions cannot be sent before the first castle level is built.
		if (GameInformation.information.currentcastlelvl == 0) {
			sendMinionsBut.SetActive (false);
		} else {
			sendMinionsBut.SetActive (true);
		}
	}

	/// <summary>
	/// The button turns affordable only when all four resources cover their costs; each color is
	/// compared first, so it is written only when it changes.
	/// </summary>
	void FixedUpdate() {
		if (GameInformation.information.pick >= castlecostPick && GameInformation.information.wood >= castlecostWood
			&& GameInformation.information.water >= castlecostWater && GameInformation.information.stone >= castlecostStone)
		{
			if (butcastlelevel1.GetComponent<Image>().color != affordable) {
				butcastlelevel1.GetComponent<Image>().color = affordable;
			}
		}
		else if (butcastlelevel1.GetComponent<Image>().color != normalColor)
		{
			butcastlelevel1.GetComponent<Image>().color = normalColor;
		}

		ColorCosts ();
	}

	/// <summary>
	/// Colors each cost label separately so the player sees which resource is short; unassigned
	/// labels are skipped.
	/// </summary>
	void ColorCosts() {
		if (castleCostPicks != null && castlecostPick <= GameInformation.information.pick && castleCostPicks.color != affordable) {
			castleCostPicks.color = affordable;
		} else if (castleCostPicks != null && castlecostPick > GameInformation.information.pick && castleCostPicks.color != normalColor) {
			castleCostPicks.color = normalColor;
		}

		if (castleCostWood != null && castlecostWood <= GameInformation.information.wood && castleCostWood.color != affordable) {
			castleCostWood.color = affordable;
		} else if (castleCostWood != null && castlecostWood > GameInformation.information.wood && castleCostWood.color != normalColor) {
			castleCostWood.color = normalColor;
		}

		if (castleCostWater != null && castlecostWater <= GameInformation.information.water && castleCostWater.color != affordable) {
			castleCostWater.color = affordable;
		} else if (castleCostWater != null && castlecostWater > GameInformation.information.water && castleCostWater.color != normalColor) {
			castleCostWater.color = normalColor;
		}

		if (castleCostStone != null && castlecostStone <= GameInformation.information.stone && castleCostStone.color != affordable) {
			castleCostStone.color = affordable;
		}  else if (castleCostStone != null && castlecostStone > GameInformation.information.stone && castleCostStone.color != normalColor) {
			castleCostStone.color = normalColor;
		}
	}

	public void Castlelvl()
	{
		if (GameInformation.information.currentcastlelvl >= 12) {
			return;
		}

		if (GameInformation.information.pick >= castlecostPick && GameInformation.information.wood >= castlecostWood
			        && GameInformation.information.water >= castlecostWater && GameInformation.information.stone >= castlecostStone) {
			// Health rises by 5 to match the 5 per level that ResetHealths adds to the max, and
			// ResetHealths runs after the increment so the sliders use the new level.
			GameInformation.information.currentcastlelvl = GameInformation.information.currentcastlelvl + 1;
			GameInformation.information.castleHealth = GameInformation.information.castleHealth + 5;
			CastleHealth.info.ResetHealths ();
			castlelvltext.GetComponent<Text> ().text = ("" + GameInformation.information.currentcastlelvl);

			// Resources are charged at the price of the level just bought, so this must happen
			// before the costs are recomputed below.
			GameInformation.information.pick = GameInformation.information.pick - castlecostPick;
			GameInformation.information.wood = GameInformation.information.wood - castlecostWood;
			GameInformation.information.water = GameInformation.information.water - castlecostWater;
			GameInformation.information.stone = GameInformation.information.stone - castlecostStone;
			castlecostPick = baseCosts [0] * Mathf.Round (Mathf.Pow (2f, GameInformation.information.currentcastlelvl));
			castlecostWood = baseCosts [1] * Mathf.Round (Mathf.Pow (2f, GameInformation.information.currentcastlelvl));
			castlecostWater = baseCosts [2] * Mathf.Round (Mathf.Pow (2f, GameInformation.information.currentcastlelvl));
			castlecostStone = baseCosts [3] * Mathf.Round (Mathf.Pow (2f, GameInformation.information.currentcastlelvl));
			GetComponent<AudioSource> ().PlayOneShot (spinTick, 0.5f);

			castleName.text = "Build Castle Level " + (GameInformation.information.currentcastlelvl+1);

			castleCostPicks.text = ((CurrencyConverter.Instance.GetCurrencyIntoString (castlecostPick, false, false))).ToString();
			castleCostWood.text = (CurrencyConverter.Instance.GetCurrencyIntoString (castlecostWood, false, false)).ToString();
			castleCostWater.text = (CurrencyConverter.Instance.GetCurrencyIntoString (castlecostWater, false, false)).ToString();
			castleCostStone.text = (CurrencyConverter.Instance.GetCurrencyIntoString (castlecostStone, false, false)).ToString();

			// In multiplayer the RPC reaches every client, including this one, whose UpdateCastle
			// sets the art; single player picks the day or night castle directly.
			if (GameInformation.information.multiPlayer) {
				GetComponent<PhotonView> ().RPC ("UpdateCastle", PhotonTargets.All, PhotonNetwork.player.NickName, GameInformation.information.currentcastlelvl, GameInformation.information.castleHealth);
			} else {
				if (GameInformation.information.dayornight == 0) {
					dayNightCycle.SetCastle ();
				} else {
					dayNightCycle.SetCastleNight ();

				}
			}

			if (GameInformation.information.currentcastlelvl >= 12) {
				castleBuyButton.SetActive (false);
			}

			// Shows the minions button with a five-star burst when it is hidden and the current
			// mode, checked against the single-player or multiplayer list, allows minions. Hides
			// it when it is visible and the mode forbids them.
			if (!sendMinionsBut.activeSelf && !GameInformation.information.multiPlayer && !AvatarInformation.information.noMinionModes.Contains (GameInformation.information.gameMode) ||
				!sendMinionsBut.activeSelf && GameInformation.information.multiPlayer && !AvatarInformation.information.multiplayerNoMinionModes.Contains (GameInformation.information.gameMode)) {
				InfoPanel.info.ThrowStars (sendMinionsBut.transform.position, 5);
				sendMinionsBut.SetActive (true);
			} else if (sendMinionsBut.activeSelf && !GameInformation.information.multiPlayer && AvatarInformation.information.noMinionModes.Contains (GameInformation.information.gameMode) ||
				sendMinionsBut.activeSelf && GameInformation.information.multiPlayer && AvatarInformation.information.multiplayerNoMinionModes.Contains (GameInformation.information.gameMode)) {
				sendMinionsBut.SetActive (false);
			}

			// Levels 1, 2, 3, 5 and 12 each report one achievement at 100 percent, and reaching 12
			// also unlocks hard mode. The callback shows the banner whether or not reporting
			// succeeded.
			if (GameInformation.information.currentcastlelvl == 1) {
				Social.ReportProgress (ScoreManagerMy.info.achievements [4], 100.0, (bool success) => {
					GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
				});
			} else if (GameInformation.information.currentcastlelvl == 2) {
				Social.ReportProgress (ScoreManagerMy.info.achievements [5], 100.0, (bool success) => {
					GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
				});
			} else if (GameInformation.information.currentcastlelvl == 3) {
				Social.ReportProgress (ScoreManagerMy.info.achievements [6], 100.0, (bool success) => {
					GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
				});
			} else if (GameInformation.information.currentcastlelvl == 5) {
				Social.ReportProgress (ScoreManagerMy.info.achievements [7], 100.0, (bool success) => {
					GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
				});
			} else if (GameInformation.information.currentcastlelvl == 12) {
				GameInformation.information.HardmodeUnlocked = 1;
				Social.ReportProgress (ScoreManagerMy.info.achievements [15], 100.0, (bool success) => {
					GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
				});
			}
			// Counted only for successful purchases, then posted to the leaderboards.
			ScoreManagerMy.info.castleLevelsBuilt++;
			ScoreManagerMy.info.PostLeaderboardScores();
				
		}

		// Runs on every press below the cap, so an unaffordable press still shows tutorial 3 if it
		// has not been seen.
		if (!AvatarInformation.information.sawTutorial.Contains (3)) {
			PopUpManagerMy.info.ShowTutorial (3);
		}

	}

	/// <summary>
	/// Every client receives this; the sender's nickname decides whether the values belong to the
	/// local castle or the opponent's, and the day or night state picks the matching art.
	/// </summary>
	[PunRPC]
	public void UpdateCastle(string play, int myCastle, float nuHealth) {
		if (play == PhotonNetwork.player.NickName) {
			GameInformation.information.currentcastlelvl = myCastle;
			GameInformation.information.castleHealth = nuHealth;
			if (GameInformation.information.dayornight == 0) {
				DayNightCycle.info.SetCastle ();
			} else {
				DayNightCycle.info.SetCastleNight ();
			}
		} else {
			GameInformation.information.enemCastleLvl = myCastle;
			GameInformation.information.enemCastleHealth = nuHealth;
			if (GameInformation.information.dayornight == 0) {
				DayNightCycle.info.SetCastleEnemy ();
			} else {
				DayNightCycle.info.SetCastleNightEnemy ();
			}
		}
	}

	/// <summary>
	/// Clears the new-game flag so later Start calls, here and in CastleHealth, treat the game as
	/// continued and keep the stored level and health.
	/// </summary>
	void OnDestroy() {
		GameInformation.information.newGame = 0;
	}
}

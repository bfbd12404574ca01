/*
 * Runs one stone slot of a bonus game: it places a breakable stone, pays a random reward when that
 * stone breaks, and puts a new stone in its place. The link to StoneDamage is the shared
 * GameInformation.newstone value. A breaking stone writes its stoneNR there, and FixedUpdate here
 * polls it. On a match, the slot pays out, overwrites the value and starts WaitForNew, and each
 * slot reacts only to its own number.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class StoneBonusGame : MonoBehaviour
{

	public Transform stonePrefab;
	public Transform location;
	public int stoneNR;
	public GameObject winningText;
	public string fullPrize;

	void Start()
	{
		// After parenting, the scale is reset to one, and the stone gets this slot's number so
		// that its break is reported here.
		Transform stone = Instantiate (stonePrefab, transform.position, transform.rotation);
		stone.SetParent (location.transform);
		stone.transform.localScale = new Vector3 (1,1,1);
		stone.GetComponent<StoneDamage> ().stoneNR = stoneNR;
		stone.name = stoneNR.ToString ();
		// Start overwrites the shared value with 7, so a slot whose stoneNR is 7 would match it on
		// its next physics step.
		GameInformation.information.newstone = 7;
	}

	void FixedUpdate()
	{
		if (GameInformation.information.newstone == stoneNR) {
			ShufflePrize ();
			// Replacing the matched number with 10 stops the same break from paying again on later
			// physics steps.
			GameInformation.information.newstone = 10;
			StartCoroutine ("WaitForNew");
		}
	}

	IEnumerator WaitForNew()
	{
		this.gameObject.GetComponent<AudioSource> ().Play ();
		winningText.SetActive (true);
		// The win text shows for three seconds before the replacement stone appears at this slot's
		// position.
		yield return new WaitForSeconds (3f);
		winningText.SetActive (false);
		Transform newstone = Instantiate (stonePrefab, this.transform.position, this.transform.rotation);
		newstone.SetParent (location.transform);
		newstone.transform.localScale = new Vector3 (1,1,1);
		newstone.GetComponent<StoneDamage> ().stoneNR = stoneNR;
		newstone.name = stoneNR.ToString ();
		StopCoroutine ("WaitForNew");
	}


	public void ShufflePrize()
	{
		// The roll is 1 to 99 with the same split as the wheel: 1 diamonds, 2–3 gold, 4–10 iron,
		// 11–20 stone, 21–40 water, 41–70 picks and 71–99 wood.
		int roll = UnityEngine.Random.Range (1, 100);

		if (roll <= 1 && roll >= 0) {
			// Rewards scale with clicking power, and each branch adds the same amount to the
			// balance and to its running prize total. For example, 12000 picks per click gives 1
			// diamond or 3 gold.
			fullPrize = "+++" + CurrencyConverter.Instance.GetCurrencyIntoString(Mathf.Round((GameInformation.information.picksperclick  / 60000 + 1)) ,false, false) + " Diamonds";
			GameInformation.information.diamondprize += Mathf.Round((GameInformation.information.picksperclick / 60000 + 1));	
			winningText.GetComponent<Text> ().text = fullPrize;
			GameInformation.information.diamond += Mathf.Round ((GameInformation.information.picksperclick / 60000 + 1));
		}

		if (roll <= 3 && roll >= 2) {
			fullPrize = "+++" + CurrencyConverter.Instance.GetCurrencyIntoString(Mathf.Round((GameInformation.information.picksperclick / 5000)) + 1 ,false, false) + " Gold";
			GameInformation.information.goldprize += Mathf.Round((GameInformation.information.picksperclick / 5000 + 1));
			winningText.GetComponent<Text> ().text = fullPrize;
			GameInformation.information.gold += Mathf.Round ((GameInformation.information.picksperclick / 5000 + 1));
		}

		if (roll <= 10 && roll >= 4) {
			fullPrize = "+++" + CurrencyConverter.Instance.GetCurrencyIntoString(Mathf.Round((GameInformation.information.picksperclick / 1000)) + 1 ,false, false) + " Iron";
			GameInformation.information.ironprize += Mathf.Round((GameInformation.information.picksperclick / 1000 + 1));
			winningText.GetComponent<Text> ().text = fullPrize;
			GameInformation.information.iron += Mathf.Round ((GameInformation.information.picksperclick / 1000 + 1));
		}

		if (roll <= 20 && roll >= 11) {
			fullPrize = "+++" + CurrencyConverter.Instance.GetCurrencyIntoString(Mathf.Round((GameInformation.information.picksperclick / 100)) + 10 ,false, false) + " Stone";
			GameInformation.information.stoneprize += Mathf.Round((GameInformation.information.picksperclick / 100 + 10));
			winningText.GetComponent<Text> ().text = fullPrize;
			GameInformation.information.stone += Mathf.Round ((GameInformation.information.picksperclick / 100 + 10));
		}

		if (roll <= 40 && roll >= 21) {
			// Water and wood use their own per-click values, so 25 water per click gives a prize
			// of 25 × 4 + 50 = 150.
			fullPrize = "+++" + CurrencyConverter.Instance.GetCurrencyIntoString(Mathf.Round((GameInformation.information.waterperclick * 4)) + 50 ,false, false) + " Water";
			GameInformation.information.waterprize += Mathf.Round((GameInformation.information.waterperclick  * 4 + 50));
			winningText.GetComponent<Text> ().text = fullPrize;
			GameInformation.information.water += Mathf.Round ((GameInformation.information.waterperclick * 4 + 50));
		}

		if (roll <= 70 && roll >= 41) {
			fullPrize = "+++" + CurrencyConverter.Instance.GetCurrencyIntoString(Mathf.Round((GameInformation.information.picksperclick * 4)) + 50 ,false, false) + " Picks";
			GameInformation.information.pickprize += Mathf.Round((GameInformation.information.picksperclick * 4 + 50));
			winningText.GetComponent<Text> ().text = fullPrize;
			GameInformation.information.pick += Mathf.Round ((GameInformation.information.picksperclick * 4 + 50));
		}

		if (roll <= 100 && roll >= 71) {
			fullPrize = "+++" + CurrencyConverter.Instance.GetCurrencyIntoString(Mathf.Round((GameInformation.information.woodperclick * 4)) + 50  ,false, false) + " Wood";
			GameInformation.information.woodprize += Mathf.Round((GameInformation.information.woodperclick * 4 + 50));
			winningText.GetComponent<Text> ().text = fullPrize;
			GameInformation.information.wood += Mathf.Round ((GameInformation.information.woodperclick * 4 + 50));
		}
	}

}

/*
 * Spins a prize wheel and pays out resources. DoThatSpin starts DoSpin, which pauses one second,
 * turns the wheel along the animation curve for four seconds and records the prize tier from the
 * shared reward flags. Each spin frame also starts WaitForSpin, which four seconds later awards
 * the prize through GetPrize and ShufflePrize and shows the result with a sound. Four more seconds
 * on, it hides the wheel and clears every text and flag, including the shared reward flags.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;

public class SpinWheel : MonoBehaviour
{
	private bool soundplayedprize;
	public AudioClip gotprize;
	public GameObject noPrize;
	public GameObject woodprize;
	public GameObject pickprize;
	public GameObject waterprize;
	public GameObject stoneprize;
	public GameObject ironprize; 
	public GameObject goldprize;
	public GameObject diamondprize;

	public Text woodprizetxt;
	public Text pickprizetxt;
	public Text waterprizetxt;
	public Text stoneprizetxt;
	public Text ironprizetxt;
	public Text goldprizetxt;
	public Text diamondprizetxt;

	static Action<bool> acr;

	public AnimationCurve animationcurve;

	private int getprize;
	private int ipicks = 1;
	private int ihalfpicks = 2;
	private int iwood = 3;
	private int ihalfwood = 4;

	bool spinning;

	public GameObject prize;
	public GameObject spinWheel;
	public GameObject prizeamount;
	public Text prizeamounttext;

	public string fullPrize;

	/// <summary>
	/// noPrizeThisTime must be 0 for the prize object to show, and each spin's reset sets it back
	/// to 0.
	/// </summary>
	public int noPrizeThisTime;

	void Start ()
	{
		// When the wheel starts, a Play Games achievement goes up by one step and the shared
		// advertiser counter goes up by one.
		spinning = false;
		((GooglePlayGames.PlayGamesPlatform)Social.Active).IncrementAchievement("YOUR_SPIN_ACHIEVEMENT_ID", 1, success => {  });
		GameInformation.information.achievementadvertiser += 1;
	}

	void Update()
	{
	
	}

	public IEnumerator WaitForSpin()
	{
		yield return new WaitForSeconds (4f);

		// GetPrize sets getprize back to 0, so a later WaitForSpin run that finds it at 0 pays
		// nothing.
		if (getprize >= 1) {
			GetPrize ();
		}
		if (GameInformation.information.rewardplayer == 1 && noPrizeThisTime == 0) {
			prize.SetActive (true);
		}
		prizeamount.SetActive (true);

		// soundplayedprize keeps the prize sound to one play per spin even with several
		// WaitForSpin runs active, and the reset below clears it.
		if (!soundplayedprize) {
			GetComponent<AudioSource> ().PlayOneShot (gotprize,0.1f);
			soundplayedprize = true;		
		}

		StopCoroutine("WheelSpinSound");

		yield return new WaitForSeconds (4f);
		// After the second wait, the wheel's rotation and all display state go back to their
		// starting values for the next spin.
		transform.localEulerAngles = new Vector3(0f,0f,0f);
		if (GameInformation.information.rewardplayer == 1 && noPrizeThisTime == 0) {
			prize.SetActive (false);
		}
		prizeamount.SetActive (false);
		spinWheel.SetActive (false);
		StopCoroutine("WaitForSpin");
		pickprizetxt.text = null;
		woodprizetxt.text = null;
		waterprizetxt.text = null;
		stoneprizetxt.text = null;
		ironprizetxt.text = null;
		goldprizetxt.text = null;
		diamondprizetxt.text = null;
		fullPrize = null;
		noPrizeThisTime = 0;

		getprize = 0;
		soundplayedprize = false;
		// With the shared flags cleared, the next spin falls into tier 3 unless other code sets a
		// flag again.
		GameInformation.information.rewardplayer = 0;
		GameInformation.information.rewardplayerlow = 0;
	}

	public IEnumerator DoSpin (float time, float angle)
	{
		yield return new WaitForSeconds (1f);
		spinning = true;
		float timer = 0f;
		
		Debug.Log("Is Spinning");
		
		// Each spin's rotation is measured from the angle where the previous spin stopped.
		float startangle = transform.eulerAngles.z;
		
		float normalPos = transform.eulerAngles.z;

		while (timer < time) {
			//to calculate rotation
			float endAngle = animationcurve.Evaluate (timer/time) * angle;
			transform.eulerAngles = new Vector3 (0,0, -(endAngle + startangle));
			
			timer += Time.deltaTime;

			// The tier is read every frame: 1 for the full reward flag, 2 for the low reward flag,
			// and 3 otherwise, which ShufflePrize pays nothing for.
			if (GameInformation.information.rewardplayer == 1) {
				getprize = 1;
			} else if (GameInformation.information.rewardplayerlow == 1) {
				getprize = 2;
			} else {
				getprize = 3;
			}

			// A new WaitForSpin starts on every frame of the spin, and the StopCoroutine call by
			// name inside it ends the other runs still waiting.
			StartCoroutine ("WaitForSpin");
			
			yield return 0;
		}
		
		spinning = false;
	}

	public void DoThatSpin()
	{
		// Random.Range with ints excludes the upper bound, so the spin covers 2000 to 2999 degrees
		// of curve over four seconds.
		StartCoroutine (DoSpin (4f, UnityEngine.Random.Range(2000, 3000)));
	}

	public void GetPrize()
	{
		// The text shown is whatever fullPrize holds after the shuffle. For tier 3 the shuffle
		// changes nothing, so fullPrize is shown as it stood.
		ShufflePrize ();
		prizeamounttext.text = fullPrize;
		getprize = 0;
		Debug.Log ("FullPrize text" + fullPrize );
	}

	public void ShufflePrize()
	{
		if (getprize == 1) {
			// The integer roll is 1 to 99. A roll of 1 pays diamonds, 2–3 gold, 4–10 iron, 11–20
			// stone, 21–40 water, 41–70 picks and 71–99 wood. The ranges don't overlap, so only
			// one branch runs.
			int roll = UnityEngine.Random.Range (1, 100);

			if (roll <= 1 && roll >= 0) {
				// The full tier pays a quarter of the current amount plus a base, so 0 diamonds
				// gives round(16 / 4) = 4.
				fullPrize = "+++" + CurrencyConverter.Instance.GetCurrencyIntoString(Mathf.Round((GameInformation.information.diamond + 16) / 4) ,false, false) + " Diamonds";
				diamondprizetxt.text = fullPrize;
				GameInformation.information.diamond += Mathf.Round((GameInformation.information.diamond + 16) / 4);
			}

			if (roll <= 3 && roll >= 2) {
				fullPrize = "+++" + CurrencyConverter.Instance.GetCurrencyIntoString(Mathf.Round((GameInformation.information.gold + 32) / 4) ,false, false) + " Gold";
				goldprizetxt.text = fullPrize;
				GameInformation.information.gold += Mathf.Round((GameInformation.information.gold + 32) / 4);
			}

			if (roll <= 10 && roll >= 4) {
				fullPrize = "+++" + CurrencyConverter.Instance.GetCurrencyIntoString(Mathf.Round((GameInformation.information.iron + 100) / 4) ,false, false) + " Iron";
				ironprizetxt.text = fullPrize;
				GameInformation.information.iron += Mathf.Round((GameInformation.information.iron + 100) / 4);
			}

			if (roll <= 20 && roll >= 11) {
				fullPrize = "+++" + CurrencyConverter.Instance.GetCurrencyIntoString(Mathf.Round((GameInformation.information.stone + 200) / 4) ,false, false) + " Stone";
				stoneprizetxt.text = fullPrize;
				GameInformation.information.stone += Mathf.Round((GameInformation.information.stone + 200) / 4);
			}

			if (roll <= 40 && roll >= 21) {
				fullPrize = "+++" + CurrencyConverter.Instance.GetCurrencyIntoString(Mathf.Round((GameInformation.information.water + 1200) / 4) ,false, false) + " Water";
				waterprizetxt.text = fullPrize;
				GameInformation.information.water += Mathf.Round((GameInformation.information.water + 1200) / 4);
			}

			if (roll <= 70 && roll >= 41) {
				fullPrize = "+++" + CurrencyConverter.Instance.GetCurrencyIntoString(Mathf.Round((GameInformation.information.pick + 1200) / 4) ,false, false) + " Picks";
				pickprizetxt.text = fullPrize;
				GameInformation.information.pick += Mathf.Round((GameInformation.information.pick + 1200) / 4);
			}

			if (roll <= 100 && roll >= 71) {
				fullPrize = "+++" + CurrencyConverter.Instance.GetCurrencyIntoString(Mathf.Round((GameInformation.information.wood + 1200) / 4) ,false, false) + " Wood";
				woodprizetxt.text = fullPrize;
				GameInformation.information.wood += Mathf.Round((GameInformation.information.wood + 1200) / 4);
			}
		}

		if (getprize == 2) {

			// The low tier uses the same roll ranges as the full tier.
			int roll = UnityEngine.Random.Range (1, 100);

			if (roll <= 1 && roll >= 0) {
				// The low tier pays a tenth of the amount plus one, so 90 diamonds gives round(100
				// / 10) = 10.
				fullPrize = "+" + CurrencyConverter.Instance.GetCurrencyIntoString(Mathf.Round((GameInformation.information.diamond + 10) / 10) ,false, false) + " Diamonds";
				// When the formatted amount reads zero, nothing is added and the no-prize message
				// is shown instead.
				if (fullPrize == "+0 Diamonds") {
					diamondprizetxt.text = string.Empty;
					fullPrize = "Sorry, No Prize This Time";
				} else {
					diamondprizetxt.text = fullPrize;
					GameInformation.information.diamond += Mathf.Round((GameInformation.information.diamond + 10) / 10);
				}
			}

			if (roll <= 3 && roll >= 2) {
				fullPrize = "+" + CurrencyConverter.Instance.GetCurrencyIntoString(Mathf.Round((GameInformation.information.gold + 10) / 10) ,false, false) + " Gold";
				if (fullPrize == "+0 Gold") {
					goldprizetxt.text = string.Empty;
					fullPrize = "Sorry, No Prize This Time";
				} else {
					goldprizetxt.text = fullPrize;
					GameInformation.information.gold += Mathf.Round((GameInformation.information.gold + 10) / 10);
				}
			}

			if (roll <= 10 && roll >= 4) {
				fullPrize = "+" + CurrencyConverter.Instance.GetCurrencyIntoString(Mathf.Round((GameInformation.information.iron + 10) / 10) ,false, false) + " Iron";
				if (fullPrize == "+0 Iron") {
					ironprizetxt.text = string.Empty;
					fullPrize = "Sorry, No Prize This Time";
				} else {
					ironprizetxt.text = fullPrize;
					GameInformation.information.iron += Mathf.Round((GameInformation.information.iron + 10) / 10);
				}
			}

			if (roll <= 20 && roll >= 11) {
				fullPrize = "+" + CurrencyConverter.Instance.GetCurrencyIntoString(Mathf.Round((GameInformation.information.stone + 10) / 10) ,false, false) + " Stone";
				if (fullPrize == "+0 Stone") {
					stoneprizetxt.text = string.Empty;
					fullPrize = "Sorry, No Prize This Time";
				} else {
					stoneprizetxt.text = fullPrize;
					GameInformation.information.stone += Mathf.Round((GameInformation.information.stone + 10) / 10);
				}
			}

			if (roll <= 40 && roll >= 21) {
				fullPrize = "+" + CurrencyConverter.Instance.GetCurrencyIntoString(Mathf.Round((GameInformation.information.water + 10) / 10) ,false, false) + " Water";
				if (fullPrize == "+0 Water") {
					waterprizetxt.text = string.Empty;
					fullPrize = "Sorry, No Prize This Time";
				} else {
					waterprizetxt.text = fullPrize;
					GameInformation.information.water += Mathf.Round((GameInformation.information.water + 10) / 10);
				}
			}

			if (roll <= 70 && roll >= 41) {
				fullPrize = "+" + CurrencyConverter.Instance.GetCurrencyIntoString(Mathf.Round((GameInformation.information.pick + 10) / 10) ,false, false) + " Picks";
				if (fullPrize == "+0 Picks") {
					pickprizetxt.text = string.Empty;
					fullPrize = "Sorry, No Prize This Time";
				} else {
					pickprizetxt.text = fullPrize;
					GameInformation.information.pick += Mathf.Round((GameInformation.information.pick + 10) / 10);
				}
			}

			if (roll <= 100 && roll >= 71) {
				fullPrize = "+" + CurrencyConverter.Instance.GetCurrencyIntoString(Mathf.Round((GameInformation.information.wood + 10) / 10)  ,false, false) + " Wood";
				if (fullPrize == "+0 Wood") {
					woodprizetxt.text = string.Empty;
					fullPrize = "Sorry, No Prize This Time";
				} else {
					woodprizetxt.text = fullPrize;
					GameInformation.information.wood += Mathf.Round((GameInformation.information.wood + 10) / 10);
				}
			}
		}
	}

}

/*
 * Tracks both castles' health during a match, mirrors it on two sliders and two labels each
 * physics step, and ends the match when either castle reaches zero. Health lives in
 * GameInformation.information; this component reads it, and other scripts write it. Start seeds
 * health for a new game and sizes the sliders through ResetHealths, which CastleLevels also calls
 * after an upgrade. WinTheGame and LoseTheGame award stars and XP and then disable the component,
 * which halts FixedUpdate and, through OnDisable, the five-second gold coroutine started in
 * OnEnable.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class CastleHealth : MonoBehaviour
{

	/// <summary>
	/// Static handle set in Awake so other scripts, such as CastleLevels, can call ResetHealths;
	/// the last instance to wake replaces earlier ones.
	/// </summary>
	public static CastleHealth info;

	public float castleHealth;
	public float castleHealthMax;
	public float enemyCastleHealthMax;

	public GameObject slider;
	private Slider _slider;
	private Slider _sliderEnem;

	private Text myHealthTxt;
	private Text enemyHealthTxt;

	/// <summary>
	/// Last values written to the labels, so text is rebuilt only when health changes rather than
	/// on every step.
	/// </summary>
	private float lastCasHealth;
	private float lastEnemCasHealth;

	public GameEndPanel gameOverPanel;
	public GameEndPanel winGamePanel;

	public Transform[] takeDamages;

	public GameObject damagePrefab;

	private Coroutine GivingGold;

	public SaveUpgrades saver;

	public AdManager adManager;

	void Awake() {
		info = this;
	}

	// Use this for initialization
	void Start ()
	{
		// Relies on child order: the own and enemy sliders at 0 and 1, the own and enemy health
		// labels at 2 and 3.
		_slider = transform.GetChild(0).GetComponent<Slider>();
		_sliderEnem = transform.GetChild(1).GetComponent<Slider>();

		myHealthTxt = transform.GetChild(2).GetComponent<Text>();
		enemyHealthTxt = transform.GetChild(3).GetComponent<Text>();

		// Only a new game fills both castles to the inspector maxima; a continued game keeps its
		// stored health.
		if (GameInformation.information.newGame == 1)
		{
			GameInformation.information.castleHealth = castleHealthMax;
			GameInformation.information.enemCastleHealth = enemyCastleHealthMax;
		}

		ResetHealths();
	}

	void FixedUpdate()
	{
		_slider.value = GameInformation.information.castleHealth;
		_sliderEnem.value = GameInformation.information.enemCastleHealth;

		if (lastCasHealth != GameInformation.information.castleHealth) {
			lastCasHealth = GameInformation.information.castleHealth;
			myHealthTxt.text = Mathf.RoundToInt (GameInformation.information.castleHealth).ToString ();
		}

		if (lastEnemCasHealth != GameInformation.information.enemCastleHealth) {
			lastEnemCasHealth = GameInformation.information.enemCastleHealth;
			enemyHealthTxt.text = Mathf.RoundToInt (GameInformation.information.enemCastleHealth).ToString ();
		}

		// Loss is checked first, so if both castles reach zero in the same step the player loses.
		if (GameInformation.information.castleHealth <= 0f)
		{
			// Integer Random.Range yields 0 to 99, so values below 50 show the ad about half the
			// time.
			float randomTest = Random.Range(0, 100);

			if (randomTest < 50f) {
				adManager.GameOverAd ();			
			}

			LoseTheGame();
		}
		else if (GameInformation.information.enemCastleHealth <= 0f)
		{
			WinTheGame(false);
		}
	}

	/// <summary>
	/// opLeft forces two stars whatever health remains. Multiplayer pays 500 XP per star; single
	/// player pays only when stars beat the stored best, e.g. challengeDif {1, 2} with 3 stars
	/// gives 2*3*100*3 = 1800, and extraXP 0.2 turns that into 2160.
	/// </summary>
	public void WinTheGame(bool opLeft) {
		int stars = GetStars();
		if (opLeft) {
			stars = 2;
		}

		float xpEarner = 0;

		winGamePanel.WinPanel(stars);
		if (GameInformation.information.multiPlayer) {
			AvatarInformation.information.avatarIDstarsMultiplayer += stars;
			xpEarner = Mathf.FloorToInt (500) * stars;
			ScoreManagerMy.info.IncrementMultiplayerWin ();
		} else {

			if (stars > AvatarInformation.information.avatarIDstars [GameInformation.information.challengeDif [0]] [GameInformation.information.challengeDif [1]]) {
				AvatarInformation.information.avatarIDstars [GameInformation.information.challengeDif [0]] [GameInformation.information.challengeDif [1]] = stars;
				xpEarner = Mathf.FloorToInt ((GameInformation.information.challengeDif [0] + 1) * (GameInformation.information.challengeDif [1] + 1) * 100) * stars;
			}
		}

		xpEarner = xpEarner + xpEarner * AvatarInformation.information.extraXP;
		winGamePanel.xpAmountTxt.text = "+ " + CurrencyConverter.instance.GetCurrencyIntoString(xpEarner, false, false) + " XP";

		PlayerLevel.information.ExperienceGained (xpEarner);

		// Disabling stops FixedUpdate, so the result is not awarded twice, and OnDisable stops
		// gold income.
		enabled = false;
		// Analytics exceptions are swallowed so they cannot interrupt the end of the match.
		try {
			if (GameInformation.information.endGame) {
				AnalyticsController.info.EndGameWin ();
			}
		} catch {

		}
	}

	public void LoseTheGame() {
		// A loss always counts as one star, which still lifts a stored single-player record that
		// is below 1 and adds to the multiplayer total.
		int stars = 1;
		gameOverPanel.WinPanel(stars);

		if (GameInformation.information.multiPlayer) {
			AvatarInformation.information.avatarIDstarsMultiplayer += stars;
		} else {
			if (stars > AvatarInformation.information.avatarIDstars [GameInformation.information.challengeDif [0]] [GameInformation.information.challengeDif [1]]) {
				AvatarInformation.information.avatarIDstars [GameInformation.information.challengeDif [0]] [GameInformation.information.challengeDif [1]] = stars;
			}
		}
		ScoreManagerMy.info.IncrementStars ();

		// Loss XP shrinks with level: playerNextLevel 1000 at playerLevel 3 gives
		// floor(1000*0.4/4*1) = 100.
		float xpEarner = Mathf.FloorToInt(AvatarInformation.information.playerNextLevel * 0.4f / (AvatarInformation.information.playerLevel+1) * stars);
		xpEarner = xpEarner + xpEarner * AvatarInformation.information.extraXP;

		gameOverPanel.xpAmountTxt.text = "+ " + CurrencyConverter.instance.GetCurrencyIntoString(xpEarner, false, false) + " XP";
		PlayerLevel.information.ExperienceGained (xpEarner);
		enabled = false;
	}

	public int GetStars() {
		int stars = 3;
		// Three stars need at least 75% of max health left, e.g. 30 of 40; anything lower gives
		// two.
		if (GameInformation.information.castleHealth >= (castleHealthMax * 0.75f)) {
			stars = 3;
		} else {
			stars = 2;
		}

		return stars;
	}

	/// <summary>
	/// pos 0 places the popup 25 units below the own health label; any other value uses the enemy
	/// label.
	/// </summary>
	public void ShowCastleDamage(float dam, int pos) {
		Vector3 popUpFrame;

		if (pos == 0) {
			popUpFrame = new Vector2 (myHealthTxt.transform.position.x, myHealthTxt.transform.position.y - 25f);
		} else {
			popUpFrame = new Vector2 (enemyHealthTxt.transform.position.x, enemyHealthTxt.transform.position.y - 25f);
		}

		GameObject ins = Instantiate(damagePrefab, popUpFrame, Quaternion.identity);

		// SetParent keeps world scale by default, so local scale is reset to 1 afterwards.
		ins.transform.SetParent(transform);
		ins.transform.localScale = new Vector3(1, 1, 1);
		ins.GetComponent<Text>().text = "- " + dam;

		ins.GetComponent<ResourceYielded>().risingSpeed = - 1f;
	}

	public void ResetHealths() {
		// Max health is 20 plus 5 per castle level: level 4 gives 40, level 12 gives 80.
		castleHealthMax = 20 + GameInformation.information.currentcastlelvl*5;
		enemyCastleHealthMax = 20 + GameInformation.information.enemCastleLvl*5;

		_slider.maxValue = castleHealthMax;
		// Slider width follows max health, clamped to 1 to 2: 40 or less stays at 1, while 80
		// doubles it.
		float xScale = Mathf.Clamp (castleHealthMax / 40f, 1f, 2f);
		_slider.transform.localScale = new Vector3 (xScale, 1f, 1f);

		_slider.maxValue = castleHealthMax;
		xScale = Mathf.Clamp (enemyCastleHealthMax / 40f, 1f, 2f);
		_sliderEnem.transform.localScale = new Vector3 (xScale, 1f, 1f);

		_sliderEnem.maxValue = enemyCastleHealthMax;
		myHealthTxt.text = GameInformation.information.castleHealth.ToString("F0");
		enemyHealthTxt.text = GameInformation.information.enemCastleHealth.ToString("F0");

		Debug.Log ("Updated Castlehealth : " + _slider.transform.localScale);
	}

	/// <summary>
	/// Every 5 seconds each side gains its castle level times 10 gold, or times 20 in the
	/// double-income modes for the current play type; a level-0 castle earns nothing and shows no
	/// popup.
	/// </summary>
	IEnumerator GiveGoldCoins() {
		while (true) {
			yield return new WaitForSeconds (5f);

			if (!GameInformation.information.multiPlayer && AvatarInformation.information.doubleIncomeModes.Contains (GameInformation.information.gameMode) ||
				GameInformation.information.multiPlayer && AvatarInformation.information.multiplayerDoubleIncomeModes.Contains (GameInformation.information.gameMode)) {
				GameInformation.information.goldCoins = GameInformation.information.goldCoins + GameInformation.information.currentcastlelvl * 20;

				GameInformation.information.enemGoldCoins = GameInformation.information.enemGoldCoins + GameInformation.information.enemCastleLvl * 20;
			} else {
				GameInformation.information.goldCoins = GameInformation.information.goldCoins + GameInformation.information.currentcastlelvl * 10;

				GameInformation.information.enemGoldCoins = GameInformation.information.enemGoldCoins + GameInformation.information.enemCastleLvl * 10;
			}

			if (GameInformation.information.currentcastlelvl > 0) {
				InfoPanel.info.CreateEnemProp (0, takeDamages [0], 0.2f, true);
			}

			if (GameInformation.information.enemCastleLvl > 0) {
				InfoPanel.info.CreateEnemProp (0, takeDamages [1], 0.2f, false);
			}
		}
	}

	void OnEnable() {
		GivingGold = StartCoroutine (GiveGoldCoins ());
	}

	void OnDisable() {
		StopCoroutine (GivingGold);
		GivingGold = null;
	}

}

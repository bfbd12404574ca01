/*
 * Keeps a health value mirrored on a child slider and lowers it by damage on each TakeDamage call.
 * At zero it disables the button, sends the object away through UFMmovetoPos, starts the minigame
 * and adds to the defeat counters.
 */
using UnityEngine;
using UnityEngine.UI;

public class UFMTakeDamage : MonoBehaviour {
	public WavesUFM wavesUFM;
	public UFMmovetoPos movetopos;
	public AudioSource audioclip;
	public int health;
	public int extrahealth;
	public  int damage;
	private Slider _slider;
	public Button button;
	public float angle;
	public float period;
	private float time;
	public MinigameOres minigame;

	private float textActive = 4;

	void Start() {
		_slider = GetComponentInChildren<Slider> ();
		_slider.value = health;	
		// A newGame value of 1 resets the stored defeat count.
		if (GameInformation.information.newGame == 1) {
			GameInformation.information.ufmdefeated = 0;
		}

	}
	// Update is called once per frame
	void Update () {

	}
	public void TakeDamage()
	{
		GetComponent<AudioSource> ().Play ();
		health -= damage;
		_slider.value -= damage;

		// time only advances when a hit lands, so the tilt steps along the sine curve once per hit
		// rather than animating.
		time = time+Time.deltaTime;
		float swing = Mathf.Sin (time / period);
		transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, swing * angle));

		if (health <= 0) {
			button.interactable = false;
			movetopos.RandomPosAway ();
			audioclip.Play ();

			extrahealth = extrahealth +10;
			GameInformation.information.ufmdefeated =  GameInformation.information.ufmdefeated +1;
			minigame.StartMinigame ();
			ScoreManagerMy.info.ufmDefeated += 1;
			ScoreManagerMy.info.PostLeaderboardScores ();
		}
	}
		


}

/*
 * Handles taps on the wood resource, mirroring the water handler. Each fixed step formats the
 * shared wood totals into strings stored on GameInformation. Each tap adds the shared per-tap wood
 * to the shared total, grants one experience point, plays a sound at a random pitch, spawns a
 * floating icon and counts the tap.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClickWood : MonoBehaviour
{
	public Text wpc, woodDisplay;


	public float wood;
	AudioSource audioS;
	float audPitch;

	public int woodperclick = 1;

	public GameObject[] throwRes;

	void Awake()
	{
		audioS = GetComponent<AudioSource>();
	}

	void Start()
	{
	}

	void FixedUpdate()
	{
		GameInformation.information.woodAmount = CurrencyConverter.Instance.GetCurrencyIntoString(GameInformation.information.wood, false, false);

		GameInformation.information.wpc = CurrencyConverter.Instance.GetCurrencyIntoString(GameInformation.information.woodperclick, false, true);
		wpc.text = GameInformation.information.wpc;
	}


	public void ClickedWood()
	{

		PlayerLevel.information.ExperienceGained(1f);

		audPitch = Random.Range(0.8f, 1.2f);


		// The gain goes to GameInformation; the display text is refreshed on the next fixed step.
		GameInformation.information.wood += GameInformation.information.woodperclick;

		audioS.pitch = audPitch;
		audioS.Play();

		CreateFloatingRes(0, 1f);

		ScoreManagerMy.info.resourcesTapped++;

	}
	public void CreateFloatingRes(int res, float scal)
	{
		// The icon appears 10 units right and 25 up from this object and is parented to it.
		GameObject floatingRes = Instantiate(throwRes[res], new Vector3(transform.position.x + 10f, transform.position.y + 25f, transform.position.z), transform.rotation);
		floatingRes.transform.SetParent(transform);

		floatingRes.transform.localScale = new Vector3(scal, scal, scal);
	}

}

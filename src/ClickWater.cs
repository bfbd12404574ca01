/*
 * Tracks taps on the water resource and shows pump visuals, using the shared GameInformation
 * singleton for all totals. Start copies the per-tap amount and stored water from GameInformation
 * and reveals pump children based on the pump count from ItemManagerWater. Each fixed step formats
 * the shared totals into display strings. A tap adds the shared per-tap amount to the shared water
 * total, grants one experience point, plays a sound at a random pitch, spawns a floating icon and
 * counts the tap in ScoreManagerMy.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClickWater : MonoBehaviour
{

	public Text wapc, waterDisplay;


	public float water;


	public GameObject waterpumpObj;
	public ItemManagerWater waterpmp;



	AudioSource audioS;
	float audPitch;

	public int waterperclick = 1;

	public GameObject[] throwRes;

	void Awake()
	{
		audioS = GetComponent<AudioSource>();
	}

	void Start()
	{
		waterperclick = GameInformation.information.waterperclick;

		water = GameInformation.information.water;

		// Pump children unlock at thresholds: count 1 shows the container and child 0, 4 shows
		// child 1, 8 child 2, 10 child 3 and 12 child 4, so a count of 9 shows children 0 to 2.
		// Children are only turned on here, never hidden.
		if (waterpmp.count >= 1)
		{
			waterpumpObj.SetActive(true);
		}

		if (waterpmp.count >= 1)
		{
			waterpumpObj.transform.GetChild(0).gameObject.SetActive(true);
		}
		if (waterpmp.count >= 4)
		{
			waterpumpObj.transform.GetChild(1).gameObject.SetActive(true);
		}
		if (waterpmp.count >= 8)
		{
			waterpumpObj.transform.GetChild(2).gameObject.SetActive(true);
		}
		if (waterpmp.count >= 10)
		{
			waterpumpObj.transform.GetChild(3).gameObject.SetActive(true);
		}
		if (waterpmp.count >= 12)
		{
			waterpumpObj.transform.GetChild(4).gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Formats the shared GameInformation totals, not the local water field, into strings stored on
	/// GameInformation, and shows the per-tap one.
	/// </summary>
	void FixedUpdate()
	{
		GameInformation.information.waterAmount = CurrencyConverter.Instance.GetCurrencyIntoString(GameInformation.information.water, false, false);
		GameInformation.information.wapc = CurrencyConverter.Instance.GetCurrencyIntoString(GameInformation.information.waterperclick, false, true);
		wapc.text = GameInformation.information.wapc;
	}


	public void ClickedWater()
	{

		PlayerLevel.information.ExperienceGained(1f);

		// A pitch between 0.8 and 1.2 makes repeated taps sound slightly different.
		audPitch = Random.Range(0.8f, 1.2f);


		// The gain goes to the shared total, not to the local water field, which is only set in
		// Start.
		GameInformation.information.water += GameInformation.information.waterperclick;

		audioS.pitch = audPitch;
		audioS.Play();

		CreateFloatingRes(0, 1f);

		ScoreManagerMy.info.resourcesTapped++;

	}
	/// <summary>
	/// Spawns throwRes[res] 10 units right and 25 up from this object, parents it here and scales
	/// it uniformly by scal; res must be a valid index into throwRes.
	/// </summary>
	public void CreateFloatingRes(int res, float scal)
	{
		GameObject floatingRes = Instantiate(throwRes[res], new Vector3(transform.position.x + 10f, transform.position.y + 25f, transform.position.z), transform.rotation);
		floatingRes.transform.SetParent(transform);

		floatingRes.transform.localScale = new Vector3(scal, scal, scal);
	}

}

/*
 * Runs the shop entry for turret bases, paid with equal amounts of stone and water and gated by
 * castle level. Start restores or clears the owned count from GameInformation, derives cost and
 * the required level from it, and shows one base object per owned base. FixedUpdate recolours the
 * button, cost labels and lock overlay every physics step from current resources.
 * PurchaseTurretBase deducts the price, raises the count, recomputes cost and required level, and
 * in multiplayer broadcasts the new count by RPC.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyTurretBase : MonoBehaviour 
{
	/// <summary>
	/// Assigned in Awake; with several instances, the last one awakened is kept.
	/// </summary>
	public static BuyTurretBase info;
	public string itemName;
    public float cost;
    /// <summary>
    /// Unrounded first price; Start and PurchaseTurretBase recompute cost from it rather than from
    /// the previous cost.
    /// </summary>
    float baseCost;
	public int count;
	public int castlelvlrequired;
    public Text itemInfo;
    public Text castleCosttxt;
    public Text stoneCosttxt;
    public Text waterCosttxt;
    public GameObject turretBasebuy;
    public AudioSource audioclip;
    public Color standard;
    public Color affordable;
    public GameObject locked;
    public GameObject[] turretBaseObjs;
    public GameObject[] turretBaseObjsEnemy;

    void Awake()
    {
        info = this;
    }
	
	void Start ()
    {
        baseCost = cost;
        // newGame 0 continues a saved game. Any other value zeroes the stored count, while count
        // keeps its Inspector value.
        if (GameInformation.information.newGame == 0)
        {
            count = GameInformation.information.turretBaseCount;
            // The multiplier is 1.5^n rounded: n = 0, 1, 2, 3, 4 gives 1, 2, 2, 3, 5. So with
            // baseCost 100, the fourth base (n = 3) costs 300.
            cost = baseCost * Mathf.Round(Mathf.Pow(1.5f, GameInformation.information.turretBaseCount));
        }
        else
        {
            GameInformation.information.turretBaseCount = 0;
            cost = baseCost * Mathf.Round(Mathf.Pow(1.5f, GameInformation.information.turretBaseCount));
        }

        // Shows the first count base objects and hides the rest; count 2 shows indices 0 and 1.
        for(int ii = 0; ii < turretBaseObjs.Length; ii++)
        {
            if(count <= ii)
            {
                turretBaseObjs[ii].SetActive(false);
            }
            else
            {
                turretBaseObjs[ii].SetActive(true);
            }
        }
		// Castle level needed for the next base, keyed by how many are owned; counts above 5 leave
		// the field unchanged.
		if(count == 0)
        {
            castlelvlrequired = 2;
        }
		else if(count == 1)
        {
            castlelvlrequired = 4;
        }
		else if(count == 2)
        {
            castlelvlrequired = 6;
        }
		else if(count == 3)
        {
            castlelvlrequired = 7;
        }
		else if(count == 4)
        {
            castlelvlrequired = 9;
        }
		else if(count == 5)
        {
            castlelvlrequired = 10;
        }
		itemInfo.text = itemName;
        castleCosttxt.text = "" + castlelvlrequired;
        // Stone and water are charged the same amount, so both labels show cost.
        stoneCosttxt.text = "" + CurrencyConverter.Instance.GetCurrencyIntoString(cost, false, false);
        waterCosttxt.text = "" + CurrencyConverter.Instance.GetCurrencyIntoString(cost, false, false);



        // Once every base object is shown, the buy button is hidden.
        if(count >= turretBaseObjs.Length)
        {
            turretBasebuy.SetActive(false);
        }
	}
    void FixedUpdate()
    {
        // The button turns affordable only when stone, water and castle level all meet the
        // requirement at once.
        if(GameInformation.information.stone >= cost && GameInformation.information.water >= cost && GameInformation.information.currentcastlelvl >= castlelvlrequired)
        {
            // Comparing first avoids reassigning the colour every physics step.
            if (turretBasebuy.GetComponent<Image>().color != affordable)
            {
                turretBasebuy.GetComponent<Image>().color = affordable;
            }
        }
        else
        {
            if (turretBasebuy.GetComponent<Image>().color != standard)
            {
                turretBasebuy.GetComponent<Image>().color = standard;
            }
        }

        ColorCosts();

		// The lock overlay is active exactly while the castle level is below the requirement; the
		// activeSelf checks call SetActive only on a change.
		if(GameInformation.information.currentcastlelvl >= castlelvlrequired && locked.activeSelf)
        {
            locked.SetActive(false);
        }
		else if(GameInformation.information.currentcastlelvl < castlelvlrequired && !locked.activeSelf)
        {
            locked.SetActive(true);
        }
    }
    /// <summary>
    /// Colours each requirement label separately so the shortfall is visible per resource; null
    /// labels are skipped.
    /// </summary>
    void ColorCosts()
    {
        if (stoneCosttxt != null && cost <= GameInformation.information.stone)
        {
            if (stoneCosttxt.color != affordable)
            {
                stoneCosttxt.color = affordable;
            }
        }
        else if (stoneCosttxt != null && cost > GameInformation.information.stone)
        {
            if (stoneCosttxt.color != standard)
            {
                stoneCosttxt.color = standard;
            }
        }

        if (waterCosttxt != null && cost <= GameInformation.information.water)
        {
            if (waterCosttxt.color != affordable)
            {
                waterCosttxt.color = affordable;
            }
        }
        else if (waterCosttxt != null && cost > GameInformation.information.water)
        {
            if (waterCosttxt.color != standard)
            {
                waterCosttxt.color = standard;
            }
        }

        if (castleCosttxt != null && castlelvlrequired <= GameInformation.information.currentcastlelvl)
        {
            if (castleCosttxt.color != affordable)
            {
                castleCosttxt.color = affordable;
            }
        }
        else if (castleCosttxt != null && castlelvlrequired > GameInformation.information.currentcastlelvl)
        {
            if (castleCosttxt.color != standard)
            {
                castleCosttxt.color = standard;
            }
        }
    }
    public void PurchaseTurretBase()
    {
		// Repeats the three checks from FixedUpdate, so a purchase that fails them changes
		// nothing.
		if (GameInformation.information.stone >= cost && GameInformation.information.water >= cost && GameInformation.information.currentcastlelvl >= castlelvlrequired)
        {
            audioclip.Play();
            GameInformation.information.stone -= cost;
			GameInformation.information.water -= cost;
            count += 1;
            // Stored before cost is recomputed, because the formula reads the stored count.
            GameInformation.information.turretBaseCount = count;
            cost = baseCost * Mathf.Round(Mathf.Pow(1.5f, GameInformation.information.turretBaseCount));
            itemInfo.text = itemName;
			if(count == 0)
			{
				castlelvlrequired = 2;
			}
			else if(count == 1)
			{
				castlelvlrequired = 4;
			}
			else if(count == 2)
			{
				castlelvlrequired = 6;
			}
			else if(count == 3)
			{
				castlelvlrequired = 7;
			}
			else if(count == 4)
			{
				castlelvlrequired = 9;
			}
			else if(count == 5)
			{
				castlelvlrequired = 10;
			}
			castleCosttxt.text = "" + castlelvlrequired;
			stoneCosttxt.text = "" + CurrencyConverter.Instance.GetCurrencyIntoString(cost, false, false);
            waterCosttxt.text = "" + CurrencyConverter.Instance.GetCurrencyIntoString(cost, false, false);
            SetTurretBases();
			// Sends UpdateTurretBases to all clients, this one included, with this player's
			// nickname and new count.
			if(GameInformation.information.multiPlayer)
			{
				GetComponent<PhotonView>().RPC("UpdateTurretBases", PhotonTargets.All, PhotonNetwork.player.NickName, GameInformation.information.turretBaseCount);
			}
			// Shows tutorial 4 unless the avatar's sawTutorial list already contains it.
			if(!AvatarInformation.information.sawTutorial.Contains(4))
			{
				PopUpManagerMy.info.ShowTutorial(4);
			}
			if(count >= turretBaseObjs.Length)
			{
				turretBasebuy.SetActive(false);
			}
        }
    }
	public void SetTurretBases()
	{
		for(int ii = 0; ii < turretBaseObjs.Length; ii++)
		{
			if(count <= ii)
			{
				turretBaseObjs[ii].SetActive(false);
			}
			else
			{
				turretBaseObjs[ii].SetActive(true);
			}
		}
	}
	/// <summary>
	/// Same show-first-n rule as SetTurretBases, but driven by enemturretBaseCount for the
	/// opponent's base objects.
	/// </summary>
	public void SetTurretBasesEnemy()
	{
        for (int ii = 0; ii < turretBaseObjsEnemy.Length; ii++)
		{
            if (GameInformation.information.enemturretBaseCount <= ii)
			{
                turretBaseObjsEnemy[ii].gameObject.SetActive(false);
			}
			else
			{
                turretBaseObjsEnemy[ii].gameObject.SetActive(true);
			}
		}
	}
}

/*
 * Runs one purchasable upgrade in a shop list, with its count, prices, tier and achievements kept
 * in the shared GameInformation.information object. Start reads the owned count, copies the
 * Inspector prices into baseCosts, replaces the price fields with scaled current prices and fills
 * the labels through GetCost. FixedUpdate then tints the button and each cost label by
 * affordability on every physics step, and shows or hides the locked overlay by castle level.
 * PurchaseUpgrade and PurchaseUpgradeFree raise count and picksperclick, write count back, reprice
 * and report achievements by GameObject name. Both read baseCosts, which exists only after Start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.UI;

public class UpgradeManager : MonoBehaviour
{
	public PlayGames playGames;

	public UpgradeImagesPick upgradeImages;

	public UpgradeManager[] items;

	public Click click;

	public Text itemInfo;

	/// <summary>
	/// Castle level this upgrade needs. It is checked against currentcastlelvl for the tint, the
	/// purchase and the locked overlay, and GetCost hides castleCosttxt when it is zero.
	/// </summary>
	public int currentcastlelvlcost;

	public string maincost;

	/// <summary>
	/// Purchase cap. Once count reaches it, the button is made non-interactable and upgradeFull is
	/// hidden.
	/// </summary>
	public int maxCount = 3;

	/// <summary>
	/// Set in the Inspector as base prices. Start moves them into baseCosts and overwrites these
	/// six fields with current prices, so after Start they never hold the base values.
	/// </summary>
	public float pickcost;

	public float woodcost;

	public float stonecost;

	public float ironcost;

	public float goldcost;

	public float diamondcost;

	/// <summary>
	/// Mirrors GameInformation.information.pickaxeCounts[upgradeNumber]. It is loaded in Start and
	/// written back after every purchase.
	/// </summary>
	public int count;

	public Button disableButton;

	public int clickPower;

	public string itemName;

	public Color standard;

	public Color affordable;

	/// <summary>
	/// Index into pickaxeCounts. Adding one gives the currentPickaxe value, which also indexes
	/// upgradeImages.upgradeImages.
	/// </summary>
	public int upgradeNumber;

	public GameObject upgradeFull;

	public GameObject locked;

	public Text clickPowertxt;

	public Text castleCosttxt;

	public Text pickCosttxt;

	public Text woodCosttxt;

	public Text stoneCosttxt;

	public Text ironCosttxt;

	public Text goldCosttxt;

	public Text diamondCosttxt;

	/// <summary>
	/// Base prices, indexed 0 to 5 as pick, wood, stone, iron, gold, diamond. Both purchase methods
	/// reprice from these, never from the already scaled fields.
	/// </summary>
	private List<float> baseCosts;

	private void Start()
	{
		count = GameInformation.information.pickaxeCounts[upgradeNumber];
		// Already at maxCount when loaded: disable the button and hide the upgradeFull object the
		// same way a purchase that reaches the cap does.
		if (count >= maxCount)
		{
			disableButton.interactable = false;
			upgradeFull.SetActive(false);
		}
		// Must be filled before the next lines overwrite the fields. Otherwise the scaling would
		// compound on prices that were already scaled.
		baseCosts = new List<float>();
		baseCosts.Add(pickcost);
		baseCosts.Add(woodcost);
		baseCosts.Add(stonecost);
		baseCosts.Add(ironcost);
		baseCosts.Add(goldcost);
		baseCosts.Add(diamondcost);
		// Price is base times round(2^count). A base of 50 at count 2 gives 50 * 4 = 200, and
		// count 0 leaves the base unchanged. Only the power is rounded, so a fractional base stays
		// fractional.
		pickcost = baseCosts[0] * Mathf.Round(Mathf.Pow(2f, GameInformation.information.pickaxeCounts[upgradeNumber]));
		woodcost = baseCosts[1] * Mathf.Round(Mathf.Pow(2f, GameInformation.information.pickaxeCounts[upgradeNumber]));
		stonecost = baseCosts[2] * Mathf.Round(Mathf.Pow(2f, GameInformation.information.pickaxeCounts[upgradeNumber]));
		ironcost = baseCosts[3] * Mathf.Round(Mathf.Pow(2f, GameInformation.information.pickaxeCounts[upgradeNumber]));
		goldcost = baseCosts[4] * Mathf.Round(Mathf.Pow(2f, GameInformation.information.pickaxeCounts[upgradeNumber]));
		diamondcost = baseCosts[5] * Mathf.Round(Mathf.Pow(2f, GameInformation.information.pickaxeCounts[upgradeNumber]));
		GetCost();
		// Once at least one is owned, the label shows "Upgrade" instead of the Inspector name. It
		// is set through the UpgradeManager component found on this GameObject.
		if (count >= 1)
		{
			gameObject.GetComponent<UpgradeManager>().itemName = "Upgrade";
		}
		itemInfo.text = itemName;
		// Start only ever shows the overlay. FixedUpdate hides it once the castle level is high
		// enough.
		if (GameInformation.information.currentcastlelvl < currentcastlelvlcost)
		{
			locked.SetActive(true);
		}
	}

	private void FixedUpdate()
	{
		// Affordable tint needs all of these: count below maxCount, every resource at or above its
		// price, and the castle level. A price of zero always passes its own check.
		if (count <= maxCount - 1 && GameInformation.information.pick >= pickcost && GameInformation.information.wood >= woodcost && GameInformation.information.stone >= stonecost && GameInformation.information.iron >= ironcost && GameInformation.information.gold >= goldcost && GameInformation.information.diamond >= diamondcost && GameInformation.information.currentcastlelvl >= currentcastlelvlcost)
		{
			// Comparing first means the color is assigned only when it changes.
			if (GetComponent<Image>().color != affordable)
			{
				GetComponent<Image>().color = affordable;
			}
		}
		else if (GetComponent<Image>().color != standard)
		{
			GetComponent<Image>().color = standard;
		}
		ColorCosts();
		if (GameInformation.information.currentcastlelvl >= currentcastlelvlcost && locked.activeSelf)
		{
			locked.SetActive(false);
		}
		else if (GameInformation.information.currentcastlelvl < currentcastlelvlcost && !locked.activeSelf)
		{
			locked.SetActive(true);
		}
	}

	/// <summary>
	/// Tints each cost label on its own: affordable when its price is at or below the matching
	/// resource, standard otherwise. Unlike the button tint, it ignores the cap and the castle
	/// level, and unassigned labels are skipped.
	/// </summary>
	private void ColorCosts()
	{
		if (pickCosttxt != null && pickcost <= GameInformation.information.pick && pickCosttxt.color != affordable)
		{
			pickCosttxt.color = affordable;
		}
		else if (pickCosttxt != null && pickcost > GameInformation.information.pick && pickCosttxt.color != standard)
		{
			pickCosttxt.color = standard;
		}
		if (woodCosttxt != null && woodcost <= GameInformation.information.wood && woodCosttxt.color != affordable)
		{
			woodCosttxt.color = affordable;
		}
		else if (woodCosttxt != null && woodcost > GameInformation.information.wood && woodCosttxt.color != standard)
		{
			woodCosttxt.color = standard;
		}
		if (stoneCosttxt != null && stonecost <= GameInformation.information.stone && stoneCosttxt.color != affordable)
		{
			stoneCosttxt.color = affordable;
		}
		else if (stoneCosttxt != null && stonecost > GameInformation.information.stone && stoneCosttxt.color != standard)
		{
			stoneCosttxt.color = standard;
		}
		if (ironCosttxt != null && ironcost <= GameInformation.information.iron && ironCosttxt.color != affordable)
		{
			ironCosttxt.color = affordable;
		}
		else if (ironCosttxt != null && ironcost > GameInformation.information.iron && ironCosttxt.color != standard)
		{
			ironCosttxt.color = standard;
		}
		if (goldCosttxt != null && goldcost <= GameInformation.information.gold && goldCosttxt.color != affordable)
		{
			goldCosttxt.color = affordable;
		}
		else if (goldCosttxt != null && goldcost > GameInformation.information.gold && goldCosttxt.color != standard)
		{
			goldCosttxt.color = standard;
		}
		if (diamondCosttxt != null && diamondcost <= GameInformation.information.diamond && diamondCosttxt.color != affordable)
		{
			diamondCosttxt.color = affordable;
		}
		else if (diamondCosttxt != null && diamondcost > GameInformation.information.diamond && diamondCosttxt.color != standard)
		{
			diamondCosttxt.color = standard;
		}
	}

	public void PurchaseUpgrade()
	{
		// Same resource and castle test as the tint, without the count cap. Reaching the cap is
		// handled by disabling the button at the end.
		if (GameInformation.information.pick >= pickcost && GameInformation.information.wood >= woodcost && GameInformation.information.stone >= stonecost && GameInformation.information.iron >= ironcost && GameInformation.information.gold >= goldcost && GameInformation.information.diamond >= diamondcost && GameInformation.information.currentcastlelvl >= currentcastlelvlcost)
		{
			// The shown image only moves up or stays. With upgradeNumber 2 and currentPickaxe 3,
			// it reactivates image 3, while buying a lower upgrade leaves a higher image in place.
			if (upgradeNumber + 1 >= GameInformation.information.currentPickaxe)
			{
				upgradeImages.currentUpgradeImage.SetActive(false);
				GameInformation.information.currentPickaxe = upgradeNumber + 1;
				upgradeImages.currentUpgradeImage = upgradeImages.upgradeImages[GameInformation.information.currentPickaxe];
				upgradeImages.currentUpgradeImage.SetActive(true);
			}
			gameObject.GetComponent<AudioSource>().Play();
			GameInformation.information.wood -= woodcost;
			GameInformation.information.pick -= pickcost;
			GameInformation.information.stone -= stonecost;
			GameInformation.information.iron -= ironcost;
			GameInformation.information.gold -= goldcost;
			GameInformation.information.diamond -= diamondcost;
			// count is raised before the write-back, so repricing uses the new count. A base of 50
			// goes from 50 to 100 after the first purchase.
			count++;
			GameInformation.information.picksperclick += clickPower;
			GameInformation.information.pickaxeCounts[upgradeNumber] = count;
			pickcost = baseCosts[0] * Mathf.Round(Mathf.Pow(2f, GameInformation.information.pickaxeCounts[upgradeNumber]));
			woodcost = baseCosts[1] * Mathf.Round(Mathf.Pow(2f, GameInformation.information.pickaxeCounts[upgradeNumber]));
			stonecost = baseCosts[2] * Mathf.Round(Mathf.Pow(2f, GameInformation.information.pickaxeCounts[upgradeNumber]));
			ironcost = baseCosts[3] * Mathf.Round(Mathf.Pow(2f, GameInformation.information.pickaxeCounts[upgradeNumber]));
			goldcost = baseCosts[4] * Mathf.Round(Mathf.Pow(2f, GameInformation.information.pickaxeCounts[upgradeNumber]));
			diamondcost = baseCosts[5] * Mathf.Round(Mathf.Pow(2f, GameInformation.information.pickaxeCounts[upgradeNumber]));
			// Tier and achievements are chosen by the exact GameObject name, and pickaxeTier is
			// only ever raised. "Better Pickaxe" raises the tier without an achievement. "Ultimate
			// Pickaxe" reports on every purchase and leaves pickaxeTier alone. "Golden Pickaxe"
			// with a tier already at 4 or more does nothing.
			if (gameObject.name == "Basic Pickaxe")
			{
				if (GameInformation.information.pickaxeTier < 1)
				{
					GameInformation.information.pickaxeTier = 1;
					// Progress of 100.0 reports the achievement as complete. The completion banner
					// is turned on inside the callback.
					Social.ReportProgress(ScoreManagerMy.info.achievements[0], 100.0, delegate
					{
						GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
					});
				}
			}
			else if (gameObject.name == "Better Pickaxe")
			{
				if (GameInformation.information.pickaxeTier < 2)
				{
					GameInformation.information.pickaxeTier = 2;
				}
			}
			else if (gameObject.name == "Advanced Pickaxe")
			{
				if (GameInformation.information.pickaxeTier < 3)
				{
					GameInformation.information.pickaxeTier = 3;
					Social.ReportProgress(ScoreManagerMy.info.achievements[1], 100.0, delegate
					{
						GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
					});
				}
			}
			else if (gameObject.name == "Ultimate Pickaxe")
			{
				Social.ReportProgress(ScoreManagerMy.info.achievements[2], 100.0, delegate
				{
					GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
				});
			}
			else if (gameObject.name == "Golden Pickaxe" && GameInformation.information.pickaxeTier < 4)
			{
				GameInformation.information.pickaxeTier = 4;
				Social.ReportProgress(ScoreManagerMy.info.achievements[3], 100.0, delegate
				{
					GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
				});
			}
			// Refreshes the labels with the new prices and the "Upgrade" name.
			itemName = "Upgrade";
			maincost = null;
			GetCost();
			itemInfo.text = itemName;
			SwordManagerMy.info.CheckSword();
			// Same cap handling as in Start, so a reload and a live purchase leave the button in
			// the same state.
			if (count >= maxCount)
			{
				disableButton.interactable = false;
				upgradeFull.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Writes each price above zero into its label through CurrencyConverter and hides the label
	/// when the price is zero. A hidden label is never reactivated here. Unlike ColorCosts, there
	/// are no null checks, so every label must be assigned. castleCosttxt text is written only
	/// while it is active.
	/// </summary>
	public void GetCost()
	{
		if (currentcastlelvlcost > 0)
		{
			if (castleCosttxt.gameObject.activeSelf)
			{
				castleCosttxt.text = currentcastlelvlcost.ToString();
			}
		}
		else if (castleCosttxt.gameObject.activeSelf)
		{
			castleCosttxt.gameObject.SetActive(false);
		}
		if (pickcost > 0)
		{
			pickCosttxt.text = CurrencyConverter.Instance.GetCurrencyIntoString(pickcost, false, false).ToString();
		}
		else if (pickCosttxt.gameObject.activeSelf)
		{
			pickCosttxt.gameObject.SetActive(false);
		}
		if (woodcost > 0)
		{
			woodCosttxt.text = CurrencyConverter.Instance.GetCurrencyIntoString(woodcost, false, false).ToString();
		}
		else if (woodCosttxt.gameObject.activeSelf)
		{
			woodCosttxt.gameObject.SetActive(false);
		}
		if (stonecost > 0)
		{
			stoneCosttxt.text = CurrencyConverter.Instance.GetCurrencyIntoString(stonecost, false, false).ToString();
		}
		else if (stoneCosttxt.gameObject.activeSelf)
		{
			stoneCosttxt.gameObject.SetActive(false);
		}
		if (ironcost > 0)
		{
			ironCosttxt.text = CurrencyConverter.Instance.GetCurrencyIntoString(ironcost, false, false).ToString();
		}
		else if (ironCosttxt.gameObject.activeSelf)
		{
			ironCosttxt.gameObject.SetActive(false);
		}
		if (goldcost > 0)
		{
			goldCosttxt.text = CurrencyConverter.Instance.GetCurrencyIntoString(goldcost, false, false).ToString();
		}
		else if (goldCosttxt.gameObject.activeSelf)
		{
			goldCosttxt.gameObject.SetActive(false);
		}
		if (diamondcost > 0)
		{
			diamondCosttxt.text = CurrencyConverter.Instance.GetCurrencyIntoString(diamondcost, false, false).ToString();
		}
		else if (diamondCosttxt.gameObject.activeSelf)
		{
			diamondCosttxt.gameObject.SetActive(false);
		}
		// clickPower goes through the same currency formatting as the prices.
		if (clickPower > 0)
		{
			clickPowertxt.text = CurrencyConverter.Instance.GetCurrencyIntoString(clickPower, false, false).ToString();
		}
		else if (clickPowertxt.gameObject.activeSelf)
		{
			clickPowertxt.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Differs from PurchaseUpgrade: no resource check or deduction, prices grow by 1.6 or 1.25 a
	/// level instead of 2, and achievements come from playGames IDs rather than ScoreManagerMy.
	/// </summary>
	public void PurchaseUpgradeFree()
	{
		// Same one-way image switch as PurchaseUpgrade.
		if (upgradeNumber + 1 >= GameInformation.information.currentPickaxe)
		{
			upgradeImages.currentUpgradeImage.SetActive(false);
			GameInformation.information.currentPickaxe = upgradeNumber + 1;
			upgradeImages.currentUpgradeImage = upgradeImages.upgradeImages[GameInformation.information.currentPickaxe];
			upgradeImages.currentUpgradeImage.SetActive(true);
		}
		// Runs with no resource or castle-level check and deducts nothing. count is raised even at
		// the cap, since nothing here guards it.
		gameObject.GetComponent<AudioSource>().Play();
		count++;
		GameInformation.information.picksperclick += clickPower;
		GameInformation.information.pickaxeCounts[upgradeNumber] = count;
		// Scales baseCosts by the new count: a base of 100 at new count 2 becomes
		// round(100 * 1.6^2) = 256. Iron, gold and diamond grow by 1.25 instead of 1.6.
		pickcost = Mathf.Round(baseCosts[0] * Mathf.Pow(1.6f, count));
		woodcost = Mathf.Round(baseCosts[1] * Mathf.Pow(1.6f, count));
		stonecost = Mathf.Round(baseCosts[2] * Mathf.Pow(1.6f, count));
		ironcost = Mathf.Round(baseCosts[3] * Mathf.Pow(1.25f, count));
		goldcost = Mathf.Round(baseCosts[4] * Mathf.Pow(1.25f, count));
		diamondcost = Mathf.Round(baseCosts[5] * Mathf.Pow(1.25f, count));
		// Here ReportProgress gets an empty callback, and the banner is enabled right after the
		// call. "Ultimate Pickaxe" again reports on every purchase without touching pickaxeTier.
		if (gameObject.name == "Basic Pickaxe")
		{
			if (GameInformation.information.pickaxeTier < 1)
			{
				GameInformation.information.pickaxeTier = 1;
				Social.ReportProgress(playGames.AchievementIdgottools, 100.0, delegate
				{
				});
				GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
			}
		}
		else if (gameObject.name == "Better Pickaxe")
		{
			if (GameInformation.information.pickaxeTier < 2)
			{
				GameInformation.information.pickaxeTier = 2;
			}
		}
		else if (gameObject.name == "Advanced Pickaxe")
		{
			if (GameInformation.information.pickaxeTier < 3)
			{
				GameInformation.information.pickaxeTier = 3;
				Social.ReportProgress(playGames.AchievementIdgottoolsburn, 100.0, delegate
				{
				});
				GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
			}
		}
		else if (gameObject.name == "Golden Pickaxe")
		{
			if (GameInformation.information.pickaxeTier < 4)
			{
				GameInformation.information.pickaxeTier = 4;
				Social.ReportProgress(playGames.AchievementIdgottoolsgolden, 100.0, delegate
				{
				});
				GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
			}
		}
		else if (gameObject.name == "Ultimate Pickaxe")
		{
			Social.ReportProgress(playGames.AchievementIdgottoolsburnreal, 100.0, delegate
			{
			});
			GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
		}
		// Sets the name through the UpgradeManager component on this GameObject before GetCost and
		// the label refresh use it.
		gameObject.GetComponent<UpgradeManager>().itemName = "Upgrade";
		maincost = null;
		GetCost();
		itemInfo.text = itemName;
		// Disables further purchases through the button once the cap is reached.
		// PurchaseUpgradeFree itself still runs if called directly.
		if (count >= maxCount)
		{
			upgradeFull.SetActive(false);
			disableButton.interactable = false;
		}
	}
}

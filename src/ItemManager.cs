using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

// Script used for setup as well as shop and functionality of auto miner upgrades
public class ItemManager : MonoBehaviour
{
    public PlayGames playGames;
    public Text itemInfo;
    public int itemNr, currentAutominer;
    public Click click;
    public string boughtitem;
    public int currentcastlelvlcost;
    public float energy;
    public float pickcost, woodcost, stonecost, ironcost, goldcost, diamondcost;
    public Text tickValuetxt, castleCosttxt, foodCosttxt, pickCosttxt, woodCosttxt, stoneCosttxt, ironCosttxt, goldCosttxt, diamondCosttxt;
    public int tickValue;
    public int count; // Keeps track of how many auto mine upgrades the player has
    public int maxCount;
    public Button disableButton; // Reference to the tooltip panel activation button
    public string itemName;
    public Color standard;
    public Color affordable;
    public ItemManager[] items;
    public GameObject itemFull;
    public GameObject locked;
    public GameObject miner;
    public GameObject bottomUI;

    /// <summary>
    /// Holds the inspector prices in the fixed order pick, wood, stone, iron, gold, diamond; the
    /// scaled prices are always rebuilt from these, never from the already-scaled fields.
    /// </summary>
    private List<float> baseCosts;

    // Base setup for the item being looked at, some of these values need to be changed in the inspector
    public void StartSetup()
    {
        // Setup reads saved state once, so it must run after GameInformation.information has been
        // loaded.
        currentAutominer = GameInformation.information.currentAutominer; // Retrieves the highest autominer currently held
        // itemNr indexes minerCounts, so it must be a valid index into that saved array.
        count = GameInformation.information.minerCounts[itemNr];
        // Hides the purchase area when the item loads already at its cap, so a full item never
        // shows a price.
        if (count >= maxCount) // If the autominer limit has been reached then disable the ability to purchase these upgrades
            itemFull.SetActive(false);

        itemInfo.text = itemName;
        // The lock is only switched on here; FixedUpdate keeps it in step with castle level and
        // energy after that.
        if (GameInformation.information.currentcastlelvl < currentcastlelvlcost || GameInformation.information.energy < energy) // Does the player qualify for this purchase
            locked.SetActive(true);

        // The inspector prices must be captured before the lines below overwrite the same fields
        // with scaled values. If StartSetup ran twice, the second pass would capture
        // already-scaled prices and scale them again.
        baseCosts = new List<float>();
        baseCosts.Add(pickcost);
        baseCosts.Add(woodcost);
        baseCosts.Add(stonecost);
        baseCosts.Add(ironcost);
        baseCosts.Add(goldcost);
        baseCosts.Add(diamondcost);

        // Price doubles with each upgrade already owned. A base of 50 with 3 owned gives 50 * 2^3
        // = 400; with none owned it stays 50. A base of 0 stays 0, so that resource is hidden by
        // GetCost.
        pickcost = baseCosts[0] * Mathf.Round(Mathf.Pow(2, GameInformation.information.minerCounts[itemNr]));
        woodcost = baseCosts[1] * Mathf.Round(Mathf.Pow(2, GameInformation.information.minerCounts[itemNr]));
        stonecost = baseCosts[2] * Mathf.Round(Mathf.Pow(2, GameInformation.information.minerCounts[itemNr])); // Increases upgrade cost over time
        ironcost = baseCosts[3] * Mathf.Round(Mathf.Pow(2, GameInformation.information.minerCounts[itemNr]));
        goldcost = baseCosts[4] * Mathf.Round(Mathf.Pow(2, GameInformation.information.minerCounts[itemNr]));
        diamondcost = baseCosts[5] * Mathf.Round(Mathf.Pow(2, GameInformation.information.minerCounts[itemNr]));

        // Refreshes the labels so they show the scaled prices rather than the inspector values.
        GetCost();
    }

    // Checks to see if certain conditions are met to be able to buy an item and changes the color of certain things accordingly
    private void FixedUpdate()
    {
        // An item counts as affordable only while below its cap and when every resource, the
        // castle level and the energy needs are met together; this mirrors the check in
        // PurchasedItem.
        if (count <= (maxCount - 1) && GameInformation.information.pick >= pickcost && GameInformation.information.wood >= woodcost && GameInformation.information.stone >= stonecost &&
            GameInformation.information.iron >= ironcost && GameInformation.information.gold >= goldcost && GameInformation.information.diamond >= diamondcost && 
            GameInformation.information.currentcastlelvl >= currentcastlelvlcost && GameInformation.information.energy >= energy)
        {
            // Assigns the colour only when it changes, since this runs every physics step.
            if (gameObject.GetComponent<Image>().color != affordable)
                gameObject.GetComponent<Image>().color = affordable;
        }
        else
        {
            if (gameObject.GetComponent<Image>().color != standard)
                gameObject.GetComponent<Image>().color = standard;
        }

        ColorCosts();

        // Each branch also checks the lock's current state, so SetActive is called only on a real
        // change.
        if (GameInformation.information.energy >= energy && GameInformation.information.currentcastlelvl >= currentcastlelvlcost && locked.activeSelf)
            locked.SetActive(false);
        else if ((GameInformation.information.energy < energy && !locked.activeSelf) || (GameInformation.information.currentcastlelvl < currentcastlelvlcost && !locked.activeSelf))
            locked.SetActive(true);
    }

    /// <summary>
    /// Colours each cost label separately, so the player can see which resource is short. Labels
    /// left unassigned are skipped.
    /// </summary>
    private void ColorCosts()
    {
        if (pickCosttxt != null && pickcost <= GameInformation.information.pick && pickCosttxt.color != affordable)
            pickCosttxt.color = affordable;
        else if (pickCosttxt != null && pickcost > GameInformation.information.pick && pickCosttxt.color != standard)
            pickCosttxt.color = standard;

        if (woodCosttxt != null && woodcost <= GameInformation.information.wood && woodCosttxt.color != affordable)
            woodCosttxt.color = affordable;
        else if (woodCosttxt != null && woodcost > GameInformation.information.wood && woodCosttxt.color != standard)
            woodCosttxt.color = standard;

        if (stoneCosttxt != null && stonecost <= GameInformation.information.stone && stoneCosttxt.color != affordable)
            stoneCosttxt.color = affordable;
        else if (stoneCosttxt != null && stonecost > GameInformation.information.stone && stoneCosttxt.color != standard)
            stoneCosttxt.color = standard;

        if (ironCosttxt != null && ironcost <= GameInformation.information.iron && ironCosttxt.color != affordable)
            ironCosttxt.color = affordable;
        else if (ironCosttxt != null && ironcost > GameInformation.information.iron && ironCosttxt.color != standard)
            ironCosttxt.color = standard;

        if (goldCosttxt != null && goldcost <= GameInformation.information.gold && goldCosttxt.color != affordable)
            goldCosttxt.color = affordable;
        else if (goldCosttxt != null && goldcost > GameInformation.information.gold && goldCosttxt.color != standard)
            goldCosttxt.color = standard;

        if (diamondCosttxt != null && diamondcost <= GameInformation.information.diamond && diamondCosttxt.color != affordable)
            diamondCosttxt.color = affordable;
        else if (diamondCosttxt != null && diamondcost > GameInformation.information.diamond && diamondCosttxt.color != standard)
            diamondCosttxt.color = standard;

        // Castle level and energy are requirements, not spent resources, but they are coloured the
        // same way.
        if (castleCosttxt != null && currentcastlelvlcost <= GameInformation.information.currentcastlelvl && castleCosttxt.color != affordable)
            castleCosttxt.color = affordable;
        else if (castleCosttxt != null && currentcastlelvlcost > GameInformation.information.currentcastlelvl && castleCosttxt.color != standard)
            castleCosttxt.color = standard;

        if (foodCosttxt != null && energy <= GameInformation.information.energy && foodCosttxt.color != affordable)
            foodCosttxt.color = affordable;
        else if (foodCosttxt != null && energy > GameInformation.information.energy && foodCosttxt.color != standard)
            foodCosttxt.color = standard;
    }

    // When the item is purchased certain variables are affected such as the price if the item was not free 
    // and the appropriate miner is activated on the player's castle as a visual aid
    public void PurchasedItem(bool free)
    {
        // A free purchase skips every requirement check but the cap and also skips the deduction
        // below, while still advancing the count and workers.
        if (count < maxCount && (free || (GameInformation.information.pick >= pickcost && GameInformation.information.wood >= woodcost && GameInformation.information.stone >= stonecost && GameInformation.information.iron >= ironcost && GameInformation.information.gold >= goldcost && GameInformation.information.diamond >= diamondcost && GameInformation.information.currentcastlelvl >= currentcastlelvlcost && GameInformation.information.energy >= energy)))
        {
            if (!miner.activeSelf)
                miner.SetActive(true);

            if (!free)
            {
                // Every price has already been checked against its stock, so no balance can go
                // negative here. A zero price leaves that resource unchanged.
                GameInformation.information.wood -= woodcost;
                GameInformation.information.pick -= pickcost;
                GameInformation.information.stone -= stonecost;
                GameInformation.information.iron -= ironcost;
                GameInformation.information.gold -= goldcost;
                GameInformation.information.diamond -= diamondcost;
            }

            // Records this item as the latest autominer held.
            GameInformation.information.currentAutominer = itemNr;
            gameObject.GetComponent<AudioSource>().Play();
            // The local count and the saved minerCounts entry are kept equal. The new count must
            // be saved before the prices below are recalculated, because they read it from
            // minerCounts.
            count++; // Increments the count by 1
            GameInformation.information.minerCounts[itemNr] = count;
            // Each purchase adds one worker, free or not.
            GameInformation.information.workers++;

            // Upgrades auto miner prices
            pickcost = baseCosts[0] * Mathf.Round(Mathf.Pow(2, GameInformation.information.minerCounts[itemNr]));
            // The same doubling as in StartSetup, now using the new count. The next purchase after
            // the first of a base 50 item costs 50 * 2^1 = 100.
            woodcost = baseCosts[1] * Mathf.Round(Mathf.Pow(2, GameInformation.information.minerCounts[itemNr]));
            stonecost = baseCosts[2] * Mathf.Round(Mathf.Pow(2, GameInformation.information.minerCounts[itemNr]));
            ironcost = baseCosts[3] * Mathf.Round(Mathf.Pow(2, GameInformation.information.minerCounts[itemNr]));
            goldcost = baseCosts[4] * Mathf.Round(Mathf.Pow(2, GameInformation.information.minerCounts[itemNr]));
            diamondcost = baseCosts[5] * Mathf.Round(Mathf.Pow(2, GameInformation.information.minerCounts[itemNr]));

            // The first three children of miner are shown as the count reaches 1, 2 and 3; the
            // "UfmAutoMiner" item is excluded from this display. miner must have at least three
            // children for these calls.
            if (count >= 1 && boughtitem != "UfmAutoMiner") // Cascade check to see if the auto miner count has reached a new milestone
                miner.transform.GetChild(0).gameObject.SetActive(true); // Activate the first miner visually on the castle
            if (count >= 2 && boughtitem != "UfmAutoMiner")
                miner.transform.GetChild(1).gameObject.SetActive(true); // Activate the second miner visually on the castle
            if (count >= 3 && boughtitem != "UfmAutoMiner")
                miner.transform.GetChild(2).gameObject.SetActive(true); // Activate the third miner visually on the castle

            // boughtitem must match one of these exact strings, set in the inspector; any other
            // value updates no flag and reports no achievement.
            if (boughtitem == "SmallAutoMiner")
            {
                GameInformation.information.autoMiner = 1;
                // Achievement indices 9 to 12 must exist in ScoreManagerMy.info.achievements. The
                // banner is requested whether or not the report succeeded.
                Social.ReportProgress(ScoreManagerMy.info.achievements[9], 100.0, (bool success) => { GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true); }); // Unlock this achievement on the player's behalf
            }
            if (boughtitem == "MediumAutoMiner")
            {
                GameInformation.information.autoMinerMedium = 1;
                Social.ReportProgress(ScoreManagerMy.info.achievements[10], 100.0, (bool success) => { GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true); }); // Unlock this achievement on the player's behalf
            }
            if (boughtitem == "MediumAdvAutoMiner")
                GameInformation.information.autoMinerMediumAdv = 1;
            if (boughtitem == "GoldenAutoMiner")
                GameInformation.information.autoMinerGolden = 1;
            if (boughtitem == "DiamondAutoMiner")
            {
                GameInformation.information.autoMinerDiamond = 1;
                Social.ReportProgress(ScoreManagerMy.info.achievements[11], 100.0, (bool success) => { GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true); }); // Unlock this achievement on the player's behalf
            }
            if (boughtitem == "DiamondAdvAutoMiner")
                GameInformation.information.autoMinerDiamondAdv = 1;
            if (boughtitem == "UfmAutoMiner")
            {
                GameInformation.information.autoMinerUfm = 1;
                Social.ReportProgress(ScoreManagerMy.info.achievements[12], 100.0, (bool success) => { GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true); }); // Unlock this achievement on the player's behalf
            }

            // Labels are refreshed after the prices change so they show the next purchase price.
            GetCost();
            itemInfo.text = itemName;


            if (count >= maxCount) // If the auto miner limit has been reached then disable the ability to purchase these upgrades
                itemFull.SetActive(false);
        }
        // Runs outside the purchase branch, so the tooltip button is also turned off when a
        // purchase is attempted at or past the cap.
        if (count >= maxCount)
            disableButton.interactable = false;
    }

    /// <summary>
    /// Shows each non-zero requirement and hides the label of any that is zero. A hidden label
    /// stays hidden, even if the value later rises above zero. pickCosttxt and the other cost
    /// labels are used here without a null check, so they must be assigned, unlike in ColorCosts.
    /// </summary>
    public void GetCost()
    {
        if (currentcastlelvlcost > 0)
        {
            // Castle level and energy are written only while their labels are active; the resource
            // prices are written either way.
            if (castleCosttxt.gameObject.activeSelf)
                castleCosttxt.text = currentcastlelvlcost.ToString();
        }
        else
        {
            if (castleCosttxt.gameObject.activeSelf)
                castleCosttxt.gameObject.SetActive(false);
        }

        if (pickcost > 0)
            pickCosttxt.text = CurrencyConverter.Instance.GetCurrencyIntoString(pickcost, false, false).ToString();
        else
        {
            if (pickCosttxt.gameObject.activeSelf)
                pickCosttxt.gameObject.SetActive(false);
        }

        if (woodcost > 0)
            woodCosttxt.text = CurrencyConverter.Instance.GetCurrencyIntoString(woodcost, false, false).ToString();
        else
        {
            if (woodCosttxt.gameObject.activeSelf)
                woodCosttxt.gameObject.SetActive(false);
        }

        if (stonecost > 0)
            stoneCosttxt.text = CurrencyConverter.Instance.GetCurrencyIntoString(stonecost, false, false).ToString();
        else
        {
            if (stoneCosttxt.gameObject.activeSelf)
                stoneCosttxt.gameObject.SetActive(false);
        }

        if (ironcost > 0)
            ironCosttxt.text = CurrencyConverter.Instance.GetCurrencyIntoString(ironcost, false, false).ToString();
        else
        {
            if (ironCosttxt.gameObject.activeSelf)
                ironCosttxt.gameObject.SetActive(false);
        }

        if (goldcost > 0)
            goldCosttxt.text = CurrencyConverter.Instance.GetCurrencyIntoString(goldcost, false, false).ToString();
        else
        {
            if (goldCosttxt.gameObject.activeSelf)
                goldCosttxt.gameObject.SetActive(false);
        }

        if (diamondcost > 0)
            diamondCosttxt.text = CurrencyConverter.Instance.GetCurrencyIntoString(diamondcost, false, false).ToString();
        else
        {
            if (diamondCosttxt.gameObject.activeSelf)
                diamondCosttxt.gameObject.SetActive(false);
        }

        // tickValue is shown in the same currency format as the prices.
        if (tickValue > 0)
            tickValuetxt.text = CurrencyConverter.Instance.GetCurrencyIntoString(tickValue, false, false).ToString();
        else
        {
            if (tickValuetxt.gameObject.activeSelf)
                tickValuetxt.gameObject.SetActive(false);
        }

        if (energy > 0)
        {
            if (foodCosttxt.gameObject.activeSelf)
                foodCosttxt.text = energy.ToString();
        }
        else
        {
            if (foodCosttxt.gameObject.activeSelf)
                foodCosttxt.gameObject.SetActive(false);
        }
    }
}

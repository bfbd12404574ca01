using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

// Script for the water pump tab in the shop
public class ItemManagerWater : MonoBehaviour
{
    public PlayGames playGames;
    public Text itemInfo;
    public ClickWater clickWater;
    public Text pickCosttxt, woodCosttxt, foodCosttxt, tickValuetxt, perClicktxt;
    public float cost;
    /// <summary>
    /// Captured from the inspector cost in StartSetup; cost is always rebuilt from it, so
    /// StartSetup must run once before any purchase.
    /// </summary>
    private float baseCost;
    public int tickValue;
    public float perClick;
    public int basetickValue;
    public int count;
    /// <summary>
    /// The castle pump visuals below assume this cap of 10, the level of the last pump.
    /// </summary>
    public int maxCount = 10; // Maximum limit on amount of water pump upgrades allowed purchase
    public string itemName;
    public Color standard;
    public Color affordable;
    public ItemManagerWater[] wateritems;
    public GameObject itemFull;
    public GameObject locked;
    public GameObject waterpumpObj;
    public float energy;
    public GameObject bottomUI;

    // Base setup for the item being looked at, some of these values need to be changed in the inspector
    public void StartSetup()
    {
        // All water items read one shared saved count, so every pump item prices from the same
        // number of purchases.
        count = GameInformation.information.waterItemCount; // Retrieve how many water pump upgrades the player has purchased so far
        if (count >= maxCount) // If the water pump limit has been reached then disable the ability to purchase more upgrades
            itemFull.SetActive(false);

        // The inspector tickValue becomes the base; calling StartSetup again would double it once
        // more.
        basetickValue = tickValue;
        tickValue = basetickValue * Mathf.RoundToInt(Mathf.Pow(2, count));
        foodCosttxt.text = energy.ToString();

        baseCost = cost;
        // Cost doubles per purchase: base 20 with 4 bought gives 20 * 2^4 = 320. The same amount
        // is charged in both pick and wood.
        cost = baseCost * Mathf.Round(Mathf.Pow(2, count));
        ReloadCostTexts();

        if (GameInformation.information.energy < energy) // Does the player qualify for this purchase
            locked.SetActive(true);

        if (count >= maxCount) // If the maximum count reached disable the chance to purchase more upgrades
            itemFull.SetActive(false);

        // Cascade check to see the amount of water purchases the player has, if so activate the appropriate water pump(s) visually on the castle
        if (count >= 1)
        {
            waterpumpObj.transform.GetChild(0).gameObject.SetActive(true);
        }
        if (count >= 3)
        {
            waterpumpObj.transform.GetChild(1).gameObject.SetActive(true);  
        }
        if (count >= 6)
        {
            waterpumpObj.transform.GetChild(2).gameObject.SetActive(true);
        }
        if (count >= 8)
        {
            waterpumpObj.transform.GetChild(3).gameObject.SetActive(true);
        }
        if (count >= 10)
        {
            waterpumpObj.transform.GetChild(4).gameObject.SetActive(true);
        }
    }

    // Checks to see if certain conditions are met to be able to buy an item and changes the color of certain things accordingly
    private void FixedUpdate()
    {
        // If the cost is less than or equal to the pick amount and wood amount then mark the item as affordable.
        if (count <= (maxCount - 1) && GameInformation.information.pick >= cost && GameInformation.information.wood >= cost && GameInformation.information.energy >= energy)
        {
            if (gameObject.GetComponent<Image>().color != affordable)
                gameObject.GetComponent<Image>().color = affordable;
        }
        else
        {
            if (gameObject.GetComponent<Image>().color != standard)
                gameObject.GetComponent<Image>().color = standard;
        }

        ColorCosts();

        if (GameInformation.information.energy >= energy && locked.activeSelf)
            locked.SetActive(false);
        else if ((GameInformation.information.energy < energy && !locked.activeSelf))
            locked.SetActive(true);
    }

    private void ColorCosts()
    {
        if (pickCosttxt != null && cost <= GameInformation.information.pick && pickCosttxt.color != affordable)
            pickCosttxt.color = affordable;
        else if (pickCosttxt != null && cost > GameInformation.information.pick && pickCosttxt.color != standard)
            pickCosttxt.color = standard;

        if (woodCosttxt != null && cost <= GameInformation.information.wood && woodCosttxt.color != affordable)
            woodCosttxt.color = affordable;
        else if (woodCosttxt != null && cost > GameInformation.information.wood && woodCosttxt.color != standard)
            woodCosttxt.color = standard;

        if (foodCosttxt != null && energy <= GameInformation.information.energy && foodCosttxt.color != affordable)
            foodCosttxt.color = affordable;
        else if (foodCosttxt != null && energy > GameInformation.information.energy && foodCosttxt.color != standard)
            foodCosttxt.color = standard;
    }

    // When the item is purchased certain variables are affected such as the price
    // and the appropriate water pump is activated on the player's castle as a visual aid
    public void PurchasedItem()
    {        
        // The cap is not checked here; once full, the purchase area is hidden instead.
        if (GameInformation.information.pick >= cost && GameInformation.information.wood >= cost && GameInformation.information.energy >= energy)
        {
            GameInformation.information.pick -= cost;
            GameInformation.information.wood -= cost;
            gameObject.GetComponent<AudioSource>().Play();
            // Counts, tick value and cost are all updated from the new count before the labels are
            // reloaded.
            count++;
            GameInformation.information.waterItemCount = count;

            // Base 5 with count 3 gives 5 * 2^3 = 40.
            tickValue = basetickValue * Mathf.RoundToInt(Mathf.Pow(2, count));
            GameInformation.information.waterperclick += GameInformation.information.waterperclick * 2;

            cost = baseCost * Mathf.Round(Mathf.Pow(2, count));

            // Each purchase raises the energy requirement of the next by one.
            energy++;

            if (!waterpumpObj.activeSelf)
                waterpumpObj.SetActive(true);

            // Cascade check to see the amount of water pump upgrades purchased by the player, if so activate the appropriate water pump visually on the castle
            if (count == 1)
            {
                GameInformation.information.workers++;
                waterpumpObj.transform.GetChild(0).gameObject.SetActive(true);
            }
            if (count == 3)
            {
                GameInformation.information.workers++;
                waterpumpObj.transform.GetChild(1).gameObject.SetActive(true);
            }
            if (count == 6)
            {
                GameInformation.information.workers++;
                waterpumpObj.transform.GetChild(2).gameObject.SetActive(true);
            }
            if (count == 8)
            {
                GameInformation.information.workers++;
                waterpumpObj.transform.GetChild(3).gameObject.SetActive(true);
            }
            if (count == 10)
            {
                GameInformation.information.workers++;
                waterpumpObj.transform.GetChild(4).gameObject.SetActive(true);
            }

            itemInfo.text = itemName;
            if (foodCosttxt.gameObject.activeSelf)
                foodCosttxt.text = energy.ToString();

            ReloadCostTexts();

            // The achievement is reported only on the first pump purchase.
            if (count == 1)
                Social.ReportProgress(ScoreManagerMy.info.achievements[8], 100.0, (bool success) => { GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true); }); // Complete this achievement for the player
        }
        if (count >= maxCount) // If the button press has reached the maximum count, disable the chance to purchase more water pump upgrades
            itemFull.SetActive(false);
    }

    // Sets the cost values on the associated text variables
    private void ReloadCostTexts()
    {
        // pick and wood show the same price, because one cost is charged in both.
        pickCosttxt.text = CurrencyConverter.Instance.GetCurrencyIntoString(cost, false, false);
        woodCosttxt.text = CurrencyConverter.Instance.GetCurrencyIntoString(cost, false, false);
        // Shows the gain from the next purchase, not the total. Base 5 at count 2 gives 5 * 2^3 -
        // 5 * 2^2 = 40 - 20 = 20.
        tickValuetxt.text = CurrencyConverter.Instance.GetCurrencyIntoString((basetickValue * Mathf.RoundToInt(Mathf.Pow(2, count + 1))) - tickValue, false, false);
        perClicktxt.text = CurrencyConverter.Instance.GetCurrencyIntoString(GameInformation.information.waterperclick * 2, false, false);
    }
}

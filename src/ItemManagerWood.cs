using UnityEngine;
using UnityEngine.UI;

// Script used for setup as well as shop and functionality of wood harvester upgrades (the twin of ItemManager)
public class ItemManagerWood : MonoBehaviour
{
    public Text itemInfo;
    public int itemNr; // Index of this harvester in GameInformation.harvesterCounts
    public int currentcastlelvlcost;
    public float energy;
    /// <summary>
    /// Inspector prices at zero owned, in the order pick, wood, stone, iron, gold, diamond;
    /// costTexts holds their labels in the same order.
    /// </summary>
    public float[] costs = new float[6];
    public Text[] costTexts = new Text[6];
    public Text tickValuetxt, castleCosttxt, foodCosttxt;
    public int tickValue;
    public int count; // Keeps track of how many of this harvester the player has
    public int maxCount;
    public Button disableButton; // Reference to the tooltip panel activation button
    public string itemName;
    public Color standard;
    public Color affordable;
    public GameObject itemFull;
    public GameObject locked;
    public GameObject harvester; // Visual aid on the castle; its children show the harvesters owned
    float[] baseCosts;

    // Base setup for the item being looked at, run once by SaveUpgrades.Start after the save is loaded
    public void StartSetup()
    {
        count = GameInformation.information.harvesterCounts[itemNr];
        if (count >= maxCount) // If the harvester limit has been reached then disable the ability to purchase more
            itemFull.SetActive(false);
        itemInfo.text = itemName;
        if (GameInformation.information.currentcastlelvl < currentcastlelvlcost || GameInformation.information.energy < energy) // Does the player qualify for this purchase
            locked.SetActive(true);

        baseCosts = (float[])costs.Clone();
        ScaleCosts();
        ShowHarvesters();
    }

    // Price doubles with each harvester already owned: base 50 with 3 owned gives 50 * 2^3 = 400.
    void ScaleCosts()
    {
        for (int i = 0; i < costs.Length; i++)
            costs[i] = baseCosts[i] * Mathf.Round(Mathf.Pow(2, count));
        GetCost();
    }

    // The player's stock in the same order as costs
    float[] Stock()
    {
        GameInformation gameInfo = GameInformation.information;
        return new float[] { gameInfo.pick, gameInfo.wood, gameInfo.stone, gameInfo.iron, gameInfo.gold, gameInfo.diamond };
    }

    bool CanAfford()
    {
        float[] stock = Stock();
        for (int i = 0; i < costs.Length; i++)
            if (stock[i] < costs[i])
                return false;
        return GameInformation.information.currentcastlelvl >= currentcastlelvlcost && GameInformation.information.energy >= energy;
    }

    // Checks to see if certain conditions are met to be able to buy an item and changes the color of certain things accordingly
    private void FixedUpdate()
    {
        Color want = count < maxCount && CanAfford() ? affordable : standard;
        if (GetComponent<Image>().color != want)
            GetComponent<Image>().color = want;

        float[] stock = Stock();
        for (int i = 0; i < costs.Length; i++)
            costTexts[i].color = costs[i] <= stock[i] ? affordable : standard;

        bool qualifies = GameInformation.information.energy >= energy && GameInformation.information.currentcastlelvl >= currentcastlelvlcost;
        if (locked.activeSelf == qualifies)
            locked.SetActive(!qualifies);
    }

    // Buys one harvester: pays the prices, counts it (saved in harvesterCounts), adds a worker and shows it on the castle
    public void PurchasedItem()
    {
        if (count < maxCount && CanAfford())
        {
            GameInformation gameInfo = GameInformation.information;
            gameInfo.pick -= costs[0];
            gameInfo.wood -= costs[1];
            gameInfo.stone -= costs[2];
            gameInfo.iron -= costs[3];
            gameInfo.gold -= costs[4];
            gameInfo.diamond -= costs[5];

            gameInfo.currentHarvester = itemNr; // Records this item as the latest harvester held
            GetComponent<AudioSource>().Play();
            count++;
            gameInfo.harvesterCounts[itemNr] = count;
            gameInfo.workers++;

            ScaleCosts();
            ShowHarvesters();
            itemInfo.text = itemName;
            if (count >= maxCount) // If the harvester limit has been reached then disable the ability to purchase more
                itemFull.SetActive(false);
        }
        if (count >= maxCount)
            disableButton.interactable = false;
    }

    // Activates the harvester on the castle and one child per harvester owned
    void ShowHarvesters()
    {
        if (count < 1)
            return;
        harvester.SetActive(true);
        for (int i = 0; i < count; i++)
            harvester.transform.GetChild(i).gameObject.SetActive(true);
    }

    // Shows each non-zero requirement and hides the label of any that is zero
    void GetCost()
    {
        for (int i = 0; i < costs.Length; i++)
            ShowValue(costTexts[i], costs[i], CurrencyConverter.Instance.GetCurrencyIntoString(costs[i], false, false));
        ShowValue(tickValuetxt, tickValue, CurrencyConverter.Instance.GetCurrencyIntoString(tickValue, false, false));
        ShowValue(castleCosttxt, currentcastlelvlcost, currentcastlelvlcost.ToString());
        ShowValue(foodCosttxt, energy, energy.ToString());
    }

    void ShowValue(Text label, float value, string shown)
    {
        if (value > 0)
            label.text = shown;
        else if (label.gameObject.activeSelf)
            label.gameObject.SetActive(false);
    }
}

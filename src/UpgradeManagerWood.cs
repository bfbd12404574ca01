/*
 * Drives one shop entry that buys a wood-gathering tool upgrade, reading and writing resource
 * totals and per-upgrade purchase counts on the shared GameInformation.information object. Start
 * restores this entry's purchase count from axeCounts, copies the inspector cost values into base
 * costs and scales them by a power of two, then fills the labels through GetCost. Each FixedUpdate
 * recolours the entry and its cost labels by affordability and shows or hides the locked overlay
 * by castle level. PurchaseUpgradeWood, called from the button, spends the resources, raises
 * woodperclick by clickPower, stores the new count and recomputes costs and labels.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UpgradeManagerWood : MonoBehaviour
{
    public UpgradeImages upgradeImages;
    public ClickWood clickWood;
    public Text itemInfo;
    /// <summary>
    /// Castle level required before this entry can be bought; 0 means no requirement and makes
    /// GetCost hide the castle cost label.
    /// </summary>
    public int currentcastlelvlcost=0;
    /// <summary>
    /// The six cost fields hold base costs as set in the inspector until Start copies them into
    /// baseCosts, and afterwards hold the current scaled costs.
    /// </summary>
    public float pickcost;
    public float woodcost;
    public float stonecost;
    public float ironcost;
    public float goldcost;
    public float diamondcost;
    public string maincost;
    /// <summary>
    /// Times this upgrade has been bought, mirrored into
    /// GameInformation.information.axeCounts[upgradeNumber]; once it reaches maxCount the entry is
    /// no longer tinted affordable and the button is disabled.
    /// </summary>
    public int count;
    public Button disableButton;
    public int maxCount = 3;
    /// <summary>
    /// Amount added to woodperclick on each purchase; also shown in clickPowertxt, which is hidden
    /// when this is 0.
    /// </summary>
    public int clickPower;
    public string itemName;
    public Color standard;
    public Color affordable;
    /// <summary>
    /// Index of this upgrade into axeCounts and, plus one, into upgradeImages.woodupgradeImages
    /// when it becomes the current axe.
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
    /// Unscaled costs in the fixed order pick, wood, stone, iron, gold, diamond, filled once in
    /// Start and read by every later cost recalculation.
    /// </summary>
    List<float> baseCosts;

    void Start()
    {

        // Restores the saved purchase count; if the entry is already maxed the button is disabled
        // and upgradeFull hidden, as PurchaseUpgradeWood does after the last purchase.
        count = GameInformation.information.axeCounts[upgradeNumber];

        if (count >= maxCount)
        {
            disableButton.interactable = false;
            upgradeFull.SetActive(false);
        }
        // The base costs have to be captured before the fields are overwritten below, otherwise
        // each recalculation would scale an already scaled value.
        baseCosts = new List<float>();
        baseCosts.Add(pickcost);
        baseCosts.Add(woodcost);
        baseCosts.Add(stonecost);
        baseCosts.Add(ironcost);
        baseCosts.Add(goldcost);
        baseCosts.Add(diamondcost);

        // Each cost is its base times 2 to the power of the purchase count: a wood base of 10 with
        // 2 purchases gives 10 × 4 = 40, and 80 after the next purchase; Mathf.Round only trims
        // float error from Pow.
        pickcost =  baseCosts[0] * Mathf.Round(Mathf.Pow(2, GameInformation.information.axeCounts[upgradeNumber]));
        woodcost =  baseCosts[1] * Mathf.Round(Mathf.Pow(2, GameInformation.information.axeCounts[upgradeNumber]));
        stonecost = baseCosts[2] * Mathf.Round(Mathf.Pow(2, GameInformation.information.axeCounts[upgradeNumber]));
        ironcost =  baseCosts[3] * Mathf.Round(Mathf.Pow(2, GameInformation.information.axeCounts[upgradeNumber]));
        goldcost = baseCosts[4] * Mathf.Round(Mathf.Pow(2, GameInformation.information.axeCounts[upgradeNumber]));
        diamondcost = baseCosts[5] * Mathf.Round(Mathf.Pow(2, GameInformation.information.axeCounts[upgradeNumber]));
        GetCost();

        // Once bought at least once, the entry's title becomes "Upgrade" instead of the inspector
        // item name.
        if (count >= 1)
        {
            gameObject.GetComponent<UpgradeManagerWood>().itemName = "Upgrade";
        }
        itemInfo.text = itemName;

        // Shows the locked overlay at start when the castle level is too low; FixedUpdate keeps it
        // in step afterwards.
        if (GameInformation.information.currentcastlelvl < currentcastlelvlcost)
        {
            locked.SetActive(true);
        }

    }

    /// <summary>
    /// Re-evaluated every physics step because resources and castle level change elsewhere; each
    /// colour is only assigned when it differs from the current one.
    /// </summary>
    private void FixedUpdate()
    {       
        // The entry counts as affordable only while fewer than maxCount purchases exist, every
        // resource is at least its cost and the castle level meets the requirement; a cost of 0 is
        // always met.
        if (count <= maxCount - 1 && GameInformation.information.pick >= pickcost && GameInformation.information.wood >= woodcost && 
            GameInformation.information.stone >= stonecost && GameInformation.information.iron >= ironcost 
            && GameInformation.information.gold >= goldcost && GameInformation.information.diamond >= diamondcost 
            && GameInformation.information.currentcastlelvl >= currentcastlelvlcost)
        {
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

        // Hides the locked overlay as soon as the castle level reaches the requirement and shows
        // it again if the level is below it.
        if (GameInformation.information.currentcastlelvl >= currentcastlelvlcost && locked.activeSelf == true)
        {
            locked.SetActive(false);
        }
        else if (GameInformation.information.currentcastlelvl < currentcastlelvlcost && locked.activeSelf == false)
        {
            locked.SetActive(true);
        }
    }
    /// <summary>
    /// Tints each cost label on its own, affordable when the player holds at least that amount and
    /// standard otherwise; a null label is skipped. Unlike the background tint, this ignores
    /// maxCount and the castle level.
    /// </summary>
    void ColorCosts()
    {
        if (pickCosttxt != null && pickcost <= GameInformation.information.pick)
        {
            if (pickCosttxt.color != affordable)
            {
                pickCosttxt.color = affordable;
            }
        }
        else if (pickCosttxt != null && pickcost > GameInformation.information.pick)
        {
            if (pickCosttxt.color != standard)
            {
                pickCosttxt.color = standard;
            }
        }
        if (woodCosttxt != null && woodcost <= GameInformation.information.wood)
        {
            if (woodCosttxt.color != affordable)
            {
                woodCosttxt.color = affordable;
            }
        }
        else if (woodCosttxt != null && woodcost > GameInformation.information.wood)
        {
            if (woodCosttxt.color != standard)
            {
                woodCosttxt.color = standard;
            }
        }
        if (stoneCosttxt != null && stonecost <= GameInformation.information.stone)
        {
            if (stoneCosttxt.color != affordable)
            {
                stoneCosttxt.color = affordable;
            }
        }
        else if (stoneCosttxt != null && stonecost > GameInformation.information.stone)
        {
            if (stoneCosttxt.color != standard)
            {
                stoneCosttxt.color = standard;
            }
        }
        if (ironCosttxt != null && ironcost <= GameInformation.information.iron)
        {
            if (ironCosttxt.color != affordable)
            {
                ironCosttxt.color = affordable;
            }
        }
        else if (ironCosttxt != null && ironcost > GameInformation.information.iron)
        {
            if (ironCosttxt.color != standard)
            {
                ironCosttxt.color = standard;
            }
        }
        if (goldCosttxt != null && goldcost <= GameInformation.information.gold)
        {
            if (goldCosttxt.color != affordable)
            {
                goldCosttxt.color = affordable;
            }
        }
        else if (goldCosttxt != null && goldcost > GameInformation.information.gold)
        {
            if (goldCosttxt.color != standard)
            {
                goldCosttxt.color = standard;
            }
        }
        if (diamondCosttxt != null && diamondcost <= GameInformation.information.diamond)
        {
            if (diamondCosttxt.color != affordable)
            {
                diamondCosttxt.color = affordable;
            }
        }
        else if (diamondCosttxt != null && diamondcost > GameInformation.information.diamond)
        {
            if (diamondCosttxt.color != standard)
            {
                diamondCosttxt.color = standard;
            }
        }
    }

    /// <summary>
    /// Buys one level only when every resource covers its cost and the castle level is high enough;
    /// otherwise only the maxCount check at the end runs.
    /// </summary>
    public void PurchaseUpgradeWood()
    {        
        if ((GameInformation.information.pick >= pickcost) && (GameInformation.information.wood >= woodcost) && (GameInformation.information.stone >= stonecost) && (GameInformation.information.iron >= ironcost)
            && (GameInformation.information.gold >= goldcost) && (GameInformation.information.diamond >= diamondcost) && (GameInformation.information.currentcastlelvl >= currentcastlelvlcost))            
        {
            // The current axe image only changes when this upgrade is at or above the current axe,
            // so buying a lower tier keeps the higher image; currentAxe becomes upgradeNumber + 1
            // and that index picks the new image.
            if (upgradeNumber >= GameInformation.information.currentAxe)
            {
                upgradeImages.currentWoodUpgradeImage.SetActive(false);
                GameInformation.information.currentAxe = upgradeNumber + 1;
                upgradeImages.currentWoodUpgradeImage = upgradeImages.woodupgradeImages[GameInformation.information.currentAxe];
                upgradeImages.currentWoodUpgradeImage.SetActive(true);
            }
            itemName = "Upgrade";
            GetComponent<AudioSource>().Play();
            // Costs are subtracted before count changes, so the player pays the price that was
            // displayed.
            GameInformation.information.wood -= woodcost;
            GameInformation.information.pick -= pickcost;
            GameInformation.information.stone -= stonecost;
            GameInformation.information.iron -= ironcost;
            GameInformation.information.gold -= goldcost;
            GameInformation.information.diamond -= diamondcost;
            count++;
            GameInformation.information.woodperclick += clickPower;
            // The new count is stored before the recalculation below, which reads it back from
            // axeCounts and so doubles each cost.
            GameInformation.information.axeCounts[upgradeNumber] = count;
            pickcost = baseCosts[0] * Mathf.Round(Mathf.Pow(2, GameInformation.information.axeCounts[upgradeNumber]));
            woodcost = baseCosts[1] * Mathf.Round(Mathf.Pow(2, GameInformation.information.axeCounts[upgradeNumber]));
            stonecost = baseCosts[2] * Mathf.Round(Mathf.Pow(2, GameInformation.information.axeCounts[upgradeNumber]));
            ironcost = baseCosts[3] * Mathf.Round(Mathf.Pow(2, GameInformation.information.axeCounts[upgradeNumber]));
            goldcost = baseCosts[4] * Mathf.Round(Mathf.Pow(2, GameInformation.information.axeCounts[upgradeNumber]));
            diamondcost = baseCosts[5] * Mathf.Round(Mathf.Pow(2, GameInformation.information.axeCounts[upgradeNumber]));
            maincost = null;
            // Refreshes the cost labels with the doubled values.
            GetCost();
            itemInfo.text = itemName;
            SwordManagerMy.info.CheckSword();
            if(count >= maxCount)
            {
                upgradeFull.SetActive(false);
            }
        }
        
        // Runs whether or not the purchase went through, disabling the button once the count
        // reaches maxCount.
        if (count >= maxCount)
        {
            disableButton.interactable = false;
            
        }
    }
    /// <summary>
    /// Writes the current costs and clickPower into their labels through CurrencyConverter and
    /// hides any label whose value is 0 or less; nothing here shows a label again, so a hidden
    /// label stays hidden.
    /// </summary>
    public void GetCost()
    {
        // The castle label is only updated while it is active.
        if (currentcastlelvlcost > 0)
        {
            if (castleCosttxt.gameObject.activeSelf)
            {
                castleCosttxt.text = currentcastlelvlcost.ToString();
            }
        }
        else
        {
            if (castleCosttxt.gameObject.activeSelf)
            {
                castleCosttxt.gameObject.SetActive(false);
            }
        }

        if (pickcost > 0)
        {
            pickCosttxt.text = CurrencyConverter.Instance.GetCurrencyIntoString(pickcost,false,false).ToString();
        }
        else
        {
            if(pickCosttxt.gameObject.activeSelf)
            {
                pickCosttxt.gameObject.SetActive(false);
            }
        }

        if (woodcost > 0)
        {
            woodCosttxt.text = CurrencyConverter.Instance.GetCurrencyIntoString(woodcost, false, false).ToString();
        }
        else
        {
            if (woodCosttxt.gameObject.activeSelf)
            {
                woodCosttxt.gameObject.SetActive(false);
            }
        }

        if (stonecost > 0)
        {
            stoneCosttxt.text = CurrencyConverter.Instance.GetCurrencyIntoString(stonecost, false, false).ToString();
        }
        else
        {
            if (stoneCosttxt.gameObject.activeSelf)
            {
                stoneCosttxt.gameObject.SetActive(false);
            }
        }

        if (ironcost > 0)
        {
            ironCosttxt.text = CurrencyConverter.Instance.GetCurrencyIntoString(ironcost, false, false).ToString();
        }
        else
        {
            if (ironCosttxt.gameObject.activeSelf)
            {
                ironCosttxt.gameObject.SetActive(false);
            }
        }

        if (goldcost > 0)
        {
            goldCosttxt.text = CurrencyConverter.Instance.GetCurrencyIntoString(goldcost, false, false).ToString();
        }
        else
        {
            if (goldCosttxt.gameObject.activeSelf)
            {
                goldCosttxt.gameObject.SetActive(false);
            }
        }

        if (diamondcost > 0)
        {
            diamondCosttxt.text = CurrencyConverter.Instance.GetCurrencyIntoString(diamondcost, false, false).ToString();
        }
        else
        {
            if (diamondCosttxt.gameObject.activeSelf)
            {
                diamondCosttxt.gameObject.SetActive(false);
            }
        }

        
        if (clickPower > 0)
        {
              clickPowertxt.text = CurrencyConverter.Instance.GetCurrencyIntoString(clickPower,false,false).ToString();
        }
        else
        {
            if (clickPowertxt.gameObject.activeSelf)
            {
                clickPowertxt.gameObject.SetActive(false);
            }
        }
    }        
}

using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class WaterPerSec : MonoBehaviour
{
    public Text wapsDisplay;
    public ClickWater clickWater;
    public ItemManagerWater[] items;
    public GameObject waterpumpImage;
    float getWater;
    int thisTick;
    void Start()
    {
       
        StartCoroutine(AutoTick());
        if(GameInformation.information.waterItemCount > 0)
        {
            waterpumpImage.SetActive(true);
        }
    }
    void FixedUpdate()
    {
        wapsDisplay.text = CurrencyConverter.Instance.GetCurrencyIntoString(GetWaterPerSec(),true,false);
    }
    /// <summary>
    /// Each owned item adds (tick + floor(tick * overCharge * 0.1)) * clamp(floor(energy), 1, 20).
    /// For example, tick 10 and overCharge 3 give 13. Energy 0.5 gives 13 and energy 25 gives 260.
    /// An item's count beyond 1 does not multiply its value.
    /// </summary>
    public int GetWaterPerSec()
    {
        int waterbonus = 0;
        // Repeat for each resource
        foreach (ItemManagerWater item in items)
        {
            // Only process the resource further if the player has at least 1 of it
            if (item.count >= 1)
            {
                // Get the value of this resource
                thisTick = item.tickValue;
                // Add the overcharge bonus and multiply by the clamped energy
                waterbonus = waterbonus + ((thisTick + Mathf.FloorToInt(thisTick * (AvatarInformation.information.overCharge * 0.1f))) * Mathf.Clamp(Mathf.FloorToInt(GameInformation.information.energy), 1, 20));
            }
        }

        return waterbonus;
    }

    public void AutoWaterPerSec()
    {
        getWater = GetWaterPerSec();
        GameInformation.information.water += getWater;
        if (getWater > 0)
        {
            clickWater.CreateFloatingRes(0,1);
        }
    }
    /// <summary>
    /// The first payout happens immediately at Start, and later ones follow every second.
    /// </summary>
    IEnumerator AutoTick()
    {
        while (true)
        {
            AutoWaterPerSec();
            yield return new WaitForSeconds(1.0f);
        }
    }
}

/*
 * Copies the resource amount strings from the shared game state into their text fields on every
 * physics tick.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowResAmounts : MonoBehaviour {

    public Text pickDisplay;
    public Text goldDisplay;
    public Text woodDisplay;
    public Text waterDisplay;
    public Text stoneDisplay;
    public Text diamondDisplay;
    public Text ironDisplay;
    public Text goldCoinsDisplay;
    void FixedUpdate()
    {
        pickDisplay.text = GameInformation.information.pickAmount;
        goldDisplay.text = GameInformation.information.goldAmount;
        woodDisplay.text = GameInformation.information.woodAmount;
        waterDisplay.text = GameInformation.information.waterAmount;
        stoneDisplay.text = GameInformation.information.stoneAmount;
        ironDisplay.text = GameInformation.information.ironAmount;
        diamondDisplay.text = GameInformation.information.diamondAmount;
        // Unlike the other fields, gold coins are formatted by CurrencyConverter; the two false
        // flags are passed through unchanged.
        goldCoinsDisplay.text = CurrencyConverter.instance.GetCurrencyIntoString(GameInformation.information.goldCoins, false,false);
    }
}

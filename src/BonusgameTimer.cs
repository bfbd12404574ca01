/*
 * Runs the bonus game's countdown and then pays out. Start resets the shared timer on
 * GameInformation to 20 and launches the Timer coroutine, which lowers it each second and shows it
 * on this object's Text. When it reaches zero, the accumulated prize totals are written to the
 * result labels, then zeroed and saved, and a second coroutine opens the win panel two seconds
 * later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BonusgameTimer : MonoBehaviour
{
    public StoneBonusGame stoneBonusGame;

    public GameObject winPanel;

    public Text picks, wood, water, stone, iron, gold, diamonds;
    // Use this for initialization
    void Start ()
    {
        // The timer is stored on the shared GameInformation object, so it is reset to 20 on every
        // Start.
        GameInformation.information.bonusgametimer = 20;
        StartCoroutine("Timer");
	}

    IEnumerator Timer()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            GameInformation.information.bonusgametimer -= 1;
            GetComponent<Text>().text = "Seconds to go : " + GameInformation.information.bonusgametimer;

            if (GameInformation.information.bonusgametimer <= 0)
            {
                StartCoroutine("OpenWinPanel");

                // Labels are filled before the prize fields are zeroed below; in the other order
                // every resource would show zero.
                picks.text = CurrencyConverter.Instance.GetCurrencyIntoString(GameInformation.information.pickprize, false, false);
                wood.text = CurrencyConverter.Instance.GetCurrencyIntoString(GameInformation.information.woodprize, false, false);
                water.text = CurrencyConverter.Instance.GetCurrencyIntoString(GameInformation.information.waterprize, false, false);
                stone.text = CurrencyConverter.Instance.GetCurrencyIntoString(GameInformation.information.stoneprize, false, false);
                iron.text = CurrencyConverter.Instance.GetCurrencyIntoString(GameInformation.information.ironprize, false, false);
                gold.text = CurrencyConverter.Instance.GetCurrencyIntoString(GameInformation.information.goldprize, false, false);
                diamonds.text = CurrencyConverter.Instance.GetCurrencyIntoString(GameInformation.information.diamondprize, false, false);

                GameInformation.information.pickprize = 0;
                GameInformation.information.woodprize = 0;
                GameInformation.information.waterprize = 0;
                GameInformation.information.stoneprize = 0;
                GameInformation.information.ironprize = 0;
                GameInformation.information.goldprize = 0;
                GameInformation.information.diamondprize = 0;
                GameInformation.information.Save();
                // Uses the same string name the coroutine was started with, which ends this loop
                // so the payout runs once.
                StopCoroutine("Timer");
            }
        }
    }

    IEnumerator OpenWinPanel()
    {
        // The panel opens two seconds after the timer reaches zero, after the labels have already
        // been filled.
        yield return new WaitForSeconds(2f);
        winPanel.SetActive(true);
        StopCoroutine("OpenWinPanel");
    }
}

/*
 * Fills four prize labels from the current pick and wood stock, full and halved, then picks one of
 * them at random as the prize.
 */
using UnityEngine;
using UnityEngine.UI;
public class Shuffle : MonoBehaviour {
    public string prize;

    public Text picks;
    public Text halfpicks;
    public Text wood;
    public Text halfwood;

    int ipicks = 1;
    int ihalfpicks = 2;
    int iwood = 3;
    int ihalfwood = 4;
    
    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ShowPrize()
    {

    }

    public void ShufflePrize()
    {
        picks.text = GameInformation.information.pick.ToString() + " Picks";
        halfpicks.text = (Mathf.RoundToInt(GameInformation.information.pick / 2)).ToString() + " Picks";
        wood.text = GameInformation.information.wood.ToString() + " Wood";
        halfwood.text = (Mathf.RoundToInt(GameInformation.information.wood / 2)).ToString() + " Wood";

        // With integer arguments Random.Range leaves out the upper bound, so prizeNum is 1 to 4.
        // Each value selects one of the four labels in order.
        int prizeNum = Random.Range(1, 5);
        if (prizeNum == 1)
        {
            prize = picks.text;
        }
        if (prizeNum == 2)
        {
            prize = halfpicks.text;
        }
        if (prizeNum == 3)
        {
            prize = wood.text;
        }
        if (prizeNum == 4)
        {
            prize = halfwood.text;
        }

        ShowPrize();
    }
}

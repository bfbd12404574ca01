/*
 * Builds the multiplayer star-prize list each time the panel is enabled and lets the player claim
 * experience prizes with stars earned in multiplayer. SetupPanel walks the children of butHolder
 * in order and gives child i a star cost and an XP prize. It stores these in costs and prizes, so
 * ClaimPrize depends on SetupPanel having run first. Claimed child indices are kept in
 * AvatarInformation.information.multiplayerPrizesAquired, and SetupPanel hides those buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MultiplayerPrizePanel : MonoBehaviour
{

    public AvatarButton avatarBut;
    public Text curStarsTxt;

    public Transform butHolder;

    /// <summary>
    /// Star count read when the panel was set up. It is shown in curStarsTxt and decides which
    /// buttons stay locked.
    /// </summary>
    private int curStars;

    public List<int> costs;
    public List<int> prizes;

    public GameObject floaterPrefab;

    void OnEnable()
    {
        SetupPanel();
    }

    void SetupPanel()
    {
        curStars = AvatarInformation.information.avatarIDstarsMultiplayer;
        curStarsTxt.text = curStars.ToString();

        // Replaces a null or empty list with a new list, so the Contains and Add calls below
        // always have a list to work on.
        if (AvatarInformation.information.multiplayerPrizesAquired == null || AvatarInformation.information.multiplayerPrizesAquired.Count <= 0)
            AvatarInformation.information.multiplayerPrizesAquired = new List<int>();

        costs = new List<int>();
        prizes = new List<int>();

        // Cost of the first button. Each later cost comes from the formula at the end of the loop.
        int amount = 9;
        for (int i = 0; i < butHolder.childCount; i++)
        {
            // The second child of each button acts as a lock overlay, and its nested text shows
            // the cost. The third child shows the XP prize, which is always 25 times the cost.
            if (curStars >= amount)
                butHolder.GetChild(i).GetChild(1).gameObject.SetActive(false);
            else
            {
                butHolder.GetChild(i).GetChild(1).gameObject.SetActive(true);
                butHolder.GetChild(i).GetChild(1).GetChild(0).GetChild(0).GetComponent<Text>().text = amount.ToString();
            }

            butHolder.GetChild(i).GetChild(2).GetComponent<Text>().text = "+ " + CurrencyConverter.instance.GetCurrencyIntoString((amount * 25)) + " XP";

            costs.Add(amount);
            prizes.Add(amount * 25);

            // Cost for the next button, floor((i+1)*9)^1.2): after i=0 it is floor(9^1.2)=13
            // (prize 325), and after i=1 it is floor(18^1.2)=32 (prize 800).
            amount = Mathf.FloorToInt(Mathf.Pow((float)(i + 1) * 9, 1.2f));

            if (AvatarInformation.information.multiplayerPrizesAquired.Contains(i))
                butHolder.GetChild(i).gameObject.SetActive(false);
        }
    }

    public void ClaimPrize(int but)
    {
        // Checks the live star total rather than curStars, and ignores an index that is already
        // recorded, so each prize can be paid once.
        if (AvatarInformation.information.avatarIDstarsMultiplayer >= costs[but] && !AvatarInformation.information.multiplayerPrizesAquired.Contains(but))
        {
            avatarBut.ExperienceGained(prizes[but]);
            AvatarInformation.information.multiplayerPrizesAquired.Add(but);

            InfoPanel.info.ThrowStars(butHolder.GetChild(but).position, 10);

            GameObject newFloater = Instantiate(floaterPrefab, butHolder.GetChild(but).position, Quaternion.identity);
            // The floater is parented under the panel and its scale is reset to one, so its size
            // does not depend on the scale it took on when it was parented.
            newFloater.transform.SetParent(transform);
            newFloater.transform.localScale = Vector3.one;
            newFloater.GetComponent<Text>().text = "+ " + prizes[but] + " XP";
            newFloater.GetComponent<ResourceYielded>().risingSpeed = 1;
            newFloater.GetComponent<ResourceYielded>().lifeSpan = 3;

            butHolder.GetChild(but).gameObject.SetActive(false);
        }
    }

    public void ClosePanel()
    {
        GetComponent<PanelEnlarge>().ClosePanel();
    }
}

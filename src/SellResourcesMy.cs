/*
 * Converts the seven stockpiled resources into currency at a rate that doubles with each castle
 * level, and drives the sell panel that shows those rates. SellResources does the trade for one
 * resource index, then spawns a floating reward object and refreshes the panel through
 * CheckSelling. While the info panel is open, a coroutine re-runs CheckSelling every 0.1 s so the
 * labels and per-resource icons follow the stock. StartEndGame switches to a mode that sells
 * everything every 0.1 s and merges each pass into one floater. The singleton in info is set in
 * Awake, so other scripts must not use it earlier.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SellResourcesMy : MonoBehaviour {
    
    public static SellResourcesMy info;
    public GameObject buttonHolder;
    public GameObject valuePanel;
    public GameObject floaterPrefab;
    public Sprite[] canSellImg;
    /// <summary>
    /// Recomputed before every sale and panel refresh, so any value set in the Inspector is
    /// overwritten at the first use.
    /// </summary>
    public int sellMultiplier = 10000;
    /// <summary>
    /// Handles to the running coroutines, kept so a restart can stop the old loop instead of
    /// running two at once.
    /// </summary>
    Coroutine CheckingSell = null;
    Coroutine EndGameR = null;
    /// <summary>
    /// Running total of one end-game pass over the seven resources, flushed when index 6 is sold.
    /// </summary>
    int allYield;
    bool ending;
    void Awake()
    {
        info = this;
    }

    /// <summary>
    /// Stops any earlier end-game loop before starting a new one, so repeated calls keep a single
    /// loop. The ending flag is never cleared here, so merged floaters stay on from then on.
    /// </summary>
    public void StartEndGame()
    {
        ending = true;
        if (EndGameR != null)
        {
            StopCoroutine(EndGameR);
            EndGameR = null;
        }
        EndGameR = StartCoroutine(EndGame());
    }


    /// <summary>
    /// Each pass sells indices 0 to 6 in order, and index 6 is last, which SellResources needs to
    /// flush the merged total once per pass. The loop runs until the coroutine is stopped or the
    /// object is disabled.
    /// </summary>
    IEnumerator EndGame()
    {
        while (true)
        {
            for (int i = 0; i < 7; i++)
            {
                SellResources(i);
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    IEnumerator CheckCanSell()
    {
        while (true)
        {
            CheckSelling();
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Units needed per coin are sellMultiplier / resourceValues[res], and the stock loses only
    /// whole batches. Example: castle level 2 gives 50 * 4 = 200; with resourceValues[1] = 20 that
    /// is 10 wood per coin, so 35 wood yields 3 and leaves 5. The stock &gt; 0 check is part of
    /// each branch's condition, so an empty resource or an index outside 0 to 6 leaves yield at 0.
    /// </summary>
    public void SellResources(int res)
    {
        int yield = 0;
        sellMultiplier = 50 * Mathf.FloorToInt(Mathf.Pow(2, GameInformation.information.currentcastlelvl));

        
        if (res == 0 && GameInformation.information.pick > 0)
        {
            yield = Mathf.FloorToInt(GameInformation.information.pick / (sellMultiplier / GameInformation.information.resourceValues[0]));
            GameInformation.information.pick -= yield * (sellMultiplier / GameInformation.information.resourceValues[0]);            
        }
        else if (res == 1 && GameInformation.information.wood > 0)
        {
            yield = Mathf.FloorToInt(GameInformation.information.wood / (sellMultiplier / GameInformation.information.resourceValues[1]));
            GameInformation.information.wood -= yield * (sellMultiplier / GameInformation.information.resourceValues[1]);
        }
        else if (res == 2 && GameInformation.information.water > 0)
        {
            yield = Mathf.FloorToInt(GameInformation.information.water / (sellMultiplier / GameInformation.information.resourceValues[2]));
            GameInformation.information.water -= yield * (sellMultiplier / GameInformation.information.resourceValues[2]);
        }
        else if (res == 3 && GameInformation.information.stone > 0)
        {
            yield = Mathf.FloorToInt(GameInformation.information.stone / (sellMultiplier / GameInformation.information.resourceValues[3]));
            GameInformation.information.stone -= yield * (sellMultiplier / GameInformation.information.resourceValues[3]);
        }
        else if (res == 4 && GameInformation.information.iron > 0)
        {
            yield = Mathf.FloorToInt(GameInformation.information.iron / (sellMultiplier / GameInformation.information.resourceValues[4]));
            GameInformation.information.iron -= yield * (sellMultiplier / GameInformation.information.resourceValues[4]);
        }
        else if(res == 5 && GameInformation.information.gold > 0)
        {
            yield = Mathf.FloorToInt(GameInformation.information.gold / (sellMultiplier / GameInformation.information.resourceValues[5]));
            GameInformation.information.gold -= yield * (sellMultiplier / GameInformation.information.resourceValues[5]);
        }
        else if (res == 6 && GameInformation.information.diamond > 0)
        {
            yield = Mathf.FloorToInt(GameInformation.information.diamond / (sellMultiplier / GameInformation.information.resourceValues[6]));
            GameInformation.information.diamond -= yield * (sellMultiplier / GameInformation.information.resourceValues[6]);
        }

        // In end-game mode the yields of all seven calls are added up, and one floater carries the
        // sum when the diamond sale closes the pass. Otherwise each sale that produced anything
        // gets its own floater.
        if (ending)
        {
            allYield += yield;
            if (res == 6 && allYield > 0)
            {
                CreateFloater(res, allYield);
                allYield = 0;
            }
        }
        else
        {
            if (yield > 0)
            {
                CreateFloater(res, yield);
            }
        }

        // Refreshes the labels and icons right away so the panel shows the new stock without
        // waiting for the polling coroutine.
        CheckSelling();
    }

    /// <summary>
    /// Toggles the sell button group through InfoPanel, based on whether it is currently active.
    /// </summary>
    public void OpenPanel()
    {
        if (buttonHolder.activeSelf)
        {
            InfoPanel.info.ClosePanels(buttonHolder);
        }
        else
        {
            InfoPanel.info.OpenPanels(buttonHolder);
        }
    }

    /// <summary>
    /// Hides the button group and all other game-page panels, then restarts the polling coroutine.
    /// The labels are written once here, from the sellMultiplier left by the last sale or refresh,
    /// before the panel opens.
    /// </summary>
    public void OpenInfoPanel()
    {
        ClosePanel();
        PanelManagerGamePage.info.ClosePanelsExcept(valuePanel);

        if (CheckingSell != null)
        {
            StopCoroutine(CheckingSell);
            CheckingSell = null;
        }
        CheckingSell = StartCoroutine(CheckCanSell());

        for (int i = 0; i < valuePanel.transform.GetChild(0).GetChild(0).childCount; i++)
        {
            valuePanel.transform.GetChild(0).GetChild(0).GetChild(i).GetComponent<Text>().text = Mathf.Clamp(Mathf.FloorToInt(sellMultiplier / GameInformation.information.resourceValues[i]), 1, int.MaxValue).ToString() + "  =  1";
        }
        InfoPanel.info.OpenPanels(valuePanel);
    }

    public void ClosePanel()
    {
        InfoPanel.info.ClosePanels(buttonHolder);
    }
    /// <summary>
    /// Polling stops before the panel closes, so CheckSelling no longer writes to a hidden panel.
    /// </summary>
    public void CloseInfoPanel()
    {
        if (CheckingSell != null)
        {
            StopCoroutine(CheckingSell);
            CheckingSell = null;
        }
        InfoPanel.info.ClosePanels(valuePanel);
    }

    /// <summary>
    /// The floater is placed under the nearest parent Canvas at a fixed local x of -340 and starts
    /// at zero scale. Its MinigameOreMy is set to hand over yieldAmount directly, with maxSize 1.
    /// </summary>
    void CreateFloater(int posNum, int yield)
    {
        GameObject item = Instantiate(floaterPrefab, Vector3.zero, Quaternion.identity);
        item.transform.SetParent(GetComponentInParent<Canvas>().transform, false);
        item.transform.localPosition = new Vector3((-340), 0, 0);
        item.transform.localScale = Vector3.zero;
        item.GetComponent<MinigameOreMy>().justGive = true;
        item.GetComponent<MinigameOreMy>().yieldAmount = yield;
        item.GetComponent<MinigameOreMy>().maxSize = 1;
    }

    /// <summary>
    /// Expects valuePanel's first child to hold two groups. Group 0 holds one Text per resource,
    /// indexed the same as resourceValues, so it must not have more children than that array has
    /// entries. Group 1 holds one Image per resource in the order pick, wood, water, stone, iron,
    /// gold, diamond.
    /// </summary>
    void CheckSelling()
    {
        sellMultiplier = 50 * Mathf.FloorToInt(Mathf.Pow(2, GameInformation.information.currentcastlelvl));

        for (int i = 0; i < valuePanel.transform.GetChild(0).GetChild(0).childCount; i++)
        {
            // Each label reads "N  =  1", meaning N units for one coin. N is clamped to at least
            // 1, so a resource worth more than sellMultiplier still shows 1.
            valuePanel.transform.GetChild(0).GetChild(0).GetChild(i).GetComponent<Text>().text = Mathf.Clamp(Mathf.FloorToInt(sellMultiplier / GameInformation.information.resourceValues[i]), 1, int.MaxValue).ToString() + "  =  1";
        }

        //pick
        if (GameInformation.information.pick >= (sellMultiplier / GameInformation.information.resourceValues[0]))
        {
            // canSellImg[1] marks a resource whose stock covers at least one batch; canSellImg[0]
            // marks one that does not.
            valuePanel.transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<Image>().sprite = canSellImg[1];
        }
        else
        {
            valuePanel.transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<Image>().sprite = canSellImg[0];
        }
        //wood
        if (GameInformation.information.wood >= (sellMultiplier / GameInformation.information.resourceValues[1]))
        {
            valuePanel.transform.GetChild(0).GetChild(1).GetChild(1).GetComponent<Image>().sprite = canSellImg[1];
        }
        else
        {
            valuePanel.transform.GetChild(0).GetChild(1).GetChild(1).GetComponent<Image>().sprite = canSellImg[0];
        }

        //water
        if (GameInformation.information.water >= (sellMultiplier / GameInformation.information.resourceValues[2]))
        {
            valuePanel.transform.GetChild(0).GetChild(1).GetChild(2).GetComponent<Image>().sprite = canSellImg[1];
        }
        else
        {
            valuePanel.transform.GetChild(0).GetChild(1).GetChild(2).GetComponent<Image>().sprite = canSellImg[0];
        }

        //stone
        if (GameInformation.information.stone >= (sellMultiplier / GameInformation.information.resourceValues[3]))
        {
            valuePanel.transform.GetChild(0).GetChild(1).GetChild(3).GetComponent<Image>().sprite = canSellImg[1];
        }
        else
        {
            valuePanel.transform.GetChild(0).GetChild(1).GetChild(3).GetComponent<Image>().sprite = canSellImg[0];
        }

        //iron
        if (GameInformation.information.iron >= (sellMultiplier / GameInformation.information.resourceValues[4]))
        {
            valuePanel.transform.GetChild(0).GetChild(1).GetChild(4).GetComponent<Image>().sprite = canSellImg[1];
        }
        else
        {
            valuePanel.transform.GetChild(0).GetChild(1).GetChild(4).GetComponent<Image>().sprite = canSellImg[0];
        }

        //gold
        if (GameInformation.information.gold >= (sellMultiplier / GameInformation.information.resourceValues[5]))
        {
            valuePanel.transform.GetChild(0).GetChild(1).GetChild(5).GetComponent<Image>().sprite = canSellImg[1];
        }
        else
        {
            valuePanel.transform.GetChild(0).GetChild(1).GetChild(5).GetComponent<Image>().sprite = canSellImg[0];
        }

        //diamonds
        if (GameInformation.information.diamond >= (sellMultiplier / GameInformation.information.resourceValues[6]))
        {
            valuePanel.transform.GetChild(0).GetChild(1).GetChild(6).GetComponent<Image>().sprite = canSellImg[1];
        }
        else
        {
            valuePanel.transform.GetChild(0).GetChild(1).GetChild(6).GetComponent<Image>().sprite = canSellImg[0];
        }
    }
}

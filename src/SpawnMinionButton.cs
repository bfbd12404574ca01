/*
 * Drives the button for minion type myNum. Start fills in the cost labels, lock overlay and stat
 * bars, then begins CanBuy polling. Polling sets affordability, unlocks the button and manages the
 * upgrade button. Press and release events are delayed 0.5 s and dropped if the scroll view moved
 * past a threshold meanwhile. A hold started by StartSpawning charges a boss multiplier one step
 * per cooldownMax while gold lasts, up to 5. EndSpawning spawns with that multiplier and starts a
 * cooldown. Update advances both timers.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class SpawnMinionButton : MonoBehaviour, 
    IPointerDownHandler, IPointerUpHandler {
  
	public int myNum;
	public SpawnMinionPanel spawnMinions;
	public Text costTxt, costUpgradeTxt;
    public Image attackTypeImg;
	public GameObject locked;
	public Transform healthHolder, damageHolder, speedHolder;


    public Button myButton, upgradeButton;

    [Header("Boss Spawning")]
    public Image bossSpawnObj;
    public Image cooldownImg;
 
    /// <summary>
    /// 0 means idle; Update's branches treat 1 as post-spawn cooldown and 2 as boss charging.
    /// </summary>
    public int cooldownType; // 1 == cooldown, 2 == bosscooldownholding to spawn
    public float cooldownMax = 1;
    private float cooldownCounter;

    /// <summary>
    /// Number of boss charge steps reached, 0 to 5. Each step lights the matching child of
    /// bossSpawnObj's first child.
    /// </summary>
    int minionMultiplier;
    bool holdingButton;

    /// <summary>
    /// Stored so OnDisable stops only this coroutine.
    /// </summary>
    Coroutine CanBuyR;

    private Enemy enem;

    public UnityEvent PointerDown;
    public UnityEvent PointerUp;

    public ScrollRect scrollRect;
    private Vector3 scrollStart;
    public float reactToScrollRectDrag = 10;

    /// <summary>
    /// OnEnable runs before Start on first activation, when enem is still unset, so CanBuy is first
    /// started from Start.
    /// </summary>
    bool startSetupDone;

    void Awake() {
        // The drag threshold becomes 5% of the screen width, replacing the inspector value.
        reactToScrollRectDrag = Screen.width * 0.05f;
    }

    void Start() {
        costUpgradeTxt.text = spawnMinions.upgradeGoldCosts[myNum].ToString();

        
        enem = SpawnManager.info.minionPrefabs[myNum].GetComponent<Enemy>();
        costTxt.text = enem.cost.ToString("F0");
        attackTypeImg.sprite = spawnMinions.attackTypeSprites[enem.attackType];

        
        // Shows the lock overlay when the player level is too low; CanBuy later hides it using
        // spawnMinions.levelCosts.
        if (enem.levelCost > AvatarInformation.information.playerLevel) {
            locked.SetActive(true);
            locked.transform.GetChild(0).GetComponent<Text>().text = "Unlock at Level " + enem.levelCost;
        } 

        AssignStats();

        startSetupDone = true;
        CanBuyR = StartCoroutine(CanBuy());
    }

    void Update() {
        if (cooldownCounter > 0) {
            cooldownCounter -= Time.deltaTime;
            if (cooldownType == 1) {
                if (cooldownCounter <= 0) {
                    cooldownType = 0;
                    cooldownCounter = 0;
                    cooldownImg.gameObject.SetActive(false);
                } else {
                    // fillAmount is given the remaining seconds directly.
                    cooldownImg.fillAmount = cooldownCounter;
                }
            } else if (cooldownType == 2) {
                if (cooldownCounter <= 0) {
                    cooldownCounter = 0;
                    // A charge step has finished. While the button is still held and the next step
                    // is affordable, the step is lit and the count increases. Example: at 0 it
                    // lights child 0 and becomes 1. At 5 it spawns at once; if the following step
                    // is unaffordable, it spawns at the current count.
                    if (
                        holdingButton && 
                        GameInformation.information.goldCoins >= spawnMinions.GetBossCost(spawnMinions.goldCosts[myNum], minionMultiplier + 1)) {

                        cooldownType = 2;
                        cooldownCounter = cooldownMax;
                        bossSpawnObj.transform.GetChild(0).GetChild(minionMultiplier).gameObject.SetActive(true);
                        minionMultiplier ++;
                        if (minionMultiplier >= 5) {
                            minionMultiplier = 5; 
                            EndSpawning();
                            return;
                        } else if (GameInformation.information.goldCoins < spawnMinions.GetBossCost(spawnMinions.goldCosts[myNum], minionMultiplier + 1)) { 
                            EndSpawning();
                        }
                    } else {
                        // Released, or the next step cannot be afforded: spawn with the steps
                        // charged so far.
                        EndSpawning();
                    }
                } else {
                    bossSpawnObj.fillAmount = cooldownCounter;
                }
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData) {
        
        // Both down and up require CheckCanSpawn. scrollStart is recorded only on press, and the
        // release check compares against that same position.
        if (PointerDown != null && spawnMinions.CheckCanSpawn(myNum)) {
            scrollStart = scrollRect.content.position;
            StartCoroutine(CheckDrag(eventData, false));
        }
    }

    public void OnPointerUp(PointerEventData eventData) {
        if (PointerUp != null && spawnMinions.CheckCanSpawn(myNum)) {
            StartCoroutine(CheckDrag(eventData, true));
        }
    }

    IEnumerator CheckDrag(PointerEventData eventData, bool up) {
        // The event is deferred so a scroll gesture can be told apart. If the content moved more
        // than reactToScrollRectDrag, the event is discarded; otherwise it fires 0.5 s late.
        yield return new WaitForSeconds(0.5f);
        if (Vector3.Distance(scrollStart, scrollRect.content.position) > 
            reactToScrollRectDrag) {
            yield break;
        }

        if (!up)
            PointerDown.Invoke();
        else if (up)
            PointerUp.Invoke();
        yield break;
    }

    public void StartSpawning() {
        // Ignored while charging or cooling down, and while CanBuy marks the type unaffordable.
        if (cooldownType > 0 || !myButton.interactable)
            return;

        // The first charge step completes after cooldownMax seconds.
        cooldownCounter = cooldownMax;
        holdingButton = true;
		multiplyBoss();
    }

    public void EndSpawning() {
        // Acts only during a hold, so one hold cannot spawn twice.
        if (!holdingButton)
            return;

        bossSpawnObj.gameObject.SetActive(false);
		// SpawnMinion reports success. On failure, all hold state resets to idle without a
		// cooldown.
		if (spawnMinions.SpawnMinion(myNum, minionMultiplier)) {
        	StartCooldown();
		}
		else {
			holdingButton = false;
			cooldownCounter = 0;
			cooldownType = 0;
			minionMultiplier = 0;
		}

    }

	/// <summary>
	/// Resets the step count and hides every step marker before charging starts.
	/// </summary>
	void multiplyBoss() {
		minionMultiplier = 0;
		cooldownType = 2;
		bossSpawnObj.gameObject.SetActive(true);
		for (int i = 0; i < bossSpawnObj.transform.GetChild(0).childCount; i++) {
			bossSpawnObj.transform.GetChild(0).GetChild(i).gameObject.SetActive(false);
		}
	}

    /// <summary>
    /// CanBuy may make the button interactable again within half a second. StartSpawning's
    /// cooldownType check still blocks a new hold until Update clears the cooldown.
    /// </summary>
    void StartCooldown() {
        holdingButton = false;
        myButton.interactable = false;
        cooldownType = 1;
        cooldownImg.gameObject.SetActive(true);
        cooldownCounter = cooldownMax;
		minionMultiplier = 0;
    }

    public void UpgradeMinion() {
        // Spends the upgrade price, bumps the saved upgrade count, closes the upgrade button,
        // shows the upgraded marker and redraws the bars.
        if (GameInformation.information.goldCoins >= spawnMinions.upgradeGoldCosts[myNum]) {
            GameInformation.information.goldCoins -= spawnMinions.upgradeGoldCosts[myNum];
            GameInformation.information.minionUpgrades[myNum] ++;
            InfoPanel.info.ClosePanels(upgradeButton.gameObject);
            transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
            AssignStats();
            InfoPanel.info.ShowGoldCost(spawnMinions.upgradeGoldCosts[myNum], false);
        }
    }



    /// <summary>
    /// For each stat with base b and upgrade count u: bars below b use damBars[1], bars from b up
    /// to b + b·u use damBars[2], and the rest use damBars[0]. Example: health 3 with u = 1 gives
    /// bars 0–2 base, bars 3–5 upgraded, and bar 6 onward empty.
    /// </summary>
    void AssignStats() {
        for (int i = 0; i < healthHolder.GetChild(1).childCount; i++) {
            if (i >= (enem.health) + (enem.health * GameInformation.information.minionUpgrades[myNum])) {
                healthHolder.GetChild(1).GetChild(i).GetComponent<Image>().sprite = spawnMinions.damBars[0];
            }
            else if (i >= enem.health && i < 
                (enem.health) + (enem.health * GameInformation.information.minionUpgrades[myNum])) {
                healthHolder.GetChild(1).GetChild(i).GetComponent<Image>().sprite = spawnMinions.damBars[2];
            }
            else {
                healthHolder.GetChild(1).GetChild(i).GetComponent<Image>().sprite = spawnMinions.damBars[1];
            }
        }
        for (int i = 0; i < damageHolder.GetChild(1).childCount; i++) {
            if (i >= (enem.damage) + (enem.damage * GameInformation.information.minionUpgrades[myNum])) {
                damageHolder.GetChild(1).GetChild(i).GetComponent<Image>().sprite = spawnMinions.damBars[0];
            }
            else if (i >= enem.damage && i < 
                (enem.damage) + (enem.damage * GameInformation.information.minionUpgrades[myNum])) {
                
                damageHolder.GetChild(1).GetChild(i).GetComponent<Image>().sprite = spawnMinions.damBars[2];
            }
            else {
                damageHolder.GetChild(1).GetChild(i).GetComponent<Image>().sprite = spawnMinions.damBars[1];
            }
        }
        for (int i = 0; i < speedHolder.GetChild(1).childCount; i++) {
            if (i >= (enem.speedMax) + (enem.speedMax * GameInformation.information.minionUpgrades[myNum])) {
                speedHolder.GetChild(1).GetChild(i).GetComponent<Image>().sprite = spawnMinions.damBars[0];
            }
            else if (i >= enem.speedMax && i < 
                (enem.speedMax) + (enem.speedMax * GameInformation.information.minionUpgrades[myNum])) {
                speedHolder.GetChild(1).GetChild(i).GetComponent<Image>().sprite = spawnMinions.damBars[2];
            }
            else {
                speedHolder.GetChild(1).GetChild(i).GetComponent<Image>().sprite = spawnMinions.damBars[1];
            }
        }
    }


    IEnumerator CanBuy() {
        while (true) {
            // Affordability uses the boss cost at the current multiplier, which is 0 while idle.
            if (GameInformation.information.goldCoins >= spawnMinions.GetBossCost(spawnMinions.goldCosts[myNum], minionMultiplier)) {
                myButton.interactable = true;
            } else {
                myButton.interactable = false;
            }
            if (AvatarInformation.information.playerLevel >= spawnMinions.levelCosts[myNum]) {
                locked.SetActive(false);
            }
            // An upgrade count of 1 counts as fully upgraded: the button is hidden and the
            // upgraded marker is shown.
            if (GameInformation.information.minionUpgrades[myNum] == 1) {
                upgradeButton.gameObject.SetActive(false);
                transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
            } else if (
                AvatarInformation.information.playerLevel < spawnMinions.upgradeLvlCosts[myNum] ||
                ExtraSaves.info.unlockedMinionUpgrades[myNum] == 0) {

                upgradeButton.gameObject.SetActive(false);
                transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
            } else { 
                if (GameInformation.information.goldCoins >= spawnMinions.upgradeGoldCosts[myNum]) {
                    if (!upgradeButton.gameObject.activeSelf)
                        upgradeButton.gameObject.SetActive(true);

                    upgradeButton.interactable = true;
                } else {
                    // Disables the button only when it is still interactable, so an already
                    // disabled button is left as is.
                    if (upgradeButton.interactable) {
                        if (!upgradeButton.gameObject.activeSelf)
                            upgradeButton.gameObject.SetActive(true);
                        upgradeButton.interactable = false;
                    }
                }
            } 

            yield return new WaitForSeconds(0.5f);
        }
    }

    void OnEnable() {
        // Restarts polling on later re-enables; the first run comes from Start.
        if (startSetupDone) {
        CanBuyR = StartCoroutine(CanBuy());
        }
    }
    void OnDisable() {
        if (CanBuyR != null) {
            StopCoroutine(CanBuyR);
            CanBuyR = null;
        }
    }
}

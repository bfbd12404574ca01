/*
 * Runs the turret shop for one turret base at a time. OpenPanel records the chosen base and its
 * slot index, recomputes prices and opens the panel's first child. BuildTurret then charges gold
 * and either broadcasts a Photon RPC or spawns the prefab locally and saves its type in
 * GameInformation.turretBase. Prices rise with each turret of the same type already saved in that
 * list. While the object is enabled, a coroutine refreshes affordability sprites and level locks
 * every half second. StartCreateTurrets rebuilds saved turrets at load without charging.
 */
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine;

public class BuildTurretPanel : MonoBehaviour {

    /// <summary>
    /// Single instance assigned in Awake; TurretBaseController reaches the panel through it.
    /// </summary>
    public static BuildTurretPanel info;

    public GameObject[] turretPrefabs;

    public int turretPos;

    public TurretBaseController turretHolder;


    /// <summary>
    /// Rebuilt by GetCosts on every OpenPanel. Indexed the same way as turretPrefabs, buyButs and
    /// costsTxt.
    /// </summary>
    public List<int> turretCosts;
    public Image[] buyButs;
    public Sprite[] canBuyImg;



    public List<int> turretLevelCosts;
	public Text[] costsTxt;


    public Transform canvasObj;
    public Transform turretButHolder;


    void Awake() {
        info = this;
    }

    public void BuildTurret(int tur) { 
        // Relies on turretCosts being filled by OpenPanel first. Gold is deducted before building
        // in both modes. In multiplayer this method does not write turretBase; the RPC receiver
        // has to record it.
        if (GameInformation.information.goldCoins >= turretCosts[tur]) {
            GameInformation.information.goldCoins -= turretCosts[tur];
            if (GameInformation.information.multiPlayer) {
                GetComponent<PhotonView> ().RPC ("BuildTurret", PhotonTargets.All, tur, turretPos, PhotonNetwork.player.NickName);
            } else {
                GameObject curturret = GameObject.Instantiate(turretPrefabs[tur], Vector3.zero, Quaternion.identity);
                // worldPositionStays false keeps the prefab's zero local position, so it sits at
                // the holder's origin.
                curturret.transform.SetParent(turretHolder.turretHolder, false);
                curturret.transform.localScale = Vector3.one; 
                GameInformation.information.turretBase[turretPos] = tur;
				curturret.GetComponent<ShootBullet> ().playerTurret = true;
            }
            InfoPanel.info.ShowGoldCost(turretCosts[tur], false);

            // Tutorial 5 opens only until its id appears in sawTutorial.
            if (!AvatarInformation.information.sawTutorial.Contains(5))
                PopUpManagerMy.info.ShowTutorial(5);
                    
            ClosePanel();
        }
    }

    /// <summary>
    /// Builds without a gold check. The turret's owner flag comes from the base, so enemy bases get
    /// enemy turrets.
    /// </summary>
    public void StartCreateTurrets(TurretBaseController turHol, int tur) {
        GameObject curturret = GameObject.Instantiate(turretPrefabs[tur], Vector3.zero, Quaternion.identity);
        curturret.transform.SetParent(turHol.turretHolder, false);
        curturret.transform.localScale = Vector3.one;
		curturret.GetComponent<ShootBullet> ().playerTurret = turHol.playerTur;
    }


    public void OpenPanel(TurretBaseController turHol) { 
        turretHolder = turHol;
        turretPos = turHol.turretPos;

        GetCosts();

        InfoPanel.info.OpenPanels(transform.GetChild(0).gameObject);
        PanelManagerGamePage.info.ClosePanelsExcept(transform.GetChild(0).gameObject);
    }

    public void ClosePanel() {
        turretHolder = null;
        InfoPanel.info.ClosePanels(transform.GetChild(0).gameObject);

    }

    /// <summary>
    /// Rebuilds both cost lists from each prefab's ShootBullet, then scales the prices and writes
    /// the labels.
    /// </summary>
    void GetCosts() {
        turretCosts = new List<int>();
        turretLevelCosts = new List<int>();
        for (int i = 0; i < turretPrefabs.Length; i++) {
            turretCosts.Add(turretPrefabs[i].GetComponent<ShootBullet>().cost);
            turretLevelCosts.Add(turretPrefabs[i].GetComponent<ShootBullet>().levelCost);
        }

        for (int i = 0; i < turretCosts.Count; i++) {
            int count = 0;
            for (int a = 0; a < GameInformation.information.turretBase.Count; a++) {
                if (GameInformation.information.turretBase[a] == i)
                    count ++;
            }
            // The price becomes base × (1 + count). Example: base 100 with two of that type
            // already saved gives 100 + 100·2 = 300.
            turretCosts[i] += turretCosts[i] * count;
        }

        // costsTxt can hold no more entries than turretCosts, because each label reads the
        // matching price.
        for (int i = 0; i < costsTxt.Length; i++)
		    costsTxt[i].text = turretCosts[i].ToString("F0");
	}

	/// <summary>
	/// The first refresh comes 0.5 s after enabling. canBuyImg[0] marks an affordable turret, [1]
	/// one that is too expensive.
	/// </summary>
	IEnumerator CanBuy() {
        while (true) {
            yield return new WaitForSeconds(0.5f);
            for (int i = 0; i < turretCosts.Count; i++) {
                if (GameInformation.information.goldCoins >= turretCosts[i])
                    buyButs[i].sprite = canBuyImg[0];
                else 
                    buyButs[i].sprite = canBuyImg[1];
            }
            for (int i = 0; i < turretLevelCosts.Count; i++) {
                if (AvatarInformation.information.playerLevel >= turretLevelCosts[i]) {
                    // Child 5 of each turret button is hidden once the player level meets that
                    // turret's levelCost; this loop never shows it again.
                    turretButHolder.GetChild(i).GetChild(5).gameObject.SetActive(false);
                }
            }
        }
	}

    void OnEnable() {
        StartCoroutine(CanBuy());
    }
    void OnDisable() {
        // Stops every coroutine on this component, not only CanBuy.
        StopAllCoroutines();
    }
}

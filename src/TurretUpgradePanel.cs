using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Shop panel for the upgrades of a built turret. Child n of upgradeHolder is upgrade n: its
/// Button buys it (BuyUpgrade(n)), its Text shows upgradeCost[n], and buying it sets
/// turretUpgrades[slot][n + 1], as EnemyAIMy does for the opposing turrets.
/// </summary>
public class TurretUpgradePanel : MonoBehaviour {

    public static TurretUpgradePanel info;

    public Transform upgradeHolder;

    TurretBaseController turretBase;

    void Awake() {
        info = this;
    }

    public void OpenPanel(TurretBaseController tur) {
        turretBase = tur;
        ReloadUpgrades();

        InfoPanel.info.OpenPanels(transform.GetChild(0).gameObject);
        PanelManagerGamePage.info.ClosePanelsExcept(transform.GetChild(0).gameObject);
    }

    public void ClosePanel() {
        turretBase = null;
        InfoPanel.info.ClosePanels(transform.GetChild(0).gameObject);
    }

    public void BuyUpgrade(int n) {
        ShootBullet turret = turretBase.turretHolder.GetChild(0).GetComponent<ShootBullet>();
        int cost = turret.upgradeCost[n];
        if (CanBuyUpgrade(n) && GameInformation.information.goldCoins >= cost) {
            GameInformation.information.goldCoins -= cost;
            GameInformation.information.turretUpgrades[turretBase.turretPos][n + 1] = 1;
            turret.ReloadTurretValues();
            InfoPanel.info.ShowGoldCost(cost, false);
            ReloadUpgrades();
        }
    }

    /// <summary>
    /// The rule of EnemyAIMy.CanBuyTurUpgrade on the player's upgrades: inside each half of the
    /// list an upgrade needs the one before it (the first of each half needs none), and once the
    /// level (element 0) is odd only odd upgrades, once even only even ones, can follow. An upgrade
    /// already bought is not sold again.
    /// </summary>
    bool CanBuyUpgrade(int n) {
        List<int> ups = GameInformation.information.turretUpgrades[turretBase.turretPos];
        int half = Mathf.RoundToInt(upgradeHolder.childCount * 0.5f);
        if (ups[n + 1] > 0 || ((n > 0 && n < half || n > half) && ups[n] == 0))
            return false;
        return ups[0] == 0 || ups[0] % 2 == n % 2;
    }

    // Shows each upgrade's price, or "Bought", and lets only the upgrades that can be bought be pressed
    void ReloadUpgrades() {
        ShootBullet turret = turretBase.turretHolder.GetChild(0).GetComponent<ShootBullet>();
        for (int i = 0; i < upgradeHolder.childCount; i++) {
            bool bought = GameInformation.information.turretUpgrades[turretBase.turretPos][i + 1] > 0;
            upgradeHolder.GetChild(i).GetComponentInChildren<Text>(true).text = bought ? "Bought" : turret.upgradeCost[i].ToString();
            upgradeHolder.GetChild(i).GetComponent<Button>().interactable = CanBuyUpgrade(i);
        }
    }
}

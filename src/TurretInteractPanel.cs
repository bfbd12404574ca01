using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TurretInteractPanel : MonoBehaviour {

    /// <summary>
    /// Static handle set in Awake, so there is one reachable panel; a later instance's Awake
    /// overwrites it.
    /// </summary>
    public static TurretInteractPanel info;
    public Button sellBut, buildBut, upgradeBut;
    /// <summary>
    /// Holds the running scale animation so Interact can stop it before starting another; only one
    /// runs at a time.
    /// </summary>
    Coroutine ScalingRoutine;
    float curScale;
    public float scaleSpeed = 2;
    /// <summary>
    /// Direction of the current or last animation; Scaling inverts it on start, so callers store
    /// the opposite of what they want.
    /// </summary>
    bool goingUp;

    void Awake() {
        info = this;
    }

    public void Interact(TurretBaseController tur) {
        // A null turret means close: goingUp becomes true, Scaling flips it to false, and the
        // panel shrinks.
        if(tur != null) {
            // An empty holder shows only Build; an occupied one shows Upgrade and Sell. Old
            // listeners are removed first so one click does not run actions for earlier turrets.
            if(tur.turretHolder.childCount == 0) {
                buildBut.onClick.RemoveAllListeners();
                upgradeBut.gameObject.SetActive(false);
                sellBut.gameObject.SetActive(false);
                buildBut.gameObject.SetActive(true);
                buildBut.onClick.AddListener(() => {
                    BuildTurretPanel.info.OpenPanel(tur);
                });
            }else if(tur.turretHolder.childCount > 0) {
                upgradeBut.onClick.RemoveAllListeners();
                sellBut.onClick.RemoveAllListeners();
                upgradeBut.gameObject.SetActive(true);
                sellBut.gameObject.SetActive(true);
                buildBut.gameObject.SetActive(false);
                upgradeBut.onClick.AddListener(() => {
                    TurretUpgradePanel.info.OpenPanel(tur);
                });
                sellBut.onClick.AddListener(() => {
                    SellTurret(tur);
                });
            }

        }else {
            goingUp = true;
        }

       

        if(tur != null) {
            // Moving to a different turret collapses the panel and sets goingUp false, so it
            // always grows from zero there. Clicking the same spot skips this, and Scaling's flip
            // toggles the panel open or closed.
            if(Vector2.Distance(transform.position, tur.transform.position) > 0.1f) {
                transform.localScale = new Vector3(1, 0, 1);
                transform.position = tur.transform.position;
                goingUp = false;
            }
        }

        if(ScalingRoutine != null) {
            StopCoroutine(ScalingRoutine);
            ScalingRoutine = null;
        }
        ScalingRoutine = StartCoroutine(Scaling());
    }

    public void ResetPanel() {
        Interact(null);
    }

    public void SellTurret(TurretBaseController tur) {
        ShootBullet turret = tur.turretHolder.GetChild(0).GetComponent<ShootBullet>();

        // Half the cost, plus half the cost scaled by turretAmmo, rounded down; cost 100 with
        // turretAmmo 0.5 gives 50 + 25 = 75.
        int goldReceived = Mathf.FloorToInt(turret.cost * 0.5f + turret.cost * 0.5f * turret.turretAmmo);
        GameInformation.information.goldCoins += goldReceived;
        InfoPanel.info.ShowGoldCost(goldReceived, true);

        if(GameInformation.information.multiPlayer) {
            // In multiplayer, removal goes through an RPC to every client, carrying the turret
            // position and this player's nickname.
            BuildTurretPanel.info.gameObject.GetComponent<PhotonView>().RPC("SellTurret", PhotonTargets.All, tur.turretPos, PhotonNetwork.player.NickName);
        } else {

            // DestroyImmediate removes the child this frame, so the holder's childCount is zero at
            // once. The slot is then marked -1 and its upgrades reset to five zeros.
            DestroyImmediate(tur.turretHolder.GetChild(0).gameObject);
            GameInformation.information.turretBase[tur.turretPos] = -1;
            GameInformation.information.turretUpgrades[tur.turretPos] = new List<int>();
            for(int i = 0; i < 5; i++)
                GameInformation.information.turretUpgrades[tur.turretPos].Add(0);
            Debug.Log("turret sold... Upgrade values : " + GameInformation.information.turretUpgrades[tur.turretPos][0] +
                GameInformation.information.turretUpgrades[tur.turretPos][1] +
                GameInformation.information.turretUpgrades[tur.turretPos][2] +
                GameInformation.information.turretUpgrades[tur.turretPos][3] +
                GameInformation.information.turretUpgrades[tur.turretPos][4]);
            
        }

        // Closes the panel after either path.
        ResetPanel();
    }

    IEnumerator Scaling() {
        if(goingUp)
            goingUp = false;
        else
            goingUp = true;
        // Starts from the current Y scale, so a reversed animation continues smoothly instead of
        // jumping.
        curScale = transform.localScale.y;
        while(true) {

            if(goingUp) {
                curScale += Time.deltaTime * scaleSpeed;
                // Clamping makes the exact equality checks below reachable.
                if(curScale >= 1) {
                    curScale = 1;
                }
                transform.localScale = new Vector3(1, curScale, 1);

                if(curScale == 1) {
                    yield break;
                }
            }else {
                curScale -= Time.deltaTime * scaleSpeed;
                if(curScale <= 0) {
                    curScale = 0;
                    
                }
                transform.localScale = new Vector3(1, curScale, 1);
                if(curScale == 0) {
                    // Once fully shrunk, the panel is parked at this fixed local position.
                    transform.localPosition = new Vector3(0, 350, 0);
                    yield break;
                }
            }
            
            yield return null;
        }
    }

}

/*
 * Spends the avatar's two stored power-ups. Slot 0 starts a timed double tap that raises the
 * per-click pick, wood and water gains. Slot 1 starts a timed tower charge that sets
 * GameInformation.information.towerCharge to 1.5. Update counts both timers down by frame time,
 * refreshes their labels and restores the normal values when they run out. A button press spends a
 * power-up only if that effect is not already running, and DisableEmptyButs then hides buttons
 * whose counts are zero or less.
 */
using UnityEngine;

public class UsePowerUps : MonoBehaviour
{
    public GameObject powerActivated;
    public UnityEngine.UI.Text towerChargeDuration;
    public UFMTakeDamage doubleTap;
    public float towerChargeLengthMax = 20;
    private float towerChargeTimer;
    public GameObject[] powerButs;
    public float doubletapdurationleft;
    public float doubletapduration = 20;
    public GameObject doubletapdurationleftobj;

    // Use this for initialization
    void Start()
    {
        DisableEmptyButs();
    }

    // Update is called once per frame
    void Update()
    {
        // The timer is set to exactly 0 when it expires, which TowerCharge relies on because it
        // starts only at 0.
        if (towerChargeTimer > 0)
        {
            towerChargeDuration.text = "TowerCharge: " + Mathf.FloorToInt(towerChargeTimer).ToString();
            towerChargeTimer -= Time.deltaTime;
            if (towerChargeTimer <= 0)
            {
                towerChargeTimer = 0;
                GameInformation.information.towerCharge = 1;
                towerChargeDuration.text = "TowerCharge: 0";
                InfoPanel.info.ClosePanels(towerChargeDuration.gameObject);
            }
        }

        if (doubletapdurationleft > 0)
        {
            doubletapdurationleftobj.GetComponent<UnityEngine.UI.Text>().text = "Doubletap: " + Mathf.Round(doubletapdurationleft);
            doubletapdurationleft -= Time.deltaTime;
            // The double tap also ends early when doubleTapRunning is set to 0 elsewhere.
            if (doubletapdurationleft <= 0 || GameInformation.information.doubleTapRunning == 0)
            {
                StopDoubleTap();
                doubletapdurationleft = 0;
            }
        }
    }

    public void DoubleTap()
    {
        if (AvatarInformation.information.powerUps.Length < 1 || AvatarInformation.information.powerUps[0] < 1)
        {
            return;
        }

        if (StartDoubleTap())
        {
            AvatarInformation.information.powerUps[0]--;
            InfoPanel.info.OpenPanels(powerActivated);
            DisableEmptyButs();
        }
    }

    public void TowerCharge()
    {
        if (AvatarInformation.information.powerUps.Length < 1 || AvatarInformation.information.powerUps[1] < 1)
        {
            return;
        }

        if (towerChargeTimer == 0)
        {
            AvatarInformation.information.powerUps[1]--;
            GameInformation.information.towerCharge = 1.5f;
            towerChargeTimer = towerChargeLengthMax;
            InfoPanel.info.OpenPanels(powerActivated);
            InfoPanel.info.OpenPanels(towerChargeDuration.gameObject);
            DisableEmptyButs();
        }
    }

    private void DisableEmptyButs()
    {
        if (AvatarInformation.information.powerUps.Length < 1)
        {
            // An empty array is replaced with two zero slots, so the loop below hides both
            // buttons; powerButs is indexed in step with powerUps.
            AvatarInformation.information.powerUps = new int[2];
        }

        for (int i = 0; i < AvatarInformation.information.powerUps.Length; i++)
        {
            if (AvatarInformation.information.powerUps[i] <= 0)
            {
                powerButs[i].SetActive(false);
            }
        }

    }

    /// <summary>
    /// Returns true only when no double tap is running, so DoubleTap spends a power-up only on
    /// success.
    /// </summary>
    public bool StartDoubleTap()
    {
        bool success = false;
        if (doubletapdurationleft == 0)
        {
            GameInformation.information.doubleTap = 1;
            doubletapdurationleft += doubletapduration;
            doubletapdurationleftobj.SetActive(true);

            GameInformation.information.doubleTapRunning = 1;
            // Each bonus equals the current per-click value, which is then doubled: with
            // picksperclick 3 and doubleTapPick 0, the bonus becomes 3 and picksperclick 6.
            GameInformation.information.doubleTapPick += GameInformation.information.picksperclick;
            GameInformation.information.doubleTapWood += GameInformation.information.woodperclick;
            GameInformation.information.doubleTapWater += GameInformation.information.waterperclick;

            GameInformation.information.picksperclick += GameInformation.information.doubleTapPick;
            GameInformation.information.woodperclick += GameInformation.information.doubleTapWood;
            GameInformation.information.waterperclick += GameInformation.information.doubleTapWater;
            Debug.Log("DoubleTap Started");
            success = true;
        }
        return success;
    }

    /// <summary>
    /// Subtracts exactly the stored bonuses and then zeroes them, so in the example above
    /// picksperclick returns from 6 to 3 if nothing else changed it.
    /// </summary>
    public void StopDoubleTap()
    {
        doubletapdurationleftobj.SetActive(false);
        GameInformation.information.picksperclick -= GameInformation.information.doubleTapPick;
        GameInformation.information.woodperclick -= GameInformation.information.doubleTapWood;
        GameInformation.information.waterperclick -= GameInformation.information.doubleTapWater;

        GameInformation.information.doubleTapPick = 0;
        GameInformation.information.doubleTapWood = 0;
        GameInformation.information.doubleTapWater = 0;

        GameInformation.information.doubleTapRunning = 0;
        Debug.Log("DoubleTap Ended");
    }
}

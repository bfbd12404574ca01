/*
 * Holds one turret slot. On Start in a continued game (newGame 0), it rebuilds the saved turret
 * through BuildTurretPanel. The type is read from the player or enemy list according to playerTur.
 * Interact passes this base to TurretInteractPanel.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TurretBaseController : MonoBehaviour {

    public Transform turretHolder;

    public int turretPos;

    public bool playerTur;
    
    void Start() {
        if (GameInformation.information.newGame == 0) {
            // A saved value of -1 marks an empty slot. The rebuild also runs only when the first
            // child has no children, which prevents a duplicate turret.
            if (playerTur && GameInformation.information.turretBase[turretPos] > -1 && transform.GetChild(0).childCount == 0) {
                BuildTurretPanel.info.StartCreateTurrets(this, GameInformation.information.turretBase[turretPos]);
            } else if (!playerTur && GameInformation.information.enemturretBase[turretPos] > -1 && transform.GetChild(0).childCount == 0) {
                BuildTurretPanel.info.StartCreateTurrets(this, GameInformation.information.enemturretBase[turretPos]);
            }
        }
    }

    public void Interact() {
        TurretInteractPanel.info.Interact(this);
    }
}

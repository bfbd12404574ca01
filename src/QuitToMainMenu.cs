using UnityEngine;

/// <summary>
/// Leaves the game page for the start page. A running single-player game is saved so it resumes;
/// a finished one (either castle down) is not resumed but saved as a new game. A multiplayer match
/// is left and, as everywhere, not saved; the lobby connects anew. The start page then goes on from
/// what is saved.
/// </summary>
public class QuitToMainMenu : MonoBehaviour
{
    public void QuitToMain()
    {
        if (GameInformation.information.multiPlayer)
        {
            GameInformation.information.multiPlayer = false;
            PhotonNetwork.Disconnect();
        }
        else if (GameInformation.information.castleHealth <= 0 || GameInformation.information.enemCastleHealth <= 0)
        {
            GameInformation.information.LoadDefaults();
            GameInformation.information.Save();
        }
        else
        {
            SaveUpgrades.info.SaveUpgradesMainMenu();
        }
        GameInformation.information.LoadOnStartPage();
        LoadingPanel.info.LoadLevel(0);
    }
}

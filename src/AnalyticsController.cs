using UnityEngine;

/// <summary>
/// Reports game events. With no analytics service in the game, an event is written to the log.
/// </summary>
public class AnalyticsController : MonoBehaviour
{
    public static AnalyticsController info;

    void Awake()
    {
        info = this;
    }

    public void EndGameWin()
    {
        Debug.Log("Analytics EndGameWin : mode " + GameInformation.information.gameMode + " / castle level " + GameInformation.information.currentcastlelvl + " / time " + Time.time);
    }
}

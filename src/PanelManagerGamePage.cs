using UnityEngine;

/// <summary>
/// Keeps one game-page panel open at a time: opening a shop closes the others.
/// </summary>
public class PanelManagerGamePage : MonoBehaviour
{
    public static PanelManagerGamePage info;

    public GameObject[] panels;

    void Awake()
    {
        info = this;
    }

    public void ClosePanelsExcept(GameObject keep)
    {
        for (int i = 0; i < panels.Length; i++)
        {
            if (panels[i] != keep && panels[i].activeSelf)
            {
                InfoPanel.info.ClosePanels(panels[i]);
            }
        }
    }
}

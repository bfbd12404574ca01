using UnityEngine;

/// <summary>
/// Shows each tutorial pop-up once per profile. tutorials[n] is tutorial n; each carries a
/// PanelEnlarge whose ClosePanel its button calls.
/// </summary>
public class PopUpManagerMy : MonoBehaviour
{
    public static PopUpManagerMy info;

    public GameObject[] tutorials;

    void Awake()
    {
        info = this;
    }

    public void ShowTutorial(int n)
    {
        if (AvatarInformation.information.sawTutorial.Contains(n))
        {
            return;
        }
        AvatarInformation.information.sawTutorial.Add(n);
        InfoPanel.info.OpenPanels(tutorials[n]);
    }
}

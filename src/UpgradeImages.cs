using UnityEngine;

/// <summary>
/// The axe pictures, one per tier; only the current tool's picture is shown. UpgradeManagerWood
/// swaps currentWoodUpgradeImage when a better axe is bought.
/// </summary>
public class UpgradeImages : MonoBehaviour
{
    public GameObject currentWoodUpgradeImage;
    public GameObject[] woodupgradeImages;

    // Shows the saved tier's picture, so a resumed game shows the tool it owns.
    void Start()
    {
        for (int i = 0; i < woodupgradeImages.Length; i++)
        {
            woodupgradeImages[i].SetActive(false);
        }
        currentWoodUpgradeImage = woodupgradeImages[GameInformation.information.currentAxe];
        currentWoodUpgradeImage.SetActive(true);
    }
}

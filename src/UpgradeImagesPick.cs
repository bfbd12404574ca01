using UnityEngine;

/// <summary>
/// The pickaxe pictures, one per tier; only the current tool's picture is shown. UpgradeManager
/// swaps currentUpgradeImage when a better pickaxe is bought.
/// </summary>
public class UpgradeImagesPick : MonoBehaviour
{
    public GameObject currentUpgradeImage;
    public GameObject[] upgradeImages;

    // Shows the saved tier's picture, so a resumed game shows the tool it owns.
    void Start()
    {
        for (int i = 0; i < upgradeImages.Length; i++)
        {
            upgradeImages[i].SetActive(false);
        }
        currentUpgradeImage = upgradeImages[GameInformation.information.currentPickaxe];
        currentUpgradeImage.SetActive(true);
    }
}

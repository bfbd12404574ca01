using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's avatar on the start page, showing the level and the experience toward the next
/// one.
/// </summary>
public class AvatarButton : MonoBehaviour
{
    public Text levelTxt;
    public Text xpTxt;

    void OnEnable()
    {
        ShowLevel();
    }

    public void ExperienceGained(int xp)
    {
        PlayerLevel.information.ExperienceGained(xp);
        ShowLevel();
    }

    void ShowLevel()
    {
        levelTxt.text = "Level " + AvatarInformation.information.playerLevel;
        xpTxt.text = Mathf.FloorToInt(AvatarInformation.information.experience) + " / " + Mathf.FloorToInt(AvatarInformation.information.playerNextLevel) + " XP";
    }
}

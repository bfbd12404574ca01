using UnityEngine;

/// <summary>
/// Turns experience into player levels on the profile in AvatarInformation.
/// </summary>
public class PlayerLevel : MonoBehaviour
{

    public static PlayerLevel information;

    void Awake()
    {

        if (information == null) {

            DontDestroyOnLoad(gameObject);
            information = this;

        } else if (information != this) {

            Destroy(gameObject);

        }
    }

    /// <summary>
    /// Experience is a running total. Each time it reaches playerNextLevel the level rises by one
    /// and the next threshold grows by 100 times the level after it: 100, 300, 600, 1000, ...
    /// (level L is reached at 50 * L * (L + 1)). Every level reached is reported for achievements.
    /// </summary>
    public void ExperienceGained(float xp)
    {
        AvatarInformation avatar = AvatarInformation.information;
        avatar.experience += xp;

        while (avatar.experience >= avatar.playerNextLevel) {
            avatar.playerLevel++;
            avatar.playerNextLevel += 100 * (avatar.playerLevel + 1);
            ScoreManagerMy.info.LevelAchievements();
        }
    }

}

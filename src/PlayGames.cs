using UnityEngine;

/// <summary>
/// The achievement ids for the tool purchases, set on the scene's component and read by
/// UpgradeManager.PurchaseUpgradeFree (Basic, Advanced, Golden and Ultimate pickaxe).
/// </summary>
public class PlayGames : MonoBehaviour
{
    public string AchievementIdgottools = GPGSIDs.achievement_got_tools;
    public string AchievementIdgottoolsburn = GPGSIDs.achievement_got_better_tools;
    public string AchievementIdgottoolsgolden = GPGSIDs.achievement_now_youre_golden;
    public string AchievementIdgottoolsburnreal = GPGSIDs.achievement_playing_with_fire;
}

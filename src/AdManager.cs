using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows an interstitial ad at game over unless the player has bought no-ads, and the rewarded
/// video that the prize wheel pays for. A fully watched ad counts toward the watched-ads stat.
/// </summary>
public class AdManager : MonoBehaviour
{
    public void GameOverAd()
    {
        if (AvatarInformation.information.noAds == 1 || !Advertisement.IsReady("video"))
        {
            return;
        }
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Advertisement.Show("video", options);
    }

    /// <summary>
    /// The video before a spin of the prize wheel: watched to the end it gives the large prize
    /// (rewardplayer), skipped the small one (rewardplayerlow); a failed ad gives neither.
    /// </summary>
    public void RewardedVideoAd()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleRewardedResult;
        Advertisement.Show("rewardedVideo", options);
    }

    void HandleRewardedResult(ShowResult result)
    {
        HandleShowResult(result);
        if (result == ShowResult.Finished)
        {
            GameInformation.information.rewardplayer = 1;
        }
        else if (result == ShowResult.Skipped)
        {
            GameInformation.information.rewardplayerlow = 1;
        }
    }

    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            ScoreManagerMy.info.IncrementWatchedAd();
        }
    }
}

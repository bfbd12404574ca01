using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows an interstitial ad at game over unless the player has bought no-ads. A fully watched ad
/// counts toward the watched-ads stat.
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

    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            ScoreManagerMy.info.IncrementWatchedAd();
        }
    }
}

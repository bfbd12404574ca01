/*
 * Opens the achievements or leaderboard UI once the player is signed in; otherwise it starts
 * sign-in instead.
 */
using UnityEngine;

public class ShowAchievements : MonoBehaviour {
	
	public void ShowAchievementsUI()
	{
            if (ScoreManagerMy.info.IsAuthenticated())
			{
                ScoreManagerMy.info.ShowAchieves();
			}
			else
			{
                ScoreManagerMy.info.AuthenticatePlayer();
			}
	}

	public void ShowLeaderBoardUI()
	{
        if (ScoreManagerMy.info.IsAuthenticated())
		{
            // Scores are posted before the leaderboards are shown.
            ScoreManagerMy.info.PostLeaderboardScores ();
            ScoreManagerMy.info.ShowLeaderBoards();
		}
		else
		{
            ScoreManagerMy.info.AuthenticatePlayer();
		}
	}
}

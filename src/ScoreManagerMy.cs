/*
 * Counts player statistics in one scene-surviving component, stores them as JSON on the device,
 * and reports them through Unity's Social API, with the Google Play Games platform activated, as
 * leaderboard scores and achievement progress. Leaderboard and achievement ids come from the
 * leaderBoards and achievements lists, read at fixed positions. Most public entry points first
 * check sign-in; when signed out they start AuthenticatePlayer and return. Counters held back that
 * way reach the leaderboards through PostLeaderboardScores, which runs at startup, after a
 * successful sign-in and when the app loses focus. Three parallel fetch pipelines (suffixes 0, 1
 * and 2) load global top scores for today, this week and all time: GetTopScoresN, then
 * Social.LoadUsers, then UsersLoadedCallbackN, then the WaitPicsN coroutine, with scoresLoadedN
 * blocking overlapping fetches.
 */
using UnityEngine;
using System.Collections;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SocialPlatforms.GameCenter;

public class ScoreManagerMy : MonoBehaviour
{

    /// <summary>
    /// Singleton set in Awake. Other scripts reach the component through it, and
    /// PostAchievementPlayer reads its achievement ids through it.
    /// </summary>
    public static ScoreManagerMy info;

    /// <summary>
    /// Achievement ids read by position: 13 and 14 are stepped by one, and 16 to 33 are reported at
    /// 100 percent. The list needs at least 34 entries for LevelAchievements to reach index 33
    /// without an out-of-range exception.
    /// </summary>
    public List<string> achievements;
    /// <summary>
    /// Positions 0 to 4 pair with castleLevelsBuilt, ufmDefeated, resourcesTapped, minionsDefeated
    /// and multiplayerOpsDefeated, in that order.
    /// </summary>
    public List<string> leaderBoards;

    /// <summary>
    /// Posted as a running total to leaderBoards[0] whenever it is above zero. Within this class it
    /// changes only in LoadScores and ResetScores.
    /// </summary>
    public int castleLevelsBuilt = 0;

    /// <summary>
    /// Posted to leaderBoards[1] when above zero.
    /// </summary>
    public int ufmDefeated = 0;

    /// <summary>
    /// Posted to leaderBoards[2] when above zero.
    /// </summary>
    public int resourcesTapped = 0;

    /// <summary>
    /// Posted to leaderBoards[3]. It also unlocks achievements 20, 21 and 22 when
    /// IncrementMinionsDefeated brings it to exactly 100, 500 or 1000.
    /// </summary>
    public int minionsDefeated = 0;

    /// <summary>
    /// Posted to leaderBoards[4]. IncrementMultiplayerWin adds one per call.
    /// </summary>
    public int multiplayerOpsDefeated = 0;

    /// <summary>
    /// Launch count, raised once per app start from Awake and kept only in the save file. Its
    /// platform counterpart is incremental achievement 13.
    /// </summary>
    public int gameOpened = 0;
    /// <summary>
    /// Raised by IncrementWatchedAd. Incremental achievement 14 mirrors it.
    /// </summary>
    public int watchedAds = 0;
    /// <summary>
    /// Drives the one-shot achievements 17 to 19 at exactly 100, 500 and 1000.
    /// </summary>
    public int minionsSent = 0;

    //future variables saved this format
    public List<int> futureInts;
    /// <summary>
    /// Saved and loaded together with the counters. The list references are handed over as they
    /// are.
    /// </summary>
    public List<float> futureFloats;
    public List<string> futureStrings;

    //get highscores
    private List<string> users0 = new List<string>();
    /// <summary>
    /// The three suffixed groups below are independent. Each has its own busy flag, so a daily,
    /// weekly and all-time fetch can be in flight at once.
    /// </summary>
    [Header("HighScoreFetching")]
    public List<string> HighScores0;
    /// <summary>
    /// Score strings aligned index for index with users0; entry i belongs to users0[i].
    /// </summary>
    private List<string> tempHighScores0;
    /// <summary>
    /// One entry per row of HighScores0: 1 if that player is a friend, 0 if not.
    /// </summary>
    public List<int> friendsList0;
    /// <summary>
    /// One picture per row of HighScores0, with a 96x96 blank texture when no image arrived.
    /// </summary>
    public List<Texture2D> highScoreTexs0;
    private IUserProfile[] loadedUsers0;
    /// <summary>
    /// True while idle. It starts true so the first fetch can run, and it is false from the start
    /// of GetTopScores0 until one of its paths finishes.
    /// </summary>
    public bool scoresLoaded0 = true;

    /// <summary>
    /// Same roles as the group above, for the weekly fetch.
    /// </summary>
    private List<string> users1 = new List<string>();
    public List<string> HighScores1;
    private List<string> tempHighScores1;
    public List<int> friendsList1;
    public List<Texture2D> highScoreTexs1;
    private IUserProfile[] loadedUsers1;
    public bool scoresLoaded1 = true;

    /// <summary>
    /// Same roles again, for the all-time fetch.
    /// </summary>
    private List<string> users2 = new List<string>();
    public List<string> HighScores2;
    private List<string> tempHighScores2;
    public List<int> friendsList2;
    public List<Texture2D> highScoreTexs2;
    private IUserProfile[] loadedUsers2;
    public bool scoresLoaded2 = true;

    /// <summary>
    /// When true, AuthenticatePlayer only shows a message and never activates the platform or tries
    /// to sign in.
    /// </summary>
    public bool amazonVersion = false;
    /// <summary>
    /// Written only by the sign-in callback. The guards in this class ask IsAuthenticated instead,
    /// which queries the platform on each call.
    /// </summary>
    public bool playerAuthenticated = false;

    public Sprite[] minionSprites;


    /// <summary>
    /// Keeps one instance alive across scene loads. A later copy destroys its own GameObject and
    /// stops there, so it neither signs in, counts a launch nor saves.
    /// </summary>
    void Awake(){

        // The first instance becomes the singleton and is kept across scene loads. Every later
        // instance is removed.
        if (info == null) {

            DontDestroyOnLoad(gameObject);
            info = this;

        }else if (info != this) {

            Destroy (gameObject);
            return;

        }

        AuthenticatePlayer ();

        // Loading must come before IncrementGameOpened. Otherwise the saved launch count would be
        // overwritten when the file is next saved, starting again from the fresh default.
        LoadScores ();

        IncrementGameOpened ();

        //post again if any point is left
        PostLeaderboardScores ();

        //highscores
        HighScores0 = new List<string> ();
        // Reset to empty so no rows from a previous state show before any fetch completes.
        HighScores1 = new List<string> ();
        HighScores2 = new List<string> ();
    }


    /// <summary>
    /// login
    /// </summary>
    public void AuthenticatePlayer() {

        // The message shows for 3 seconds. It appears again every time a signed-out guard below
        // calls this method.
        if (amazonVersion == true) {
            InfoPanel.info.ShowInfo ("Google Play Games DISABLED ... Install Google Play version, to use Leaderboards and Achievements", 3.0f);
            return;
        }

        // recommended for debugging:
        PlayGamesPlatform.DebugLogEnabled = true;

        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate ();


        // Authenticate returns at once and ProcessAuthentiation receives the result later. Callers
        // that return right after AuthenticatePlayer therefore never wait for sign-in. Because
        // every signed-out guard calls this, each such call activates the platform again and
        // starts a new attempt.
        Social.localUser.Authenticate (ProcessAuthentiation);

        Debug.Log ("Login Process ...");

    }

    /// <summary>
    /// Processes the authentiation.
    /// called after trying to login
    /// </summary>
    void ProcessAuthentiation(bool success) {

        if (success == true) {

            playerAuthenticated = true;
            

            string userName = Social.localUser.userName;
            // The Contains check keeps each user name in ExtraSaves.info.userNames only once
            // across repeated sign-ins.
            if (!ExtraSaves.info.userNames.Contains (userName)) {
                ExtraSaves.info.userNames.Add (userName);
            }

            // Sends the counters that built up while signed out, now that reports can go through.
            PostLeaderboardScores ();

            print ("successfully authonicated");

        } else {

            // Nothing retries here. The next guarded call that finds the player signed out starts
            // another attempt.
            playerAuthenticated = false;
            print ("fail to authonicate");
        }

    }

    /// <summary>
    /// check whethe user logged in or not
    /// </summary>
    public bool IsAuthenticated() {

        // Asks the platform on every call rather than reading playerAuthenticated.
        if (PlayGamesPlatform.Instance.IsAuthenticated()) {

            return true;

        } else {

            return false;

        }

    }



    /// <summary>
    /// Shows the achieves and leaderboards accesible from memu screen
    /// </summary>
    public void ShowAchieves() {

        // When signed out, the achievements UI is not opened. The player has to call this again
        // once sign-in has finished.
        if (IsAuthenticated () == false) {
            
            AuthenticatePlayer ();

            InfoPanel.info.ShowInfo ("Google Play Games not logged in ... Trying to Connect ...", 3.0f);

        } else {

            Social.ShowAchievementsUI ();

        }

    }

    /// <summary>
    /// Shows the leader boards and achievers
    /// </summary>
    public void ShowLeaderBoards() {

        // Same pattern as ShowAchieves, but for the leaderboard UI.
        if (IsAuthenticated () == false) {
            AuthenticatePlayer ();

            InfoPanel.info.ShowInfo ("Google Play Games not logged in ... Trying to Connect ...", 3.0f);
        } else {

            Social.ShowLeaderboardUI ();

        }

    }

    /// <summary>
    /// Posts all the leaderboard scores and returns the result
    /// </summary>
    public bool PostLeaderboardScores() {

        // A false result means nothing was sent and sign-in was started. A true result only means
        // the reports were issued, because their callbacks only log.
        if (IsAuthenticated () == false) {
            AuthenticatePlayer ();
            return false;
        }

        // Each post method skips a counter of zero or less. For example, with castleLevelsBuilt 0
        // and ufmDefeated 3, only leaderBoards[1] gets a report.
        PostScoreCastle ();

        PostScoreIntruder ();

        PostScoreResTaps ();

        PostScoreMinionSlayer ();

        PostScoreMultiplayerSlayer ();

        return true;
    }

    /// <summary>
    /// Reset all the appropriate stats
    /// </summary>
    void ResetScores() {
        // Clears only the five leaderboard counters. gameOpened, watchedAds and minionsSent keep
        // their values.
        castleLevelsBuilt = 0;
        ufmDefeated = 0;
        resourcesTapped = 0;
        minionsDefeated = 0;
        multiplayerOpsDefeated = 0;
    }

    /// <summary>
    /// Reports the whole running total, not the gain since the last post. Calling this twice in a
    /// row sends the same number twice.
    /// </summary>
    void PostScoreCastle() {

        if (castleLevelsBuilt <= 0) {
            return;
        }

        // The callback logs whether or not the report succeeded.
        Social.ReportScore (castleLevelsBuilt, leaderBoards[0], (bool success) => {
            Debug.Log ("Postedcastle");
        });

    }

    /// <summary>
    /// Same pattern as PostScoreCastle, for ufmDefeated on leaderBoards[1].
    /// </summary>
    void PostScoreIntruder() {

        if (ufmDefeated <= 0) {
            return;
        }

        Social.ReportScore (ufmDefeated, leaderBoards[1], (bool success) => {
            Debug.Log ("Postedufm");
        });

    }

    /// <summary>
    /// Same pattern, for resourcesTapped on leaderBoards[2].
    /// </summary>
    void PostScoreResTaps() {

        if (resourcesTapped <= 0) {
            return;
        }

        Social.ReportScore (resourcesTapped, leaderBoards[2], (bool success) => {
            Debug.Log ("Postedpick");
        });

    }

    /// <summary>
    /// Same pattern, for minionsDefeated on leaderBoards[3].
    /// </summary>
    void PostScoreMinionSlayer() {

        if (minionsDefeated <= 0) {
            return;
        }

        Social.ReportScore(minionsDefeated, leaderBoards[3], (bool success) => {
            Debug.Log ("PostedGiantSlayer");
        });
    }

    /// <summary>
    /// Same pattern, for multiplayerOpsDefeated on leaderBoards[4]. IncrementMultiplayerWin also
    /// calls it directly.
    /// </summary>
    void PostScoreMultiplayerSlayer() {

        if (multiplayerOpsDefeated <= 0) {
            return;
        }

        Social.ReportScore (multiplayerOpsDefeated, leaderBoards[4], (bool success) => {
            Debug.Log ("PostedMultiplayerSlayer");
        });

    }

    /// <summary>
    /// Update all leader boards if there is new high score
    /// </summary>
    bool UpdateCastleLeaderBoard() {

        // Compares the local counter with PlayerScore.value of a LeaderboardScoreData built for
        // leaderBoards[0].
        string ldb = leaderBoards[0];


        LeaderboardScoreData ld = new LeaderboardScoreData (ldb);
        long playerScore = ld.PlayerScore.value;


        // A strictly greater local value returns true. For example, 12 against 9 gives true, while
        // 9 against 9 gives false.
        if (castleLevelsBuilt > playerScore) {
            return true;
        }


        return false;
    }

    /// <summary>
    /// Same comparison as UpdateCastleLeaderBoard, for ufmDefeated against leaderBoards[1].
    /// </summary>
    bool UpdateIntruderLeaderBoard() {

        string ldb = leaderBoards[1];

        LeaderboardScoreData ld = new LeaderboardScoreData (ldb);
        long playerScore = ld.PlayerScore.value;


        if (ufmDefeated > playerScore) {
            return true;
        }


        return false;
    }

    /// <summary>
    /// Same comparison, for resourcesTapped against leaderBoards[2].
    /// </summary>
    bool UpdateResTapsLeaderBoard() {

        string ldb = leaderBoards[2];

        LeaderboardScoreData ld = new LeaderboardScoreData (ldb);
        long playerScore = ld.PlayerScore.value;


        if (resourcesTapped > playerScore) {
            return true;
        }


        return false;
    }

    /// <summary>
    /// Same comparison, for minionsDefeated against leaderBoards[3].
    /// </summary>
    bool UpdateMinionsLeaderBoard() {

        string ldb = leaderBoards[3];

        LeaderboardScoreData ld = new LeaderboardScoreData (ldb);
        long playerScore = ld.PlayerScore.value;


        if (minionsDefeated > playerScore) {
            return true;
        }


        return false;
    }

    /// <summary>
    /// Same comparison, for multiplayerOpsDefeated against leaderBoards[4].
    /// </summary>
    bool UpdateMultiplayerOpsLeaderBoard() {

        string ldb = leaderBoards[4];

        LeaderboardScoreData ld = new LeaderboardScoreData (ldb);
        long playerScore = ld.PlayerScore.value;


        if (multiplayerOpsDefeated > playerScore) {
            return true;
        }


        return false;
    }






    /// <summary>
    /// post acheiver for username
    /// </summary>
    public void PostAchievementPlayer() {

        if (IsAuthenticated () == false) {
            AuthenticatePlayer ();
            return;
        }

        // Progress 100 marks achievement 16 as complete. The banner call runs whatever the
        // report's result.
        Social.ReportProgress (info.achievements[16], 100.0f, (bool success) => {
            GameCenterPlatform.ShowDefaultAchievementCompletionBanner (true);
        });
    }

    /// <summary>
    /// Update achievements if any
    /// </summary>
    void IncrementGameOpened() {
        // The local count rises before the sign-in check, so a launch is counted even while signed
        // out. At startup this runs right after AuthenticatePlayer has only started sign-in, so
        // the step below is sent only if the platform already reports a signed-in player.
        gameOpened++;

        if (IsAuthenticated () == false) {
            AuthenticatePlayer ();
            return;
        }

        // Adds one step to incremental achievement 13. The result is ignored.
        PlayGamesPlatform.Instance.IncrementAchievement (achievements[13], 1, (bool success) => {
            // handle success or failure
        });
    }

    public void IncrementMultiplayerWin() {
        // When signed in, the new total is posted to leaderBoards[4] at once. Otherwise it waits
        // in the counter for the next PostLeaderboardScores.
        multiplayerOpsDefeated = multiplayerOpsDefeated + 1;

        if (IsAuthenticated () == false) {
            AuthenticatePlayer ();
            return;
        }

        PostScoreMultiplayerSlayer ();
    }

    public void IncrementWatchedAd() {
        // Same as IncrementGameOpened: counts locally first, then steps incremental achievement 14
        // only when signed in.
        watchedAds = watchedAds + 1;

        if (IsAuthenticated () == false) {
            AuthenticatePlayer ();
            return;
        }

        PlayGamesPlatform.Instance.IncrementAchievement (achievements[14], 1, (bool success) => {
            // handle success or failure
        });
    }

    public void IncrementMinionsSent() {
        minionsSent = minionsSent + 1;

        if (IsAuthenticated () == false) {
            AuthenticatePlayer ();
            return;
        }

        // The tests are equalities, so only the call that lands exactly on a milestone reports it.
        // Going from 99 to 100 reports achievements[17]; going from 100 to 101 reports nothing.
        if (minionsSent == 100) {
            Social.ReportProgress(achievements[17], 100.0f, (bool success) => {
                GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
            });
        } else if (minionsSent == 500) {
            Social.ReportProgress(achievements[18], 100.0f, (bool success) => {
                GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
            });
        } else if (minionsSent == 1000) {
            Social.ReportProgress(achievements[19], 100.0f, (bool success) => {
                GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
            });
        }
    }
    public void IncrementMinionsDefeated() {
        // Raises the counter only. The matching leaderboard post for leaderBoards[3] happens
        // later, in PostLeaderboardScores.
        minionsDefeated = minionsDefeated + 1;

        if (IsAuthenticated () == false) {
            AuthenticatePlayer ();
            return;
        }


        // Equality milestones as in IncrementMinionsSent, mapping 100, 500 and 1000 to
        // achievements 20, 21 and 22.
        if (minionsDefeated == 100) {
            Social.ReportProgress(achievements[20], 100.0f, (bool success) => {
                GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
            });
        } else if (minionsDefeated == 500) {
            Social.ReportProgress(achievements[21], 100.0f, (bool success) => {
                GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
            });
        } else if (minionsDefeated == 1000) {
            Social.ReportProgress(achievements[22], 100.0f, (bool success) => {
                GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
            });
        }
    }

    public void IncrementStars() {

        if (IsAuthenticated () == false) {
            AuthenticatePlayer ();
            return;
        }

        // No counter is kept here; the star total is read fresh from AvatarInformation on each
        // call.
        int stars = AvatarInformation.information.GetStars ();

        // The thresholds use >=, so every tier already reached is reported again on each call.
        // With 25 stars, achievements 23 and 24 are sent and 25 is not.
        if (stars >= 10) {
            Social.ReportProgress(achievements[23], 100.0f, (bool success) => {
                GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
            });
        }
        if (stars >= 20) {
            Social.ReportProgress(achievements[24], 100.0f, (bool success) => {
                GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
            });
        }
        if (stars >= 50) {
            Social.ReportProgress(achievements[25], 100.0f, (bool success) => {
                GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
            });
        }




        // A second set of tiers reads avatarIDstarsMultiplayer and maps 10, 20 and 50 to
        // achievements 26, 27 and 28 the same way.
        if (AvatarInformation.information.avatarIDstarsMultiplayer >= 10) {
            Social.ReportProgress(achievements[26], 100.0f, (bool success) => {
                GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
            });
        }
        if (AvatarInformation.information.avatarIDstarsMultiplayer >= 20) {
            Social.ReportProgress(achievements[27], 100.0f, (bool success) => {
                GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
            });
        }
        if (AvatarInformation.information.avatarIDstarsMultiplayer >= 50) {
            Social.ReportProgress(achievements[28], 100.0f, (bool success) => {
                GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
            });
        }
    }

    public void DefeatedEnemyWithNuke() {

        if (IsAuthenticated () == false) {
            AuthenticatePlayer ();
            return;
        }


        // Every signed-in call reports achievement 29 as complete again.
        Social.ReportProgress(achievements[29], 100.0f, (bool success) => {
            GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
        });
    }

    public void LevelAchievements() {

        if (IsAuthenticated () == false) {
            AuthenticatePlayer ();
            return;
        }


        // Equality on playerLevel: levels 1, 10, 20 and 40 report achievements 30 to 33, and any
        // other level, such as 15, reports nothing.
        if (AvatarInformation.information.playerLevel == 1) {
            Social.ReportProgress (achievements [30], 100.0f, (bool success) => {
                GameCenterPlatform.ShowDefaultAchievementCompletionBanner (true);
            });
        } else if (AvatarInformation.information.playerLevel == 10) {
            Social.ReportProgress (achievements [31], 100.0f, (bool success) => {
                GameCenterPlatform.ShowDefaultAchievementCompletionBanner (true);
            });
        } else if (AvatarInformation.information.playerLevel == 20) {
            Social.ReportProgress (achievements [32], 100.0f, (bool success) => {
                GameCenterPlatform.ShowDefaultAchievementCompletionBanner (true);
            });
        } else if (AvatarInformation.information.playerLevel == 40) {
            Social.ReportProgress (achievements [33], 100.0f, (bool success) => {
                GameCenterPlatform.ShowDefaultAchievementCompletionBanner (true);
            });
        }
    }



    /// <summary>
    /// fetch top scores
    /// </summary>
    public void GetTopScores0(int board) {

        if (IsAuthenticated () == false) {
            AuthenticatePlayer ();
            return;
        }

        // A call made while a fetch is running returns without effect and is not queued.
        if (scoresLoaded0 == false) {
            return;
        }

        // Each later path must set the flag back to true: no usable scores, a failed load, or
        // WaitPics0 finishing. Until then, further calls are ignored.
        scoresLoaded0 = false;

        // board is an index into leaderBoards and must be between 0 and 4.

        HighScores0 = new List<string> ();
        // Result lists are replaced at once, so readers see empty lists until WaitPics0 fills
        // them.
        tempHighScores0 = new List<string> ();
        friendsList0 = new List<int> ();
        highScoreTexs0 = new List<Texture2D> ();
        users0 = new List<string> ();
        string allScores = string.Empty;

        ILeaderboard leaderboard0 = Social.CreateLeaderboard ();

        leaderboard0.id = leaderBoards[board];
        // Group 0 loads today's global scores; groups 1 and 2 use Week and AllTime.
        leaderboard0.timeScope = TimeScope.Today;
        leaderboard0.userScope = UserScope.Global;

        // LoadScores is asynchronous, and this lambda runs when the platform answers.
        leaderboard0.LoadScores ((bool result) => {

            if (result) {

                foreach(IScore score in leaderboard0.scores) {

                    // Scores of zero or less are dropped. Both lists are filled in the same
                    // branch, so tempHighScores0 and users0 stay aligned. The (int) cast is
                    // unchecked by default, so a long outside int range would wrap.
                    if (score.value > 0) {
                        string myScoreString = ((int)score.value).ToString();

                        allScores = allScores + "\t" + "(" + myScoreString + " - " + score.value + ")" + "\n";
                        tempHighScores0.Add (myScoreString);
                        users0.Add (score.userID);
                    }
                }

                // With no usable scores, there are no profiles to wait for, so the flag is reset
                // and the lists stay empty.
                if (users0.Count > 0) {

                    // The returned profiles may come back in a different order, so
                    // UsersLoadedCallback0 restores the order of users0.
                    Social.LoadUsers(users0.ToArray(), UsersLoadedCallback0);

                } else {

                    scoresLoaded0 = true;

                }

            } else {

                scoresLoaded0 = true;

            }

        });
    }


    /// <summary>
    /// Users the loaded callback.
    /// </summary>
    public void UsersLoadedCallback0(IUserProfile[] user0) {

        // For each position i, when the profile id differs from users0[i], the loop searches for
        // the profile with that id and swaps it into place. For example, with users0 [A,B,C] and
        // profiles [B,C,A], step i=0 gives [A,C,B] and step i=1 gives [A,B,C]. Reading users0[i]
        // requires at least as many ids as profiles.
        loadedUsers0 = user0;

        //sorting
        for (int i = 0; i < loadedUsers0.Length; i++) {

            if (loadedUsers0 [i].id != users0 [i]) {

                IUserProfile temp = loadedUsers0 [i];

                for (int j = 0; j < loadedUsers0.Length; j++) {

                    if (loadedUsers0 [j].id == users0 [i]) {

                        loadedUsers0 [i] = loadedUsers0 [j];
                        loadedUsers0 [j] = temp;

                    }

                }

            }

        }

        // The pictures may arrive after the profiles, so the rows are built in a coroutine on this
        // component.
        StartCoroutine (WaitPics0 (loadedUsers0));

    }


    IEnumerator WaitPics0 (IUserProfile[] profiles0) {

        int i = 0;
        Texture2D image = null;

        for (i = 0; i < profiles0.Length; i++) {
            image = profiles0 [i].image;
        }

        // WaitUntil checks again every frame until every profile has an image, for at most five
        // seconds: a player without a picture gets a blank one below, and scoresLoaded0 is set again.
        float waitEnd = Time.time + 5;
        yield return new WaitUntil (() => {

            int missing = 0;

            for (i = 0; i < profiles0.Length; i++) {

                if (profiles0 [i].image == null) {
                    missing++;
                }

            } 

            // For example, starting at Time.time 12.0 sets waitEnd to 17.0, and the first frame
            // after 17.0 stops the wait even with pictures still missing.
            return missing == 0 || Time.time > waitEnd;

        });

        for (i = 0; i < loadedUsers0.Length; i++) {

            // Each row is the player name, a newline, then the score, such as "Name\n1500". This
            // relies on the reordering having aligned loadedUsers0[i] with tempHighScores0[i].
            string row = loadedUsers0 [i].userName + "\n" + tempHighScores0[i];

            HighScores0.Add (row);

            Texture2D picture = loadedUsers0 [i].image;
            if (picture == null) {
                picture = new Texture2D (96, 96);
            }

            highScoreTexs0.Add (picture);

            // Stored as 1 or 0 so friendsList0[i] describes row i of HighScores0.
            if (loadedUsers0 [i].isFriend) {
                friendsList0.Add (1);
            } else {
                friendsList0.Add (0);
            }

        }
        // Set only after all three lists are complete and of equal length, so a reader that waits
        // for true can read them together.
        scoresLoaded0 = true;
    }

    /// <summary>
    /// fetch top scores
    /// </summary>
    public void GetTopScores1(int board) {

        // Same pipeline as GetTopScores0, with its own flag and lists.
        if (IsAuthenticated () == false) {
            AuthenticatePlayer ();
            return;
        }

        if (scoresLoaded1 == false) {
            return;
        }

        scoresLoaded1 = false;

        HighScores1 = new List<string> ();
        tempHighScores1 = new List<string> ();
        friendsList1 = new List<int> ();
        highScoreTexs1 = new List<Texture2D> ();
        users1 = new List<string> ();
        string allScores = string.Empty;

        ILeaderboard leaderboard1 = Social.CreateLeaderboard ();

        leaderboard1.id = leaderBoards[board];
        // Weekly scope.
        leaderboard1.timeScope = TimeScope.Week;
        leaderboard1.userScope = UserScope.Global;

        leaderboard1.LoadScores ((bool result1) => {

            if (result1) {

                foreach(IScore score in leaderboard1.scores) {

                    if (score.value > 0) {
                        string myScoreString = ((int)score.value).ToString();

                        allScores = allScores + "\t" + "(" + myScoreString + " - " + score.value + ")" + "\n";
                        tempHighScores1.Add (myScoreString);
                        users1.Add (score.userID);
                    }
                }

                if (users1.Count > 0) {

                    Social.LoadUsers(users1.ToArray(), UsersLoadedCallback1);

                } else {

                    scoresLoaded1 = true;

                }

            } else {

                scoresLoaded1 = true;

            }

        });
    }


    /// <summary>
    /// Users the loaded callback.
    /// </summary>
    public void UsersLoadedCallback1(IUserProfile[] user1) {

        // Same reordering as UsersLoadedCallback0, against users1.
        loadedUsers1 = user1;

        //sorting
        for (int i = 0; i < loadedUsers1.Length; i++) {

            if (loadedUsers1 [i].id != users1 [i]) {

                IUserProfile temp = loadedUsers1 [i];

                for (int j = 0; j < loadedUsers1.Length; j++) {

                    if (loadedUsers1 [j].id == users1 [i]) {

                        loadedUsers1 [i] = loadedUsers1 [j];
                        loadedUsers1 [j] = temp;

                    }

                }

            }

        }

        StartCoroutine (WaitPics1 (loadedUsers1));

    }

    /// <summary>
    /// Same as WaitPics0, filling HighScores1, highScoreTexs1 and friendsList1.
    /// </summary>
    IEnumerator WaitPics1 (IUserProfile[] profiles1) {

        int i = 0;
        Texture2D image = null;

        for (i = 0; i < profiles1.Length; i++) {
            image = profiles1 [i].image;
        }

        // Waits for every picture to arrive, for at most five seconds; a missing one is left blank.
        float waitEnd = Time.time + 5;
        yield return new WaitUntil (() => {

            int missing = 0;

            for (i = 0; i < profiles1.Length; i++) {

                if (profiles1 [i].image == null) {
                    missing++;
                }

            } 

            return missing == 0 || Time.time > waitEnd;

        });

        for (i = 0; i < loadedUsers1.Length; i++) {

            string row = loadedUsers1 [i].userName + "\n" + tempHighScores1[i];

            HighScores1.Add (row);

            Texture2D picture = loadedUsers1 [i].image;
            if (picture == null) {
                picture = new Texture2D (96, 96);
            }

            highScoreTexs1.Add (picture);

            if (loadedUsers1 [i].isFriend) {
                friendsList1.Add (1);
            } else {
                friendsList1.Add (0);
            }

        }
        scoresLoaded1 = true;

    }

    /// <summary>
    /// fetch top scores
    /// </summary>
    public void GetTopScores2(int board) {

        // Same pipeline as GetTopScores0, with its own flag and lists.
        if (IsAuthenticated () == false) {
            AuthenticatePlayer ();
            return;
        }

        if (scoresLoaded2 == false) {
            return;
        }


        scoresLoaded2 = false;

        HighScores2 = new List<string> ();
        tempHighScores2 = new List<string> ();
        friendsList2 = new List<int> ();
        highScoreTexs2 = new List<Texture2D> ();
        users2 = new List<string> ();
        string allScores = string.Empty;

        ILeaderboard leaderboard2 = Social.CreateLeaderboard ();

        leaderboard2.id = leaderBoards[board];
        // All-time scope.
        leaderboard2.timeScope = TimeScope.AllTime;
        leaderboard2.userScope = UserScope.Global;

        leaderboard2.LoadScores ((bool result2) => {

            if (result2) {

                foreach(IScore score in leaderboard2.scores) {

                    if (score.value > 0) {
                        string myScoreString = ((int)score.value).ToString();

                        allScores = allScores + "\t" + "(" + myScoreString + " - " + score.value + ")" + "\n";
                        tempHighScores2.Add (myScoreString);
                        users2.Add (score.userID);
                    }
                }

                if (users2.Count > 0) {

                    Social.LoadUsers(users2.ToArray(), UsersLoadedCallback2);

                } else {

                    scoresLoaded2 = true;

                }

            } else {

                scoresLoaded2 = true;

            }

        });
    }


    /// <summary>
    /// Users the loaded callback.
    /// </summary>
    public void UsersLoadedCallback2(IUserProfile[] user2) {

        // Same reordering as UsersLoadedCallback0, against users2.
        loadedUsers2 = user2;

        //sorting
        for (int i = 0; i < loadedUsers2.Length; i++) {

            if (loadedUsers2 [i].id != users2 [i]) {

                IUserProfile temp = loadedUsers2 [i];

                for (int j = 0; j < loadedUsers2.Length; j++) {

                    if (loadedUsers2 [j].id == users2 [i]) {

                        loadedUsers2 [i] = loadedUsers2 [j];
                        loadedUsers2 [j] = temp;

                    }

                }

            }

        }

        StartCoroutine (WaitPics2 (loadedUsers2));

    }

    /// <summary>
    /// Same as WaitPics0, filling HighScores2, highScoreTexs2 and friendsList2.
    /// </summary>
    IEnumerator WaitPics2 (IUserProfile[] profiles2) {

        int i = 0;
        Texture2D image = null;

        for (i = 0; i < profiles2.Length; i++) {
            image = profiles2 [i].image;
        }

        // Waits for every picture to arrive, for at most five seconds; a missing one is left blank.
        float waitEnd = Time.time + 5;
        yield return new WaitUntil (() => {

            int missing = 0;

            for (i = 0; i < profiles2.Length; i++) {

                if (profiles2 [i].image == null) {
                    missing++;
                }

            } 

            return missing == 0 || Time.time > waitEnd;

        });

        for (i = 0; i < loadedUsers2.Length; i++) {

            string row = loadedUsers2 [i].userName + "\n" + tempHighScores2[i];

            HighScores2.Add (row);

            Texture2D picture = loadedUsers2 [i].image;
            if (picture == null) {
                picture = new Texture2D (96, 96);
            }

            highScoreTexs2.Add (picture);

            if (loadedUsers2 [i].isFriend) {
                friendsList2.Add (1);
            } else {
                friendsList2.Add (0);
            }

        }
        scoresLoaded2 = true;

    }





    /// <summary>
    /// The shape JsonUtility writes and reads. Field names become JSON keys, so renaming a field
    /// stops that value from loading from existing files; a missing int key loads as 0.
    /// </summary>
    [System.Serializable]
    class AvatarData
    {

        public int castleLevelsBuilt;
        public int ufmDefeated;
        public int resourcesTapped;
        public int minionsDefeated;
        public int multiplayerOpsDefeated;
        public int gameOpened;
        public int watchedAds;
        public int minionsSent;

        public List<int> futureInts;
        public List<float> futureFloats;
        public List<string> futureStrings;

    }

    public void SaveScores() {

        // Despite the .dat name, the file holds plain JSON text.
        string path = Application.persistentDataPath + "/Scores.dat"; // saving data in this path on any device

        ScoreManagerMy.AvatarData data = new ScoreManagerMy.AvatarData ();

        try{

            data.castleLevelsBuilt = castleLevelsBuilt;
            data.ufmDefeated = ufmDefeated;
            data.resourcesTapped = resourcesTapped;
            data.minionsDefeated = minionsDefeated;
            data.multiplayerOpsDefeated = multiplayerOpsDefeated;

            data.gameOpened = gameOpened;
            data.watchedAds = watchedAds;
            data.minionsSent = minionsSent;

            data.futureInts = futureInts;
            data.futureFloats = futureFloats;
            data.futureStrings = futureStrings;

        }catch{
           
        }

        // Each save replaces the whole file with the current values.
        File.WriteAllText (path, JsonUtility.ToJson (data));

    }

    public void LoadScores() {

        string path = Application.persistentDataPath + "/Scores.dat";

        // When no file exists, such as on a first launch, every field keeps its current value.
        if(File.Exists(path)){

            ScoreManagerMy.AvatarData data = null;

            try{
                // Malformed JSON makes FromJson throw. The catch logs and returns with every field
                // unchanged.
                data = JsonUtility.FromJson<ScoreManagerMy.AvatarData> (File.ReadAllText (path));
            }catch{
                Debug.Log ("Something wasn't loaded");
                return;
            }


            try{

                castleLevelsBuilt = data.castleLevelsBuilt;
                ufmDefeated = data.ufmDefeated;
                resourcesTapped = data.resourcesTapped;
                minionsDefeated = data.minionsDefeated;
                multiplayerOpsDefeated = data.multiplayerOpsDefeated;
                gameOpened = data.gameOpened;
                watchedAds = data.watchedAds;
                minionsSent = data.minionsSent;

                // The lists are replaced by the loaded ones rather than merged.
                futureInts = data.futureInts;
                futureFloats = data.futureFloats;
                futureStrings = data.futureStrings;

            }catch{
                Debug.Log ("Something wasn't loaded");
            }


        }


    }



    void OnApplicationFocus(bool hasFocus) {


        // Losing focus, for example when a mobile app goes to the background, saves first so the
        // counters reach disk before any report or sign-in attempt starts.
        if (hasFocus == false) {
            SaveScores ();

            PostLeaderboardScores ();

        }
    }

    void OnDestroy() {
        // Also saves when the object is destroyed. A duplicate removed in Awake has loaded nothing,
        // so it leaves the file alone.
        if (info == this) {
            SaveScores ();
        }
    }

}

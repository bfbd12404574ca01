/*
 * Drives the start page through a test host: each test loads scene 0, taps objects by name,
 * advances simulated time, then checks what the Play Games platform recorded (screens shown,
 * scores posted, achievements reported, links opened) alongside the game's singletons and save
 * files. Fake sign-in, leaderboard entries and the version site are set before Launch, because the
 * page reads them while it loads. PlayerLoop.Reset between two launches acts as a fresh start of
 * the app, with the save folder kept. Most tests end by asserting PlayerLoop.Errors is empty, so a
 * logged exception fails a test even when its visible checks pass.
 */
using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The start page, played through scene 0, then the rules they rest on.</summary>
public class StartPageTests : GameTest
{
    /// <summary>
    /// The castle board is the first board a panel shows, and NextBoard0 moves panel 0 on to the
    /// UFM board.
    /// </summary>
    const string Castle = GPGSIDs.leaderboard_castle_levels_built, Ufm = GPGSIDs.leaderboard_ufm_defeated;
    /// <summary>
    /// Tests compare this message word for word, so it must change together with the text the page
    /// shows.
    /// </summary>
    const string NotLoggedIn = "Google Play Games not logged in ... Trying to Connect ...";

    /// <summary>Loads the start page and lets the sign-in answer arrive.</summary>
    static void Launch()
    {
        Host.Load(0);
        // A tenth of a second is enough for the sign-in result here; tests that need leaderboard
        // rows or the prize timer wait longer afterwards.
        Host.Wait(0.1f);
    }

    /// <summary>
    /// This is a property rather than a stored field, so each use after a scene reload or
    /// PlayerLoop.Reset reads the current instance.
    /// </summary>
    static ScoreManagerMy Score => ScoreManagerMy.info;

    /// <summary>The rows of a leaderboard panel as the player reads them ("name\nscore").</summary>
    static string[] Rows(int board) => Host.Find("Scores" + board).GetComponentsInChildren<Transform>()
        .Where(t => t.name == "RowText").Select(t => t.GetComponent<Text>().text).ToArray();

    /// <summary>
    /// An achievement counts as reported only when its progress is at least 100; an id that was
    /// never sent gives false instead of throwing.
    /// </summary>
    static bool Reported(string id) => PlayGamesPlatform.Achievements.TryGetValue(id, out double p) && p >= 100;

    [Fact]
    public void SignInAtLaunch_AchievementAndLeaderboardScreens()
    {
        Launch();
        Assert.True(Score.playerAuthenticated);
        // After sign-in at launch, the user's display name "Player" is kept in ExtraSaves' user
        // names.
        Assert.Contains("Player", ExtraSaves.info.userNames);

        Assert.True(Host.Tap("AchievementsButton"));
        Assert.Equal(1, PlayGamesPlatform.AchievementsUIShown);

        // The counter is set just before the tap, so the check below shows that the same tap posts
        // it under user id "player" and opens the screen.
        Score.castleLevelsBuilt = 4;
        Assert.True(Host.Tap("LeaderboardsButton"));
        Assert.Equal(1, PlayGamesPlatform.LeaderboardUIShown);
        Assert.Contains(PlayGamesPlatform.Scores, s => s.leaderboardID == Castle && s.value == 4 && s.userID == "player");
        Assert.Empty(PlayerLoop.Errors);
    }

    [Fact]
    public void SignedOut_ScreensRetrySignIn_MessageShown_CountersKeptUntilSignedIn()
    {
        // Every sign-in fails until this is cleared, both the one at launch and the retries that
        // the buttons make.
        PlayGamesPlatform.SignInFails = true;
        Launch();
        Assert.False(Score.playerAuthenticated);

        Host.Tap("AchievementsButton");
        Host.Wait(0.1f);
        // While signed out, the achievements button opens no screen, even after waiting for its
        // retried sign-in.
        Assert.Equal(0, PlayGamesPlatform.AchievementsUIShown);
        Host.Tap("MultiplayerButton");
        Host.Tap("PlayGamesAchievements");
        // The multiplayer panel's achievements button shows the not-logged-in message instead of a
        // screen.
        Assert.Equal(NotLoggedIn, Host.Read("InfoText"));
        Assert.Equal(0, PlayGamesPlatform.AchievementsUIShown);
        Host.Wait(3.1f);
        // The message is gone within 3.1 seconds, so reading it gives null.
        Assert.Null(Host.Read("InfoText"));

        Score.ufmDefeated = 2;
        // Signed out, the post reports false and sends nothing, yet IncrementMinionsSent still
        // raises the local counter, so progress made offline is kept.
        Assert.False(Score.PostLeaderboardScores());
        Score.IncrementMinionsSent();
        Host.Wait(0.1f);
        Assert.Empty(PlayGamesPlatform.Scores);
        Assert.Equal(1, Score.minionsSent);

        // Sign-in works again: the next press signs in, and the kept counters are posted on success.
        PlayGamesPlatform.SignInFails = false;
        // With sign-in working again, the first press only signs in and posts the kept counters;
        // the screen opens on the second press.
        Host.Tap("LeaderboardsButton");
        Host.Wait(0.1f);
        Assert.True(Score.playerAuthenticated);
        Assert.Equal(0, PlayGamesPlatform.LeaderboardUIShown);
        Assert.Contains(PlayGamesPlatform.Scores, s => s.leaderboardID == Ufm && s.value == 2);
        Host.Tap("LeaderboardsButton");
        Assert.Equal(1, PlayGamesPlatform.LeaderboardUIShown);
    }

    [Fact]
    public void LeaderboardPanels_RowsByTimeScope_ChangeBoard_NoScoresYet()
    {
        // Scores are dated from now: Ann today, Bob three days ago, Cid thirty days ago. The
        // daily, weekly and all-time panels therefore hold one, two and three rows, and Dan's zero
        // score appears in none of them.
        DateTime now = DateTime.Now;
        PlayGamesPlatform.AddScore(Castle, "ann", "Ann", 50, now, true);
        PlayGamesPlatform.AddScore(Castle, "bob", "Bob", 30, now.AddDays(-3), false);
        PlayGamesPlatform.AddScore(Castle, "cid", "Cid", 80, now.AddDays(-30), false);
        PlayGamesPlatform.AddScore(Castle, "dan", "Dan", 0, now, false);
        Launch();
        Assert.True(Host.Tap("MultiplayerButton"));
        // Six seconds lets all three panels fetch their scores and profile pictures.
        Host.Wait(6);

        // The three panels, indexed 0 to 2, show one board in three time scopes.
        Assert.Equal(new[] { "CastleLevel", "CastleLevel", "CastleLevel" }, new[] { 0, 1, 2 }.Select(i => Host.Read("BoardName" + i)));
        Assert.Equal(new[] { "Daily", "Weekly", "All Time" }, new[] { 0, 1, 2 }.Select(i => Host.Read("TimeScope" + i)));
        Assert.Equal(new[] { "Ann\n50" }, Rows(0));
        Assert.Equal(new[] { "Ann\n50", "Bob\n30" }, Rows(1));
        // The profiles come back in id order (ann, bob, cid) and are sorted back to the scores' order.
        Assert.Equal(new[] { "Cid\n80", "Ann\n50", "Bob\n30" }, Rows(2));
        // An empty reload text means the panel found scores.
        Assert.Equal("", Host.Read("ReloadText2"));
        var nm = Host.Find("MultiplayerPanel").GetComponent<NetworkManager>();
        Transform[] rows = Enumerable.Range(0, 3).Select(i => nm.scoreHolder[2].GetChild(i)).ToArray();
        // Each row's rank, counted from 1, sits in the first child of the row's second child.
        Assert.Equal(new[] { "1", "2", "3" }, rows.Select(r => r.GetChild(1).GetChild(0).GetComponent<Text>().text));
        // That same child's Image carries the loaded picture, and here its texture is 96 pixels
        // wide.
        Assert.Equal(96, rows[1].GetChild(1).GetComponent<Image>().sprite.texture.width);
        // Row backgrounds come from leaderButSprites by place: the first row uses sprite 0 and the
        // second uses sprite 1.
        Assert.Same(nm.leaderButSprites[1], rows[1].GetComponent<Image>().sprite);
        Assert.Same(nm.leaderButSprites[0], rows[0].GetComponent<Image>().sprite);

        // The UFM board has no scores, so panel 0 is left with no rows and shows "No Scores Yet".
        Assert.True(Host.Tap("NextBoard0"));
        Host.Wait(0.5f);
        Assert.Equal("UFM Defeated", Host.Read("BoardName0"));
        Assert.Empty(Rows(0));
        Assert.Equal("No Scores Yet", Host.Read("ReloadText0"));

        Host.Tap("PrevBoard0");
        // Going back fetches the castle board again, with the daily row as before.
        Host.Wait(1);
        Assert.Equal("CastleLevel", Host.Read("BoardName0"));
        Assert.Equal(new[] { "Ann\n50" }, Rows(0));
        Assert.Empty(PlayerLoop.Errors);
    }

    [Fact]
    public void GetTopScores_Busy_IgnoresSecondRequestAndBoardChange()
    {
        PlayGamesPlatform.AddScore(Castle, "ann", "Ann", 50, DateTime.Now, false);
        PlayGamesPlatform.AddScore(Ufm, "ann", "Ann", 7, DateTime.Now, false);
        Launch();
        Host.Tap("MultiplayerButton");
        Host.Wait(6);

        // The tap starts a fetch, so scoresLoaded0 stays false until that fetch finishes.
        Host.Tap("NextBoard0");             // loads the UFM board
        Assert.False(Score.scoresLoaded0);
        Score.GetTopScores0(1);             // ignored while loading
        Host.Tap("NextBoard0");             // refused while loading
        // Only the first fetch takes effect: the panel ends on the UFM board with its single row,
        // so neither the direct call nor the second tap changed anything.
        Host.Wait(1.5f);

        Assert.True(Score.scoresLoaded0);
        Assert.Equal("UFM Defeated", Host.Read("BoardName0"));
        Assert.Equal(new[] { "Ann\n7" }, Rows(0));
    }

    // A fetch made again without the panel's reset replaces the rows instead of adding to them.
    [Fact]
    public void GetTopScores_AgainDirectly_ReplacesTheRows()
    {
        PlayGamesPlatform.AddScore(Castle, "ann", "Ann", 50, DateTime.Now, false);
        Launch();
        // Two passes of direct calls skip the panel's reset; if rows were appended, each list
        // would end with two entries.
        for (int pass = 0; pass < 2; pass++)
        {
            Score.GetTopScores0(0);
            Score.GetTopScores1(0);
            Score.GetTopScores2(0);
            Host.Wait(0.5f);
        }
        string[] one = { "Ann\n50" };
        Assert.Equal(one, Score.HighScores0);
        Assert.Equal(one, Score.HighScores1);
        Assert.Equal(one, Score.HighScores2);
    }

    // A player without a picture: the rows come after a few seconds with a blank one, and the panel can load again.
    [Fact]
    public void GetTopScores_PlayerWithoutPicture_RowsStillCome()
    {
        // The final false leaves Ann without a picture.
        PlayGamesPlatform.AddScore(Castle, "ann", "Ann", 50, DateTime.Now, false, false);
        Launch();
        Host.Tap("MultiplayerButton");
        // Ten seconds covers the wait for the missing picture before the rows appear with a blank
        // one.
        Host.Wait(10);
        Assert.Equal(new[] { "Ann\n50" }, Rows(0));
        Assert.True(Score.scoresLoaded0);
        Assert.Empty(PlayerLoop.Errors);
    }

    [Fact]
    public void StatsKeptAcrossLaunches_OnlyPositiveCountersPosted_Milestones()
    {
        Launch();
        // The first launch counts one game opened.
        Assert.Equal(1, Score.gameOpened);
        Score.castleLevelsBuilt = 3;
        Score.resourcesTapped = 120;
        Score.minionsSent = 99;
        // Setting 99 and then incrementing reaches 100, which reports the minion-sending
        // achievement.
        Score.IncrementMinionsSent();
        Score.minionsDefeated = 499;
        // Setting 499 and then incrementing gives 500 minions defeated; this is posted to the
        // leaderboard but does not report achievement_defeated_minions.
        Score.IncrementMinionsDefeated();
        AvatarInformation.information.avatarIDstars[0][0] = 20;
        // Twenty stars on the first avatar report the 10-star and 20-star achievements, but not
        // the 50-star one.
        Score.IncrementStars();
        Score.DefeatedEnemyWithNuke();
        PlayerLevel.information.ExperienceGained(100);
        // Losing focus saves Scores.dat and posts the counters. ufmDefeated and the
        // multiplayer-opponents count are still zero and are not posted, because only positive
        // counters go up.
        Host.Focus(false);

        Assert.True(File.Exists(Path.Combine(SaveFolder, "Scores.dat")));
        Assert.Contains(PlayGamesPlatform.Scores, s => s.leaderboardID == Castle && s.value == 3);
        Assert.Contains(PlayGamesPlatform.Scores, s => s.leaderboardID == GPGSIDs.leaderboard_taps_on_resources && s.value == 120);
        Assert.Contains(PlayGamesPlatform.Scores, s => s.leaderboardID == GPGSIDs.leaderboard_minions_defeated && s.value == 500);
        Assert.DoesNotContain(PlayGamesPlatform.Scores, s => s.leaderboardID == Ufm
            || s.leaderboardID == GPGSIDs.leaderboard_challenge_accepted_number_of_multiplayer_opponents_defeated);
        Assert.True(Reported(GPGSIDs.achievement_sending_minions));
        Assert.True(Reported(GPGSIDs.achievement_defeated_a_mob));
        Assert.False(Reported(GPGSIDs.achievement_defeated_minions));
        Assert.True(Reported(GPGSIDs.achievement_acquired_10_stars) && Reported(GPGSIDs.achievement_acquired_20_stars));
        Assert.False(Reported(GPGSIDs.achievement_acquired_50_stars));
        Assert.True(Reported(GPGSIDs.achievement_nuked));
        Assert.True(Reported(GPGSIDs.achievement_leveling_up));

        // Loading the scenes again brings copies of the manager, which count no launch (the launch came before sign-in).
        Host.Load(1);
        Host.Load(0);
        // The launch count sent to achievement_true_player gets no step from these copies.
        Assert.DoesNotContain(GPGSIDs.achievement_true_player, PlayGamesPlatform.AchievementSteps.Keys);

        // The next launch reads them back and counts itself.
        PlayerLoop.Reset();
        Launch();
        Assert.Equal(2, Score.gameOpened);
        Assert.Equal((3, 120, 100, 500), (Score.castleLevelsBuilt, Score.resourcesTapped, Score.minionsSent, Score.minionsDefeated));
        Assert.Empty(PlayerLoop.Errors);
    }

    // A broken Scores.dat keeps the counters as they were: the launch still counts and the next save mends the file.
    [Fact]
    public void ScoresFile_Broken_LaunchStillCounts()
    {
        // Text that cannot be parsed as JSON.
        File.WriteAllText(Path.Combine(SaveFolder, "Scores.dat"), "{ not json");
        Launch();
        // Both counters keep their defaults, yet the launch is still counted as 1.
        Assert.Equal((1, 0), (Score.gameOpened, Score.castleLevelsBuilt));
        Host.Focus(false);
        // The save written on focus loss holds the counted launch again.
        Assert.Contains("\"gameOpened\":1", File.ReadAllText(Path.Combine(SaveFolder, "Scores.dat")));
        Assert.Empty(PlayerLoop.Errors);
    }

    /// <summary>
    /// The installed version is 1.0 in every case: site controls whether the version page answers
    /// at all, and latest is the version the page names.
    /// </summary>
    [Theory]
    [InlineData("1.0", true, false, "Version : 1.0")] // latest: buttons hidden, version stored
    [InlineData("1.1", true, true, "Old")]            // older: buttons shown
    [InlineData(null, false, false, "")]              // no site: hidden, nothing stored, prize cycle idle
    public void VersionCheck(string latest, bool site, bool buttons, string stored)
    {
        if (site) Site.Start();
        Site.LatestVersion = latest;
        Launch();
        Assert.Equal("Version : 1.0", Host.Read("CurrentVersionText"));
        Assert.Equal(buttons, Host.Find("UpdateButton") != null);
        Assert.Equal(buttons, Host.Find("UpdateBanner") != null);
        // Only a matching version is stored, as "Version : 1.0"; an older one stores the marker
        // "Old", and no answer stores nothing.
        Assert.Equal(stored, AvatarInformation.information.currentVersion);
        if (buttons)
        {
            Host.Tap("UpdateButton");
            // The update button opens the app's store page.
            Assert.StartsWith("https://play.google.com/store/apps/details?id=", Application.OpenedUrls.Last());
        }
        if (!site)
        {
            // Without the site there is no server time, so after three seconds the prize target
            // stays 0 and no timer text is shown.
            Host.Wait(3);
            Assert.Equal(0, AvatarInformation.information.prizeTimeGet);
            Assert.Null(Host.Read("PrizeTimerText"));
        }
    }

    // A version marked old is checked again at the next launch: once the page names this version, the buttons go.
    [Fact]
    public void VersionCheck_MarkedOld_CheckedAgain()
    {
        Site.Start();
        Site.LatestVersion = "1.1";
        Launch();
        // Quitting and then resetting relaunches the app with the "Old" marker saved.
        Host.Quit();
        PlayerLoop.Reset();
        Site.LatestVersion = null;
        Launch();
        Assert.Null(Host.Find("UpdateButton"));
        Assert.Equal("Version : 1.0", AvatarInformation.information.currentVersion);
    }

    [Fact]
    public void PrizeCycle_ServerTime_Countdown_PrizeEnemy_Prize_Restarts()
    {
        Site.Start();
        // Times are read as hhmmss numbers, so 12:00:00 is 120000 and the new target twenty
        // seconds later is 120020.
        Site.Now = () => new DateTime(2026, 1, 5, 12, 0, 0, DateTimeKind.Local);
        Launch();
        Host.Wait(2.5f);
        Assert.Equal(120000 + 20, AvatarInformation.information.prizeTimeGet);
        // The timer counts down in whole seconds: 00.19 here and 00.14 five seconds later.
        Assert.Equal("00.19", Host.Read("PrizeTimerText"));
        Host.Wait(5);
        Assert.Equal("00.14", Host.Read("PrizeTimerText"));

        Host.Wait(14.5f);
        Assert.Null(Host.Read("PrizeTimerText"));
        // At zero the timer text goes away, "Tap Now!" shows, and a prize enemy is placed in
        // PrizeEnemyArea.
        Assert.Equal("Tap Now!", Host.Read("TapNowText"));
        var holder = Host.Find("PrizeEnemyArea").transform;
        var enemy = holder.GetChild(0).GetComponent<Enemy>();
        float gold = GameInformation.information.goldCoins, xp = AvatarInformation.information.experience;
        int power = AvatarInformation.information.powerUps.Sum();
        int taps = 0;
        // The limit of ten taps only keeps the loop finite; the enemy dies in five or six, and its
        // death sets the target back to 0.
        while (enemy.health > 0 && taps < 10) { Host.Tap("PrizeEnemyArea"); taps++; }
        Assert.InRange(taps, 5, 6);
        Assert.Equal(0, AvatarInformation.information.prizeTimeGet);

        string shown = Host.Read("InfoText");
        // The test cannot choose the prize kind, so it checks whatever the message names: 100
        // gold, 250 XP, or one more power-up.
        if (shown == "Prize : + 100 Gold Coins") Assert.Equal(gold + 100, GameInformation.information.goldCoins);
        else if (shown == "Prize : + 250 XP") Assert.Equal(xp + 250, AvatarInformation.information.experience);
        else
        {
            Assert.StartsWith("Prize : + 1 ", shown);
            Assert.Equal(power + 1, AvatarInformation.information.powerUps.Sum());
        }

        // The dead enemy goes after a second and a new countdown starts from the server time.
        Host.Wait(3);
        // The dead enemy is removed and the target is set again to server time plus twenty.
        Assert.Equal(0, holder.childCount);
        Assert.Equal(120000 + 20, AvatarInformation.information.prizeTimeGet);
        Assert.NotNull(Host.Read("PrizeTimerText"));
        Assert.Empty(PlayerLoop.Errors);
    }

    [Theory]
    [InlineData(240010, 0, 0, 30, 240010, null)]     // set before midnight for just after it: now wraps to 240030, overdue
    [InlineData(130000, 12, 0, 0, 120020, "00.19")]  // too far ahead: capped to now + 20
    [InlineData(120010, 12, 0, 0, 120010, "00.09")]  // inside the interval: kept
    [InlineData(0, 0, 0, 0, 20, "00.19")]            // exactly midnight reads as 0: a new target
    public void PrizeTime_StoredTarget_MidnightWrapAndCap(int target, int h, int m, int s, int kept, string timer)
    {
        Site.Start();
        Site.Now = () => new DateTime(2026, 1, 5, h, m, s, DateTimeKind.Local);
        Launch();
        // The target and a matching time zone are set before the 2.5-second wait, during which the
        // page reads the server time and checks this target against it.
        AvatarInformation.information.prizeTimeGet = target;
        AvatarInformation.information.prizeTimezone = TimeZone.CurrentTimeZone.StandardName;
        Host.Wait(2.5f);
        Assert.Equal(kept, AvatarInformation.information.prizeTimeGet);
        Assert.Equal(timer, Host.Read("PrizeTimerText"));
        // An overdue target shows no timer and places the prize enemy; a running countdown leaves
        // the area empty.
        Assert.Equal(timer == null, Host.Find("PrizeEnemyArea").transform.childCount == 1);
    }

    [Fact]
    public void MultiplayerPrizePanel_ClaimGivesExperienceOnce()
    {
        Launch();
        // Fifteen multiplayer stars unlock prize 1 and leave prize 2 locked, since it costs 32.
        AvatarInformation.information.avatarIDstarsMultiplayer = 15;
        Assert.True(Host.Tap("AvatarButton"));
        Assert.Equal("15", Host.Read("MultiplayerStarsText"));
        Assert.Null(Host.Find("PrizeLock1"));
        Assert.Equal("32", Host.Read("PrizeCost2"));
        Assert.Equal("+ 225 XP", Host.Read("PrizeXp0"));

        Host.Tap("ClaimPrize0");
        Assert.Equal("Level 1", Host.Read("LevelText"));
        // Claiming 225 XP from zero leaves the player at level 1 with 225 of the 300 XP that level
        // needs.
        Assert.Equal("225 / 300 XP", Host.Read("XpText"));
        Assert.Equal("+ 225 XP", Host.Read("XpFloater(Clone)"));
        Assert.Null(Host.Find("ClaimPrize0"));
        Host.Tap("ClaimPrize2");            // 32 stars needed
        // The XP has not changed, so the locked claim gave nothing.
        Assert.Equal("225 / 300 XP", Host.Read("XpText"));

        Host.Tap("ClosePrizePanel");
        Host.Wait(0.5f);
        Assert.Null(Host.Find("MultiplayerPrizePanel"));
        // Reopening rebuilds the panel from multiplayerPrizesAquired, which holds only the claimed
        // index 0.
        Host.Tap("AvatarButton");
        Assert.Null(Host.Find("ClaimPrize0"));
        Assert.NotNull(Host.Find("ClaimPrize1"));
        Assert.Equal(new[] { 0 }, AvatarInformation.information.multiplayerPrizesAquired);
        Assert.Empty(PlayerLoop.Errors);
    }

    // What the start page gives (a claimed prize's XP, the gold prize) is kept when the game is left and launched again.
    [Fact]
    public void StartPageWinnings_KeptAcrossARelaunch()
    {
        Launch();
        AvatarInformation.information.avatarIDstarsMultiplayer = 15;
        Host.Tap("AvatarButton");
        Host.Tap("ClaimPrize0");
        // GivePrize(0) is the gold prize, giving 100 coins on a zero balance.
        InfoPanel.info.GivePrize(0);
        Host.Quit();
        PlayerLoop.Reset();
        Launch();
        Assert.Equal("Level 1", Host.Read("LevelText"));
        Assert.Equal(new[] { 0 }, AvatarInformation.information.multiplayerPrizesAquired);
        Assert.Equal(100, GameInformation.information.goldCoins);
    }

    [Fact]
    public void Extras_TargetsBullets_Console_Links_Tweet_ScreenShot_Exit()
    {
        Launch();
        Assert.True(Host.Tap("StartTarget1"));
        // Tapping target 1 removes it at once; within 1.2 seconds target 0 and both bullets are
        // gone too.
        Assert.Null(Host.Find("StartTarget1"));
        Host.Wait(1.2f);
        Assert.Null(Host.Find("StartTarget0"));
        Assert.Null(Host.Find("StartBullet0"));
        Assert.Null(Host.Find("StartBullet1"));

        Host.Tap("DebugButton");
        Debug.Log("hello console");
        Host.Wait(0.02f);
        // The debug console captures logged messages, and a frame later its text area starts with
        // the message followed by a newline.
        Assert.StartsWith("hello console\n", GUI.LastTextArea);

        Host.Tap("RateButton");
        Assert.StartsWith("https://play.google.com/store/apps/details?id=", Application.OpenedUrls.Last());
        Host.Tap("TweetButton");
        Assert.StartsWith("http://twitter.com/intent/tweet?text=Check+this+amazing+game%21%0a", Application.OpenedUrls.Last());
        Host.Tap("ScreenShotButton");
        // The screenshot is written as screenshot.png in the save folder.
        Assert.True(File.Exists(Path.Combine(SaveFolder, "screenshot.png")));
        // This is checked before the exit tap, so quitting is shown to come only from the exit
        // button.
        Assert.False(Application.QuitCalled);
        Host.Tap("ExitButton");
        Assert.True(Application.QuitCalled);
        Assert.Empty(PlayerLoop.Errors);
    }
}

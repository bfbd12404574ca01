// Stand-in for the Google Play Games plugin (GooglePlayGames.PlayGamesPlatform): local sign-in, achievements and leaderboards kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        // Host/test settings and records (static: they stand for the service and the device account).
        public static bool DebugLogEnabled;
        /// <summary>Makes every sign-in fail (signed-out paths).</summary>
        public static bool SignInFails;
        public static string UserName = "Player", UserId = "player";
        /// <summary>How often the achievement / leaderboard screens were shown.</summary>
        public static int AchievementsUIShown, LeaderboardUIShown;
        /// <summary>Reported progress (percent, best kept) and incremental steps per achievement id.</summary>
        public static readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();
        public static readonly Dictionary<string, int> AchievementSteps = new Dictionary<string, int>();
        /// <summary>Kept scores (a lower score of the same board, user and day is not kept).</summary>
        public static readonly List<PlayGamesScore> Scores = new List<PlayGamesScore>();
        static readonly Dictionary<string, PlayGamesUserProfile> users = new Dictionary<string, PlayGamesUserProfile>();
        /// <summary>Rows a leaderboard load returns at most (the plugin's maximum).</summary>
        const int MaxResults = 25;

        static PlayGamesPlatform instance;
        public static PlayGamesPlatform Instance => instance ?? (instance = new PlayGamesPlatform());
        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        /// <summary>Another player's score (and profile, with or without a picture), kept as if reported at that date.</summary>
        public static void AddScore(string leaderboardId, string userId, string userName, long value, DateTime date, bool isFriend, bool picture = true)
        {
            users[userId] = new PlayGamesUserProfile(userId, userName, isFriend, picture);
            Keep(new PlayGamesScore(leaderboardId, userId, value, date));
        }

        /// <summary>Forgets everything (signed out, no scores, no achievements, default settings): for tests.</summary>
        public static void Reset()
        {
            if (Social.Active == instance) Social.Active = null;
            instance = null;
            SignInFails = DebugLogEnabled = false;
            UserName = "Player"; UserId = "player";
            AchievementsUIShown = LeaderboardUIShown = 0;
            Achievements.Clear(); AchievementSteps.Clear(); Scores.Clear(); users.Clear();
            PlayGamesHelperObject.Clear();
        }

        static void Keep(PlayGamesScore s)
        {
            if (Scores.Any(o => o.leaderboardID == s.leaderboardID && o.userID == s.userID && o.value >= s.value && o.date.Date == s.date.Date)) return;
            Scores.Add(s);
        }

        public ILocalUser localUser => user;
        public bool IsAuthenticated() => user.authenticated;

        internal void SignIn(Action<bool> callback) => PlayGamesHelperObject.RunOnGameThread(() =>
        {
            user.authenticated = user.authenticated || !SignInFails;
            if (DebugLogEnabled) Debug.Log("PlayGames sign-in " + (user.authenticated ? "succeeded: " + UserName : "failed"));
            callback?.Invoke(user.authenticated);
        });

        /// <summary>Runs the action when signed in; the callback gets the result on a later frame.</summary>
        void Do(Action action, Action<bool> callback)
        {
            bool ok = IsAuthenticated();
            if (ok) action();
            PlayGamesHelperObject.RunOnGameThread(() => callback?.Invoke(ok));
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback) => Do(() =>
            Achievements[achievementID] = Math.Max(progress, Achievements.TryGetValue(achievementID, out double p) ? p : 0), callback);

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback) => Do(() =>
            AchievementSteps[achievementID] = steps + (AchievementSteps.TryGetValue(achievementID, out int n) ? n : 0), callback);

        public void ReportScore(long score, string board, Action<bool> callback) => Do(() =>
            Keep(new PlayGamesScore(board, UserId, score, DateTime.Now)), callback);

        public void ShowAchievementsUI() { if (IsAuthenticated()) AchievementsUIShown++; }
        public void ShowLeaderboardUI() { if (IsAuthenticated()) LeaderboardUIShown++; }

        public ILeaderboard CreateLeaderboard() => new PlayGamesLeaderboard();

        /// <summary>The best kept score per user for the board's id and time scope, best first.</summary>
        internal void LoadScores(PlayGamesLeaderboard board, Action<bool> callback)
        {
            bool ok = IsAuthenticated();
            PlayGamesHelperObject.RunOnGameThread(() =>
            {
                if (ok)
                {
                    DateTime today = DateTime.Now.Date;
                    board.scores = Scores
                        .Where(s => s.leaderboardID == board.id
                            && (board.timeScope == TimeScope.AllTime || s.date.Date == today || (board.timeScope == TimeScope.Week && s.date.Date > today.AddDays(-7))))
                        .GroupBy(s => s.userID).Select(g => g.OrderByDescending(s => s.value).First())
                        .OrderByDescending(s => s.value).Take(MaxResults).ToArray<IScore>();
                }
                callback?.Invoke(ok);
            });
        }

        /// <summary>Best kept all-time score of the signed-in player on a board (value 0 if none).</summary>
        internal IScore LocalBest(string leaderboardId) =>
            Scores.Where(s => s.leaderboardID == leaderboardId && s.userID == UserId).OrderByDescending(s => s.value).FirstOrDefault()
            ?? new PlayGamesScore(leaderboardId, UserId, 0, DateTime.Now);

        /// <summary>Profiles of the known ids (the players who reported or were added), each with a blank image unless it has
        /// no picture; in the order of their ids, as the service keeps no order of the request.</summary>
        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            IUserProfile[] found = userIDs.OrderBy(id => id, StringComparer.Ordinal).Select(id => id == UserId ? user : users.TryGetValue(id, out var u) ? u : null)
                .Where(u => u != null).ToArray();
            PlayGamesHelperObject.RunOnGameThread(() => callback?.Invoke(found));
        }
    }

    public class PlayGamesUserProfile : IUserProfile
    {
        readonly string name, uid;
        readonly bool picture;
        Texture2D img;
        public PlayGamesUserProfile(string id, string userName, bool friend, bool hasPicture = true) { uid = id; name = userName; isFriend = friend; picture = hasPicture; }
        public virtual string userName => name;
        public virtual string id => uid;
        public bool isFriend { get; }
        /// <summary>Null for a player without a picture, as the plugin gives for a profile with no avatar.</summary>
        public Texture2D image => picture ? img ?? (img = new Texture2D(96, 96)) : null;
    }

    public class PlayGamesLocalUser : PlayGamesUserProfile, ILocalUser
    {
        public PlayGamesLocalUser() : base(null, null, false) { }
        public override string userName => authenticated ? PlayGamesPlatform.UserName : "";
        public override string id => authenticated ? PlayGamesPlatform.UserId : "";
        public bool authenticated { get; internal set; }
        public void Authenticate(Action<bool> callback) => PlayGamesPlatform.Instance.SignIn(callback);
    }

    public class PlayGamesScore : IScore
    {
        public PlayGamesScore(string board, string user, long val, DateTime when) { leaderboardID = board; userID = user; value = val; date = when; }
        public string leaderboardID { get; }
        public long value { get; }
        public string userID { get; }
        public DateTime date { get; }
    }

    public class PlayGamesLeaderboard : ILeaderboard
    {
        public string id { get; set; }
        public UserScope userScope { get; set; }
        public TimeScope timeScope { get; set; }
        public IScore[] scores { get; internal set; } = new IScore[0];
        public void LoadScores(Action<bool> callback) => PlayGamesPlatform.Instance.LoadScores(this, callback);
    }

    /// <summary>Runs the plugin's callbacks on the game thread in a later frame, as the plugin's helper object does.</summary>
    public class PlayGamesHelperObject : MonoBehaviour
    {
        static PlayGamesHelperObject helper;
        static readonly List<Action> queue = new List<Action>();

        public static void RunOnGameThread(Action action)
        {
            if (helper == null)
            {
                GameObject go = new GameObject("PlayGamesHelperObject");
                DontDestroyOnLoad(go);
                helper = go.AddComponent<PlayGamesHelperObject>();
            }
            queue.Add(action);
        }

        internal static void Clear()
        {
            queue.Clear();
            if (helper != null) Destroy(helper.gameObject);
            helper = null;
        }

        void Update()
        {
            Action[] due = queue.ToArray();
            queue.Clear();
            foreach (Action a in due) a();
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class LeaderboardScoreData
    {
        public LeaderboardScoreData(string leaderboardId)
        {
            PlayerScore = PlayGamesPlatform.Instance.LocalBest(leaderboardId);
        }
        public IScore PlayerScore { get; }
    }
}

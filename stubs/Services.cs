// Stand-ins for the sign-in, leaderboard, ad and billing services (Unity's Social API with
// GooglePlayGames, admob, Soomla.Store). In memory; no network, no real ads, no real payments.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public enum UserScope { Global, FriendsOnly }

    public interface IUserProfile
    {
        string id { get; }
        string userName { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        string userID { get; }
        long value { get; }
        string formattedValue { get; }
    }

    public interface ILeaderboard
    {
        string id { get; set; }
        UserScope userScope { get; set; }
        string title { get; }
        IScore[] scores { get; }
        void LoadScores(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform active;

        public static ISocialPlatform Active
        {
            // When nothing is set, this falls back to the Play Games platform. In Unity, the
            // built-in default platform stays active until PlayGamesPlatform.Activate assigns
            // another one.
            get { return active ?? (active = PlayGamesPlatform.Instance); }
            set { active = value; }
        }

        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }

        public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) { Active.LoadUsers(userIDs, callback); }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart { TopScores, PlayerCentered }

    public enum LeaderboardCollection { Public, Social }

    public enum LeaderboardTimeSpan { Daily, Weekly, AllTime }

    public class LeaderboardScoreData
    {
        public IScore[] Scores { get; internal set; }
        public IScore PlayerScore { get; internal set; }
    }

    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames
{
    /// <summary>Scores and players kept in memory; signing in signs in one local player.</summary>
    public class PlayGamesPlatform : ISocialPlatform
    {
        class Profile : IUserProfile, ILocalUser
        {
            public string id { get; set; }
            public string userName { get; set; }
            public bool authenticated { get; set; }

            /// <summary>
            /// Sign-in succeeds at once, shows no account prompt and cannot fail. With Google Play
            /// Games, the callback can report false.
            /// </summary>
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                users[id] = this;
                callback(true);
            }
        }

        class Score : IScore
        {
            public string userID { get; set; }
            public long value { get; set; }
            public string formattedValue { get { return value.ToString(); } }
        }

        class Board : ILeaderboard
        {
            public string id { get; set; }
            public UserScope userScope { get; set; }
            public string title { get { return id; } }
            public IScore[] scores { get; private set; } = new IScore[0];

            /// <summary>
            /// This ignores userScope and always loads the whole board ranked by value. Unity's
            /// leaderboard limits the scores it loads to its user scope.
            /// </summary>
            public void LoadScores(Action<bool> callback)
            {
                scores = Ranked(id);
                callback(scores.Length > 0);
            }
        }

        static readonly Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();
        static readonly Dictionary<string, Profile> users = new Dictionary<string, Profile>();
        static Profile local = new Profile { id = "local_player", userName = "Player" };
        static PlayGamesPlatform instance;

        public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

        /// <summary>
        /// The configuration argument is ignored here, and a fresh platform is created in every
        /// case.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { instance = new PlayGamesPlatform(); }

        public static PlayGamesPlatform Activate()
        {
            UnityEngine.Social.Active = Instance;
            return Instance;
        }

        internal static void Reset()
        {
            boards.Clear();
            users.Clear();
            local = new Profile { id = "local_player", userName = "Player" };
            instance = null;
            UnityEngine.Social.Active = null;
        }

        /// <summary>For tests: a score that another player reported from their own device.</summary>
        public static void AddScore(string board, string userId, long score)
        {
            Keep(board, userId, score);
        }

        static void Keep(string board, string userId, long score)
        {
            if (!boards.ContainsKey(board)) boards[board] = new Dictionary<string, long>();
            long best;
            if (!boards[board].TryGetValue(userId, out best) || score > best) boards[board][userId] = score;
        }

        static IScore[] Ranked(string board)
        {
            Dictionary<string, long> scores;
            if (!boards.TryGetValue(board, out scores)) return new IScore[0];
            return scores.OrderByDescending(s => s.Value).Select(s => (IScore)new Score { userID = s.Key, value = s.Value }).ToArray();
        }

        public ILocalUser localUser { get { return local; } }

        public bool IsAuthenticated() { return local.authenticated; }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (local.authenticated) Keep(board, local.id, score);
            callback(local.authenticated);
        }

        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            callback(userIDs.Where(users.ContainsKey).Select(id => (IUserProfile)users[id]).ToArray());
        }

        public ILeaderboard CreateLeaderboard() { return new Board(); }

        /// <summary>
        /// The start, collection and timeSpan arguments are ignored. Google Play Games uses them to
        /// choose and window the scores it returns.
        /// </summary>
        public void LoadScores(string board, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            IScore[] ranked = Ranked(board);
            callback(new LeaderboardScoreData
            {
                Scores = ranked.Take(rowCount).ToArray(),
                PlayerScore = ranked.FirstOrDefault(s => s.userID == local.id) ?? new Score { userID = local.id }
            });
        }

        /// <summary>
        /// This only logs a line, and no leaderboard screen opens.
        /// </summary>
        public void ShowLeaderboardUI(string board) { UnityEngine.Debug.Log("Leaderboard UI: " + board); }
    }
}

namespace admob
{
    public delegate void AdmobEventHandler(string eventName, string msg);

    public static class AdmobEvent
    {
        public const string onAdOpened = "onAdOpened";
        public const string onAdClosed = "onAdClosed";
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public static class AdPosition
    {
        public const int TOP_CENTER = 2;
    }

    /// <summary>One interstitial at a time; showing it opens and closes it at once.</summary>
    public class Admob
    {
        static Admob instance;
        string interstitialId;
        bool interstitialReady;
        readonly HashSet<string> banners = new HashSet<string>();

        public AdmobEventHandler interstitialEventHandler;

        public static Admob Instance() { return instance ?? (instance = new Admob()); }

        internal static void Reset() { instance = null; }

        public void initAdmob(string bannerId, string fullId) { interstitialId = fullId; }

        /// <summary>
        /// The interstitial is ready at once whenever initAdmob was given an id, and no ad is
        /// fetched over the network.
        /// </summary>
        public void loadInterstitial() { interstitialReady = interstitialId != null; }

        public bool isInterstitialReady() { return interstitialReady; }

        public void showInterstitial()
        {
            if (!interstitialReady) return;
            interstitialReady = false;
            UnityEngine.Debug.Log("Ad: interstitial " + interstitialId);
            if (interstitialEventHandler != null) interstitialEventHandler(AdmobEvent.onAdOpened, "");
            if (interstitialEventHandler != null) interstitialEventHandler(AdmobEvent.onAdClosed, "");
        }

        /// <summary>
        /// The size, position and margin arguments are ignored, and only the banner's name is
        /// tracked.
        /// </summary>
        public void showBannerRelative(AdSize size, int position, int marginY, string name)
        {
            if (banners.Add(name)) UnityEngine.Debug.Log("Ad: banner " + name + " shown");
        }

        public void removeBanner(string name)
        {
            if (banners.Remove(name)) UnityEngine.Debug.Log("Ad: banner " + name + " removed");
        }
    }
}

namespace Soomla.Store
{
    public class LifetimeVG
    {
        public LifetimeVG(string name, string description, string itemId) { ItemId = itemId; }

        public string ItemId { get; }
    }

    public static class StoreEvents
    {
        public static event Action<string> OnItemPurchased;

        internal static void Purchased(string itemId) { if (OnItemPurchased != null) OnItemPurchased(itemId); }

        internal static void Reset() { OnItemPurchased = null; }
    }

    /// <summary>The market answers unpaid unless a test marks it paid.</summary>
    public static class SoomlaStore
    {
        internal static bool paid;
        internal static readonly HashSet<string> bought = new HashSet<string>();
        internal static readonly Dictionary<string, int> balances = new Dictionary<string, int>();

        /// <summary>For tests only: the market takes payments from here on.</summary>
        public static void MarkPaidForTest() { paid = true; }

        internal static void Reset()
        {
            paid = false;
            bought.Clear();
            balances.Clear();
            StoreEvents.Reset();
        }

        public static void RestoreTransactions()
        {
            if (!paid) return;
            foreach (string itemId in bought) balances[itemId] = 1;
        }
    }

    public static class StoreInventory
    {
        /// <summary>
        /// Without MarkPaidForTest, the purchase only logs and no store event is raised. Soomla
        /// would open the market's purchase flow instead.
        /// </summary>
        public static void BuyItem(string itemId)
        {
            if (!SoomlaStore.paid)
            {
                UnityEngine.Debug.Log("Store: purchase of " + itemId + " not paid");
                return;
            }
            SoomlaStore.bought.Add(itemId);
            SoomlaStore.balances[itemId] = 1;
            StoreEvents.Purchased(itemId);
        }

        public static int GetItemBalance(string itemId)
        {
            int balance;
            return SoomlaStore.balances.TryGetValue(itemId, out balance) ? balance : 0;
        }
    }
}

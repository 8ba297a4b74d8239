// Stand-in for the score server and its sign-in (Social): sign-in succeeds, reported scores and
// achievement progress are kept in memory, and the Show*UI calls print what is kept.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string id { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        string userID { get; }
        long value { get; }
    }

    public interface IAchievement
    {
        string id { get; }
        double percentCompleted { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class Player : ILocalUser
        {
            /// <summary>
            /// A fixed id here, while the real local user's id comes from the platform.
            /// </summary>
            public string id { get { return "player"; } }
            public bool authenticated { get; private set; }
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                callback(true);
            }
        }

        class Entry : IScore, IAchievement
        {
            public string userID { get; set; }
            public long value { get; set; }
            public string id { get; set; }
            public double percentCompleted { get; set; }
        }

        static Player mPlayer = new Player();
        static Dictionary<string, long> mScores = new Dictionary<string, long>();
        static Dictionary<string, double> mAchievements = new Dictionary<string, double>();

        public static ILocalUser localUser { get { return mPlayer; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (mPlayer.authenticated)
                mScores[board] = score;
            callback(mPlayer.authenticated);
        }

        public static void LoadScores(string board, Action<IScore[]> callback)
        {
            long score;
            // Gives at most one score, the local player's last one for the board, while a real
            // leaderboard can hold many players' scores.
            callback(mScores.TryGetValue(board, out score) ? new IScore[] { new Entry { userID = mPlayer.id, value = score } } : new IScore[0]);
        }

        public static void ReportProgress(string id, double progress, Action<bool> callback)
        {
            if (mPlayer.authenticated)
                mAchievements[id] = progress;
            callback(mPlayer.authenticated);
        }

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            List<IAchievement> all = new List<IAchievement>();
            foreach (KeyValuePair<string, double> a in mAchievements)
                all.Add(new Entry { id = a.Key, percentCompleted = a.Value });
            callback(all.ToArray());
        }

        public static void ShowAchievementsUI()
        {
            List<string> all = new List<string>();
            foreach (KeyValuePair<string, double> a in mAchievements)
                all.Add(a.Key + " " + a.Value + "%");
            Console.WriteLine("score server: achievements " + (all.Count > 0 ? string.Join(", ", all) : "none"));
        }

        public static void ShowLeaderboardUI()
        {
            List<string> all = new List<string>();
            foreach (KeyValuePair<string, long> s in mScores)
                all.Add(s.Key + " " + s.Value);
            Console.WriteLine("score server: leaderboard " + (all.Count > 0 ? string.Join(", ", all) : "empty"));
        }
    }
}

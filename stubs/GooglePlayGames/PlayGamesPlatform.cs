// Stand-in for Google Play Games' PlayGamesPlatform: a signed-in local player and leaderboards kept in memory, ranked and returned page by page.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform instance;

        private static readonly PlayGamesLocalUser local = new PlayGamesLocalUser();

        /// <summary>Every known player by id, the local one included.</summary>
        private static readonly Dictionary<string, PlayGamesUserProfile> users = new Dictionary<string, PlayGamesUserProfile>();

        /// <summary>Each board's best entry per player id.</summary>
        private static readonly Dictionary<string, Dictionary<string, BoardEntry>> boards = new Dictionary<string, Dictionary<string, BoardEntry>>();

        /// <summary>Counts the best scores set, so equal scores rank by which was set first.</summary>
        private static long entryCount;

        static PlayGamesPlatform()
        {
            Clear();
            EngineLoop.Resetting += Clear;
        }

        private PlayGamesPlatform()
        {
        }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlayGamesPlatform();
                }
                return instance;
            }
        }

        public ILocalUser localUser => local;

        /// <summary>Makes this platform the one Social forwards to.</summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        /// <summary>Stand-in only: seeds a board with another player's score (kept if it beats the player's best).</summary>
        public static void StandInAddScore(string board, string userId, string userName, long score)
        {
            if (!users.ContainsKey(userId))
            {
                users[userId] = new PlayGamesUserProfile(userId, userName, "");
            }
            Record(board, userId, score);
        }

        /// <summary>
        /// Only the local player and players added by StandInAddScore are found, whereas the Play
        /// Games plugin asks the service for any id.
        /// </summary>
        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            List<IUserProfile> found = new List<IUserProfile>();
            foreach (string id in userIDs)
            {
                if (users.TryGetValue(id, out PlayGamesUserProfile profile))
                {
                    found.Add(profile);
                }
            }
            callback(found.ToArray());
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            // Unlike the Play Games plugin, which reports false when the player has not signed in,
            // this stub records the score and reports success whether or not Authenticate has run.
            Record(board, local.id, score);
            callback(true);
        }

        public void ShowLeaderboardUI()
        {
            // Only logs a line, where the plugin would open the Play Games leaderboard screen.
            Debug.Log("[PlayGames] ShowLeaderboardUI");
        }

        /// <summary>Every board keeps one list, whatever the collection and time span asked.</summary>
        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            List<BoardEntry> ranked = Ranked(leaderboardId);
            int first = 0;
            if (start == LeaderboardStart.PlayerCentered)
            {
                // The page holds the local player near its middle; an unranked player gets the top page.
                int index = ranked.FindIndex(e => e.UserId == local.id);
                if (index >= 0)
                {
                    first = Math.Max(0, Math.Min(index - rowCount / 2, ranked.Count - rowCount));
                }
            }
            callback(Page(leaderboardId, ranked, first, rowCount));
        }

        public void LoadMoreScores(ScorePageToken token, int rowCount, Action<LeaderboardScoreData> callback)
        {
            callback(Page(token.Board, Ranked(token.Board), token.First, rowCount));
        }

        private static void Record(string board, string userId, long score)
        {
            if (!boards.TryGetValue(board, out Dictionary<string, BoardEntry> entries))
            {
                entries = new Dictionary<string, BoardEntry>();
                boards[board] = entries;
            }
            if (!entries.TryGetValue(userId, out BoardEntry entry) || score > entry.Score)
            {
                entries[userId] = new BoardEntry(userId, score, entryCount++);
            }
        }

        private static List<BoardEntry> Ranked(string board)
        {
            List<BoardEntry> ranked = new List<BoardEntry>();
            if (boards.TryGetValue(board, out Dictionary<string, BoardEntry> entries))
            {
                ranked.AddRange(entries.Values);
            }
            ranked.Sort((a, b) => a.Score != b.Score ? b.Score.CompareTo(a.Score) : a.Order.CompareTo(b.Order));
            return ranked;
        }

        private static LeaderboardScoreData Page(string board, List<BoardEntry> ranked, int first, int rowCount)
        {
            int end = Math.Min(ranked.Count, first + rowCount);
            List<IScore> scores = new List<IScore>();
            for (int i = first; i < end; i++)
            {
                scores.Add(new PlayGamesScore(ranked[i].UserId, i + 1, ranked[i].Score));
            }
            ScorePageToken next = end < ranked.Count ? new ScorePageToken(board, end) : null;
            return new LeaderboardScoreData(ResponseStatus.Success, scores.ToArray(), next);
        }

        private static void Clear()
        {
            boards.Clear();
            users.Clear();
            users[local.id] = local;
            local.authenticated = false;
            entryCount = 0;
        }

        private sealed class BoardEntry
        {
            public readonly string UserId;
            public readonly long Score;
            public readonly long Order;

            public BoardEntry(string userId, long score, long order)
            {
                UserId = userId;
                Score = score;
                Order = order;
            }
        }
    }
}

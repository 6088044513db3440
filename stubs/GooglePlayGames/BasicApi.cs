// Stand-in for Google Play Games' BasicApi types: leaderboard query options, results and page tokens.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardCollection
    {
        Public
    }

    public enum LeaderboardStart
    {
        TopScores,
        PlayerCentered
    }

    public enum LeaderboardTimeSpan
    {
        Daily
    }

    public enum ResponseStatus
    {
        Success = 1
    }

    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }

    public class LeaderboardScoreData
    {
        internal LeaderboardScoreData(ResponseStatus status, IScore[] scores, ScorePageToken nextPageToken)
        {
            Status = status;
            Scores = scores;
            NextPageToken = nextPageToken;
        }

        public bool Valid => Status == ResponseStatus.Success;

        public ResponseStatus Status { get; }

        public IScore[] Scores { get; }

        /// <summary>Null when no entries follow this page.</summary>
        public ScorePageToken NextPageToken { get; }
    }

    /// <summary>Where the next page of a board starts.</summary>
    public class ScorePageToken
    {
        internal ScorePageToken(string board, int first)
        {
            Board = board;
            First = first;
        }

        internal string Board { get; }

        internal int First { get; }
    }
}

// Stand-in for Google Play Games' player profiles, scores and the local user: plain values.
using System;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesUserProfile : IUserProfile
    {
        internal PlayGamesUserProfile(string id, string userName, string avatarUrl)
        {
            this.id = id;
            this.userName = userName;
            AvatarURL = avatarUrl;
        }

        public string id { get; }

        public string userName { get; }

        /// <summary>Empty: the stand-in's players have no picture.</summary>
        public string AvatarURL { get; }
    }

    /// <summary>The player on this device; signing in always succeeds.</summary>
    public class PlayGamesLocalUser : PlayGamesUserProfile, ILocalUser
    {
        internal PlayGamesLocalUser() : base("local_player", "Player", "")
        {
        }

        public bool authenticated { get; internal set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }
    }

    internal sealed class PlayGamesScore : IScore
    {
        internal PlayGamesScore(string userID, int rank, long value)
        {
            this.userID = userID;
            this.rank = rank;
            this.value = value;
        }

        public string userID { get; }

        public int rank { get; }

        public long value { get; }
    }
}

/*
 * Payload structs for leaderboard events. They carry a rank list with two flags, one player's rank
 * data, signed-in user data, a score to push or a paging flag, and empty structs carry their
 * meaning in their type alone. As structs they are copied when passed, but the list inside an
 * event still points at the caller's List, so later changes to that list show through the event.
 */
using System.Collections.Generic;
using LeaderBoardSystem.Models;
using UnityEngine;

namespace GameEvents
{
    public struct LBEventOnGetListPlayerRankData  {

        public List<LBPlayerData> dataList;
        public bool isContainOwnUserData;
        public bool IsMerge;
        /// <summary>
        /// Parameters map in order to dataList, isContainOwnUserData and the capitalised IsMerge
        /// field.
        /// </summary>
        public LBEventOnGetListPlayerRankData(List<LBPlayerData> dataList, bool isContainOwnUserData,bool isMerge)
        {
            this.dataList = dataList;
            this.isContainOwnUserData = isContainOwnUserData;
            this.IsMerge = isMerge;
        }
    }
    public struct LBEventOnGetUserRankData
    {
        public LBPlayerData playerRankData;
        public LBEventOnGetUserRankData (LBPlayerData playerRankData)
        {
            this.playerRankData = playerRankData;
        }
    }
    public struct LBEventRefreshPanel
    {
        public bool IsAddNextPageData;
        public LBEventRefreshPanel(bool isAddNextPageData)
        {
            this.IsAddNextPageData = isAddNextPageData;
        }
    }

    public struct LBEventOnLoginGGsuccess
    {
        public LBPlayerData UserData;

        public LBEventOnLoginGGsuccess(LBPlayerData userData)
        {
            this.UserData = userData;
        }
    }
    public struct LBEventPushUserScore
    {
        /// <summary>
        /// Held as a long, so scores beyond the int range pass through unchanged.
        /// </summary>
        public long score;
        public LBEventPushUserScore(long score)
        {
            this.score = score;
        }
    }

    /// <summary>
    /// Requests without data, received by the Google Play leaderboard manager.
    /// </summary>
    public struct LBEventRequestRankData
    {
    }
    public struct LBEventRequestUserRankData
    {
    }
    public struct LBEventRequestNextPageRankData
    {
    }
    public struct LBShowLeaaderBoard
    {
    }

    /// <summary>
    /// Notices without data: the user's rank was stored, or moved up or down.
    /// </summary>
    public struct LBEventRefreshUiUserRank
    {
    }
    public struct LBEventUserRankUp
    {
    }
    public struct LBEventUserRankDown
    {
    }
}

/*
 * Holds the saved leaderboard state: two pages of player rows, the user's own row, the last record
 * time and the next reset time. The constructor's defaults are read by LBManager as a new,
 * unranked user who has not logged in.
 */
using System;
using System.Collections.Generic;
using LeaderBoardSystem.Models;
using UnityEngine;

namespace LeaderBoardSystem
{
    [Serializable]
    public class LBUserData : SaveableClass
    {
        public List<LBPlayerData>[] playerRankDataPages;

        public LBPlayerData userRankData;

        public long RecordTime;
        public long NextTimeReset;

        public bool IsGetReward;


        public LBUserData()
        {
            playerRankDataPages = new List<LBPlayerData>[]
            {
                new List<LBPlayerData>(),
                new List<LBPlayerData>()
            };


            // Set to today's midnight, so the first reset check after creation already passes.
            NextTimeReset = DateTime.Today.Ticks;
            IsGetReward = false;

            userRankData = new LBPlayerData();
            // Rank -1 marks the user as unranked; OnLoginGGSuccess publishes a starting score push
            // when it sees this value.
            userRankData.Rank = -1;
            userRankData.Id = string.Empty;
            userRankData.Name = "PLayer1";
        }

        public void CreateTestData()
        {
            playerRankDataPages = new List<LBPlayerData>[2];
            playerRankDataPages[0] = new List<LBPlayerData>();
            playerRankDataPages[1] = new List<LBPlayerData>();
            // Fills page 0 with 25 rows whose scores are random from 123 to 23122; page 1 stays
            // empty.
            for (int i = 0; i < 25; i++)
            {
                playerRankDataPages[0].Add(new LBPlayerData()
                {
                    Id = "Id" + i,
                    Name = "Test " + i,
                    Score = UnityEngine.Random.Range(123, 23123),
                });
            }
        }
    }
}

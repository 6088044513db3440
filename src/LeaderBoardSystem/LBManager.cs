/*
 * Keeps the local leaderboard state. It loads the saved user data and the reward table, handles
 * broker events for login, rank pages, the user's own rank and score pushes, saves to file after
 * changes, and publishes UI refresh and rank up/down events. Handlers depend on one another
 * through the broker; for example, the login handler publishes a score push that the push handler
 * then applies. CheckAndResetReward grants at most one rank reward per reset period and schedules
 * the next reset.
 */
using System;
using System.Collections.Generic;
using Common.Utilities;
using GameEvents;
using LeaderBoardSystem.Models;
using UnityEngine;
using UnityEngine.Advertisements;
using UniRx;
using Random = UnityEngine.Random;
using Inventory;

using UnityEngine.SceneManagement;

namespace LeaderBoardSystem
{
    public class LBManager : Singleton<LBManager>
    {
        LBRewardDatabase rewardDatabase;
        LBUserData userData;

        protected LBManager()
        {
        }

        private string rewardDataPath = "Leaderboard/Leaderboard Reward Data";
        /// <summary>
        /// Holds the subscriptions made in OnEnable. It is created in Awake, which Unity runs
        /// before OnEnable.
        /// </summary>
        CompositeDisposable _disposable;
        private string userDataPath = "/Lbdata.dat";

        public void WarmUp()
        {
        }

        void Awake()
        {
            _disposable = new CompositeDisposable();
            LoadData();
        }

        void Start()
        {
            // Reads the data again, replacing what Awake loaded.
            LoadData();
        }

        private void OnEnable()
        {
            MessageBroker.Default.Receive<LBEventOnLoginGGsuccess>().Subscribe(OnLoginGGSuccess).AddTo(_disposable);
            MessageBroker.Default.Receive<LBEventOnGetListPlayerRankData>().Subscribe(OnGetListPlayerRankData)
                .AddTo(_disposable);
            MessageBroker.Default.Receive<LBEventOnGetUserRankData>().Subscribe(OnGetUserRankData).AddTo(_disposable);
            MessageBroker.Default.Receive<LBEventPushUserScore>().Subscribe(OnUserPushScore).AddTo(_disposable);
        }

        private void OnUserPushScore(LBEventPushUserScore @event)
        {
            // Writes only while the stored Id is empty, that is, before a login has set it; once
            // an Id is set, pushed scores are ignored.
            if (userData.userRankData != null && string.IsNullOrEmpty(userData.userRankData.Id))
            {
                userData.userRankData.Score = @event.score;
                userData.RecordTime = DateTime.Now.Ticks;
                SaveUserData();
            }
        }

        private void OnGetUserRankData(LBEventOnGetUserRankData @event)
        {
            if (userData.userRankData != null && @event.playerRankData != null)
            {
                // A stored rank smaller than the incoming rank publishes rank up; an equal or
                // larger one publishes rank down.
                if (userData.userRankData.Rank < @event.playerRankData.Rank)
                {
                    MessageBroker.Default.Publish(new LBEventUserRankUp());
                }
                else
                {
                    MessageBroker.Default.Publish(new LBEventUserRankDown());
                }
            }

            if (@event.playerRankData != null)
            {
                Debug.Log("OnGetUser Name " + @event.playerRankData.Name);
                Debug.Log("OnGetUse Rank: " + @event.playerRankData.Rank);

                // The incoming row replaces the stored one if it ranks beyond 50, if there is no
                // stored row, if the stored score is 1 or less, or if the stored rank is negative.
                // For example, a stored row with rank 10 and score 500 is kept when the incoming
                // rank is 12.
                if (@event.playerRankData.Rank > 50 || userData.userRankData == null || userData.userRankData.Score <= 1 ||
                    userData.userRankData.Rank < 0)
                {
                    userData.userRankData = @event.playerRankData;
                }
            }

            userData.RecordTime = DateTime.Now.Ticks;
            SaveUserData();
            MessageBroker.Default.Publish(new LBEventRefreshUiUserRank());
        }

        private void OnLoginGGSuccess(LBEventOnLoginGGsuccess @event)
        {
            // A different account resets the local record to score 0 and rank -1.
            if (userData.userRankData.Id != @event.UserData.Id)
            {
                userData.userRankData.Score = 0;
                userData.userRankData.Rank = -1;
            }

            // Example: fresh data has an empty Id and rank -1, so login publishes a score push of
            // 1, and OnUserPushScore applies it because the Id is only assigned below.
            if (userData.userRankData.Rank == -1)
            {
                MessageBroker.Default.Publish(new LBEventPushUserScore(1));
            }

            userData.userRankData.Id = @event.UserData.Id;
            userData.userRankData.Name = @event.UserData.Name;
            userData.userRankData.AvatarUrl = @event.UserData.AvatarUrl;

            SaveUserData();
        }

        private void OnGetListPlayerRankData(LBEventOnGetListPlayerRankData @event)
        {
            if (@event.dataList != null)
            {
                if (@event.IsMerge)
                {
                    // Page 1 holds the merged results and page 0 holds the other list; each event
                    // replaces its page entirely.
                    userData.playerRankDataPages[1] = @event.dataList;
                }
                else
                {
                    userData.playerRankDataPages[0] = @event.dataList;
                }

                // The user's own row in the page is published as user rank data, to be compared
                // with the local record, and then replaces it.
                if (@event.isContainOwnUserData)
                {
                    var userId = userData.userRankData.Id;
                    Debug.Log("----- User Id: " + userId);
                    foreach (var data in @event.dataList)
                    {
                        if (data.Id == userId)
                        {
                            // This is published before the assignment below, so OnGetUserRankData
                            // still compares against the previous row; the assignment then stores
                            // this row whatever that handler chose.
                            MessageBroker.Default.Publish(new LBEventOnGetUserRankData(data));
                            userData.userRankData = data;
                            userData.RecordTime = DateTime.Now.Ticks;
                            Debug.Log("----- User Scoreeee: " + userData.userRankData.Score);
                            break;
                        }
                    }
                }

                SaveUserData();
                MessageBroker.Default.Publish(new LBEventRefreshPanel(@event.IsMerge));
            }
        }

        public LBPlayerData GetUserRankData()
        {
            var userRankData = userData.userRankData;
            // Returns what DeepClone gives, cast to LBPlayerData, or null when there is no stored
            // row.
            return userRankData != null ? (LBPlayerData) userRankData.DeepClone() : null;
        }

        public LBRewardDatabase RewardDatabase
        {
            get { return rewardDatabase; }
        }

        public List<LBPlayerData> GetList(int numberPage)
        {
            return userData.playerRankDataPages[numberPage];
        }

        public List<LBPlayerData> GetTotalPlayerDataPages()
        {
            var list = new List<LBPlayerData>();
            list.AddRange(userData.playerRankDataPages[0]);
            list.AddRange(userData.playerRankDataPages[1]);

            // The sort uses LBPlayerData.CompareTo, so the combined list runs in ascending rank
            // order.
            list.Sort();
            return list;
        }

        void LoadData()
        {
            rewardDatabase = Utilities.LoadScriptableObject<LBRewardDatabase>(rewardDataPath);
            userData = SaveLoadDataFileHeler.LoadPlayerResourceFromFile<LBUserData>(userDataPath);
            // If loading gives null, a new LBUserData is used: rank -1, an empty Id, and the next
            // reset set to today's midnight.
            if (userData == null)
            {
                userData = new LBUserData();
            }
        }

        void SaveUserData()
        {
            SaveLoadDataFileHeler.SaveDataToFile(userData, userDataPath);
        }


        public long NextTimeReset()
        {
            return userData.NextTimeReset;
        }

        public void CheckAndResetReward()
        {
            Debug.Log("LB Manager : CheckAndResetReward");
            var nextTimeReset = userData.NextTimeReset;
            var lastRecordTime = userData.RecordTime;
            var todayTime = DateTime.Today.Ticks;
            var currentTime = DateTime.Now.Ticks;

            if (currentTime > nextTimeReset)
            {
                Debug.Log("LB Manager : CheckAndResetReward Step 1");
                // A reward is given only when the last record is from before today and the rank is
                // positive; the first entry whose IsRank matches is claimed.
                if (lastRecordTime < todayTime)
                {
                    Debug.Log("LB Manager : CheckAndResetReward Step 2");
                    if (userData.userRankData.Rank > 0)
                    {
                        Debug.Log("LB Manager : Get reward!");
                        Debug.Log("Rank: " + userData.userRankData.Rank);
                        var reward =
                            rewardDatabase.RewardList.Find(data => { return data.IsRank(userData.userRankData.Rank); });

                        if (reward == null)
                        {
                            Debug.Log("------- reward: NULLLLLLLLL");
                        }

                        if (reward != null)
                            reward.OnRewardClaimed();
                    }
                }

                // Rank 0 and a record time of today mean a repeat call before the new reset time
                // does nothing.
                userData.userRankData.Rank = 0;
                userData.RecordTime = todayTime;
                userData.NextTimeReset = CalculateTimeReset();
                SaveUserData();
            }
        }

        public long CalculateTimeReset()
        {
            int resetZoneUtcOffset = -7;
            var tz = TimeZone.CurrentTimeZone;
            var time = DateTime.Now;
            var utcOffset = tz.GetUtcOffset(time);
            // Local midnight plus (local UTC offset in whole hours + 7) hours. For example, at
            // UTC+2 this gives 09:00 today; if that time has already passed, it moves to 09:00 the
            // next day.
            var resetTime = DateTime.Today.Ticks + TimeHelper.OneHour * (utcOffset.Hours - resetZoneUtcOffset);
            var nowTicks = time.Ticks;
            if (nowTicks > resetTime)
            {
                resetTime = resetTime + TimeHelper.OneDay;
            }

            Debug.Log("Reset Time : +++++++++++++++++++++  " + resetTime);
            return resetTime;
        }
    }
}

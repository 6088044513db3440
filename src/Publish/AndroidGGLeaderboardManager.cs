/*
 * Bridges the game's leaderboard events to Google Play Games. Message-broker events trigger login
 * follow-ups, rank queries, score posting and the native leaderboard UI, and results go back out
 * as broker events. After login, a top-scores query loads 25 daily public entries, resolves user
 * profiles and publishes them. It then chains one request for the next page a second later, and
 * later pages continue from the stored page token. A separate player-centred query publishes only
 * the local player's own entry.
 */
using System.Collections.Generic;
using UnityEngine;
using GooglePlayGames.BasicApi;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using System.Linq;
using UniRx;
using GameEvents;
using Common.Utilities;
using LeaderBoardSystem.Models;
using System;

namespace Publish
{
    public class AndroidGGLeaderboardManager : Singleton<AndroidGGLeaderboardManager>
    {
        LeaderboardScoreData currentData;
        private ScorePageToken nextPageToken;

        private CompositeDisposable disposable;
        public void WarmUp() { }
        void Awake()
        {
            // Awake runs before OnEnable, so the disposable exists before the subscriptions below
            // are added to it.
            disposable = new CompositeDisposable();
        }
        private void OnEnable()
        {
            // Each subscription maps one request event to one method, and their lifetimes are tied
            // to the disposable created in Awake.
            MessageBroker.Default.Receive<LBEventRequestUserRankData>().Subscribe(@event =>
            {
                RequestUserRankInfo();
            }).AddTo(disposable);

            MessageBroker.Default.Receive<LBEventRequestRankData>().Subscribe(@event =>
            {
                RequestFirstPage();
            }).AddTo(disposable);

            MessageBroker.Default.Receive<LBEventRequestNextPageRankData>().Subscribe(@event =>
            {
                GetNextPageData();
            }).AddTo(disposable);

            MessageBroker.Default.Receive<LBEventPushUserScore>().Subscribe(@event =>
            {
                PostScoreToLeaderBoard(@event.score);
            }).AddTo(disposable);

            MessageBroker.Default.Receive<LBShowLeaaderBoard>().Subscribe(@event =>
            {
                ShowLeaderBoard();
            }).AddTo(disposable);
        }

        void Start()
        {
            Debug.Log("GGLogin");
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
            // Activation makes Play Games the Social platform, which the later casts of users to
            // PlayGamesUserProfile depend on.
            PlayGamesPlatform.Activate();
            GGLogin();
        }

        public void GGLogin()
        {
            // A failed login only logs; no event is published, so listeners never hear of the
            // failure.
            Social.localUser.Authenticate(success =>
            {
                if (success)
                {
                    Debug.Log("Login success " + Social.localUser.userName);
                    // The login event waits one frame, and its rank of -1 and score of 0 mean that
                    // no ranking has been loaded yet.
                    Observable.TimerFrame(1).Subscribe(l =>
                    {
                        var data = (PlayGamesUserProfile)Social.localUser;
                        MessageBroker.Default.Publish(new LBEventOnLoginGGsuccess(new LBPlayerData
                        {
                            Id = data.id,
                            Name = data.userName,
                            AvatarUrl = data.AvatarURL,
                            Rank = -1,
                            Score = 0
                        }));
                    }).AddTo(disposable);
                }
                else
                {
                    Debug.Log("Login failure");
                }
            });
        }


        #region RANK DATA
        public void RequestUserRankInfo()
        {
            Debug.Log("Get User Rank Data");
            // A player-centred query of 25 public daily scores; only the local player's entry is
            // taken from it, in OnGetUserRankData.
            PlayGamesPlatform.Instance.LoadScores("LEADERBOARD_ID_PLACEHOLDER",
                LeaderboardStart.PlayerCentered,
                25,
                LeaderboardCollection.Public,
                LeaderboardTimeSpan.Daily,
                OnGetUserRankData);
        }

        void OnGetUserRankData(LeaderboardScoreData data)
        {
            // An invalid result, or a status cast to a negative integer, ends here without
            // publishing, so listeners waiting for rank data receive nothing.
            if (data == null || !data.Valid || (int)data.Status < 0)
            {
                Debug.Log("Ko lay dc thong tin rank cua nguoi choi");
                return;
            }

            List<string> scoreIds = new List<string>();
            foreach (var item in data.Scores)
            {
                scoreIds.Add(item.userID);
            }

            var scoreDataList = data.Scores.ToList<IScore>();

            // Scores carry only user IDs, so the profiles are loaded to get names and avatars.
            // Each profile is then matched back to its score by ID.
            Social.LoadUsers(scoreIds.ToArray(), users =>
              {

                  List<LBPlayerData> playerDatas = new List<LBPlayerData>();
                  foreach (var user in users)
                  {
                      if (user.id == Social.localUser.id)
                      {
                          var score = scoreDataList.Find(s => s.userID == user.id);
                          var profile = (PlayGamesUserProfile)user;
                          playerDatas.Add(new LBPlayerData
                          {
                              Id = profile.id,
                              Name = profile.userName,
                              AvatarUrl = profile.AvatarURL,
                              Rank = score.rank,
                              Score = score.value
                          });
                          Debug.Log("OnGetUserRankData Id : " + score.userID);
                          Debug.Log("OnGetUserRankData Score : " + score.value);
                      }
                  }
                  LBPlayerData result = new LBPlayerData();
                  // Publishes the player's entry only when exactly one match was found; zero
                  // matches publish null.
                  if (playerDatas.Count == 1)
                  {
                      result = playerDatas[0];
                  }
                  else
                  {
                      result = null;
                  }

                  MessageBroker.Default.Publish(new LBEventOnGetUserRankData(result));
              });
        }


        public void RequestFirstPage()
        {
            Debug.Log("Get First Page");
            // The first page holds the top 25 public daily scores and feeds OnGetRankData, which
            // also schedules the following page.
            PlayGamesPlatform.Instance.LoadScores("LEADERBOARD_ID_PLACEHOLDER",
                LeaderboardStart.TopScores,
                25,
                LeaderboardCollection.Public,
                LeaderboardTimeSpan.Daily,
                OnGetRankData);
        }

        public void GetNextPageData()
        {
            // With no token left, an empty list is published with the last flag true, telling
            // listeners there is nothing more to load.
            if (nextPageToken != null)
            {
                Debug.Log("Get Next Page");
                PlayGamesPlatform.Instance.LoadMoreScores(nextPageToken, 25, OnGetNextPageData);
            }
            else
            {
                MessageBroker.Default.Publish(new LBEventOnGetListPlayerRankData(new List<LBPlayerData>(), false, true));
            }

        }

        void OnGetNextPageData(LeaderboardScoreData data)
        {
            if (data == null || !data.Valid || (int)data.Status < 0)
            {
                Debug.Log("Ko lay dc thong tin rank!");
                return;
            }

            // Storing the new token before building the list means that the next request continues
            // from this page, or reaches the empty end case when no page follows.
            nextPageToken = data.NextPageToken;

            List<string> scoreIds = new List<string>();
            foreach (var item in data.Scores)
            {
                scoreIds.Add(item.userID);
            }

            var scoreDataList = data.Scores.ToList<IScore>();

            Social.LoadUsers(scoreIds.ToArray(), users =>
            {

                List<LBPlayerData> playerDatas = new List<LBPlayerData>();
                bool isContain = false;
                var currentId = Social.localUser.id;
                foreach (var user in users)
                {
                    var score = scoreDataList.Find(s => s.userID == user.id);
                    var profile = (PlayGamesUserProfile)user;
                    playerDatas.Add(new LBPlayerData
                    {
                        Id = profile.id,
                        Name = profile.userName,
                        AvatarUrl = profile.AvatarURL,
                        Rank = score.rank,
                        Score = score.value
                    });
                    if (profile.id == currentId)
                    {
                        isContain = true;
                    }
                }
                // Later pages publish their list with the last flag true, while the first page
                // uses false. isContain reports whether the local player appears on this page.
                MessageBroker.Default.Publish(new LBEventOnGetListPlayerRankData(playerDatas, isContain, true));
            });
        }

        void OnGetRankData(LeaderboardScoreData data)
        {
            if (data == null || !data.Valid || (int)data.Status < 0)
            {
                Debug.Log("Ko lay dc thong tin rank!");
                return;
            }

            currentData = data;
            // A result with no further pages clears the token, so no next page of an older query
            // is loaded.
            nextPageToken = currentData.NextPageToken;

            List<string> scoreIds = new List<string>();
            foreach (var item in data.Scores)
            {
                scoreIds.Add(item.userID);
            }

            var scoreDataList = data.Scores.ToList<IScore>();

            // Resolves profiles for the first page as in the other handlers, and also records
            // whether the local player is on it.
            Social.LoadUsers(scoreIds.ToArray(), users =>
             {

                 List<LBPlayerData> playerDatas = new List<LBPlayerData>();
                 bool isContain = false;

                 var currentId = Social.localUser.id;
                 foreach (var user in users)
                 {
                     var score = scoreDataList.Find(s => s.userID == user.id);
                     var profile = (PlayGamesUserProfile)user;
                     playerDatas.Add(new LBPlayerData
                     {
                         Id = profile.id,
                         Name = profile.userName,
                         AvatarUrl = profile.AvatarURL,
                         Rank = score.rank,
                         Score = score.value
                     });

                     if (profile.id == currentId)
                     {
                         isContain = true;
                         Debug.Log("---userId: " + profile.id);
                         Debug.Log("---userScore: " + score.value);
                     }
                 }
                 // Only the first page chains a next-page request automatically. Further pages
                 // load only when another LBEventRequestNextPageRankData arrives.
                 MessageBroker.Default.Publish(new LBEventOnGetListPlayerRankData(playerDatas, isContain, false));

                 //** Delay 1s để load data tiep theo
                 Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(l =>
                 {
                     GetNextPageData();
                 }).AddTo(disposable);
             });
        }

        #endregion

        public void PostScoreToLeaderBoard(long score)
        {
            Debug.Log("-- Post Score To LeaderBoard : " + score);
            Social.ReportScore(score, "LEADERBOARD_ID_PLACEHOLDER", success =>
            {
                if (success)
                {
                    Debug.Log("ReportScore success");
                    // A successful report refreshes the player's rank, which publishes
                    // LBEventOnGetUserRankData through OnGetUserRankData.
                    RequestUserRankInfo();
                }
                else
                {
                    Debug.Log("ReportScore failure");
                }
            });

        }

        public void ShowLeaderBoard()
        {
            // Opens the platform's own leaderboard screen.
            Social.ShowLeaderboardUI();
        }
    }
}

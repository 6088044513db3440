/*
 * Drives the leaderboard panel. While the panel is enabled, it listens on the UniRx message broker
 * for refresh events, requests fresh board and user-rank data, and redraws a pooled list of rank
 * rows plus the current user's row from LBManager. OnEnable puts its subscriptions into one
 * CompositeDisposable and publishes the requests. The replies arrive as LBEventRefreshPanel and
 * LBEventRefreshUiUserRank, which call RefreshList and RefreshUiUserRank. RefreshList grows the
 * row pool when needed, fills or hides rows, and restarts a once-per-second countdown to the next
 * reward reset. OnDisable stops that countdown and clears every subscription, so the next OnEnable
 * subscribes afresh without duplicates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Extensions;
using GameEvents;
using LeaderBoardSystem.Models;
using Publish;
using UIControlder;
using UniRx;
using Common.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace LeaderBoardSystem.Ui
{
    public class LBPanelUi : MonoBehaviour
    {
        [SerializeField] private GameObject loading;
        [SerializeField, Space(10)]
        private RectTransform listContainer;
        [SerializeField] private GameObject playerRankRowPrefab;
        [SerializeField] private UpdateScrollSize updateScrollSize;
        [SerializeField, Space(10)]
        private LBPlayerRankUi useRankUi;
        [SerializeField] private ScrollRect scrollRect;
        [SerializeField, Space(10)] 
        private RectTransform panelRewardList;
        [SerializeField, Space(10)] 
        private RectTransform panelDailyReward;
        [SerializeField, Space(10)] 
        private Text resetTimeText;
        
        /// <summary>
        /// Rows are only ever added to this pool. Rows past the data count are hidden and reused on
        /// later refreshes.
        /// </summary>
        private List<LBPlayerRankUi> listItemUi;
        private LBManager manager;
        /// <summary>
        /// Holds every subscription made in OnEnable. Clear in OnDisable disposes them but keeps
        /// the container usable for the next enable.
        /// </summary>
        private CompositeDisposable disposable;
        private IEnumerator timeCountDown;

        private void Awake()
        {
            manager = Singleton<LBManager>.Instance;
            disposable = new CompositeDisposable();
            // Rank rows already placed under listContainer become the starting pool. A null result
            // falls back to an empty list.
            listItemUi = listContainer.GetListComponent<LBPlayerRankUi>() ?? new List<LBPlayerRankUi>();
        }

        private void OnEnable()
        {
            if (manager == null)
            {
                manager = Singleton<LBManager>.Instance;
            }
            
            // The reward check runs on each enable, before any data is drawn.
            manager.CheckAndResetReward();
            //board data event
            Debug.Log("Flag 1");
            
            MessageBroker.Default.Receive<LBEventRefreshPanel>().Subscribe(@event =>
            {
                RefreshList();
            }).AddTo(disposable);
            //user data event
            MessageBroker.Default.Receive<LBEventRefreshUiUserRank>().Subscribe(RefreshUiUserRank).AddTo(disposable);
            
            //request data board
            MessageBroker.Default.Publish(new LBEventRequestRankData());
            //request data user
            Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(l =>
            {
                // The user-rank request goes out one second after the board request. Because the
                // timer is in disposable, disabling the panel within that second cancels it.
                MessageBroker.Default.Publish(new LBEventRequestUserRankData());
            }).AddTo(disposable);

            // Draws whatever the manager already holds right away, and the events subscribed above
            // redraw it when the requested data arrives.
            useRankUi.SetData(manager.GetUserRankData());
            useRankUi.Refresh();
            RefreshList();
        }

        private void RefreshUiUserRank(LBEventRefreshUiUserRank @event)
        {
            Debug.Log("RefreshUiUserRank");
            useRankUi.SetData(manager.GetUserRankData());
            useRankUi.Refresh();
        }

        private void OnDisable()
        {
            if (timeCountDown != null)
            {
                StopCoroutine(timeCountDown);
                timeCountDown = null;
            }
            // Disposes all broker and timer subscriptions. Without this, each re-enable would add
            // another handler, and one refresh event would redraw the list several times.
            disposable.Clear();
        }

        private void InitList()
        {
            Debug.Log("Init List");
			
            var pageData = manager.GetTotalPlayerDataPages();
            var countItem = pageData.Count;
            // With a pool of 8 rows and 12 entries, AddMissingItemToList is asked for rows 8 to 12
            // from the prefab under listContainer. When there are enough rows, nothing is created.
            var maxCapacity = listItemUi.Count;
			
            if (maxCapacity < countItem)
            {
                List<LBPlayerRankUi> newItems;
                TrashMan.AddMissingItemToList(maxCapacity, countItem, playerRankRowPrefab, listContainer, out newItems, Vector3.one);
                listItemUi.AddRange(newItems);
            }
        }

        private void RefreshList()
        {
            // The pool must be large enough before the loop below indexes rows by entry.
            InitList();
            Debug.Log("Refresh List");
            var data = manager.GetTotalPlayerDataPages();
            var countItem = data.Count;
            for (int i = 0; i < listItemUi.Count; i++)
            {
                // Rows are hidden, not destroyed. For example, 12 rows with 5 entries shows rows
                // 0–4 and hides rows 5–11.
                listItemUi[i].SetActive(i < countItem);
                if (i < countItem)
                {
                    listItemUi[i].SetData(data[i]);
                    listItemUi[i].Refresh();
                }
            }
            // The layout is recalculated after rows are toggled, so the scroll content matches the
            // visible rows.
            updateScrollSize.UpdateVerticleLayout();
            useRankUi.SetData(manager.GetUserRankData());
            useRankUi.Refresh();
            
            // Stopping the previous coroutine first keeps only one countdown running, however
            // often the list refreshes.
            if (timeCountDown != null)
            {
                StopCoroutine(timeCountDown);
            }
            timeCountDown = TimeResetCountDown();
            StartCoroutine(timeCountDown);
        }

        public void ShowRewardPanel()
        {
            // Passes true to ScreenCover for the reward list. LBRewardPanel.Close passes false for
            // its own RectTransform.
            var rewardPanelUiEl = new UiElementShowUp(panelRewardList, true);
            ScreenCover.ShowUiElement(rewardPanelUiEl);
        }
        
        public void ShowDailyReward()
        {
            panelDailyReward.gameObject.SetActive(true);
            // The panel is activated first, then its reward list is presented and opened.
            panelDailyReward.GetComponent<CanvasDailyLoginReward>().PresentListReward();
            panelDailyReward.GetComponent<CanvasDailyLoginReward>().OpenDailyRewardPanel();
        }

        IEnumerator TimeResetCountDown()
        {
            while (true)
            {
                var currentTime = DateTime.Now.Ticks;
                var resetTime = manager.NextTimeReset();
                // The difference is the manager's next reset tick count minus the current local
                // tick count. Only hours, minutes and seconds are shown, so 1 day 2 h 3 m 4 s
                // displays as 2h:3m:4s.
                var diff = TimeSpan.FromTicks(resetTime - currentTime);
                string diffTimeString = string.Format("Time to reset : {0}h:{1}m:{2}s", diff.Hours, diff.Minutes, diff.Seconds);

                resetTimeText.text = diffTimeString;
                // Updates once per second until RefreshList or OnDisable stops the coroutine.
                yield return new WaitForSeconds(1f);
            }
        }
    }
}

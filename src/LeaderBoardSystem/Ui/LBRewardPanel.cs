/*
 * Lists the reward tiers from LBManager's reward database as reusable rows and shows a countdown
 * to the next reward reset. Each enable rebuilds the rows, growing the pool when the database has
 * more tiers than rows, and restarts the countdown coroutine. Disabling the panel stops that
 * coroutine. Close hands the panel to ScreenCover with false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Extensions;
using LeaderBoardSystem.Models;
using UIControlder;
using UnityEngine;
using UnityEngine.UI;
using Common.Utilities;

namespace LeaderBoardSystem.Ui
{
    public class LBRewardPanel : MonoBehaviour
    {
        [SerializeField] private RectTransform container;
        [SerializeField] private GameObject rowPrefab;
        [SerializeField] private UpdateScrollSize updateScrollSize;
        [SerializeField] private Text resetTimeText;
        
        private List<LBRewardRowUi> rewardUiList;
        private LBManager manager;
        private IEnumerator countdown;

        #region unity_function
        void Awake()
        {
            manager = Singleton<LBManager>.Instance;
            // Reward rows already under container start the pool, and a null result becomes an
            // empty list.
            rewardUiList = container.GetListComponent<LBRewardRowUi>();
            if (rewardUiList == null)
            {
                rewardUiList = new List<LBRewardRowUi>();
            }
        }

        private void OnEnable()
        {
            Refresh();
        }

        private void OnDisable()
        {
            if (countdown != null)
            {
                StopCoroutine(countdown);
            }
        }

        private void Refresh()
        {
            var dataRewards = manager.RewardDatabase.RewardList;
            var countData = dataRewards.Count;
            var countMax = rewardUiList.Count;
            // With 3 rows and 7 tiers, TrashMan is asked for rows 3 to 7 under container. With
            // fewer tiers than rows, nothing is created.
            if (countData > countMax)
            {
                List<LBRewardRowUi> addList;
                TrashMan.AddMissingItemToList<LBRewardRowUi>(countMax, countData, rowPrefab, container, out addList, Vector3.one);
                rewardUiList.AddRange(addList);
            }

            for (int i = 0; i < rewardUiList.Count; i++)
            {
                // Surplus rows are hidden and kept for later refreshes.
                rewardUiList[i].SetActive(i < countData);
                if (i < countData)
                {
                    // The reward is assigned before Refresh because Refresh reads the field
                    // directly.
                    rewardUiList[i].reward = dataRewards[i];
                    rewardUiList[i].Refresh();
                }
            }
            updateScrollSize.UpdateVerticleLayout();
            // Stopping the old timer first keeps only one countdown running.
            if (countdown != null)
            {
                StopCoroutine(countdown);    
            }
            countdown = Timer();
            StartCoroutine(countdown);
        }

        IEnumerator Timer()
        {
            // The text is first written one frame after the coroutine starts.
            yield return null;
            //set text
            while (true)
            {
                var timeNextReset = manager.NextTimeReset();
                var diff = timeNextReset - DateTime.Now.Ticks;
                // Once the reset time has passed, the text is blanked instead of showing a time.
                if (diff > 0)
                {
                    var timeLeft = TimeSpan.FromTicks(diff);
                    // D2 pads each part to two digits, so 5 h 7 m 9 s reads 05h:07m:09s. Days are
                    // not shown.
                    var displayText = $"{timeLeft.Hours:D2}h:{timeLeft.Minutes:D2}m:{timeLeft.Seconds:D2}s";
                    resetTimeText.text = displayText;
                }
                else
                {
                    resetTimeText.text = string.Empty;
                }
                
                yield return new WaitForSeconds(1);
            }
        }

        public void Close()
        {
            // The panel's own RectTransform is passed with false. LBPanelUi.ShowRewardPanel passes
            // true for the same kind of element.
            var showUpElement = new UiElementShowUp(transform.rectTransform(), false);
            ScreenCover.ShowUiElement(showUpElement);
        }
        #endregion
    }
}

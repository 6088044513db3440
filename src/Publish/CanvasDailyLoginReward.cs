/*
 * Runs the weekly daily-login reward panel. Each time the object is enabled, a coroutine waits 1 s
 * and checks whether a new calendar day has begun since the stored ServerTimeStamp. It marks
 * claimed days and, on a new day, highlights the next day and opens the panel. Claiming goes
 * through GetDailyReward: a watched rewarded ad pays twice the reward, a failed ad pays it once,
 * and the close handler only shows a toast. indexAvailableDay is the shared state:
 * PresentListReward sets it, and GetDailyReward and the x2 label read it. After a claim, the
 * timestamp and claimed index are stored, statistics saved and the panel hidden.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Publish
{
    public class CanvasDailyLoginReward : MonoBehaviour
    {
        [SerializeField] private GameObject confirmPanel = null;

        [SerializeField] private List<Image> listRewardButton = null;
        [SerializeField] private List<Text> listRewardValue = null;
        [SerializeField] private List<GameObject> listCheckIcon = null;

        [SerializeField] private UnityEvent activatePanelEvent = null;

        [SerializeField] private CanvasAsset canvasAsset = null;
        [SerializeField] private CanvasPet canvasPet = null;

        [SerializeField] private Sprite rewardReceivedSprite = null;
        [SerializeField] private Sprite availableRewardSprite = null;
        [SerializeField] private Image rewardClaimImage = null;
        [SerializeField] private Text rewardClaimTextValue = null;

        [SerializeField] private Transform particleFocus = null;

        /// <summary>
        /// Copy of GameStatistics.CurrentClaimedLoginReward taken in PresentListReward; claimed
        /// days are indices 0 through this value.
        /// </summary>
        private int currentClaimedLoginReward;
        /// <summary>
        /// Day offered for claiming. It changes only when PresentListReward sees a new day;
        /// otherwise it keeps its last value, which is 0 before the first new day.
        /// </summary>
        private int indexAvailableDay;

        private int secondToNextDay = 3;

        [ContextMenu("Set Up Reward Vision")]
        public void SetUpRewardVision()
        {
        }
        #region Monobehaviours Callback

        private void OnEnable()
        {
            StartCoroutine(GetTimeServer());
            SetUpRewardVision();
        }
        
        private void OnRewardedVideoAdRewarded()
        {
            // Ad fully watched, so the day's reward counts double.
            GetDailyReward(2);
            AnalyticsManager.LogAdsShowSuccess(AnalyticsManager.adsDaily);
         
        }
        private void OnRewaredVideoAdClosed()
        {
            if (!Services.AdsManager.IsAdsEnded)
            {
                // Only shown when the ad did not end; no reward is granted on this path.
                ScreenCover.ShowToast("Rewared Video Ad Skipped");
            }
            
        }

        private void OnRewaredVideoAdFailed()
        {
            // A failed ad still pays the day's reward at its normal value.
            GetDailyReward(1);
            ScreenCover.ShowToast("Rewared Video Ad Failed");
        }

        #endregion

        #region Other

        public void OpenDailyRewardPanel()
        {
            activatePanelEvent.Invoke();
            GetComponent<Animator>().Play(HashAnim.hashShowCanvas);
        }

        public void ShowPopupConfirm(int day)
        {
            confirmPanel.SetActive(true);
            particleFocus.gameObject.SetActive(false);
        }

        public void ShowAdsToGetx2Reward()
        {
            if (!Services.AdsManager.IsAvailable())
            {
                ScreenCover.ShowToast("Video not available");
                return;
            }
            SoundManager.Instance.MakeSFXUISound(1);
            Services.AdsManager.ShowVideoAds(OnRewardedVideoAdRewarded, OnRewaredVideoAdClosed, OnRewaredVideoAdFailed, "DailyReward");
        }

        public void GetDailyReward(int factor)
        {
            var reward = ScriptableObjectData.DailyReward.listReward[indexAvailableDay];
            // factor multiplies the configured value; for example, a value of 50 with factor 2
            // credits 100.
            GameInit.Instance.GameDataManager.PlayerInGameAsset.ModifyAsset(reward.assetId, factor * reward.value, true);
            GameInit.Instance.GameDataManager.GameStatistics.ServerTimeStamp = DateTime.Now;
            // Turning off raycasts stops the claimed button from taking further clicks.
            listRewardButton[indexAvailableDay].raycastTarget = false;
            // The next new-day check advances from the index stored here.
            GameInit.Instance.GameDataManager.GameStatistics.CurrentClaimedLoginReward = indexAvailableDay;
            confirmPanel.SetActive(false);
            GetComponent<Animator>().Play(HashAnim.hashHideCanvas);
            GameInit.Instance.GameDataManager.SaveGameStatisticsData();
            // Redraws with false so the just-claimed day gets its check mark and no new day is
            // highlighted.
            PresentListReward(false);
        }

        #endregion

        private IEnumerator GetTimeServer()
        {
            Debug.Log(GameInit.Instance.GameDataManager.GameStatistics.CurrentClaimedLoginReward);
            yield return new WaitForSeconds(1);
            var lastLogin =  GameInit.Instance.GameDataManager.GameStatistics.ServerTimeStamp;
            // Compares midnight after the stamp's date with now. A stamp at 23:00 makes any moment
            // after the following midnight a new day, even one hour later. DateTime.Now is the
            // local clock.
            var isNewDay = lastLogin.Date.AddDays(1) < DateTime.Now;
            PresentListReward(isNewDay);
            if (isNewDay)
            {
                OpenDailyRewardPanel();
            }
        }
        public void PresentListReward(bool isNewRewardAvailable = false)
        {
            currentClaimedLoginReward = GameInit.Instance.GameDataManager.GameStatistics.CurrentClaimedLoginReward;
            for (int i = 0; i < listRewardButton.Count; i++)
            {
                // Only buttons up to the claimed index are changed; the loop never resets the
                // sprite or check of later buttons.
                if (i <= currentClaimedLoginReward)
                {
                    listRewardButton[i].sprite = rewardReceivedSprite;
                    listCheckIcon[i].SetActive(true);
                }
            }

            if (isNewRewardAvailable)
            {
                // The next day wraps by the week length: claimed 2 gives 3, and claimed dayPerWeek
                // − 1 gives 0.
                indexAvailableDay = (currentClaimedLoginReward + 1) % GameStatistics.dayPerWeek;
                listRewardButton[indexAvailableDay].raycastTarget = true;
                listRewardButton[indexAvailableDay].sprite = availableRewardSprite;
                particleFocus.localPosition = listRewardButton[indexAvailableDay].transform.localPosition;
                particleFocus.gameObject.SetActive(true);
            }


            // The label shows twice the value of the day at indexAvailableDay, the amount a
            // watched ad pays.
            rewardClaimTextValue
                .text =
                $"x{ScriptableObjectData.DailyReward.listReward[indexAvailableDay].value *2}";
            rewardClaimImage.sprite =
                listRewardButton[indexAvailableDay].transform.Find("Reward Icon").GetComponent<Image>().sprite;
        }
        
        public void CloseDailyRewardPanel()
        {
            confirmPanel.SetActive(false);
            // Same hide as after a claim, but nothing is granted or saved.
            GetComponent<Animator>().Play(HashAnim.hashHideCanvas);
        }

        public void DestroyPanelOnClose()
        {
            gameObject.SetActive(false);
        }

        public IEnumerator DoScaleOnAvailable(RectTransform rectTransform)
        {
            while (true)
            {
                // One pulse lasts about a second: up to 1.025 over 0.25 s, down to 0.975 over 0.5
                // s, back to 1 over 0.25 s. Each wait matches its tween, so the next tween starts
                // after the previous one ends. The loop runs until the coroutine is stopped.
                rectTransform.DOScale(1.025f, 0.25f);
                yield return new WaitForSeconds(0.255f);
                rectTransform.DOScale(0.975f, 0.5f);
                yield return new WaitForSeconds(0.5f);
                rectTransform.DOScale(1f, 0.25f);
                yield return new WaitForSeconds(0.25f);
            }

        }
    }
}

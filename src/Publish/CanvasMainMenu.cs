/*
 * Drives the main menu canvas. Start sets up the view once: a new-content marker when any of
 * characters 3 to 6 is unavailable, the hard-mode tint by the highest stage reached, and the two
 * video buttons by ad availability. PrepareForTheRun gates hard mode, stores the chosen mode and
 * requests the POWERUP canvas. Each video button hands three callbacks to the ads service; only
 * the rewarded one grants the asset, hides its button and logs the ad to analytics.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Publish
{
    public class CanvasMainMenu : MenuCanvas
    {
        #region Field

        public Image imgHardMode;
        [SerializeField] private RectTransform newNoti = null;

        [SerializeField] private GameObject videoGoldButton = null;
        [SerializeField] private GameObject videoStaminaButton = null;

        #endregion

        #region Unity Methods

        void Start()
        {

            // The marker shows if even one of the four characters is unavailable, for example 4
            // missing while 3, 5 and 6 are available. It is only ever turned on here.
            if (!GameInit.Instance.GameDataManager.GetCharacterData(3).Available
                || !GameInit.Instance.GameDataManager.GetCharacterData(4).Available
                || !GameInit.Instance.GameDataManager.GetCharacterData(5).Available
                || !GameInit.Instance.GameDataManager.GetCharacterData(6).Available)
            {
                newNoti.gameObject.SetActive(true);
            }

            // Uses the same HighStage threshold of 3 as PrepareForTheRun; white marks hard mode as
            // open and gray as closed.
            if (GameInit.Instance.GameDataManager.GameStatistics.HighStage >= 3)
            {
                imgHardMode.color = Color.white;
            }
            else imgHardMode.color = Color.gray;
            // Availability is read once in Start, and nothing else in this class shows the buttons
            // again.
            videoGoldButton.SetActive(Services.AdsManager.IsAvailable());
            videoStaminaButton.SetActive(Services.AdsManager.IsAvailable());


        }

        #endregion

        protected override void InvokeCanvasCallback(EMenuCanvas canvas)
        {
            // Shows once after delayShow when its own canvas is requested and hides for any other
            // request.
            if (thisCanvas == canvas)
            {
                if (!isShowing)
                {
                    isShowing = true;
                    Invoke(HashAnim.showCanvas, delayShow);
                }


            }
            else
            {
                if (isShowing == true)
                {
                    HideCanvas();
                    isShowing = false;
                }
            }
        }
        public void PrepareForTheRun(bool isHardMode)
        {
            // Hard mode below stage 3 only shows the toast; normal mode is never blocked.
            if (isHardMode && GameInit.Instance.GameDataManager.GameStatistics.HighStage < 3)
            {
                Toast();
                return;
            }
            // Stored on the shared gameplay constructor before the power-up canvas is requested.
            ScriptableObjectData.GameplayConstructor.GameMode = isHardMode ? GameMode.HARD : GameMode.NORMAL;
            CanvasController.Instance.InvokeSpecifyCanvas(EMenuCanvas.POWERUP);
        }


        public void ShowMoreGame()
        {
            // Passes a store link to Application.OpenURL, which hands it to the device.
            Application.OpenURL(
                "market://details?id=com.Pelvetro.GodofEra&referrer=utm_source%3DStickman_Revenge3_Free%26utm_medium%3DMore_Game%26utm_campaign%3DMenu_More_Game_STF");

        }
        public void OpenSpinPanel()
        {
            
        }
        private void Toast()
        {
            // The toast text is looked up by key through SoundManager.GetString.
            ScreenCover.ShowToast(SoundManager.Instance.GetString("Hard Mode condition"));
        }

        public void ShowAdsToGetGold()
        {
            if (!Services.AdsManager.IsAvailable())
            {
                ScreenCover.ShowToast("Video is not available");
                return;
            }
            SoundManager.Instance.MakeSFXUISound(1);
            if (Services.AdsManager.IsAvailable())
            {
                // The tag string travels with the three callbacks; only the rewarded callback
                // grants gold.
                Services.AdsManager.ShowVideoAds(OnRewardedVideoAdGoldRewarded, OnRewardedVideoAdClosed, OnRewardedVideoAdFailed, "Free_Gold");
            }
        }

        public void ShowAdsToGetStamina()
        {
            if (!Services.AdsManager.IsAvailable())
            {
                ScreenCover.ShowToast("Video is not available");
                return;
            }
            SoundManager.Instance.MakeSFXUISound(1);
            if (Services.AdsManager.IsAvailable())
            {
                Services.AdsManager.ShowVideoAds(OnRewardedVideoAdStaminaRewarded, OnRewardedVideoAdClosed,OnRewardedVideoAdFailed, "Free_Stamina");
            }
        }
        void OnRewardedVideoAdGoldRewarded()
        {
            GameInit.Instance.GameDataManager.PlayerInGameAsset.ModifyAsset(AssetId.GOLD_ID,
                ScriptableObjectData.GameplayConstructor.VideoGoldReward, true);

            // The toast text is fixed and not read from VideoGoldReward.
            ScreenCover.ShowToast("You received 500 gold!");
            // Only Start turns the button on, so after one reward it stays hidden for this
            // object's lifetime.
            videoGoldButton.SetActive(false);
            
            SoundManager.Instance.MakeSFXUISound(1);
             AnalyticsManager.LogAdsShowSuccess(AnalyticsManager.adsFreeGold);
        }
        void OnRewardedVideoAdStaminaRewarded()
        {
            GameInit.Instance.GameDataManager.PlayerInGameAsset.ModifyAsset(AssetId.STAMINA_ID,
                ScriptableObjectData.GameplayConstructor.VideoStaminaReward, true);

            // The toast text is fixed and not read from VideoStaminaReward.
            ScreenCover.ShowToast("You received 3 Stamina!");
            videoStaminaButton.SetActive(false);
            SoundManager.Instance.MakeSFXUISound(1);
             AnalyticsManager.LogAdsShowSuccess(AnalyticsManager.adsFreeStamina);
        }
        private void OnRewardedVideoAdFailed()
        {
            ScreenCover.ShowToast("Video Reward Failed");
        }
        private  void OnRewardedVideoAdClosed()
        {
            // A close before the ad ended counts as skipped, and no reward is granted here.
            if (!Services.AdsManager.IsAdsEnded)
            {
                ScreenCover.ShowToast("Video Reward Skipped");
            }
        }
        public void LogPassStage()
        {
            // Sends a fixed value of 120 to UpdatePassStage2.
            GameInit.Instance.GameDataManager.GameStatistics.UpdatePassStage2(120);
        }

        public void LogTimePass()
        {
            // Unity's integer Random.Range excludes the upper bound, so the result is 1 to 6. Case
            // n logs stage n with n × 30; for example, 4 logs stage 4 with 120.
            switch (UnityEngine.Random.Range(1, 7))
            {
                case 1:
                   AnalyticsManager.LogTimePassStage1(30);
                    break;
                case 2:
                    AnalyticsManager.LogTimePassStage2(60);
                    break;
                case 3:
                    AnalyticsManager.LogTimePassStage3(90);
                    break;
                case 4:
                    AnalyticsManager.LogTimePassStage4(120);
                    break;
                case 5:
                    AnalyticsManager.LogTimePassStage5(150);
                    break;
                case 6:
                    AnalyticsManager.LogTimePassStage6(180);
                    break;

            }

        }
    }


}

/*
 * Grants stamina for elapsed time, both while the game was away and while it runs. On Start and on
 * each regain of focus, GetStaminaOffline counts whole 300-second periods since the stored
 * last-login time. It hands that count to the player assets, refreshes daily quests with the same
 * timestamp, and moves last-login forward only when the count is positive. A coroutine started in
 * Start adds one stamina every 300 seconds while stamina is below GameConfig.MAX_STAMINA. The
 * canvas override re-shows this canvas on any non-NONE request and only hides it on NONE.
 */
using GameEvent;
using System.Collections;
using UnityEngine;

namespace Publish
{
    public class CanvasAsset : MenuCanvas
    {
        #region Variables 
        /// <summary>
        /// Set from the local clock at each offline check and shared by the stamina count, the
        /// quest refresh and the new last-login value.
        /// </summary>
        public System.DateTime currentTime;
        #endregion

        #region Monobehaviour Callbacks
        void Start()
        {
            GetStaminaOffline();
            StartCoroutine(GetStaminaOnline());
        }

        void OnApplicationFocus(bool focusStatus)
        {
            if (focusStatus)
            {
                GetStaminaOffline();
            }
        }


        #endregion

        #region OTHER

        protected override void InvokeCanvasCallback(EMenuCanvas canvas)
        {
            if (canvas != EMenuCanvas.NONE)
            {
                if (isShowing)
                {
                    HideCanvas();
                    // Clearing the flag before the delayed show lets ShowCanvas pass its guard, so
                    // a request while visible hides the canvas and then replays the show.
                    isShowing = false;
                }
                Invoke(HashAnim.showCanvas, delayShow);
            }
            else
            {
                if (isShowing)
                {
                    HideCanvas();
                    isShowing = false;
                }
            }
        }

        public override void ShowCanvas()
        {
            // Keeps repeated show calls from replaying the base show while the canvas is already
            // visible.
            if (!isShowing)
            {
                base.ShowCanvas();
                isShowing = true;
            }
        }

        #endregion

        private int OfflineStamina(System.DateTime currentTime)
        {
            System.TimeSpan timeSpan = currentTime.Subtract(GameInit.Instance.GameDataManager.GameStatistics.LastLogin);
            // The cast truncates the seconds before integer division: 1000 s gives 1000 / 300 = 3,
            // and 299 s gives 0. A clock set behind last-login gives a negative span and a count
            // of zero or less.
            return (int)timeSpan.TotalSeconds / 300;
        }

        public void GetStaminaOffline()
        {
           currentTime = System.DateTime.Now;

            int staminaProvideOffline = OfflineStamina(currentTime);
            GameInit.Instance.GameDataManager.PlayerInGameAsset.GetOfflineStamina(staminaProvideOffline);
            GameInit.Instance.DailyQuestManager.RefreshDailyQuest(currentTime);
            // When nothing was granted, last-login stays put, so spans under 300 s add up across
            // focus events. When it moves, it jumps to now, and the leftover seconds (100 of 1000
            // in the example above) are not carried over.
            if (staminaProvideOffline > 0)
            {
                GameInit.Instance.GameDataManager.GameStatistics.LastLogin = currentTime;
            }
        }

        IEnumerator GetStaminaOnline()
        {
            while (true)
            {
                yield return new WaitForSeconds(300f);
                var stamina = GameInit.Instance.GameDataManager.PlayerInGameAsset.Stamina;
                // At or above the cap this tick is skipped, but the loop keeps running, so
                // granting resumes once stamina falls below the cap.
                if (stamina >= GameConfig.MAX_STAMINA)
                {
                    continue;
                }
                GameInit.Instance.GameDataManager.PlayerInGameAsset.ModifyAsset(AssetId.STAMINA_ID, 1, true);
            }
        }

    }
}

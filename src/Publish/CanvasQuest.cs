/*
 * Drives the quest panel. It shows each main quest's localized name, target, reward and progress
 * by combining the static quest definitions, the saved per-quest status and the game statistics,
 * and it shows the single current daily quest with its gold and stamina rewards. Start and the
 * language-changed event both redraw everything, and the claim buttons pay a reward, advance the
 * saved state and redraw the affected entry. Main-quest code assumes that one index refers to the
 * same quest in listVisualMainQuest, in the definition list and in the saved status list.
 * listCompletedMainQuest collects quests that have reached their target and drives the questNotify
 * badge.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

namespace Publish
{
    public class CanvasQuest : MenuCanvas
    {
        #region Main Quest
        /// <summary>
        /// Badge that is turned on when a main quest first reaches its target, and turned off once
        /// claims leave listCompletedMainQuest empty.
        /// </summary>
        public GameObject questNotify;
        public CanvasAsset canvasAsset;
        /// <summary>
        /// One UI slot per main quest, in the same order as
        /// ScriptableObjectData.ManualMainQuest.listMainQuest, because slots are addressed by the
        /// definition index.
        /// </summary>
        public List<VisualMainQuest> listVisualMainQuest;
        /// <summary>
        /// Shows reward 0 (gold) of the current daily quest; staminaDailyReward below shows reward
        /// 1.
        /// </summary>
        public Text goldDailyReward;
        public Text staminaDailyReward;
        [Space(10), Header("Daily Quest", order = 1)]
        public Text dailyQuestContent;
        public Image dailyQuestProgressImage;
        public Text dailyQuestProgressText;
        public GameObject dailyQuestProgressBar;
        public GameObject claimDailyQuestRewardButton;
        public Text refreshDailyQuest;

        /// <summary>
        /// Main quests found claimable by CheckForMainQuestProgress. The Contains check keeps each
        /// quest in the list at most once, and ClaimQuestReward removes it again.
        /// </summary>
        List<EMainQuest> listCompletedMainQuest = new List<EMainQuest>();

        /// <summary>
        /// The first redraw runs only after one fixed-update wait, and the language subscription is
        /// added only after that redraw has finished.
        /// </summary>
        IEnumerator Start()
        {
            refreshDailyQuest.text = SoundManager.Instance.GetString("Refresh Daily Quest");

            yield return new WaitForFixedUpdate();

            PresentDailyQuest();
            ShowListVisualQuest();

            SoundManager.languageChanged += LanguageChangedCallback;
        }

        /// <summary>
        /// Removes the handler from the static event, so that a language change no longer calls
        /// into a destroyed canvas.
        /// </summary>
        protected void OnDestroy()
        {
            SoundManager.languageChanged -= LanguageChangedCallback;
        }

        /// <summary>
        /// Rebuilds every localized text, because the quest texts are composed from
        /// SoundManager.GetString fragments at draw time.
        /// </summary>
        void LanguageChangedCallback()
        {
            PresentDailyQuest();
            ShowListVisualQuest();

            refreshDailyQuest.text = SoundManager.Instance.GetString("Refresh Daily Quest");
        }

        /// <summary>
        /// eMainQuest is the quest's index as an int, and it is also cast back to EMainQuest
        /// further down. The early return while the reward effect is playing stops a second tap
        /// from paying the same step twice.
        /// </summary>
        public void ClaimQuestReward(int eMainQuest)
        {
            if (listVisualMainQuest[eMainQuest].getRewardFx.isPlaying == true)
                return;

            listVisualMainQuest[eMainQuest].buttonClaim.SetActive(false);

            SoundManager.Instance.MakeSFXUISound(ESFXUI.SUCCESS_TOGGLE_SOUND);
            listVisualMainQuest[eMainQuest].getRewardFx.Play();

            // Finds the saved status entry whose quest enum equals the index and remembers its
            // position, so the updated entry can be written back at the end.
            SMainQuestStatus smainQuestStatus = new SMainQuestStatus();
            int statusIndex = 0;
            for (int i = 0; i < GameInit.Instance.GameDataManager.MainQuestData.listMainQuestStatus.Count; i++)
            {
                if ((int)GameInit.Instance.GameDataManager.MainQuestData.listMainQuestStatus[i].eMainQuest == eMainQuest)
                {
                    smainQuestStatus = GameInit.Instance.GameDataManager.MainQuestData.listMainQuestStatus[i];
                    statusIndex = i;
                    break;
                }
            }

            // Pays the first reward of the current step. For example, with CurrentTargetIndex 1
            // the gold is listQuestTargetAndReward[1].listReward[0].rewardValue. The index is then
            // advanced to the next step.
            int reward = ScriptableObjectData.ManualMainQuest.listMainQuest[eMainQuest].listQuestTargetAndReward[smainQuestStatus.CurrentTargetIndex].listReward[0].rewardValue;
            GameInit.Instance.GameDataManager.PlayerInGameAsset.ModifyAsset(AssetId.GOLD_ID, reward);

            smainQuestStatus.CurrentTargetIndex++;

            smainQuestStatus.eMainQuest = GameInit.Instance.GameDataManager.MainQuestData.listMainQuestStatus[statusIndex].eMainQuest;
            // Per-game quests and the boss quest have their statistic reset to 0, so the next step
            // counts from zero. Cumulative quests keep their running totals.
            switch (smainQuestStatus.eMainQuest)
            {
                case EMainQuest.DISTANCEAGAME:
                    GameInit.Instance.GameDataManager.GameStatistics.DistanceRunAGame = 0;
                    break;
                case EMainQuest.KILLAGAME:
                    GameInit.Instance.GameDataManager.GameStatistics.EnemyKilledAGame = 0;
                    break;
                case EMainQuest.KILLBOSS:
                    GameInit.Instance.GameDataManager.GameStatistics.BossKilled = 0;
                    break;
                default:

                    break;
            }

            // Stores the updated status back at the matched position in the saved list.
            GameInit.Instance.GameDataManager.MainQuestData.listMainQuestStatus[statusIndex] = smainQuestStatus;


            // The claimed quest is no longer waiting. The badge is hidden only when no other quest
            // is still waiting.
            if (listCompletedMainQuest.Contains((EMainQuest)eMainQuest))
            {
                listCompletedMainQuest.Remove((EMainQuest)eMainQuest);
            }

            if (listCompletedMainQuest.Count <= 0)
            {
                questNotify.SetActive(false);
            }

            ShowSpecificQuestInfo(eMainQuest);

            // The label is the enum name plus the new step index, for example "KILLBOSS 2" after
            // the second step is claimed.
            AnalyticsManager.SendEvent("Finish Main Quest", "On Click", ((EMainQuest)eMainQuest).ToString() + " " + smainQuestStatus.CurrentTargetIndex);
        }

        /// <summary>
        /// Shows this canvas when the broadcast names it, using Invoke to call the method named by
        /// HashAnim.showCanvas after delayShow seconds. Any other canvas name hides it. The
        /// isShowing flag makes repeated broadcasts of the same canvas do nothing.
        /// </summary>
        protected override void InvokeCanvasCallback(EMenuCanvas canvas)
        {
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
                if (isShowing)
                {
                    HideCanvas();
                    isShowing = false;
                }
            }
        }

        #endregion


        #region Main Quest

        void ShowListVisualQuest()
        {
            for (int i = 0; i < listVisualMainQuest.Count; i++)
            {
                ShowSpecificQuestInfo(i);
            }
        }

        /// <summary>
        /// The name key is the definition's questName followed by " word". When CurrentTargetIndex
        /// has passed the last step, the slot switches to the completed text and hides the button,
        /// the bar and the reward. Otherwise it shows the current step's reward, its target
        /// sentence and either the claim button or the progress bar.
        /// </summary>
        void ShowSpecificQuestInfo(int i)
        {
            listVisualMainQuest[i].questName.text = SoundManager.Instance.GetString(string.Format("{0} word",ScriptableObjectData.ManualMainQuest.listMainQuest[i].questName));

            if (GameInit.Instance.GameDataManager.MainQuestData.listMainQuestStatus[i].CurrentTargetIndex >= ScriptableObjectData.ManualMainQuest.listMainQuest[i].listQuestTargetAndReward.Count)
            {
                listVisualMainQuest[i].questContent.text = SoundManager.Instance.GetString("Main Quest Completed");

                listVisualMainQuest[i].buttonClaim.SetActive(false);
                listVisualMainQuest[i].progressBar.SetActive(false);

                listVisualMainQuest[i].textReward.gameObject.SetActive(false);
            }
            else
            {
                listVisualMainQuest[i].textReward.text = ScriptableObjectData.ManualMainQuest.listMainQuest[i].listQuestTargetAndReward[GameInit.Instance.GameDataManager.MainQuestData.listMainQuestStatus[i].CurrentTargetIndex].listReward[0].rewardValue.ToString();

                listVisualMainQuest[i].questContent.text = PresentMainQuestContent(ScriptableObjectData.ManualMainQuest.listMainQuest[i].eMainQuest, ScriptableObjectData.ManualMainQuest.listMainQuest[i].listQuestTargetAndReward[GameInit.Instance.GameDataManager.MainQuestData.listMainQuestStatus[i].CurrentTargetIndex].target);

                float progress = CheckForMainQuestProgress(ScriptableObjectData.ManualMainQuest.listMainQuest[i].eMainQuest);
                // A ratio of 1 or more means the target is reached, so the claim button replaces
                // the bar.
                if (progress >= 1f)
                {
                    listVisualMainQuest[i].buttonClaim.SetActive(true);
                    listVisualMainQuest[i].progressBar.SetActive(false);
                }
                else
                {
                    listVisualMainQuest[i].buttonClaim.SetActive(false);
                    listVisualMainQuest[i].progressBar.SetActive(true);

                    listVisualMainQuest[i].imageProgress.fillAmount = progress;
                    // The percentage is truncated, not rounded. For example, progress 0.456 gives
                    // 45.6, which shows as "45%".
                    listVisualMainQuest[i].textProgress.text = (int)(progress * 100f) + "%";
                }
            }
        }

        /// <summary>
        /// Coroutine that waits one fixed-update step and then redraws only the first slot whose
        /// definition has the given quest type. If no definition matches, nothing happens.
        /// </summary>
        public IEnumerator UpdateSpecificQuestStatus(EMainQuest eMainQuest)
        {
            yield return new WaitForFixedUpdate();

            for (int i = 0; i < listVisualMainQuest.Count; i++)
            {
                if (ScriptableObjectData.ManualMainQuest.listMainQuest[i].eMainQuest == eMainQuest)
                {
                    ShowSpecificQuestInfo(i);

                    break;
                }
            }
        }

        /// <summary>
        /// Finds the definition for the quest type and takes the target of the current step from
        /// the status at the same index. It returns the statistic from GameStatistics.GetData
        /// divided by that target. As a side effect, a reached target adds the quest to
        /// listCompletedMainQuest and shows the badge. It returns 0 when no definition matches.
        /// </summary>
        float CheckForMainQuestProgress(EMainQuest eMainQuest)
        {
            for (int i = 0; i < ScriptableObjectData.ManualMainQuest.listMainQuest.Count; i++)
            {
                if (ScriptableObjectData.ManualMainQuest.listMainQuest[i].eMainQuest == eMainQuest)
                {
                    int questTarget = ScriptableObjectData.ManualMainQuest.listMainQuest[i].listQuestTargetAndReward[GameInit.Instance.GameDataManager.MainQuestData.listMainQuestStatus[i].CurrentTargetIndex].target;
                    int currentProgress = GameInit.Instance.GameDataManager.GameStatistics.GetData(ScriptableObjectData.ManualMainQuest.listMainQuest[i].eMainQuest);

                    if (currentProgress >= questTarget && !listCompletedMainQuest.Contains(eMainQuest))
                    {
                        listCompletedMainQuest.Add(eMainQuest);
                        questNotify.SetActive(true);
                    }

                    // The ratio is not clamped. For example, 150 of 200 gives 0.75, and 300 of 200
                    // gives 1.5, which callers treat the same as 1.
                    return (float)currentProgress / questTarget;
                }
            }

            return 0f;
        }

        #endregion


        #region Daily Quest

        /// <summary>
        /// Returns true when the manager's CurrentProgress has reached the target of the first
        /// daily quest of this type. It returns false when no daily quest has that type.
        /// </summary>
        bool CheckForDailyQuestProgress(EDailyQuest eDailyQuest)
        {
            for (int i = 0; i < GameInit.Instance.DailyQuestManager.DailyQuestData.listDailyQuest.Count; i++)
            {
                if (GameInit.Instance.DailyQuestManager.DailyQuestData.listDailyQuest[i].eDailyQuest == eDailyQuest)
                {
                    int currentProgress = GameInit.Instance.DailyQuestManager.CurrentProgress;
                    int questTarget = GameInit.Instance.DailyQuestManager.DailyQuestData.listDailyQuest[i].dailyQuestTarget;

                    return currentProgress >= questTarget;
                }
            }

            return false;
        }

        /// <summary>
        /// If reading the current ID throws, the error is logged and quest 0 is shown. An ID at or
        /// past the end of the list means every daily quest is done, which leads to the cleared
        /// state.
        /// </summary>
        void PresentDailyQuest()
        {
            int currentDailyQuestID = 0;
            try
            {
                currentDailyQuestID = GameInit.Instance.DailyQuestManager.DailyQuestData.CurrentDailyQuestID;
            }
            catch
            {
                Debug.LogError("Get CurrentDailyQuestID failed");
            }

            if (currentDailyQuestID < GameInit.Instance.DailyQuestManager.DailyQuestData.listDailyQuest.Count)
            {
                int currentProgress = GameInit.Instance.DailyQuestManager.CurrentProgress;

                // Stays 0 if the target lookup throws.
                int currentDailyQuestTarget = 0;
                try
                {
                    currentDailyQuestTarget = GameInit.Instance.DailyQuestManager.DailyQuestData.listDailyQuest[currentDailyQuestID].dailyQuestTarget;
                }
                catch
                {
                    Debug.LogError("Get currentDailyQuestTarget failed");
                }

                dailyQuestContent.text = PresentDailyQuestContent(GameInit.Instance.DailyQuestManager.DailyQuestData.listDailyQuest[currentDailyQuestID].eDailyQuest, currentDailyQuestTarget);

                // For example, progress 3 of target 4 fills the bar to 0.75 and shows "75%". This
                // branch does not touch the claim button; it is hidden by ClaimDailyQuestReward
                // and by the cleared branch.
                if (currentProgress < currentDailyQuestTarget)
                {
                    dailyQuestProgressImage.fillAmount = (float)currentProgress / currentDailyQuestTarget;
                    dailyQuestProgressText.text = (int)(dailyQuestProgressImage.fillAmount * 100f) + "%";

                    dailyQuestProgressBar.SetActive(true);
                }
                else
                {
                    dailyQuestProgressBar.SetActive(false);
                    claimDailyQuestRewardButton.SetActive(true);
                }

                PresentDailyQuestReward(currentDailyQuestID);
            }
            else
            {
                dailyQuestProgressBar.SetActive(false);

                claimDailyQuestRewardButton.SetActive(false);

                dailyQuestContent.text = SoundManager.Instance.GetString("Daily Quest Cleared");
                goldDailyReward.gameObject.SetActive(false);
                staminaDailyReward.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The reward values come from ScriptableObjectData.ManualDailyQuest, while the quest type
        /// and target come from DailyQuestManager.DailyQuestData. Both lists are read with the same
        /// ID.
        /// </summary>
        void PresentDailyQuestReward(int currentDailyQuestID)
        {
            goldDailyReward.gameObject.SetActive(true);
            goldDailyReward.text = ScriptableObjectData.ManualDailyQuest.listDailyQuest[currentDailyQuestID].listReward[0].rewardValue.ToString();

            staminaDailyReward.gameObject.SetActive(true);
            staminaDailyReward.text = ScriptableObjectData.ManualDailyQuest.listDailyQuest[currentDailyQuestID].listReward[1].rewardValue.ToString();
        }

        /// <summary>
        /// Builds the goal sentence from localized fragments and the target. For example,
        /// DISTANCEAGAME with 500 gives the "Run word" text, then "500m", then the "in a game"
        /// text. Quest types not listed here return an empty string.
        /// </summary>
        private string PresentMainQuestContent(EMainQuest eMainQuest, float questTarget)
        {
            switch (eMainQuest)
            {
                case EMainQuest.DISTANCEAGAME:
                    return string.Format("{0} {1}m {2}", SoundManager.Instance.GetString("Run word"), questTarget, SoundManager.Instance.GetString("in a game"));
                case EMainQuest.TOTALDISTANCE:
                    return string.Format("{0} {1}m", SoundManager.Instance.GetString("Run word"), questTarget);
                case EMainQuest.KILLAGAME:
                    return string.Format("{0} {1} {2} {3}", SoundManager.Instance.GetString("Kill word"), questTarget, SoundManager.Instance.GetString("enemies word"), SoundManager.Instance.GetString("in a game"));
                case EMainQuest.TOTALKILL:
                    return string.Format("{0} {1} {2}", SoundManager.Instance.GetString("Kill word"), questTarget, SoundManager.Instance.GetString("enemies word"));
                case EMainQuest.UNLOCKCHARACTER:
                    return string.Format("{0} {1} {2}", SoundManager.Instance.GetString("Unlock word"), questTarget, SoundManager.Instance.GetString("character word"));
                case EMainQuest.UNLOCKPET:
                    return string.Format("{0} {1} {2}", SoundManager.Instance.GetString("Unlock word"), questTarget, SoundManager.Instance.GetString("pet word"));
                case EMainQuest.UPGRADEPETMAX:
                    return string.Format("{0} {1} {2} {3}", SoundManager.Instance.GetString("Upgrade word"), questTarget, SoundManager.Instance.GetString("pet word"), SoundManager.Instance.GetString("to maximum word"));
                case EMainQuest.KILLBOSS:
                    return string.Format("{0} {1} {2} {3}", SoundManager.Instance.GetString("Kill word"), SoundManager.Instance.GetString("Boss word"), questTarget, SoundManager.Instance.GetString("times word"));
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Same pattern as PresentMainQuestContent, but for daily quest types. Types not listed
        /// here give an empty string.
        /// </summary>
        private string PresentDailyQuestContent(EDailyQuest eDailyQuest, float questTarget)
        {
            switch (eDailyQuest)
            {
                case EDailyQuest.KILLADAY:
                    return string.Format("{0} {1} {2}", SoundManager.Instance.GetString("Kill word"), questTarget, SoundManager.Instance.GetString("enemies word"));
                case EDailyQuest.KILLAGAME:
                    return string.Format("{0} {1} {2} {3}", SoundManager.Instance.GetString("Kill word"), questTarget, SoundManager.Instance.GetString("enemies word"), SoundManager.Instance.GetString("in a game"));
                case EDailyQuest.RUNAGAME:
                    return string.Format("{0} {1}m {2}", SoundManager.Instance.GetString("Run word"), questTarget, SoundManager.Instance.GetString("in a game"));
                case EDailyQuest.KILLBOSS:
                    return string.Format("{0} {1} {2}", SoundManager.Instance.GetString("Kill word"), questTarget, SoundManager.Instance.GetString("Boss word"));
                case EDailyQuest.USESAVEME:
                    return string.Format("{0} {1} {2} {3}", SoundManager.Instance.GetString("Use word"), SoundManager.Instance.GetString("Save me word"), questTarget, SoundManager.Instance.GetString("times word"));
                case EDailyQuest.USEPOWERUP:
                    return string.Format("{0} {1} {2} {3}", SoundManager.Instance.GetString("Use word"), SoundManager.Instance.GetString("Power ups word"), questTarget, SoundManager.Instance.GetString("times word"));
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// The button is hidden first. The ID is read before NextToDailyQuest advances it, so the
        /// analytics event names the quest that was just claimed. Gold, stamina, advancing and
        /// redrawing each have their own try, so a failure in one step is logged and the later
        /// steps still run.
        /// </summary>
        public void ClaimDailyQuestReward()
        {
            claimDailyQuestRewardButton.SetActive(false);

            int currentDailyQuestID = GameInit.Instance.DailyQuestManager.DailyQuestData.CurrentDailyQuestID;

            try
            {
                GameInit.Instance.GameDataManager.PlayerInGameAsset.ModifyAsset(AssetId.GOLD_ID, ScriptableObjectData.ManualDailyQuest.listDailyQuest[currentDailyQuestID].listReward[0].rewardValue);
            }
            catch
            {
                Debug.LogError("canvasAsset.ModifyGoldAsset");
            }

            try
            {
                GameInit.Instance.GameDataManager.PlayerInGameAsset.ModifyAsset(AssetId.STAMINA_ID, ScriptableObjectData.ManualDailyQuest.listDailyQuest[currentDailyQuestID].listReward[1].rewardValue);
            }
            catch
            {
                Debug.LogError("canvasAsset.ModifyStaminaAsset");
            }

            try
            {
                GameInit.Instance.DailyQuestManager.NextToDailyQuest();
            }
            catch
            {
                Debug.LogError("NextToDailyQuest Error");
            }

            try
            {
                PresentDailyQuest();
            }
            catch
            {
                Debug.LogError("PresentDailyQuest Error");
            }

            SoundManager.Instance.MakeSFXUISound(ESFXUI.SUCCESS_TOGGLE_SOUND);

            AnalyticsManager.SendEvent("Finish Daily Quest", "On Click", "Quest " + currentDailyQuestID);
        }

        /// <summary>
        /// True when the last login was on an earlier calendar day than today, for example
        /// yesterday or before. A login earlier today gives false, because only the date parts are
        /// compared.
        /// </summary>
        bool CheckForNewDay()
        {
            return GameInit.Instance.GameDataManager.GameStatistics.LastLogin.Date.AddDays(1) <= DateTime.Now.Date;
        }
        #endregion

        #region Editor

        /// <summary>
        /// Editor context-menu helper that fills each existing slot's references by looking up
        /// objects at a fixed hierarchy path with the slot number. For example, slot 2 reads its
        /// reward text from "…Quest Slot (2)/Right Zone/Reward". getRewardFx is not assigned here.
        /// </summary>
        [ContextMenu("Get Visual Main Quest Component")]
        void GetVisualMainQuestComponent()
        {
            string headlineString = "Canvas Quest/Panel/Archivement/Scroll View/Viewport/Content/Quest Slot ";
            for (int i = 0; i < listVisualMainQuest.Count; i++)
            {
                listVisualMainQuest[i].questName = GameObject.Find(headlineString + "(" + i + ")/Right Zone/Name Border/Main Quest Name").GetComponent<Text>();
                listVisualMainQuest[i].questContent = GameObject.Find(headlineString + "(" + i + ")/Right Zone/Target Content").GetComponent<Text>();
                listVisualMainQuest[i].textProgress = GameObject.Find(headlineString + "(" + i + ")/Left Zone/Progress Bar/Progress Text").GetComponent<Text>();
                listVisualMainQuest[i].imageProgress = GameObject.Find(headlineString + "(" + i + ")/Left Zone/Progress Bar/Progress Image").GetComponent<Image>();
                listVisualMainQuest[i].textReward = GameObject.Find(headlineString + "(" + i + ")/Right Zone/Reward").GetComponent<Text>();

                listVisualMainQuest[i].buttonClaim = GameObject.Find(headlineString + "(" + i + ")/Left Zone/Button Claim");
                listVisualMainQuest[i].progressBar = GameObject.Find(headlineString + "(" + i + ")/Left Zone/Progress Bar");
            }
        }
        #endregion
    }

    /// <summary>
    /// UI references for one main-quest slot. The class is serializable so that the list on
    /// CanvasQuest can be filled in the inspector.
    /// </summary>
    [Serializable]
    public class VisualMainQuest
    {
        public Text questName;
        public Text questContent;
        public Text textProgress;
        public Image imageProgress;
        public Text textReward;
        public GameObject buttonClaim;
        public GameObject progressBar;
        public ParticleSystem getRewardFx;
    }
}

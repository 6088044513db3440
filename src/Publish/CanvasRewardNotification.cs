/*
 * Shows a pending reward from NotificationManager's notificationRewardData as a popup, and grants
 * that reward when the player closes it. The check runs on Start and again whenever the
 * application regains focus. After granting, ClosePanel clears the reward key and value, so the
 * next check hides the popup instead of offering the reward again. Visibility is handled through
 * the CanvasGroup together with the Animator's show and hide states.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Publish
{
    public class CanvasRewardNotification : MonoBehaviour
    {
        [SerializeField]
        private Image rewardIcon;
        [SerializeField]
        private Text rewardValue;
        [SerializeField]
        private CanvasGroup canvasGroup;

        [SerializeField]
        private CanvasAsset canvasAsset;
        [SerializeField]
        private CanvasPet canvasPet;

        #region Unity Methods

        private void Start()
        {
            ActivateRewardPanel();
        }

        #endregion

        #region Reward Notification
        /// <summary>
        /// The panel is made interactive first and then hidden again when the key is null, empty or
        /// "Sale Off". Otherwise the icon sprite is loaded from Resources under "Texture/Reward
        /// Notification/" using the key as the file name, and the show state is played. Any
        /// exception in these steps also hides the panel.
        /// </summary>
        public void ActivateRewardPanel()
        {
            ActivatePanel();

            try
            {
                string key = NotificationManager.Instance.notificationRewardData.RewardKey;

                if (key == null || key == string.Empty || key == "Sale Off")
                {
                    DeactivatePanel();

                    return;
                }
                else
                {
                    rewardIcon.sprite = Resources.Load<Sprite>("Texture/Reward Notification/" + NotificationManager.Instance.notificationRewardData.RewardKey);
                    rewardIcon.SetNativeSize();

                    var anim = GetComponent<Animator>();
                    anim.enabled = true;
                    anim.Play(HashAnim.showCanvas);
                }

                // For example, a reward value of 250 is shown as "x250".
                rewardValue.text = string.Format("x{0}", NotificationManager.Instance.notificationRewardData.RewardValue);
            }
            catch
            {
                DeactivatePanel();
            }
        }

        /// <summary>
        /// Plays the hide state and grants the reward by key. Gold and stamina go through
        /// ModifyAsset. Each material key adds to its own material counter and refreshes the pet
        /// canvas, but only while that pet is not yet available; otherwise nothing is granted and
        /// the panel is hidden. Unknown keys grant nothing.
        /// </summary>
        public void ClosePanel()
        {
            GetComponent<Animator>().Play(HashAnim.hashHideCanvas);

            switch (NotificationManager.Instance.notificationRewardData.RewardKey)
            {
                case "Gold":
                    GameInit.Instance.GameDataManager.PlayerInGameAsset.ModifyAsset(AssetId.GOLD_ID, NotificationManager.Instance.notificationRewardData.RewardValue);
                    break;
                case "Stamina":
                    GameInit.Instance.GameDataManager.PlayerInGameAsset.ModifyAsset(AssetId.STAMINA_ID, NotificationManager.Instance.notificationRewardData.RewardValue);
                    break;

                case "Material Headstone":
                    if (!GameInit.Instance.GameDataManager.GetPetData((int)EPetName.HEADSTONE).Available)
                    {
                        GameInit.Instance.GameDataManager.PlayerInGameAsset.HeadstoneMaterial += NotificationManager.Instance.notificationRewardData.RewardValue;

                        canvasPet.PresentMaterialValue();
                        canvasPet.PresentMaterialAsset((int)EPetName.HEADSTONE);
                    }
                    else
                    {
                        DeactivatePanel();
                    }
                    break;
                case "Material Dog Bone":
                    if (!GameInit.Instance.GameDataManager.GetPetData((int)EPetName.DOG).Available)
                    {
                        GameInit.Instance.GameDataManager.PlayerInGameAsset.DogBoneMaterial += NotificationManager.Instance.notificationRewardData.RewardValue;

                        canvasPet.PresentMaterialValue();
                        canvasPet.PresentMaterialAsset((int)EPetName.DOG);
                    }
                    else
                    {
                        DeactivatePanel();
                    }
                    break;
                case "Material Hot Dog":
                    if (!GameInit.Instance.GameDataManager.GetPetData((int)EPetName.HOTDOG).Available)
                    {
                        GameInit.Instance.GameDataManager.PlayerInGameAsset.HotdogMaterial += NotificationManager.Instance.notificationRewardData.RewardValue;

                        canvasPet.PresentMaterialValue();
                        canvasPet.PresentMaterialAsset((int)EPetName.HOTDOG);
                    }
                    else
                    {
                        DeactivatePanel();
                    }
                    break;
                case "Material Fire Tail":
                    if (!GameInit.Instance.GameDataManager.GetPetData((int)EPetName.FIRETAIL).Available)
                    {
                        GameInit.Instance.GameDataManager.PlayerInGameAsset.FireTailMaterial += NotificationManager.Instance.notificationRewardData.RewardValue;

                        canvasPet.PresentMaterialValue();
                        canvasPet.PresentMaterialAsset((int)EPetName.FIRETAIL);
                    }
                    else
                    {
                        DeactivatePanel();
                    }
                    break;
                case "Material Ice Stone":
                    if (!GameInit.Instance.GameDataManager.GetPetData((int)EPetName.ICESTONE).Available)
                    {
                        GameInit.Instance.GameDataManager.PlayerInGameAsset.IceStoneMaterial += NotificationManager.Instance.notificationRewardData.RewardValue;

                        canvasPet.PresentMaterialValue();
                        canvasPet.PresentMaterialAsset((int)EPetName.ICESTONE);
                    }
                    else
                    {
                        DeactivatePanel();
                    }
                    break;

                case "":
                    DeactivatePanel();
                    break;
                default:

                    break;
            }

            // Clearing the reward here means a later ActivateRewardPanel, for example on regaining
            // focus, finds an empty key and keeps the panel hidden.
            NotificationManager.Instance.notificationRewardData.RewardKey = string.Empty;
            NotificationManager.Instance.notificationRewardData.RewardValue = 0;
        }

        /// <summary>
        /// Only regaining focus triggers a new check; losing focus does nothing.
        /// </summary>
        void OnApplicationFocus(bool focus)
        {
            if (focus == true)
            {
                ActivateRewardPanel();
            }
        }

        /// <summary>
        /// Stops the Animator and then hides the group by hand. Turning off interactable and
        /// blocksRaycasts keeps the invisible panel from catching touches meant for the UI beneath
        /// it.
        /// </summary>
        public void DeactivatePanel()
        {
            GetComponent<Animator>().enabled = false;

            canvasGroup.alpha = 0f;
            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;

            rewardValue.text = string.Empty;
        }

        /// <summary>
        /// Only turns input back on. Alpha is not changed here.
        /// </summary>
        public void ActivatePanel()
        {
            canvasGroup.interactable = true;
            canvasGroup.blocksRaycasts = true;
        }
        #endregion
    }
}

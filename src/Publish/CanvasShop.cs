/*
 * Shop panel that starts in-app purchases and grants assets when a purchase succeeds. It also
 * implements IAPOrder, whose gold and stamina grant methods play the success sound. BuyItem
 * remembers the pack key and hands this object to InappPurchaseManager, and ReceiveResult later
 * maps that remembered key to the assets it grants.
 */
using UnityEngine;
using Services;

namespace Publish
{
    public class CanvasShop : MenuCanvas, IAPOrder
    {
        /// <summary>
        /// Holds only one key. A second BuyItem before the first result arrives replaces it, so the
        /// result is then applied to the later key. The key is not cleared after the result.
        /// </summary>
        private string processingItemKey;

        #region Interface Method
        /// <summary>
        /// Adds count gold and plays the success sound.
        /// </summary>
        public void GetMoreGold(int count)
        {
            GameInit.Instance.GameDataManager.PlayerInGameAsset.ModifyAsset(AssetId.GOLD_ID, count);
            SoundManager.Instance.MakeSFXUISound(ESFXUI.SUCCESS_TOGGLE_SOUND);
        }

        /// <summary>
        /// Same as GetMoreGold, but for stamina.
        /// </summary>
        public void GetMoreStamina(int count)
        {
            GameInit.Instance.GameDataManager.PlayerInGameAsset.ModifyAsset(AssetId.STAMINA_ID, count);
            SoundManager.Instance.MakeSFXUISound(ESFXUI.SUCCESS_TOGGLE_SOUND);
        }
        #endregion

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

        #region IAP Purchase
        /// <summary>
        /// The key must be stored before the purchase starts, because ReceiveResult reads it to
        /// decide what to grant.
        /// </summary>
        public void BuyItem(string itemKey)
        {
            processingItemKey = itemKey;

            InappPurchaseManager.BuyItem(itemKey, this);
        }

        /// <summary>
        /// Only writes a log line; nothing is restored.
        /// </summary>
        public void RestoreIAP()
        {
            Debug.Log("Restore IAP");
        }

        /// <summary>
        /// Result code 0 counts as success. For example, PACKGOLD3 adds 35000 gold, and PACKGOLD7
        /// adds 250000 gold plus 500 gems. Any other code, or a key not listed here, grants
        /// nothing.
        /// </summary>
        public void ReceiveResult(int resultCode)
        {
            if (resultCode == 0)
            {
                switch (processingItemKey)
                {
                    case "PACKGOLD1":
                        GameInit.Instance.GameDataManager.PlayerInGameAsset.ModifyAsset(AssetId.GOLD_ID, 5000);
                        break;

                    case "PACKGOLD2":
                        GameInit.Instance.GameDataManager.PlayerInGameAsset.ModifyAsset(AssetId.GOLD_ID, 12000);
                        break;

                    case "PACKGOLD3":
                        GameInit.Instance.GameDataManager.PlayerInGameAsset.ModifyAsset(AssetId.GOLD_ID, 35000);
                        break;

                    case "PACKGOLD4":
                        GameInit.Instance.GameDataManager.PlayerInGameAsset.ModifyAsset(AssetId.GOLD_ID, 60000);
                        break;

                    case "PACKGOLD5":
                        GameInit.Instance.GameDataManager.PlayerInGameAsset.ModifyAsset(AssetId.GOLD_ID, 90000);
                        break;

                    case "PACKGOLD6":
                        GameInit.Instance.GameDataManager.PlayerInGameAsset.ModifyAsset(AssetId.GOLD_ID, 250000);
                        break;

                    case "PACKGOLD7":
                        GameInit.Instance.GameDataManager.PlayerInGameAsset.ModifyAsset(AssetId.GOLD_ID, 250000);
                        GameInit.Instance.GameDataManager.PlayerInGameAsset.ModifyAsset(AssetId.GEM_ID, 500);
                        break;

                    case "PACKSTAMINA1":
                        GameInit.Instance.GameDataManager.PlayerInGameAsset.ModifyAsset(AssetId.GEM_ID, 100);
                        break;

                    case "PACKSTAMINA2":
                        GameInit.Instance.GameDataManager.PlayerInGameAsset.ModifyAsset(AssetId.GEM_ID, 500);
                        break;

                    case "PACKSTAMINA3":
                        GameInit.Instance.GameDataManager.PlayerInGameAsset.ModifyAsset(AssetId.GEM_ID, 1000);
                        break;
                }
            }
        }
        #endregion
    }
}

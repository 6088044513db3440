/*
 * Runs the sale-off carousel and its in-app purchases. Items and their indicator marks sit in two
 * lists matched by index. Forward and backward move one item, wrap at the ends and place the
 * on-mark over the matching indicator. Start counts a main-menu return unless the notification
 * data asks for a forced show, which opens the panel after 0.5 s; regaining focus checks the same
 * flag. A purchase stores the sale type and item and hands this object to the purchase service as
 * the order. On result 0 it removes the item, unlocks the matching hero and dispatches
 * SaleOffItemUnlockedEvent.
 */
using System;
using System.Collections.Generic;
using Common.Utilities;
using GameEvent;
using UnityEngine;
using UnityEngine.Events;

namespace Publish
{
    public class CanvasShopSaleOff : MonoBehaviour, Services.IAPOrder
    {
        #region Fields

        [SerializeField] private List<GameObject> listSaleItem = null;
        [SerializeField] private List<RectTransform> listOffSymbol = null;
        [SerializeField] private RectTransform onSymbol = null;
        [SerializeField] private UnityEvent activateEvent = null;
        /// <summary>
        /// Index into both lists. The lists must keep the same length and order, which
        /// RemoveSpecificItem keeps by removing the same index from each.
        /// </summary>
        private int currentItemIndex;
        [SerializeField] private int returnCountToShow = 0;
        [SerializeField] private CanvasGroup canvasGroup = null;
        /// <summary>
        /// Pending purchase, held from BuySaleItem until ReceiveResult; a second purchase before
        /// the result replaces it.
        /// </summary>
        private SaleOffType processingSaleOffType;
        private GameObject requestedSaleOffItem;

        #endregion

        #region Built-in methods

        private void Start()
        {
            // Any exception while reading the notification data is swallowed, and Start then goes
            // on to the counter increment.
            try
            {
                if (NotificationManager.Instance.notificationRewardData.isForceShowSaleOffPanel)
                {
                    ForceShowSaleOffPanel();
                    // A forced show skips the return counter for this start.
                    return;
                }
            }catch{}
            GameInit.Instance.GameDataManager.GameStatistics.MainMenuReturnCounter++;
        }
        #endregion
        #region Properties

        public List<GameObject> ListSaleItem
        {
            set => listSaleItem = value;
            get => listSaleItem;
        }
        #endregion

        #region Cavas Behaviors

        public void ForwardItem()
        {
            listSaleItem[currentItemIndex].SetActive(false);
            // Wraps past the end: with 3 items, index 2 moves to 0.
            currentItemIndex = (currentItemIndex + 1) % listSaleItem.Count;
            listSaleItem[currentItemIndex].SetActive(true);
            onSymbol.position = listOffSymbol[currentItemIndex].position;
        }

        public void BackwardItem()
        {
            listSaleItem[currentItemIndex].SetActive(false);
            currentItemIndex--;
            // Wraps below zero to the last item: with 3 items, index 0 moves to 2.
            if (currentItemIndex < 0)
            {
                currentItemIndex = listSaleItem.Count - 1;
            }

            listSaleItem[currentItemIndex].SetActive(true);
            onSymbol.position = listOffSymbol[currentItemIndex].position;
        }

        public void ClosePanel()
        {
            GetComponent<Animator>().Play(HashAnim.hashHideCanvas);
        }

        public void DeactivatePanel()
        {
            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;
        }
        public void ActivatePanel()
        {
            if (listSaleItem.Count > 0)
            {
                // Hides the item currently shown before resetting to the first, so only one item
                // stays active.
                listSaleItem[currentItemIndex].SetActive(false);
                currentItemIndex = 0;
                listSaleItem[0].SetActive(true);
                onSymbol.position = listOffSymbol[0].position;
                GetComponent<Animator>().Play(HashAnim.hashShowCanvas);
                activateEvent.Invoke();
            }
            else
            {
                // With no items left, the whole panel object is destroyed instead of shown.
                Destroy(gameObject);
            }
            
        }

        public void RemoveSpecificItem(GameObject obj)
        {
            // obj must be in the list; otherwise IndexOf gives -1 and the indexer throws.
            var index = listSaleItem.IndexOf(obj);
            listSaleItem[index].SetActive(false);
            listSaleItem.RemoveAt(index);
            listOffSymbol[index].gameObject.SetActive(false);
            listOffSymbol.RemoveAt(index);
            if (listSaleItem.Count > 0)
            {
                // Resetting to 0 and moving forward shows index 1 when two or more items remain,
                // or index 0 again when one remains.
                currentItemIndex = 0;
                ForwardItem();
            }
            else
            {
                // With no items left, the panel plays its hide animation.
                ClosePanel();
            }
        }
        private void OnApplicationFocus(bool focusStatus)
        {
            try
            {
                if (focusStatus && NotificationManager.Instance.notificationRewardData.isForceShowSaleOffPanel)
                {
                    ForceShowSaleOffPanel();
                }
            }
            catch{}
        }
        public void ForceShowSaleOffPanel()
        {
            // Scheduled by method name after 0.5 s. The flag is cleared at once, so later focus
            // events do not repeat the show.
            Invoke(nameof(ActivatePanel), 0.5f);
            NotificationManager.Instance.notificationRewardData.isForceShowSaleOffPanel = false;
        }

        #endregion
        #region Sale Off Behavior

        public void BuySaleItem(SaleOffType saleOffType, GameObject itemObject)
        {
            processingSaleOffType = saleOffType;
            requestedSaleOffItem = itemObject;
            Services.InappPurchaseManager.BuyItem(processingSaleOffType,this);
        }

        public void SuccessUnlockSalePack()
        {
            // Each hero type maps to a character index one below the number in its name, from
            // HERO2 to 1 up to HERO6 to 5. Gold and stamina unlock nothing here, and an unlisted
            // type throws before the event is dispatched.
            switch (processingSaleOffType)
            {
                case SaleOffType.HERO2:
                    GameInit.Instance.GameDataManager.UnlockCharacter(1);
                    break;
                
                case SaleOffType.HERO3:
                    GameInit.Instance.GameDataManager.UnlockCharacter(2);
                    break;
                
                case SaleOffType.HERO4:
                    GameInit.Instance.GameDataManager.UnlockCharacter(3);
                    break;
                
                case SaleOffType.HERO5:
                    GameInit.Instance.GameDataManager.UnlockCharacter(4);
                    break;
                
                case SaleOffType.HERO6:
                    GameInit.Instance.GameDataManager.UnlockCharacter(5);
                    break;
                
                case SaleOffType.GOLD:
                    break;
                
                case SaleOffType.STAMINA:
                    break;
                
                default:
                    throw new ArgumentOutOfRangeException();
            }
            // Dispatched for every listed type, gold and stamina included.
            Singleton<EventDispatcher>.Instance.Dispatch(new SaleOffItemUnlockedEvent());
        }

        public void ReceiveResult(int resultCode)
        {
            // Called back by the purchase service. Code 0 runs the success path; 1 and any other
            // code change nothing.
            switch (resultCode)
            {
                case 0:
                    // The item is optional; a null one skips the removal but still unlocks.
                    if (requestedSaleOffItem != null)
                    {
                        RemoveSpecificItem(requestedSaleOffItem);
                    }
                    SuccessUnlockSalePack();
                    break;
                case 1:
                    break;
            }
        }

        #endregion
    }
}

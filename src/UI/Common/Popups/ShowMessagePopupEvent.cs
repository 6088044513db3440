/*
 * Payload structs for requesting four popup kinds: plain message, confirm/cancel choice, reward
 * list, and rank reward list. Each only stores its constructor arguments; none has behaviour.
 * Delegates and the reward list are stored by reference.
 */
using System.Collections.Generic;
using Inventory;
using UnityEngine.Events;

namespace UI.Common.Popups
{
    public struct ShowMessagePopupEvent
    {
        public string message;
        public UnityAction confirmAction;

        public ShowMessagePopupEvent(string message, UnityAction confirmAction)
        {
            this.message = message;
            this.confirmAction = confirmAction;
        }
    }
    public struct ShowConfirmPopupEvent
    {
        public string message;
        public UnityAction confirmAction;
        public UnityAction cancelAction;

        public ShowConfirmPopupEvent(string message, UnityAction confirmAction, UnityAction cancelAction)
        {
            this.message = message;
            this.confirmAction = confirmAction;
            this.cancelAction = cancelAction;
        }
    }
    /// <summary>
    /// Its confirmAction is optional and defaults to null, so callers can show rewards without any
    /// follow-up.
    /// </summary>
    public struct ShowRewardPopupEvent
    {
        public string message;
        public List<Item> rewardList;
        public UnityAction confirmAction;

        public ShowRewardPopupEvent(string message, List<Item> rewardList, UnityAction confirmAction = null)
        {
            this.message = message;
            this.rewardList = rewardList;
            this.confirmAction = confirmAction;
        }
    }
    /// <summary>
    /// Unlike the other reward payload, this carries no callback at all.
    /// </summary>
    public struct ShowRankRewardPopupEvent
    {
        public string message;
        public List<Item> rewardList;

        public ShowRankRewardPopupEvent(string message, List<Item> rewardList)
        {
            this.message = message;
            this.rewardList = rewardList;
        }
    }
}

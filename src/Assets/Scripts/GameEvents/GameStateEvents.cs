/*
 * Two message classes carry popup data: one wraps a text message, the other a list of reward items
 * to show.
 */
using System.Collections.Generic;
using Inventory;

namespace Assets.Scripts.GameEvents
{
    public class ShowMessagepopup
    {
        public string message;
        public ShowMessagepopup(string message)
        {
            this.message = message;
        }
    }
    public class ShowRewardPopup
    {
        public List<Item> itemList;

        public ShowRewardPopup(List<Item> itemList)
        {
            this.itemList = itemList;
        }
    }
}

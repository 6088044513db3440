/*
 * Adds rewarded items to player data and can announce them. Each item's type, id and value go to
 * GameDataManager.AddItem, and AddResources can then publish a reward-popup event carrying the
 * whole list. The class also holds the item icon database, which the static property loads lazily
 * from a resource path and which Start loads again.
 */
using System.Collections.Generic;
using Common.Utilities;
using UI.Common.Popups;
using UnityEngine;
using UniRx;


namespace Inventory
{
    public class InventoryManager : Singleton<InventoryManager>
    {
        public static ItemDatabase ItemDatabase
        {
            get
            {
                // Loads on first access, so the database is available even before Start runs.
                if (database != null) return database;
                database = Utilities.LoadScriptableObject<ItemDatabase>(databasePath);
                return database;
            }
        }

        private static ItemDatabase database;
        private static string databasePath = "Items/Item Database";


        public void WarmUp()
        {
        }

        private void Awake()
        {
        }

        private void Start()
        {
            LoadData();
        }


        private void LoadData()
        {
            database = Utilities.LoadScriptableObject<ItemDatabase>(databasePath);
        }

        public void AddResources(List<Item> itemList, bool isShowPopupReward = false)
        {
            foreach (var item in itemList)
            {
                AddResource(item);
            }

            if (isShowPopupReward)
            {
                MessageBroker.Default.Publish(new ShowRewardPopupEvent(string.Empty, itemList));
            }
        }

        public void AddResource(Item item)
        {
            // GetId picks the asset id or the power-up id according to the item type.
            GameInit.Instance.GameDataManager.AddItem(item.itemType, item.GetId(), item.value);
        }

        public void AddResource(List<Item> items)
        {
            foreach (var item in items)
            {
                AddResource(item);
            }
        }
    }
}

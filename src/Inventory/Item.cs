/*
 * Describes a serializable reward entry: a type, one id field per type, and an amount.
 */
using System;
using UnityEngine;

namespace Inventory
{
    [Serializable]
    public class Item
    {
        public ItemType itemType;
        public AssetId id;
        public EPowerUp PowerUpId;
        public int value;

        public int GetId()
        {
            // Any type other than Asset uses PowerUpId.
            return itemType == ItemType.Asset ? (int) id : (int) PowerUpId;
        }
    }
}

/*
 * Maps item types and ids to icon sprites. GetItemIcon casts the int id back to AssetId or
 * EPowerUp and returns the first matching entry from the matching serialized list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Inventory
{
    public class ItemDatabase : ScriptableObject
    {
        [SerializeField] private List<AssetVisualData> assetVisualData;
        [SerializeField] private List<PowerUpVisualData> powerUpVisualData;

        public Sprite GetItemIcon(ItemType itemType, int itemId)
        {
            switch (itemType)
            {
                case ItemType.Asset:
                    var asset = (AssetId) itemId;
                    // If no entry matches, Find returns null, and reading texture then throws
                    // NullReferenceException.
                    return assetVisualData.Find(data => data.asset == asset).texture;
                case ItemType.PowerUp:
                    var powerUp = (EPowerUp) itemId;
                    return powerUpVisualData.Find(data => data.powerUp == powerUp).texture;
                default:
                    // Any type other than Asset or PowerUp throws.
                    throw new ArgumentOutOfRangeException(nameof(itemType), itemType, null);
            }
        }
    }

    [Serializable]
    public class ItemVisualData
    {
        public AssetId id;
        public Sprite itemIcon;
    }
    
    [Serializable]
    public class AssetVisualData
    {
        public AssetId asset;
        public Sprite texture;
    }
    
    [Serializable]
    public class PowerUpVisualData
    {
        public EPowerUp powerUp;
        public Sprite texture;
    }
}

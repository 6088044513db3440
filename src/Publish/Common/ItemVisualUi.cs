using Inventory;
using UnityEngine;
using UnityEngine.UI;

namespace Publish.Common
{
    /// <summary>
    /// One reward item slot: the item's icon and its amount.
    /// </summary>
    public class ItemVisualUi : MonoBehaviour
    {
        [SerializeField] private Image itemIcon;
        [SerializeField] private Text itemValueText;

        public Item itemData;

        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }

        /// <summary>
        /// Shows itemData's icon from the item database; the amount text shows only when
        /// isShowValue is set.
        /// </summary>
        public void Refresh(bool isShowValue)
        {
            itemIcon.sprite = InventoryManager.ItemDatabase.GetItemIcon(itemData.itemType, itemData.GetId());
            itemValueText.text = itemData.value.ToString();
            itemValueText.gameObject.SetActive(isShowValue);
        }
    }
}

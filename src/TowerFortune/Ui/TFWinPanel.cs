/*
 * Win popup for the tower mode that shows the single reward item whenever the panel is enabled.
 * Confirming deactivates the panel and asks TFManager to advance to the next floor.
 */
using Common.Utilities;
using Definition;
using Inventory;
using Publish.Common;
using Publish.Common.Popups;
using TowerFortune.Systems.Data;
using UI.Common.Popups;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Utility;

namespace TowerFortune.Ui
{
    public class TFWinPanel : BasePopup
    {
        [SerializeField] private ItemVisualUi itemVisualUi;

        /// <summary>
        /// Must be assigned before the GameObject is activated, because OnEnable reads it
        /// immediately.
        /// </summary>
        public Item reward;

        private void OnEnable()
        {
            Refresh();
        }
        
        private void Refresh()
        {
            itemVisualUi.SetActive(true);
            itemVisualUi.itemData = reward;
            itemVisualUi.Refresh(true);
        }

        private void NextFloor()
        {
            gameObject.SetActive(false);
            Singleton<TFManager>.Instance.OnNextFloor();
        }

        protected override void OnConfirmClicked()
        {
            // The base call runs first, so OnConfirmAction fires before the panel hides and the
            // floor changes.
            base.OnConfirmClicked();
            
            NextFloor();
        }
    }
}

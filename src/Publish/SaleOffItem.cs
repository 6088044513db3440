/*
 * One entry in the sale-off carousel. Start hides the item and, for a hero type whose character is
 * already available, removes it from the canvas. It uses the same type-to-character mapping as the
 * unlock, from HERO2 to 1 up to HERO6 to 5; gold and stamina items always stay. BuyItem passes its
 * type and its own GameObject so the canvas can remove it after a successful purchase.
 */
using UnityEngine;

namespace Publish
{
    public class SaleOffItem : MonoBehaviour
    {
        [SerializeField] private CanvasShopSaleOff canvasSaleOff = null;
        [SerializeField] private SaleOffType saleOffType = default;

        private void Start()
        {
            // Starts hidden; the canvas decides which item is shown.
            gameObject.SetActive(false);
            switch (saleOffType)
            {
                case SaleOffType.HERO2:
                    if (GameInit.Instance.GameDataManager.GetCharacterData(1).Available)
                    {
                        // Removal also advances the canvas to another item, or plays its hide
                        // animation when none remain. This object must be in the canvas's
                        // listSaleItem.
                        canvasSaleOff.RemoveSpecificItem(gameObject);
                    }
                    break;
                
                case SaleOffType.HERO3:
                    if (GameInit.Instance.GameDataManager.GetCharacterData(2).Available)
                    {
                        canvasSaleOff.RemoveSpecificItem(gameObject);
                    }
                    break;
                
                case SaleOffType.HERO4:
                    if (GameInit.Instance.GameDataManager.GetCharacterData(3).Available)
                    {
                        canvasSaleOff.RemoveSpecificItem(gameObject);
                    }
                    break;
                
                case SaleOffType.HERO5:
                    if (GameInit.Instance.GameDataManager.GetCharacterData(4).Available)
                    {
                        canvasSaleOff.RemoveSpecificItem(gameObject);
                    }
                    break;
                
                case SaleOffType.HERO6:
                    if (GameInit.Instance.GameDataManager.GetCharacterData(5).Available)
                    {
                        canvasSaleOff.RemoveSpecificItem(gameObject);
                    }
                    break;
                
                case SaleOffType.GOLD:
                    break;
                
                case SaleOffType.STAMINA:
                    break;
                
                default:break;
            }
        }

        public void BuyItem()
        {
            canvasSaleOff.BuySaleItem(saleOffType, gameObject);
        }
    }
}

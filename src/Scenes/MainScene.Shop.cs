/*
 * Builds the shop canvas with one slot per pack key, plus the sale-off panel on the main canvas.
 * Each slot gets its pack key as both its object name and its pack name, along with a price text
 * and a Buy button that passes the key to CanvasShop.BuyItem. The sale panel gets an animator, and
 * a CanvasGroup that stays inert until its activateEvent enables it. It also gets one item and one
 * off symbol per SaleOffType value, laid out in a row, with the on symbol starting over the first.
 */
using System.Collections.Generic;
using Publish;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class MainScene
{
    /// <summary>
    /// The animator controller path that SceneKit.AddAnimator uses for the sale panel.
    /// </summary>
    public const string SaleOffPanelController = "Animators/Sale Off Panel";

    /// <summary>
    /// Each key becomes one slot; the same key is the pack name and the argument that BuyItem
    /// receives.
    /// </summary>
    private static readonly string[] shopPackKeys =
    {
        "PACKGOLD1", "PACKGOLD2", "PACKGOLD3", "PACKGOLD4", "PACKGOLD5", "PACKGOLD6", "PACKGOLD7",
        "PACKSTAMINA1", "PACKSTAMINA2", "PACKSTAMINA3",
    };

    /// <summary>The shop canvas with one slot per in-app pack, and the sale panel over the menus.</summary>
    static partial void BuildShop(Context context)
    {
        CanvasShop shop = MenuCanvas<CanvasShop>(context, "Canvas Shop", EMenuCanvas.SHOP);
        foreach (string packKey in shopPackKeys)
        {
            var slot = SceneKit.Ui<CanvasShopSlotItem>(packKey, shop.transform);
            SceneKit.Set(slot, "packName", packKey);
            SceneKit.Set(slot, "textPrice", SceneKit.Ui<Text>("Price " + packKey, slot.transform));
            // Each loop pass captures its own packKey, so every Buy button buys its own pack.
            SceneKit.Ui<Button>("Buy", slot.transform).onClick.AddListener(() => shop.BuyItem(packKey));
        }
        SceneKit.Ui<Button>("Restore", shop.transform).onClick.AddListener(shop.RestoreIAP);
        SceneKit.Ui<Button>("Back", shop.transform).onClick.AddListener(() => shop.SwitchToCanvas((int)EMenuCanvas.MAINMENU));

        BuildSaleOffPanel(context);
    }

    /// <summary>
    /// Always active so that its Start and its items' Starts run with the scene; it stays hidden and
    /// ignores input until ActivatePanel plays its show clip.
    /// </summary>
    private static void BuildSaleOffPanel(Context context)
    {
        var panel = SceneKit.Ui<CanvasShopSaleOff>("Canvas Shop Sale Off", context.Canvas);
        SceneKit.AddAnimator(panel.gameObject, SaleOffPanelController);
        var canvasGroup = panel.gameObject.AddComponent<CanvasGroup>();
        // With both flags off, the invisible panel neither takes input nor blocks clicks on the
        // menus beneath it.
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
        SceneKit.Set(panel, "canvasGroup", canvasGroup);
        SceneKit.Set(panel, "returnCountToShow", 3);

        // The only listener here turns both flags back on, making the panel usable once it is
        // shown.
        var activateEvent = new UnityEvent();
        activateEvent.AddListener(() =>
        {
            canvasGroup.interactable = true;
            canvasGroup.blocksRaycasts = true;
        });
        SceneKit.Set(panel, "activateEvent", activateEvent);

        var items = new List<GameObject>();
        var offSymbols = new List<RectTransform>();
        Transform symbols = SceneKit.UiNode("Symbols", panel.transform).transform;
        // Enum.GetValues returns the values in ascending numeric order, which sets the order of
        // items and symbols.
        foreach (SaleOffType saleOffType in System.Enum.GetValues(typeof(SaleOffType)))
        {
            var item = SceneKit.Ui<SaleOffItem>("Sale " + saleOffType, panel.transform);
            SceneKit.Set(item, "canvasSaleOff", panel);
            SceneKit.Set(item, "saleOffType", saleOffType);
            SceneKit.Ui<Button>("Buy", item.transform).onClick.AddListener(item.BuyItem);
            items.Add(item.gameObject);

            var offSymbol = (RectTransform)SceneKit.UiNode("Off Symbol " + saleOffType, symbols).transform;
            // Symbols are spaced 40 units apart: the first is at x = 0, the second at 40 and the
            // third at 80.
            offSymbol.localPosition = new Vector3(40f * offSymbols.Count, 0f, 0f);
            offSymbols.Add(offSymbol);
        }
        var onSymbol = (RectTransform)SceneKit.UiNode("On Symbol", symbols).transform;
        // If SaleOffType had no values, offSymbols[0] would throw an ArgumentOutOfRangeException.
        onSymbol.localPosition = offSymbols[0].localPosition;
        SceneKit.Set(panel, "listSaleItem", items);
        SceneKit.Set(panel, "listOffSymbol", offSymbols);
        SceneKit.Set(panel, "onSymbol", onSymbol);

        SceneKit.Ui<Button>("Forward", panel.transform).onClick.AddListener(panel.ForwardItem);
        SceneKit.Ui<Button>("Backward", panel.transform).onClick.AddListener(panel.BackwardItem);
        SceneKit.Ui<Button>("Close", panel.transform).onClick.AddListener(panel.ClosePanel);
    }
}

/*
 * Checks the shop: packs bought through the store, prices taken from the store at open, and the
 * sale-off panel that pages through hero and other offers, removes what has been bought and can be
 * forced open from a notification. Purchases complete only after StandInStore.PayNextPurchase, so
 * a buy without it must grant nothing. SalePanel is looked up anew on each read, which lets a test
 * see the panel after it has destroyed itself.
 */
using System.Linq;
using Publish;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
    private static CanvasShopSaleOff SalePanel => Object.FindObjectOfType<CanvasShopSaleOff>();

    /// <summary>
    /// Only the active sale item counts as shown; a panel shows one item at a time, so this array
    /// holds at most one entry in these tests.
    /// </summary>
    private static GameObject[] ShownSaleItems => SalePanel.ListSaleItem.Where(item => item.activeSelf).ToArray();

    [Fact]
    public void PacksGrantOnlyWhenTheStorePays()
    {
        LoadMain();
        CanvasShop shop = Open<CanvasShop>(EMenuCanvas.SHOP);
        int gold = Gold;
        int gem = Gems;

        shop.BuyItem("PACKGOLD1");
        Assert.Equal(gold, Gold);

        StandInStore.PayNextPurchase();
        shop.BuyItem("PACKGOLD7");
        StandInStore.PayNextPurchase();
        shop.BuyItem("PACKSTAMINA1");

        // The two paid packs together add 250000 gold and 600 gems.
        Assert.Equal(gold + 250000, Gold);
        Assert.Equal(gem + 600, Gems);
    }

    [Fact]
    public void SlotsShowTheStoresPricesWhenTheShopOpens()
    {
        StandInStore.SetPrice("com.pelvetro.stickmanrevenge.coinpack1", 1999.5m, "EUR");
        LoadMain();

        Open<CanvasShop>(EMenuCanvas.SHOP);

        // A store price of 1999.5 EUR is shown as "EUR 1,999.5" in the colour tag; PACKGOLD2,
        // which got no store price, keeps "USD 0.99".
        Assert.Equal("<color=#FFD827FF>EUR 1,999.5</color>", GameObject.Find("Price PACKGOLD1").GetComponent<Text>().text);
        Assert.Equal("<color=#FFD827FF>USD 0.99</color>", GameObject.Find("Price PACKGOLD2").GetComponent<Text>().text);
    }

    [Fact]
    public void SalePanelDropsOwnedHeroesAndPagesRoundOneItemAtATime()
    {
        Data.UnlockCharacter(3);
        LoadMain();
        // Owning hero 3 removes its offer, "Sale HERO4", leaving 6 items.
        Assert.Equal(6, SalePanel.ListSaleItem.Count);
        Assert.DoesNotContain(SalePanel.ListSaleItem, item => item.name == "Sale HERO4");

        SalePanel.ActivatePanel();
        Assert.Equal(new[] { SalePanel.ListSaleItem[0] }, ShownSaleItems);
        SalePanel.BackwardItem();
        // Paging wraps: backward from item 0 goes to the last item, 5, and two forward steps from
        // there give 0 and then 1.
        Assert.Equal(new[] { SalePanel.ListSaleItem[5] }, ShownSaleItems);
        Assert.Equal(GameObject.Find("Off Symbol STAMINA").transform.position, GameObject.Find("On Symbol").transform.position);
        SalePanel.ForwardItem();
        SalePanel.ForwardItem();
        Assert.Equal(new[] { SalePanel.ListSaleItem[1] }, ShownSaleItems);
    }

    [Fact]
    public void PaidSaleItemsUnlockTheirHeroAndTheLastOneClosesThePanel()
    {
        LoadMain();
        GameObject heroOneLock = Open<CanvasHero>(EMenuCanvas.CHARACTER).listVisualCharacterInfo[1].iconLock;
        Assert.True(heroOneLock.activeSelf);
        SalePanel.ActivatePanel();
        EngineLoop.Run(0.5f);
        Assert.True(SalePanel.GetComponent<CanvasGroup>().interactable);

        ShownSaleItems[0].GetComponent<SaleOffItem>().BuyItem();
        // An unpaid buy removes nothing: the list keeps all 7 items.
        Assert.Equal(7, SalePanel.ListSaleItem.Count);

        StandInStore.PayNextPurchase();
        ShownSaleItems[0].GetComponent<SaleOffItem>().BuyItem();
        Assert.True(Data.GetCharacterData(1).Available);
        Assert.Equal(6, SalePanel.ListSaleItem.Count);
        Assert.False(heroOneLock.activeSelf);

        while (SalePanel.ListSaleItem.Count > 0)
        {
            StandInStore.PayNextPurchase();
            ShownSaleItems[0].GetComponent<SaleOffItem>().BuyItem();
        }
        // Once every item is bought the panel closes and is no longer interactable within 0.5 s.
        EngineLoop.Run(0.5f);
        Assert.False(SalePanel.GetComponent<CanvasGroup>().interactable);

        SalePanel.ActivatePanel();
        EngineLoop.Step();
        // Activating an empty panel makes it destroy itself, so after one step FindObjectOfType
        // returns null.
        Assert.Null(SalePanel);
    }

    [Fact]
    public void ForcedSalePanelOpensHalfASecondAfterStartOrFocusElseStartCountsAReturn()
    {
        LoadMain();
        GameStatistics statistics = Data.GameStatistics;
        // The first LoadMain counts one return to the main menu.
        Assert.Equal(1, statistics.MainMenuReturnCounter);
        Assert.Empty(ShownSaleItems);

        NotificationManager.Instance.OnNotificationOpened(NotificationManager.SALE_OFF_KEY, 0);
        EngineLoop.SendApplicationFocus(true);
        // Regaining focus uses up the notification's force flag at once, and the panel shows by
        // 0.6 s.
        Assert.False(NotificationManager.Instance.notificationRewardData.isForceShowSaleOffPanel);
        EngineLoop.Run(0.6f);
        Assert.Single(ShownSaleItems);

        NotificationManager.Instance.OnNotificationOpened(NotificationManager.SALE_OFF_KEY, 0);
        SceneManager.LoadScene(GameScene.MAIN);
        EngineLoop.Run(0.45f);
        // After a scene reload the forced panel stays hidden at 0.45 s and shows by 0.55 s.
        Assert.Empty(ShownSaleItems);
        EngineLoop.Run(0.1f);
        Assert.Single(ShownSaleItems);
        // The forced open does not count as a return, so the counter stays at 1.
        Assert.Equal(1, statistics.MainMenuReturnCounter);
    }
}

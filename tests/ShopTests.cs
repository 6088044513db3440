using System.Linq;
using Publish;
using Services;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
    private static PlayerInGameAsset Asset => GameInit.Instance.GameDataManager.PlayerInGameAsset;

    private static CanvasShop OpenShop()
    {
        CanvasController.Instance.InvokeSpecifyCanvas(EMenuCanvas.SHOP);
        EngineLoop.Run(1f);
        return CanvasController.Instance.listCanvas.OfType<CanvasShop>().Single();
    }

    private static CanvasShopSaleOff SalePanel => Object.FindObjectOfType<CanvasShopSaleOff>();

    private static GameObject[] ShownSaleItems => SalePanel.ListSaleItem.Where(item => item.activeSelf).ToArray();

    [Fact]
    public void PacksGrantOnlyWhenTheStorePays()
    {
        LoadMain();
        CanvasShop shop = OpenShop();
        int gold = SceneKit.Get<int>(Asset, "gold");
        int gem = SceneKit.Get<int>(Asset, "gem");

        shop.BuyItem("PACKGOLD1");
        Assert.Equal(gold, SceneKit.Get<int>(Asset, "gold"));

        StandInStore.PayNextPurchase();
        shop.BuyItem("PACKGOLD7");
        StandInStore.PayNextPurchase();
        shop.BuyItem("PACKSTAMINA1");

        Assert.Equal(gold + 250000, SceneKit.Get<int>(Asset, "gold"));
        Assert.Equal(gem + 600, SceneKit.Get<int>(Asset, "gem"));
    }

    [Fact]
    public void SlotsShowTheStoresPricesWhenTheShopOpens()
    {
        StandInStore.SetPrice("com.pelvetro.stickmanrevenge.coinpack1", 1.99m, "EUR");
        StandInStore.SetPrice("com.pelvetro.stickmanrevenge.staminapack3", 1999m, "USD");
        LoadMain();

        OpenShop();

        Assert.Equal("<color=#FFD827FF>EUR 1.99</color>", GameObject.Find("Price PACKGOLD1").GetComponent<Text>().text);
        Assert.Equal("<color=#FFD827FF>USD 1,999</color>", GameObject.Find("Price PACKSTAMINA3").GetComponent<Text>().text);
    }

    [Fact]
    public void SalePanelDropsOwnedHeroesAndPagesRoundOneItemAtATime()
    {
        GameInit.Instance.GameDataManager.UnlockCharacter(3);
        LoadMain();
        Assert.Equal(6, SalePanel.ListSaleItem.Count);
        Assert.DoesNotContain(SalePanel.ListSaleItem, item => item.name == "Sale HERO4");

        SalePanel.ActivatePanel();
        Assert.Equal(new[] { SalePanel.ListSaleItem[0] }, ShownSaleItems);
        SalePanel.BackwardItem();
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
        CanvasController.Instance.InvokeSpecifyCanvas(EMenuCanvas.CHARACTER);
        EngineLoop.Run(1f);
        GameObject heroOneLock = CanvasController.Instance.listCanvas.OfType<CanvasHero>().Single().listVisualCharacterInfo[1].iconLock;
        Assert.True(heroOneLock.activeSelf);
        SalePanel.ActivatePanel();
        EngineLoop.Run(0.5f);
        Assert.True(SalePanel.GetComponent<CanvasGroup>().interactable);

        ShownSaleItems[0].GetComponent<SaleOffItem>().BuyItem();
        Assert.Equal(7, SalePanel.ListSaleItem.Count);

        StandInStore.PayNextPurchase();
        ShownSaleItems[0].GetComponent<SaleOffItem>().BuyItem();
        Assert.True(GameInit.Instance.GameDataManager.GetCharacterData(1).Available);
        Assert.Equal(6, SalePanel.ListSaleItem.Count);
        Assert.False(heroOneLock.activeSelf);

        while (SalePanel.ListSaleItem.Count > 0)
        {
            StandInStore.PayNextPurchase();
            ShownSaleItems[0].GetComponent<SaleOffItem>().BuyItem();
        }
        EngineLoop.Run(0.5f);
        Assert.False(SalePanel.GetComponent<CanvasGroup>().interactable);

        SalePanel.ActivatePanel();
        EngineLoop.Step();
        Assert.Null(SalePanel);
    }

    [Fact]
    public void ForcedSalePanelOpensHalfASecondAfterStartOrFocusElseStartCountsAReturn()
    {
        LoadMain();
        GameStatistics statistics = GameInit.Instance.GameDataManager.GameStatistics;
        Assert.Equal(1, statistics.MainMenuReturnCounter);
        Assert.Empty(ShownSaleItems);

        NotificationManager.Instance.OnNotificationOpened(NotificationManager.SALE_OFF_KEY, 0);
        EngineLoop.SendApplicationFocus(true);
        Assert.False(NotificationManager.Instance.notificationRewardData.isForceShowSaleOffPanel);
        EngineLoop.Run(0.6f);
        Assert.Single(ShownSaleItems);

        NotificationManager.Instance.OnNotificationOpened(NotificationManager.SALE_OFF_KEY, 0);
        SceneManager.LoadScene(GameScene.MAIN);
        EngineLoop.Run(0.45f);
        Assert.Empty(ShownSaleItems);
        EngineLoop.Run(0.1f);
        Assert.Single(ShownSaleItems);
        Assert.Equal(1, statistics.MainMenuReturnCounter);
    }
}

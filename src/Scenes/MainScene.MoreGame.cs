using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The cross-promotion panels (gold from the main menu, gems from the shop), the free-gems popup for a promoted game,
/// and AppsFlyer.
/// </summary>
public static partial class MainScene
{
    static partial void BuildMoreGame(Context context)
    {
        Transform mainMenu = context.Canvas.Find("Canvas Main Menu");

        // The SDK keeps one listener of each kind: the panel whose Start ran last pays its claims. The main menu's
        // starts with the scene, the shop's when the shop first opens.
        var publishMoreGame = SceneKit.Ui<Publish.MoreGame>("Button Cross Promotion", mainMenu);
        SceneKit.Set(publishMoreGame, "canvasAsset", context.Asset);
        MenusButtonOn(publishMoreGame.gameObject, "Button Cross Promotion", "Hot Games", publishMoreGame.ShowMoreGame);

        var crossPromotion = SceneKit.Ui<crosspromotion.MoreGame>("Button Free Rewards", context.Canvas.Find("Canvas Shop"));
        MenusButtonOn(crossPromotion.gameObject, "Button Free Rewards", "Free Rewards", crossPromotion.ShowCrossPromotion);

        BuildFreeGems(context, mainMenu);

        SceneKit.Node("AppsFlyer Manager").AddComponent<AppsfyerManaer>();
    }

    /// <summary>The free-gems button of the main menu (shown by MoreGame's Start) and its popup over the menus.</summary>
    private static void BuildFreeGems(Context context, Transform mainMenu)
    {
        var moreGame = SceneKit.Ui<MoreGame>("More Game", context.Canvas);
        moreGame.url_Moregame = "market://details?id=com.pelvetro.HeroLegend.KingdomDefense.EmpireWarrior";

        moreGame.moreGame = MenusButton(mainMenu, "Button Free Gems", "Free Gems", moreGame.OpenPopup);
        moreGame.moreGame.gameObject.SetActive(false);

        GameObject popup = SceneKit.UiNode("Popup More Game", moreGame.transform);
        popup.AddComponent<Image>();
        SceneKit.Ui<Text>("Text Title", popup.transform).text = "Download and open the game to get gems";
        moreGame.txtReward = SceneKit.Ui<Text>("Text Reward", popup.transform);
        MenusButton(popup.transform, "Button Download", "Download", moreGame.OpenUrl);
        MenusButton(popup.transform, "Button Close", "Close", moreGame.ClosePopup);
        popup.SetActive(false);
        moreGame.popup_Moregame = popup;
    }
}

/*
 * Checks the promotion and tracking hooks: the main-menu and shop promotion panels, the one-time
 * free-gem store link and AppsFlyer start-up. Promotion events are driven through CrossPromotion
 * calls, and the tests read the captured log and the gold or gem totals. The free-gem test follows
 * a PlayerPrefs flag, "getRewarded", through the values 0, 1 and 2 across a store visit and an app
 * pause.
 */
using AppsFlyerSDK;
using crosspromotion;
using Publish;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class MoreGameTests : GameTest
{
    [Fact]
    public void MainMenuPanelOpensLoggedAndPaysItsClaimInGold()
    {
        LoadMain();
        int gold = Gold;

        string log = CaptureLog(() =>
        {
            Object.FindObjectOfType<Publish.MoreGame>().ShowMoreGame();
            CrossPromotion.StandInClaimReward();
        });

        // The main-menu panel logs its open with a dot, "CrossPromotion.Open", while the shop
        // panel below logs with an underscore.
        Assert.Contains("[Firebase] CrossPromotion.Open", log);
        Assert.Equal(gold + CrossPromotion.StandInItem.reward, Gold);
    }

    [Fact]
    public void ShopPanelPaysGemsWhileRewardsRemainThenShowsTheOfferwall()
    {
        LoadMain();
        var moreGame = Open<crosspromotion.MoreGame>(EMenuCanvas.SHOP);
        int gems = Gems;

        string log = CaptureLog(() =>
        {
            moreGame.ShowCrossPromotion();
            CrossPromotion.StandInInstall();
            CrossPromotion.StandInClaimReward();
            CrossPromotion.StandInClose();
        });
        // Once the shop panel's reward has been claimed, a second show skips the promotion and
        // goes to the offerwall.
        string afterAllClaimed = CaptureLog(moreGame.ShowCrossPromotion);

        Assert.Contains("[Firebase] CrossPromotion_Open", log);
        // The shop panel pays its reward in gems, while the main-menu panel pays the same reward
        // in gold.
        Assert.Equal(gems + CrossPromotion.StandInItem.reward, Gems);
        Assert.Contains("CrossPromotion_InteractAction_InstallApp", log);
        Assert.Contains("CrossPromotion_InteractAction_ClaimReward", log);
        Assert.Contains("CrossPromotion_Close", log);
        Assert.DoesNotContain("[CrossPromotion] Show", afterAllClaimed);
        Assert.Contains("[Ads] Show offerwall", afterAllClaimed);
    }

    [Fact]
    public void FreeGemsArePaidOnceAfterTheStorePageOpensAndTheButtonStaysHidden()
    {
        // The reward is set before LoadMain so the figure can be checked exactly: the gems must
        // rise by 250.
        MoreGame.reward = 250;
        LoadMain();
        var moreGame = Object.FindObjectOfType<MoreGame>();
        Assert.True(moreGame.moreGame.gameObject.activeInHierarchy);
        moreGame.OpenPopup();
        Application.StandInReachability = NetworkReachability.NotReachable;
        moreGame.OpenUrl();
        // With no network, OpenUrl opens nothing and leaves the flag at 0, so nothing is owed.
        Assert.Equal(0, PlayerPrefs.GetInt("getRewarded"));
        Application.StandInReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        moreGame.OpenUrl();
        Assert.Equal(moreGame.url_Moregame, Application.StandInLastOpenedUrl);
        Assert.False(moreGame.popup_Moregame.activeSelf);
        // A successful open closes the popup and sets the flag to 1, which marks the reward as
        // owed but not yet paid.
        Assert.Equal(1, PlayerPrefs.GetInt("getRewarded"));
        int gems = Gems;

        EngineLoop.SendApplicationPause(true);
        // Payment waits until the app resumes after leaving for the store; it then adds 250 gems
        // and moves the flag to 2.
        EngineLoop.SendApplicationPause(false);

        Assert.Equal(gems + 250, Gems);
        Assert.Equal(2, PlayerPrefs.GetInt("getRewarded"));
        NewRun();
        LoadMain();
        // With the flag at 2, the button is expected to stay hidden after a restart.
        Assert.False(Object.FindObjectOfType<MoreGame>().moreGame.gameObject.activeSelf);
    }

    [Fact]
    public void AppsFlyerStartsWithItsKeyAndAppIdWhenTheGameStarts()
    {
        LoadMain();

        Assert.True(AppsFlyer.StandInStarted);
        Assert.Equal("APPSFLYER_DEV_KEY_PLACEHOLDER", AppsFlyer.StandInDevKey);
        Assert.Equal("APP_ID_PLACEHOLDER", AppsFlyer.StandInAppId);
    }
}

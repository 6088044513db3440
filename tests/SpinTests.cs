/*
 * Tests the spin wheel screen by driving it through public calls, simulated engine time and
 * reflected private fields via SceneKit. Each test opens the main scene and then the wheel through
 * OpenWheel. Reward checks snapshot every spin-grantable item with Holdings, build the expected
 * totals with Expected from the chips spent and the rolled list read back from the wheel, and
 * compare whole dictionaries. Timed checks advance EngineLoop by set amounts to catch the wheel
 * before and after it stops and the popup appears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Utilities;
using Publish;
using SpinWheel.Model;
using SpinWheel.UI;
using UI;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using Wheel = SpinWheel.UI.SpinWheel;

public class SpinTests : GameTest
{
    /// <summary>
    /// Names of the asset fields read by reflection, indexed by position; Holdings uses each index
    /// as the asset's item id.
    /// </summary>
    private static readonly string[] assetFields = { "gold", "gem", "stamina", "chip" };

    private static PlayerInGameAsset Asset => Data.PlayerInGameAsset;

    private static int ChipCount => SceneKit.Get<int>(Asset, "chip");

    private static Wheel OpenWheel()
    {
        LoadMain();
        return Open<Wheel>(EMenuCanvas.SPIN);
    }

    /// <summary>What the player holds of every item a spin can grant.</summary>
    private static Dictionary<(ItemType, int), int> Holdings()
    {
        var holdings = new Dictionary<(ItemType, int), int>();
        for (int id = 0; id < assetFields.Length; id++)
        {
            // The key is the field's position in assetFields, so an asset reward only lines up
            // here when its item id equals that position.
            holdings[(ItemType.Asset, id)] = SceneKit.Get<int>(Asset, assetFields[id]);
        }
        foreach (EPowerUp powerUp in Enum.GetValues(typeof(EPowerUp)))
        {
            // Every power-up in the enum gets an entry, so a power-up reward always finds its key
            // in Expected.
            holdings[(ItemType.PowerUp, (int)powerUp)] = Data.BoughtPowerUpData.GetPowerUpItemValue(powerUp);
        }
        return holdings;
    }

    private static Dictionary<(ItemType, int), int> Expected(Dictionary<(ItemType, int), int> before, int chipsSpent, List<SpinRewardItem> rewards)
    {
        // Copies the snapshot so the caller's before dictionary stays untouched for later
        // comparisons.
        var expected = new Dictionary<(ItemType, int), int>(before);
        // The int cast of the chip id has to equal the index of "chip" in assetFields, or this
        // adjusts a key that Holdings never read.
        expected[(ItemType.Asset, (int)AssetId.CHIP_ID)] -= chipsSpent;
        foreach (SpinRewardItem reward in rewards)
        {
            // The indexer throws KeyNotFoundException for a reward whose type and id Holdings did
            // not record, which fails the test.
            expected[(reward.itemType, reward.itemId)] += reward.value;
        }
        return expected;
    }

    private static List<SpinRewardItem> Rolled(Wheel wheel) => SceneKit.Get<List<SpinRewardItem>>(wheel, "listRewards");

    private static SpinRewardShower Popup(Wheel wheel) => SceneKit.Get<SpinRewardShower>(wheel, "rewardShower");

    private static SpinSlot[] Slots(Wheel wheel) => SceneKit.Get<RectTransform>(wheel, "spineRect").GetComponentsInChildren<SpinSlot>();

    private static GameObject Counter(Wheel wheel) => SceneKit.Get<Text>(wheel, "txtTimeCounter").transform.parent.gameObject;

    [Fact]
    public void OpeningFillsEachSlotFromItsOwnGroupAndOffersTheVideoOnlyWhenAFreeChipIsDue()
    {
        Wheel wheel = OpenWheel();
        var groups = ScriptableObjectData.SpineRewardData.SpineRewards;
        var groupOfSlot = Slots(wheel).Select(slot =>
        {
            var reward = SceneKit.Get<SpinRewardItem>(slot, "reward");
            Assert.Equal(reward.value.ToString(), SceneKit.Get<Text>(slot, "rewardValue").text);
            Assert.Same(ScriptableObjectData.ItemDatabase.GetItemIcon(reward.itemType, reward.itemId), SceneKit.Get<Image>(slot, "rewardImage").sprite);
            // FindIndex gives -1 when no group holds the slot's reward, which makes the range
            // check below fail.
            return groups.FindIndex(group => group.RewardGroup.Contains(reward));
        });
        // Sorted, the group indices must be exactly 0 to 11, so the twelve slots each come from a
        // different group and no group is used twice.
        Assert.Equal(Enumerable.Range(0, 12), groupOfSlot.OrderBy(group => group));
        var videoButton = SceneKit.Get<GameObject>(wheel, "buttonVideoSpin");
        Assert.True(videoButton.activeSelf);
        Assert.False(Counter(wheel).activeSelf);

        wheel.OnBack();
        EngineLoop.Run(1f);
        // Marking a free chip as just taken before reopening means the video offer is no longer
        // due, so the countdown replaces the button.
        Data.GameStatistics.LastTimeSpinReward = DateTime.Now;
        Open<Wheel>(EMenuCanvas.SPIN, 1.5f);

        Assert.False(videoButton.activeSelf);
        Assert.True(Counter(wheel).activeSelf);
        // A prefix of 29:5 means between 29:50 and 29:59 remains, so the countdown has just
        // started.
        Assert.StartsWith("Next free chip in: 29:5", SceneKit.Get<Text>(wheel, "txtTimeCounter").text);
    }

    [Fact]
    public void ASingleSpinSpendsAChipGrantsItsRewardAtOnceStopsOnThatSlotAndSpinsAgainFromThePopup()
    {
        Wheel wheel = OpenWheel();
        var before = Holdings();

        wheel.PressSpin(true);
        List<SpinRewardItem> rewards = Rolled(wheel);
        Assert.Single(rewards);
        // The chip is spent and the reward is granted as soon as the spin is pressed, before the
        // wheel has moved.
        Assert.Equal(Expected(before, 1, rewards), Holdings());

        // Together with the next wait, this puts the popup's appearance between 4.9 and 7.1
        // seconds after the press.
        EngineLoop.Run(4.9f);
        Assert.False(Popup(wheel).gameObject.activeSelf);
        EngineLoop.Run(2.2f);
        Assert.True(Popup(wheel).gameObject.activeSelf);
        // The slot under the pointer (the top) holds the reward.
        SpinSlot top = Slots(wheel).OrderBy(slot => Math.Abs((slot.transform.eulerAngles.z % 360 + 540) % 360 - 180)).First();
        Assert.Equal(rewards[0], SceneKit.Get<SpinRewardItem>(top, "reward"));

        before = Holdings();
        Popup(wheel).OnSpinClicked();
        Assert.False(Popup(wheel).gameObject.activeSelf);
        // Spinning from the popup hides it and charges and rewards straight away, just as the
        // wheel's own button does.
        Assert.Equal(Expected(before, 1, Rolled(wheel)), Holdings());
    }

    [Fact]
    public void AMultiSpinNeedsTenChipsAndGrantsTenRolls()
    {
        Wheel wheel = OpenWheel();
        // Adds the difference to nine, leaving one chip short of a multi-spin.
        Asset.ModifyAsset(AssetId.CHIP_ID, 9 - ChipCount);
        var before = Holdings();

        wheel.PressSpin(false);
        Assert.Equal("Not enough chips", ToastText);
        // A refused spin leaves every holding unchanged, including the chips.
        Assert.Equal(before, Holdings());

        Asset.ModifyAsset(AssetId.CHIP_ID, 1);
        before = Holdings();
        wheel.PressSpin(false);
        List<SpinRewardItem> rewards = Rolled(wheel);
        Assert.Equal(10, rewards.Count);
        Assert.Equal(Expected(before, 10, rewards), Holdings());

        EngineLoop.Run(7.1f);
        // The popup lists one reward slot per roll, in the same order as the rolled list.
        var shown = Popup(wheel).GetComponentsInChildren<RewardSlotShower>().Select(slot => SceneKit.Get<Text>(slot, "rewardValue").text);
        Assert.Equal(rewards.Select(reward => reward.value.ToString()), shown);
    }

    [Fact]
    public void AWatchedVideoGrantsAChipSavesTheTimeAndStartsTheCountdownAndASkippedOneGrantsNothing()
    {
        Wheel wheel = OpenWheel();
        int chips = ChipCount;

        // A skipped video gives no chip and does not start the countdown.
        Advertisement.StandInResult = ShowResult.Skipped;
        wheel.OnVideoSpinClicked();
        Assert.Equal(chips, ChipCount);
        Assert.False(Counter(wheel).activeSelf);

        Advertisement.StandInResult = ShowResult.Finished;
        wheel.OnVideoSpinClicked();
        Assert.Equal(chips + 1, ChipCount);
        Assert.False(SceneKit.Get<GameObject>(wheel, "buttonVideoSpin").activeSelf);
        // Reads the saved game file back, so this checks the spin time was written to disk and not
        // just held in memory.
        var saved = SceneKit.Get<GameStatistics>(SaveLoadDataFileHeler.LoadPlayerResourceFromFile<SaveableClass>("/gameData.dat"), "gameStatistics");
        // Five seconds of slack allows for the time the test itself takes to run.
        Assert.InRange((DateTime.Now - saved.LastTimeSpinReward).TotalSeconds, 0, 5);
        EngineLoop.Run(1f);
        Assert.True(Counter(wheel).activeSelf);
        Assert.StartsWith("Next free chip in: 29:5", SceneKit.Get<Text>(wheel, "txtTimeCounter").text);
    }

    [Fact]
    public void BackReturnsToTheMainMenuButNotWhileTheWheelTurns()
    {
        Wheel wheel = OpenWheel();
        GameObject gem = SceneKit.Get<GameObject>(wheel, "gemUi");
        // The gem display stays hidden while the wheel is open.
        Assert.False(gem.activeSelf);

        wheel.PressSpin(true);
        EngineLoop.Run(0.1f);
        // Pressed a tenth of a second into the spin, while the wheel is still turning, so the back
        // key must be ignored.
        EngineLoop.PressKey(KeyCode.Escape);
        EngineLoop.Run(1f);
        Assert.True(wheel.isShowing);

        // By now the wheel has stopped, so the second Escape closes it.
        EngineLoop.Run(7f);
        EngineLoop.PressKey(KeyCode.Escape);
        EngineLoop.Run(1f);
        Assert.False(wheel.gameObject.activeSelf);
        Assert.True(CanvasController.Instance.listCanvas.OfType<CanvasMainMenu>().Single().isShowing);
        Assert.True(gem.activeSelf);
    }
}

using System.Collections.Generic;
using Publish;
using SpinWheel.UI;
using UI;
using UnityEngine;
using UnityEngine.UI;

public static partial class MainScene
{
    private const int SpinSlotCount = 12;
    private const int SpinRewardSlotCount = 10;

    /// <summary>
    /// The spin wheel canvas: the wheel with its slots, the spin, video and back buttons, the free-chip counter,
    /// the reward popup, and the gem counter of the asset bar that the wheel hides while it shows.
    /// </summary>
    static partial void BuildSpin(Context context)
    {
        var spin = MenuCanvas<SpinWheel.UI.SpinWheel>(context, "Canvas Spin", EMenuCanvas.SPIN);
        Transform root = spin.transform;

        RectTransform wheel = SceneKit.Get<RectTransform>(spin, "spineRect");
        wheel.name = "Wheel";
        float anglePerSlot = 360f / SpinSlotCount;
        for (int i = 0; i < SpinSlotCount; i++)
        {
            var slot = SceneKit.Part<SpinSlot>("Slot " + i, wheel);
            // Slot i is under the pointer (at the top) when the wheel stands at Reset's angle plus i slots.
            slot.transform.localEulerAngles = new Vector3(0f, 0f, anglePerSlot / 2 - anglePerSlot * i);
        }

        GameObject videoButton = SceneKit.Get<GameObject>(spin, "buttonVideoSpin");
        videoButton.name = "Button Video Spin";
        videoButton.AddComponent<Button>().onClick.AddListener(spin.OnVideoSpinClicked);
        SceneKit.Ui<Text>("Text", videoButton.transform).text = "Free Chip";

        // The counter's parent is its background, which the wheel shows and hides with it.
        Text counterText = SceneKit.Get<Text>(spin, "txtTimeCounter");
        counterText.name = "Text Counter";
        counterText.transform.SetParent(SceneKit.UiNode("Free Chip Counter", root).transform);

        GameObject gemUi = SceneKit.Get<GameObject>(spin, "gemUi");
        gemUi.name = "Gem";
        gemUi.transform.SetParent(context.Asset.transform);

        SceneKit.Ui<Button>("Button Spin", root).onClick.AddListener(() => spin.PressSpin(true));
        SceneKit.Ui<Button>("Button Spin x10", root).onClick.AddListener(() => spin.PressSpin(false));
        SceneKit.Ui<Button>("Button Back", root).onClick.AddListener(spin.OnBack);

        spin.singleSpinCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
        spin.multiSpinCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 2f), new Keyframe(1f, 1f, 0f, 0f));

        var rewardShower = SceneKit.Part<SpinRewardShower>("Reward Shower", root);
        var rewardSlots = SceneKit.Get<List<RewardSlotShower>>(rewardShower, "rewardSlots");
        for (int i = 0; i < SpinRewardSlotCount; i++)
        {
            var rewardSlot = SceneKit.Part<RewardSlotShower>("Reward Slot " + i, rewardShower.transform);
            rewardSlot.gameObject.SetActive(false);
            rewardSlots.Add(rewardSlot);
        }
        SceneKit.Ui<Button>("Button OK", rewardShower.transform).onClick.AddListener(rewardShower.OnOkClicked);
        SceneKit.Ui<Button>("Button Spin Again", rewardShower.transform).onClick.AddListener(rewardShower.OnSpinClicked);
        rewardShower.gameObject.SetActive(false);
        SceneKit.Set(spin, "rewardShower", rewardShower);
    }
}

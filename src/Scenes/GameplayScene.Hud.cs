using System;
using Gameplay;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD pieces of the "Gameplay" scene: the attack button, whose press the player's controller takes; a hidden
/// power-up button per kind of power-up, of which the start-up sets up one per power-up the player has bought; the
/// blood smear that splashes when the player is hit; the multi-kill banner; and the player's Spine model, the
/// SkeletonAnimator that PlayerAnimationLoader swaps the skeleton data of.
/// </summary>
public static partial class GameplayScene
{
    public const string PlayerSkeletonDataPath = "Spine/Player SkeletonData";

    private const float BloodSplashDuration = 0.5f;

    static partial void BuildHud(Context context)
    {
        var attackButton = SceneKit.Ui<Button>("Attack Button", context.Canvas);
        attackButton.gameObject.AddComponent<Image>();
        attackButton.onClick.AddListener(context.Player.GetComponent<StickmanController>().PointerDownAttack);
        BuildPowerUpButtons(context);
        BuildBloodScreen(context);
        BuildMultiKillScreen(context);
        context.Player.AddComponent<SkeletonAnimator>().skeletonDataAsset = Resources.Load<SkeletonDataAsset>(PlayerSkeletonDataPath);
    }

    /// <summary>
    /// No power-up effect is in this version, so the buttons are set up with no callback: a press spends one
    /// power-up and cools the button down.
    /// </summary>
    private static void BuildPowerUpButtons(Context context)
    {
        Transform group = SceneKit.UiNode("Power Up Buttons", context.Canvas).transform;
        Array powerUps = Enum.GetValues(typeof(EPowerUp));
        var buttons = new PowerUpButtonSkill[powerUps.Length];
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i] = PowerUpButton(group, i);
        }

        BoughtPowerUpData boughtPowerUpData = GameInit.Instance.GameDataManager.BoughtPowerUpData;
        int next = 0;
        foreach (EPowerUp powerUp in powerUps)
        {
            if (boughtPowerUpData.GetPowerUpItemValue(powerUp) > 0)
            {
                buttons[next++].SetButtonPowerUpView(powerUp);
            }
        }
    }

    /// <summary>A hidden button: its icon, the cooldown fill with its countdown, and the owned count under it.</summary>
    private static PowerUpButtonSkill PowerUpButton(Transform parent, int index)
    {
        var button = SceneKit.Ui<Button>("Power Up Button " + (index + 1), parent);
        button.gameObject.AddComponent<Image>();
        var powerUpButton = button.gameObject.AddComponent<PowerUpButtonSkill>();
        button.onClick.AddListener(powerUpButton.OnTriggerPowerUp);

        SceneKit.Set(powerUpButton, "icon", SceneKit.Ui<Image>("Icon", button.transform));
        var imgCooldown = SceneKit.Ui<Image>("Cooldown", button.transform);
        SceneKit.Inactive(imgCooldown.gameObject);
        SceneKit.Set(powerUpButton, "imgCooldown", imgCooldown);
        SceneKit.Set(powerUpButton, "txtCooldown", SceneKit.Ui<Text>("Text Cooldown", imgCooldown.transform));

        var powerUpShower = SceneKit.Ui<PowerUpShower>("Power Up Shower", button.transform);
        SceneKit.Set(powerUpShower, "txtVolume", SceneKit.Ui<Text>("Text Volume", powerUpShower.transform));
        SceneKit.Set(powerUpButton, "powerUpShower", powerUpShower);

        SceneKit.Inactive(button.gameObject);
        return powerUpButton;
    }

    /// <summary>A smear, hidden and clear until the player is hit.</summary>
    private static void BuildBloodScreen(Context context)
    {
        var image = SceneKit.Ui<Image>("Blood Screen", context.Canvas);
        image.sprite = Resources.Load<Sprite>("Texture/Gameplay/Blood Smear");
        image.color = new Color(1, 1, 1, 0);
        image.enabled = false;
        var bloodScreen = image.gameObject.AddComponent<BloodScreen>();
        bloodScreen.isSmear = true;
        bloodScreen.splashDuration = BloodSplashDuration;
    }

    /// <summary>Hidden and clear, at the enlarged scale its effect pops back from.</summary>
    private static void BuildMultiKillScreen(Context context)
    {
        var image = SceneKit.Ui<Image>("Multi Kill Screen", context.Canvas);
        image.sprite = Resources.Load<Sprite>("Texture/Gameplay/Multi Kill");
        image.color = new Color(1, 1, 1, 0);
        image.enabled = false;
        image.transform.localScale = Vector3.one * 1.2f;
        image.gameObject.AddComponent<MultiKillScreen>();
    }
}

/*
 * Tests of gameplay HUD pieces: the power-up button with its stock count and cooldown, the blood
 * smear after a player hit, the multi-kill image, and the swap of a player's Spine skeleton data
 * and animator controller. Each test loads the gameplay scene, finds the piece by type, triggers
 * it directly, and checks its image, text or transform after set amounts of EngineLoop time.
 * AttackRecorder counts calls to OnFinishAttackAnim on the player object, the method name a Unity
 * animation event would reach.
 */
using System.Collections.Generic;
using Gameplay;
using Gameplay.Character;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudTests : GameTest
{
    /// <summary>Counts the end events of the attack clip played on its object.</summary>
    private class AttackRecorder : MonoBehaviour
    {
        /// <summary>
        /// This stays 0 unless an attack clip's end event runs on this object.
        /// </summary>
        public int Attacks;

        private void OnFinishAttackAnim()
        {
            Attacks++;
        }
    }

    [Fact]
    public void APowerUpButtonSpendsOneAPressAndCoolsDownUntilTheStockRunsOut()
    {
        // Two magnets are stocked before the load, so the gameplay scene shows a button named
        // after the power-up with a count of "2".
        Data.AddItem(ItemType.PowerUp, (int)EPowerUp.MAGNET, 2);
        LoadGameplay();
        var powerUpButton = Object.FindObjectOfType<PowerUpButtonSkill>();
        Assert.Equal("MAGNET", powerUpButton.name);
        var used = new List<EPowerUp>();
        // used.Add is the use callback, so the list records each accepted press in order.
        powerUpButton.SetButtonPowerUpView(EPowerUp.MAGNET, used.Add);
        Button button = powerUpButton.GetComponent<Button>();
        Text count = powerUpButton.transform.Find("Power Up Shower/Text Volume").GetComponent<Text>();
        Image fill = powerUpButton.transform.Find("Cooldown").GetComponent<Image>();
        Text countdown = fill.transform.Find("Text Cooldown").GetComponent<Text>();
        Assert.Equal("2", count.text);

        // The first press uses a magnet. The second comes 5.5 s later while the cooldown still
        // runs, so it is ignored. The countdown still reads 5 and the fill is partway, so the
        // cooldown is longer than 5.5 s.
        button.onClick.Invoke();
        EngineLoop.Run(5.5f);
        button.onClick.Invoke();

        Assert.Equal(new[] { EPowerUp.MAGNET }, used);
        Assert.Equal("1", count.text);
        Assert.Equal("5", countdown.text);
        Assert.InRange(fill.fillAmount, 0.1f, 0.9f);
        // Five more seconds, 10.5 s in all, end the cooldown: the fill hides and the countdown
        // reads "0".
        EngineLoop.Run(5f);
        Assert.False(fill.gameObject.activeSelf);
        Assert.Equal("0", countdown.text);

        // The second accepted use takes the stock to 0, which hides the whole button.
        button.onClick.Invoke();
        Assert.Equal(2, used.Count);
        Assert.Equal(0, Data.BoughtPowerUpData.GetPowerUpItemValue(EPowerUp.MAGNET));
        Assert.False(powerUpButton.gameObject.activeSelf);
    }

    [Fact]
    public void APlayerHitSplashesTheBloodSmearSomewhereThenFadesItOut()
    {
        LoadGameplay();
        Image smear = Object.FindObjectOfType<BloodScreen>().GetComponent<Image>();

        Object.FindObjectOfType<PlayerHealth>().GetComponent<Stat>().GetDamaged(1);
        EngineLoop.Run(0.1f);

        Assert.True(smear.enabled);
        // After 0.1 s the smear's alpha is about 0.9 to one decimal, and it is placed away from
        // the zero position.
        Assert.Equal(0.9f, smear.color.a, 1);
        Assert.NotEqual(Vector3.zero, ((RectTransform)smear.transform).anchoredPosition3D);
        // By 0.7 s the alpha has faded to 0 and the image is turned off again.
        EngineLoop.Run(0.6f);
        Assert.False(smear.enabled);
        Assert.Equal(0f, smear.color.a, 3);
    }

    [Fact]
    public void AMultiKillFadesInAndOutWhileItsScalePops()
    {
        LoadGameplay();
        var multiKill = Object.FindObjectOfType<MultiKillScreen>();
        Image image = multiKill.GetComponent<Image>();

        multiKill.MakeEffect();
        // At 0.2 s the image is fully shown and the scale is at 1.
        EngineLoop.Run(0.2f);

        Assert.True(image.enabled);
        Assert.Equal(1f, image.color.a, 1);
        Assert.Equal(1f, multiKill.transform.localScale.x, 3);
        // At 1.3 s the fade has ended with the image off, and the scale has grown to 1.2.
        EngineLoop.Run(1.1f);
        Assert.False(image.enabled);
        Assert.Equal(0f, image.color.a, 3);
        Assert.Equal(1.2f, multiKill.transform.localScale.x, 3);
    }

    [Fact]
    public void LoadingACharacterAnimationSwapsTheSkeletonDataAndControllerAndDropsStaleTriggers()
    {
        LoadGameplay();
        GameObject player = Object.FindObjectOfType<PlayerComponents>().gameObject;
        var animator = player.GetComponent<Animator>();
        var skeleton = player.GetComponent<SkeletonAnimator>();
        var recorder = player.AddComponent<AttackRecorder>();
        var skeletonData = ScriptableObject.CreateInstance<SkeletonDataAsset>();
        var captain = Resources.Load<RuntimeAnimatorController>(GameplayScene.CaptainController);
        // The first hero's controller has no attack transition, so the trigger waits.
        animator.SetTrigger("Attack");

        // "Attack" is passed as a trigger name. After the new controller is set, the trigger
        // pending since before the swap fires no attack, so the recorder stays at 0.
        PlayerAnimationLoader.LoadCharacterAnimation(animator, skeleton, captain, skeletonData, new[] { "Attack" });
        EngineLoop.Run(0.5f);

        // Both skeletonDataAsset and initializedDataAsset hold the new asset, so the skeleton was
        // rebuilt from it and not only reassigned.
        Assert.Same(skeletonData, skeleton.skeletonDataAsset);
        Assert.Same(skeletonData, skeleton.initializedDataAsset);
        Assert.Same(captain, animator.runtimeAnimatorController);
        Assert.Equal(0, recorder.Attacks);
    }
}

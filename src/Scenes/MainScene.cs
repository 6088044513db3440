/*
 * Builds the menu scene's objects in code: a camera, an event system, a root canvas with its
 * CanvasController, and a separate screen-cover root. It then hands one shared Context to each
 * screen builder in a fixed order. MenuCanvas is the common step for each menu screen: it parents
 * the screen under the root canvas, wires its animator, fills its serialized references, hides it
 * and registers it with the controller. After every builder has run, the gameplay-load hooks they
 * collected become the controller's event array.
 */
using System.Collections.Generic;
using System.Linq;
using Publish;
using Publish.Common;
using UI.ScreenCover;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The "Main" scene (the menus) as its scene file holds it. Each screen is set up in its own file (MainScene.*.cs).
/// </summary>
public static partial class MainScene
{
    /// <summary>
    /// Resources path of the controller that MenuCanvas loads into the Animator of each menu
    /// canvas.
    /// </summary>
    public const string MenuCanvasController = "Animators/Menu Canvas";

    /// <summary>What the screens of the scene share while it is built.</summary>
    public sealed class Context
    {
        /// <summary>
        /// Root canvas transform that MenuCanvas parents every menu canvas under.
        /// </summary>
        public Transform Canvas;
        public CanvasController Controller;
        /// <summary>
        /// Build turns these hooks into the controller's events only in its last step, so only
        /// hooks added before that step take effect.
        /// </summary>
        public List<UnityAction> LoadGameplayHooks = new List<UnityAction>();
        /// <summary>
        /// Build leaves this and the fields below null. BuildSpin reparents its gem counter under
        /// Asset, so whichever builder sets Asset must run before BuildSpin.
        /// </summary>
        public CanvasAsset Asset;
        public CanvasQuest Quest;
        public CanvasHero Hero;
        public CanvasPet Pet;
        public CanvasLeaderBoard LeaderBoard;
        public CanvasDailyLoginReward DailyLoginReward;
    }

    public static void Build()
    {
        GameObject uiCamera = SceneKit.Node("Main Camera");
        // Camera.main looks the camera up by this tag.
        uiCamera.tag = "MainCamera";
        uiCamera.AddComponent<Camera>();
        uiCamera.AddComponent<GameCameraUI>();

        GameObject eventSystem = SceneKit.Node("EventSystem");
        eventSystem.AddComponent<EventSystem>();
        eventSystem.AddComponent<CanvasEventSystem>();

        GameObject canvas = SceneKit.UiNode("Canvas", null);
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<GraphicRaycaster>();
        canvas.AddComponent<GameMainCanvas>();

        GameObject controllerObject = SceneKit.UiNode("Canvas Controller", canvas.transform);
        var context = new Context
        {
            Canvas = canvas.transform,
            Controller = controllerObject.AddComponent<CanvasController>(),
        };
        controllerObject.AddComponent<SFXSoundPlayer>();

        BuildScreenCover();
        BuildMenus(context);
        BuildQuest(context);
        BuildHero(context);
        BuildPet(context);
        BuildShop(context);
        BuildDailyLoginReward(context);
        BuildLeaderBoard(context);
        BuildSpin(context);
        BuildMoreGame(context);

        // Makes one UnityEvent per hook, each with that single listener, in the order the hooks
        // were added; with no hooks the array is empty. ToArray runs the Select at once, so the
        // array is fixed here.
        context.Controller.loadGameplayEvent = context.LoadGameplayHooks.Select(hook =>
        {
            var loadGameplayEvent = new UnityEvent();
            loadGameplayEvent.AddListener(hook);
            return loadGameplayEvent;
        }).ToArray();
    }

    static partial void BuildMenus(Context context);
    static partial void BuildQuest(Context context);
    static partial void BuildHero(Context context);
    static partial void BuildPet(Context context);
    static partial void BuildShop(Context context);
    static partial void BuildDailyLoginReward(Context context);
    static partial void BuildLeaderBoard(Context context);
    static partial void BuildSpin(Context context);
    static partial void BuildMoreGame(Context context);

    /// <summary>A menu canvas of the controller's list: hidden, with its show and hide clips.</summary>
    public static T MenuCanvas<T>(Context context, string name, EMenuCanvas id) where T : MenuCanvas
    {
        T menuCanvas = SceneKit.Ui<T>(name, context.Canvas);
        menuCanvas.thisCanvas = id;
        // Fill only fills fields that are still null, so setting anim first keeps Fill from giving
        // it a new child object with an Animator of its own.
        SceneKit.Set(menuCanvas, "anim", SceneKit.AddAnimator(menuCanvas.gameObject, MenuCanvasController));
        SceneKit.Fill(menuCanvas);
        // The canvas starts hidden, and it joins the controller's list only after it is fully set
        // up.
        menuCanvas.gameObject.SetActive(false);
        context.Controller.listCanvas.Add(menuCanvas);
        return menuCanvas;
    }

    /// <summary>The overlay for popups, toasts and the loading and wait covers; it stays for the whole run.</summary>
    private static void BuildScreenCover()
    {
        GameObject cover = SceneKit.UiNode("Screen Cover", null);
        cover.AddComponent<Canvas>();
        cover.AddComponent<DontDestroyOnLoadScript>();
        ScreenCover screenCover = cover.AddComponent<ScreenCover>();

        var coverCanvas = SceneKit.Ui<Canvas>("Cover Canvas", cover.transform);
        SceneKit.Set(screenCover, "coverCanvas", coverCanvas);
        SceneKit.Set(screenCover, "coverPanel", SceneKit.Ui<Image>("Cover Panel", coverCanvas.transform));
        // coverInProcess gets a plain inactive node, and each cover below is switched off too, so
        // the cover canvas and its panel are the only parts that start active.
        SceneKit.Set(screenCover, "coverInProcess", SceneKit.Inactive(SceneKit.UiNode("Cover In Process", cover.transform)));

        var loadingCover = SceneKit.Part<LoadingCover>("Loading Cover", cover.transform);
        SceneKit.Get<Image>(loadingCover, "loadingImage").gameObject.SetActive(false);
        loadingCover.gameObject.SetActive(false);
        SceneKit.Set(screenCover, "loadingCover", loadingCover);

        var processCover = SceneKit.Part<ProcessCover>("Process Cover", cover.transform);
        processCover.gameObject.SetActive(false);
        SceneKit.Set(screenCover, "processCover", processCover);

        var toastMessage = SceneKit.Part<ToastMessage>("Toast Message", cover.transform);
        toastMessage.gameObject.SetActive(false);
        SceneKit.Set(screenCover, "toastMessage", toastMessage);
    }
}

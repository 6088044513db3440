/*
 * Creates the main menu, setting, asset, power-up and leaderboard canvases through MenuCanvas and
 * wires their buttons, mostly to SwitchToCanvas with an EMenuCanvas value cast to int. Some parts
 * already exist on the canvas components, such as the hard-mode image, newNoti, the video buttons
 * and the setting toggles, so this code renames and reparents those instead of making new nodes.
 * context.Asset and context.LeaderBoard are stored here for the builders that run later.
 */
using Publish;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The main menu, the setting, asset and power-up canvases and the leaderboard canvas (its panels are set up with the leaderboard).
/// </summary>
public static partial class MainScene
{
    static partial void BuildMenus(Context context)
    {
        BuildMainMenu(context);
        BuildSetting(context);
        // Stored on context because later builders read context.Asset.
        context.Asset = MenuCanvas<CanvasAsset>(context, "Canvas Asset", EMenuCanvas.ASSET);
        BuildPowerUp(context);
        // BuildLeaderBoard fills this canvas later through context.LeaderBoard.
        context.LeaderBoard = MenuCanvas<CanvasLeaderBoard>(context, "Canvas LeaderBoard", EMenuCanvas.LEADERBOARD);
    }

    private static void BuildMainMenu(Context context)
    {
        var mainMenu = MenuCanvas<CanvasMainMenu>(context, "Canvas Main Menu", EMenuCanvas.MAINMENU);
        Transform root = mainMenu.transform;

        // false starts a normal run; the hard-mode button passes true.
        MenusButton(root, "Button Play", "Play", () => mainMenu.PrepareForTheRun(false));
        // The button is made on the existing hard-mode image's object, so that object's Image is
        // reused.
        MenusButtonOn(mainMenu.imgHardMode.gameObject, "Button Hard Mode", "Hard Mode", () => mainMenu.PrepareForTheRun(true));
        Button heroButton = MenusButton(root, "Button Hero", "Heroes", () => mainMenu.SwitchToCanvas((int)EMenuCanvas.CHARACTER));
        // The notification badge is taken from the canvas, moved under the hero button and hidden
        // until the canvas shows it.
        RectTransform newNoti = SceneKit.Get<RectTransform>(mainMenu, "newNoti");
        newNoti.name = "New Noti";
        newNoti.SetParent(heroButton.transform);
        newNoti.gameObject.SetActive(false);
        MenusButton(root, "Button Pet", "Pets", () => mainMenu.SwitchToCanvas((int)EMenuCanvas.PET));
        MenusButton(root, "Button Quest", "Quests", () => mainMenu.SwitchToCanvas((int)EMenuCanvas.QUEST));
        MenusButton(root, "Button Shop", "Shop", () => mainMenu.SwitchToCanvas((int)EMenuCanvas.SHOP));
        MenusButton(root, "Button Spin", "Lucky Spin", () => mainMenu.SwitchToCanvas((int)EMenuCanvas.SPIN));
        MenusButton(root, "Button LeaderBoard", "Leaderboard", () => mainMenu.SwitchToCanvas((int)EMenuCanvas.LEADERBOARD));
        MenusButton(root, "Button Setting", "Settings", () => mainMenu.SwitchToCanvas((int)EMenuCanvas.SETTING));
        MenusButton(root, "Button More Game", "More Games", mainMenu.ShowMoreGame);
        MenusButtonOn(SceneKit.Get<GameObject>(mainMenu, "videoGoldButton"), "Button Video Gold", "Free Gold", mainMenu.ShowAdsToGetGold);
        MenusButtonOn(SceneKit.Get<GameObject>(mainMenu, "videoStaminaButton"), "Button Video Stamina", "Free Stamina", mainMenu.ShowAdsToGetStamina);

        // Android's back button in the main menu opens the quit popup.
        var giftBox = mainMenu.gameObject.AddComponent<GiftBox>();
        // The quit popup is a child of the menu root; it gets its two buttons and is then hidden.
        giftBox.popupQuitGame = SceneKit.UiNode("Popup Quit Game", root);
        MenusButton(giftBox.popupQuitGame.transform, "Button Quit", "Quit", giftBox.QuitGame);
        MenusButton(giftBox.popupQuitGame.transform, "Button Close", "Close", giftBox.ClosePopupQuitGame);
        giftBox.popupQuitGame.SetActive(false);
    }

    private static void BuildSetting(Context context)
    {
        var setting = MenuCanvas<CanvasSetting>(context, "Canvas Setting", EMenuCanvas.SETTING);
        Transform root = setting.transform;

        // SettingToggle sets isOn before adding the listener, so that first assignment does not
        // call the handler.
        SettingToggle(setting.toggleMusic, "Toggle Music", "Music", setting.ToggleMusic);
        SettingToggle(setting.toggleSound, "Toggle Sound", "Sound", setting.ToggleSound);
        SettingToggle(setting.toggleVibrate, "Toggle Vibrate", "Vibrate", setting.ToggleVibrate);
        // The language toggle's label is the fixed text "English".
        SettingToggle(setting.toggleLanguage, "Toggle Language", "English", setting.ToggleLanguage);
        setting.textVersion.name = "Text Version";
        setting.playerIDInputField.name = "Player ID";
        MenusButton(root, "Button Rate", "Rate Us", setting.OpenStoreLink);
        MenusButton(root, "Button Back", "Back", () => setting.SwitchToCanvas((int)EMenuCanvas.MAINMENU));
    }

    /// <summary>No power-up screen class in this version: the base canvas with the start and back buttons.</summary>
    private static void BuildPowerUp(Context context)
    {
        // Uses the base MenuCanvas type directly, with only the two buttons below.
        var powerUp = MenuCanvas<MenuCanvas>(context, "Canvas Power Up", EMenuCanvas.POWERUP);
        // Start loads gameplay through the controller without switching canvases first.
        MenusButton(powerUp.transform, "Button Start", "Start", context.Controller.LoadGameplay);
        MenusButton(powerUp.transform, "Button Back", "Back", () => powerUp.SwitchToCanvas((int)EMenuCanvas.MAINMENU));
    }

    private static Button MenusButton(Transform parent, string name, string label, UnityAction onClick)
    {
        // Makes a new node under parent, then shares the button setup with MenusButtonOn.
        return MenusButtonOn(SceneKit.UiNode(name, parent), name, label, onClick);
    }

    /// <summary>Makes go a labelled button (an Image with a Button and a Text child).</summary>
    private static Button MenusButtonOn(GameObject go, string name, string label, UnityAction onClick)
    {
        go.name = name;
        // Unity allows only one Graphic per object, so an existing Image is reused rather than
        // adding a second.
        if (go.GetComponent<Image>() == null)
        {
            go.AddComponent<Image>();
        }
        var button = go.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        SceneKit.Ui<Text>("Text", go.transform).text = label;
        return button;
    }

    private static void SettingToggle(Toggle toggle, string name, string label, UnityAction onChanged)
    {
        toggle.name = name;
        toggle.isOn = true;
        // The new toggle value is dropped, and the handler is called with no argument.
        toggle.onValueChanged.AddListener(isOn => onChanged());
        SceneKit.Ui<Text>("Label", toggle.transform).text = label;
    }
}

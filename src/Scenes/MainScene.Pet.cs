using Publish;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The pet screen: six pet rows (pet 0 bought with gold, pets 1 to 5 each with one material) and the
/// material panel, where stamina buys materials.
/// </summary>
public static partial class MainScene
{
    private const int PetCount = 6;

    /// <summary>The materials by pet ID (1 to 5), as CanvasPet's field names spell them.</summary>
    private static readonly string[] petMaterials = { null, "Headstone", "DogBone", "Hotdog", "FireTail", "IceStone" };

    static partial void BuildPet(Context context)
    {
        CanvasPet canvasPet = MenuCanvas<CanvasPet>(context, "Canvas Pet", EMenuCanvas.PET);
        canvasPet.canvasQuest = context.Quest;
        canvasPet.canvasAsset = context.Asset;

        Transform petPanel = SceneKit.UiNode("Pets", canvasPet.transform).transform;
        for (int petID = 0; petID < PetCount; petID++)
        {
            canvasPet.listVisualPetInfo.Add(BuildPetRow(canvasPet, petPanel, petID));
        }

        Transform materialPanel = SceneKit.UiNode("Materials", canvasPet.transform).transform;
        for (int materialID = 1; materialID < petMaterials.Length; materialID++)
        {
            BuildPetMaterialRow(canvasPet, materialPanel, materialID);
        }

        Button buttonBack = SceneKit.Ui<Button>("Button Back", canvasPet.transform);
        buttonBack.onClick.AddListener(() => canvasPet.SwitchToCanvas((int)EMenuCanvas.MAINMENU));

        // Unlike the other menus it is active at load, out of sight in its Idle clip until shown: its Start copies the
        // saved pet into the gameplay constructor and loads the pet data that SetMainCharacterIndex and the reward
        // notification read before the screen is ever opened.
        canvasPet.gameObject.SetActive(true);
        context.Pet = canvasPet;
        context.LoadGameplayHooks.Add(canvasPet.SetMainCharacterIndex);
    }

    /// <summary>
    /// One pet row: the model (dark while locked), name, level, and the summon, select and upgrade buttons.
    /// A material pet's price label is the canvas's material price text.
    /// </summary>
    private static VisualPetInfo BuildPetRow(CanvasPet canvasPet, Transform parent, int petID)
    {
        string prefix = "Pet " + petID;
        Transform row = SceneKit.UiNode(prefix, parent).transform;
        var info = new VisualPetInfo
        {
            skeletonGraphic = SceneKit.Ui<SkeletonGraphic>(prefix + " Model", row),
            fxSummon = SceneKit.Ui<ParticleSystem>(prefix + " Fx Summon", row),
            name = SceneKit.Ui<Text>(prefix + " Name", row),
            level = SceneKit.Ui<Text>(prefix + " Level", row),
        };

        Button buttonSummon = SceneKit.Ui<Button>(prefix + " Button Summon", row);
        buttonSummon.onClick.AddListener(() => canvasPet.SummonAPet(petID));
        info.buttonSummon = buttonSummon.gameObject;
        if (petID == 0)
        {
            info.textSummonPrice = SceneKit.Ui<Text>(prefix + " Price", buttonSummon.transform);
        }
        else
        {
            info.textSummonPrice = SceneKit.Get<Text>(canvasPet, "text" + petMaterials[petID] + "Price");
            info.textSummonPrice.name = prefix + " Price";
            info.textSummonPrice.transform.SetParent(buttonSummon.transform);
        }

        Button buttonSelect = SceneKit.Ui<Button>(prefix + " Button Select", row);
        buttonSelect.onClick.AddListener(() => canvasPet.SelectMainPet(petID));
        PetButtonLabel(buttonSelect.transform, prefix + " Select", "Select");
        info.buttonSelect = buttonSelect.gameObject;

        // Only the selected pet shows it; CanvasPet has no upgrade action of its own.
        Button buttonUpgrade = SceneKit.Ui<Button>(prefix + " Button Upgrade", row);
        PetButtonLabel(buttonUpgrade.transform, prefix + " Upgrade", "Upgrade");
        info.buttonUpgrade = SceneKit.Inactive(buttonUpgrade.gameObject);

        // The row's buttons are set by ShowPetInfo once the screen starts.
        info.buttonSummon.SetActive(false);
        info.buttonSelect.SetActive(false);
        return info;
    }

    /// <summary>One material: the stock ("x3"), the stamina it costs, and the button that buys one.</summary>
    private static void BuildPetMaterialRow(CanvasPet canvasPet, Transform parent, int materialID)
    {
        string material = petMaterials[materialID];
        Transform row = SceneKit.UiNode(material, parent).transform;

        Text textValue = SceneKit.Get<Text>(canvasPet, "text" + material + "Value");
        textValue.name = material + " Value";
        textValue.transform.SetParent(row);

        Button buttonExchange = SceneKit.Ui<Button>(material + " Button Exchange", row);
        buttonExchange.onClick.AddListener(() => canvasPet.ExchangeMaterial(materialID));
        Text textExchange = SceneKit.Get<Text>(canvasPet, "text" + material + "Exchange");
        textExchange.name = material + " Exchange Rate";
        textExchange.transform.SetParent(buttonExchange.transform);
    }

    private static void PetButtonLabel(Transform parent, string name, string text)
    {
        SceneKit.Ui<Text>(name, parent).text = text;
    }
}

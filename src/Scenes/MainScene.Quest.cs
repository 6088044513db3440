using System.Collections.Generic;
using System.Linq;
using Publish;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class MainScene
{
    /// <summary>The quest canvas: one slot per main quest in a scroll view, the daily quest panel, and the badge on the main menu.</summary>
    static partial void BuildQuest(Context context)
    {
        CanvasQuest quest = MenuCanvas<CanvasQuest>(context, "Canvas Quest", EMenuCanvas.QUEST);
        context.Quest = quest;
        quest.canvasAsset = context.Asset;

        Transform panel = SceneKit.UiNode("Panel", quest.transform).transform;
        Transform content = SceneKit.UiNode("Archivement", panel).transform;
        foreach (string name in new[] { "Scroll View", "Viewport", "Content" })
        {
            content = SceneKit.UiNode(name, content).transform;
        }
        content.parent.parent.gameObject.AddComponent<ScrollRect>();
        content.gameObject.AddComponent<VerticalLayoutGroup>();
        quest.listVisualMainQuest = new List<VisualMainQuest>();
        for (int i = 0; i < ScriptableObjectData.ManualMainQuest.listMainQuest.Count; i++)
        {
            quest.listVisualMainQuest.Add(QuestSlot(quest, i, content));
        }

        Transform daily = SceneKit.UiNode("Daily Quest", panel).transform;
        PlaceQuestPart(quest.dailyQuestContent, "Daily Quest Content", daily);
        Transform progressBar = PlaceQuestPart(quest.dailyQuestProgressBar.transform, "Progress Bar", daily);
        PlaceQuestPart(quest.dailyQuestProgressImage, "Progress Image", progressBar);
        PlaceQuestPart(quest.dailyQuestProgressText, "Progress Text", progressBar);
        PlaceQuestPart(quest.goldDailyReward, "Gold Reward", daily);
        PlaceQuestPart(quest.staminaDailyReward, "Stamina Reward", daily);
        PlaceQuestPart(quest.refreshDailyQuest, "Refresh Daily Quest", daily);
        PlaceQuestPart(quest.claimDailyQuestRewardButton.transform, "Button Claim", daily);
        QuestButton(quest.claimDailyQuestRewardButton, "Claim", quest.ClaimDailyQuestReward);
        quest.claimDailyQuestRewardButton.SetActive(false);

        QuestButton(SceneKit.UiNode("Button Back", panel), "Back", () => quest.SwitchToCanvas((int)EMenuCanvas.MAINMENU));

        // The badge sits on the main menu's quest button.
        Transform questButton = context.Controller.listCanvas.OfType<CanvasMainMenu>().First().transform.Find("Button Quest");
        PlaceQuestPart(quest.questNotify.transform, "Quest Notify", questButton).gameObject.AddComponent<Image>();
        quest.questNotify.SetActive(false);

        // Active at load like the pet canvas, out of sight in its Idle clip until shown: its Start shows the badge for
        // saved progress before the screen is ever opened.
        quest.gameObject.SetActive(true);
    }

    /// <summary>"Quest Slot (i)", laid out as the canvas's own lookup of its parts names them.</summary>
    private static VisualMainQuest QuestSlot(CanvasQuest quest, int index, Transform content)
    {
        Transform slot = SceneKit.UiNode("Quest Slot (" + index + ")", content).transform;
        Transform right = SceneKit.UiNode("Right Zone", slot).transform;
        Transform left = SceneKit.UiNode("Left Zone", slot).transform;
        Transform progressBar = SceneKit.UiNode("Progress Bar", left).transform;
        var row = new VisualMainQuest
        {
            questName = SceneKit.Ui<Text>("Main Quest Name", SceneKit.UiNode("Name Border", right).transform),
            questContent = SceneKit.Ui<Text>("Target Content", right),
            textReward = SceneKit.Ui<Text>("Reward", right),
            imageProgress = SceneKit.Ui<Image>("Progress Image", progressBar),
            textProgress = SceneKit.Ui<Text>("Progress Text", progressBar),
            progressBar = progressBar.gameObject,
            buttonClaim = QuestButton(SceneKit.UiNode("Button Claim", left), "Claim", () => quest.ClaimQuestReward(index)),
            getRewardFx = SceneKit.Ui<ParticleSystem>("Get Reward Fx", left),
        };
        row.buttonClaim.SetActive(false);
        return row;
    }

    /// <summary>Makes go a labelled button (an Image with a Button and a Text child).</summary>
    private static GameObject QuestButton(GameObject go, string label, UnityAction onClick)
    {
        go.AddComponent<Image>();
        go.AddComponent<Button>().onClick.AddListener(onClick);
        SceneKit.Ui<Text>("Text", go.transform).text = label;
        return go;
    }

    /// <summary>Moves a part the kit made for a field to its place in the layout.</summary>
    private static T PlaceQuestPart<T>(T part, string name, Transform parent) where T : Component
    {
        part.name = name;
        part.transform.SetParent(parent);
        return part;
    }
}

/*
 * Builds the hero screen inside the menu canvas registered for EMenuCanvas.CHARACTER. The select,
 * try and unlock buttons are wired to the CanvasHero, and its price objects are reparented. It
 * then adds a hidden play-hero icon per hero, the scrolling carousel and the skill rows with their
 * detail panel. Every per-hero list is appended in hero ID order, so a list index equals the hero
 * ID; the skill rows follow the same rule by skill ID. SetMainCharacterIndex is added to the
 * context's load-gameplay hooks.
 */
using System.Collections.Generic;
using Publish;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hero screen: the carousel of hero icons, the stats of the hero in focus, the unlock, try and select buttons,
/// one row per hero skill and the skill detail panel.
/// </summary>
public static partial class MainScene
{
    private const int HeroCount = 9;
    private const int HeroSkillCount = 3;
    /// <summary>Content X step between two carousel icons.</summary>
    private const int HeroIconSpacing = 200;
    /// <summary>The carousel measures in world units as under the camera canvas, 100 px to the unit.</summary>
    private const float HeroCarouselScale = 0.01f;

    static partial void BuildHero(Context context)
    {
        CanvasHero hero = MenuCanvas<CanvasHero>(context, "Canvas Hero", EMenuCanvas.CHARACTER);
        Transform root = hero.transform;
        hero.canvasQuest = context.Quest;

        // The preview the scene starts with; the screen replaces it with the hero in focus.
        SceneKit.Get<GameObject>(hero, "previewModel").transform.SetParent(SceneKit.Get<Transform>(hero, "rootPreview"));
        // These are GameObjects held by the hero canvas; only the unlock one is given an Image,
        // the graphic its button draws with.
        hero.buttonSelect.AddComponent<Button>().onClick.AddListener(hero.SelectMainCharacter);
        hero.buttonTry.AddComponent<Button>().onClick.AddListener(hero.TryCharacter);
        hero.buttonUnlock.AddComponent<Image>();
        hero.buttonUnlock.AddComponent<Button>().onClick.AddListener(hero.UnlockCharacter);
        // Nests the unlock price objects: gold icon under the unlock button, gold price text under
        // the icon, and plain price text under the button.
        hero.iconGoldUnlock.transform.SetParent(hero.buttonUnlock.transform);
        hero.textGoldPrice.transform.SetParent(hero.iconGoldUnlock.transform);
        hero.textPrice.transform.SetParent(hero.buttonUnlock.transform);
        // The menu canvas enum is passed as its int value.
        SceneKit.Ui<Button>("Button Back", root).onClick.AddListener(() => hero.SwitchToCanvas((int)EMenuCanvas.MAINMENU));

        Transform playHero = SceneKit.UiNode("Play Hero", root).transform;
        // Named "Hero 0 Icon" to "Hero 8 Icon", all inactive, so the screen can show the one for
        // the chosen hero.
        for (int i = 0; i < HeroCount; i++)
        {
            hero.listIconHero.Add(SceneKit.Inactive(SceneKit.Ui<Image>("Hero " + i + " Icon", playHero).gameObject));
        }

        BuildHeroCarousel(hero);
        BuildHeroSkills(hero);
        context.Hero = hero;
        // Registered after the screen is complete, so the hook runs against a fully built hero
        // canvas.
        context.LoadGameplayHooks.Add(hero.SetMainCharacterIndex);
    }

    /// <summary>The icons, by hero ID: tapping one snaps it to the centre and shows that hero.</summary>
    private static void BuildHeroCarousel(CanvasHero hero)
    {
        GameObject scrollView = SceneKit.UiNode("Scroll View", hero.transform);
        var carousel = scrollView.AddComponent<ScrollViewIconCharacter>();
        Transform centre = SceneKit.UiNode("Centre", scrollView.transform).transform;
        // Read once, before the scroll view is scaled; the centre sits at the scroll view's
        // origin, so this is that origin's x.
        carousel.xPos = centre.position.x;
        carousel.canvasHero = hero;
        carousel.contentRectTrans = (RectTransform)SceneKit.UiNode("Content", scrollView.transform).transform;
        scrollView.AddComponent<ScrollRect>().content = carousel.contentRectTrans;
        carousel.listIconTransform = new List<Transform>();
        carousel.scrollRectX = new List<int>();
        carousel.listIconCharacterButton = new List<IconCharacterButton>();

        for (int i = 0; i < HeroCount; i++)
        {
            // Copied per iteration so each icon's click selects its own hero rather than the
            // loop's final value.
            int heroId = i;
            var icon = SceneKit.Ui<Image>("Hero " + i, carousel.contentRectTrans);
            // Icons run right from the content origin, for example hero 4 at x = 800.
            icon.transform.localPosition = new Vector3(i * HeroIconSpacing, 0f, 0f);
            icon.gameObject.AddComponent<Button>().onClick.AddListener(() => carousel.SelectSpecificCharacter(heroId));

            var scaler = icon.gameObject.AddComponent<IconCharacterButton>();
            scaler.modelTrans = centre;
            scaler.animationCurve = AnimationCurve.Linear(0f, 1f, 1f, 1.5f);
            scaler.factor = 1f;
            // One icon step in world units: 200 × 0.01 = 2.
            scaler.maxDistance = HeroIconSpacing * HeroCarouselScale;

            var badge = icon.gameObject.AddComponent<HeroNewNotiShower>();
            // Each badge is told its hero ID, and its "NEW" label is the GameObject it shows or
            // hides.
            SceneKit.Set(badge, "characterId", i);
            var newLabel = SceneKit.Ui<Text>("Hero " + i + " New", icon.transform);
            newLabel.text = "NEW";
            SceneKit.Set(badge, "newNoti", newLabel.gameObject);

            // Lock and selected marks start hidden, one pair per hero, by ID.
            hero.listVisualCharacterInfo.Add(new VisualCharacterInfo
            {
                iconLock = SceneKit.Inactive(SceneKit.Ui<Image>("Icon Lock", icon.transform).gameObject),
                iconSelected = SceneKit.Inactive(SceneKit.Ui<Image>("Icon Selected", icon.transform).gameObject),
            });
            carousel.listIconTransform.Add(icon.transform);
            // Cancels the icon's own offset: hero 3 sits at 600, so its entry is -600, the content
            // x that brings it to the origin.
            carousel.scrollRectX.Add(-i * HeroIconSpacing);
            carousel.listIconCharacterButton.Add(scaler);
        }
        // Scaled last: a child keeps its world scale when parented.
        scrollView.transform.localScale = HeroCarouselScale * Vector3.one;
    }

    /// <summary>One row per hero skill (upgrade with gold, open the details) and the detail panel.</summary>
    private static void BuildHeroSkills(CanvasHero hero)
    {
        // The canvas's existing list is appended to, so the row for skill i ends up at index i
        // only if the list starts empty.
        var rows = SceneKit.Get<List<VisualSkillInfo>>(hero, "listSkillInfo");
        for (int i = 0; i < HeroSkillCount; i++)
        {
            // Copied per iteration so the upgrade and detail handlers receive this row's skill ID.
            int skillId = i;
            Transform row = SceneKit.UiNode("Skill " + i, hero.transform).transform;
            var skill = new VisualSkillInfo
            {
                iconSkill = SceneKit.Ui<Image>("Icon Skill", row),
                skillName = SceneKit.Ui<Text>("Skill Name", row),
                levelSkill = SceneKit.Ui<Text>("Level Skill", row),
                skillContent = SceneKit.Ui<Text>("Skill Content", row),
                duration = SceneKit.Ui<Text>("Duration", row),
                cooldown = SceneKit.Ui<Text>("Cooldown", row),
                maxIcon = SceneKit.Inactive(SceneKit.Ui<Image>("Max Icon", row).gameObject),
                buttonUpgrade = SceneKit.UiNode("Button Upgrade", row),
                upgradeFx = SceneKit.UiNode("Upgrade Fx", row).AddComponent<ParticleSystem>(),
            };
            skill.buttonUpgrade.AddComponent<Button>().onClick.AddListener(() => hero.TryUpgradeSkill(skillId));
            // The price text sits under the upgrade button, not under the row.
            skill.price = SceneKit.Ui<Text>("Price", skill.buttonUpgrade.transform);
            skill.iconSkill.gameObject.AddComponent<Button>().onClick.AddListener(() => hero.ShowSkillInfoDetail(skillId));
            rows.Add(skill);
        }

        // The detail texts already belong to the hero canvas; here they are moved into the panel,
        // which starts hidden and closes through its own button.
        Transform panel = hero.skillDetailPanel.transform;
        foreach (Text text in new[] { hero.skillName, hero.currentLevel, hero.nextLevel, hero.currentDuration, hero.nextDuration, hero.currentCooldown, hero.nextCooldown })
        {
            text.transform.SetParent(panel);
        }
        SceneKit.Ui<Button>("Button Close", panel).onClick.AddListener(() => hero.skillDetailPanel.SetActive(false));
        hero.skillDetailPanel.SetActive(false);
    }
}

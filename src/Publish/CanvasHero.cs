/*
 * Drives the hero selection menu. For the character in view it shows the preview model,
 * background, stats, skill levels and unlock controls, and it lets the player unlock, try, pick
 * and upgrade characters. SelectCharacterToShow is the main refresh path, and the scroll view
 * reaches it through SwitchCharacterPreview. Two hero IDs are shared state: currentShowedID is the
 * character on display, and GameplayConstructor.HeroID (mirrored into SelectedPlayCharacter) is
 * the one chosen to play. Unlocks go either through a gem balance check or through a store
 * purchase whose result comes back through ReceiveResult.
 */
namespace Publish
{
    using global::Common.Utilities;
    using GameEvent;
    using GameEvent.Contracts;
    using Services;
    using Spine.Unity;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Implements IAPOrder so that InappPurchaseManager.BuyItem can report the purchase outcome
    /// back through ReceiveResult.
    /// </summary>
    public class CanvasHero : MenuCanvas, IAPOrder
    {
        public CanvasQuest canvasQuest;

        public GameObject buttonSelect;

        public GameObject buttonUnlock;

        public GameObject buttonTry;

        public Text textPrice;

        public Text textGoldPrice;

        public List<GameObject> listIconHero;

        public Image imageHeroBack;

        public Text heroName;

        /// <summary>
        /// ID of the character whose details are on screen. ShowModel and SelectMainCharacter(int)
        /// set it, and the unlock, upgrade and try actions read it. It can differ from the hero
        /// chosen for play.
        /// </summary>
        public int currentShowedID;
        /// <summary>
        /// Init data of the character most recently loaded by LoadSpecificCharacterInitData.
        /// ShowCharacterInfo and the unlock price paths read it, so it must be loaded for the shown
        /// ID first.
        /// </summary>
        private CharacterInitialization characterInitData;

        /// <summary>
        /// Index into listIconHero of the icon that is switched on, so ShowSelectedMainHero can
        /// turn it off before lighting the new one.
        /// </summary>
        private int currentHeroMenu = 0;

        public GameObject iconGoldUnlock;

        [Space(10f)]
        [Header("Visual", order = 1)]
        public Text textHealth;

        public Text textScoreBonus;

        public Text textGoldBonus;

        /// <summary>
        /// Menu hero instance spawned by ShowSelectedMainHero. It is replaced on each selection,
        /// and StartGame animates it.
        /// </summary>
        private GameObject heroMenu;

        /// <summary>
        /// Spawned preview of the shown character. ShowModel destroys and re-creates it and parents
        /// it under rootPreview.
        /// </summary>
        [SerializeField]
        private GameObject previewModel;

        [SerializeField]
        private Transform rootPreview;

        [Space(10f)]
        [Header("Skill Detail", order = 1)]
        public GameObject skillDetailPanel;

        public Text skillName;

        public Text currentLevel;

        public Text nextLevel;

        public Text currentDuration;

        public Text nextDuration;

        public Text currentCooldown;

        public Text nextCooldown;

        /// <summary>
        /// Per-hero UI entries indexed by hero ID; each holds that hero's lock icon and selected
        /// marker.
        /// </summary>
        public List<VisualCharacterInfo> listVisualCharacterInfo = new List<VisualCharacterInfo>();

        /// <summary>
        /// One entry per skill slot; the 4 is only an initial capacity. ShowSkillInfo fills each
        /// entry's manualSkillData for the shown character. TryCharacter indexes this list by
        /// MainCharacterData.ListSkill, so it needs at least that many entries.
        /// </summary>
        [Space(10f)]
        [HideInInspector]
        [SerializeField]
        private List<VisualSkillInfo> listSkillInfo = new List<VisualSkillInfo>(4);

        /// <summary>
        /// Marks the lock state and selected marker for every hero and aligns
        /// GameplayConstructor.HeroID with the saved selection. It then spawns the menu hero and
        /// fills the panels for that hero before subscribing to sale unlock events.
        /// </summary>
        public override void InitCanvas()
        {
            base.InitCanvas();

            //init unlock for each character
            for (int i = 0; i < listVisualCharacterInfo.Count; i++)
            {
                ShowCharacterUnlockStatus(i);
                // The marker shows only on the entry whose index equals the saved hero ID.
                listVisualCharacterInfo[i].iconSelected.SetActive(i == GameInit.Instance.GameDataManager.SelectedPlayCharacter.HeroID);
            }

            currentShowedID = GameInit.Instance.GameDataManager.SelectedPlayCharacter.HeroID;
            ScriptableObjectData.GameplayConstructor.HeroID = currentShowedID;
            ShowSelectedMainHero(currentShowedID);
            SelectCharacterToShow(currentShowedID);
            // Removed again in OnDestroy so the dispatcher keeps no handler for a destroyed
            // canvas.
            Singleton<EventDispatcher>.Instance.AddListener<SaleOffItemUnlockedEvent>(OnSaleOffItemUnlocked);
        }

        private void OnSaleOffItemUnlocked(SaleOffItemUnlockedEvent @event)
        {
            UpdateUnlockStatus();
        }

        /// <summary>
        /// Refreshes only the lock icons; the detail panels and buttons are not redrawn here.
        /// </summary>
        private void UpdateUnlockStatus()
        {
            for (int i = 0; i < listVisualCharacterInfo.Count; i++)
            {
                ShowCharacterUnlockStatus(i);
            }
        }

        private void OnDestroy()
        {
            Singleton<EventDispatcher>.Instance.RemoveListener<SaleOffItemUnlockedEvent>(OnSaleOffItemUnlocked);
        }

        /// <summary>
        /// Swaps the menu hero: it hides the old icon using currentHeroMenu, destroys the old
        /// instance and spawns the new prefab. This path uses the ID as is, so ID 2 loads "Hero 2
        /// Menu", while the preview and background paths use ID + 1.
        /// </summary>
        public void ShowSelectedMainHero(int selectedPlay)
        {
            listIconHero[currentHeroMenu].SetActive(false);
            Destroy(heroMenu);
            heroMenu = Instantiate(Resources.Load<GameObject>(string.Format("Prefabs/Hero In Menu/Hero {0} Menu", selectedPlay)));
            currentHeroMenu = selectedPlay;
            listIconHero[selectedPlay].SetActive(true);
        }

        /// <summary>
        /// Order matters here. Init data loads first because ShowCharacterInfo reads
        /// characterInitData. ShowModel sets currentShowedID before PresentUnlockStatus compares it
        /// with the chosen hero to decide whether to show the select button.
        /// </summary>
        public void SelectCharacterToShow(int ID)
        {
            LoadSpecificCharacterInitData(ID);
            ShowModel(ID);
            PresentUnlockStatus(ID);
            ShowCharacterInfo(ID);
            ShowSkillInfo(ID);
        }

        /// <summary>
        /// Waits 0.3 seconds and then runs the full refresh; the scroll view starts it once its
        /// snap tween completes.
        /// </summary>
        public IEnumerator SwitchCharacterPreview(int characterID)
        {
            yield return new WaitForSeconds(0.3f);
            SelectCharacterToShow(characterID);
        }

        /// <summary>
        /// Store-sold characters map to product ID CHARACTER{ID + 1}; for example, shown ID 2 buys
        /// CHARACTER3, and the unlock finishes later in ReceiveResult. Every other ID is bought
        /// here with gems; in PresentUnlockStatus those are 0, 1 and 5.
        /// </summary>
        public void UnlockCharacter()
        {
            switch (currentShowedID)
            {
                case 2:
                    InappPurchaseManager.BuyItem("CHARACTER3", this);
                    break;
                case 3:
                    InappPurchaseManager.BuyItem("CHARACTER4", this);
                    break;
                case 4:
                    InappPurchaseManager.BuyItem("CHARACTER5", this);
                    break;
                case 6:
                    InappPurchaseManager.BuyItem("CHARACTER7", this);
                    break;
                case 7:
                    InappPurchaseManager.BuyItem("CHARACTER8", this);
                    break;
                case 8:
                    InappPurchaseManager.BuyItem("CHARACTER9", this);
                    break;
                default:
                    // Checks the gem balance against UnlockPrice; on a shortfall only the disabled
                    // sound plays and nothing changes.
                    if (!GameInit.Instance.GameDataManager.PlayerInGameAsset.IsAssetAvailable(AssetId.GEM_ID, (int)characterInitData.UnlockPrice, true))
                    {
                        SoundManager.Instance.MakeSFXUISound(ESFXUI.DISABLE_SOUND);
                    }
                    else
                    {
                        // The price is deducted before the unlock is recorded, and casting to int
                        // drops any fraction of UnlockPrice.
                        GameInit.Instance.GameDataManager.PlayerInGameAsset.ModifyAsset(AssetId.GEM_ID, (int)(-characterInitData.UnlockPrice), true);
                        SoundManager.Instance.MakeSFXUISound(ESFXUI.SUCCESS_TOGGLE_SOUND);
                        GameInit.Instance.GameDataManager.UnlockCharacter(currentShowedID);
                        GameInit.Instance.GameDataManager.GameStatistics.CharacterUnlocked += 1;
                        buttonUnlock.SetActive(false);
                        buttonTry.SetActive(false);
                        // Refreshes the lock icon, then makes the new character the chosen hero at
                        // once.
                        ShowCharacterUnlockStatus(currentShowedID);
                        SelectMainCharacter();
                        StartCoroutine(canvasQuest.UpdateSpecificQuestStatus(EMainQuest.UNLOCKCHARACTER));
                        AnalyticsManager.UnlockHero(currentShowedID);
                    }
                    break;
            }
        }

        /// <summary>
        /// Completes a store purchase. It records the unlock, hides the unlock and try buttons,
        /// clears the lock icon directly and selects the character for play. It also updates quest
        /// progress, statistics and analytics, mirroring the gem branch of UnlockCharacter without
        /// any balance change.
        /// </summary>
        public void SuccessUnlockCharacter(int characterID)
        {
            GameInit.Instance.GameDataManager.UnlockCharacter(characterID);
            SoundManager.Instance.MakeSFXUISound(ESFXUI.SUCCESS_TOGGLE_SOUND);
            buttonUnlock.SetActive(false);
            buttonTry.SetActive(false);
            listVisualCharacterInfo[characterID].iconLock.SetActive(false);
            SelectMainCharacter();
            StartCoroutine(canvasQuest.UpdateSpecificQuestStatus(EMainQuest.UNLOCKCHARACTER));
            GameInit.Instance.GameDataManager.GameStatistics.CharacterUnlocked += 1;
            AnalyticsManager.UnlockHero(characterID);
        }

        /// <summary>
        /// Guards run in order. The shown character must be unlocked, otherwise the unlock button
        /// flashes. The slot's upgrade effect must not be playing, which blocks repeat taps while
        /// it runs. The gold balance must cover the price.
        /// </summary>
        public void TryUpgradeSkill(int skillID)
        {
            if (!CheckForAvailableCharacter())
            {
                return;
            }
            if (listSkillInfo[skillID].upgradeFx.isPlaying)
            {
                return;
            }
            int goldUpgrade = GetSkillUpgradePrice(skillID);
            if (!GameInit.Instance.GameDataManager.PlayerInGameAsset.IsAssetAvailable(AssetId.GOLD_ID, goldUpgrade, true))
            {
                SoundManager.Instance.MakeSFXUISound(ESFXUI.DISABLE_SOUND);
                return;
            }
            GameInit.Instance.GameDataManager.PlayerInGameAsset.ModifyAsset(AssetId.GOLD_ID, -goldUpgrade, true);
            SoundManager.Instance.MakeSFXUISound(ESFXUI.UPGRADE_SOUND);
            listSkillInfo[skillID].upgradeFx.Play();
            // The level rises after the price was read, and ShowSkillInfo then redraws every slot
            // with the new level and next price.
            GameInit.Instance.GameDataManager.UpgradeCharacterSkill(currentShowedID, skillID);
            ShowSkillInfo(currentShowedID);
            AnalyticsManager.SendEvent("Upgrade Skill Hero " + currentShowedID, "On Click", "Skill " + skillID);
        }
        /// <summary>
        /// Stored skill levels start at 1, so level minus 1 indexes SkillDataLevel; at level 3 the
        /// price comes from SkillDataLevel[2]. It reads manualSkillData loaded by ShowSkillInfo, so
        /// that must have run for the shown character.
        /// </summary>
        private int GetSkillUpgradePrice(int skillID)
        {
            int oldLevelSkill = GameInit.Instance.GameDataManager.GetCharacterData(currentShowedID).LevelSkill[skillID] - 1;
            return listSkillInfo[skillID].manualSkillData.SkillDataLevel[oldLevelSkill].Price;
        }

        /// <summary>
        /// Makes the shown character the hero to play; it does nothing if that character is already
        /// chosen.
        /// </summary>
        public void SelectMainCharacter()
        {
            if (ScriptableObjectData.GameplayConstructor.HeroID == currentShowedID)
            {
                return;
            }

            // The old marker is turned off before HeroID is overwritten, because HeroID is the
            // only record of which entry to clear.
            listVisualCharacterInfo[ScriptableObjectData.GameplayConstructor.HeroID].iconSelected.SetActive(false);

            ScriptableObjectData.GameplayConstructor.HeroID = currentShowedID;
            listVisualCharacterInfo[ScriptableObjectData.GameplayConstructor.HeroID].iconSelected.SetActive(true);

            buttonSelect.gameObject.SetActive(false);
            ShowSelectedMainHero(currentShowedID);
            // Also written into SelectedPlayCharacter, which InitCanvas reads to restore the
            // choice.
            GameInit.Instance.GameDataManager.SelectedPlayCharacter.HeroID = currentShowedID;
            AnalyticsManager.SendEvent("Select Hero", "On Click", "Hero " + currentShowedID);
        }

        /// <summary>
        /// Works like the parameterless overload but for a given ID, which also becomes
        /// currentShowedID; the detail panels are not reloaded here.
        /// </summary>
        public void SelectMainCharacter(int charID)
        {
            if (ScriptableObjectData.GameplayConstructor.HeroID == charID)
            {
                return;
            }

            currentShowedID = charID;
            listVisualCharacterInfo[ScriptableObjectData.GameplayConstructor.HeroID].iconSelected.SetActive(false);

            ScriptableObjectData.GameplayConstructor.HeroID = currentShowedID;
            listVisualCharacterInfo[ScriptableObjectData.GameplayConstructor.HeroID].iconSelected.SetActive(true);

            buttonSelect.gameObject.SetActive(false);
            ShowSelectedMainHero(currentShowedID);
            GameInit.Instance.GameDataManager.SelectedPlayCharacter.HeroID = currentShowedID;
            AnalyticsManager.SendEvent("Select Hero", "On Click", "Hero " + charID);
        }

        /// <summary>
        /// On Invoke Canvas Game Play
        /// </summary>
        public void SetMainCharacterIndex()
        {
            //Set Character Data
            int charID = ScriptableObjectData.GameplayConstructor.HeroID;
            // Adds the chosen hero's health and gold bonus onto the values already in
            // MainCharacterData instead of replacing them, and registers its score bonus as a
            // named source.
            var charData = GameInit.Instance.GameDataManager.GetCharacterData(charID);

            ScriptableObjectData.MainCharacterData.Health += GameInit.Instance.GameDataManager.GetCharacterData(charID).Health;
            ScriptableObjectData.MainCharacterData.GoldBonusFactor += charData.GoldBonus;
            ScriptableObjectData.MainCharacterData.AddScoreSourceBonus(SoundManager.Instance.GetString("Character word"), charData.ScoreBonus);
            // Loads each skill's data straight from Resources instead of from listSkillInfo. It
            // applies the duration and cooldown of the hero's saved level; for example, level 2
            // reads SkillDataLevel[1].
            for (int i = 0; i < ScriptableObjectData.MainCharacterData.ListSkill.Length; i++)
            {
                var manualSkillData = (ManualSkillData)Resources.Load("Manual Skill Data/Character " + charID + "/Skill " + i);
                ScriptableObjectData.MainCharacterData.ListSkill[i].Duration = manualSkillData.SkillDataLevel[charData.LevelSkill[i] - 1].Duration;
                ScriptableObjectData.MainCharacterData.ListSkill[i].Cooldown = manualSkillData.SkillDataLevel[charData.LevelSkill[i] - 1].Cooldown;
            }
        }

        /// <summary>
        /// Fires the start trigger on the menu hero. TryCharacter calls this method by name through
        /// Invoke, so renaming it breaks that call.
        /// </summary>
        public void StartGame()
        {
            heroMenu.GetComponent<Animator>().SetTrigger(HashAnim.startHashAnim);
        }

        /// <summary>
        /// Fills the detail popup for one skill slot of the shown character, using the
        /// manualSkillData already loaded by ShowSkillInfo.
        /// </summary>
        public void ShowSkillInfoDetail(int ID)
        {
            this.skillName.text = SoundManager.Instance.GetString(this.listSkillInfo[ID].manualSkillData.SkillName);

            int currentLevelSkill = 0, numberLevel = this.listSkillInfo[ID].manualSkillData.SkillDataLevel.Length;

            currentLevelSkill = GameInit.Instance.GameDataManager.GetCharacterData(currentShowedID).LevelSkill[ID] - 1;
            this.currentLevel.text = string.Format("{0} {1}", SoundManager.Instance.GetString("Level word"), currentLevelSkill + 1);
            this.currentDuration.text = string.Format("{0}: <color=#08F700FF>{1}s</color>", SoundManager.Instance.GetString("Duration word"), this.listSkillInfo[ID].manualSkillData.SkillDataLevel[currentLevelSkill].Duration);
            this.currentCooldown.text = string.Format("{0}: <color=#08F700FF>{1}s</color>", SoundManager.Instance.GetString("Cooldown word"), this.listSkillInfo[ID].manualSkillData.SkillDataLevel[currentLevelSkill].Cooldown);

            // The next-level column appears only below the top level. With 5 levels, level 4
            // (index 3) shows level 5, while level 5 (index 4) blanks the column.
            if (currentLevelSkill < numberLevel - 1)
            {
                this.nextLevel.text = string.Format("{0} {1}", SoundManager.Instance.GetString("Level word"), currentLevelSkill + 2);
                this.nextDuration.text = string.Format("{0}: <color=#08F700FF>{1}s</color>", SoundManager.Instance.GetString("Duration word"), this.listSkillInfo[ID].manualSkillData.SkillDataLevel[currentLevelSkill + 1].Duration);
                this.nextCooldown.text = string.Format("{0}: <color=#08F700FF>{1}s</color>", SoundManager.Instance.GetString("Cooldown word"), this.listSkillInfo[ID].manualSkillData.SkillDataLevel[currentLevelSkill + 1].Cooldown);
            }
            else
            {
                this.nextLevel.text = string.Empty;
                this.nextDuration.text = string.Empty;
                this.nextCooldown.text = string.Empty;
            }

            this.skillDetailPanel.SetActive(true);
        }

        /// <summary>
        /// Called by button Try Character
        /// </summary>
        public void TryCharacter()
        {
            // Starts a trial run with the shown, possibly locked character. It sets trial mode and
            // the hero ID, fixes health at 2, closes the menu canvases, schedules the start
            // animation after 0.3 seconds and loads gameplay.
            this.buttonTry.SetActive(false);
            ScriptableObjectData.GameplayConstructor.GameMode = GameMode.TRYCHARACTER;
            ScriptableObjectData.GameplayConstructor.HeroID = currentShowedID;
            ScriptableObjectData.MainCharacterData.Health = 2;
            this.ShowSelectedMainHero(currentShowedID);
            CanvasController.Instance.InvokeSpecifyCanvas(EMenuCanvas.NONE);
            this.currentHeroMenu = this.currentShowedID;
            this.Invoke("StartGame", 0.3f);
            CanvasController.Instance.LoadGameplay();
            // Trial skills take the last entry of each SkillDataLevel array, the top-level
            // duration and cooldown, whatever the player's own level. This depends on
            // listSkillInfo holding data for the shown character.
            for (int i = 0; i < ScriptableObjectData.MainCharacterData.ListSkill.Length; i++)
            {
                int numberLevelSkill = this.listSkillInfo[i].manualSkillData.SkillDataLevel.Length;
                ScriptableObjectData.MainCharacterData.ListSkill[i].Duration = this.listSkillInfo[i].manualSkillData.SkillDataLevel[numberLevelSkill - 1].Duration;
                ScriptableObjectData.MainCharacterData.ListSkill[i].Cooldown = this.listSkillInfo[i].manualSkillData.SkillDataLevel[numberLevelSkill - 1].Cooldown;
            }
        }

        private void LoadSpecificCharacterInitData(int characterID)
        {
            // Caches one character's init data in characterInitData, which the following display
            // steps read.
            characterInitData = GameInit.Instance.GameDataManager.GetCharacterInitialization(characterID);
            if(characterInitData == null)
            {
                Debug.LogError("WTF");
            }
        }

        /// <summary>
        /// Sets currentShowedID and swaps both the background sprite and the preview instance. Both
        /// resource paths number heroes from 1, so ID 0 loads "hero1 back" and "Preview Hero 1".
        /// </summary>
        private void ShowModel(int characterID)
        {
            this.currentShowedID = characterID;

            //load gray and color img title Hero For background canvas
            Sprite heroBack = Resources.Load<Sprite>(string.Format("Texture Canvas Hero/hero{0} back", characterID + 1));
            if (heroBack != null)
            {
                this.imageHeroBack.sprite = heroBack;
                this.imageHeroBack.SetNativeSize();
            }
            else
            {
                Debug.LogErrorFormat("<hero{0} back> null", characterID + 1);
            }

            //show model character in preview
            Destroy(previewModel);
            previewModel = Instantiate(Resources.Load<GameObject>(string.Format("Prefabs/Hero In Shop/Preview Hero {0}", characterID + 1)));

            if(previewModel != null)
            {
                // The preview sits at the origin of rootPreview and is scaled up 120 times.
                previewModel.transform.parent = rootPreview;
                previewModel.transform.localPosition = Vector3.zero;
                previewModel.transform.localScale = 120f * Vector3.one;
            }
            else
            {
                Debug.LogError("previewModel null " + characterID);
            }
        }

        /// <summary>
        /// Bonuses are stored as fractions and shown as percentages; for example, a ScoreBonus of
        /// 0.15 reads "+15%". The name comes from characterInitData, so it must already be loaded
        /// for this ID.
        /// </summary>
        private void ShowCharacterInfo(int characterID)
        {
            var characterData = GameInit.Instance.GameDataManager.GetCharacterData(characterID);
            this.textHealth.text = string.Format("{0}: <color=#08F700FF>{1}</color>", SoundManager.Instance.GetString("HP word"), characterData.Health);
            this.textScoreBonus.text = string.Format("{0}: <color=#08F700FF>+{1}%</color>", SoundManager.Instance.GetString("Score word"), characterData.ScoreBonus * 100f);
            this.textGoldBonus.text = string.Format("{0}: <color=#08F700FF>+{1}%</color>", SoundManager.Instance.GetString("Gold word"), characterData.GoldBonus * 100f);
            this.heroName.text = characterInitData.HeroName;
        }

        /// <summary>
        /// Reloads each slot's skill data for the given character from Resources, so later reads of
        /// manualSkillData follow the character last shown.
        /// </summary>
        private void ShowSkillInfo(int characterID)
        {
            for (int i = 0; i < this.listSkillInfo.Count; i++)
            {
                this.listSkillInfo[i].manualSkillData = (ManualSkillData)Resources.Load("Manual Skill Data/Character " + characterID + "/Skill " + i);

                this.listSkillInfo[i].iconSkill.sprite = this.listSkillInfo[i].manualSkillData.spriteSkill;

                this.listSkillInfo[i].skillName.text = SoundManager.Instance.GetString(this.listSkillInfo[i].manualSkillData.SkillName);

                int currentLevelSkill = GameInit.Instance.GameDataManager.GetCharacterData(characterID).LevelSkill[i];
                this.listSkillInfo[i].levelSkill.text = string.Format("{0}: <color=#08F700FF>{1}/{2}</color>", SoundManager.Instance.GetString("Level word"), currentLevelSkill, this.listSkillInfo[i].manualSkillData.SkillDataLevel.Length);

                this.listSkillInfo[i].duration.text = string.Format("{0}: <color=#08F700FF>{1}s</color>",SoundManager.Instance.GetString("Duration word"), this.listSkillInfo[i].manualSkillData.SkillDataLevel[currentLevelSkill - 1].Duration);
                this.listSkillInfo[i].cooldown.text = string.Format("{0}: <color=#08F700FF>{1}s</color>", SoundManager.Instance.GetString("Cooldown word"), this.listSkillInfo[i].manualSkillData.SkillDataLevel[currentLevelSkill - 1].Cooldown);
                // At the last level, where the level equals the array length (for example, 5 of
                // 5), the max icon replaces the upgrade button. Otherwise the price shown is the
                // current level's entry, the same one GetSkillUpgradePrice charges.
                if (currentLevelSkill == this.listSkillInfo[i].manualSkillData.SkillDataLevel.Length)
                {
                    this.listSkillInfo[i].buttonUpgrade.SetActive(false);
                    this.listSkillInfo[i].maxIcon.SetActive(true);
                }
                else
                {
                    this.listSkillInfo[i].maxIcon.SetActive(false);

                    this.listSkillInfo[i].price.text = this.listSkillInfo[i].manualSkillData.SkillDataLevel[currentLevelSkill - 1].Price.ToString();

                    this.listSkillInfo[i].buttonUpgrade.SetActive(true);
                }
            }
        }
        /// <summary>
        /// The unlock and try buttons appear only for locked characters, and the select button only
        /// when the shown character is not the chosen hero.
        /// </summary>
        private void PresentUnlockStatus(int characterID)
        {
            bool availableCharacter = GameInit.Instance.GameDataManager.GetCharacterData(characterID).Available;

            //Set Unlock Status
            this.buttonUnlock.SetActive(!availableCharacter);
            this.buttonTry.SetActive(!availableCharacter);
            this.textGoldBonus.gameObject.SetActive(true);

            this.buttonSelect.SetActive(!(this.currentShowedID == ScriptableObjectData.GameplayConstructor.HeroID));

            // IDs 0, 1 and 5 are priced in game currency, and 2–4 and 6–8 through the store; any
            // other ID throws.
            switch (characterID)
            {
                case 0:
                case 1:
                case 5:
                    if (!availableCharacter)
                    {
                        LoadSpecificCharacterInitData(characterID);
                        this.textGoldBonus.gameObject.SetActive(false);
                        this.iconGoldUnlock.SetActive(true);
                        this.textPrice.gameObject.SetActive(false);
                        // Shows UnlockPrice in the game-currency label and hides the bonus line
                        // and the store price.
                        this.textGoldPrice.text = characterInitData.UnlockPrice.ToString();
                    }
                    break;
                case 2:
                case 3:
                case 4:
                case 6:
                case 7:
                case 8:
                    if (!availableCharacter)
                    {
                        LoadSpecificCharacterInitData(characterID);
                        this.iconGoldUnlock.SetActive(false);
                        this.textPrice.gameObject.SetActive(true);
                        // Store product IDs number from 1, so ID 6 asks for CHARACTER7.
                        var product = InappPurchaseManager.GetProductMetadata(string.Format("CHARACTER{0}", characterID + 1));
                        if (product != null)
                        {
                            decimal price = product.localizedPrice;
                            string isoSymbol = product.isoCurrencyCode;
                            // Invariant culture with #,0.## gives comma grouping and at most two
                            // decimals after the ISO code; for example, 1234.5 becomes "1,234.5".
                            string priceText = string.Format(CultureInfo.InvariantCulture, "<color=#FFD827FF>{0} {1:#,0.##}</color>", isoSymbol, price);
                            this.textPrice.text = priceText;
                        }
                        else
                        {
                            // Without store metadata, the init data's UnlockPrice is shown with a
                            // dollar sign.
                            this.textPrice.text = string.Format("<color=#FFD827FF>${0}</color>", characterInitData.UnlockPrice);
                        }
                    }
                    break;
                default:
                    throw new IndexOutOfRangeException();
            }
        }

        private void ShowCharacterUnlockStatus(int characterID)
        {
            // The lock icon shows whenever the character's data is not Available.
            this.listVisualCharacterInfo[characterID].iconLock.SetActive(!GameInit.Instance.GameDataManager.GetCharacterData(characterID).Available);
        }

        /// <summary>
        /// Reacts to canvas switches. When this canvas is invoked and not yet showing, it reloads
        /// the chosen hero and runs the show method after 0.3 seconds. When another canvas is
        /// invoked while this one shows, it hides. isShowing keeps repeated calls from redoing
        /// either step.
        /// </summary>
        protected override void InvokeCanvasCallback(EMenuCanvas canvas)
        {
            if (canvas == thisCanvas)
            {
                if (!this.isShowing)
                {
                    this.isShowing = true;
                    // Reloads from HeroID, not currentShowedID, so a character browsed earlier is
                    // replaced by the chosen one.
                    this.SelectCharacterToShow(ScriptableObjectData.GameplayConstructor.HeroID);
                    this.Invoke(HashAnim.showCanvas, 0.3f);
                }
            }
            else if (this.isShowing)
            {
                this.HideCanvas();
                this.isShowing = false;
            }
        }

        /// <summary>
        /// Flashes the unlock button pink three times, 0.08 seconds per half step or about 0.48
        /// seconds in all, and ends on white.
        /// </summary>
        private IEnumerator MakeEffectButtonUnlockCoroutine()
        {
            var imageUnlock = this.buttonUnlock.GetComponent<Image>();
            Color pink = new Color(1f, 0.5f, 0.5f, 1f);
            for (int i = 0; i < 3; i++)
            {
                yield return new WaitForSeconds(0.08f);
                imageUnlock.color = pink;
                yield return new WaitForSeconds(0.08f);
                imageUnlock.color = Color.white;
            }
        }

        /// <summary>
        /// Returns whether the shown character is unlocked, flashing the unlock button when it is
        /// not.
        /// </summary>
        private bool CheckForAvailableCharacter()
        {
            if (GameInit.Instance.GameDataManager.GetCharacterData(currentShowedID).Available)
            {
                return true;
            }
            else
            {
                StartCoroutine(MakeEffectButtonUnlockCoroutine());
                return false;
            }
        }

        /// <summary>
        /// Only result code 0 acts; it unlocks whatever currentShowedID holds when the callback
        /// runs, and other codes are ignored.
        /// </summary>
        public void ReceiveResult(int resultCode)
        {
            switch (resultCode)
            {
                case 0:// success
                    this.SuccessUnlockCharacter(currentShowedID);
                    break;
            }
        }
    }
}

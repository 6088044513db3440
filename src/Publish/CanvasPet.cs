/*
 * Runs a pet menu canvas. It shows each pet's name, level, lock state and summon price. It lets
 * the player summon (unlock) a pet with gold or a material, pick one as the active pet, and trade
 * stamina for materials. Start reads the saved active pet and marks it, then a coroutine fills one
 * listVisualPetInfo entry per fixed update, loading each entry's ManualPetData; summoning, price
 * display and SetMainCharacterIndex read that loaded data. A pet ID is also its list index and its
 * material number: pet 0 is paid in gold, and pets 1 to 5 are each paid in the material of the
 * same number, which ExchangeMaterial also uses. SelectMainPet keeps the active ID in step across
 * currentSelectedPlay, GameplayConstructor.PetID and the saved SelectedPlayCharacter.PetID.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;

namespace Publish
{
    /// <summary>
    /// Widgets and data for one pet, set up in the inspector; its position in listVisualPetInfo is
    /// the pet ID, and manualPetData is replaced at runtime by ShowSpecificPetInfo.
    /// </summary>
    [System.Serializable]
    public class VisualPetInfo
    {
        public ManualPetData manualPetData;
        public SkeletonGraphic skeletonGraphic;
        public ParticleSystem fxSummon;
        public Text name;
        public Text level;
        public Text textSummonPrice;
        public GameObject buttonSummon;
        public GameObject buttonSelect;
        public GameObject buttonUpgrade;
    }

    public class CanvasPet : MenuCanvas
    {
        /// <summary>
        /// Price labels for pets 1 to 5, one per material, shown as "owned/price" by
        /// PresentMaterialAsset.
        /// </summary>
        [Space(10f)]
        [Header("Material Text Price")]
        [SerializeField] private Text textHeadstonePrice;
        [SerializeField] private Text textDogBonePrice;
        [SerializeField] private Text textHotdogPrice;
        [SerializeField] private Text textFireTailPrice;
        [SerializeField] private Text textIceStonePrice;
        
        /// <summary>
        /// Labels showing how much of each material is owned, as "x{count}", refreshed by
        /// PresentMaterialValue.
        /// </summary>
        [Space(10f)]
        [Header("Material Text Value")]
        [SerializeField] private Text textHeadstoneValue;
        [SerializeField] private Text textDogBoneValue;
        [SerializeField] private Text textHotdogValue;
        [SerializeField] private Text textFireTailValue;
        [SerializeField] private Text textIceStoneValue;

        /// <summary>
        /// Labels showing the stamina cost of one unit of each material, filled once by
        /// ShowExchangeRate.
        /// </summary>
        [Space(10f)]
        [Header("Material Exchange Rate")]
        [SerializeField] private Text textHeadstoneExchange;
        [SerializeField] private Text textDogBoneExchange;
        [SerializeField] private Text textHotdogExchange;
        [SerializeField] private Text textFireTailExchange;
        [SerializeField] private Text textIceStoneExchange;
        
        /// <summary>
        /// Stamina paid per unit of material in ExchangeMaterial; with the default of 4, buying
        /// three headstones costs 12 stamina. Inspector values override these defaults.
        /// </summary>
        [SerializeField] private int headstoneExchangeRate = 4;
        [SerializeField] private int dogBoneExchangeRate = 5;
        [SerializeField] private int hotDogExchangeRate = 6;
        [SerializeField] private int fireTailExchangeRate = 7;
        [SerializeField] private int iceStoneExchangeRate = 8;

        public CanvasAsset canvasAsset;
        /// <summary>
        /// Told to recheck the unlock-pet quest after each successful summon.
        /// </summary>
        public CanvasQuest canvasQuest;
        
        /// <summary>
        /// Indexed by pet ID everywhere in this class, so entry order must match pet numbering and
        /// the "Pet N" resource names.
        /// </summary>
        public List<VisualPetInfo> listVisualPetInfo = new List<VisualPetInfo>();

        /// <summary>
        /// Index of the pet whose upgrade button is showing; a negative value means none, and
        /// SelectMainPet checks for it before indexing the list.
        /// </summary>
        private int currentSelectedPlay;

        /// <summary>
        /// The saved ID is read into currentSelectedPlay before SelectMainPet runs, so
        /// SelectMainPet hides and then reshows the same pet's upgrade button. A negative saved ID
        /// makes SelectMainPet return at once, leaving that negative value in
        /// GameplayConstructor.PetID.
        /// </summary>
        public void Start()
        {
            currentSelectedPlay = GameInit.Instance.GameDataManager.SelectedPlayCharacter.PetID;
            ScriptableObjectData.GameplayConstructor.PetID = currentSelectedPlay;
            SelectMainPet(currentSelectedPlay);
            // Pet data loads in later frames after Start returns, so manualPetData is not filled
            // yet at this point.
            StartCoroutine(ShowPetInfo());
            ShowExchangeRate();
        }

        /// <summary>
        /// Ignores negative IDs. Otherwise it moves the upgrade button from the old pet to the new
        /// one, writes the ID to the runtime config and save data, and logs an analytics event. For
        /// example, picking pet 3 while pet 1 is active hides pet 1's upgrade button and shows pet
        /// 3's.
        /// </summary>
        public void SelectMainPet(int petID)
        {
            if (petID < 0)
            {
                return;
            }
            if (currentSelectedPlay >= 0)
            {
                listVisualPetInfo[currentSelectedPlay].buttonUpgrade.SetActive(false);
            }

            ScriptableObjectData.GameplayConstructor.PetID = petID;
            currentSelectedPlay = petID;
            listVisualPetInfo[currentSelectedPlay].buttonUpgrade.SetActive(true);
            GameInit.Instance.GameDataManager.SelectedPlayCharacter.PetID = petID;

            AnalyticsManager.SendEvent("Select Pet", "On Click", "Pet " + petID);
        }

        public void SetMainCharacterIndex()
        {
            //Kiem tra neu khong co pet nao duoc lua chon thi thoat
            if (ScriptableObjectData.GameplayConstructor.PetID < 0)
            {
                return;
            }

            // Ability tiers are stored by level minus one, so a level 1 pet reads entry 0 of
            // PetAbilityLevel.
            int petLevel = GameInit.Instance.GameDataManager.GetPetData(ScriptableObjectData.GameplayConstructor.PetID).Level;
            ManualPetData manualPetData = listVisualPetInfo[ScriptableObjectData.GameplayConstructor.PetID].manualPetData;

            //Bonus cac index bonus character
            for (int i = 0; i < manualPetData.PetAbilityLevel[petLevel-1].ListPetAbility.Count; i++)
            {
                // Only gold and score bonuses are read from the level tier; other ability kinds in
                // it are skipped. Values are added with +=, so each call stacks on top of what the
                // character data already holds. The score bonus is recorded under a label made of
                // a localized prefix plus the pet name.
                switch(manualPetData.PetAbilityLevel[petLevel-1].ListPetAbility[i].EPetAbility)
                {
                    case EPetAbility.BONUS_GOLD:
                                              ScriptableObjectData.MainCharacterData.GoldBonusFactor += manualPetData.PetAbilityLevel[petLevel-1].ListPetAbility[i].BonusValue;
                        break;
                    case EPetAbility.BONUS_SCORE:
                                              ScriptableObjectData.MainCharacterData.AddScoreSourceBonus(SoundManager.Instance.GetString("Pet bonus word") + manualPetData.PetName, manualPetData.PetAbilityLevel[petLevel - 1].ListPetAbility[i].BonusValue);
                        break;
                }
            }

            //Bonus cac thong so cua nhan vat chinh
            for (int i = 0; i < manualPetData.ListSpecialAbility.Count; i++)
            {
                // Special abilities do not depend on pet level. The health bonus is cast to int,
                // so a BonusValue of 2.7 adds 2 health.
                switch(manualPetData.ListSpecialAbility[i].EPetAbility)
                {
                    case EPetAbility.BONUS_HEALTH:
                                              ScriptableObjectData.MainCharacterData.Health += (int)manualPetData.ListSpecialAbility[i].BonusValue;
                        break;
                    case EPetAbility.REDUCECOOLDOWN:
                                              ScriptableObjectData.MainCharacterData.ReduceCoolDownFactor += manualPetData.ListSpecialAbility[i].BonusValue;
                        break;
                    case EPetAbility.INCREASEDURATION:
                                              ScriptableObjectData.MainCharacterData.IncreaseDurationFactor += manualPetData.ListSpecialAbility[i].BonusValue;
                        break;
                }
            }
        }

        /// <summary>
        /// Reads the price from the loaded pet data, checks it, and spends it through
        /// ModifyMaterialData with a negative count, which also refreshes the price label. Only
        /// then does it unlock the pet, count it, switch buttons, play the effect, update the quest
        /// and log analytics.
        /// </summary>
        public void SummonAPet(int petID)
        {
            int price = listVisualPetInfo[petID].manualPetData.SummonPrice;

            //Kiem tra du tien hay khong
            if(CheckForConsumeMaterial(petID, price) == false)
            {
                // For pets 1 to 5, CheckForConsumeMaterial has already started flashing the
                // material price text before this error sound plays.
                SoundManager.Instance.MakeSFXUISound(SoundDefine.SFX_ERROR);
                return;
            }
            else
            {
                ModifyMaterialData(petID, -price);
            }

            SoundManager.Instance.MakeSFXUISound(SoundDefine.SFX_BUYING);

            GameInit.Instance.GameDataManager.UnlockPet(petID);
            GameInit.Instance.GameDataManager.GameStatistics.PetUnlocked++;
            // Buttons follow the Available flag read back after UnlockPet rather than assuming the
            // unlock set it.
            bool isPetAvailable = GameInit.Instance.GameDataManager.GetPetData(petID).Available;
            listVisualPetInfo[petID].buttonSelect.SetActive(isPetAvailable);
            listVisualPetInfo[petID].buttonSummon.SetActive(!isPetAvailable);

            // EffectSummon ends by selecting the pet, so a successful summon also makes it the
            // active pet.
            StartCoroutine(EffectSummon(petID));
            StartCoroutine(canvasQuest.UpdateSpecificQuestStatus(EMainQuest.UNLOCKPET));

            AnalyticsManager.SendEvent("Unlock Pet", "On Click", "Pet " + petID);
        }
        /// <summary>
        /// Plays the summon particles, then after half a second turns the pet from its black locked
        /// silhouette to white and makes it the active pet.
        /// </summary>
        IEnumerator EffectSummon(int petID)
        {
            listVisualPetInfo[petID].fxSummon.Play();
            yield return new WaitForSeconds(0.5f);

            listVisualPetInfo[petID].skeletonGraphic.color = Color.white;
            SelectMainPet(petID);
        }
        /// <summary>
        /// Waits one fixed update, then fills one pet per fixed update; with six pets, the last is
        /// filled after the seventh wait.
        /// </summary>
        IEnumerator ShowPetInfo()
        {
            yield return new WaitForFixedUpdate();

            for (int i = 0; i < listVisualPetInfo.Count; i++)
            {
                ShowSpecificPetInfo(i);
                yield return new WaitForFixedUpdate();
            }
        }
        void ShowSpecificPetInfo(int petID)
        {
            // Loads from the Resources path "Manual Pet Data/Pet N", where N is the pet ID.
            listVisualPetInfo[petID].manualPetData = Resources.Load("Manual Pet Data/Pet " + petID) as ManualPetData;
            listVisualPetInfo[petID].name.text = listVisualPetInfo[petID].manualPetData.PetName;
            PetData petData = GameInit.Instance.GameDataManager.GetPetData(petID);
            // Shows level as current over maximum, for example "3/10".
            listVisualPetInfo[petID].level.text = string.Format("{0}/{1}", petData.Level, listVisualPetInfo[petID].manualPetData.MaxLevelPet);

            listVisualPetInfo[petID].buttonSelect.SetActive(petData.Available);
            listVisualPetInfo[petID].buttonSummon.SetActive(!petData.Available);

            //Tiep tuc show gia pet
            if (petData.Available == false)
            {
                listVisualPetInfo[petID].skeletonGraphic.color = Color.black;
                PresentMaterialAsset(petID);
            }
            else
            {
                listVisualPetInfo[petID].skeletonGraphic.color = Color.white;
            }
        }
        
        /// <summary>
        /// Gives the same look as an unlocked pet without touching saved data, for callers that
        /// have already unlocked the pet elsewhere.
        /// </summary>
        public void PresentUnlockStatusFromDetail(int petID)
        {
            listVisualPetInfo[petID].buttonSelect.SetActive(true);
            listVisualPetInfo[petID].buttonSummon.SetActive(false);
            listVisualPetInfo[petID].skeletonGraphic.color = Color.white;
        }
        
        /// <summary>
        /// Called with the canvas being switched to. If it is this canvas and not yet showing, the
        /// method named by HashAnim.showCanvas is invoked after 0.3 seconds. If another canvas is
        /// chosen while this one shows, this canvas hides. isShowing keeps repeated calls from
        /// showing or hiding twice.
        /// </summary>
        protected override void InvokeCanvasCallback(EMenuCanvas canvas)
        {
            if (canvas == thisCanvas)
            {
                if (!isShowing)
                {
                    isShowing = true;
                    Invoke(HashAnim.showCanvas, 0.3f);
                }
            }
            else
            {
                if (isShowing)
                {
                    HideCanvas();
                    isShowing = false;
                    // Collects only generation 0 after hiding.
                    System.GC.Collect(0);
                }
            }
        }

        /* Function dealing with material */

        //Kiem tra su du tien hay khong
        bool CheckForConsumeMaterial(int petID ,int consume)
        {
            //Pet 0 tra bang gold
            switch (petID) {
            // Decides whether the player can pay consume for petID. Pet 0 asks the asset store
            // about gold. Pets 1 to 5 compare against the matching material count, and on a
            // shortage start flashing that price text. For example, a price of 10 with 7
            // headstones gives false and a flash, while 10 of 10 passes. Other IDs reach the final
            // false.
            case 0:
                if (GameInit.Instance.GameDataManager.PlayerInGameAsset.IsAssetAvailable(AssetId.GOLD_ID, consume, true) == false) {
                        return false;
                    } else {
                        return true;
                    }
            //Pet tra bang headstone
            case 1:
                if (consume <= GameInit.Instance.GameDataManager.PlayerInGameAsset.HeadstoneMaterial)
                    {
                        return true;
                    }
                    else
                    {
                        StartCoroutine(DoMaterialPriceCoroutine(petID));
                        return false;
                    }
                //Pet tra bang dog bone
                case 2:
                if (consume <= GameInit.Instance.GameDataManager.PlayerInGameAsset.DogBoneMaterial)
                {
                    return true;
                }
                    else
                    {
                        StartCoroutine(DoMaterialPriceCoroutine(petID));
                        return false;
                    }
                //Pet tra bang hot dog
                case 3:
                if (consume <= GameInit.Instance.GameDataManager.PlayerInGameAsset.HotdogMaterial)
                {
                    return true;
                }
                    else
                    {
                        StartCoroutine(DoMaterialPriceCoroutine(petID));
                        return false;
                    }
                //Pet tra bang fire tail
                case 4:
                if (consume <= GameInit.Instance.GameDataManager.PlayerInGameAsset.FireTailMaterial)
                {
                    return true;
                }
                    else
                    {
                        StartCoroutine(DoMaterialPriceCoroutine(petID));
                        return false;
                    }
                //Pet tra bang  ICE Stone
                case 5:
                if (consume <= GameInit.Instance.GameDataManager.PlayerInGameAsset.IceStoneMaterial)
                {
                    return true;
                }
                    else
                    {
                        StartCoroutine(DoMaterialPriceCoroutine(petID));
                        return false;
                    }             
                default: break;
            }
            return false;
        }
        /// <summary>
        /// Flashes the price text of petID's material pink and white three times, 0.08 seconds per
        /// half-cycle, about 0.48 seconds in all, and always ends white. Pet 0 pays in gold and has
        /// no material text to flash.
        /// </summary>
        IEnumerator DoMaterialPriceCoroutine(int petID)
        {
            Color pink = new Color(1.0f, 0.3f, 0.3f, 1.0f);

            switch (petID) {
            case 0:
                break;

            case 1:
                for (int i = 0; i < 3; i++)
                    {
                    textHeadstonePrice.color = pink;
                        yield return new WaitForSeconds(0.08f);
                    textHeadstonePrice.color = Color.white;
                        yield return new WaitForSeconds(0.08f);
                    }
                break;
            case 2:
                for (int i = 0; i < 3; i++)
                {
                    textDogBonePrice.color = pink;
                    yield return new WaitForSeconds(0.08f);
                    textDogBonePrice.color = Color.white;
                    yield return new WaitForSeconds(0.08f);
                }
                break;
            case 3:
                for (int i = 0; i < 3; i++)
                {
                    textHotdogPrice.color = pink;
                    yield return new WaitForSeconds(0.08f);
                    textHotdogPrice.color = Color.white;
                    yield return new WaitForSeconds(0.08f);
                }
                break;
            case 4:
                for (int i = 0; i < 3; i++)
                {
                    textFireTailPrice.color = pink;
                    yield return new WaitForSeconds(0.08f);
                    textFireTailPrice.color = Color.white;
                    yield return new WaitForSeconds(0.08f);
                }
                break;
            case 5:
                for (int i = 0; i < 3; i++)
                {
                    textIceStonePrice.color = pink;
                    yield return new WaitForSeconds(0.08f);
                    textIceStonePrice.color = Color.white;
                    yield return new WaitForSeconds(0.08f);
                }
                break;            
            }
        }
        /// <summary>
        /// count is signed: SummonAPet passes minus the price to spend it. Gold goes through
        /// ModifyAsset while materials change their fields directly. The price label is refreshed
        /// afterwards so it shows the new amount.
        /// </summary>
        void ModifyMaterialData(int petID, int count)
        {
            switch (petID) {
            case 0: GameInit.Instance.GameDataManager.PlayerInGameAsset.ModifyAsset(AssetId.GOLD_ID, count, true); break;
            case 1: GameInit.Instance.GameDataManager.PlayerInGameAsset.HeadstoneMaterial += count; break;
            case 2: GameInit.Instance.GameDataManager.PlayerInGameAsset.DogBoneMaterial += count; break;
            case 3: GameInit.Instance.GameDataManager.PlayerInGameAsset.HotdogMaterial += count; break;
            case 4: GameInit.Instance.GameDataManager.PlayerInGameAsset.FireTailMaterial += count; break;
            case 5: GameInit.Instance.GameDataManager.PlayerInGameAsset.IceStoneMaterial += count; break;
            }

            PresentMaterialAsset(petID);
        }
        /// <summary>
        /// Pet 0 shows just its gold price in its own entry's text. Pets 1 to 5 show owned over
        /// price in the shared material label, for example "7/10". It reads manualPetData, so it
        /// needs that pet's data to be loaded first.
        /// </summary>
        public void PresentMaterialAsset(int petID)
        {
            switch (petID) {
            case 0:
                    listVisualPetInfo[petID].textSummonPrice.text = listVisualPetInfo[petID].manualPetData.SummonPrice.ToString();
                    break;
            case 1:
                    textHeadstonePrice.text = string.Format("{0}/{1}", GameInit.Instance.GameDataManager.PlayerInGameAsset.HeadstoneMaterial, listVisualPetInfo[petID].manualPetData.SummonPrice);
                    break;
            case 2:
                    textDogBonePrice.text = string.Format("{0}/{1}", GameInit.Instance.GameDataManager.PlayerInGameAsset.DogBoneMaterial, listVisualPetInfo[petID].manualPetData.SummonPrice);
                    break;
            case 3:
                    textHotdogPrice.text = string.Format("{0}/{1}", GameInit.Instance.GameDataManager.PlayerInGameAsset.HotdogMaterial, listVisualPetInfo[petID].manualPetData.SummonPrice);
                    break;
            case 4:
                    textFireTailPrice.text = string.Format("{0}/{1}", GameInit.Instance.GameDataManager.PlayerInGameAsset.FireTailMaterial, listVisualPetInfo[petID].manualPetData.SummonPrice);
                    break;
            case 5:
                    textIceStonePrice.text = string.Format("{0}/{1}", GameInit.Instance.GameDataManager.PlayerInGameAsset.IceStoneMaterial, listVisualPetInfo[petID].manualPetData.SummonPrice);
                    break;
            }
        }
        /// <summary>
        /// Refreshes all five owned-material counts at once, for example "x7".
        /// </summary>
        public void PresentMaterialValue()
        {
            PlayerInGameAsset playerInGameAsset = GameInit.Instance.GameDataManager.PlayerInGameAsset;
            textHeadstoneValue.text = string.Format("x{0}", playerInGameAsset.HeadstoneMaterial);
            textDogBoneValue.text = string.Format("x{0}", playerInGameAsset.DogBoneMaterial);
            textHotdogValue.text = string.Format("x{0}", playerInGameAsset.HotdogMaterial);
            textFireTailValue.text = string.Format("x{0}", playerInGameAsset.FireTailMaterial);
            textIceStoneValue.text = string.Format("x{0}", playerInGameAsset.IceStoneMaterial);
        }
        /// <summary>
        /// Runs once from Start, so rate changes made later at runtime are not shown until this is
        /// called again.
        /// </summary>
        void ShowExchangeRate()
        {
            textHeadstoneExchange.text = headstoneExchangeRate.ToString();
            textDogBoneExchange.text = dogBoneExchangeRate.ToString();
            textHotdogExchange.text = hotDogExchangeRate.ToString();
            textFireTailExchange.text = fireTailExchangeRate.ToString();
            textIceStoneExchange.text = iceStoneExchangeRate.ToString();
        }
        /// <summary>
        /// Buys one unit of material 1 to 5 with stamina; ID 2 costs dogBoneExchangeRate (5 by
        /// default) and adds one dog bone. Any other ID leaves the price at 0, so the check and the
        /// charge use zero and no material is added.
        /// </summary>
        public void ExchangeMaterial(int materialID)
        {
            int price = 0;
            switch(materialID)
            {
                case 1: price = headstoneExchangeRate; break;
                case 2: price = dogBoneExchangeRate; break;
                case 3: price =  hotDogExchangeRate; break;
                case 4: price = fireTailExchangeRate; break;
                case 5: price = iceStoneExchangeRate; break;
            }
            if (GameInit.Instance.GameDataManager.PlayerInGameAsset.IsAssetAvailable(AssetId.STAMINA_ID, price, true) == false)
            {
                SoundManager.Instance.MakeSFXUISound(SoundDefine.SFX_ERROR);
                return;
            }
            // Stamina is charged only after the check passes, and before the material is added.
            GameInit.Instance.GameDataManager.PlayerInGameAsset.ModifyAsset(AssetId.STAMINA_ID, -price, true);
            SoundManager.Instance.MakeSFXUISound(SoundDefine.SFX_BUYING);

            switch(materialID)
            {
                case 1: GameInit.Instance.GameDataManager.PlayerInGameAsset.HeadstoneMaterial++; break;
                case 2: GameInit.Instance.GameDataManager.PlayerInGameAsset.DogBoneMaterial++; break;
                case 3: GameInit.Instance.GameDataManager.PlayerInGameAsset.HotdogMaterial++; break;
                case 4: GameInit.Instance.GameDataManager.PlayerInGameAsset.FireTailMaterial++; break;
                case 5: GameInit.Instance.GameDataManager.PlayerInGameAsset.IceStoneMaterial++; break;
            }
            PresentMaterialValue();
            // Passes the material ID as a pet ID, because material N is what pet N costs, so the
            // matching price label updates.
            PresentMaterialAsset(materialID);
        }
        /// <summary>
        /// Adds value, which may be negative, to one material. It then refreshes the price label of
        /// the pet paid in that material, found by casting the matching EPetName. The "x{count}"
        /// labels are not refreshed here.
        /// </summary>
        public void ModifySpecificMaterialAsset(EPetMaterial material, int value)
        {
            switch(material)
            {
                case EPetMaterial.HEADSTONE:
                    GameInit.Instance.GameDataManager.PlayerInGameAsset.HeadstoneMaterial += value;
                    PresentMaterialAsset((int)EPetName.HEADSTONE);
                    break;
                case EPetMaterial.DOGBONE:
                    GameInit.Instance.GameDataManager.PlayerInGameAsset.DogBoneMaterial += value;
                    PresentMaterialAsset((int)EPetName.DOG);
                    break;
                case EPetMaterial.HOTDOG:
                    GameInit.Instance.GameDataManager.PlayerInGameAsset.HotdogMaterial += value;
                    PresentMaterialAsset((int)EPetName.HOTDOG);
                    break;
                case EPetMaterial.FIRETAIL:
                    GameInit.Instance.GameDataManager.PlayerInGameAsset.FireTailMaterial += value;
                    PresentMaterialAsset((int)EPetName.FIRETAIL);
                    break;
                case EPetMaterial.ICESTONE:
                    GameInit.Instance.GameDataManager.PlayerInGameAsset.IceStoneMaterial += value;
                    PresentMaterialAsset((int)EPetName.ICESTONE);
                    break;

            }
        }
    }
}

/*
 * Runs Android in-app billing for coin packs, stamina packs and hero unlocks, keeping all state in
 * static fields so one setup serves every instance. Awake calls Init, which registers the product
 * IDs, subscribes callbacks and connects. The connect callback asks for product details, and their
 * arrival runs UpdateStoreData and only then sets IsInitialized, which gates PurchaseItem. Coin
 * and stamina purchases are consumed at once and credited to BinaryDataManager only when the
 * consume callback arrives, while hero purchases set a character's Available flag directly.
 */
using System.Collections.Generic;
using UnityEngine;

public class InAppPurchaseManager : MonoBehaviour
{
    /// <summary>
    /// Listeners receive the SKU just handled. For a coin or stamina pack it fires twice: once
    /// after the purchase and again after the consume that grants the goods.
    /// </summary>
    public delegate void DonePurchase(string item);
    public static event DonePurchase doneInAppPurchase;
    
    #region android
    //inapp id
    public const string PACKGOLD1 = "com.pelvetro.stickmanrevenge.coinpack1";
    /// <summary>
    /// PACKGOLD1 to PACKGOLD7 are consumable coin packs. Each is sent to consume right after
    /// purchase and credited only when that consume succeeds.
    /// </summary>
    public const string PACKGOLD2 = "com.pelvetro.stickmanrevenge.coinpack2";
    public const string PACKGOLD3 = "com.pelvetro.stickmanrevenge.coinpack3";
    public const string PACKGOLD4 = "com.pelvetro.stickmanrevenge.coinpack4";
    public const string PACKGOLD5 = "com.pelvetro.stickmanrevenge.coinpack5";
    public const string PACKGOLD6 = "com.pelvetro.stickmanrevenge.coinpack6";
    public const string PACKGOLD7 = "com.pelvetro.stickmanrevenge.coinpack7";
    
    /// <summary>
    /// Stamina packs follow the same purchase, then consume, then credit path as coin packs.
    /// </summary>
    public const string PACKSTAMINA1 = "com.pelvetro.stickmanrevenge.staminapack1";
    public const string PACKSTAMINA2 = "com.pelvetro.stickmanrevenge.staminapack2";
    public const string PACKSTAMINA3 = "com.pelvetro.stickmanrevenge.staminapack3";
    
    /// <summary>
    /// Hero unlocks are never consumed, so the store keeps reporting them as owned and
    /// UpdateStoreData can re-unlock them on a later start. CHARACTER3 and CHARACTER3SALE unlock
    /// the same character.
    /// </summary>
    public const string CHARACTER3 = "com.pelvetro.stickmanrevenge.hero3";
    public const string CHARACTER3SALE = "com.pelvetro.stickmanrevenge.hero3.sale";
    public const string CHARACTER4 = "com.pelvetro.stickmanrevenge.hero4";
    public const string CHARACTER5 = "com.pelvetro.stickmanrevenge.hero5";
    public const string CHARACTER6 = "com.pelvetro.stickmanrevenge.hero6";
    
    /// <summary>
    /// Becomes true only after product details were retrieved successfully. Until then PurchaseItem
    /// and PurchaseCharacter do nothing.
    /// </summary>
    private static bool IsInitialized = false;
    /// <summary>
    /// Static guard so the billing callbacks are subscribed only once, even if several instances
    /// wake or the scene reloads. Without it each handler would run once per subscription and grant
    /// goods more than once.
    /// </summary>
    private static bool ListnersAdded = false;

    private static Dictionary<string, int> id2StackMap;
    private static Dictionary<string, int> id2StaminaMap;
    #endregion
    
    /// <summary>
    /// Every instance calls Init, but only the first call does any work.
    /// </summary>
    private void Awake()
    {
        Init();
    }

    #region android
    /// <summary>
    /// Products are registered and handlers subscribed before Connect is called, so the
    /// setup-finished handler is in place when billing reports back.
    /// </summary>
    public static void Init()
    {
        if(ListnersAdded)
        {
            return;
        }
        AndroidInAppPurchaseManager.Client.AddProduct(PACKSTAMINA1);
        AndroidInAppPurchaseManager.Client.AddProduct(PACKSTAMINA2);
        AndroidInAppPurchaseManager.Client.AddProduct(PACKSTAMINA3);
		AndroidInAppPurchaseManager.Client.AddProduct(PACKGOLD1);
		AndroidInAppPurchaseManager.Client.AddProduct(PACKGOLD2);
		AndroidInAppPurchaseManager.Client.AddProduct(PACKGOLD3);
		AndroidInAppPurchaseManager.Client.AddProduct(PACKGOLD4);
		AndroidInAppPurchaseManager.Client.AddProduct(PACKGOLD5);
		AndroidInAppPurchaseManager.Client.AddProduct(PACKGOLD6);
        AndroidInAppPurchaseManager.Client.AddProduct(PACKGOLD7);

        AndroidInAppPurchaseManager.Client.AddProduct(CHARACTER3);
        AndroidInAppPurchaseManager.Client.AddProduct(CHARACTER3SALE);
		AndroidInAppPurchaseManager.Client.AddProduct(CHARACTER4);
		AndroidInAppPurchaseManager.Client.AddProduct(CHARACTER5);
        
        // These two subscriptions are never removed, so purchase and consume results keep flowing
        // to this class for the rest of the session.
        AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
		AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
		AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
		AndroidInAppPurchaseManager.Client.Connect();
        
        // Set right after the connect call, so a later Init will not reconnect even if billing
        // setup reported failure.
        ListnersAdded = true;
    }

    /// <summary>
    /// Read-only view of IsInitialized for other classes that need to know whether the store is
    /// usable.
    /// </summary>
    public static bool isInited
    {
        get
        {
            return IsInitialized;
        }
    }

	static void purchase(string SKU){
		AndroidInAppPurchaseManager.Client.Purchase(SKU);
	}
	static void consume(string SKU){
		AndroidInAppPurchaseManager.Client.Consume(SKU);
	}
	
	/// <summary>
	/// Handles a successful purchase. Coin and stamina SKUs are only sent to consume here, and
	/// their goods arrive later in OnProcessingConsumeProduct. Hero SKUs unlock immediately. The
	/// event is raised for any SKU, including one that matches no case.
	/// </summary>
	static void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase)
	{
		switch (purchase.SKU)
		{
			case InAppPurchaseManager.PACKGOLD1:
				consume(InAppPurchaseManager.PACKGOLD1);
				break;
			case InAppPurchaseManager.PACKGOLD2:
				consume(InAppPurchaseManager.PACKGOLD2);
				break;
			case InAppPurchaseManager.PACKGOLD3:
				consume(InAppPurchaseManager.PACKGOLD3);
				break;
			case InAppPurchaseManager.PACKGOLD4:
				consume(InAppPurchaseManager.PACKGOLD4);
				break;
			case InAppPurchaseManager.PACKGOLD5:
				consume(InAppPurchaseManager.PACKGOLD5);
				break;
			case InAppPurchaseManager.PACKGOLD6:
				consume(InAppPurchaseManager.PACKGOLD6);
				break;
			case InAppPurchaseManager.PACKGOLD7:
				consume(InAppPurchaseManager.PACKGOLD7);
				break;

			case InAppPurchaseManager.PACKSTAMINA1:
				consume(InAppPurchaseManager.PACKSTAMINA1);
				break;
			case InAppPurchaseManager.PACKSTAMINA2:
				consume(InAppPurchaseManager.PACKSTAMINA2);
				break;
			case InAppPurchaseManager.PACKSTAMINA3:
				consume(InAppPurchaseManager.PACKSTAMINA3);
				break;


			// Store hero numbers sit one above the data slot: CHARACTER3 unlocks Character2Data,
			// CHARACTER4 unlocks Character3Data, and so on.
			case InAppPurchaseManager.CHARACTER3:
			case InAppPurchaseManager.CHARACTER3SALE:
			    BinaryDataManager.Instance.Character2Data.Available = true;
				break;
		    case InAppPurchaseManager.CHARACTER4:
                BinaryDataManager.Instance.Character3Data.Available = true;
                break;
		    case InAppPurchaseManager.CHARACTER5:
		        BinaryDataManager.Instance.Character4Data.Available = true;
		        break;
		    case InAppPurchaseManager.CHARACTER6:
		        BinaryDataManager.Instance.Character5Data.Available = true;
		        break;

		}
	    if (doneInAppPurchase != null)
	    {
	        doneInAppPurchase.Invoke(purchase.SKU);
	    }
    }
	
	/// <summary>
	/// Credits the goods of a consumed pack. For example, a consumed PACKGOLD3 adds 30000 gold, and
	/// PACKGOLD7 adds 400000 gold plus 100 stamina. Hero SKUs grant nothing here because they were
	/// unlocked at purchase, but the event still fires.
	/// </summary>
	static void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase)
	{
		switch (purchase.SKU)
		{
			case InAppPurchaseManager.PACKGOLD1:
				BinaryDataManager.Instance.PlayerInGameAsset.ModifyGold(5000);
				break;
			case InAppPurchaseManager.PACKGOLD2:
				BinaryDataManager.Instance.PlayerInGameAsset.ModifyGold(12000);
				break;
			case InAppPurchaseManager.PACKGOLD3:
				BinaryDataManager.Instance.PlayerInGameAsset.ModifyGold(30000);
				break;
			case InAppPurchaseManager.PACKGOLD4:
				BinaryDataManager.Instance.PlayerInGameAsset.ModifyGold(70000);
				break;
			case InAppPurchaseManager.PACKGOLD5:
				BinaryDataManager.Instance.PlayerInGameAsset.ModifyGold(150000);
				break;
			case InAppPurchaseManager.PACKGOLD6:
				BinaryDataManager.Instance.PlayerInGameAsset.ModifyGold(400000);
				break;
			case InAppPurchaseManager.PACKGOLD7:
				BinaryDataManager.Instance.PlayerInGameAsset.ModifyGold(400000);
				BinaryDataManager.Instance.PlayerInGameAsset.ModifyStamina(100);
			    break;


			// Stamina packs add 20, 120 or 250 stamina respectively.
			case InAppPurchaseManager.PACKSTAMINA1:
				BinaryDataManager.Instance.PlayerInGameAsset.ModifyStamina(20);
				break;
			case InAppPurchaseManager.PACKSTAMINA2:
				BinaryDataManager.Instance.PlayerInGameAsset.ModifyStamina(120);
				break;
			case InAppPurchaseManager.PACKSTAMINA3:
				BinaryDataManager.Instance.PlayerInGameAsset.ModifyStamina(250);
				break;

			case InAppPurchaseManager.CHARACTER3:
			case InAppPurchaseManager.CHARACTER3SALE:
			case InAppPurchaseManager.CHARACTER4:
			case InAppPurchaseManager.CHARACTER5:
			case InAppPurchaseManager.CHARACTER6:
				break;

		}
	    if (doneInAppPurchase != null)
	    {
	        doneInAppPurchase.Invoke(purchase.SKU);
	    }
	}
	
	/// <summary>
	/// Unsuccessful results are dropped, so listeners get no event for a cancelled or failed
	/// purchase.
	/// </summary>
	static void OnProductPurchased(BillingResult result) {
		if(result.IsSuccess) {
			OnProcessingPurchasedProduct(result.Purchase);
		} else {
		}
	}
	
	/// <summary>
	/// Only a successful consume grants goods. A failed one leaves the pack owned in the store,
	/// where UpdateStoreData finds it and requests a consume again on the next successful setup.
	/// </summary>
	static void OnProductConsumed(BillingResult result) {
		if(result.IsSuccess) {
			OnProcessingConsumeProduct(result.Purchase);
		} else {
		}
	}
	
	/// <summary>
	/// Unsubscribes itself first so it runs once per subscription. On success it requests product
	/// details, which completes setup. On failure setup ends here and IsInitialized stays false.
	/// </summary>
	static void OnBillingConnected(BillingResult result) {
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
		if(result.IsSuccess) {
			AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
		} else {
		}
	}

	/// <summary>
	/// Also unsubscribes itself. Leftover items are reconciled before IsInitialized is set, so
	/// those consume requests go out before any new purchase is allowed.
	/// </summary>
	static void OnRetrieveProductsFinised(BillingResult result) {
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;
		if(result.IsSuccess) {
			UpdateStoreData();
			IsInitialized = true;
		} else {
		}
	}
	
	/// <summary>
	/// Reconciles the store inventory with saved data after setup. Any coin or stamina pack still
	/// owned, such as one whose earlier consume did not succeed, is consumed now, and the consume
	/// callback credits it.
	/// </summary>
	static void UpdateStoreData() {
		if(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(PACKGOLD1)) {
			consume(PACKGOLD1);
		}
		if(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(PACKGOLD2)) {
			consume(PACKGOLD2);
		}
		if(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(PACKGOLD3)) {
			consume(PACKGOLD3);
		}
		if(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(PACKGOLD4)) {
			consume(PACKGOLD4);
		}
		if(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(PACKGOLD5)) {
			consume(PACKGOLD5);
		}
		if(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(PACKGOLD6)) {
			consume(PACKGOLD6);
		}
		if(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(PACKGOLD7)) {
			consume(PACKGOLD7);
		}

		if(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(PACKSTAMINA1)) {
			consume(PACKSTAMINA1);
		}
		if(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(PACKSTAMINA2)) {
			consume(PACKSTAMINA2);
		}
		if(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(PACKSTAMINA3)) {
			consume(PACKSTAMINA3);
		}
		// A hero that is owned in the store but not marked Available locally gets unlocked and
		// announced. The Available check keeps an already unlocked hero from raising the event on
		// every start. Because CHARACTER3 and CHARACTER3SALE share Character2Data, owning both
		// announces only the first one.
		if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(CHARACTER3) &&
            !BinaryDataManager.Instance.Character2Data.Available)
		{
		    BinaryDataManager.Instance.Character2Data.Available = true;
            if (doneInAppPurchase != null)
            {
                doneInAppPurchase.Invoke(InAppPurchaseManager.CHARACTER3);
            }
        }
        if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(CHARACTER3SALE) &&
            !BinaryDataManager.Instance.Character2Data.Available)
		{
            BinaryDataManager.Instance.Character2Data.Available = true;
            if (doneInAppPurchase != null)
            {
                doneInAppPurchase.Invoke(InAppPurchaseManager.CHARACTER3SALE);
            }
        }
        if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(CHARACTER4) &&
            !BinaryDataManager.Instance.Character3Data.Available)
        {
            BinaryDataManager.Instance.Character3Data.Available = true;
            if (doneInAppPurchase != null)
            {
                doneInAppPurchase.Invoke(InAppPurchaseManager.CHARACTER4);
            }
        }
        if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(CHARACTER5) &&
            !BinaryDataManager.Instance.Character4Data.Available)
        {
            BinaryDataManager.Instance.Character4Data.Available = true;
            if (doneInAppPurchase != null)
            {
                doneInAppPurchase.Invoke(InAppPurchaseManager.CHARACTER5);
            }
        }
        if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(CHARACTER6) &&
            !BinaryDataManager.Instance.Character5Data.Available)
        {
            BinaryDataManager.Instance.Character5Data.Available = true;
            if (doneInAppPurchase != null)
            {
                doneInAppPurchase.Invoke(InAppPurchaseManager.CHARACTER6);
            }
        }
    }
    
    /// <summary>
    /// Does nothing until setup has finished. The result is not returned; it arrives later through
    /// OnProductPurchased and the doneInAppPurchase event.
    /// </summary>
    public void PurchaseItem(string SKU)
    {
        if (IsInitialized)
        {
            purchase(SKU);
        }
        else
        {
        }
    }
    
    /// <summary>
    /// Maps a character data index to its SKU: 2 buys CHARACTER3SALE rather than CHARACTER3, and 3
    /// to 5 buy CHARACTER4 to CHARACTER6. Any other index is ignored, and the IsInitialized check
    /// repeats the one inside PurchaseItem.
    /// </summary>
    public void PurchaseCharacter(int characterID)
    {
        if (IsInitialized)
        {
            switch (characterID)
            {
                case 2:
                    PurchaseItem(CHARACTER3SALE);
                    break;
                case 3:
                    PurchaseItem(CHARACTER4);
                    break;
                case 4:
                    PurchaseItem(CHARACTER5);
                    break;
                case 5:
                    PurchaseItem(CHARACTER6);
                    break;
            }
        }
    }
    

    public void Restore()
    {
    }

	#endregion
}

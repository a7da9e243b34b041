/*
 * Sets up Unity IAP with a fixed catalogue of product ids and starts purchases by id. It also
 * reports localized prices, restores purchases on Apple platforms, and grants in-game rewards when
 * the store confirms a purchase. The store controller and extension provider are static and are
 * filled only by the OnInitialized callback, so the public methods check IsInitialized before
 * using them. A purchase goes from BuyProductID to InitiatePurchase and comes back asynchronously
 * into ProcessPurchase on success or OnPurchaseFailed otherwise. ProcessPurchase switches on the
 * product id, changes PlayerPrefs values and other singletons (MenuControl, StaminaControl, gear
 * creation, sale inventory), and always returns Complete.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
public class IapControl : MonoBehaviour,IStoreListener
{
    /// <summary>
    /// Assigned in Awake, so if several instances exist, the last one to wake is the one kept here.
    /// </summary>
    public static IapControl Instance;
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    private static Action<bool> m_onRestoreResult;
    // Use this for initialization
    private void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        // fetching product
        if (m_StoreController==null)
        {
            // Because the controller is static, an instance created after initialization finds it
            // already set and skips registering the catalogue again.
            InitializePurchasing();
        }
    }
    public void InitializePurchasing()
    {
        // Both references are set only by OnInitialized, so this early return takes effect only
        // after that callback has run.
        if (IsInitialized())
        {
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Each id string must match a product id configured in the store and a case label in
        // ProcessPurchase; every id registered here has such a case. All are Consumable except the
        // two remove_ads ids.
        builder.AddProduct("gempack1", UnityEngine.Purchasing.ProductType.Consumable);
        builder.AddProduct("gempack2", UnityEngine.Purchasing.ProductType.Consumable);
        builder.AddProduct("gempack3", UnityEngine.Purchasing.ProductType.Consumable);
        builder.AddProduct("gempack4", UnityEngine.Purchasing.ProductType.Consumable);
        builder.AddProduct("gempack5", UnityEngine.Purchasing.ProductType.Consumable);
        builder.AddProduct("gempack6", UnityEngine.Purchasing.ProductType.Consumable);
        builder.AddProduct("gempack7", UnityEngine.Purchasing.ProductType.Consumable);
        builder.AddProduct("gempack8", UnityEngine.Purchasing.ProductType.Consumable);
         builder.AddProduct("gempack9", UnityEngine.Purchasing.ProductType.Consumable);
        builder.AddProduct("bundle1", UnityEngine.Purchasing.ProductType.Consumable);
        builder.AddProduct("bundle2", UnityEngine.Purchasing.ProductType.Consumable);
        builder.AddProduct("bundle3", UnityEngine.Purchasing.ProductType.Consumable);
        builder.AddProduct("bundle4", UnityEngine.Purchasing.ProductType.Consumable);
        builder.AddProduct("bundle5", UnityEngine.Purchasing.ProductType.Consumable);
        builder.AddProduct("bundle6", UnityEngine.Purchasing.ProductType.Consumable);
        builder.AddProduct("bundle7", UnityEngine.Purchasing.ProductType.Consumable);
        builder.AddProduct("bundle8", UnityEngine.Purchasing.ProductType.Consumable);
        builder.AddProduct("setdestroyer", UnityEngine.Purchasing.ProductType.Consumable);
        builder.AddProduct("setpurple", UnityEngine.Purchasing.ProductType.Consumable);
        builder.AddProduct("setgreen", UnityEngine.Purchasing.ProductType.Consumable);
        builder.AddProduct("setblue", UnityEngine.Purchasing.ProductType.Consumable);
        // NonConsumable means the store keeps a permanent ownership record, which is what
        // RestorePurchases can bring back. Its twin, remove_ads1, writes the same flag in
        // ProcessPurchase.
        builder.AddProduct("remove_ads", UnityEngine.Purchasing.ProductType.NonConsumable);
        builder.AddProduct("vippack1", UnityEngine.Purchasing.ProductType.Consumable);
        builder.AddProduct("vippack2", UnityEngine.Purchasing.ProductType.Consumable);
        builder.AddProduct("vippack3", UnityEngine.Purchasing.ProductType.Consumable);
        builder.AddProduct("setdestroyer1", UnityEngine.Purchasing.ProductType.Consumable);
        builder.AddProduct("setpurple1", UnityEngine.Purchasing.ProductType.Consumable);
        builder.AddProduct("setgreen1", UnityEngine.Purchasing.ProductType.Consumable);
        builder.AddProduct("setblue1", UnityEngine.Purchasing.ProductType.Consumable);
        builder.AddProduct("vippack11", UnityEngine.Purchasing.ProductType.Consumable);
        builder.AddProduct("vippack21", UnityEngine.Purchasing.ProductType.Consumable);
        builder.AddProduct("vippack31", UnityEngine.Purchasing.ProductType.Consumable);
        builder.AddProduct("remove_ads1", UnityEngine.Purchasing.ProductType.NonConsumable);
        builder.AddProduct("saleweapon1", UnityEngine.Purchasing.ProductType.Consumable);
        builder.AddProduct("saleweapon2", UnityEngine.Purchasing.ProductType.Consumable);
        builder.AddProduct("saleweapon3", UnityEngine.Purchasing.ProductType.Consumable);
        builder.AddProduct("salehelmet1", UnityEngine.Purchasing.ProductType.Consumable);
        builder.AddProduct("salehelmet2", UnityEngine.Purchasing.ProductType.Consumable);
        builder.AddProduct("salehelmet3", UnityEngine.Purchasing.ProductType.Consumable);
        
        builder.AddProduct("salearmor3", UnityEngine.Purchasing.ProductType.Consumable);
        builder.AddProduct("salearmor2", UnityEngine.Purchasing.ProductType.Consumable);
        builder.AddProduct("salearmor1", UnityEngine.Purchasing.ProductType.Consumable);
        builder.AddProduct("gemmenu", UnityEngine.Purchasing.ProductType.Consumable);



       

        // Initialization is asynchronous: the result arrives later through OnInitialized or
        // OnInitializeFailed on this object, which is passed here as the IStoreListener.
        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized()
    {
        // Stays false after OnInitializeFailed, because that callback stores nothing, so every
        // caller keeps taking its not-initialized path.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// buy product id
    /// </summary>
    /// <param name="productId"></param>
    public void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            UnityEngine.Purchasing.Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));//add a log message for debugging
                                                                                                            // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                                                                                                            // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initiailization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
        // Runs after either branch above, on the first call to this method on the device, whether
        // or not a purchase was actually started. Only the key's existence is tested; the stored
        // value 1 is never read here.
        if(!PlayerPrefs.HasKey("FirstIAP"))
        {
            PlayerPrefs.SetInt("FirstIAP", 1);
            // Sends the saved levelnv value as a string under the FirstTimeIAP user property. It
            // is sent once per device, because the FirstIAP key stays set afterwards.
            FireBaseControl.Instance.SetUserProperties("FirstTimeIAP", PlayerPrefs.GetInt("levelnv").ToString());
        }
    }
    public string getPrice(string productId)
    {
        if (IsInitialized())
        {
            UnityEngine.Purchasing.Product product = m_StoreController.products.WithID(productId);
          // Returns the store's formatted local price text for display. Callers get null instead
          // while purchasing is not initialized.
          return  product.metadata.localizedPriceString;
        }
        return null;
    }

    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            // Returns before the platform check, so nothing is attempted until OnInitialized has
            // stored the extension provider.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // Restored products arrive one by one through ProcessPurchase and are granted again
            // there. For remove_ads this just sets the same flag to 1 again. The lambda below only
            // logs whether the restore request itself succeeded.
            Debug.Log("RestorePurchases started ...");
            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result +
                    ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    //  
    // --- IStoreListener
    //
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
       
        Debug.Log("OnInitialized: PASS");
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        m_StoreController = controller;
        // Both references are needed: the controller for product lookups, prices and purchases,
        // and the extension provider for the Apple restore extension.
        m_StoreExtensionProvider = extensions;
    }


    /// <summary>
    /// Nothing is stored here, so IsInitialized stays false and a later InitializePurchasing call
    /// will attempt the whole setup again.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }
    /// <summary>
    /// Called by Unity IAP for each confirmed purchase, including products delivered by a restore.
    /// It must return a PurchaseProcessingResult to tell the store whether delivery is finished.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Read once up front and used only by the bundle cases that grant gold. PlayerPrefs gives
        // 0 when levelnv was never saved, which makes the gold grant 0.
        int level= PlayerPrefs.GetInt("levelnv");
        // Starts at 0 for every call. Only one case runs per call and adds to it in its own loop,
        // so a bundle never sees another case's total.
        float gold = 0;

        GearBase gear = new GearBase();
        GearBase[] gears;
        // Cases match exact product ids. An id with no case leaves the switch without granting
        // anything and is still returned as Complete, so the store treats it as delivered.
        switch (args.purchasedProduct.definition.id)
        {
            case "gempack1":
                // Each gem pack adds its amount to the value saved under the gem key, not to the
                // current MenuControl.Instance.Gem, and then shows the granted amount. The first
                // ShowNormalItemShop argument, 1, is the same index that pairs with gem amounts in
                // the bundle cases.
                MenuControl.Instance.Gem = PlayerPrefs.GetFloat("gem") + 200;
                MenuControl.Instance.ShowNormalItemShop(1, 200);
                break;
            case "gempack2":
                MenuControl.Instance.Gem = PlayerPrefs.GetFloat("gem") + 350;
                MenuControl.Instance.ShowNormalItemShop(1, 350);
                break;
            case "gempack3":
                MenuControl.Instance.Gem = PlayerPrefs.GetFloat("gem") + 600;
                MenuControl.Instance.ShowNormalItemShop(1, 600);
                break;
            case "gempack4":
                MenuControl.Instance.Gem = PlayerPrefs.GetFloat("gem") + 1350;
                MenuControl.Instance.ShowNormalItemShop(1, 1350);
                break;
            case "gempack5":
                MenuControl.Instance.Gem = PlayerPrefs.GetFloat("gem") + 2000;
                MenuControl.Instance.ShowNormalItemShop(1, 2000);
                break;
            case "gempack6":
                MenuControl.Instance.Gem = PlayerPrefs.GetFloat("gem") + 500;
                MenuControl.Instance.ShowNormalItemShop(1, 500);
                break;
            case "gempack7":
               
                MenuControl.Instance.Gem = PlayerPrefs.GetFloat("gem") + 850;
                MenuControl.Instance.ShowNormalItemShop(1, 850);
                break;
            case "gempack8":
                MenuControl.Instance.Gem = PlayerPrefs.GetFloat("gem") + 1700;
                MenuControl.Instance.ShowNormalItemShop(1, 1700);
                break;
            case "gempack9":
                MenuControl.Instance.Gem = PlayerPrefs.GetFloat("gem") + 3600;
                MenuControl.Instance.ShowNormalItemShop(1, 3600);
                break;
            case "bundle1":
                StaminaControl.Instance.changeStamina(600, true);
                MenuControl.Instance.Gem = PlayerPrefs.GetFloat("gem") + 800;
                for (int i = 0; i < 4; i++)
                {
                    // Sums a gold base over baseGame entries 0 to 3, each adding level*basePriceUp
                    // plus (level+1)*level^3*valuePriceUp. For example, with level 2, basePriceUp
                    // 10 and valuePriceUp 1 in every entry, each term is 2*10 + 3*8*1 = 44. So
                    // gold becomes 176, and bundle1 grants 176*5 = 880.
                    gold += level * MenuControl.Instance.baseGame[i].basePriceUp + (level + 1) * level * level * level * MenuControl.Instance.baseGame[i].valuePriceUp;
                }
                // Convert.ToInt32 rounds the scaled amount to the nearest whole number (ties to
                // even) before adding it to the saved gold. The popup below receives the unrounded
                // float.
                MenuControl.Instance.Gold = PlayerPrefs.GetFloat("gold") + Convert.ToInt32(gold*5);
                // The index and amount arrays pair by position. Across the bundle cases, index 0
                // goes with gold, 1 with gems, 2 with stamina, and 3, 4 and 5 with the attack,
                // defense and health power-ups.
                MenuControl.Instance.ShowAllNormalItem(new int[] { 0, 1,2 },
                   new float[] { gold*5, 800,600 });
                   break;
            case "bundle2":
                StaminaControl.Instance.changeStamina(400, true);
                // Power-up bundles add straight to the three counters saved in PlayerPrefs.
                // bundle6 repeats this pattern with 30 of each instead of 20, and with the same
                // 400 stamina.
                PlayerPrefs.SetInt("powerupAttack", PlayerPrefs.GetInt("powerupAttack") + 20);
                PlayerPrefs.SetInt("powerupDefense", PlayerPrefs.GetInt("powerupDefense") + 20);
                PlayerPrefs.SetInt("powerupHealths", PlayerPrefs.GetInt("powerupHealths") + 20);
                MenuControl.Instance.ShowAllNormalItem(new int[] { 2,3,4,5 },
                   new float[] { 400, 20, 20, 20});
                   break;
            case "bundle3":
                // bundle3 and bundle7 grant no stamina, and give attack and defense power-ups but
                // no health, matching the four indices they show.
                MenuControl.Instance.Gem = PlayerPrefs.GetFloat("gem") + 1350;
                for (int i = 0; i < 4; i++)
                {
                    gold += level * MenuControl.Instance.baseGame[i].basePriceUp + (level + 1) * level * level * level * MenuControl.Instance.baseGame[i].valuePriceUp;
                }
                MenuControl.Instance.Gold = PlayerPrefs.GetFloat("gold") + Convert.ToInt32(gold*25);
                PlayerPrefs.SetInt("powerupAttack", PlayerPrefs.GetInt("powerupAttack") + 40);
                PlayerPrefs.SetInt("powerupDefense", PlayerPrefs.GetInt("powerupDefense") + 40);
                MenuControl.Instance.ShowAllNormalItem(new int[] { 0, 1, 3, 4 },
                   new float[] { gold*25, 1350, 40, 40});
                   break;
            case "bundle4":
                StaminaControl.Instance.changeStamina(800, true);
                MenuControl.Instance.Gem = PlayerPrefs.GetFloat("gem") + 2000;
                for (int i = 0; i < 4; i++)
                {
                    gold += level * MenuControl.Instance.baseGame[i].basePriceUp + (level + 1) * level * level * level * MenuControl.Instance.baseGame[i].valuePriceUp;
                }
                MenuControl.Instance.Gold = PlayerPrefs.GetFloat("gold") + Convert.ToInt32(gold*35);
                MenuControl.Instance.ShowAllNormalItem(new int[] {0,1, 2 },
                   new float[] { gold*35, 2000,800 });
                   break;
            case "bundle5":
                StaminaControl.Instance.changeStamina(600, true);
                // Identical to bundle1 except for 1200 gems instead of 800.
                MenuControl.Instance.Gem = PlayerPrefs.GetFloat("gem") + 1200; 
                for (int i = 0; i < 4; i++)
                {
                    gold += level * MenuControl.Instance.baseGame[i].basePriceUp + (level + 1) * level * level * level * MenuControl.Instance.baseGame[i].valuePriceUp;
                }
                MenuControl.Instance.Gold = PlayerPrefs.GetFloat("gold") + Convert.ToInt32(gold*5);
                MenuControl.Instance.ShowAllNormalItem(new int[] { 0, 1, 2 },
                   new float[] { gold*5, 1200, 600 });
                  break;
            case "bundle6":
                StaminaControl.Instance.changeStamina(400, true);
                PlayerPrefs.SetInt("powerupAttack", PlayerPrefs.GetInt("powerupAttack") + 30);
                PlayerPrefs.SetInt("powerupDefense", PlayerPrefs.GetInt("powerupDefense") + 30);
                PlayerPrefs.SetInt("powerupHealths", PlayerPrefs.GetInt("powerupHealths") + 30);
                MenuControl.Instance.ShowAllNormalItem(new int[] { 2, 3, 4, 5 },
                   new float[] { 400, 30, 30, 30 });
                   break;
            case "bundle7":
                // Identical to bundle3 except for 3000 gems instead of 1350.
                MenuControl.Instance.Gem = PlayerPrefs.GetFloat("gem") + 3000;
                for (int i = 0; i < 4; i++)
                {
                    gold += level * MenuControl.Instance.baseGame[i].basePriceUp + (level + 1) * level * level * level * MenuControl.Instance.baseGame[i].valuePriceUp;
                }
                MenuControl.Instance.Gold = PlayerPrefs.GetFloat("gold") + Convert.ToInt32(gold*25);
                PlayerPrefs.SetInt("powerupAttack", PlayerPrefs.GetInt("powerupAttack") + 40);
                PlayerPrefs.SetInt("powerupDefense", PlayerPrefs.GetInt("powerupDefense") + 40);
                MenuControl.Instance.ShowAllNormalItem(new int[] { 0, 1, 3, 4 },
                   new float[] { gold*25, 3000, 40, 40 });
                   break;
            case "bundle8":
                StaminaControl.Instance.changeStamina(800, true);
                // Identical to bundle4 except for 5000 gems instead of 2000.
                MenuControl.Instance.Gem = PlayerPrefs.GetFloat("gem") + 5000;
                for (int i = 0; i < 4; i++)
                {
                    gold += level * MenuControl.Instance.baseGame[i].basePriceUp + (level + 1) * level * level * level * MenuControl.Instance.baseGame[i].valuePriceUp;
                }
                MenuControl.Instance.Gold = PlayerPrefs.GetFloat("gold") + Convert.ToInt32(gold*35);
                MenuControl.Instance.ShowAllNormalItem(new int[] { 0,1, 2 },
                   new float[] { gold*35, 5000, 800 });
                   break;
            case "setdestroyer":
                // Each set builds four gears. The loop index 0 to 3 is the second CreateGear
                // argument, the first argument is fixed per set (11 here, then 14, 13 and 12) and
                // the third is 101. Each gear is added as soon as it is created, then all four are
                // shown with a count of 1 each.
                gears = new GearBase[4];
                for (int i = 0; i < 4; i++)
                {
                    gears[i] = CreateGearControl.Instance.CreateGear(11, i, 101);
                    AddGearControl.AddGear(gears[i]);
                }
                MenuControl.Instance.ShowAllInventory(gears, new float[] { 1,1,1,1 });
                break;
            case "setpurple":
                gears = new GearBase[4];
                for (int i = 0; i < 4; i++)
                {
                    gears[i] = CreateGearControl.Instance.CreateGear(14, i, 101);
                    AddGearControl.AddGear(gears[i]);
                }
                MenuControl.Instance.ShowAllInventory(gears, new float[] { 1, 1, 1, 1 });
                break;
            case "setgreen":
                gears = new GearBase[4];
                for (int i = 0; i < 4; i++)
                {
                    gears[i] = CreateGearControl.Instance.CreateGear(13, i, 101);
                    AddGearControl.AddGear(gears[i]);
                }
                MenuControl.Instance.ShowAllInventory(gears, new float[] { 1, 1, 1, 1 });
                break;
            case "setblue":
                gears = new GearBase[4];
                for (int i = 0; i < 4; i++)
                {
                    gears[i] = CreateGearControl.Instance.CreateGear(12, i, 101);
                    AddGearControl.AddGear(gears[i]);
                }
                MenuControl.Instance.ShowAllInventory(gears, new float[] { 1, 1, 1, 1 });
                break;
            case "remove_ads":
                       // Only stores the flag with value 1; this case shows no popup.
                       PlayerPrefs.SetInt("remove_ads", 1);
                break;
            case "vippack1":
                // VIP packs hand their whole grant to MenuControl. vippack11, vippack21 and
                // vippack31 call these same three methods.
                MenuControl.Instance.EndIapVip1();
                break;
            case "vippack2":
                MenuControl.Instance.EndIapVip2();
                break;
            case "vippack3":
                MenuControl.Instance.EndIapVip3();
                break;
            case "saleweapon1":
                // Sale items create and add one gear each, then show it through the sale inventory
                // instead of MenuControl. Across the ids, the first CreateGear argument steps 0,
                // 4, 8 for variants 1, 2, 3. The second argument is 0 for weapons, 1 for helmets
                // and 2 for armor, and the third is always 101.
                gear =  CreateGearControl.Instance.CreateGear(0, 0, 101);
                AddGearControl.AddGear(gear);
                 SaleInventoryIngame.Instance.showInventory(gear, 1);
                break;
            case "saleweapon2":
                gear =  CreateGearControl.Instance.CreateGear(4, 0, 101);
                AddGearControl.AddGear(gear);
                 SaleInventoryIngame.Instance.showInventory(gear, 1);
                break;
            case "saleweapon3":
                gear =  CreateGearControl.Instance.CreateGear(8, 0, 101);
                AddGearControl.AddGear(gear);
                 SaleInventoryIngame.Instance.showInventory(gear, 1);
                break;
            case "salehelmet1":
                gear =  CreateGearControl.Instance.CreateGear(0, 1, 101);
                AddGearControl.AddGear(gear);
                 SaleInventoryIngame.Instance.showInventory(gear, 1);
                break;
            case "salehelmet2":
                gear =  CreateGearControl.Instance.CreateGear(4, 1, 101);
                AddGearControl.AddGear(gear);
                 SaleInventoryIngame.Instance.showInventory(gear, 1);
                break;
            case "salehelmet3":
                gear =  CreateGearControl.Instance.CreateGear(8, 1, 101);
                AddGearControl.AddGear(gear);
                 SaleInventoryIngame.Instance.showInventory(gear, 1);
                break;
            case "salearmor1":
                gear =  CreateGearControl.Instance.CreateGear(0, 2, 101);
                AddGearControl.AddGear(gear);
                 SaleInventoryIngame.Instance.showInventory(gear, 1);
                break;
            case "salearmor2":
                gear =  CreateGearControl.Instance.CreateGear(4, 2, 101);
                AddGearControl.AddGear(gear);
                 SaleInventoryIngame.Instance.showInventory(gear, 1);
                break;
            case "salearmor3":
                gear =  CreateGearControl.Instance.CreateGear(8, 2, 101);
                AddGearControl.AddGear(gear);
                 SaleInventoryIngame.Instance.showInventory(gear, 1);
                break;
            case "gemmenu":
                // The whole grant for this id is done inside MenuControl.EndSaleGem1.
                MenuControl.Instance.EndSaleGem1();
                
                break;

            case "setdestroyer1":
                 // The ids ending in 1 repeat the earlier cases exactly. Each set*1 builds the
                 // same four gears as the set it copies.
                 gears = new GearBase[4];
                for (int i = 0; i < 4; i++)
                {
                    gears[i] = CreateGearControl.Instance.CreateGear(11, i, 101);
                    AddGearControl.AddGear(gears[i]);
                }
                MenuControl.Instance.ShowAllInventory(gears, new float[] { 1,1,1,1 });
                break;
            case "setpurple1":
                gears = new GearBase[4];
                for (int i = 0; i < 4; i++)
                {
                    gears[i] = CreateGearControl.Instance.CreateGear(14, i, 101);
                    AddGearControl.AddGear(gears[i]);
                }
                MenuControl.Instance.ShowAllInventory(gears, new float[] { 1, 1, 1, 1 });
                break;
            case "setgreen1":
                gears = new GearBase[4];
                for (int i = 0; i < 4; i++)
                {
                    gears[i] = CreateGearControl.Instance.CreateGear(13, i, 101);
                    AddGearControl.AddGear(gears[i]);
                }
                MenuControl.Instance.ShowAllInventory(gears, new float[] { 1, 1, 1, 1 });
                break;
            case "setblue1":
                gears = new GearBase[4];
                for (int i = 0; i < 4; i++)
                {
                    gears[i] = CreateGearControl.Instance.CreateGear(12, i, 101);
                    AddGearControl.AddGear(gears[i]);
                }
                MenuControl.Instance.ShowAllInventory(gears, new float[] { 1, 1, 1, 1 });
                break;
            case "vippack11":
                MenuControl.Instance.EndIapVip1();
                break;
            case "vippack21":
                MenuControl.Instance.EndIapVip2();
                break;
            case "vippack31":
                MenuControl.Instance.EndIapVip3();
                break;
            case "remove_ads1":
                // Writes the same remove_ads key as the remove_ads case, so owning either product
                // sets one shared flag.
                PlayerPrefs.SetInt("remove_ads", 1);
                break;


        }
        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Is useful when saving purchased products to the cloud, 
        // and when that save is delayed.
        return PurchaseProcessingResult.Complete;
    }

/// <summary>
/// Only logs, using the store-specific id rather than the catalogue id. Nothing is granted or
/// reverted here.
/// </summary>
public void OnPurchaseFailed(UnityEngine.Purchasing.Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }
}

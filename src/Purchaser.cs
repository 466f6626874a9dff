/*
 * Sells and grants in-app products through Unity IAP for the Apple and Google Play stores. Awake
 * keeps a single persistent instance and loads the purchased-map flags from PlayerPrefs. It then
 * waits for scene build index 1 to initialize the store, while InitiatePurchase and
 * RestorePurchases start initialization themselves if the store is not ready. Each product has a
 * shared ID mapped to store IDs, and the Buy_ methods start purchases by shared ID. Completed
 * purchases from ProcessPurchase, and duplicate-transaction failures, go to AddProduct, which
 * checks the transaction ID, applies the reward through other singletons and saves.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using PrefsSerializer;

public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Set by the first instance to wake; later copies destroy themselves in Awake.
    /// </summary>
    public static Purchaser Instance;

    /// <summary>
    /// Shared product IDs, used by the Buy_ methods and matched in AddProduct; InitializePurchaser
    /// maps each one to the store IDs below.
    /// </summary>
    private static string mapPurchase_product = "MapPurchase";
    private static string mapPurchase1_product = "MapPurchase1";
    private static string mapPurchase2_product = "MapPurchase2";
    private static string mapPurchase3_product = "MapPurchase3";
    private static string mapPurchase4_product = "MapPurchase4";
    private static string mapPurchase5_product = "MapPurchase5";
    private static string mapPurchase6_product = "MapPurchase6";
    private static string mapPurchase7_product = "MapPurchase7";
    private static string bonusWithoutReset_product = "Bonus_Without_Reset";
    private static string removeBanner_product = "RemoveBanner";
    private static string specialMap_product = "SpecialMapPurchase";
    private static string resPoints_product = "resPointsPurchase";

    /// <summary>
    /// Apple store IDs, paired with the shared IDs in InitializePurchaser.
    /// </summary>
    private static string mapPurchase_product_Apple = "mappurchase";
    private static string mapPurchase1_product_Apple = "mappurchase1";
    private static string mapPurchase2_product_Apple = "mappurchase2";
    private static string mapPurchase3_product_Apple = "mappurchase3";
    private static string mapPurchase4_product_Apple = "mappurchase4";
    private static string mapPurchase5_product_Apple = "mappurchase5";
    private static string mapPurchase6_product_Apple = "mappurchase6";
    private static string mapPurchase7_product_Apple = "mappurchase7";
    private static string bonusWithoutReset_product_Apple = "bonuswithoutreset";
    private static string removeBanner_product_Apple = "removebanner";
    private static string specialMap_product_Apple = "specialmappurchase";
    private static string resPoints_product_Apple = "purchaserespoints";

    /// <summary>
    /// Google Play IDs; each string equals its Apple counterpart.
    /// </summary>
    private static string mapPurchase_product_GooglePlay = "mappurchase";
    private static string mapPurchase1_product_GooglePlay = "mappurchase1";
    private static string mapPurchase2_product_GooglePlay = "mappurchase2";
    private static string mapPurchase3_product_GooglePlay = "mappurchase3";
    private static string mapPurchase4_product_GooglePlay = "mappurchase4";
    private static string mapPurchase5_product_GooglePlay = "mappurchase5";
    private static string mapPurchase6_product_GooglePlay = "mappurchase6";
    private static string mapPurchase7_product_GooglePlay = "mappurchase7";
    private static string bonusWithoutReset_product_GooglePlay = "bonuswithoutreset";
    private static string removeBanner_product_GooglePlay = "removebanner";
    private static string specialMap_product_GooglePlay = "specialmappurchase";
    private static string resPoints_product_GooglePlay = "purchaserespoints";

    /// <summary>
    /// Both are set in OnInitialized, and IsInitialized requires both to be non-null.
    /// </summary>
    private IStoreController controller;
    private IExtensionProvider extensions;
    /// <summary>
    /// Set to true when the user starts a purchase, and to false for restores and duplicate
    /// transactions.
    /// </summary>
    private bool ShouldLogIAP;
    /// <summary>
    /// Indexes 0 to 7 match the eight map products and index 8 the special map; a value of 1 marks
    /// a purchase. It is loaded from the "maps" PlayerPrefs key.
    /// </summary>
    public int[] purchasedMaps = new int[9];
    /// <summary>
    /// Holds the last map number passed to Buy_MapPurchase.
    /// </summary>
    int myMapNumber = -1;

    public bool IsInitialized { get { return controller != null && extensions != null; } }

    /// <summary>
    /// Returns an empty string until the store is initialized, so callers get no price before then.
    /// </summary>
    public string LocalizedPrize(string productId)
    {
        if (IsInitialized) {
			return controller.products.WithID(productId).metadata.localizedPriceString;
		}
		return string.Empty;
    }

    private void Awake()
    {
        // A copy created after the first, such as on a scene reload, destroys itself and returns
        // before loading data or subscribing again.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        purchasedMaps = Serializer.LoadfromPlayerPrefs<int[]>("maps");
        // A missing or shorter array is replaced with nine zeros, so indexes 0 to 8 used in
        // AddProduct stay in range. A longer array is kept as loaded.
        if (purchasedMaps == null || purchasedMaps.Length < 9)
        {
            Debug.Log("purchased maps load error");
            purchasedMaps = new int[9];
        }

        // On a new instance the controller is still null, so execution reaches the subscription.
        if (IsInitialized)
            return;

        // Store setup waits until scene 1 loads. The handler stays subscribed but does nothing
        // once the store is initialized.
        SceneManager.sceneLoaded += SceneManager_SceneLoaded;
    }

    private void SceneManager_SceneLoaded(Scene arg0, LoadSceneMode arg1)
    {
        if (arg0.buildIndex == 1)
        {
            if (!IsInitialized)
                InitializePurchaser();
        }
    }

    //===========================================================================================================================
    private void InitializePurchaser()
    {
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Registers one shared ID and its Apple and Google Play IDs. Maps, banner removal and the
        // special map are non-consumable; the bonus and the research points are consumable.
        builder.AddProduct(mapPurchase_product, ProductType.NonConsumable, new IDs
        {
            { mapPurchase_product_Apple, AppleAppStore.Name },
            { mapPurchase_product_GooglePlay, GooglePlay.Name },
        });
        builder.AddProduct(mapPurchase1_product, ProductType.NonConsumable, new IDs
        {
            { mapPurchase1_product_Apple, AppleAppStore.Name },
            { mapPurchase1_product_GooglePlay, GooglePlay.Name },
        });
        builder.AddProduct(mapPurchase2_product, ProductType.NonConsumable, new IDs
        {
            { mapPurchase2_product_Apple, AppleAppStore.Name },
            { mapPurchase2_product_GooglePlay, GooglePlay.Name },
        });
        builder.AddProduct(mapPurchase3_product, ProductType.NonConsumable, new IDs
        {
            { mapPurchase3_product_Apple, AppleAppStore.Name },
            { mapPurchase3_product_GooglePlay, GooglePlay.Name },
        });
        builder.AddProduct(mapPurchase4_product, ProductType.NonConsumable, new IDs
        {
            { mapPurchase4_product_Apple, AppleAppStore.Name },
            { mapPurchase4_product_GooglePlay, GooglePlay.Name },
        });
        builder.AddProduct(mapPurchase5_product, ProductType.NonConsumable, new IDs
        {
            { mapPurchase5_product_Apple, AppleAppStore.Name },
            { mapPurchase5_product_GooglePlay, GooglePlay.Name },
        });
        builder.AddProduct(mapPurchase6_product, ProductType.NonConsumable, new IDs
        {
            { mapPurchase6_product_Apple, AppleAppStore.Name },
            { mapPurchase6_product_GooglePlay, GooglePlay.Name },
        });
        builder.AddProduct(mapPurchase7_product, ProductType.NonConsumable, new IDs
        {
            { mapPurchase7_product_Apple, AppleAppStore.Name },
            { mapPurchase7_product_GooglePlay, GooglePlay.Name },
        });
        builder.AddProduct(bonusWithoutReset_product, ProductType.Consumable, new IDs
        {
            { bonusWithoutReset_product_Apple, AppleAppStore.Name },
            { bonusWithoutReset_product_GooglePlay, GooglePlay.Name },
        });
        builder.AddProduct(removeBanner_product, ProductType.NonConsumable, new IDs
        {
            { removeBanner_product_Apple, AppleAppStore.Name },
            { removeBanner_product_GooglePlay, GooglePlay.Name },
        });

        builder.AddProduct(specialMap_product, ProductType.NonConsumable, new IDs
        {
            { specialMap_product_Apple, AppleAppStore.Name },
            { specialMap_product_GooglePlay, GooglePlay.Name },
        });

        builder.AddProduct(resPoints_product, ProductType.Consumable, new IDs
        {
            { resPoints_product_Apple, AppleAppStore.Name },
            { resPoints_product_GooglePlay, GooglePlay.Name },
        });

        // Runs asynchronously and reports success to OnInitialized. The failure handler does
        // nothing, so IsInitialized stays false and the next purchase or restore call tries to
        // initialize again.
        UnityPurchasing.Initialize(this, builder);
    }
    //===========================================================================================================================
    public void OnInitializeFailed(InitializationFailureReason error) { }
    //===========================================================================================================================
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // The reward is applied before Complete is returned, so the store treats the transaction
        // as finished once AddProduct has run.
        AddProduct(e.purchasedProduct.definition.id, e.purchasedProduct.transactionID);
        
        return PurchaseProcessingResult.Complete;
    }
    //===========================================================================================================================
    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        // Only a duplicate transaction grants the product through AddProduct; all other failure
        // reasons are ignored.
        if (p == PurchaseFailureReason.DuplicateTransaction)
        {
            ShouldLogIAP = false;

            AddProduct(i.definition.id, i.transactionID);
        }
    }
    //===========================================================================================================================
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
        this.extensions = extensions;
    }
    //===========================================================================================================================
    public void InitiatePurchase(string productId)
    {
        // When the store is not ready, the call only starts initialization and returns without
        // buying; a later call is needed once OnInitialized has run.
        if (!IsInitialized)
        {
            InitializePurchaser();
            return;
        }
        ShouldLogIAP = true;
        controller.InitiatePurchase(productId);
    }
    //===========================================================================================================================
    //ios restore method
    public void RestorePurchases()
    {
        if (!IsInitialized)
        {
            InitializePurchaser();
            return;
        }
        ShouldLogIAP = false;
        // Restored transactions arrive through ProcessPurchase; the callback returns the same way
        // for both results.
        extensions.GetExtension<IAppleExtensions>().RestoreTransactions((bool result) =>
        {
            if (result)
                return;
            else
                return;
        });
    }
    //===========================================================================================================================
    private void AddProduct(string productId, string transactionID)
    {

        // If the transaction ID does not start with "GPA." under an ordinal comparison, the panel
        // is shown when it exists and nothing is granted.
        if (!transactionID.StartsWith("GPA.", StringComparison.Ordinal))
        {
            if (HackedIAPPanel.Instance != null)
            {
                HackedIAPPanel.Instance.ShowPanel();
            }
            return;
        }


        // Each comparison is exact and ordinal. Every map branch sets the same index in
        // unlockedAreas and purchasedMaps, closes the unlock panel, refreshes the areas and saves
        // twice.
        if (string.Equals(productId, mapPurchase_product, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", productId));
            // The index follows the product number; for example, "MapPurchase3" sets index 3 in
            // both arrays.
            MapUnlockSystem.Instance.unlockedAreas[0] = 1;
            purchasedMaps[0] = 1;
            MapUnlockSystem.Instance.ExitUnlockAreaPanel();
            MapUnlockSystem.Instance.CheckUnlockedAreas();
            MapUnlockSystem.Instance.Save();
            SavingScript.Instance.SaveAllData(false);
        }
        else if (string.Equals(productId, mapPurchase1_product, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", productId));
            MapUnlockSystem.Instance.unlockedAreas[1] = 1;
            purchasedMaps[1] = 1;
            MapUnlockSystem.Instance.ExitUnlockAreaPanel();
            MapUnlockSystem.Instance.CheckUnlockedAreas();
            MapUnlockSystem.Instance.Save();
            SavingScript.Instance.SaveAllData(false);
        }
        else if (string.Equals(productId, mapPurchase2_product, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", productId));
            MapUnlockSystem.Instance.unlockedAreas[2] = 1;
            purchasedMaps[2] = 1;
            MapUnlockSystem.Instance.ExitUnlockAreaPanel();
            MapUnlockSystem.Instance.CheckUnlockedAreas();
            MapUnlockSystem.Instance.Save();
            SavingScript.Instance.SaveAllData(false);
        }
        else if (string.Equals(productId, mapPurchase3_product, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", productId));
            MapUnlockSystem.Instance.unlockedAreas[3] = 1;
            purchasedMaps[3] = 1;
            MapUnlockSystem.Instance.ExitUnlockAreaPanel();
            MapUnlockSystem.Instance.CheckUnlockedAreas();
            MapUnlockSystem.Instance.Save();
            SavingScript.Instance.SaveAllData(false);
        }
        else if (string.Equals(productId, mapPurchase4_product, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", productId));
            MapUnlockSystem.Instance.unlockedAreas[4] = 1;
            purchasedMaps[4] = 1;
            MapUnlockSystem.Instance.ExitUnlockAreaPanel();
            MapUnlockSystem.Instance.CheckUnlockedAreas();
            MapUnlockSystem.Instance.Save();
            SavingScript.Instance.SaveAllData(false);
        }
        else if (string.Equals(productId, mapPurchase5_product, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", productId));
            MapUnlockSystem.Instance.unlockedAreas[5] = 1;
            purchasedMaps[5] = 1;
            MapUnlockSystem.Instance.ExitUnlockAreaPanel();
            MapUnlockSystem.Instance.CheckUnlockedAreas();
            MapUnlockSystem.Instance.Save();
            SavingScript.Instance.SaveAllData(false);
        }
        else if (string.Equals(productId, mapPurchase6_product, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", productId));
            MapUnlockSystem.Instance.unlockedAreas[6] = 1;
            purchasedMaps[6] = 1;
            MapUnlockSystem.Instance.ExitUnlockAreaPanel();
            MapUnlockSystem.Instance.CheckUnlockedAreas();
            MapUnlockSystem.Instance.Save();
            SavingScript.Instance.SaveAllData(false);
        }
        else if (string.Equals(productId, mapPurchase7_product, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", productId));
            MapUnlockSystem.Instance.unlockedAreas[7] = 1;
            purchasedMaps[7] = 1;
            MapUnlockSystem.Instance.ExitUnlockAreaPanel();
            MapUnlockSystem.Instance.CheckUnlockedAreas();
            MapUnlockSystem.Instance.Save();
            SavingScript.Instance.SaveAllData(false);
        }
        else if (string.Equals(productId, bonusWithoutReset_product, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", productId));
            // Clears the offer flag on the Octopus singleton and increments the offersInt counter
            // before saving.
            Octopus.Instance.haveNewOffer = false;
            GameData.data.offersInt++;
            SavingScript.Instance.SaveAllData(false);
        }
        else if (string.Equals(productId, removeBanner_product, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", productId));
            // Turns off the saved banner flag and also hides the current banner at once.
            GameData.data.bannerShow = false;         
            FyberAds.Instance.HideBanner();
            SavingScript.Instance.SaveAllData(false);
        }
        else if (string.Equals(productId, specialMap_product, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", productId));
            // The special map uses index 8. It refreshes the areas and hides its own panel through
            // an animator trigger instead of calling ExitUnlockAreaPanel.
            MapUnlockSystem.Instance.unlockedAreas[8] = 1;
            purchasedMaps[8] = 1;
            MapUnlockSystem.Instance.CheckUnlockedAreas();
            MapUnlockSystem.Instance.specialMPanelAnim.SetTrigger("Hide");
            MapUnlockSystem.Instance.Save();
            SavingScript.Instance.SaveAllData(false);
        }

        else if (string.Equals(productId, resPoints_product, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", productId));
            // Adds the amount currently set on ResearchGUI. For example, 1000 points with
            // resPointsIAP set to 500 gives 1500. The research text is then refreshed before
            // saving.
            StatsManager.Instance.researchPoints = StatsManager.Instance.researchPoints + ResearchGUI.Instance.resPointsIAP;
            Reactor.GUI.Instance.UpdateTexts("ResearchText");
            SavingScript.Instance.SaveAllData(false);
        }

        else
        {
            // Unknown IDs are only logged, and ProcessPurchase still returns Complete for them.
            Debug.LogError(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", productId));
        }
    }
    //===========================================================================================================================

    public void Buy_MapPurchase(int mapNumber)
    {
        // A number outside 0 to 7 matches no case and starts no purchase; the special map is
        // bought through Buy_SpecialMap.
        myMapNumber = mapNumber;

        switch (myMapNumber)
        {
            case 0: InitiatePurchase(mapPurchase_product);  break;
            case 1: InitiatePurchase(mapPurchase1_product); break;
            case 2: InitiatePurchase(mapPurchase2_product); break;
            case 3: InitiatePurchase(mapPurchase3_product); break;
            case 4: InitiatePurchase(mapPurchase4_product); break;
            case 5: InitiatePurchase(mapPurchase5_product); break;
            case 6: InitiatePurchase(mapPurchase6_product); break;
            case 7: InitiatePurchase(mapPurchase7_product); break;
        }
    }
    //===========================================================================================================================
    public void Buy_BonusWithoutReset()
    {
        InitiatePurchase(bonusWithoutReset_product);
    }
    //===========================================================================================================================
    public void Buy_RemoveBanner()
    {
        InitiatePurchase(removeBanner_product);
    }
    //===========================================================================================================================
    public void Buy_SpecialMap()
    {
        InitiatePurchase(specialMap_product);
    }
    //===========================================================================================================================
    public void Buy_ResearchPoints()
    {
        InitiatePurchase(resPoints_product);
    }
    //===========================================================================================================================
}

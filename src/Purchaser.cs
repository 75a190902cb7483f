/*
 * Connects to the Unity IAP store and grants in-game card packs when a purchase is delivered.
 * InitializePurchasing registers four consumable products and starts asynchronous initialization
 * with this object as the listener. OnInitialized stores the controller and extensions in static
 * fields. The Buy methods only start a purchase once both are set. The store then calls back into
 * ProcessPurchase, which raises SaveLoadScript's card counts, saves, and refreshes the shop and
 * prompt UI through UIScript. Failures at either stage are only logged.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static, so every Purchaser instance shares one store connection. Both stay null until
    /// OnInitialized runs, and IsInitialized treats the store as ready only when both are set.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    /// <summary>
    /// Each ID is used both to register the product in InitializePurchasing and to match the
    /// delivered product in ProcessPurchase, so it must equal the ID configured in the store.
    /// </summary>
    public static string kProductIDConsumable_valuebundle = "com.fenvedex.com.fenvedex.bankbasketball.valuebundle";
    public static string kProductIDConsumable_extraballpack = "com.fenvedex.com.fenvedex.bankbasketball.extraball";
    public static string kProductIDConsumable_2pointcardpack = "com.fenvedex.com.fenvedex.bankbasketball.2points";
    public static string kProductIDConsumable_3pointcardpack = "com.fenvedex.com.fenvedex.bankbasketball.3points";

    void Start()
    {
        // Skips initialization when an earlier instance already connected, since the controller is
        // static.
        if (m_StoreController == null) { InitializePurchasing(); }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized()) { return; }
        // Registering as Consumable lets each product be bought repeatedly. Initialize returns at
        // once and reports back later through OnInitialized or OnInitializeFailed on this object.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(kProductIDConsumable_valuebundle, ProductType.Consumable);
        builder.AddProduct(kProductIDConsumable_extraballpack, ProductType.Consumable);
        builder.AddProduct(kProductIDConsumable_2pointcardpack, ProductType.Consumable);
        builder.AddProduct(kProductIDConsumable_3pointcardpack, ProductType.Consumable);
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyValueBundle()
    {
        BuyProductID(kProductIDConsumable_valuebundle);
    }

    public void BuyExtraBallPack()
    {
        BuyProductID(kProductIDConsumable_extraballpack);
    }

    public void Buy2PointCardPack()
    {
        BuyProductID(kProductIDConsumable_2pointcardpack);
    }

    public void Buy3PointCardPack()
    {
        BuyProductID(kProductIDConsumable_3pointcardpack);
    }

    /// <summary>
    /// Only logs when the store is not ready or the product is unknown or unavailable. When a
    /// purchase does start, its outcome arrives later at ProcessPurchase or OnPurchaseFailed.
    /// </summary>
    void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);
            }
            else {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Matches the delivered product by exact ordinal ID. The bundle adds 50 to each of the three
    /// card counts, and each single pack adds 20 to its own count. Every branch saves before
    /// refreshing the shop text and showing a prompt, then rechecks the shop's 99-card limits.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_valuebundle, StringComparison.Ordinal))
        {
            SaveLoadScript.ExtraBallCard += 50;
            SaveLoadScript.TwoPtsCard += 50;
            SaveLoadScript.ThreePtsCard += 50;

            SaveLoadScript.Save();

            UIScript.ScriptObject.ShopUI.ExtraBallCardCount.text = SaveLoadScript.ExtraBallCard.ToString();
            UIScript.ScriptObject.ShopUI.TwoPtsCardCount.text = SaveLoadScript.TwoPtsCard.ToString();
            UIScript.ScriptObject.ShopUI.ThreePtsCardCount.text = SaveLoadScript.ThreePtsCard.ToString();

            UIScript.ScriptObject.PromptUI.EnableValueBundleObtained(true);
            UIScript.ScriptObject.ShopUI.CheckBonusItemLimits();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_extraballpack, StringComparison.Ordinal))
        {
            SaveLoadScript.ExtraBallCard += 20;
            SaveLoadScript.Save();
            UIScript.ScriptObject.ShopUI.ExtraBallCardCount.text = SaveLoadScript.ExtraBallCard.ToString();

            // Reuses the sprite already shown on the use-extra-ball prompt; the true argument lets
            // the search include inactive children.
            Sprite sprite = UIScript.ScriptObject.PromptUI.UseExtraBallPrompt.GetComponentInChildren<Image>(true).sprite;
            UIScript.ScriptObject.PromptUI.EnableItemObtainedPrompt(sprite, "CARD +20");

            UIScript.ScriptObject.ShopUI.CheckBonusItemLimits();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_2pointcardpack, StringComparison.Ordinal))
        {
            SaveLoadScript.TwoPtsCard += 20;
            SaveLoadScript.Save();
            UIScript.ScriptObject.ShopUI.TwoPtsCardCount.text = SaveLoadScript.TwoPtsCard.ToString();

            Sprite sprite = UIScript.ScriptObject.GameplayUI.Cards.TwoPointCard.GetComponent<Image>().sprite;
            UIScript.ScriptObject.PromptUI.EnableItemObtainedPrompt(sprite, "CARD +20");

            UIScript.ScriptObject.ShopUI.CheckBonusItemLimits();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_3pointcardpack, StringComparison.Ordinal))
        {
            SaveLoadScript.ThreePtsCard += 20;
            SaveLoadScript.Save();
            UIScript.ScriptObject.ShopUI.ThreePtsCardCount.text = SaveLoadScript.ThreePtsCard.ToString();

            Sprite sprite = UIScript.ScriptObject.GameplayUI.Cards.ThreePointCard.GetComponent<Image>().sprite;
            UIScript.ScriptObject.PromptUI.EnableItemObtainedPrompt(sprite, "CARD +20");

            UIScript.ScriptObject.ShopUI.CheckBonusItemLimits();
        }
        else {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Complete is returned on every path, including an unrecognized ID, which tells the store
        // the transaction is finished and need not be delivered again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}

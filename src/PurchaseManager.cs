/*
 * Awake registers each id in consumableIds as a consumable product and starts initialisation with
 * this object as listener. OnInitialized keeps the store controller in a static field, and
 * BuyConsumable needs that field to be set.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Store listener: initialises the store with the coin packs and hands each processed consumable
/// purchase to OnPurchaseConsumable.
/// </summary>
public class PurchaseManager : MonoBehaviour, IStoreListener
{
    public static IStoreController m_StoreController;

    public static event System.Action<PurchaseEventArgs> OnPurchaseConsumable;

    public string[] consumableIds;

    private void Awake()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance();
        foreach (string id in consumableIds)
        {
            builder.AddProduct(id, ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public void BuyConsumable(string id)
    {
        m_StoreController.InitiatePurchase(id);
    }

    public void OnInitialized(IStoreController controller)
    {
        m_StoreController = controller;
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (args.purchasedProduct.definition.type == ProductType.Consumable)
        {
            // With no subscribers, the purchase still completes.
            OnPurchaseConsumable?.Invoke(args);
        }
        // Complete is returned for every product type, so the store treats each purchase as
        // finished.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("Purchase of " + product.definition.id + " failed: " + reason);
    }
}

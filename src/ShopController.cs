/*
 * Shows localized prices for four coin packs and credits coins after a consumable purchase. Start
 * subscribes to PurchaseManager.OnPurchaseConsumable and OnDestroy removes the handler. Prices are
 * filled one frame after Start, and only when the device reports a network connection. A matching
 * product id adds a fixed amount to the saved "coins" value and opens the menu's collect dialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using NPBadger;
using UnityEngine.Purchasing;

public class ShopController : MonoBehaviour
{
    /// <summary>
    /// Store product ids, used both to look up prices and to match purchase events.
    /// </summary>
    public string noAds5kGold;
    public string noAds25kGold;
    public string noAds50kGold;
    public string noAds200kGold;

    public Text noAds5kGoldText;
    public Text noAds25kGoldText;
    public Text noAds50kGoldText;
    public Text noAds200kGoldText;

    void Start()
    {
        PurchaseManager.OnPurchaseConsumable += OnSuccessConsumable;
        StartCoroutine("PriceLocalization");
    }

    void OnDestroy()
    {
        PurchaseManager.OnPurchaseConsumable -= OnSuccessConsumable;
    }

    IEnumerator PriceLocalization()
    {
        // Waits one frame before reading the store controller.
        yield return null;

        SetPricesLocalizations();
    }

    void SetPricesLocalizations()
    {
        // Without a connection the labels keep their previous text.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            noAds5kGoldText.text = PurchaseManager.m_StoreController.products.WithID(noAds5kGold).metadata.localizedPriceString;
            noAds25kGoldText.text = PurchaseManager.m_StoreController.products.WithID(noAds25kGold).metadata.localizedPriceString;
            noAds50kGoldText.text = PurchaseManager.m_StoreController.products.WithID(noAds50kGold).metadata.localizedPriceString;
            noAds200kGoldText.text = PurchaseManager.m_StoreController.products.WithID(noAds200kGold).metadata.localizedPriceString;
        }
    }

    void OnSuccessConsumable(PurchaseEventArgs args)
    {
        if (args.purchasedProduct.definition.id == noAds5kGold)
        {
            // Coins credited for this product id.
            int amount = 1000;
            PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins", 0) + amount);

            MenuSceneUICTR.instance.collectMenu.coins = amount;
            MenuSceneUICTR.instance.EnableCollectMenu(amount);
        }
        else if (args.purchasedProduct.definition.id == noAds25kGold)
        {
            int amount = 5000;
            PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins", 0) + amount);

            MenuSceneUICTR.instance.collectMenu.coins = amount;
            MenuSceneUICTR.instance.EnableCollectMenu(amount);
        }
        else if (args.purchasedProduct.definition.id == noAds50kGold)
        {
            int amount = 10000;
            PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins", 0) + amount);

            MenuSceneUICTR.instance.collectMenu.coins = amount;
            MenuSceneUICTR.instance.EnableCollectMenu(amount);
        }
        else if (args.purchasedProduct.definition.id == noAds200kGold)
        {
            int amount = 20000;
            PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins", 0) + amount);

            MenuSceneUICTR.instance.collectMenu.coins = amount;
            MenuSceneUICTR.instance.EnableCollectMenu(amount);
        }

        // Called after every consumable purchase event, including ids matching none of the four.
        TapdaqController.instance.disableAds();
    }
}

/*
 * Grants coins and sends analytics when a store purchase finishes. OnPurchaseComplete passes the
 * product id to setCoins. setCoins sets the no-ads preference and starts a one-time Facebook
 * purchase event through a coroutine. For a known id it then records the package in
 * statsController, adds coins, passes the parsed price to m_solvavioController, tags OneSignal and
 * schedules the matching FlyerBuy method two seconds later. Awake initializes the Facebook SDK,
 * which the coroutine later checks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityEngine.Purchasing.Security;
using Facebook.Unity;

public class CodelessPurchaserController : MonoBehaviour
{
    public CoinsController m_coinsController;
    public StatsController statsController;
    public SOLVAVIOController m_solvavioController;

    public StartUp flyerControl;

    void Awake()
    {
        Init();

    }

    void Init()
    {
        // FB.Init is only called when the SDK reports it is not yet initialized.
        if (!FB.IsInitialized)
        {
            FB.Init();
        }
    }

    /// <summary>
    /// setCoins compares product.definition.id against these exact strings. An id matching none of
    /// them gets no coins and no per-item analytics.
    /// </summary>
    public const string ITEM_1 = "ITEM_1";
    public const string ITEM_2 = "ITEM_2";
    public const string ITEM_3 = "ITEM_3";
    public const string ITEM_4 = "ITEM_4";
    public const string ITEM_5 = "ITEM_5";


    private void setCoins(string itemId)
    {
        // The no-ads flag is set for every completed purchase before the item check, so even an
        // unmatched id sets it.
        PlayerPrefs.SetInt("wa_noads", 1);
        // The event is sent only while the saved flag is still "No". SentEvent switches it to "Si"
        // only after logging, so a purchase made while Facebook is uninitialized leaves the flag
        // as it was and the next purchase tries again.
        if (PlayerPrefs.GetString(PP_Constants.sentAppEvent, "No").Equals("No"))
        {
            SendFacebookEvent();
        }

        switch (itemId)
        {
            case ITEM_1:
                statsController.BuyPackage("100 coins - $0.99");
                m_coinsController.RaiseCoins(Utilidades.coinsItemValue1);
                // Substring(1) drops the first character of the price text before parsing with the
                // invariant culture, so "$0.99" becomes 0.99. If the rest isn't a number,
                // Single.Parse throws and the OneSignal tag and delayed call below are skipped.
                m_solvavioController.PrepareLoggedData(Single.Parse(Utilidades.coinsItemPrice1.Substring(1), CultureInfo.InvariantCulture));
                OneSignal.SendTag("inapp_purchase1", Utilidades.coinsItemPrice1);
                // Invoke finds the method by its name string, so renaming any FlyerBuy method
                // stops its delayed call without a compile error.
                Invoke("FlyerBuy1", 2f);
                break;

            case ITEM_2:
                statsController.BuyPackage("220 coins - $1.99");
                m_coinsController.RaiseCoins(Utilidades.coinsItemValue2);
                m_solvavioController.PrepareLoggedData(Single.Parse(Utilidades.coinsItemPrice2.Substring(1), CultureInfo.InvariantCulture));
                OneSignal.SendTag("inapp_purchase1", Utilidades.coinsItemPrice2);
                Invoke("FlyerBuy2", 2f);
                break;

            case ITEM_3:
                statsController.BuyPackage("550 coins - $4.99");
                m_coinsController.RaiseCoins(Utilidades.coinsItemValue3);
                m_solvavioController.PrepareLoggedData(Single.Parse(Utilidades.coinsItemPrice3.Substring(1), CultureInfo.InvariantCulture));
                OneSignal.SendTag("inapp_purchase1", Utilidades.coinsItemPrice3);
                Invoke("FlyerBuy3", 2f);
                break;

            case ITEM_4:
                statsController.BuyPackage("1200 coins - $9.99");
                m_coinsController.RaiseCoins(Utilidades.coinsItemValue4);
                m_solvavioController.PrepareLoggedData(Single.Parse(Utilidades.coinsItemPrice4.Substring(1), CultureInfo.InvariantCulture));
                OneSignal.SendTag("inapp_purchase1", Utilidades.coinsItemPrice4);
                Invoke("FlyerBuy4", 2f);
                break;

            case ITEM_5:
                statsController.BuyPackage("3000 coins - $19.99");
                m_coinsController.RaiseCoins(Utilidades.coinsItemValue5);
                m_solvavioController.PrepareLoggedData(Single.Parse(Utilidades.coinsItemPrice5.Substring(1), CultureInfo.InvariantCulture));
                OneSignal.SendTag("inapp_purchase1", Utilidades.coinsItemPrice5);
                Invoke("FlyerBuy5", 2f);
                break;
        }

    }

    public void SendFacebookEvent()
    {
        StartCoroutine(SentEvent());
    }

    IEnumerator SentEvent()
    {
        // The one-second wait gives FB.Init, started in Awake, time to finish before the
        // initialization check.
        yield return new WaitForSeconds(1.0f);
        if (FB.IsInitialized)
        {
            FB.LogAppEvent("User Made a Purchase");
            PlayerPrefs.SetString(PP_Constants.sentAppEvent, "Si");
        }
    }

    // Called when a purchase completes.
    public void OnPurchaseComplete(Product product)
    {
        setCoins(product.definition.id);
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
    }

    private void FlyerBuy1()
    {
        // Each FlyerBuy method reports its item's fixed price to flyerControl and logs a Facebook
        // event named after that price.
        flyerControl.Purchase("in-App 0.99", "b99", "compra In-App", "0.99", "USD");
        FB.LogAppEvent("in-App 0 99");
    }

    private void FlyerBuy2()
    {
        flyerControl.Purchase("in-App 1.99", "b199", "compra In-App", "1.99", "USD");
        FB.LogAppEvent("in-App 1 99");
    }

    private void FlyerBuy3()
    {
        flyerControl.Purchase("in-App 4.99", "b499", "compra In-App", "4.99", "USD");
        FB.LogAppEvent("in-App 4 99");
    }

    private void FlyerBuy4()
    {
        flyerControl.Purchase("in-App 9.99", "b999", "compra In-App", "9.99", "USD");
        FB.LogAppEvent("in-App 9 99");
    }

    private void FlyerBuy5()
    {
        flyerControl.Purchase("in-App 19.99", "b1999", "compra In-App", "19.99", "USD");
        FB.LogAppEvent("in-App 19 99");
    }


}

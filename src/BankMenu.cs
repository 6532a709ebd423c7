/*
 * Runs the in-app purchase shop screen. On Start it registers every button in purchaseButtons with
 * InAppPurchaseManager, attaches an analytics event to each button's click, and installs itself as
 * the manager's purchase-completion callback. Show opens the menu and wires the close button; Hide
 * unwires it and closes. HandleOnClosedBtn runs the outside OnClickedCloseBtn callback before
 * hiding. When a purchase finishes, the result is logged to analytics and the player sees a
 * success or failure dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using Firebase.Analytics;
using System.Collections.Generic;
using System;

public class BankMenu : Menu<BankMenu> 
{
    public TopBarMenu topBarMenu;
    public Button buttonClose;
    public IAPButton[] purchaseButtons;
    
    /// <summary>
    /// Set by the caller to react to the close button; it runs before Hide, while the menu is still
    /// open.
    /// </summary>
    public UnityAction OnClickedCloseBtn;

    void Start()
    {
        InitButtons();
        // This is a plain assignment, so this menu replaces whatever completion handler the
        // manager held before.
        InAppPurchaseManager.Instance.OnCompletedPurchasing = OnCompletedPurchasingHandler;
    }

    public static void Show()
    {
        Open();
        // Hide clears every listener on this button, so each Show followed by Hide adds and
        // removes exactly one. Calling Show twice without Hide makes one click run
        // HandleOnClosedBtn twice.
        Instance.buttonClose.onClick.AddListener(Instance.HandleOnClosedBtn);

        OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_OPEN_BANK);
    }

    public static void Hide()
    {
        Instance.buttonClose.onClick.RemoveAllListeners();
        Close();
    }

    void HandleOnClosedBtn()
    {
        if(OnClickedCloseBtn != null)
        {
            OnClickedCloseBtn();
        }
        Hide();
    }

    void InitButtons()
    {
        for(int i = 0; i < purchaseButtons.Length; i++)
        {
            int index = i;
            InAppPurchaseManager.Instance.RegisterIAPButton(purchaseButtons[index]);
            // Passing the button itself gives each click listener its own button, so no closure
            // depends on the loop variable.
            OnButtonClickHandler(purchaseButtons[index]);
        }
    }

    void OnButtonClickHandler(IAPButton button)
    {
        button.GetComponent<Button>().onClick.AddListener(() =>
        {
            // When GetProduct returns null, only productId is sent; otherwise the store's product
            // fields are added as strings.
            Product product = IAPButton.IAPButtonStoreManager.Instance.GetProduct(button.productId);

            List<Parameter> parameters = new List<Parameter>();
            parameters.Add(new Parameter("productId", button.productId));
            if(product != null)
            {
                parameters.Add(new Parameter("transactionID", TextUtil.ToString(product.transactionID)));
                parameters.Add(new Parameter("availableToPurchase", TextUtil.ToString(product.availableToPurchase)));
                parameters.Add(new Parameter("definition.id", product.definition.id));
                parameters.Add(new Parameter("definition.storeSpecificId", TextUtil.ToString(product.definition.storeSpecificId)));
                parameters.Add(new Parameter("hasReceipt", TextUtil.ToString(product.hasReceipt)));
                parameters.Add(new Parameter("metadata.isoCurrencyCode", TextUtil.ToString(product.metadata.isoCurrencyCode)));
                parameters.Add(new Parameter("metadata.localizedPrice", TextUtil.ToString(product.metadata.localizedPrice)));
                parameters.Add(new Parameter("metadata.localizedTitle", TextUtil.ToString(product.metadata.localizedTitle)));
                parameters.Add(new Parameter("metadata.localizedPriceString", TextUtil.ToString(product.metadata.localizedPriceString)));
                parameters.Add(new Parameter("metadata.localizedDescription", TextUtil.ToString(product.metadata.localizedDescription)));
                parameters.Add(new Parameter("receipt", TextUtil.ToString(product.receipt)));
            }

            // The product id is formatted into the event-name template, so each product gets its
            // own event name.
            OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_BANK_IAP_CLICK, button.productId), parameters.ToArray());
        });
    }

    void OnCompletedPurchasingHandler(Product product, OpCoin opCoin, PurchaseFailureReason reason, bool isSuccess)
    {
        // Any exception while reading the product or sending the event is swallowed. A null
        // product therefore still reaches the dialog below, just without an analytics event.
        try
        {
            if (isSuccess)
            {
                // Set only on success; a failed purchase never resets it to false.
                OneTracker.Instance.SetUserProperty("purchased", "true");
            }

            Parameter[] parameters = new Parameter[]
            {
                 new Parameter("transactionID", TextUtil.ToString(product.transactionID)),
                 new Parameter("availableToPurchase", TextUtil.ToString(product.availableToPurchase)),
                 new Parameter("definition.id", product.definition.id),
                 new Parameter("definition.storeSpecificId", TextUtil.ToString(product.definition.storeSpecificId)),
                 new Parameter("hasReceipt", TextUtil.ToString(product.hasReceipt)),
                 new Parameter("metadata.isoCurrencyCode", TextUtil.ToString(product.metadata.isoCurrencyCode)),
                 new Parameter("metadata.localizedPrice", TextUtil.ToString(product.metadata.localizedPrice)),
                 new Parameter("metadata.localizedTitle", TextUtil.ToString(product.metadata.localizedTitle)),
                 new Parameter("metadata.localizedPriceString", TextUtil.ToString(product.metadata.localizedPriceString)),
                 new Parameter("metadata.localizedDescription", TextUtil.ToString(product.metadata.localizedDescription)),
                 new Parameter("receipt", TextUtil.ToString(product.receipt)),
            };

            OneTracker.Instance.TriggerEvent(string.Format(isSuccess ? FireBaseEvent.EVENT_BANK_IAP_SUCCESS : FireBaseEvent.EVENT_BANK_IAP_FAIL, product.definition.id), parameters);
        }
        catch (Exception)
        {

        }


        // Shown for both outcomes and outside the try, so the player always gets feedback.
        new DialogBuilder()
            .SetTitle(isSuccess ? "SUCCESS" : "NOTICE")
            .SetMessage(isSuccess ? "Thank you very much for your purchase!" : "Oops! Something went wrong!\nPlease try again later!")
            .Show();
    }
}

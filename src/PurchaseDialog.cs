/*
 * Shows a purchase dialog with a buy button and a close button, and reports store clicks and
 * purchase results to the analytics tracker. Show opens the dialog, then Init wires it. Init
 * points the purchase manager's completion callback at this dialog, registers the buy button with
 * that manager and adds a click listener that logs product details. When the manager reports a
 * result, the handler records purchase flags on success, logs a success or fail event with the
 * same product details, shows a message dialog and closes this one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using Firebase.Analytics;
using System.Collections.Generic;

public partial class PurchaseDialog : Dialog<PurchaseDialog>
{
    public IAPButton btnBuy;
    public Button btnClose;
    public static void Show()
    {
        // Open must run first so that Instance refers to the opened dialog before Init wires it.
        Open();
        Instance.Init();
    }
    private void Init()
    {
        // This is a plain assignment, not +=, so it replaces any earlier completion callback on
        // the shared manager, and only the most recently initialised dialog hears purchase
        // results.
        InAppPurchaseManager.Instance.OnCompletedPurchasing = OnCompletedPurchasingHandler;
        InAppPurchaseManager.Instance.RegisterIAPButton(btnBuy);
        OnButtonClickHandler(btnBuy);
        btnClose.onClick.AddListener(Close);
    }
    /// <summary>
    /// The listener goes on the Button component of the same object and reads the product when
    /// clicked, so it reports whatever store data has loaded by then.
    /// </summary>
    private void OnButtonClickHandler(IAPButton button)
    {
        button.GetComponent<Button>().onClick.AddListener(() =>
        {
            var product = IAPButton.IAPButtonStoreManager.Instance.GetProduct(button.productId);
            var parameters = new List<Parameter>();
            parameters.Add(new Parameter("productId", button.productId));
            // If the store returns no product for the id, the event still fires, but its only
            // parameter is productId.
            if (product != null)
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
            // The event name is a format string with the product id in slot {0}, so each product
            // gets its own click event name.
            OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_FTP_IAP_CLICK, button.productId), parameters.ToArray());
        });
    }
    private void OnCompletedPurchasingHandler(Product product, OpCoin opCoin, PurchaseFailureReason reason, bool isSuccess)
    {
        try
        {
            // The user property and the stored first_time_purchase flag of 1 are set before the
            // parameters are built, so they are recorded even if that step throws.
            if (isSuccess)
            {
                OneTracker.Instance.SetUserProperty("purchased", "true");
                PlayerPrefsManager.SetInt("first_time_purchase", 1);
            }
            var parameters = new List<Parameter>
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
                new Parameter("receipt", TextUtil.ToString(product.receipt))
            };
            // Success and failure use different event name formats, each filled with the product's
            // definition id.
            OneTracker.Instance.TriggerEvent(string.Format(isSuccess ? FireBaseEvent.EVENT_FTP_IAP_SUCCESS : FireBaseEvent.EVENT_FTP_IAP_FAIL, product.definition.id), parameters.ToArray());
        }
        catch (System.Exception e) { }
        // The result dialog and Close come after the try block, so the user always sees a message
        // and the dialog always closes, even when logging throws, for example on a null product.
        new DialogBuilder()
            .SetTitle(isSuccess ? "SUCCESS" : "NOTICE")
            .SetMessage(isSuccess ? "Thank you very much for your purchase!" : "Oops! Something went wrong!\nPlease try again later!")
            .Show();
        Close();
    }
}

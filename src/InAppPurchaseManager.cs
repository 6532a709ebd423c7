/*
 * Maps store product ids to grants of gold and ruby, through a lazily created singleton.
 * RegisterIAPButton subscribes a button's success and failure events. A success matches the
 * product id to fixed amounts (the first-time offer reads its amounts from remote settings),
 * credits MoneySystem, and reports through OnCompletedPurchasing with true. A failure reports with
 * false and no grant. An unrecognized id is only logged and raises no callback.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class InAppPurchaseManager
{
    /// <summary>
    /// Receives the product, the grant (null on failure), the failure reason (Unknown on success)
    /// and a success flag.
    /// </summary>
    public Action<Product, OpCoin, PurchaseFailureReason, bool> OnCompletedPurchasing;
    private static InAppPurchaseManager _Instance;
    private const string PRODUCT_GOLD_1K = "gold_1k";
    private const string PRODUCT_GOLD_20K = "gold_20k";
    private const string PRODUCT_GOLD_50K = "gold_50k";
    private const string PRODUCT_GOLD_200K = "gold_200k";

    private const string PRODUCT_RUBY_20 = "ruby_20";
    private const string PRODUCT_RUBY_100 = "ruby_100";
    private const string PRODUCT_RUBY_1K = "ruby_1k";

    private const string PRODUCT_COMBO_G2M_R5K = "combo_g2m_r5k";
    private const string PRODUCT_COMBO_G5M_R20K = "combo_g5m_r20k";

    private const string PRODUCT_FIRST_TIME_PURCHASE = "first_time_purchase";

    /// <summary>
    /// Created on first access as a plain object, with no Unity component behind it.
    /// </summary>
    public static InAppPurchaseManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new InAppPurchaseManager();
            }

            return _Instance;
        }
    }

    public void RegisterIAPButton(IAPButton iapButton)
    {
        iapButton.onPurchaseComplete.AddListener(OnCompletePurchaseItem);
        iapButton.onPurchaseFailed.AddListener(OnFailPurchaseItem);
    }

    /// <summary>
    /// A null product returns without any callback. For example, combo_g2m_r5k grants 2,000,000
    /// gold and 5,000 ruby.
    /// </summary>
    void OnCompletePurchaseItem(Product product)
    {

        Debug.Log("-OnCompletePurchaseItem-");
        if (product == null)
            return;

        switch (product.definition.id)
        {
            case PRODUCT_GOLD_1K:
                GetRewarded(product, new OpCoin(1000, 0));
                break;
            case PRODUCT_GOLD_20K:
                GetRewarded(product, new OpCoin(20000, 0));
                break;
            case PRODUCT_GOLD_50K:
                GetRewarded(product, new OpCoin(50000, 0));
                break;
            case PRODUCT_GOLD_200K:
                GetRewarded(product, new OpCoin(200000, 0));
                break;
            case PRODUCT_RUBY_20:
                GetRewarded(product, new OpCoin(0, 20));
                break;
            case PRODUCT_RUBY_100:
                GetRewarded(product, new OpCoin(0, 100));
                break;
            case PRODUCT_RUBY_1K:
                GetRewarded(product, new OpCoin(0, 1000));
                break;
            case PRODUCT_COMBO_G2M_R5K:
                GetRewarded(product, new OpCoin(2000000, 5000));
                break;
            case PRODUCT_COMBO_G5M_R20K:
                GetRewarded(product, new OpCoin(5000000, 20000));
                break;
            case PRODUCT_FIRST_TIME_PURCHASE:
                GetRewarded(product, new OpCoin(RemoteSettingsConfig.FirstTimePurchaseGolds, RemoteSettingsConfig.FirstTimePurchaseRuby));
                break;
            default:
                Debug.Log(string.Format("Unrecognized productId \"{0}\"", product.definition.id));
                break;
        }
    }

    /// <summary>
    /// Amounts of zero are skipped, so a gold-only pack never calls AddRubys.
    /// </summary>
    private void GetRewarded(Product product, OpCoin opCoin)
    {
        Debug.Log(string.Format("You got {0} gold and {1} ruby!", opCoin.gold, opCoin.ruby));
        if (opCoin.gold > 0)
        {
            MoneySystem.Instance.AddGolds(opCoin.gold);
        }
        if (opCoin.ruby > 0)
        {
            MoneySystem.Instance.AddRubys(opCoin.ruby);
        }
        if (OnCompletedPurchasing != null)
            OnCompletedPurchasing(product, opCoin, PurchaseFailureReason.Unknown, true);
    }

    void OnFailPurchaseItem(Product product, PurchaseFailureReason reason)
    {
        Debug.Log(string.Format("OnFailPurchaseItem - {0} : {1}", product.definition.id, reason));
        if (OnCompletedPurchasing != null)
            OnCompletedPurchasing(product, null, reason, false);
    }
}

/*
 * Start registers the product and hands this object to UnityPurchasing as its listener. Until
 * OnInitialized stores the controller and extensions, Purchase fails at once and Restore does
 * nothing. The store's answers come back through ProcessPurchase or OnPurchaseFailed, which
 * ChangeStatus turns into status messages. Ownership is checked when initialization ends and after
 * each successful restore.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// A one-time store product. It starts its own store connection, reports each purchase through
/// OnPurchaseStatusChanged and raises OnRestored whenever the store reports the product owned.
/// </summary>
public class IAPNonconsumable : MonoBehaviour, IRestorable, IStoreListener
{
    /// <summary>
    /// Set in the inspector; the same id registers the product in Start and filters
    /// ProcessPurchase.
    /// </summary>
    [SerializeField] private string m_ProductID;

    public Action<IAPState, string> OnPurchaseStatusChanged;
    public Action OnRestored;

    private IStoreController m_Controller;
    private IExtensionProvider m_Extensions;

    public string ProductID => m_ProductID;

    private void Start()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(m_ProductID, ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Called by the buy button. Processing is raised first; the result follows when the store
    /// answers.
    /// </summary>
    public void Purchase()
    {
        ChangeStatus(IAPState.Processing, "Processing");

        // The controller stays null until OnInitialized runs, and after a failed initialization,
        // so Failed follows Processing at once.
        if (m_Controller == null)
        {
            ChangeStatus(IAPState.Failed, "The store is not available");
            return;
        }

        m_Controller.InitiatePurchase(m_Controller.products.WithID(m_ProductID));
    }

    public void Restore()
    {
        // Before initialization this returns with no callback and no status.
        if (m_Extensions == null) return;

        m_Extensions.RestoreTransactions(success =>
        {
            if (success) ReportIfOwned();
        });
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_Controller = controller;
        m_Extensions = extensions;
        // An earlier purchase raises OnRestored at startup, without the player pressing restore.
        ReportIfOwned();
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.LogError("Store initialization failed: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        if (e.purchasedProduct.definition.id == m_ProductID) ChangeStatus(IAPState.Success, "Purchase successful");

        // Complete is returned for every id, telling the store the transaction is finished.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        // Only UserCancelled maps to Cancelled; every other reason reports "Payment was declined".
        if (reason == PurchaseFailureReason.UserCancelled) ChangeStatus(IAPState.Cancelled, "Purchase was cancelled");
        else ChangeStatus(IAPState.Failed, "Payment was declined");
    }

    private void ReportIfOwned()
    {
        Product product = m_Controller.products.WithID(m_ProductID);
        // WithID gives null for an id the store does not know, so nothing is raised then.
        if (product != null && product.hasReceipt && OnRestored != null) OnRestored();
    }

    private void ChangeStatus(IAPState state, string message)
    {
        if (OnPurchaseStatusChanged != null) OnPurchaseStatusChanged(state, message);
    }
}

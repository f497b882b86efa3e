// Stand-in for Unity IAP (not the real package): the store controller and its restore call.
// Answers come on a later frame; purchases are declined unless UnityPurchasing.AnswersPaid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        /// <summary>
        /// Owned products show as having a receipt when the callback comes.
        /// </summary>
        void RestoreTransactions(Action<bool> callback);
    }

    internal class Store : IStoreController, IExtensionProvider
    {
        private readonly IStoreListener m_Listener;
        private readonly List<string> m_ProductIds;

        public ProductCollection products { get; }

        public Store(IStoreListener listener, List<string> productIds)
        {
            m_Listener = listener;
            m_ProductIds = new List<string>(productIds);
            products = new ProductCollection(productIds);
        }

        public void InitiatePurchase(Product product)
        {
            bool paid = UnityPurchasing.AnswersPaid;
            Console.WriteLine("[Store] purchase " + product.definition.id + (paid ? ": paid" : ": declined"));

            Engine.Later(() =>
            {
                if (!paid)
                {
                    m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }

                UnityPurchasing.Owned.Add(product.definition.id);
                m_Listener.ProcessPurchase(new PurchaseEventArgs(product));
            });
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            List<string> owned = m_ProductIds.FindAll(UnityPurchasing.Owned.Contains);
            Console.WriteLine("[Store] restore: " + (owned.Count > 0 ? string.Join(", ", owned) + " owned" : "nothing owned"));
            Engine.Later(() => callback(true));
        }
    }
}

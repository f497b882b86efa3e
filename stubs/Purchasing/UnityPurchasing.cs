// Stand-in for Unity IAP (not the real package): the store's entry point and its configuration.
// The store answers unpaid unless a test sets UnityPurchasing.AnswersPaid.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        /// <summary>
        /// Test switch, false by default: when true a purchase is paid and its product is owned
        /// from then on; when false a purchase is declined. Game code never sets it.
        /// </summary>
        public static bool AnswersPaid;

        /// <summary>
        /// Ids bought in this process, as the store account remembers them.
        /// </summary>
        internal static readonly HashSet<string> Owned = new HashSet<string>();

        /// <summary>
        /// The listener hears OnInitialized on a later frame.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            System.Console.WriteLine("[Store] initialize " + string.Join(", ", builder.ProductIds));
            var store = new Store(listener, builder.ProductIds);
            Engine.Later(() => listener.OnInitialized(store, store));
        }
    }

    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule m_Instance = new StandardPurchasingModule();

        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return m_Instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> ProductIds = new List<string>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            ProductIds.Add(id);
            return this;
        }
    }
}

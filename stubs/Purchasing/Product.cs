// Stand-in for Unity IAP (not the real package): store products, known by id; a product has a
// receipt once the stand-in store counts it as owned.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        NonConsumable
    }

    public class ProductDefinition
    {
        public string id { get; }

        internal ProductDefinition(string id)
        {
            this.id = id;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; }

        public bool hasReceipt => UnityPurchasing.Owned.Contains(definition.id);

        internal Product(string id)
        {
            definition = new ProductDefinition(id);
        }
    }

    public class ProductCollection
    {
        private readonly List<Product> m_Products = new List<Product>();

        internal ProductCollection(IEnumerable<string> ids)
        {
            foreach (string id in ids) m_Products.Add(new Product(id));
        }

        /// <summary>
        /// Null when no product has that id.
        /// </summary>
        public Product WithID(string id)
        {
            return m_Products.Find(product => product.definition.id == id);
        }
    }
}

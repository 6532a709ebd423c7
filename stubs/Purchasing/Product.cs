// Stand-in for UnityEngine.Purchasing.Product: a store product with its definition, metadata and (after a completed purchase) its receipt.
namespace UnityEngine.Purchasing
{
    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        /// <summary>False: there is no store to buy from.</summary>
        public bool availableToPurchase { get; internal set; }
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }

        public bool hasReceipt
        {
            get { return !string.IsNullOrEmpty(receipt); }
        }

        internal Product(string productId)
        {
            definition = new ProductDefinition(productId);
            metadata = new ProductMetadata();
        }
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }

        internal ProductDefinition(string id)
        {
            this.id = id;
            storeSpecificId = id;
        }
    }

    /// <summary>Empty: no store has localised anything.</summary>
    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; } = string.Empty;
        public string localizedTitle { get; internal set; } = string.Empty;
        public string localizedDescription { get; internal set; } = string.Empty;
        public string isoCurrencyCode { get; internal set; } = string.Empty;
        public decimal localizedPrice { get; internal set; }
    }
}

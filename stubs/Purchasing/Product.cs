// Stand-in for Unity IAP (UnityEngine.Purchasing): the products the store knows. Every configured
// product can be bought and, as on Unity's fake store, is priced "$0.01".
namespace UnityEngine.Purchasing
{
    public class Product
    {
        private const string FakeStorePrice = "$0.01";

        internal Product(string id)
        {
            definition = new ProductDefinition(id);
            metadata = new ProductMetadata(FakeStorePrice);
        }

        public ProductDefinition definition { get; private set; }

        public ProductMetadata metadata { get; private set; }

        public bool availableToPurchase
        {
            get { return true; }
        }
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id)
        {
            this.id = id;
        }

        public string id { get; private set; }

        /// <summary>
        /// The id in the store; the same as id, since the game gives no store-specific ids.
        /// </summary>
        public string storeSpecificId
        {
            get { return id; }
        }
    }

    public class ProductMetadata
    {
        internal ProductMetadata(string localizedPriceString)
        {
            this.localizedPriceString = localizedPriceString;
        }

        public string localizedPriceString { get; private set; }
    }

    public class ProductCollection
    {
        private readonly Product[] products;

        internal ProductCollection(Product[] products)
        {
            this.products = products;
        }

        public Product[] all
        {
            get { return products; }
        }

        /// <summary>
        /// The product with this id, or null when the store has none.
        /// </summary>
        public Product WithID(string id)
        {
            for (int i = 0; i < products.Length; i++)
            {
                if (products[i].definition.id == id)
                {
                    return products[i];
                }
            }
            return null;
        }
    }
}

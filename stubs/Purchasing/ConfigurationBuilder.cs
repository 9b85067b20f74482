// Stand-in for Unity IAP (UnityEngine.Purchasing): the store configuration the game builds before
// UnityPurchasing.Initialize.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable
    }

    public interface IPurchasingModule
    {
    }

    /// <summary>
    /// The module for the platform's own store.
    /// </summary>
    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    /// <summary>
    /// Collects the products the game sells.
    /// </summary>
    public class ConfigurationBuilder
    {
        internal readonly List<Product> Products = new List<Product>();

        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Debug.Log("Purchasing: AddProduct " + id + " (" + type + ")");
            Products.Add(new Product(id));
            return this;
        }
    }
}

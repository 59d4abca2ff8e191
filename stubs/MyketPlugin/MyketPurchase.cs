// Stand-in for the Myket billing plugin: a purchase the store reports.
namespace MyketPlugin
{
    public class MyketPurchase
    {
        public string ProductId { get; }
        public string PurchaseToken { get; }

        internal MyketPurchase(string productId, string purchaseToken)
        {
            ProductId = productId;
            PurchaseToken = purchaseToken;
        }
    }
}

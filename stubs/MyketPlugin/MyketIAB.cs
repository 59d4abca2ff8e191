// Stand-in for the Myket billing plugin: the store calls. Purchases are not paid unless a test sets
// Pays; a bought product stays owned until consumed.
using System;
using System.Collections.Generic;

namespace MyketPlugin
{
    public static class MyketIAB
    {
        /// <summary>
        /// Only a test sets this: the player pays for the purchases that follow.
        /// </summary>
        public static bool Pays;

        static string _publicKey;
        static readonly Dictionary<string, MyketPurchase> _owned = new Dictionary<string, MyketPurchase>();

        public static void init(string publicKey)
        {
            _publicKey = publicKey;
        }

        public static void purchaseProduct(string productId)
        {
            if (string.IsNullOrEmpty(_publicKey))
            {
                IABEventManager.RaisePurchaseFailed("Billing is not set up");
                return;
            }

            if (_owned.ContainsKey(productId))
            {
                IABEventManager.RaisePurchaseFailed("Item already owned");
                return;
            }

            if (!Pays)
            {
                IABEventManager.RaisePurchaseFailed("Purchase was not paid");
                return;
            }

            MyketPurchase purchase = new MyketPurchase(productId, Guid.NewGuid().ToString("N"));
            _owned[productId] = purchase;
            IABEventManager.RaisePurchaseSucceeded(purchase);
        }

        public static void consumeProduct(string productId)
        {
            MyketPurchase purchase;
            if (!_owned.TryGetValue(productId, out purchase))
            {
                IABEventManager.RaiseConsumeFailed("Item not owned");
                return;
            }

            _owned.Remove(productId);
            IABEventManager.RaiseConsumeSucceeded(purchase);
        }
    }
}

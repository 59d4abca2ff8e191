// Stand-in for the Myket billing plugin: the events the store answers through.
using System;

namespace MyketPlugin
{
    public static class IABEventManager
    {
        public static event Action<MyketPurchase> purchaseSucceededEvent;
        public static event Action<string> purchaseFailedEvent;
        public static event Action<MyketPurchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;

        internal static void RaisePurchaseSucceeded(MyketPurchase purchase)
        {
            purchaseSucceededEvent?.Invoke(purchase);
        }

        internal static void RaisePurchaseFailed(string error)
        {
            purchaseFailedEvent?.Invoke(error);
        }

        internal static void RaiseConsumeSucceeded(MyketPurchase purchase)
        {
            consumePurchaseSucceededEvent?.Invoke(purchase);
        }

        internal static void RaiseConsumeFailed(string error)
        {
            consumePurchaseFailedEvent?.Invoke(error);
        }
    }
}

// Stand-in for the CafeBazaar billing bridge (the Android plugin the game reaches through
// AndroidBridge). Purchases are not paid unless a test sets Pays.
using System;

public class AndroidBridge
{
    static AndroidBridge _instance;
    public static AndroidBridge Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AndroidBridge();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Only a test sets this: the player pays for the purchases that follow.
    /// </summary>
    public static bool Pays;

    string _base64Key;

    /// <summary>
    /// Consumable purchases consumed so far.
    /// </summary>
    public int Consumed { get; private set; }

    public void SetBase64Key(string key)
    {
        _base64Key = key;
    }

    /// <summary>
    /// Answers through CafeBazaarInAppHelper.Instance; a paid consumable is consumed at once, so it
    /// can be bought again.
    /// </summary>
    public void DoPurchase(string id, bool consumable)
    {
        if (string.IsNullOrEmpty(_base64Key))
        {
            CafeBazaarInAppHelper.Instance.InAppPurchaseFailed("Billing is not set up");
            return;
        }

        if (!Pays)
        {
            CafeBazaarInAppHelper.Instance.InAppPurchaseFailed("Purchase was not paid");
            return;
        }

        CafeBazaarInAppHelper.Instance.InAppPurchaseDone(id, Guid.NewGuid().ToString("N"));
        if (consumable)
        {
            Consumed++;
        }
    }
}

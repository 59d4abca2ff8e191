/*
 * Bridges in-app purchases between the Android store bridge and InAppPurchases. Init passes the
 * trimmed key to AndroidBridge. BuyProduct either starts a real purchase through AndroidBridge or,
 * in debug builds and off Android, reports success at once with an empty token. The string
 * overload of InAppPurchaseDone maps a product id back to its item index. Both InAppPurchaseDone
 * overloads and InAppPurchaseFailed forward to InAppPurchases.Instance. Awake stores this
 * component as the static instance.
 */
using System.Collections;
using UnityEngine;

public class CafeBazaarInAppHelper : MonoBehaviour
{
    public string base64Key;
    public static bool BuyCoins = false; 
    public static string purchasingItemID = "";
    public delegate void inAppPurchaseDoneDelegate(int index, bool successful, string desc);

    private static CafeBazaarInAppHelper _instance;
    public static CafeBazaarInAppHelper Instance
    {
        get
        {
            return _instance;
        }
    }


    private inAppPurchaseDoneDelegate doneMethod;


    private void Awake()
    {
        _instance = this;
    }

    public void Init()
    {
        AndroidBridge.Instance.SetBase64Key(base64Key.Trim());
    }

    int index;
    float time;
    string correctWaitText;

    /// <summary>
    /// The index goes straight into InAppPurchases.items, so it must be within that array's range.
    /// </summary>
    public void BuyProduct(int index)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            Debug.Log("in-app item #" + index.ToString() + " requested");
            this.index = index;
            // Debug builds never reach the store and grant the item immediately with an empty
            // token.
            if (Debug.isDebugBuild)
            {
                InAppPurchaseDone(index, "");
                return;
            }
            AndroidBridge.Instance.DoPurchase(InAppPurchases.Instance.items[index].id, InAppPurchases.Instance.items[index].isConsumable);
        }
        else
        {
            InAppPurchaseDone(index, "");
        }
    }

    IEnumerator DoIAPIn(float wait, int index)
    {
        yield return new WaitForSeconds(wait);

        if (doneMethod != null)
        {
            doneMethod(index, true, "[simulated_token]");
        }
    }



    public void InAppPurchaseDone(string id, string token)
    {
        // Ids are compared case-insensitively by lowering both sides, so "Coins100" matches an
        // item id "coins100". Only the first match is reported, and an id with no match is dropped
        // without any callback.
        for (int i = 0; i < InAppPurchases.Instance.items.Length; i++)
        {
            if (InAppPurchases.Instance.items[i].id.ToLower() == id.ToLower())
            {
                InAppPurchases.Instance.InAppPurchaseDone(i, token);
                return;
            }
        }
    }

    public void InAppPurchaseDone(int index, string token)
    {
        InAppPurchases.Instance.InAppPurchaseDone(index, token);
    }

    public void InAppPurchaseFailed(string message)
    {
        InAppPurchases.Instance.InAppPurchaseFailed(message);
    }

}

using System;
using UnityEngine;

/// <summary>
/// Buys store items through the chosen store's helper; a buy's callback is answered once, when the
/// store reports the purchase done or failed.
/// </summary>
public class InAppPurchases : MonoBehaviour
{
    private static InAppPurchases _refrence;
    public static InAppPurchases Instance { get { return _refrence; } }

    public enum Stores
    {
        CafeBazaar, Myket
    }

    public Stores Store;
    public Item[] items;

    [Serializable]
    public class Item
    {
        public string id;
        public bool isConsumable;
    }

    private Action<int, bool, string> _done;
    private int _buyingIndex = -1;

    private void Awake()
    {
        _refrence = this;
    }

    private void Start()
    {
        if (Store == Stores.CafeBazaar)
        {
            CafeBazaarInAppHelper.Instance.Init();
        }
        else
        {
            MyketInAppHelper.Instance.Init();
        }
    }

    int indexOf(string id)
    {
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].id.ToLower() == id.ToLower())
            {
                return i;
            }
        }

        return -1;
    }

    public void Buy(string id, Action<int, bool, string> done)
    {
        int index = indexOf(id);
        if (index < 0)
        {
            done?.Invoke(-1, false, "Unknown item: " + id);
            return;
        }

        _done = done;
        _buyingIndex = index;
        if (Store == Stores.CafeBazaar)
        {
            CafeBazaarInAppHelper.Instance.BuyProduct(index);
        }
        else
        {
            MyketInAppHelper.Instance.BuyProduct(index);
        }
    }

    /// <summary>
    /// Answers the pending buy of this item; a purchase no buy is waiting for grants nothing.
    /// </summary>
    public void InAppPurchaseDone(int index, string token)
    {
        if (_done == null || index != _buyingIndex)
        {
            return;
        }

        Action<int, bool, string> done = _done;
        _done = null;
        done(index, true, token);
    }

    /// <summary>
    /// True when the purchase answered the pending buy and its item is consumable, so the store
    /// may consume it.
    /// </summary>
    public bool InAppPurchaseDone(string id, string token)
    {
        int index = indexOf(id);
        if (index < 0 || _done == null || index != _buyingIndex)
        {
            return false;
        }

        InAppPurchaseDone(index, token);
        return items[index].isConsumable;
    }

    public void InAppPurchaseFailed(string message)
    {
        Action<int, bool, string> done = _done;
        _done = null;
        done?.Invoke(_buyingIndex, false, message);
    }
}

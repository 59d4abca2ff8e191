/*
 * Shows a promotional item two seconds after start, opens and closes a panel through Active and
 * Deactive, and opens the store page that matches the current store.
 */
using UnityEngine;

public class AnotherGameAd : MonoBehaviour
{
    [SerializeField]
    GameObject _obj,_item;

    [SerializeField]
    string MyketLink, CafeLink;

    private void Start()
    {
        _obj.SetActive(false);
        _item.SetActive(false);
        Invoke("activeItem",2f);
    }

    void activeItem()
    {
        _item.SetActive(true);
    }

    public void Active()
    {
        _obj.SetActive(true);

    }

    public void Download()
    {
                // Only the two listed stores open a link; any other store value leaves Download
                // doing nothing.
                switch (InAppPurchases.Instance.Store)
                {
                    case InAppPurchases.Stores.CafeBazaar:
                        Application.OpenURL(CafeLink);

                        break;
                    case InAppPurchases.Stores.Myket:
                        Application.OpenURL(MyketLink);
                        break;
                }
    }

    public void Deactive()
    {
        _obj.SetActive(false);

    }

}

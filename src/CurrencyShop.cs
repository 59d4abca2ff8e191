using UnityEngine;

/// <summary>
/// The shop page: one page per tab, the buy tabs' items filled from CurrencyDB.
/// </summary>
public class CurrencyShop : MonoBehaviour
{
    private static CurrencyShop _refrence;
    public static CurrencyShop Instance { get { return _refrence; } }

    public enum Tab
    {
        Coin, Gem, Chest, Special, Free
    }

    [SerializeField]
    private GameObject _obj;
    [SerializeField]
    private CurrencyShop_TabButton[] _tabButtons;
    /// <summary>
    /// One page per tab, in Tab order; the Free page carries CurrencyShop_FreeTab.
    /// </summary>
    [SerializeField]
    private GameObject[] _pages;
    [SerializeField]
    private UI_CurrencyShop_Item[] _coinItems;
    [SerializeField]
    private UI_CurrencyShop_Item[] _gemItems;
    [SerializeField]
    private UI_CurrencyShop_Item[] _chestItems;
    [SerializeField]
    private UI_CurrencyShop_Item[] _specialItems;

    private Tab _currentTab;

    private void Awake()
    {
        _refrence = this;
        DontDestroyOnLoad(gameObject);
        _obj.SetActive(false);
    }

    public void Show()
    {
        ShowTab(_currentTab);
    }

    public void Hide()
    {
        _obj.SetActive(false);
    }

    public void ShowTab(Tab tab)
    {
        _currentTab = tab;
        _obj.SetActive(true);
        for (int i = 0; i < _tabButtons.Length; i++)
        {
            _tabButtons[i].Refresh(tab);
        }

        CurrencyDB db = CurrencyDB.Instance;
        switch (tab)
        {
            case Tab.Coin:
                fill(_coinItems, 0, db.CoinPacks);
                break;
            case Tab.Gem:
                fill(_gemItems, 1, db.GemPacks);
                break;
            case Tab.Chest:
                fill(_chestItems, 2, db.Chests);
                break;
            case Tab.Special:
                fill(_specialItems, 3, db.SpecialPacks);
                break;
        }

        for (int i = 0; i < _pages.Length; i++)
        {
            _pages[i].SetActive(i == (int)tab);
        }
    }

    /// <summary>
    /// type follows CurrencyDB.Buy; items beyond the database's packs are hidden.
    /// </summary>
    void fill(UI_CurrencyShop_Item[] items, int type, CurrencyDB.CurrencyBuyPack[] packs)
    {
        for (int i = 0; i < items.Length; i++)
        {
            bool hasPack = i < packs.Length;
            items[i].gameObject.SetActive(hasPack);
            if (hasPack)
            {
                items[i].Init(type, i, packs[i]);
            }
        }
    }

    public void OnWellcomeOfferClick()
    {
        // The database grants the offer or shows the failure message itself.
        CurrencyDB.Instance.OnClickBuyWellcomeOffer("", (s) => { });
    }
}

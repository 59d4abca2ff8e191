/*
 * Fills one shop entry from a CurrencyBuyPack and forwards its click to CurrencyDB.Buy with the
 * type and index it was given. Init shows the amount, or the FarsiName for chests, and the price.
 * It then enables only the price icon for the pack's currency. For cash packs it also shows a
 * discounted price when the server discount is below 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_CurrencyShop_Item : MonoBehaviour
{
    public Text AmountText;
    public Text PriceText;
    public GameObject CashValueObj;
    public GameObject GemValueObj;
    public GameObject CoinValueObj;
    public GameObject DiscountObj;
    public Text DiscountPrice;

    int _type;
    int _index;

    public void Init(int type, int index, CurrencyDB.CurrencyBuyPack pack)
    {
        _type = type;
        _index = index;

        if (type == 2)
        {
            //Chest
            AmountText.text = pack.FarsiName;
        }
        else
        {
            AmountText.text = MathHelper.GetStringWithComma(pack.Amount);
        }
        PriceText.text = MathHelper.GetStringWithComma(pack.Price);

        CashValueObj.SetActive(false);
        GemValueObj.SetActive(false);
        CoinValueObj.SetActive(false);
        if (DiscountObj != null)
        {
            DiscountObj.SetActive(false);
        }

        switch (pack.BuyWithCurrency)
        {
            case CurrencyDB.CurrencyType.Coin:
                CoinValueObj.SetActive(true);
                break;
            case CurrencyDB.CurrencyType.Gem:
                GemValueObj.SetActive(true);
                break;
            case CurrencyDB.CurrencyType.Cash:
                CashValueObj.SetActive(true);
                if (ServerSystem.Instance.GetDiscount < 1f)
                {
                    if (DiscountObj != null)
                    {
                        DiscountObj.SetActive(true);
                    }
                    // Example: a price of 10000 with a discount of 0.8 shows 8000, rounded to a
                    // whole number.
                    DiscountPrice.text = MathHelper.GetStringWithComma(Mathf.RoundToInt(pack.Price * ServerSystem.Instance.GetDiscount));
                }
                break;
        }
    }

    public void OnClick()
    {
        CurrencyDB.Instance.Buy(_type, _index, (s) =>
        {
            // After a failed purchase, a coin item reopens the coin tab, and a chest item, which
            // is paid in gems, opens the gem tab. Other types stay where they are.
            if (!s)
            {
                if (_type == 0)
                {
                    CurrencyShop.Instance.ShowTab(CurrencyShop.Tab.Coin);
                }
                else if (_type == 2)
                {
                    CurrencyShop.Instance.ShowTab(CurrencyShop.Tab.Gem);
                }
            }
        });
    }
}

/*
 * Defines the purchasable currency packs in one loaded asset and turns a purchase request into
 * either a store purchase through InAppPurchases or a gem spend through CoinSystem. Buy picks the
 * pack array by a numeric type and an index, then waits for the asynchronous purchase callback. On
 * success it credits the matching currency and reports true to the caller's result callback; on
 * failure it shows a message box and reports false. OnValidate renames coin and gem packs from
 * their array positions.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "DataBase/Currency")]
public class CurrencyDB : ScriptableObject
{
    static CurrencyDB _refrence;
    public static CurrencyDB Instance
    {
        get
        {
            if (!_refrence)
            {
                _refrence = Resources.Load<CurrencyDB>("DataBases/CurrencyDB");
            }

            return _refrence;
        }
    }

    public CurrencyBuyPack[] CoinPacks;
    public CurrencyBuyPack[] GemPacks;
    public CurrencyBuyPack[] Chests;
    public CurrencyBuyPack[] SpecialPacks;

    public CurrencyBuyPack FirstSpecialOffer;

    private void OnValidate()
    {
        for (int i = 0; i < CoinPacks.Length; i++)
        {
            // Names are 1-based: the first element becomes "Coin 1".
            CoinPacks[i].Name = "Coin " + (i + 1);
        }

        for (int i = 0; i < GemPacks.Length; i++)
        {
            GemPacks[i].Name = "Gem " + (i + 1);
        }
    }

    /// <summary>
    /// The cart argument is not read. The grant comes from FirstSpecialOffer.OtherAmounts, with
    /// element 0 as gems and element 1 as coins, so that array needs at least two entries.
    /// </summary>
    public void OnClickBuyWellcomeOffer(string cart, System.Action<bool> result)
    {
        InAppPurchases.Instance.Buy(FirstSpecialOffer.CafeID, (itemIndex, succ, desc) =>
        {
            if (succ)
            {
                CoinSystem.Instance.AddGem(FirstSpecialOffer.OtherAmounts[0]);
                CoinSystem.Instance.AddCoin(FirstSpecialOffer.OtherAmounts[1]);
                result(true);
            }
            else
            {
                MessageBox.Instance.ShowMessage(".ﺪﻣﺁ ﺶﯿﭘ ﯽﻠﻜﺸﻣ ﺎﻤﺷ ﺪﯾﺮﺧ ﻡﺎﮕﻨﻫ ﺭﺩ", ".ﺪﯿﻨﻛ ﺵﻼﺗ ﻩﺭﺎﺑﻭﺩ ﺎﻔﻄﻟ", null);
                result(false);
            }
        });
    }

    /// <summary>
    /// type selects the array: 0 for coins, 1 for gems, 2 for chests and 3 for special packs. Any
    /// other value starts nothing and never calls result, and index must lie within the chosen
    /// array.
    /// </summary>
    public void Buy(int type, int index, System.Action<bool> result)
    {
        //Type : Coin - Gem - Chest
        if (type == 0)
        {
            //Coin
            InAppPurchases.Instance.Buy(CoinPacks[index].CafeID, (itemIndex, succ, desc) =>
            {
                if (succ)
                {
                    CoinSystem.Instance.AddCoin(CoinPacks[index].Amount);
                    result(true);
                }
                else
                {
                    MessageBox.Instance.ShowMessage(".ﺪﻣﺁ ﺶﯿﭘ ﯽﻠﻜﺸﻣ ﺎﻤﺷ ﺪﯾﺮﺧ ﻡﺎﮕﻨﻫ ﺭﺩ", ".ﺪﯿﻨﻛ ﺵﻼﺗ ﻩﺭﺎﺑﻭﺩ ﺎﻔﻄﻟ", null);
                    result(false);
                }
            });
        }
        else if (type == 1)
        {
            //Gem
            InAppPurchases.Instance.Buy(GemPacks[index].CafeID, (itemIndex, succ, desc) =>
            {
                if (succ)
                {
                    CoinSystem.Instance.AddGem(GemPacks[index].Amount);
                    result(true);
                }
                else
                {
                    MessageBox.Instance.ShowMessage(".ﺪﻣﺁ ﺶﯿﭘ ﯽﻠﻜﺸﻣ ﺎﻤﺷ ﺪﯾﺮﺧ ﻡﺎﮕﻨﻫ ﺭﺩ", ".ﺪﯿﻨﻛ ﺵﻼﺗ ﻩﺭﺎﺑﻭﺩ ﺎﻔﻄﻟ", null);
                    result(false);
                }
            });
        }
        else if (type == 2)
        {
            //Chest
            CoinSystem.Instance.UseGem(Chests[index].Price, true, (s) =>
            {
                // Chests are paid with gems, not through a store purchase. The chest's Price goes
                // to UseGem and its success flag is forwarded unchanged; no reward is granted
                // here.
                result(s);
            });
        }
        else if (type == 3)
        {
            //Special Packs
            InAppPurchases.Instance.Buy(SpecialPacks[index].CafeID, (itemIndex, succ, desc) =>
            {
                if (succ)
                {
                    CoinSystem.Instance.AddCoin(SpecialPacks[index].Amount);
                    // Special packs grant Amount as coins and pass OtherAmounts[0] to
                    // OfflineWorker, so each special pack needs at least one OtherAmounts entry.
                    OfflineWorker.Instance.OnSuccesfullBuy(SpecialPacks[index].OtherAmounts[0]);
                    result(true);
                }
                else
                {
                    MessageBox.Instance.ShowMessage(".ﺪﻣﺁ ﺶﯿﭘ ﯽﻠﻜﺸﻣ ﺎﻤﺷ ﺪﯾﺮﺧ ﻡﺎﮕﻨﻫ ﺭﺩ", ".ﺪﯿﻨﻛ ﺵﻼﺗ ﻩﺭﺎﺑﻭﺩ ﺎﻔﻄﻟ", null);
                    result(false);
                }
            });
        }
    }

    [System.Serializable]
    public class CurrencyBuyPack
    {
        public string Name;
        public string FarsiName;
        public int Amount;
        public CurrencyType BuyWithCurrency;
        public int Price;
        /// <summary>
        /// Store product identifier passed to InAppPurchases.Buy for packs bought with cash.
        /// </summary>
        public string CafeID;

        /// <summary>
        /// Extra grant values whose meaning depends on the pack: see the welcome offer and the
        /// special pack branch of Buy.
        /// </summary>
        public int[] OtherAmounts;
    }
    public enum CurrencyType
    {
        Coin, Gem, Cash
    }
}

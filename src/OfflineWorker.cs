using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// A hired worker earns coins while the game is closed too: income since the last payout at the
/// worker's hourly rate, up to a cap. Workers are sold as CurrencyDB's special packs.
/// </summary>
public class OfflineWorker : MonoBehaviour
{
    private static OfflineWorker _refrence;
    public static OfflineWorker Instance { get { return _refrence; } }

    [SerializeField]
    private GameObject _page;
    /// <summary>
    /// Coins an hour, by worker index.
    /// </summary>
    [SerializeField]
    private int[] _coinPerHour = { 100, 200, 400 };
    /// <summary>
    /// Income stops growing after this many hours without a payout.
    /// </summary>
    [SerializeField]
    private float _maxHours = 12f;

    private Action<bool> _pageResult;

    const string LastPayKey = "OfflineWorker-LastPay";

    public bool IsPurchased
    {
        get { return UserData.GetBool("OfflineWorker-IsPurchased"); }
        private set { UserData.SetBool("OfflineWorker-IsPurchased", value); }
    }

    public int WorkerIndex
    {
        get { return UserData.GetInt("OfflineWorker-WorkerIndex"); }
        private set { UserData.SetInt("OfflineWorker-WorkerIndex", value); }
    }

    public int Coin
    {
        get
        {
            string lastPay = PlayerPrefs.GetString(LastPayKey, "");
            if (!IsPurchased || lastPay == "")
            {
                return 0;
            }

            double hours = (DateTime.Now - DateTime.Parse(lastPay, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind)).TotalHours;
            // A clock set back earns nothing rather than a negative amount.
            if (hours < 0)
            {
                hours = 0;
            }

            return (int)Math.Min(GetMaxInCome(), hours * _coinPerHour[WorkerIndex]);
        }
    }

    private void Awake()
    {
        _refrence = this;
        _page.SetActive(false);
    }

    public int GetMaxInCome()
    {
        return Mathf.RoundToInt(_coinPerHour[WorkerIndex] * _maxHours);
    }

    public void ResetCoin()
    {
        PlayerPrefs.SetString(LastPayKey, DateTime.Now.ToString("o", CultureInfo.InvariantCulture));
    }

    public void ShowPage(Action<bool> result)
    {
        _pageResult = result;
        _page.SetActive(true);
    }

    public void OnSuccesfullBuy(int workerIndex)
    {
        IsPurchased = true;
        WorkerIndex = workerIndex;
        ResetCoin();
    }

    /// <summary>
    /// index is the worker's special pack; a failed buy leaves the page open (CurrencyDB shows
    /// why).
    /// </summary>
    public void OnBuyClick(int index)
    {
        CurrencyDB.Instance.Buy(3, index, ok =>
        {
            if (ok)
            {
                closePage(true);
            }
        });
    }

    public void OnCloseClick()
    {
        closePage(false);
    }

    void closePage(bool bought)
    {
        Action<bool> result = _pageResult;
        _pageResult = null;
        _page.SetActive(false);
        result?.Invoke(bought);
    }
}

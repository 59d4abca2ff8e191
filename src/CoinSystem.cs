using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's coins and gems, saved through UserData and shown on the counter.
/// </summary>
public class CoinSystem : MonoBehaviour
{
    private static CoinSystem _refrence;
    public static CoinSystem Instance { get { return _refrence; } }

    [SerializeField]
    private GameObject _obj;
    [SerializeField]
    private Text _coinText;
    [SerializeField]
    private Text _gemText;

    [Header("Coin effect")]
    [SerializeField]
    private GameObject _coinCircle;
    /// <summary>
    /// Children of the circle the coins gather at, one coin each.
    /// </summary>
    [SerializeField]
    private Transform[] _circleTargets;
    /// <summary>
    /// Where the counter is, in viewport units, beyond the view's edge so the coins leave the view
    /// there and go back to the pool.
    /// </summary>
    [SerializeField]
    private Vector2 _counterViewportPos = new Vector2(0.2f, 1.3f);
    /// <summary>
    /// No more coins are out at once than this, which must not exceed CoinPool's poolSize.
    /// </summary>
    [SerializeField]
    private int _maxCoinsOut = 4;
    [SerializeField]
    private float _coinDelay = 0.05f;

    private readonly List<GameObject> _coinsOut = new List<GameObject>();

    public enum VisibilityState
    {
        IsShowen, IsHidden
    }

    public VisibilityState CurrentState
    {
        get { return _obj.activeSelf ? VisibilityState.IsShowen : VisibilityState.IsHidden; }
        set { _obj.SetActive(value == VisibilityState.IsShowen); }
    }

    public int Coin
    {
        get { return UserData.GetInt("Coin"); }
        private set
        {
            UserData.SetInt("Coin", value);
            refresh();
        }
    }

    public int Gem
    {
        get { return UserData.GetInt("Gem"); }
        private set
        {
            UserData.SetInt("Gem", value);
            refresh();
        }
    }

    private void Awake()
    {
        _refrence = this;
        DontDestroyOnLoad(gameObject);
        refresh();
    }

    void refresh()
    {
        _coinText.text = MathHelper.GetStringWithComma(Coin);
        _gemText.text = MathHelper.GetStringWithComma(Gem);
    }

    public void AddCoin(int amount, bool effect = true)
    {
        Coin += amount;
        if (effect && CoinPool.instance && Camera.main)
        {
            playCoinEffect(Camera.main);
        }
    }

    public void AddGem(int amount)
    {
        Gem += amount;
    }

    /// <summary>
    /// Spends price coins when there are enough; otherwise answers false, opening the coin tab of
    /// the shop when showShop is set.
    /// </summary>
    public void UseCoin(int price, bool showShop, Action<bool> result)
    {
        if (Coin >= price)
        {
            Coin -= price;
            result?.Invoke(true);
            return;
        }

        if (showShop)
        {
            CurrencyShop.Instance.ShowTab(CurrencyShop.Tab.Coin);
        }
        result?.Invoke(false);
    }

    public void UseGem(int price, bool showShop, Action<bool> result)
    {
        if (Gem >= price)
        {
            Gem -= price;
            result?.Invoke(true);
            return;
        }

        if (showShop)
        {
            CurrencyShop.Instance.ShowTab(CurrencyShop.Tab.Gem);
        }
        result?.Invoke(false);
    }

    /// <summary>
    /// The circle spins at the middle of the view; coins gather at its targets, then fly off the
    /// view's edge toward the counter one after another.
    /// </summary>
    void playCoinEffect(Camera cam)
    {
        Vector3 center = cam.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f));
        Vector3 counterPos = cam.ScreenToWorldPoint(new Vector3(Screen.width * _counterViewportPos.x, Screen.height * _counterViewportPos.y, 0f));
        center.z = 0f;
        counterPos.z = 0f;

        // Re-enabling the circle restarts its spin.
        _coinCircle.transform.position = center;
        _coinCircle.SetActive(false);
        _coinCircle.SetActive(true);

        // A coin back in the pool is inactive; one of an older, destroyed pool compares null.
        _coinsOut.RemoveAll(c => c == null || !c.activeSelf);
        for (int i = 0; i < _circleTargets.Length && _coinsOut.Count < _maxCoinsOut; i++)
        {
            GameObject coinObj = CoinPool.instance.GetObjFromPool(center);
            Coin coin = coinObj.GetComponent<Coin>();
            coin.CircleTarget = _circleTargets[i];
            coin.FinalTarget = counterPos;
            coin.Delay = i * _coinDelay;
            _coinsOut.Add(coinObj);
        }
    }
}

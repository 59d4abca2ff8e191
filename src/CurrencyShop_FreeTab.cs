/*
 * Drives the free-coin tab of the currency shop: a rewarded ad slot gated by a cooldown, plus
 * one-time coin rewards for visiting external links. Refresh picks one of three ad states from
 * MainManager's last ad time, its delay and current ad availability, then toggles the matching
 * panels and tick marks. Update either counts down to the end of the cooldown or re-polls
 * availability every ten seconds. A link reward is granted only after the click records a start
 * time, the app loses focus, and focus returns more than SecondToConfirm seconds later. Each link
 * reward is granted at most once, tracked by a persisted flag.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CurrencyShop_FreeTab : MonoBehaviour
{
    public GameObject Ad_NotAvailble;
    public GameObject Ad_Timer;
    public GameObject AdAvailble;

    public Text Ad_TimerText;
    public Text Ad_RewardCoinText;
    public Text TelegramCoinTex;
    public Text InstagramCoinText;
    public Text ShareCoinText;
    public GameObject TelegramTick;
    public GameObject InstagramTick;
    public GameObject ShareTick;

    public Texture2D ImageForShare;
    public Texture2D ImageForShareMyket;

    float currentTimer;
    public AdState CurrentState;

    /// <summary>
    /// Persisted flags. Once a flag is true, its reward is never granted again.
    /// </summary>
    public bool TelegramEarned { get { return UserData.GetBool("TelegramEarned"); } set { UserData.SetBool("TelegramEarned", value); } }
    public bool InstagramEarned { get { return UserData.GetBool("InstagramEarned"); } set { UserData.SetBool("InstagramEarned", value); } }
    public bool ShareEarned { get { return UserData.GetBool("ShareEarned"); } set { UserData.SetBool("ShareEarned", value); } }

    public string TelegramURL;
    public string InstagramURL;
    public string ShareSubject;
    [Multiline]
    public string ShareDesc;
    [Multiline]
    public string ShareDescMyket;



    private void Start()
    {
        TelegramCoinTex.text = "ﻪﮑﺳ " + MathHelper.GetStringWithComma(NecessaryInfo.Instance.FreeCoin_Telegram);
        InstagramCoinText.text = "ﻪﮑﺳ " + MathHelper.GetStringWithComma(NecessaryInfo.Instance.FreeCoin_Instagram);
        ShareCoinText.text = "ﻪﮑﺳ " + MathHelper.GetStringWithComma(NecessaryInfo.Instance.FreeCoin_Share);
    }

    private void OnEnable()
    {
        // Skips Refresh while MainManager does not exist yet, since Refresh reads its ad fields.
        if (MainManager.Instance)
        {
            Refresh();
        }
    }

    public void Refresh()
    {
        Ad_RewardCoinText.text = "ﻪﻜﺳ " + MathHelper.GetStringWithComma(MainManager.Instance.AdReward_Reward);

        // Example: with the last ad at time 100 and a delay of 60, the Timer state lasts until
        // Time.time reaches 160.
        if (Time.time >= MainManager.Instance.AdReward_LastTime + MainManager.Instance.AdReward_Delay)
        {
            //Time Reached :
            if (InterestialAdManager.Instance.IsAdAvailable)
            {
                //Ad Availble :
                CurrentState = AdState.Availble;
                Ad_NotAvailble.SetActive(false);
                Ad_Timer.SetActive(false);
                AdAvailble.SetActive(true);
            }
            else
            {
                //Ad Not Availble :
                CurrentState = AdState.NotAvailble;
                // Resets the counter so Update checks availability again ten seconds from now.
                currentTimer = 0;
                Ad_NotAvailble.SetActive(true);
                Ad_Timer.SetActive(false);
                AdAvailble.SetActive(false);
            }
        }
        else
        {
            //Time Not Reach :
            CurrentState = AdState.Timer;
            Ad_NotAvailble.SetActive(false);
            Ad_Timer.SetActive(true);
            AdAvailble.SetActive(false);

            // Seconds left in the cooldown. In the example above, at time 130 this is 30.
            currentTimer = MainManager.Instance.AdReward_LastTime + MainManager.Instance.AdReward_Delay - Time.time;
        }

        InstagramTick.SetActive(InstagramEarned);
        TelegramTick.SetActive(TelegramEarned);
        ShareTick.SetActive(ShareEarned);
    }


    bool checkingFocus;
    bool isOut;
    DateTime startTime;
    /// <summary>
    /// Seconds the app must stay out of focus after a link click before the reward counts.
    /// </summary>
    public int SecondToConfirm = 3;

    int currentType;
    // 0 -> Share
    // 1 -> Instagram
    // 2 -> telegram
    public enum AdState
    {
        Availble, NotAvailble, Timer
    }

    void Update()
    {
        switch (CurrentState)
        {
            case AdState.NotAvailble:
                currentTimer += Time.deltaTime;
                // Polls ad availability every ten seconds while no ad is ready.
                if(currentTimer > 10)
                {
                    currentTimer = 0;
                    Refresh();
                }

                break;
            case AdState.Timer:
                currentTimer -= Time.deltaTime;
                // Shows the rounded seconds left. At zero, Refresh runs again; because Time.time
                // has then passed the cooldown, the state moves to Availble or NotAvailble.
                Ad_TimerText.text = MathHelper.GetTimeString(Mathf.RoundToInt(currentTimer));

                if (currentTimer <= 0)
                {
                    Refresh();
                }

                break;
            case AdState.Availble:
                break;
        }
    }

    public void OnClickShowAd()
    {
        // Checks availability again because an ad can stop being available after the last Refresh.
        // If none is ready, Refresh brings the panels up to date instead.
        if(CurrentState == AdState.Availble && InterestialAdManager.Instance.IsAdAvailable)
        {
            InterestialAdManager.Instance.ShowAd((r, d) => { AdResult(r, d); },"free_coin");
        }
        else
        {
            Refresh();
        }
    }
    void AdResult(AdShowResult result , string desc)
    {
        switch (result)
        {
            case AdShowResult.CancelledByUser:
                MessageBox.Instance.ShowMessage("ﯽﺗﺎﻐﯿﻠﺒﺗ ىﻮﯾﺪﯾﻭ ﺪﯾﺎﺑ ﻩﺰﯾﺎﺟ ﺖﻓﺎﯾﺭﺩ ىﺍﺮﺑ",
                    ".ﺪﯿﻨﻛ ﻩﺪﻫﺎﺸﻣ ﺎﻬﺘﻧﺍ ﺎﺗ ﺍﺭ",
                    () => { });
                break;
            case AdShowResult.Showed:
            case AdShowResult.Installed:
                // Restarts the cooldown right away, but the coins are added only when the message
                // box callback runs.
                MainManager.Instance.AdReward_LastTime = Time.time;
                MessageBox.Instance.ShowMessage("ﺎﻤﺷ ﻪﺑ ﯽﺗﺎﻐﯿﻠﺒﺗ ىﻮﯾﺪﯾﻭ ﻩﺰﯾﺎﺟ ﻪﻜﺳ *".Replace("*", "" + MainManager.Instance.AdReward_Reward)
                    , "ط¢ظپط±غŒظ† ",
                     () => { CoinSystem.Instance.AddCoin(MainManager.Instance.AdReward_Reward); });
                break;
            case AdShowResult.ReachLimit:
                MessageBox.Instance.ShowMessage("ﺪﯾﺩﺮﻛ ﻩﺪﻫﺎﺸﻣ ﺍﺭ ﺩﻮﺧ ﻪﻧﺍﺯﻭﺭ ﻎﯿﻠﺒﺗ ١٠ ﺎﻤﺷ"
                    , ".ﺪﯿﻨﻛ ﺵﻼﺗ ﻩﺭﺎﺑﻭﺩ ﺍﺩﺮﻓ ﺎﻔﻄﻟ",
                     () => { });
                break;


            case AdShowResult.Failed:
            default:
                break;
        }
        // Runs for every result so the panels show the new cooldown or availability.
        Refresh();
    }

    public void OnTelegramClick()
    {
        // Tracking starts before the link opens, so the focus loss caused by OpenURL is recorded.
        checkFocus(2);
        Application.OpenURL(TelegramURL);
    }
    public void OnInstagramClick()
    {
        checkFocus(1);
        Application.OpenURL(InstagramURL);
    }
    public void OnShareClick()
    {
        string totalDesc = ShareDesc;
        Texture2D sendingTex = ImageForShare;

        if (InAppPurchases.Instance.Store == InAppPurchases.Stores.Myket)
        {
            totalDesc = ShareDescMyket;
            sendingTex = ImageForShareMyket;
        }
    }

    void checkFocus(int type)
    {
        // Only one pending check exists. A second click replaces the type and restarts the clock.
        currentType = type;
        startTime = System.DateTime.Now;
        checkingFocus = true;
        isOut = false;
    }
    void focusIsCorrect()
    {
        switch (currentType)
        {
            case 0:
                //Share :
                if (!ShareEarned)
                {
                    ShareEarned = true;
                    CoinSystem.Instance.AddCoin(NecessaryInfo.Instance.FreeCoin_Share);
                }
                break;
            case 1:
                //insta :
                if (!InstagramEarned)
                {
                    InstagramEarned = true;
                    CoinSystem.Instance.AddCoin(NecessaryInfo.Instance.FreeCoin_Instagram);
                }
                break;
            case 2:
                //Telegram :
                if (!TelegramEarned)
                {
                    TelegramEarned = true;
                    CoinSystem.Instance.AddCoin(NecessaryInfo.Instance.FreeCoin_Telegram);
                }
                break;
        }
        Refresh();
    }

    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            // Requires a recorded focus loss; regaining focus without having left does nothing.
            // The check is cleared either way, so a visit that is too short forfeits this attempt
            // until the next click.
            if (isOut && checkingFocus)
            {
                checkingFocus = false;
                if ((DateTime.Now - startTime).TotalSeconds > SecondToConfirm)
                {
                    focusIsCorrect();
                }
            }
        }
        else
        {
            if (checkingFocus)
            {
                isOut = true;
            }
        }
    }
}

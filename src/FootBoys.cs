/*
 * Runs the interaction point for an offline worker, showing worker models and the buy and
 * collect-coin interactables according to OfflineWorker's state. The buy flow plays an intro
 * conversation once per component instance, then OfflineWorker's page, then a bought or not-bought
 * conversation. When the environment index is 1, the Prison variants of these conversations are
 * used. The collect flow may offer an interstitial ad to double the payout before pay adds coins
 * and resets the worker's balance. Both flows freeze the character on entry and unfreeze it when
 * they finish.
 */
using Conversation;
using System;

using StorySystem;
using UnityEngine;

public class FootBoys : MonoBehaviour
{
    public GameObject[] Workers;
    public GameObject[] GiveCoinInteract;
    public GameObject BuyInteract;

    public ConversationData IntroCon;
    public ConversationData IntroConPrison;
    public ConversationData BuyyedCon;
    public ConversationData BuyyedConPrison;
    public ConversationData NotBuyyedCon;
    public ConversationData NotBuyyedConPrison;

    public ConPack[] ConPacks;

    bool saidIntro;

    private void Start()
    {
        // The first Refresh runs 0.3 s after Start and reads OfflineWorker.Instance at that time.
        Invoke(nameof(Refresh), .3f);
    }

    [Serializable]
    public class ConPack
    {
        public ConversationData[] NormalPay;
        public ConversationData[] LongTimePay;
    }

    public void Refresh()
    {
        // Everything is hidden first, and then only the interactables that apply are re-enabled.
        for (int i = 0; i < GiveCoinInteract.Length; i++)
        {
            GiveCoinInteract[i].SetActive(false);
        }
        BuyInteract.SetActive(false);

        if (OfflineWorker.Instance.IsPurchased)
        {
            for (int i = 0; i < Workers.Length; i++)
            {
                // After a purchase, only the hired worker stays visible.
                Workers[i].SetActive(i == OfflineWorker.Instance.WorkerIndex);
            }

            // The collect interactable appears only while coins are waiting.
            if (OfflineWorker.Instance.Coin > 0)
            {
                GiveCoinInteract[OfflineWorker.Instance.WorkerIndex].SetActive(true);
            }
            else
            {
                GiveCoinInteract[OfflineWorker.Instance.WorkerIndex].SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < Workers.Length; i++)
            {
                Workers[i].SetActive(true);
            }
            BuyInteract.SetActive(true);
        }
    }

    public void OnBuyClick()
    {
        Story_GamePlay.Instance.FreezeCharacter();
        // saidIntro is a plain field, so the intro plays again after the component is recreated.
        if (saidIntro)
        {
            ShowBuyPage();
        }
        else
        {
            saidIntro = true;
            var con = IntroCon;
            if (Story_EnvManager.Instance.CurrentEnv == 1)
                con = IntroConPrison;
            ConversationSystem.Instance.PlayConversation(con, r =>
            {
                ShowBuyPage();
            });
        }
    }

    public void OnGetCoinClick()
    {
        Story_GamePlay.Instance.FreezeCharacter();
        // Reset to 1 so a doubled earlier payout does not carry over.
        ratio = 1;
        if (OfflineWorker.Instance.Coin == OfflineWorker.Instance.GetMaxInCome())
        {
            var c = ConPacks[OfflineWorker.Instance.WorkerIndex].LongTimePay[UnityEngine.Random.Range(0, ConPacks[OfflineWorker.Instance.WorkerIndex].LongTimePay.Length)];
        }
        else
        {
            var c = ConPacks[OfflineWorker.Instance.WorkerIndex].NormalPay[UnityEngine.Random.Range(0, ConPacks[OfflineWorker.Instance.WorkerIndex].NormalPay.Length)];
        }

        // The ad is offered only when the timing allows and an ad is loaded; otherwise a plain
        // message is shown and its callback pays.
        if (AdTiming.Instance.CanPlay() && InterestialAdManager.Instance.IsAdAvailable)
            MessageBox.Instance.AskMeessage("ﺎﺑ ﺪﯿﻫﺍﻮﺨﯿﻣ ﺎﯾﺁ .ﺖﺳﺍ ﻪﻜﺳ * ﺎﻤﺷ ﺪﻣﺁﺭﺩ".Replace("*", OfflineWorker.Instance.Coin.ToString()),
                "؟ﺪﯿﻨﻛ ﺮﺑﺍﺮﺑﻭﺩ ﺍﺭ ﻥﺁ ﻩﺎﺗﻮﻛ ﻮﯾﺪﯾﻭ ﻚﯾ ﻥﺪﯾﺩ",
             answer =>
        {
            if (answer)
                InterestialAdManager.Instance.ShowAd((adResult, name) =>
                {
                    // Every result reaches pay(); only Showed or Installed doubles the payout, and
                    // Failed or Cancelled shows a message but still pays at the base ratio.
                    switch (adResult)
                    {
                        case AdShowResult.Failed:
                        case AdShowResult.CancelledByUser:
                            MessageBox.Instance.ShowMessage("ﯽﺗﺎﻐﯿﻠﺒﺗ ىﻮﯾﺪﯾﻭ ﺪﯾﺎﺑ ﻩﺰﯾﺎﺟ ﺖﻓﺎﯾﺭﺩ ىﺍﺮﺑ",
                                ".ﺪﯿﻨﻛ ﻩﺪﻫﺎﺸﻣ ﺎﻬﺘﻧﺍ ﺎﺗ ﺍﺭ",
                                () => { });
                            break;

                        case AdShowResult.Showed:
                        case AdShowResult.Installed:
                            ratio = 2;
                            break;

                        case AdShowResult.ReachLimit:
                            break;

                        default:
                            break;
                    }
                    pay();
                }, "offlineWorker", false);
            else
            {
                // Declining the ad pays the base amount.
                ratio = 1;
                pay();
            }
        });
        else
        {
            MessageBox.Instance.ShowMessage(".ﺖﺳﺍ ﻪﻜﺳ * ﺎﻤﺷ ﺪﻣﺁﺭﺩ".Replace("*", OfflineWorker.Instance.Coin.ToString()), "", () =>
            {
                pay();
            });
        }
    }

    /// <summary>
    /// Payout multiplier read by pay(); set to 2 only by a shown or installed ad.
    /// </summary>
    int ratio = 1;

    void pay()
    {
        GiveCoinInteract[OfflineWorker.Instance.WorkerIndex].SetActive(false);
        // Coin is read before ResetCoin below, so this order keeps the amount paid.
        CoinSystem.Instance.AddCoin(OfflineWorker.Instance.Coin * ratio, false);
        OfflineWorker.Instance.ResetCoin();
        Story_GamePlay.Instance.UnFreeze();
    }

    void ShowBuyPage()
    {
        // The character stays frozen through the page and the conversation; the conversation
        // callbacks unfreeze it.
        OfflineWorker.Instance.ShowPage((bought) =>
        {
            if (bought)
            {
                BuyInteract.SetActive(false);
                ConversationData con = BuyyedCon;
                if (Story_EnvManager.Instance.CurrentEnv == 1)
                    con = BuyyedConPrison;
                ConversationSystem.Instance.PlayConversation(con, r => { Story_GamePlay.Instance.UnFreeze(); });
            }
            else
            {
                var con = NotBuyyedCon;
                if (Story_EnvManager.Instance.CurrentEnv == 1)
                    con = NotBuyyedConPrison;
                ConversationSystem.Instance.PlayConversation(con, r =>
                {
                    Story_GamePlay.Instance.UnFreeze();
                });
            }
        });
    }
}

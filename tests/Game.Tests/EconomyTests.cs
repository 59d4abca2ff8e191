/*
 * Tests for the coin and gem balances, the currency shop, in-app purchases through either store,
 * ads and their daily limit, the offline worker's income, and a few helper and database classes.
 * Most tests first boot the game through the GameTest helpers, then call the UI handlers directly
 * and check private fields read by reflection through Field. Progress that must outlive a boot is
 * checked by resetting the engine and booting again on the same prefs file. Tests that only touch
 * a database or helper do not boot at all.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using AdiveryUnity;
using Conversation;
using StorySystem;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class EconomyTests : GameTest
{
    /// <summary>
    /// Shortcut to the coin singleton; it is only valid after Boot or Story has built the scene.
    /// </summary>
    static CoinSystem Coins => CoinSystem.Instance;
    /// <summary>
    /// Text of the message box's first line, read from its private label, so a test can check what
    /// the player was told.
    /// </summary>
    static string Line1 => Field<UnityEngine.UI.Text>(MessageBox.Instance, "_line1").text;
    static GameObject Page(CurrencyShop.Tab t) => Field<GameObject[]>(CurrencyShop.Instance, "_pages")[(int)t];
    static T Find<T>() where T : Object => Object.FindAnyObjectByType<T>();
    /// <summary>
    /// Advances the engine one second per frame, so a five-minute cooldown takes 300 coarse frames
    /// instead of thousands of small ones.
    /// </summary>
    static void Steps(int seconds) { for (int i = 0; i < seconds; i++) EngineHost.Step(1); }

    static void BootWith(InAppPurchases.Stores store)
    {
        // The handler is added after Launch but before Run, because the scenes only load while
        // frames run; when the Boot scene arrives the store is switched before any purchase is
        // made.
        SceneBuilder.Launch();
        SceneManager.sceneLoaded += (s, m) => { if (s.name == "Boot") Find<InAppPurchases>().Store = store; };
        Run(0.2f);
    }

    // coins and gems added, spent, saved for the next boot; coins fly from the pool
    [Fact]
    public void CoinsAndGemsAreSpentSavedAndFly()
    {
        // A fresh temp file per run, so the second boot below reads only what the first boot
        // saved.
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
        EngineHost.PrefsFile = file;
        Story();
        Coins.AddCoin(300);
        // Adding 300 coins spawns four flying coins from the pool.
        Assert.Equal(4, Object.FindObjectsByType<Coin>(FindObjectsSortMode.None).Length);
        // The circle ends its spin at 178 degrees whatever the frame length.
        for (int i = 0; i < 8; i++)
            EngineHost.Step(0.03f);
        // Eight 0.03 s frames make 0.24 s; the circle is expected at 178 degrees to three
        // decimals.
        Assert.Equal(178f, Field<GameObject>(Coins, "_coinCircle").transform.rotation.eulerAngles.z, 3);
        Run(2);
        // After two more seconds every flying coin has been returned.
        Assert.Empty(Object.FindObjectsByType<Coin>(FindObjectsSortMode.None));
        Coins.AddGem(5);
        bool paid = false;
        // The false argument keeps the shop closed on a shortage; here 300 coins cover the 100.
        Coins.UseCoin(100, false, r => paid = r);
        Assert.True(paid);
        // The engine is wiped and pointed at the same prefs file, so only saved values survive:
        // 300 - 100 = 200 coins and the 5 gems.
        EngineHost.Reset();
        EngineHost.PrefsFile = file;
        Boot();
        Assert.Equal((200, 5), (Coins.Coin, Coins.Gem));
        Assert.Equal("200", Field<UnityEngine.UI.Text>(Coins, "_coinText").text);
        File.Delete(file);
    }

    // shop tabs and items; unpaid packs fail to the tab for more; chests for gems; welcome offer
    [Fact]
    public void ShopShowsItemsAndSellsPacks()
    {
        Boot();
        // With a 0.8 discount, the 20,000 price shows as 20,000 × 0.8 = 16,000.
        World.Set(ServerSystem.Instance, "_discount", 0.8f);
        var shop = CurrencyShop.Instance;
        shop.ShowTab(CurrencyShop.Tab.Coin);
        var item = Field<UI_CurrencyShop_Item[]>(shop, "_coinItems")[1];
        Assert.Equal(("5,000", "20,000", "16,000"), (item.AmountText.text, item.PriceText.text, item.DiscountPrice.text));
        Assert.True(item.DiscountObj.activeSelf && item.CashValueObj.activeSelf && Page(CurrencyShop.Tab.Coin).activeSelf);
        // The Coin tab's button is enlarged to 1.3 as the selected tab.
        Assert.Equal(1.3f, Field<CurrencyShop_TabButton[]>(shop, "_tabButtons")[0].TargetScale);
        // The base class leaves the payment flag off, so this purchase fails, a message is shown
        // and no coins are added.
        item.OnClick();
        Assert.Equal(".ﺪﻣﺁ ﺶﯿﭘ ﯽﻠﻜﺸﻣ ﺎﻤﺷ ﺪﯾﺮﺧ ﻡﺎﮕﻨﻫ ﺭﺩ", Line1);
        Assert.Equal(0, Coins.Coin);

        shop.ShowTab(CurrencyShop.Tab.Chest);
        var chests = Field<UI_CurrencyShop_Item[]>(shop, "_chestItems");
        Assert.Equal("Chest 1", chests[0].AmountText.text);
        // Chest 0 is priced in gems, and the third chest slot is hidden.
        Assert.True(chests[0].GemValueObj.activeSelf && !chests[2].gameObject.activeSelf);
        // With no gems the chest is not bought; the shop switches to the Gem tab instead.
        chests[0].OnClick();
        Assert.True(Page(CurrencyShop.Tab.Gem).activeSelf && !Page(CurrencyShop.Tab.Chest).activeSelf);
        Coins.AddGem(15);
        chests[0].OnClick();
        // 15 gems minus the chest leaves 5, so chest 0 costs 10 gems.
        Assert.Equal(5, Coins.Gem);

        AndroidBridge.Pays = true;
        shop.OnWellcomeOfferClick();
        // The paid welcome offer takes coins from 0 to 3000 and gems from 5 to 25.
        Assert.Equal((3000, 25), (Coins.Coin, Coins.Gem));
    }

    // purchases through either store: unpaid fails, paid grants and is consumed
    [Fact]
    public void PurchasesGrantOnlyWhenPaidOnBothStores()
    {
        foreach (var store in new[] { InAppPurchases.Stores.CafeBazaar, InAppPurchases.Stores.Myket })
        {
            // Each store gets a fresh engine and a fresh boot.
            EngineHost.Reset();
            AndroidBridge.Pays = MyketPlugin.MyketIAB.Pays = false;
            BootWith(store);
            // Consumptions recorded during boot are taken as a baseline so only this test's are
            // counted.
            int consumed = AndroidBridge.Instance.Consumed;
            var results = new List<bool>();
            CurrencyDB.Instance.Buy(1, 0, results.Add);
            AndroidBridge.Pays = MyketPlugin.MyketIAB.Pays = true;
            CurrencyDB.Instance.Buy(1, 0, results.Add);
            CurrencyDB.Instance.Buy(1, 0, results.Add);
            // The unpaid buy reports false; each of the two paid buys reports true and grants 10
            // gems, giving 20.
            Assert.Equal(new[] { false, true, true }, results);
            Assert.Equal(20, Coins.Gem);
            // The CafeBazaar path consumes both paid purchases through the Android bridge; with
            // Myket that counter does not move.
            Assert.Equal(store == InAppPurchases.Stores.CafeBazaar ? 2 : 0, AndroidBridge.Instance.Consumed - consumed);
        }
    }

    // free coins: ad with cooldown and polling, reward after OK, daily limit; social bonus once
    [Fact]
    public void FreeTabRewardsAdsAndSocialVisitsOnce()
    {
        Boot();
        CurrencyShop.Instance.ShowTab(CurrencyShop.Tab.Free);
        var tab = Page(CurrencyShop.Tab.Free).GetComponent<CurrencyShop_FreeTab>();
        Run(0.1f);
        Assert.Equal(CurrencyShop_FreeTab.AdState.Availble, tab.CurrentState);
        // The default ad outcome is Watched, so the ad plays and a reward message ending in 100
        // appears.
        tab.OnClickShowAd();
        Assert.EndsWith(" 100", Line1, StringComparison.Ordinal);
        Assert.Equal(0, Coins.Coin);
        // Coins are only credited once the message is confirmed.
        MessageBox.Instance.OnOkClick();
        Assert.Equal(100, Coins.Coin);
        Run(0.1f);
        // After the reward the tab counts down from a five-minute cooldown.
        Assert.Equal((CurrencyShop_FreeTab.AdState.Timer, "05:00"), (tab.CurrentState, tab.Ad_TimerText.text));
        var ads = InterestialAdManager.Instance.adSystems;
        foreach (var a in ads) a.ManualEnabled = false;
        // With every ad system disabled, the cooldown runs out to NotAvailble rather than
        // Availble.
        Steps(300);
        Assert.Equal(CurrencyShop_FreeTab.AdState.NotAvailble, tab.CurrentState);
        foreach (var a in ads) a.ManualEnabled = true;
        // Re-enabled systems are noticed by polling within eleven seconds.
        Steps(11);
        Assert.Equal(CurrencyShop_FreeTab.AdState.Availble, tab.CurrentState);
        Adivery.Next = AdOutcome.Skipped;
        tab.OnClickShowAd();
        MessageBox.Instance.OnOkClick();
        // A skipped ad is confirmed but grants nothing, so the balance stays 100.
        Assert.Equal(100, Coins.Coin);
        // Nine more counted ads bring the day's ad count to its limit, so the next request shows
        // the limit message instead of an ad.
        for (int i = 0; i < 9; i++) AdTiming.Instance.AdPlayed();
        tab.OnClickShowAd();
        Assert.Contains("١٠", Line1, StringComparison.Ordinal);

        // With a negative confirm time, returning to the app after a visit is enough to count it.
        tab.SecondToConfirm = -1;
        tab.OnTelegramClick();
        Assert.Equal(tab.TelegramURL, EngineHost.LastURL);
        // Focus returning without having left the app does not count as a visit.
        tab.gameObject.SendMessage("OnApplicationFocus", true);
        Assert.Equal(100, Coins.Coin);
        for (int i = 0; i < 2; i++)
        {
            tab.OnTelegramClick();
            tab.gameObject.SendMessage("OnApplicationFocus", false);
            tab.gameObject.SendMessage("OnApplicationFocus", true);
        }
        // Two full visits pay only once: 100 + 500 = 600, and the tick marks the bonus as taken.
        Assert.Equal(600, Coins.Coin);
        Assert.True(tab.TelegramTick.activeSelf);
        // With a three-second confirm time, leaving and returning within the same frame is too
        // short and pays nothing.
        tab.SecondToConfirm = 3;
        tab.OnInstagramClick();
        tab.gameObject.SendMessage("OnApplicationFocus", false);
        tab.gameObject.SendMessage("OnApplicationFocus", true);
        Assert.Equal(600, Coins.Coin);
    }

    // the ad manager picks the first enabled system, keeps its gap, counts shown ads
    [Fact]
    public void AdManagerPicksSystemKeepsGapAndCounts()
    {
        Boot();
        var m = InterestialAdManager.Instance;
        var seen = new List<AdShowResult>();
        bool running = false;
        m.OnAdCompleted += (r, n) => seen.Add(r);
        // Records whether the manager still counts the ad as running at the moment the reward
        // fires.
        Field<RewardedAd>(m.adSystems[0], "rewarded").OnAdRewarded += (s, e) => running = m.IsAdOnRunning;
        m.TimingAd = true;
        m.ShowAd(null, "x");
        // The first ad runs until its reward, then the manager is idle and, with timing on,
        // unavailable because of the gap.
        Assert.True(running && !m.IsAdOnRunning && !m.IsAdAvailable);
        // Asked again inside the gap, the manager reports Failed.
        m.ShowAd((r, n) => seen.Add(r), "x");
        Steps(300);
        Adivery.Next = AdOutcome.Skipped;
        // After the gap a skipped ad reports CancelledByUser.
        m.ShowAd(null, "x", true);
        // The disabled systems are a bit mask; 1 switches off system 0, so the next enabled system
        // serves the ad.
        m.SetDisabledSystems(1);
        Adivery.Next = AdOutcome.Skipped;
        m.ShowAd(null, "x", true);
        // 3 sets bits 0 and 1, leaving no system enabled, so the request fails.
        m.SetDisabledSystems(3);
        m.ShowAd((r, n) => seen.Add(r), "x");
        Assert.Equal(new[] { AdShowResult.Showed, AdShowResult.Failed, AdShowResult.CancelledByUser, AdShowResult.Showed, AdShowResult.Failed }, seen);
        // The saved ad count is 2, matching the two Showed results.
        Assert.Equal(2, UserData.GetInt("AdTiming-Count"));
    }

    [Fact]
    public void AdiveryHelpersReportWatchedSkippedFailed()
    {
        Boot();
        foreach (var h in InterestialAdManager.Instance.adSystems)
        {
            var seen = new List<AdShowResult>();
            // The third outcome differs by helper type: AdiveryHelper is given ShowFails, any
            // other helper NoFill, and each type has its own expected result list.
            foreach (var next in new[] { AdOutcome.Watched, AdOutcome.Skipped, h is AdiveryHelper ? AdOutcome.ShowFails : AdOutcome.NoFill, AdOutcome.Watched })
            {
                Adivery.Next = next;
                h.ShowAd((r, n) => seen.Add(r));
            }
            Assert.Equal(new[] { AdShowResult.Showed, AdShowResult.CancelledByUser, h is AdiveryHelper ? AdShowResult.Failed : AdShowResult.Showed, h is AdiveryHelper ? AdShowResult.Showed : AdShowResult.Failed }, seen);
        }
    }

    // the native promo stays hidden until its ad loads, then shows it and records clicks
    [Fact]
    public void NativePromoShowsLoadedAdAndRecordsClick()
    {
        SceneBuilder.Launch();
        // The promo component exists only after the scenes load, so frames run until it is found,
        // then one more so it has started.
        while (Find<AdiveryMainMenu>() == null)
            World.Frame();
        World.Frame();
        var p = Find<AdiveryMainMenu>();
        Assert.False(p.HamsanButtonObj.activeSelf);
        Run(0.2f);
        // Within 0.2 s the native ad loads and the button appears with its title and 64-pixel
        // image.
        Assert.True(p.HamsanButtonObj.activeSelf);
        Assert.Equal("Ad native-placement", p.HamsanButtonText.text);
        Assert.Equal(64, p.HamsanButtonImage.sprite.texture.width);
        p.OnHamsanClick();
        Assert.Equal(1, p.HamsanAd.Clicks);
    }

    static FootBoys MakeFootBoys()
    {
        // Built under an inactive root so its fields can be filled before it starts.
        var fb = World.Add<FootBoys>("FootBoys", World.Obj("Root", null, false).transform);
        GameObject[] Objs(string n) => Enumerable.Range(0, 3).Select(i => World.Obj(n + i, fb.transform)).ToArray();
        fb.Workers = Objs("Worker");
        fb.GiveCoinInteract = Objs("GiveCoin");
        World.Fill(fb, fb.transform);
        // Every ConversationData field gets a conversation named after the field.
        foreach (var f in typeof(FootBoys).GetFields().Where(f => f.FieldType == typeof(ConversationData)))
            f.SetValue(fb, SceneBuilder.Talk(f.Name));
        fb.ConPacks = Enumerable.Range(0, 3).Select(i => new FootBoys.ConPack { NormalPay = new[] { SceneBuilder.Talk("n") }, LongTimePay = new[] { SceneBuilder.Talk("l") } }).ToArray();
        // Activating the root last lets the component start with every field set.
        fb.transform.parent.gameObject.SetActive(true);
        return fb;
    }

    // the worker is sold behind a purchase, earns up to its cap, pays out doubled by an ad
    [Fact]
    public void OfflineWorkerIsBoughtEarnsAndPaysDoubled()
    {
        Story();
        var fb = MakeFootBoys();
        var w = OfflineWorker.Instance;
        var page = Field<GameObject>(w, "_page");
        Run(0.5f);
        // Before the worker is bought, the buy point and all three worker objects are shown.
        Assert.True(fb.BuyInteract.activeSelf && fb.Workers.All(o => o.activeSelf));
        fb.OnBuyClick();
        ConversationSystem.Instance.OnClick();
        Assert.True(page.activeSelf);
        w.OnBuyClick(1);
        // An unpaid purchase leaves the page open and the worker unbought.
        Assert.True(page.activeSelf && !w.IsPurchased);
        AndroidBridge.Pays = true;
        w.OnBuyClick(1);
        ConversationSystem.Instance.OnClick();
        // After the paid purchase and one tap the page closes, the buy point hides and the player
        // can move again.
        Assert.True(!page.activeSelf && w.IsPurchased && !fb.BuyInteract.activeSelf && Story_GamePlay.Instance.CanMove);
        Assert.NotEmpty(PlayerPrefs.GetString("OfflineWorker-LastPay"));
        // Backdating the last payout by an hour yields about 200 coins, allowing for a fraction of
        // a second already passed.
        PlayerPrefs.SetString("OfflineWorker-LastPay", DateTime.Now.AddHours(-1).ToString("o", CultureInfo.InvariantCulture));
        Assert.InRange(w.Coin, 199, 200);
        PlayerPrefs.SetString("OfflineWorker-LastPay", DateTime.Now.AddDays(-2).ToString("o", CultureInfo.InvariantCulture));
        // Two days at that rate would be about 9600, but only 2400 is paid, so income stops at a
        // cap.
        Assert.Equal(2400, w.Coin);
        fb.Refresh();
        Assert.True(fb.GiveCoinInteract[1].activeSelf && !fb.Workers[0].activeSelf);
        // Accepting the offer doubles the waiting 2400 to 4800 coins and empties the worker.
        fb.OnGetCoinClick();
        MessageBox.Instance.OnYesClick();
        Assert.Equal((4800, 0), (Coins.Coin, w.Coin));
        Assert.True(!fb.GiveCoinInteract[1].activeSelf && Story_GamePlay.Instance.CanMove);
    }

    // the other game's promo shows its item after 2 s; download opens the store's link
    [Fact]
    public void AnotherGameAdOpensCurrentStoreLink()
    {
        Boot();
        var ad = Find<AnotherGameAd>();
        var item = Field<GameObject>(ad, "_item");
        Assert.False(item.activeSelf);
        // The promo item appears after two seconds.
        Run(2);
        Assert.True(item.activeSelf);
        ad.Download();
        Assert.Equal("bazaar://details?id=another.game", EngineHost.LastURL);
        // Changing the store at run time changes the scheme of the next download link.
        InAppPurchases.Instance.Store = InAppPurchases.Stores.Myket;
        ad.Download();
        Assert.Equal("myket://details?id=another.game", EngineHost.LastURL);
    }

    // UseBooster spends saved counts and stops at zero
    [Fact]
    public void UseBoosterSpendsSavedCount()
    {
        var b = BoosterDB.Instance.GetBooster(BoosterDB.BoosterType.ExtraPatience);
        b.Count = 1;
        // One saved booster can be used once; the next use is refused.
        Assert.True(BoosterDB.Instance.UseBooster(BoosterDB.BoosterType.ExtraPatience));
        Assert.False(BoosterDB.Instance.UseBooster(BoosterDB.BoosterType.ExtraPatience));
        // The default of -1 shows the zero count was really written, not just missing.
        Assert.Equal(0, UserData.GetInt("Booster-ExtraPatience-Count", -1));
    }

    // the databases load from Resources
    [Fact]
    public void DatabasesLoadFromResources()
    {
        // These values come straight from the databases without booting a scene.
        Assert.Equal(50, Info.Instance.DistanceToBallForPursueBall);
        Assert.Equal(500, NecessaryInfo.Instance.FreeCoin_Telegram);
        Assert.Equal(CurrencyDB.CurrencyType.Gem, CurrencyDB.Instance.Chests[1].BuyWithCurrency);
        Assert.Equal(3000, CurrencyDB.Instance.FirstSpecialOffer.OtherAmounts[1]);
        var cp = StoryData.Instance.Episodes[1].CheckPoints[0];
        Assert.Equal((true, 2f), (cp.SpawnCustomPos, cp.CustomX));
    }

    // EasyList adds and saves teams; IsEasy matches exactly
    [Fact]
    public void EasyListSavesTeams()
    {
        var list = World.Add<EasyList>("Easy");
        // The extra team is set before the first frame so the list merges it when it starts.
        list.AdditionalTeams = new List<string> { "A" };
        EngineHost.Step();
        int added = 0;
        list.OnAddTeam += () => added++;
        list.AddTeam("B");
        // IsEasy matches the exact name, so lowercase b is not easy, and adding B raised the event
        // once.
        Assert.True(list.IsEasy("B") && !list.IsEasy("b") && added == 1);
        Object.Destroy(list.gameObject);
        var again = World.Add<EasyList>("Easy");
        again.AdditionalTeams = new List<string>();
        EngineHost.Step();
        // A new list with no extra teams reads A and B back from the save, in that order.
        Assert.Equal(new[] { "A", "B" }, again.Teams);
    }

    // Story_Database keeps done flags by episode name
    [Fact]
    public void StoryDatabaseDoneByName()
    {
        var db = World.Add<Story_Database>("Db");
        db.Episodes = new[] { new Story_Database.Episode { Name = "E1" }, new Story_Database.Episode { Name = "E2" } };
        db.DoneEpisode(1);
        // An index past the end is ignored without throwing.
        db.DoneEpisode(5);
        // A new episode object named E2 reads Done, so the flag is stored by name rather than in
        // the object.
        Assert.True(!db.Episodes[0].Done && new Story_Database.Episode { Name = "E2" }.Done);
    }

    // LaundryGameItem resets and picks its shirt
    [Fact]
    public void LaundryItemResetsAndSetsShirt()
    {
        var item = World.Add<LaundryGameItem>("Item", World.Obj("Root", null, false).transform);
        World.Fill(item, item.transform);
        var shirts = new[] { (Sprite)World.Blank(typeof(Sprite), "s0", null), (Sprite)World.Blank(typeof(Sprite), "s1", null) };
        World.Set(item, "shirtSprites", shirts);
        item.laundryActionsTypes = new List<LaundryActionType> { default };
        item.gameObject.SetActive(false);
        item.transform.localScale = Vector3.zero;
        // Reset reactivates the item, restores unit scale, clears its action list and hides its
        // dialogue cloud.
        item.Reset();
        Assert.True(item.gameObject.activeSelf && item.transform.localScale == Vector3.one && item.laundryActionsTypes.Count == 0);
        Assert.False(Field<GameObject>(item, "dialogueCloud").activeSelf);
        item.SetShirtSprite(1);
        // Shirt index 1 picks the second sprite and sets the Shirt2 animator flag; index 0 clears
        // that flag.
        Assert.True(Field<SpriteRenderer>(item, "spriteRenderer").sprite == shirts[1] && Field<Animator>(item, "playerAnimator").GetBool("Shirt2"));
        item.SetShirtSprite(0);
        Assert.False(Field<Animator>(item, "playerAnimator").GetBool("Shirt2"));
    }

    [Fact]
    public void BalanceNeverGoesBelowZero()
    {
        Boot();
        Coins.AddCoin(50);
        var results = new List<bool>();
        var shop = Field<GameObject>(CurrencyShop.Instance, "_obj");
        // 51 coins are asked for with only 50 held; with true the shop opens on the Coin tab.
        Coins.UseCoin(51, true, results.Add);
        Assert.True(shop.activeSelf && Page(CurrencyShop.Tab.Coin).activeSelf && !Page(CurrencyShop.Tab.Gem).activeSelf);
        CurrencyShop.Instance.Hide();
        Coins.UseGem(1, false, results.Add);
        Coins.UseCoin(50, false, results.Add);
        // The gem spend fails with no gems and, passed false, keeps the shop closed; spending
        // exactly 50 coins succeeds and leaves 0.
        Assert.Equal(new[] { false, false, true }, results);
        Assert.Equal((0, 0), (Coins.Coin, Coins.Gem));
        Assert.False(shop.activeSelf);
    }

    [Fact]
    public void MathHelperFormats()
    {
        Assert.Equal("1,234,567|-1,234|0", string.Join("|", new[] { 1234567, -1234, 0 }.Select(MathHelper.GetStringWithComma)));
        // Negative seconds show 00:00; above 3599 seconds an hours field is added, so 3661 reads
        // 1:01:01.
        Assert.Equal("00:00|00:59|59:59|1:01:01", string.Join("|", new[] { -5, 59, 3599, 3661 }.Select(MathHelper.GetTimeString)));
        // With width 5, "aa bb" fits on one line, and a word longer than the width stays whole on
        // its own line.
        Assert.Equal("aa bb\naaa\ncc\nlongword\nd", MathHelper.BreakIntoLines("aa bb aaa cc longword d", 5));
        // Ease input is clamped to 0..1, and the midpoint of the curve gives 0.5.
        Assert.Equal(new[] { 0f, 0.5f, 1f, 1f }, new[] { -1f, 0.5f, 1f, 3f }.Select(t => MathHelper.GetEaseFlow(t, GalvelioEaseMode.CubicInOut)));
    }

    [Fact]
    public void PersianLangJoinsLikeTheGamesLiterals()
    {
        // GetText output is compared with shaped literals of the kind the game shows; the Latin
        // number and the line break carry through.
        Assert.Equal("ﻪﮑﺳ 500", PersianLang.Instance.GetText("500 \u0633\u06A9\u0647"));
        Assert.Equal("ﺵﻼﺗ\nﺭﺩ", PersianLang.Instance.GetText("\u062A\u0644\u0627\u0634\n\u062F\u0631"));
    }

    [Fact]
    public void BitwiseFlagReadsBits()
    {
        var f = BitwiseFlag.FromInt(5);
        // 5 is binary 101, so bits 0 and 2 are set, and a negative index reads false.
        Assert.Equal(new[] { true, false, true, false }, new[] { 0, 1, 2, -1 }.Select(i => f[i]));
        // int.MinValue has only bit 31 set; index 32 is outside the 32 bits and reads false even
        // when every bit is set.
        Assert.True(BitwiseFlag.FromInt(int.MinValue)[31] && !BitwiseFlag.FromInt(-1)[32]);
    }

    [Fact]
    public void AdTimingLimitsTenAdsADay()
    {
        for (int i = 0; i < 10; i++)
        {
            Assert.True(AdTiming.Instance.CanPlay());
            AdTiming.Instance.AdPlayed();
        }
        Assert.False(AdTiming.Instance.CanPlay());
        // A saved day in the past makes the next check start a new day, so the count restarts from
        // zero.
        UserData.SetInt("AdTiming-Day", 20000101);
        Assert.True(AdTiming.Instance.CanPlay());
        AdTiming.Instance.AdPlayed();
        Assert.Equal(1, UserData.GetInt("AdTiming-Count"));
    }

    [Fact]
    public void PurchasesGrantOnlyThePendingBuy()
    {
        Boot();
        var iap = InAppPurchases.Instance;
        var seen = new List<string>();
        // An unknown product reports id -1 and failure.
        iap.Buy("nothing", (i, ok, d) => seen.Add(i + " " + ok));
        // Completions that match no pending buy are ignored: one adds no result and the other
        // returns false.
        iap.InAppPurchaseDone(0, "t");
        Assert.False(iap.InAppPurchaseDone("coin_1", "t"));
        AndroidBridge.Pays = true;
        iap.Buy("worker_1", (i, ok, d) => seen.Add(i + " " + ok));
        // A failure arriving after the purchase completed adds nothing, leaving exactly two
        // results.
        iap.InAppPurchaseFailed("late");
        Assert.Equal(new[] { "-1 False", "6 True" }, seen);
    }

    [Fact]
    public void OfflineIncomeNeedsPurchaseAndForwardTime()
    {
        Boot();
        var w = OfflineWorker.Instance;
        PlayerPrefs.SetString("OfflineWorker-LastPay", DateTime.Now.AddHours(-5).ToString("o", CultureInfo.InvariantCulture));
        // Income is zero until the worker is bought, however much time has passed.
        Assert.Equal(0, w.Coin);
        w.OnSuccesfullBuy(2);
        PlayerPrefs.SetString("OfflineWorker-LastPay", DateTime.Now.AddHours(5).ToString("o", CultureInfo.InvariantCulture));
        // A last payout in the future gives 0 rather than a negative amount, while worker 2's cap
        // is 4800.
        Assert.Equal((0, 4800), (w.Coin, w.GetMaxInCome()));
    }
}

/*
 * Creates each scene's objects in code when the scene loads: Launch gives EngineHost the scene
 * list, routes every sceneLoaded event to Build and loads index 0, and Build picks the builder for
 * that scene name. Builders make objects through World and use Make and View so that empty
 * serialized engine-object fields get blank children, then set inspector values on top. Each
 * builder also records in Buttons the component methods its buttons call, and Program.Click checks
 * that set before invoking anything. Boot creates systems that other scenes rely on, and
 * CoinSystem, CurrencyShop and ConversationSystem keep themselves across loads in their Awake.
 */
using System.Collections.Generic;
using System.Linq;
using Conversation;
using StoryAdditive;
using StorySystem;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The scenes as the editor would hold them (scenes are not written): each is built when the
/// game loads it. Numbers are inspector values; blank placeholders stand for art and sound.
/// </summary>
public static class SceneBuilder
{
    /// <summary>
    /// The order is the build index, so Launch's LoadScene(0) loads Boot, and a name must match a
    /// case in Build for its scene to get any objects.
    /// </summary>
    public static readonly string[] BuildScenes = { "Boot", "StartMenu", "Story", "MarketGame" };

    /// <summary>What the loaded scenes' buttons call, as their On Click holds in the editor: component and method.</summary>
    public static readonly HashSet<(System.Type, string)> Buttons = new HashSet<(System.Type, string)>();

    /// <summary>
    /// Adds one (component type, method) pair per name, and the set drops duplicates, so building a
    /// scene again changes nothing. Program.Click matches the component's exact runtime type, so a
    /// pair registered for a base type does not cover a subclass.
    /// </summary>
    static void OnClick(System.Type component, params string[] methods)
    {
        foreach (var m in methods)
            Buttons.Add((component, m));
    }

    /// <summary>Hooks the scene loads and loads the first scene, as the player does at launch.</summary>
    public static void Launch()
    {
        EngineHost.BuildScenes = BuildScenes;
        // The handler is hooked before LoadScene(0), so the first scene's load is built too.
        // Calling Launch twice would add a second handler and build every scene twice.
        SceneManager.sceneLoaded += (scene, mode) => Build(scene.name);
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// A name not listed falls through the switch and gets no objects.
    /// </summary>
    public static void Build(string scene)
    {
        switch (scene)
        {
            case "Boot": Boot(); break;
            case "StartMenu": StartMenu(); break;
            case "Story": Story(); break;
            case "MarketGame": MarketGame(); break;
        }
    }

    /// <summary>
    /// Fill runs right after AddComponent, so only fields the component leaves empty get blanks,
    /// and values the caller assigns afterwards replace whatever Fill put there.
    /// </summary>
    static T Make<T>(string name, Transform parent = null, params string[] skip) where T : Component
    {
        var c = World.Add<T>(name, parent);
        World.Fill(c, c.transform, skip);
        return c;
    }

    /// <summary>A view whose other parts sit on its page object, so hiding the page hides them.</summary>
    static T View<T>(string name, string page, Transform parent = null, params string[] skip) where T : Component
    {
        // The page object is stored in its field before Fill runs, so Fill finds the field set and
        // does not add a second blank. Fill's owner is the page, so the blanks become its
        // children. Set throws MissingFieldException when T has no field of that name.
        var c = World.Add<T>(name, parent);
        var obj = World.Obj(page, c.transform);
        World.Set(c, page, obj);
        World.Fill(c, obj.transform, skip);
        return c;
    }

    public static ConversationData Talk(params string[] lines)
    {
        // The data is made in memory rather than as an asset, and ConversationSystem shows these
        // lines in the order given.
        var data = ScriptableObject.CreateInstance<ConversationData>();
        data.Lines = lines;
        return data;
    }

    static void Boot()
    {
        // Core's object, through t below, parents most Boot systems, and the black page's view is
        // its child.
        var core = World.Add<Core>("Core");
        core.BlackPageRefrence = View<BlackPage>("BlackPage", "_obj", core.transform);
        var t = core.transform;
        var main = Make<MainManager>("MainManager");
        main.AdReward_Reward = 100;
        main.AdReward_Delay = 300;

        var episodes = Make<Episodes>("Episodes", t);
        episodes.SaveName = "Main";
        // Builds three episodes. For i = 0 this gives Name Episode1, unlock and play index 0, end
        // episode 1 and end checkpoint 0. For i = 2 it gives end episode 2 and end checkpoint 2.
        episodes.GameEpisodes = Enumerable.Range(0, 3).Select(i => new Episodes.Episode
        {
            Name = "Episode" + (i + 1),
            FarsiName = "E" + (i + 1),
            UnlockEpisodeIndex = i,
            PlayEpisodeIndex = i,
            EndEpisodeIndex = i < 2 ? i + 1 : 2,
            EndCheckpointIndex = i < 2 ? 0 : 2,
        }).ToArray();

        var coins = View<CoinSystem>("CoinSystem", "_obj");
        // The circle is a child of the CoinSystem object rather than of its page, so hiding the
        // counter does not hide the circle. The four targets match the default _maxCoinsOut of 4,
        // and CoinSystem sends one coin per target.
        var circle = World.Add<CoinCircleRotator>("CoinCircle", coins.transform).transform;
        World.Set(coins, "_coinCircle", circle.gameObject);
        World.Set(coins, "_circleTargets", Enumerable.Range(0, 4).Select(i => World.Obj("Target" + i, circle).transform).ToArray());
        View<MessageBox>("MessageBox", "_obj");
        // The shop is built here in Boot, so CurrencyShop.Instance is already set when
        // CoinSystem.UseCoin or UseGem opens a tab.
        Shop();

        var iap = Make<InAppPurchases>("InAppPurchases", t);
        iap.Store = InAppPurchases.Stores.CafeBazaar;
        // There are ten items, and isConsumable is i < 6. The six coin and gem packs are therefore
        // consumable, while the three worker items and the offer are not.
        iap.items = new[] { "coin_1", "coin_2", "coin_3", "gem_1", "gem_2", "gem_3", "worker_1", "worker_2", "worker_3", "wellcome_offer" }
            .Select((id, i) => new InAppPurchases.Item { id = id, isConsumable = i < 6 }).ToArray();
        Make<CafeBazaarInAppHelper>("CafeBazaar", t).base64Key = "MIGfMA0-placeholder-key";
        Make<MyketInAppHelper>("Myket", t).Key = "myket-placeholder-key";

        var ads = Make<InterestialAdManager>("Ads", t);
        var adivery = Make<AdiveryHelper>("AdiveryHelper", t);
        var newAdivery = Make<NewAdiveryHelper>("NewAdiveryHelper", t);
        // Both helpers get their fields by name through World.Set, which reaches private
        // serialized fields and throws if a name is missing. Their ids come from the object name,
        // so the two helpers' ids differ.
        foreach (var a in new InterestialAdSystemBase[] { adivery, newAdivery })
        {
            World.Set(a, "AppId", "app-id");
            World.Set(a, "RewardAd_ID", a.name + "-reward");
            World.Set(a, "Force_ID", a.name + "-force");
            a.systemName = a.name;
        }
        ads.adSystems = new InterestialAdSystemBase[] { adivery, newAdivery };

        // ConversationSystem and AdditiveSystem stand at the root. OfflineWorker sits under Core
        // and keeps its page in _page instead of _obj.
        View<ConversationSystem>("ConversationSystem", "_obj");
        View<AdditiveSystem>("AdditiveSystem", "_obj");
        View<OfflineWorker>("OfflineWorker", "_page", t);
        Make<ServerSystem>("ServerSystem", t);

        // For these components, only the methods listed here can be reached by Program's click
        // command.
        OnClick(typeof(MessageBox), "OnOkClick", "OnYesClick", "OnNoClick");
        OnClick(typeof(ConversationSystem), "OnClick");
        OnClick(typeof(OfflineWorker), "OnBuyClick", "OnCloseClick");
    }

    static void Shop()
    {
        var shop = View<CurrencyShop>("CurrencyShop", "_obj", null, "_pages");
        // _obj is private, so the page is read back by name to parent the tab buttons and pages
        // under it.
        var t = ((GameObject)World.Get(shop, "_obj")).transform;
        // Makes one tab button per Tab value, in enum order: TabCoin, TabGem, TabChest, TabSpecial
        // and TabFree. MyImage is read only after Make has run Fill on the button.
        World.Set(shop, "_tabButtons", System.Enum.GetValues(typeof(CurrencyShop.Tab)).Cast<CurrencyShop.Tab>().Select(tab =>
        {
            var b = Make<CurrencyShop_TabButton>("Tab" + tab, t);
            b.MyTab = tab;
            b.MyRect = (RectTransform)b.MyImage.transform;
            return b;
        }).ToArray());
        // The pages are made from the enum's names, so _pages[i] belongs to the Tab whose value is
        // i. ShowTab relies on this when it activates page (int)tab, so Gem (1) shows GemPage.
        var pages = System.Enum.GetNames(typeof(CurrencyShop.Tab)).Select(n => World.Obj(n + "Page", t)).ToArray();
        World.Set(shop, "_pages", pages);
        // Index i of lists matches page i for the first four tabs, and Free, at index 4, has no
        // item list.
        string[] lists = { "_coinItems", "_gemItems", "_chestItems", "_specialItems" };
        for (int i = 0; i < lists.Length; i++)
        {
            var page = pages[i].transform;
            // ToArray runs the Select at once, while i still holds this pass's value. Each page
            // gets three items, so CurrencyShop.fill shows at most three packs per tab and hides
            // the rest.
            World.Set(shop, lists[i], Enumerable.Range(0, 3).Select(n => Make<UI_CurrencyShop_Item>(pages[i].name + "Item" + n, page)).ToArray());
        }
        // The free tab's component sits on FreePage itself, so ShowTab's page switch shows and
        // hides it along with the tab.
        var free = pages[4].AddComponent<CurrencyShop_FreeTab>();
        World.Fill(free, pages[4].transform);
        free.TelegramURL = "https://t.me/placeholder";
        free.InstagramURL = "https://instagram.com/placeholder";

        OnClick(typeof(CurrencyShop), "ShowTab", "OnWellcomeOfferClick", "Hide");
        OnClick(typeof(CurrencyShop_TabButton), "OnClick");
        OnClick(typeof(UI_CurrencyShop_Item), "OnClick");
        OnClick(typeof(CurrencyShop_FreeTab), "OnClickShowAd", "OnTelegramClick", "OnInstagramClick", "OnShareClick");
    }

    static Camera MainCamera(string name)
    {
        // Camera.main looks for the MainCamera tag, and CoinSystem.AddCoin plays its coin effect
        // only when Camera.main finds a camera.
        var cam = World.Add<Camera>(name);
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        return cam;
    }

    static void StartMenu()
    {
        MainCamera("MenuCamera");
        Make<SceneController>("MenuScene").MyScene = SceneEnum.StartMenu;
        var menu = View<Menu_SelectEpisode>("Menu", "_obj");
        World.Set(menu, "newEpisodeText", "New: *");
        World.Set(menu, "contuneEpisodeText", "Continue: *");
        World.Set(menu, "freePlayText", "Free play");
        // The episode buttons go under the page so they hide with it, and the page is switched off
        // afterward, so the list starts hidden.
        var page = (GameObject)World.Get(menu, "_obj");
        World.Set(menu, "_buttons", Enumerable.Range(0, 3).Select(i => Make<Menu_SelectEpisode_Button>("EpisodeButton" + i, page.transform)).ToArray());
        page.SetActive(false);

        // The page field here is HamsanButtonObj, and HamsanAd is skipped, so Fill leaves that
        // field empty.
        var promo = View<AdiveryMainMenu>("NativePromo", "HamsanButtonObj", null, "HamsanAd");
        promo.HamsanAdID = "native-placement";
        promo.LetterSize = 15;
        var another = View<AnotherGameAd>("AnotherGame", "_obj");
        World.Set(another, "CafeLink", "bazaar://details?id=another.game");
        World.Set(another, "MyketLink", "myket://details?id=another.game");

        OnClick(typeof(Menu_SelectEpisode), "Active", "Deactive", "OnClickContune");
        OnClick(typeof(Menu_SelectEpisode_Button), "OnClick");
        OnClick(typeof(AdiveryMainMenu), "OnHamsanClick");
        OnClick(typeof(AnotherGameAd), "Active", "Download", "Deactive");
    }

    static void Story()
    {
        var cam = MainCamera("StoryCamera");
        var storyCam = World.Add<Story_Camera>("CameraRig");
        // Camera and MyCameraT are the same transform. The profiles are indexed by each Env's
        // CamProfileIndex, so Street uses zoom 5 and Prison uses zoom 4.
        storyCam.Camera = storyCam.MyCameraT = cam.transform;
        storyCam.MyCamera = cam;
        storyCam.SkyPos = World.Obj("SkyPos", null).transform;
        storyCam.SkyPos.position = new Vector3(0, 30, 0);
        storyCam.Profiles = new[] { new Story_Camera.Profile { Offset = new Vector3(0, 1, -10), Zoom = 5 }, new Story_Camera.Profile { Offset = new Vector3(0, 1, -10), Zoom = 4 } };
        storyCam.FollowSpeed = 5;
        storyCam.ZoomSpeed = 2;

        var envs = World.Add<Story_EnvManager>("Environments");
        // Street spans -20 to 20, with player limits -18 to 18 and a spawn point for env 1 at x
        // 17. Prison spans -10 to 10, with player limits -8 to 8 and a spawn point for env 0 at x
        // -7.
        envs.Envs = new[] { Env(envs.transform, "Street", -20, 20, 0, 1, 17), Env(envs.transform, "Prison", -10, 10, 1, 0, -7) };

        // The hero is made first so that it can be assigned as MyCharacter below.
        var hero = Hero();
        var play = World.Add<Story_GamePlay>("StoryGamePlay");
        play._pause = View<Story_Pause>("Pause", "_obj", play.transform);
        play.BlackLoading = View<Story_BlackLoading>("BlackLoading", "MyGameObject", play.transform);
        play.ShopPage = View<Story_ShopPage>("ShopPage", "_obj", play.transform);
        play.CamClipPlayer = View<CamClipPlayer>("CamClipPlayer", "_blackPageObj", play.transform);
        // The three skipped fields get no blanks: MyCharacter and MyCamera are set next, and
        // CurrentPoint stays as the component left it. The _input, Ambient and _sky parts
        // configured below are read after this Fill, which gives each one a blank if it started
        // empty.
        World.Fill(play, play.transform, "CurrentPoint", "MyCharacter", "MyCamera");
        play.MyScene = SceneEnum.Story;
        play.MyCharacter = hero;
        play.MyCamera = storyCam;
        // One conversation of two lines, set by name through World.Set.
        World.Set(play._input, "TimeTravelBrokeCons", new[] { Talk("The machine is broken.", "I need parts.") });
        World.Set(play.Ambient, "_others", new[] { World.Add<AudioSource>("Street", play.Ambient.transform) });
        play._sky.Clouds = new List<Transform> { World.Obj("Cloud1", play._sky.transform).transform, World.Obj("Cloud2", play._sky.transform).transform };
        play._sky.LimitX = new Vector2(-15, 15);
        play._sky.LimitY = new Vector2(25, 35);
        play._sky.Speeds = new Vector2(1, 3);

        var arrows = Make<Story_ItemArrows>("ItemArrows");
        World.Set(arrows, "_arrows", new[] { World.Obj("Arrow", arrows.transform) });
        Make<Story_TaskBoard>("TaskBoard");

        // The prefab is created inactive, so its object takes no part in frames itself, and
        // CoinPool is handed it as coinPrefab.
        var coin = World.Obj("CoinPrefab", null, false);
        coin.AddComponent<SpriteRenderer>().sprite = (Sprite)World.Blank(typeof(Sprite), "coin", null);
        // The value is 10f rather than 10 because FieldInfo.SetValue does not convert a boxed int
        // for a float field and throws instead.
        World.Set(coin.AddComponent<Coin>(), "speed", 10f);
        var pool = World.Add<CoinPool>("CoinPool");
        World.Set(pool, "coinPrefab", coin);

        var zone = Make<InteractivePoint>("Shopkeeper", null, "Visual");
        // The collider makes the shopkeeper visible to World.Triggers, which sends trigger enter
        // while the player's x is within 1 of it, here between 3 and 5.
        zone.gameObject.AddComponent<BoxCollider2D>();
        zone.MyTransform = zone.transform;
        zone.transform.position = new Vector3(4, 0, 0);
        zone.ForceToWalkNear = true;
        zone.NearDistance = 1;
        var job = new InteractivePoint.Job { HasItem = true, Item = new InteractivePoint.BuyItem { Icon = (Sprite)World.Blank(typeof(Sprite), "icon", null), FarsiName = "Lamp", CoinPrice = 50 } };
        // When the job's Event fires, it reaches a checkpoint through StoryData.
        job.Event.AddListener(() => StoryData.Instance.ReachCheckPoint(false));
        zone.Jobs = new[] { job };

        OnClick(typeof(Story_Input), "OnClickLeft_Down", "OnClickLeft_Up", "OnClickRight_Down", "OnClickRight_Up", "OnTimeTravelBrokeClick");
        OnClick(typeof(InteractionManager), "Interact");
        OnClick(typeof(Story_GamePlay), "Pause", "UnPause", "OnUiClickMarket");
        OnClick(typeof(Story_ShopPage), "OnBuyClick", "OnCancelClick");
    }

    static Story_EnvManager.Env Env(Transform parent, string name, float left, float right, int index, int other, float entry)
    {
        var limit = World.Add<Story_Env>(name + "Limits", parent);
        limit.LeftLimit = left;
        limit.RightLimit = right;
        // The player stays two units inside the environment's edges, so -20 to 20 gives -18 to 18.
        // Avatar and camera profile share the index, so env 0 uses avatar 0 and profile 0.
        limit.PlayerLeftLimit = left + 2;
        limit.PlayerRightLimit = right - 2;
        return new Story_EnvManager.Env
        {
            Name = name,
            Obj = limit.gameObject,
            Limit = limit,
            AvatarIndex = index,
            CamProfileIndex = index,
            GamePlayScene = SceneEnum.MarketGame,
            Points = new[] { new Story_EnvManager.Env.SpawnPoint { EnvIndex = other, Pos = new Vector3(entry, 0, 0) } },
        };
    }

    static Story_CharacterMove Hero()
    {
        var move = World.Add<Story_CharacterMove>("Hero");
        var go = move.gameObject;
        // World.Triggers pairs only colliders tagged Player with the others, so this tag and the
        // collider are what let the hero set off trigger messages.
        go.tag = "Player";
        go.AddComponent<BoxCollider2D>();
        var driver = go.AddComponent<CharacterBase>();
        driver.MyTransform = go.transform;
        driver.MyGameObject = go;
        // There are two avatars, matching AvatarIndex 0 and 1. Each animator sits on its own child
        // beside the avatar object, not on it.
        driver.Avatars = Enumerable.Range(0, 2).Select(i => new CharacterBase.Avatar
        {
            Obj = World.Obj("Avatar" + i, go.transform),
            Animator = World.Add<Animator>("Avatar" + i + "Animator", go.transform),
        }).ToArray();
        driver.StepValue = 2;
        driver.RunStepValue = 5;
        move.MyDriver = driver;
        move.FootStetpSfxs = new[] { (AudioClip)World.Blank(typeof(AudioClip), "step", null) };
        World.Fill(move, go.transform, "MyDriver");
        // InteractionManager shares the hero's object, so the SendMessage that World sends to the
        // player's object reaches it.
        World.Fill(go.AddComponent<InteractionManager>(), go.transform);
        return move;
    }

    static void MarketGame()
    {
        // MarketGame is the GamePlayScene that both environments name.
        MainCamera("MarketCamera");
        Make<Gameplay>("Gameplay").MyScene = SceneEnum.MarketGame;
        OnClick(typeof(Gameplay), "LoadMainMenu", "LoadCurrentScene", "LoadPrisonScene", "LoadLevel");
    }
}

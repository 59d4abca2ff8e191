/*
 * Tests for the story-mode pieces: the zone shop page, conversations, the sky cycle, pause,
 * additive scenes and their results, checkpoint progress, cutscene pieces, camera clips, the
 * market game, scene dressing, and the dog, boxing and cafenet minigames. Most tests call Story
 * first, because the helpers read the story gameplay singleton. Components are built with Make,
 * which sets named private fields by reflection. A minigame is opened through Open: it registers a
 * builder for when its scene loads, then triggers PlayAdditive from an interaction zone, and the
 * additive's end callback is stored in result and counted in calls.
 */
using System;
using System.Linq;
using System.Reflection;
using Conversation;
using GameEvents;
using StoryAdditive;
using StorySystem;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class StoryPiecesTests : GameTest
{
    /// <summary>
    /// A marker compared by reference; passing it to Make stands for the new component's own
    /// object, transform or self.
    /// </summary>
    static readonly object Me = new object();
    /// <summary>
    /// Stays null until an additive calls back, so reading result.Value fails loudly if no callback
    /// happened.
    /// </summary>
    bool? result;
    int calls;

    static Story_GamePlay P => Story_GamePlay.Instance;
    static StoryData SD => StoryData.Instance;
    static bool Frozen => !P.CanMove;
    static string Line => Field<Text>(ConversationSystem.Instance, "_text").text;
    static void Tap() => ConversationSystem.Instance.OnClick();
    static bool Ev(string e) => EventManager.Instance.IsExistEvent(e);
    static (int, int) Cp => (SD.CurrentEpisode, SD.CurrentCheckPoint);
    /// <summary>
    /// The first of the ambient's other audio sources; tests stop it to see whether returning from
    /// an additive starts it again.
    /// </summary>
    static AudioSource Street => Field<AudioSource[]>(P.Ambient, "_others")[0];
    static ConversationData Talk(params string[] l) => SceneBuilder.Talk(l);

    // Adds T, sets the fields named in kv (Me: its own object, transform or self), blanks the rest.
    static T Make<T>(params object[] kv) where T : Component
    {
        var c = World.Add<T>(typeof(T).Name);
        for (int i = 0; i < kv.Length; i += 2)
        {
            // Private fields are found too; a name that does not exist gives a null field and the
            // next line throws.
            var f = typeof(T).GetField((string)kv[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var t = f.FieldType;
            f.SetValue(c, kv[i + 1] != Me ? kv[i + 1] : t == typeof(GameObject) ? c.gameObject : t == typeof(Transform) ? c.transform : (object)c);
        }
        // Filling runs after the explicit values so the blanks go only into the fields left unset.
        World.Fill(c, c.transform);
        return c;
    }

    // Opens an additive scene from a zone by PlayAdditive, as the story does; the test builds it when the game loads it.
    void Open(string scene, Action build)
    {
        // Added before the interaction so the builder catches the load; it runs for every later
        // load of a scene with that name.
        SceneManager.sceneLoaded += (s, m) => { if (s.name == scene) build(); };
        var zone = Make<InteractivePoint>("Jobs", new[] { new InteractivePoint.Job() });
        // The job's event runs PlayAdditive with in and out names; its end value lands in result
        // and calls counts how many times it came.
        zone.Jobs[0].Event.AddListener(() => P.PlayAdditive(scene, "in", "out", e => { result = e; calls++; }));
        zone.OnInteract();
        Run(0.2f);
    }

    // a zone's item bought with coins; too few coins refused
    [Fact]
    public void ShopPageBuysTheZoneItemWithCoins()
    {
        Story();
        // 60 coins are added; the false argument appears to skip the fly animation seen in the
        // coin test.
        CoinSystem.Instance.AddCoin(60, false);
        var zone = Object.FindAnyObjectByType<InteractivePoint>();
        zone.OnInteract();
        Run(4);
        Assert.True(Shown(P.ShopPage, "_obj") && Frozen);
        P.ShopPage.OnBuyClick();
        // Buying costs 50 (60 → 10) and moves the story to checkpoint 1 of episode 0.
        Assert.Equal((10, (0, 1)), (CoinSystem.Instance.Coin, Cp));
        Assert.False(Shown(P.ShopPage, "_obj") || Frozen);
        zone.OnInteract();
        // With 10 coins left the second buy is refused: balance and checkpoint stay, the currency
        // shop opens and the player is not frozen.
        P.ShopPage.OnBuyClick();
        Assert.Equal((10, (0, 1)), (CoinSystem.Instance.Coin, Cp));
        Assert.True(Shown(CurrencyShop.Instance, "_obj"));
        Assert.False(Frozen);
    }

    // lines one by one, callback at the end (time-travel button, FootBoys, the test component)
    [Fact]
    public void ConversationsShowLinesThenCallBack()
    {
        Story();
        P._input.OnTimeTravelBrokeClick();
        Assert.Equal("The machine is broken.", Line);
        Tap();
        // Each tap shows the next line and the player stays frozen until the last line is closed.
        Assert.True(Frozen && Line == "I need parts.");
        Tap();
        Assert.False(Frozen || Shown(ConversationSystem.Instance, "_obj"));

        // FootBoys is given empty worker lists so only its conversations matter here.
        var boys = Make<FootBoys>("Workers", new GameObject[0], "GiveCoinInteract", new GameObject[0], "IntroCon", Talk("Hi"), "NotBuyyedCon", Talk("Bye"));
        boys.OnBuyClick();
        Assert.Equal("Hi", Line);
        Tap();
        // After the intro, the offline worker page opens and the player stays frozen.
        Assert.True(Shown(OfflineWorker.Instance, "_page") && Frozen);
        OfflineWorker.Instance.OnCloseClick();
        // Closing the page without buying plays the not-bought conversation.
        Assert.Equal("Bye", Line);
        Tap();
        Assert.False(Frozen);

        Make<Story_ConversatonTest>("testConversation", Talk("Test"));
        // The test conversation starts by itself within about half a second.
        Run(0.6f);
        Assert.Equal("Test", Line);
        Tap();
        Assert.False(Shown(ConversationSystem.Instance, "_obj"));
    }

    // C shows the sky for 4.5 s with moving clouds, controls hidden; a walk key let go
    // meanwhile stops the hero
    [Fact]
    public void SkyCycleShowsTheSkyThenComesBack()
    {
        Story();
        var cloud = P._sky.Clouds[0];
        var hero = P.MyCharacter.transform;
        // The walk key is held before the sky cycle starts and let go while it runs.
        EngineHost.Press(KeyCode.RightArrow);
        Run(0.1f);
        EngineHost.Press(KeyCode.C);
        Run(0.1f);
        float x = cloud.localPosition.x;
        EngineHost.Release(KeyCode.RightArrow);
        Run(1);
        // During the cycle the clouds move, the controls are hidden and the camera is raised above
        // 10.
        Assert.True(x != cloud.localPosition.x && P._input.IsHide && P.MyCamera.Camera.position.y > 10);
        Run(3.5f);
        Assert.False(P._input.IsHide);
        // After 4.5 s the controls return and the camera follows the hero again.
        Assert.Same(P.MyCamera.CharacterPos, P.MyCamera.GetTarget());
        float heroX = hero.position.x;
        Run(1);
        // The released key is honoured, so the hero does not keep walking.
        Assert.Equal(heroX, hero.position.x);
    }

    // pause stops time and hides the controls; unpause undoes it
    [Fact]
    public void PauseStopsTimeUntilUnpaused()
    {
        Story();
        P.Pause();
        Assert.True(Time.timeScale == 0 && Shown(P._pause, "_obj") && P._input.IsHide);
        P.UnPause();
        Assert.False(Time.timeScale == 0 || Shown(P._pause, "_obj") || P._input.IsHide);
    }

    // PlayAdditive shows the loading page, opens the scene, on its end undoes it all (result once)
    [Fact]
    public void PlayAdditiveOpensTheSceneAndReturnsItsResult()
    {
        Story();
        AdditiveBase mini = null;
        var arrow = Field<GameObject[]>(Story_ItemArrows.Instance, "_arrows")[0];
        // The builder captures the additive component so the test can end it.
        Open("Mini", () => mini = World.Add<AdditiveBase>("Mini"));
        P.EnvironmentAudioMixer.GetFloat("Environment", out float vol);
        // While the additive runs the player is frozen, the loading page shown, the item arrow
        // hidden and the environment mixer down to -80.
        Assert.True(mini && Frozen && P.BlackLoading.MyGameObject.activeSelf && !arrow.activeSelf && vol == -80);
        Street.Stop();
        // The additive ends with true, then the system is ended again with false; the story still
        // sees only true, delivered once.
        mini.EndAdditive(true);
        AdditiveSystem.Instance.End(false);
        P.EnvironmentAudioMixer.GetFloat("Environment", out vol);
        Assert.Equal((true, 1, -8f), (result.Value, calls, vol));
        Assert.False(Frozen || P.BlackLoading.MyGameObject.activeSelf);
        // The loading overlay has gone, the arrow is back, the street audio plays again and
        // environment volume is back to -8; the additive system's page is still up.
        Assert.True(arrow.activeSelf && Street.isPlaying && Shown(AdditiveSystem.Instance, "_obj"));
        Run(1.1f);
        // About a second later the additive component is destroyed and the system's page is
        // hidden.
        Assert.True(!mini && !Shown(AdditiveSystem.Instance, "_obj"));
    }

    // the board shows the checkpoint's task and changes on ReachCheckPoint
    [Fact]
    public void TaskBoardFollowsTheCheckpoint()
    {
        Story();
        var board = Object.FindAnyObjectByType<Story_TaskBoard>();
        Assert.Equal("Task 1-1", board._taskText.text);
        SD.ReachCheckPoint(false);
        Run(0.1f);
        // After a frame the board shows the task of the new checkpoint.
        Assert.Equal("Task 1-2", board._taskText.text);
    }

    // ReachCheckPoint goes to the next episode, saves, marks the finished episode done
    [Fact]
    public void ReachCheckPointAdvancesSavesAndMarksEpisodesDone()
    {
        // Saved before Story so the story starts from checkpoint 2 of episode 0.
        PlayerPrefs.SetInt("Main_Story_CurrentCheckPoint", 2);
        Story();
        (int, int) got = default;
        SD.OnReachCheckPoint += (e, c) => got = (e, c);
        SD.ReachCheckPoint(true);
        // The event reports episode 1 checkpoint 0, and both values are saved.
        Assert.Equal(((1, 0), 1, 0), (got, PlayerPrefs.GetInt("Main_Story_CurrentEpisode"), PlayerPrefs.GetInt("Main_Story_CurrentCheckPoint")));
        var eps = Episodes.Instance.GameEpisodes;
        Assert.True(eps[0].IsDone && !eps[1].IsDone);
        // The hero is placed at x = 2, the custom spawn of episode 1's first checkpoint.
        Assert.Equal(2, P.MyCharacter.transform.position.x);
    }

    // ReachCheckPoint: within an episode, onto the last point (its episode done), then stays there
    [Fact]
    public void ReachCheckPointStopsAtTheVeryEnd()
    {
        Boot();
        SD.CurrentEpisode = 2;
        // Within episode 2 each call moves one point, from 0 to 1, then to 2.
        SD.ReachCheckPoint(false);
        Assert.Equal((2, 1), Cp);
        SD.ReachCheckPoint(false);
        SD.ReachCheckPoint(false);
        Assert.Equal((2, 2), Cp);
        // Only episode 2 is marked done; a further call left the position at 2.
        Assert.Equal(new[] { false, false, true }, Episodes.Instance.GameEpisodes.Select(e => e.IsDone));
    }

    // C00 from an auto zone plays its additive cutscene with its events; C11, C21, C30
    [Fact]
    public void CutscenePiecesPlayTheirParts()
    {
        Story();
        AdditiveBase cut = null;
        SceneManager.sceneLoaded += (s, m) => { if (s.name == "Cut") cut = World.Add<AdditiveBase>("Cut"); };
        var c00 = Make<C00>("StartEvent", "s", "EndEvent", "e", "EndEvent2", "e2", "First", new C00.Cutscene { Name = "Cut" });
        var zone = Make<InteractivePoint>("Auto", true, "Jobs", new[] { new InteractivePoint.Job() });
        zone.Jobs[0].Event.AddListener(c00.Play);
        zone.gameObject.AddComponent<BoxCollider2D>();
        // An automatic zone with a collider at the hero's position triggers on its own during the
        // next frames.
        zone.transform.position = P.MyCharacter.transform.position;
        Run(0.2f);
        // The cutscene scene loaded, the player is frozen, the black page is up, the piece's
        // camera is off and the start event has fired.
        Assert.True(cut && Frozen && c00.BlackPage.activeSelf && !c00.Cam.activeSelf && Ev("s"));
        cut.EndAdditive();
        Run(0.3f);
        // Ending the cutscene fires both end events and frees the player.
        Assert.True(Ev("e") && Ev("e2") && !Frozen);

        var c11 = Make<C11>();
        c11._minigame.SetActive(false);
        c11.OnEnd();
        Run(1.1f);
        // C11 shows its minigame about a second after OnEnd and freezes the player.
        Assert.True(c11._minigame.activeSelf && Frozen);
        c11.OnFinishMinigame();
        Assert.False(c11._minigame.activeSelf);

        var c21 = Make<C21>("_playEvent", "c21");
        c21.OnEnter();
        Assert.True(Field<AudioSource>(c21, "_audio").isPlaying && Ev("c21"));

        var play = P;
        Make<C30>().OnEnd();
        Assert.True(Shown(Core.Instance.BlackPageRefrence, "_obj"));
        Run(0.2f);
        // C30 raises the core black page, and shortly after a new story gameplay instance is
        // running and the page is gone.
        Assert.True(P && P != play && !Shown(Core.Instance.BlackPageRefrence, "_obj"));
    }

    static CamClip.Shot Shot(CamClip c, float x, bool main = false)
    {
        // The camera transform is moved before the shot is made, so each shot records its own x.
        c.CamT.position = new Vector3(x, 0, -10);
        return new CamClip.Shot(c.Cam, c.CamT) { GoToMainCamera = main };
    }

    static CamClip Clip(params float[] xs)
    {
        // Built inactive so fields are filled and shots added before the clip starts.
        var clip = World.Obj("Clip", null, false).AddComponent<CamClip>();
        World.Fill(clip, clip.transform);
        clip.Shots = xs.Select(x => Shot(clip, x)).ToList();
        clip.gameObject.SetActive(true);
        return clip;
    }

    // CamClipPlayer plays a clip under black pages to the main camera, then frees the hero
    [Fact]
    public void CamClipPlayerPlaysAClipAndFreesTheHero()
    {
        Story();
        var clip = Clip(-30);
        clip.Shots.Add(Shot(clip, 50, true));
        clip.StartWithBlack = clip.EndWithBlack = true;
        bool ended = false;
        P.CamClipPlayer.Play(clip, () => ended = true);
        // With StartWithBlack the clip starts under the black page, the player frozen and the clip
        // object hidden.
        Assert.True(Frozen && Shown(P.CamClipPlayer, "_blackPageObj") && !clip.Obj.activeSelf);
        Run(0.6f);
        Assert.True(clip.Obj.activeSelf && !Shown(P.CamClipPlayer, "_blackPageObj"));
        // Once the page lifts the camera is partway along, past -29.9 but short of -1.
        Assert.InRange(clip.CamT.position.x, -29.9f, -1);
        Run(0.7f);
        // The last shot goes to the main camera, so the clip camera ends at the main camera's x
        // rather than at 50.
        Assert.Equal(P.MyCamera.MyCameraT.position.x, clip.CamT.position.x, 1);
        Assert.True(Shown(P.CamClipPlayer, "_blackPageObj") && !ended);
        Run(0.2f);
        // The end black page plays before the callback, which then runs, hides the clip and frees
        // the player.
        Assert.True(ended && !clip.Obj.activeSelf && !Frozen);

        // A clip played from another's end keeps its own callback.
        bool second = false;
        P.CamClipPlayer.Play(Clip(0, 1), () => P.CamClipPlayer.Play(Clip(1, 2), () => second = true));
        Run(1.1f);
        // Starting a clip from another clip's callback keeps the player frozen until the inner
        // clip ends.
        Assert.True(Frozen && !second);
        Run(1.1f);
        Assert.True(second && !Frozen);
    }

    // CamClip: time mode splits the timeline by TimeToNext, distance mode by the path's length
    [Fact]
    public void CamClipModesSplitTheTimeline()
    {
        var clip = Clip(0, 1, 4);
        clip.DistanceMode_FullTime = 7;
        clip.UpdateByTimeLine(0.5f);
        // Shots at 0, 1 and 4 take one unit of time each, so the full time is 2 and halfway lands
        // on shot 1, x = 1.
        Assert.Equal((1f, 2f), (clip.CamT.position.x, clip.GetFullDuration()));
        clip.CurrentMode = CamClip.MoveType.Distance;
        clip.UpdateByTimeLine(0.5f);
        // In distance mode the path is 4 long and lasts the set 7 s, so halfway is distance 2, x =
        // 2.
        Assert.Equal((2f, 7f), (clip.CamT.position.x, clip.GetFullDuration()));

        // Shots in one place that differ only in zoom
        var still = Clip(3, 3);
        still.Shots[1].Zoom = still.Shots[0].Zoom + 2;
        still.CurrentMode = CamClip.MoveType.Distance;
        still.UpdateByTimeLine(0.5f);
        // Shots in one place have zero path length; halfway still sets x to 3 and the zoom to
        // halfway between, one more than the first.
        Assert.Equal((3f, still.Shots[0].Zoom + 1), (still.CamT.position.x, still.Cam.orthographicSize));
    }

    // the market asks, loads the env's game scene, which reports itself and goes back
    [Fact]
    public void MarketGameIsAskedPlayedAndLeft()
    {
        Story();
        P.OnUiClickMarket();
        // Declining the question keeps the story scene.
        MessageBox.Instance.OnNoClick();
        Run(0.1f);
        Assert.True(P);
        P.OnUiClickMarket();
        MessageBox.Instance.OnYesClick();
        Run(0.2f);
        var game = Object.FindAnyObjectByType<Gameplay>();
        // Accepting loads the market game, which records the PlayedMarketGame event.
        Assert.True(game && Ev("PlayedMarketGame"));
        game.LoadCurrentScene();
        Run(0.2f);
        // LoadCurrentScene replaces the game with a fresh copy.
        Assert.True(!game && Object.FindAnyObjectByType<Gameplay>());
        Object.FindAnyObjectByType<Gameplay>().LoadMainMenu();
        Run(0.2f);
        Assert.True(P);
        P.OnUiClickMarket();
        MessageBox.Instance.OnYesClick();
        Run(0.2f);
        Object.FindAnyObjectByType<Gameplay>().LoadLevel(1);
        Run(0.2f);
        // Loading level 1 from the market game ends on the StartMenu scene.
        Assert.Equal("StartMenu", SceneManager.GetActiveScene().name);
    }

    // NPC, side walk, car arrow, avatars, CameraFollow, image effect
    [Fact]
    public void SceneDressingDoesItsPart()
    {
        Story();
        var hero = P.MyCharacter.transform;
        var npc = Make<Story_NPC>("MyTransform", Me, "InUpdate", true);
        npc.transform.position = hero.position + Vector3.right * 3;
        Run(0.1f);
        // An NPC with the hero three units to its right mirrors itself to x scale -1.
        Assert.Equal(-1, npc.transform.localScale.x);

        var walk = Make<Story_SideWalk>();
        Run(0.1f);
        Assert.False(Shown(walk, "_rainDrops"));
        Assert.NotNull(Field<Action<bool>>(P, "OnChangeRain"));
        walk.enabled = false;
        // The side walk subscribes to rain changes while enabled and unsubscribes when disabled.
        Assert.Null(Field<Action<bool>>(P, "OnChangeRain"));

        var cam = Camera.main.transform;
        var car = Make<Story_CarLocator>("_cam", Camera.main, "Car", World.Obj("Car").transform);
        car._canvasRect.sizeDelta = new Vector2(1920, 1080);
        car.Arrow.sizeDelta = new Vector2(100, 100);
        car.Car.position = cam.position + new Vector3(100, 0, 10);
        Run(0.1f);
        // A car 100 units right of the camera pins the arrow to the right edge: 1920 / 2 - 100 / 2
        // = 910.
        Assert.Equal(new Vector2(910, 100), car.Arrow.anchoredPosition);
        Assert.False(car._animator.GetBool("Hide"));
        car.Car.position = cam.position + new Vector3(0, 0, 10);
        Run(0.1f);
        // With the car in front of the camera the arrow is hidden.
        Assert.True(car._animator.GetBool("Hide"));

        var d = P.MyCharacter.MyDriver;
        d.SetAvatar(1);
        Assert.True(d.Avatars[1].Obj.activeSelf && !d.Avatars[0].Obj.activeSelf && d.MyAnimator == d.Avatars[1].Animator);

        var follow = Make<CameraFollow>("player", World.Obj("P").transform, "minX", -10f, "maxX", 10f, "followSpeed", 30f);
        Field<Transform>(follow, "player").position = new Vector3(100, 2, 0);
        var fx = follow.gameObject.AddComponent<Camera>().gameObject.AddComponent<AddImageEffectToCamera>();
        Run(0.1f);
        // The player at x = 100 is clamped so the view stays inside maxX: 10 minus half the view
        // width (5 × 16/9 ≈ 8.89), about 1.11; y follows the player and z stays -10.
        Assert.Equal(new Vector3(10 - 5 * 16 / 9f, 2, -10), follow.transform.position);
        // The image effect component ends disabled after a frame.
        Assert.False(fx.enabled);
    }

    Minigame_Dog dog;
    Minigame_Dog_System sys;
    Minigame_Dog_Obstacle obs;
    Collider player;
    Transform chunk;

    /// <summary>
    /// Sends the player collider to the named trigger of the obstacle, as if the player ran into
    /// it.
    /// </summary>
    void Trigger(string t) => Field<Minigame_Dog_Trigger>(obs, t).gameObject.SendMessage("OnTriggerEnter", player);

    void Dog() => Open("Dog", () =>
    {
        dog = Make<Minigame_Dog>("_data", Talk("Good dog"), "SuccesEvent", "dog", "ReachCheckPoint", true);
        var b = Make<Minigame_Dog_Base>("_speed", 2f);
        var rig = Field<Transform>(b, "_transform");
        // The player is parented to the moving rig so the triggers meet it where the game would.
        Field<Transform>(b, "_playerTransform").SetParent(rig);
        player = Field<BoxCollider>(b, "_playerCollider");
        player.tag = "Player";
        var back = World.Obj("Back", rig).transform;
        // The point three units left is where obstacles and chunks are taken out of play.
        back.position = Vector3.right * -3;
        obs = Make<Minigame_Dog_Obstacle>("_obj", Me, "_transform", Me, "_deactivePointTransform", back, "RandomObjects", new[] { World.Obj("Box") });
        Field<Transform>(obs, "_end").localPosition = Vector3.right;
        // The chunk names itself as its own friend and moves left at 2 units a second.
        var c = Make<Minigame_Dog_Chunk>("_transform", Me, "_friend", Me, "_deactivePointTransform", back, "_speed", -2f);
        Field<Transform>(c, "_end").localPosition = Vector3.right * 10;
        chunk = c.transform;
        // One obstacle and a single win are enough for these tests.
        sys = Make<Minigame_Dog_System>("_base", b, "_obstacles", new[] { obs }, "_shoutOut", new AudioSource[0], "_winCount", 1);
    });

    // obstacle comes, the start trigger slows time and arms jump, a tap passes, a win ends it
    [Fact]
    public void DogGameWinsByJumpingTheObstacle()
    {
        Story();
        Dog();
        // The obstacle starts off at x ≥ 6, ahead of the player.
        Assert.True(obs.gameObject.activeSelf && obs.transform.position.x >= 6);
        Trigger("_startTrigger");
        var jump = Field<Minigame_Dog_Button>(sys, "_jumpButton");
        // The start trigger slows time and shows the jump button.
        Assert.True(Time.timeScale < 1 && Shown(jump, "_obj"));
        jump.OnClick();
        // Jumping restores normal time and hides the button.
        Assert.True(Time.timeScale == 1 && !Shown(jump, "_obj"));
        Run(12);
        Assert.False(obs.gameObject.activeSelf);
        // After 12 s at -2 units a second the chunk would be far left, but it is recycled and
        // stays within -10..10.
        Assert.InRange(chunk.position.x, -10, 10);
        Assert.Equal("Good dog", Line);
        Tap();
        Run(0.2f);
        // The win conversation ends the additive with true, reaching checkpoint 1 of episode 0.
        Assert.Equal((true, (0, 1)), (result.Value, Cp));
        Assert.True(Ev("dog") && !dog && !Frozen);
    }

    // Dog: a hit is game over; continue ends the additive as lost
    [Fact]
    public void DogGameLostByAHitContinuesAsLost()
    {
        Story();
        Dog();
        Trigger("_startTrigger");
        Trigger("_trigger");
        // Hitting the obstacle after the start trigger restores normal time and shows game over.
        Assert.True(Time.timeScale == 1 && Shown(sys, "_gameOverObj"));
        sys.OnContinueClick();
        // Continuing reports false and leaves the checkpoint where it was, with no success event.
        Assert.Equal((false, (0, 0)), (result.Value, Cp));
        Assert.False(Ev("dog"));
    }

    static T[] Moves<T>(Func<Minigame_Dog_Button, T> move) => new[] { move(Make<Minigame_Dog_Button>()), move(Make<Minigame_Dog_Button>()) };
    /// <summary>
    /// Single throws unless exactly one button is lit, so a test fails if no prompt or more than
    /// one is shown.
    /// </summary>
    static Minigame_Dog_Button Lit<T>(T[] moves, Func<T, Minigame_Dog_Button> b) => moves.Select(b).Single(x => Shown(x, "_obj"));

    MG_Boxing box;

    /// <summary>
    /// Prompts come every second, and one hit wins or one miss loses.
    /// </summary>
    void Boxing() => Open("Box", () => box = Make<MG_Boxing>("_minTime", 1f, "_maxTime", 1f, "_winCount", 1, "_loseCount", 1, "SuccesEvent", "box", "ReachCheckPoint", true,
        "_punchSfx", new[] { World.Add<AudioSource>("Punch") }, "Moves", Moves(b => new MG_Boxing.Move { Button = b })));

    // a timed prompt, a hit fills the slider and wins, the additive ends with event and checkpoint
    [Fact]
    public void BoxingWinEndsWithEventAndCheckpoint()
    {
        Story();
        Boxing();
        Run(3);
        Lit(box.Moves, m => m.Button).OnClick();
        // One hit fills the win slider to 1.
        Assert.Equal(1, Field<Slider>(box, "_winSlider").value);
        Run(4.1f);
        // About four seconds after the winning hit the additive ends with true and the checkpoint
        // advances.
        Assert.Equal((true, (0, 1)), (result.Value, Cp));
        Assert.True(Ev("box") && !box);
    }

    // Boxing: a missed prompt drains the lose slider and loses; continue goes back to the story
    [Fact]
    public void BoxingLossContinuesBackToTheStory()
    {
        Story();
        var play = P;
        Boxing();
        // With no taps the prompt is missed, the lose slider drains to 0 and game over shows.
        Run(13.1f);
        Assert.True(Shown(box, "_gameOver") && Field<Slider>(box, "_loseSlider").value == 0);
        box.OnContinueClick();
        Run(0.2f);
        Assert.Equal((false, (0, 0)), (result.Value, Cp));
        // Continuing after the loss reports false and reloads the story as a new gameplay
        // instance.
        Assert.True(P && P != play);
    }

    MG_Cafenet cafe;

    // Opens the Cafenet scene and waits for its first prompt.
    void Cafe(string scene, int win, int lose)
    {
        // Prompts come every half second; win and lose set how many hits and misses end the game.
        Open(scene, () => cafe = Make<MG_Cafenet>("_minTime", 0.5f, "_maxTime", 0.5f, "_winCount", win, "_loseCount", lose,
            "_winColor", Win, "_wrongColor", Miss, "_loseColor", Lose, "Moves", Moves(b => new MG_Cafenet.Move { Button = b })));
        // The street audio is stopped so BackInStory can check that returning starts it again.
        Street.Stop();
        Run(3);
    }

    static readonly Color Win = new Color(0, 1, 0), Miss = new Color(1, 1, 0), Lose = new Color(1, 0, 0);

    static Color Light(MG_Cafenet c) => Field<SpriteRenderer>(c, "_light").color;

    void BackInStory(bool won)
    {
        Assert.Equal(won, result.Value);
        // The cafenet is destroyed, the player free, the loading page hidden and the street audio
        // playing again.
        Assert.True(!cafe && !Frozen && !P.BlackLoading.MyGameObject.activeSelf && Street.isPlaying);
    }

    // timed prompts with light colours; a win hands true back to the story after the win
    // animation, a loss shows the game-over page after 2 s and its continue hands false back
    [Fact]
    public void CafenetWinsOrLosesBackToTheStory()
    {
        Story();
        Cafe("CafeWin", 1, 2);
        // A prompt slows time to 0.1.
        Assert.Equal(0.1f, Time.timeScale);
        Run(5.1f);
        // An unanswered prompt turns the light to the miss colour; with two misses allowed the
        // game goes on.
        Assert.Equal(Miss, Light(cafe));
        Run(1.1f);
        Lit(cafe.Moves, m => m.Button).OnClick();
        Assert.Equal(Win, Light(cafe));
        // A hit shows the win colour and fires the Win animation trigger.
        Assert.Contains("Win", Field<Animator>(cafe, "_animator").Triggers);
        Run(3.8f);
        // During the win animation the cafenet stays and the player stays frozen.
        Assert.True(cafe && Frozen);
        Run(0.3f);
        BackInStory(true);

        Cafe("CafeLose", 1, 1);
        Run(5.1f);
        // With one miss allowed, the first unanswered prompt turns the light to the lose colour.
        Assert.Equal(Lose, Light(cafe));
        Assert.False(Shown(cafe, "_gameOver"));
        Run(2.1f);
        // The game-over page appears only about two seconds after the loss.
        Assert.True(Shown(cafe, "_gameOver"));
        cafe.OnContinueClick();
        Run(0.2f);
        BackInStory(false);
    }
}

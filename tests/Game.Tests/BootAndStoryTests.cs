/*
 * Drives the game's boot, episode menu, message box and story scene frame by frame, then checks
 * scene names, object visibility, positions, animator flags and saved progress. Each test seeds a
 * save, boots or enters the story, and acts through key presses, button handlers and timed runs of
 * frames. The static helper properties read the singletons afresh on every access, so after a
 * second Story() or Menu() in the same test they point at the newly built objects. Save resets the
 * host before writing the episode and checkpoint keys, so it must come before Boot, Menu or Story
 * to take effect, and it discards whatever an earlier boot built.
 */
using System.Collections.Generic;
using StorySystem;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BootAndStoryTests : GameTest
{
    static Story_GamePlay Play => Story_GamePlay.Instance;
    static float X => Play.MyCharacter.transform.position.x;
    static Transform Cam => Play.MyCamera.Camera;
    /// <summary>
    /// Reads the first avatar's Animator only, so the Walk and Run flags checked below say
    /// something only while avatars[0] is the one in use.
    /// </summary>
    static Animator Anim => Play.MyCharacter.MyDriver.Avatars[0].Animator;
    static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// EngineHost.Reset runs first and the two keys are written after it, so a following Boot reads
    /// this episode and checkpoint; PlayerPrefs writes each key through at once.
    /// </summary>
    static void Save(int episode, int checkPoint)
    {
        EngineHost.Reset();
        PlayerPrefs.SetInt("Main_Story_CurrentEpisode", episode);
        PlayerPrefs.SetInt("Main_Story_CurrentCheckPoint", checkPoint);
    }

    /// <summary>
    /// The menu is found among the live objects after booting and shown by calling Active directly.
    /// </summary>
    static Menu_SelectEpisode Menu()
    {
        Boot();
        var menu = Object.FindAnyObjectByType<Menu_SelectEpisode>();
        menu.Active();
        return menu;
    }

    /// <summary>
    /// One frame follows every press or release, so each key change is seen on a frame of its own;
    /// a release and a new press make a tap two frames apart.
    /// </summary>
    static void Key(KeyCode key, bool down)
    {
        if (down) EngineHost.Press(key); else EngineHost.Release(key);
        World.Frame();
    }

    // Core starts at 30 fps, vSync off, survives the load and opens the start menu
    [Fact]
    public void Boot_SetsPacingAndLoadsStartScene()
    {
        Boot();
        Assert.Equal("StartMenu", Scene);
        Assert.True(Core.Instance);
        Assert.True(Episodes.Instance);
        Assert.Equal(30, Application.targetFrameRate);
        Assert.Equal(0, QualitySettings.vSyncCount);
        Assert.False(Shown(Core.Instance.BlackPageRefrence, "_obj"));
    }

    // the menu shows the new episode, locks and ticks; continue starts it
    [Fact]
    public void EpisodeMenu_ShowsStateAndContinueStartsEpisode()
    {
        var menu = Menu();
        var b = Field<Menu_SelectEpisode_Button[]>(menu, "_buttons");
        Assert.True(Shown(menu, "_obj"));
        Assert.Equal("New: E1", Field<Text>(menu, "_startButtonText").text);
        Assert.False(Shown(b[0], "_lockObj"));
        Assert.True(Shown(b[1], "_lockObj"));
        Assert.False(Shown(b[0], "_tickObj"));
        // Scene loads are queued and only happen at the end of a frame, so a short Run is needed
        // before the scene name changes to Story.
        menu.OnClickContune();
        Run(0.2f);
        Assert.Equal("Story", Scene);
        Assert.Equal("Task 1-1", StoryData.Instance.GetCurrentCheckpoint().InGameTask);
    }

    // a locked episode button tells why; an open one asks, then restarts from it
    [Fact]
    public void EpisodeButton_LockedTellsOpenAsksThenRestarts()
    {
        Save(2, 1);
        var b = Field<Menu_SelectEpisode_Button[]>(Menu(), "_buttons");
        var box = MessageBox.Instance;
        // A locked button opens the OK-only box; it is closed before the next click so the Yes/No
        // checks read a box opened by that click.
        b[2].OnClick();
        Assert.True(Shown(box, "_okObj"));
        Assert.False(Shown(box, "_yesObj"));
        box.OnOkClick();
        b[1].OnClick();
        Assert.True(Shown(box, "_yesObj"));
        Assert.Contains("E2", Field<Text>(box, "_line1").text);
        box.OnYesClick();
        Run(0.2f);
        Assert.Equal("Story", Scene);
        // Restarting from button 1 sets the story position to episode 1, checkpoint 0, not the
        // saved 2 and 1.
        Assert.Equal((1, 0), (Episodes.Instance.CurrentEpisode, Episodes.Instance.CurrentCheckPoint));
    }

    // FirstInit marks episode 1 done for a save past episode 2's unlock point
    [Fact]
    public void FirstInit_MarksFirstEpisodeDoneForLaterSave()
    {
        Save(2, 0);
        Boot();
        Assert.True(Episodes.Instance.GameEpisodes[0].IsDone);
        Assert.False(Episodes.Instance.GameEpisodes[1].IsDone);
        Assert.True(Episodes.Instance.IsFirstInited);
    }

    // the hero appears at the checkpoint's place, the camera snaps, page hides, street plays
    [Fact]
    public void StoryStart_PlacesHeroCameraAndAmbience()
    {
        Save(1, 0);
        // No Run follows Story(), so hero placement, the camera snap to x 2 with size 4, the
        // hidden pages and the street ambience must all be in place once Story returns.
        Story();
        var envs = Story_EnvManager.Instance.Envs;
        var avatars = Play.MyCharacter.MyDriver.Avatars;
        Assert.Equal("Story", Scene);
        Assert.True(envs[1].Obj.activeSelf);
        Assert.False(envs[0].Obj.activeSelf);
        Assert.Equal(2f, X, 3);
        Assert.True(avatars[0].Obj.activeSelf);
        Assert.False(avatars[1].Obj.activeSelf);
        Assert.Equal(2f, Cam.position.x, 2);
        Assert.Equal(4f, Play.MyCamera.MyCamera.orthographicSize, 2);
        Assert.False(Shown(Core.Instance.BlackPageRefrence, "_obj"));
        Assert.False(Play.BlackLoading.MyGameObject.activeSelf);
        Assert.True(Field<AudioSource[]>(Play.Ambient, "_others")[0].isPlaying);
        Assert.True(Play.CanMove);
    }

    // keys walk, a quick second tap runs, limits and blocks stop the hero, frozen ignores input
    [Fact]
    public void Walking_KeysRunLimitsBlocksAndFreeze()
    {
        Story();
        Key(KeyCode.RightArrow, true);
        Run(1);
        Assert.InRange(X, 1.8f, 2.1f);
        Assert.True(Anim.GetBool("Walk"));
        Assert.False(Anim.GetBool("Run"));
        // Releasing and pressing again on consecutive frames is the quick second tap that switches
        // the walk to a run.
        Key(KeyCode.RightArrow, false);
        Key(KeyCode.RightArrow, true);
        Run(4);
        Assert.True(Anim.GetBool("Run"));
        // After four seconds of running the hero is no further right than 18 and at most 5/30
        // short of it, so the run has been stopped at 18.
        Assert.InRange(X, 18 - 5f / 30, 18);
        Key(KeyCode.RightArrow, false);

        // The block is made on an inactive object and activated only after Direction and Pos are
        // set; activating it pulls the hero back to 12 at once, with no frame run.
        var block = World.Obj("Block", null, false).AddComponent<Story_EnvBlock>();
        block.BlockDirection = Story_EnvBlock.Direction.Right;
        block.Pos = 12;
        block.gameObject.SetActive(true);
        Assert.Equal(12f, X, 3);
        // Holding right through the on-screen input instead of the keyboard still leaves X within
        // 0.1 of the block.
        Play._input.OnClickRight_Down();
        Run(1);
        Assert.InRange(X, 11.9f, 12);
        Play._input.OnClickRight_Up();
        block.gameObject.SetActive(false);

        Play.FreezeCharacter();
        Key(KeyCode.LeftArrow, true);
        Run(1);
        Assert.InRange(X, 11.9f, 12);
    }

    // SetEnv shows one, spawns by the one left, sets avatar and camera profile
    [Fact]
    public void SetEnv_ShowsOneSpawnsByLastSetsAvatarAndProfile()
    {
        Story();
        var envs = Story_EnvManager.Instance;
        var avatars = Play.MyCharacter.MyDriver.Avatars;
        envs.SetEnv(1);
        Assert.True(envs.Envs[1].Obj.activeSelf);
        Assert.False(envs.Envs[0].Obj.activeSelf);
        // Env 1 spawns the hero at -7; the camera x asserted below, -10 + 64/9 or about -2.89, is
        // -10 plus the asserted size 4 times 16/9.
        Assert.Equal(-7f, X, 3);
        Assert.True(avatars[1].Obj.activeSelf);
        Assert.False(avatars[0].Obj.activeSelf);
        Assert.Equal(1, Play.MyCamera.CurrentProfile);
        Assert.Equal(4f, Play.MyCamera.MyCamera.orthographicSize, 3);
        Assert.Equal(-10 + 64f / 9, Cam.position.x, 2);
        envs.SetEnv(0);
        // Going back to env 0 spawns the hero at 17, with avatar 0 and profile 0 again.
        Assert.Equal(17f, X, 3);
        Assert.True(avatars[0].Obj.activeSelf);
        Assert.Equal(0, Play.MyCamera.CurrentProfile);
    }

    // the camera follows inside the limits, takes profiles and goes to the sky
    [Fact]
    public void Camera_FollowsWithinLimitsProfilesAndSky()
    {
        Story();
        var cam = Play.MyCamera;
        // The hero is moved directly and two seconds are run so the camera can catch up to its x,
        // with y held at 1.
        Play.MyCharacter.transform.position = new Vector3(8, 0, 0);
        Run(2);
        Assert.Equal(8f, Cam.position.x, 1);
        Assert.Equal(1f, Cam.position.y, 1);
        Play.MyCharacter.transform.position = new Vector3(18, 0, 0);
        Run(2);
        // With the hero at 18 the camera stops at 20 - 80/9, about 11.11, which is 20 less the
        // profile-0 size 5 asserted below times 16/9.
        Assert.Equal(20 - 80f / 9, Cam.position.x, 2);
        cam.SetProfile(1);
        Assert.Equal(4f, cam.MyCamera.orthographicSize, 3);
        // ChangePorfile eases from profile 1 back to 0 over time; after three seconds the size has
        // reached 5 within 0.1.
        cam.ChangePorfile();
        Run(3);
        Assert.Equal(0, cam.CurrentProfile);
        Assert.Equal(5f, cam.MyCamera.orthographicSize, 1);
        // Switch takes the camera up to y 31 at x 0 within two seconds.
        cam.Switch();
        Run(2);
        Assert.Equal(31f, Cam.position.y, 1);
        Assert.Equal(0f, Cam.position.x, 1);
    }

    // the interact button sends the hero near the zone, frozen while its job runs, then freed
    [Fact]
    public void Zone_InteractWalksNearFreezesRunsJobAndFrees()
    {
        Story();
        CoinSystem.Instance.AddCoin(100, false);
        var zone = Object.FindAnyObjectByType<InteractivePoint>();
        var near = zone.transform.position.x - 1;
        var button = Field<Button>(Play.MyCharacter.GetComponent<InteractionManager>(), "interactButton").gameObject;
        Key(KeyCode.RightArrow, true);
        // Walks right one frame at a time, for at most 150 frames, until the interact button
        // shows, then 0.3 s more so the hero ends past near + 0.3 and has to walk back.
        for (int i = 0; i < 150 && !button.activeSelf; i++)
            World.Frame();
        Run(0.3f);
        Key(KeyCode.RightArrow, false);
        Assert.True(button.activeSelf);
        Assert.True(X > near + 0.3f);
        // Interact walks the hero back to near, one unit left of the zone, and freezes it; within
        // the following second it arrives within 0.2 and the zone's shop page opens.
        Play.MyCharacter.GetComponent<InteractionManager>().Interact();
        Run(0.1f);
        // Another zone cleared during the walk leaves this one current.
        Play.SetCurrentZone(World.Obj("Other", null, false).AddComponent<InteractivePoint>(), false);
        Run(0.9f);
        Assert.InRange(X, near - 0.2f, near + 0.2f);
        Assert.False(Play.CanMove);
        Assert.True(Play._input.IsHide);
        Assert.True(zone.IsSelected);
        Assert.True(Shown(Play.ShopPage, "_obj"));
        // Buying finishes the zone's job: the task moves on to 1-2, controls come back, and the
        // zone is deselected and no longer current.
        Play.ShopPage.OnBuyClick();
        Assert.Equal("Task 1-2", StoryData.Instance.GetCurrentCheckpoint().InGameTask);
        Assert.True(Play.CanMove);
        Assert.False(Play._input.IsHide);
        Assert.False(zone.IsSelected);
        Assert.Null(Play.CurrentPoint);

        // A walk started when another ends still reports its own end.
        bool back = false;
        // back is set only by the inner walk's callback, which starts from inside the outer walk's
        // callback.
        Play.PlayerGoToPos(new Vector3(near - 1, 0, 0), () => Play.PlayerGoToPos(new Vector3(near, 0, 0), () => back = true));
        Run(3);
        Assert.True(back && !Play.PlayerGoingToPos);
    }

    [Fact]
    public void FreezeStack_ControlsBackOnlyWhenAllUndone()
    {
        Story();
        var input = Play._input;
        Play.FreezeCharacter();
        Play.FreezeCharacter();
        // Two freezes need two unfreezes: after the first the hero still cannot move and the
        // controls stay hidden with the animator's Hide flag set.
        Play.UnFreeze();
        Assert.False(Play.CanMove);
        Assert.True(input.IsHide);
        Assert.True(input.ControlsAnimator.GetBool("Hide"));
        Play.UnFreeze();
        Assert.True(Play.CanMove);
        Assert.False(input.ControlsAnimator.GetBool("Hide"));
        // An extra UnFreeze with nothing frozen leaves the hero movable and the controls shown.
        Play.UnFreeze();
        Assert.True(Play.CanMove);
        Assert.False(input.IsHide);
    }

    [Fact]
    public void EpisodeMenu_NewContinueAndLastStates()
    {
        // Every Save below resets the host, so every Menu() or Boot() that follows starts again
        // from that save alone.
        Save(1, 0);
        var menu = Menu();
        var b = Field<Menu_SelectEpisode_Button[]>(menu, "_buttons");
        var text = Field<Text>(menu, "_startButtonText");
        Assert.Equal("New: E2", text.text);
        Assert.True(Shown(b[0], "_tickObj"));
        Assert.False(Shown(b[1], "_lockObj"));
        Assert.True(Shown(b[2], "_lockObj"));

        Save(0, 1);
        menu = Menu();
        Assert.Equal("Continue: E1", Field<Text>(menu, "_startButtonText").text);
        Assert.False(Shown(Field<Menu_SelectEpisode_Button[]>(menu, "_buttons")[0], "_tickObj"));
        var state = Episodes.Instance.GetCurrentEpisode();
        // The mid-episode save (0, 1) is neither new nor last, so the start button offers Continue
        // and lands on task 1-2.
        Assert.False(state.IsNew || state.IsLastEpisode);
        menu.OnClickContune();
        Run(0.2f);
        Assert.Equal("Story", Scene);
        Assert.Equal("Task 1-2", StoryData.Instance.GetCurrentCheckpoint().InGameTask);

        // Save (2, 2) is reported as the last episode, index 2, and the start button reads Free
        // play.
        Save(2, 2);
        menu = Menu();
        Assert.Equal("Free play", Field<Text>(menu, "_startButtonText").text);
        state = Episodes.Instance.GetCurrentEpisode();
        Assert.True(state.IsLastEpisode);
        Assert.Equal(2, state.episodeIndex);

        // A game episode that starts inside a story episode: E2 from checkpoint 1 of the first.
        Save(0, 2);
        Boot();
        var e2 = Episodes.Instance.GameEpisodes[1];
        // Moves E2's unlock and play point to story episode 0, checkpoint 1; with the save at (0,
        // 2) it becomes the current episode, and starting it sets the story position to (0, 1).
        e2.UnlockEpisodeIndex = e2.PlayEpisodeIndex = 0;
        e2.UnlockCheckpointIndex = e2.PlayCheckpointIndex = 1;
        Assert.Equal("E2", Episodes.Instance.GetCurrentEpisode().FarsiName);
        Episodes.Instance.StartNewEpisode(1);
        Assert.Equal((0, 1), (Episodes.Instance.CurrentEpisode, Episodes.Instance.CurrentCheckPoint));
    }

    [Fact]
    public void MessageBox_AnswersOnceLatestCallbackOnly()
    {
        Boot();
        var box = MessageBox.Instance;
        var got = new List<string>();
        box.AskMeessage("a", "b", r => got.Add("ask " + r));
        // The second No finds no question pending and adds nothing to got.
        box.OnNoClick();
        box.OnNoClick();
        Assert.False(Shown(box, "_obj"));
        // This ask is replaced by ShowMessage before it is answered, so the Yes click that follows
        // reaches no callback and "stale" is never added.
        box.AskMeessage("a", "b", r => got.Add("stale"));
        box.ShowMessage("c", "d", () => box.ShowMessage("e", "f", () => got.Add("ok")));
        box.OnYesClick();
        box.OnOkClick();
        Assert.True(Shown(box, "_obj"));
        Assert.Equal("e", Field<Text>(box, "_line1").text);
        // The first OK answers the second message with "ok"; the next one has nothing left to
        // answer.
        box.OnOkClick();
        box.OnOkClick();
        // An ask with a null callback must not throw when answered.
        box.AskMeessage("g", "h", null);
        box.OnYesClick();
        Assert.Equal(new[] { "ask False", "ok" }, got);
    }

    [Fact]
    public void DoubleTap_RunsOnlyWhenQuickAndCheckpointAllows()
    {
        // At episode 0, checkpoint 1 a quick double tap still only walks, ending between -2.2 and
        // -1.9 after one second.
        Save(0, 1);
        Story();
        Key(KeyCode.LeftArrow, true);
        Key(KeyCode.LeftArrow, false);
        Key(KeyCode.LeftArrow, true);
        Run(1);
        Assert.False(Anim.GetBool("Run"));
        Assert.InRange(X, -2.2f, -1.9f);
        Key(KeyCode.LeftArrow, false);

        Save(0, 0);
        Story();
        Key(KeyCode.LeftArrow, true);
        Key(KeyCode.LeftArrow, false);
        // At checkpoint 0 a gap of 0.4 s between taps is too slow to count as a double tap, so the
        // hero does not run.
        Run(0.4f);
        Key(KeyCode.LeftArrow, true);
        Run(1);
        Assert.False(Anim.GetBool("Run"));
    }

    [Fact]
    public void Zones_ButtonLeavesWithHeroAutoRunsOnEntryInactiveSkipped()
    {
        Story();
        var hero = Play.MyCharacter.transform;
        var button = Field<Button>(hero.GetComponent<InteractionManager>(), "interactButton").gameObject;
        // Half a unit left of the zone the interact button shows after a single frame; back at x 0
        // it hides again after one more.
        hero.position = Object.FindAnyObjectByType<InteractivePoint>().transform.position - new Vector3(0.5f, 0, 0);
        World.Frame();
        Assert.True(button.activeSelf);
        hero.position = Vector3.zero;
        World.Frame();
        Assert.False(button.activeSelf);

        var ran = 0;
        // The auto zone is built inactive and activated only once its transform, Auto flag and job
        // are set; its job counts how often it runs.
        var go = World.Obj("AutoZone", null, false);
        go.AddComponent<BoxCollider2D>();
        var auto = go.AddComponent<InteractivePoint>();
        auto.MyTransform = go.transform;
        auto.Auto = true;
        auto.Jobs = new[] { new InteractivePoint.Job() };
        auto.Jobs[0].Event.AddListener(() => ran++);
        go.transform.position = new Vector3(-3, 0, 0);
        go.SetActive(true);
        Key(KeyCode.LeftArrow, true);
        // Walking left into the zone at -3 runs its job once on entry, halts the hero between -2.1
        // and -1.9 and hands control back.
        Run(1.5f);
        Assert.Equal(1, ran);
        Assert.InRange(X, -2.1f, -1.9f);
        Assert.True(Play.CanMove);
        Assert.Null(Play.CurrentPoint);

        go.SetActive(false);
        // Making an inactive zone current is ignored: its job does not run again and no point is
        // held.
        Play.SetCurrentZone(auto, false);
        Assert.Equal(1, ran);
        Assert.Null(Play.CurrentPoint);
    }
}

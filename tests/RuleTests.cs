/*
 * Tests for the game's rules that build scenes or single components, drive them with simulated
 * time and input, and assert the results. Scenes are opened with the Start and Load helpers. Time
 * moves through UnityHost.Run and UnityHost.Step, and touch, tilt, network and platform are set
 * through UnityHost fields. Several tests write static game fields directly, such as the control
 * scheme, the children's-game flag and the session skip flag, so what they assert depends on those
 * values.
 */
using System.IO;
using System.Linq;
using OBTAVEL;
using OBTAVEL.PopularNotify;
using OBTAVEL.SceneManagement;
using RateMePlugin;
using UnityEngine;
using Xunit;
using static Example.SceneBuilders;

/// <summary>
/// The rules the game rests on: level mix and start, speed, children's content, offers, controls,
/// tweens and heroes.
/// </summary>
public class RuleTests : Host
{
    [Fact]
    public void PlatformIdsFollowEachLevelsPercentages()
    {
        // A fresh settings holder and a bare level controller are enough to sample platform ids,
        // with no scene loaded.
        var holder = ScriptableObject.CreateInstance<LevelSettingsHolder>();
        holder.LoadSettings();
        var level = new GameObject("Level").AddComponent<LevelController>();
        Assert.Equal(10, holder.levelSettings.levels.Count);
        for (int n = 1; n <= 10; n++)
        {
            int[] persents = holder.levelSettings.levels[n - 1].platformPersents;
            // Each of the ten levels must spread exactly 100 percent over the platform types.
            Assert.Equal(100, persents.Sum());
            var counts = new int[LevelController.typesCount];
            // 10000 draws divided by 100 turn each count into a percentage: 2530 hits reads as
            // 25.3, which passes for a 25 percent type with the 2.5 tolerance.
            for (int i = 0; i < 10000; i++)
            {
                counts[level.GetNextPlatformId(n)]++;
            }
            for (int t = 0; t < LevelController.typesCount; t++)
            {
                Assert.InRange(counts[t] / 100f, persents[t] - 2.5f, persents[t] + 2.5f);
                // A type set to zero percent must never be drawn, even once.
                Assert.True(persents[t] > 0 || counts[t] == 0);
            }
        }
    }

    /// <summary>
    /// Level is one above the last played level but at least 1: -3 and 0 both give level 1 with 300
    /// to reach. After 9 comes level 10 with 1200. At 10 the run stays on level 10 and turns
    /// endless.
    /// </summary>
    [Theory]
    [InlineData(-3, 1, false, 300)]
    [InlineData(0, 1, false, 300)]
    [InlineData(9, 10, false, 1200)]
    [InlineData(10, 10, true, 1200)]
    public void RunStartsOneLevelUpAndEndlessAboveTen(int last_played, int level, bool endless, int distance)
    {
        // Set before the scene loads, because the run reads it when it starts.
        BufferManager.SetVar(BufferManagerVars.LastPlayedLevel, last_played);
        Start(Scenes.game);
        Assert.Equal(level, WorldMove.instance.currentLevel);
        Assert.Equal(endless, WorldMove.instance.infinitLevel);
        Assert.Equal(distance, WorldMove.instance.distanceToReach);
    }

    [Fact]
    public void VelocityChangesAreClampedAndZeroStops()
    {
        Start(Scenes.game);
        var world = WorldMove.instance;
        // SetVelosity adds a change to the current speed: 2, then 2 + 0.5 = 2.5. Jumps past either
        // end clamp to maxSpeed or minSpeed.
        world.SetVelosity(2);
        Assert.Equal(2f, world.GetVelosity());
        world.SetVelosity(0.5f);
        Assert.Equal(2.5f, world.GetVelosity());
        world.SetVelosity(5);
        Assert.Equal(MyConstants.maxSpeed, world.GetVelosity());
        world.SetVelosity(-10);
        Assert.Equal(MyConstants.minSpeed, world.GetVelosity());
        // Speed is raised first so the zero check proves that a change of 0 stops the car and is
        // not just the clamped minimum.
        world.SetVelosity(1);
        world.SetVelosity(0);
        Assert.Equal(0f, world.GetVelosity());
    }

    static float TileSpacing()
    {
        // Exactly two road tiles must exist. Sorting by height keeps the returned gap positive.
        var ys = Object.FindObjectsOfType<RoadController>().Select(r => r.transform.position.y).OrderBy(y => y).ToArray();
        Assert.Equal(2, ys.Length);
        return ys[1] - ys[0];
    }

    [Fact]
    public void RoadTilesStayOneTileApartAndDriftIsPulledBack()
    {
        ManagerGoogle.SetAdsEnabled(false);
        Start(Scenes.game);
        // A held touch keeps the car moving, so the road scrolls for the whole loop.
        UnityHost.TouchDown(new Vector2(360, 900));
        // 30 half-second runs cover 15 seconds, and the gap must stay within 0.06 of markLenght
        // the whole time.
        for (int i = 0; i < 30; i++)
        {
            UnityHost.Run(0.5f);
            Assert.InRange(TileSpacing(), MyConstants.markLenght - 0.06f, MyConstants.markLenght + 0.06f);
        }
        var top = Object.FindObjectsOfType<RoadController>().OrderBy(r => r.transform.position.y).Last().transform;
        // Lifting the upper tile by 1 widens the gap to markLenght + 1. One 1/30 s frame later it
        // must read markLenght - 0.1, so the drift is corrected within a single frame.
        top.position += new Vector3(0, 1, 0);
        UnityHost.Step(1f / 30f);
        Assert.Equal(MyConstants.markLenght - 0.1f, TileSpacing(), 3);
    }

    [Fact]
    public void TrafficCarChangesSpeedEveryFewSeconds()
    {
        // Init and the speed coroutine are started by hand because the car is not part of a scene.
        var car = new GameObject("Car").AddComponent<CarController>();
        car.Init();
        car.StartCoroutine(car.SpeedChanger());
        // After 2.5 s the car still has no move. By 6.5 s it has switched to mix.
        UnityHost.Run(2.5f);
        Assert.Equal(CarController.Move.none, car.currentMove);
        UnityHost.Run(4);
        Assert.Equal(CarController.Move.mix, car.currentMove);
    }

    static PopularityData Data(int version)
    {
        // The rating has five entries, none flagged as children's. The four aliases are one-based
        // indexes into the rating, and 0 and 9 point at no entry.
        return new PopularityData
        {
            version = version,
            rating = new[] { "r1", "r2", "r3", "r4", "r5" },
            isChildrens = new byte[] { 0, 0, 0, 0, 0 },
            adsAlias = new[] { 3, 0, 9, 1 },
            adsContent = new[] { "x.example/i.png", "", "", "http://y.example/i.png" },
        };
    }

    [Fact]
    public void ChildrenContentTakesOneBasedAliasesSkipsInstalledFillsFromRating()
    {
        var ads = HomeChildrenAdsData.SelectChildrenAdsContent(Data(4), new[] { "r1" }, 4);
        Assert.Equal(new[] { "r3", "r2", "r4", "r5" }, ads.alias);
        Assert.Equal(new[] { "https://x.example/i.png", "", "", "" }, ads.content);
        Assert.Equal(4, ads.countShow);
        Assert.Equal(4, HomeChildrenAdsData.StorageVersion);
        // A second call with the already stored version 4 returns null.
        Assert.Null(HomeChildrenAdsData.SelectChildrenAdsContent(Data(4), new string[0], 4));
        // Version 5 with nothing installed keeps r1 and its http content unchanged, then fills
        // with r2 and r4. Four entries come back although the last argument is 1.
        ads = HomeChildrenAdsData.SelectChildrenAdsContent(Data(5), new string[0], 1);
        Assert.Equal(new[] { "r3", "r1", "r2", "r4" }, ads.alias);
        Assert.Equal(new[] { "https://x.example/i.png", "http://y.example/i.png", "", "" }, ads.content);
    }

    [Fact]
    public void AppNotInRatingIsNotAChildrensGame()
    {
        var rating = new GameObject("Rating").AddComponent<PopularityRating>();
        var data = Data(1);
        // This app's identifier sits at rating index 1 with flag 2. It counts as a children's
        // game, its one-based position is 2, and the saved data shows 2.
        data.rating[1] = UnityHost.identifier;
        data.isChildrens[1] = 2;
        HomeChildrenAdsData.InitChildrenAds(data, rating);
        Assert.True(HomeChildrenAdsData.isChildrenGame);
        Assert.Equal(2, rating.positionInRatingList);
        Assert.Equal(2, HomeChildrenAdsData.Load().countShow);
        // Without the identifier in the rating, the flag turns off and the saved data is cleared.
        data = Data(2);
        HomeChildrenAdsData.InitChildrenAds(data, new GameObject("Rating").AddComponent<PopularityRating>());
        Assert.False(HomeChildrenAdsData.isChildrenGame);
        Assert.Null(HomeChildrenAdsData.Load());
    }

    [Fact]
    public void FailedOrImpossibleDownloadGivesEmptyString()
    {
        // A file URI to a file in the test folder that does not exist yet.
        string missing = new System.Uri(Path.Combine(folder, "missing.json")).AbsoluteUri;
        string result = null;
        CoroutineHandler.Start(PopularityData.DownloadData(missing, s => result = s));
        // Polls for up to 100 frames, sleeping 5 ms so the real file read can finish. A failed
        // download reports "" rather than null.
        for (int i = 0; i < 100 && result == null; i++)
        {
            UnityHost.Step(1f / 30f);
            System.Threading.Thread.Sleep(5);
        }
        Assert.Equal("", result);
        // Even with the file now present, an unreachable network yields "". No frame is stepped
        // before the assertion, so the answer arrives during the start call itself.
        UnityHost.reachability = NetworkReachability.NotReachable;
        result = null;
        File.WriteAllText(Path.Combine(folder, "missing.json"), "{}");
        CoroutineHandler.Start(PopularityData.DownloadData(missing, s => result = s));
        UnityHost.reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Assert.Equal("", result);
    }

    /// <summary>
    /// A test offer whose only scene is HomeADSBox. It is valid only when forced.
    /// </summary>
    class NoScenesOffer : HomeAdsBaseOffer
    {
        public NoScenesOffer(bool force) : base(force)
        {
        }

        public override string OfferScene()
        {
            return Scenes.HomeADSBox;
        }
    }

    [Fact]
    public void ForcedGiftBoxIgnoresScenesAndIntervalButNotAdsOff()
    {
        // An offer built with no argument shows in game but not in the main menu. Built with false
        // it shows nowhere, and forced it shows even in the menu.
        var due = new HomeAdsOffer();
        Assert.True(due.CanBeShown(Scenes.game));
        Assert.False(due.CanBeShown(Scenes.MainMenu));
        Assert.False(new HomeAdsOffer(false).CanBeShown(Scenes.game));
        var forced = new HomeAdsOffer(true);
        Assert.True(forced.CanBeShown(Scenes.MainMenu));
        Assert.False(new NoScenesOffer(false).IsValid());
        Assert.True(new NoScenesOffer(true).IsValid());
        // Closing clears the force, so the menu refuses the offer again.
        forced.OnClose();
        Assert.False(forced.CanBeShown(Scenes.MainMenu));
        forced.is_force_show = true;
        // The session skip flag blocks even a forced offer. A children's game overrides it, but
        // ads switched off block the offer again.
        HomeAdsBaseOffer.isSkipInterOnSession = true;
        Assert.False(forced.CanBeShown(Scenes.game));
        HomeChildrenAdsData.isChildrenGame = true;
        Assert.True(forced.CanBeShown(Scenes.game));
        HomeAdsBaseOffer.isSkipInterOnSession = false;
        ManagerGoogle.SetAdsEnabled(false);
        Assert.False(forced.CanBeShown(Scenes.game));
        // On the iPhone platform the offer reports empty.
        UnityHost.platform = RuntimePlatform.IPhonePlayer;
        Assert.True(forced.IsEmpty());
    }

    /// <summary>
    /// Plays frozen game time for the given real seconds, then asks to leave game for target.
    /// </summary>
    static string LeaveGameAfter(float seconds, string target)
    {
        // Leaving starts from the game scene, so the helper first enters it and runs 0.1 s for it
        // to load.
        if (UnityHost.ActiveScene != Scenes.game)
        {
            SceneLoader.SwitchToScene(Scenes.game);
            UnityHost.Run(0.1f);
        }
        // Pausing lets the clock advance without gameplay moving. The returned scene may be
        // RateMeScene instead of target.
        PauseManager.SetPause(true);
        UnityHost.Step(seconds);
        PauseManager.SetPause(false);
        SceneLoader.SwitchToScene(target);
        UnityHost.Run(0.1f);
        return UnityHost.ActiveScene;
    }

    [Fact]
    public void RateMeOnlyOnWayToMenuTwiceAtMostTwoMinutesApart()
    {
        ManagerGoogle.SetAdsEnabled(false);
        Start(Scenes.game);
        // Leaving game for game never shows RateMe, even after 121 s. The next exit to the menu
        // does, since 121 s have passed.
        Assert.Equal(Scenes.game, LeaveGameAfter(121, Scenes.game));
        Assert.Equal(Scenes.RateMeScene, LeaveGameAfter(0, Scenes.MainMenu));
        Tap(ContinuePx);
        Assert.Equal(Scenes.MainMenu, UnityHost.ActiveScene);
        // Only 100 s since the first prompt goes straight to the menu. 21 more makes 121 and shows
        // the second prompt. After 200 s more no third prompt appears.
        Assert.Equal(Scenes.MainMenu, LeaveGameAfter(100, Scenes.MainMenu));
        Assert.Equal(Scenes.RateMeScene, LeaveGameAfter(21, Scenes.MainMenu));
        SceneLoader.SwitchToScene(Scenes.MainMenu);
        UnityHost.Run(0.1f);
        Assert.Equal(Scenes.MainMenu, LeaveGameAfter(200, Scenes.MainMenu));
    }

    /// <summary>
    /// No taps give Contr5, touch gives Contr4, touch plus buttons Contr1, tilt plus buttons
    /// Contr2, and tilt alone Contr3.
    /// </summary>
    [Theory]
    [InlineData("", MenuController.ControllType.Contr5)]
    [InlineData("touch", MenuController.ControllType.Contr4)]
    [InlineData("touch buttons", MenuController.ControllType.Contr1)]
    [InlineData("tilt buttons", MenuController.ControllType.Contr2)]
    [InlineData("tilt", MenuController.ControllType.Contr3)]
    public void TogglesMapToSchemeRememberedAndShownInGame(string taps, MenuController.ControllType scheme)
    {
        Start(Scenes.MainMenu);
        foreach (string tap in taps.Split(' ', System.StringSplitOptions.RemoveEmptyEntries))
        {
            // Any word other than touch or tilt taps the buttons toggle.
            Tap(tap == "touch" ? TurnByTouchPx : tap == "tilt" ? TurnByAccelPx : AccelByButtonsPx);
        }
        Assert.Equal(scheme, MenuController.currentControll);
        // The static field is overwritten before the menu reloads, so the next check proves the
        // scheme is restored from storage.
        MenuController.currentControll = MenuController.ControllType.Contr4;
        Load(Scenes.MainMenu);
        Assert.Equal(scheme, MenuController.currentControll);
        Load(Scenes.game);
        // Only Contr1 and Contr2 show the speed button and the touch controller in game.
        bool buttons = scheme == MenuController.ControllType.Contr1 || scheme == MenuController.ControllType.Contr2;
        Assert.Equal(buttons, MenuController.Instance.buttonSpeedUp.activeSelf);
        Assert.Equal(buttons, MenuController.Instance.touchController.activeSelf);
        Assert.Empty(UnityHost.exceptions);
    }

    [Fact]
    public void TiltSchemeSteersByAccelerationAndSlowsAfterRelease()
    {
        MenuController.currentControll = MenuController.ControllType.Contr3;
        Start(Scenes.game);
        // Tilting right while holding a touch reaches maxSpeed and moves the player to x between 1
        // and 1.9 within 1.5 s. After release the speed falls to 0 within 1.5 s.
        UnityHost.acceleration = new Vector3(0.3f, 0, -1);
        UnityHost.TouchDown(new Vector2(100, 900));
        UnityHost.Run(1.5f);
        Assert.Equal(MyConstants.maxSpeed, WorldMove.instance.GetVelosity(), 3);
        Assert.InRange(PlayerController.Instance.transform.position.x, 1f, 1.9f);
        UnityHost.TouchUp();
        UnityHost.Run(1.5f);
        Assert.Equal(0f, WorldMove.instance.GetVelosity());
    }

    [Fact]
    public void TouchSchemeSteersTowardTheFinger()
    {
        Start(Scenes.game);
        var player = PlayerController.Instance.transform;
        // A touch at x 100 pulls the player left of 0. Moving the finger to 620 pulls it past 1.
        UnityHost.TouchDown(new Vector2(100, 900));
        UnityHost.Run(2);
        Assert.True(player.position.x < 0);
        UnityHost.TouchMove(new Vector2(620, 900));
        UnityHost.Run(2);
        Assert.True(player.position.x > 1);
    }

    [Fact]
    public void CarBumpOnlySlowsWhileTrainEndsTheRunAtOnce()
    {
        Start(Scenes.game);
        var player = PlayerController.Instance;
        // Placing the bot car on the player slows it on the next frame. The slowdown ends within 2
        // s and leaves the third life icon scaled to 0.6.
        TrafficController.Instance.botCar.transform.position = player.transform.position;
        UnityHost.Step(1f / 30f);
        Assert.True(player.slowDown);
        UnityHost.Run(2);
        Assert.False(player.slowDown);
        Assert.Equal(0.6f, PlaygroundController.instance.Lifes[2].transform.localScale.x, 3);
        // Any object tagged train with a 2D collider ends the run within a second and shows the
        // achievements screen.
        var train = new GameObject("Train");
        train.tag = "train";
        train.AddComponent<BoxCollider2D>();
        train.transform.position = player.transform.position;
        UnityHost.Run(1);
        Assert.Contains("ACHIEVEMENTS", Screen());
        Assert.True(MyAchievement.Instance.gameOver);
        Assert.Empty(UnityHost.exceptions);
    }

    [Fact]
    public void TransitionsWaitDelayPauseCancelAndComplete()
    {
        // Transitions advance only through the manual GTransitions.Update calls in Frames. a waits
        // 0.5 s before its start callback, b starts at once, and c lasts 10 s, all heading to x 1.
        GTransitions.Init();
        var a = new GameObject("A");
        var b = new GameObject("B");
        var c = new GameObject("C");
        string log = "";
        GEffects.Move(a, 0.5f, 1, 0, 0.5f, () => log += "s", () => log += "a");
        GEffects.Move(b, 0.5f, 1, 0, 0, null, () => log += "b");
        GEffects.Move(c, 10, 1, 0, 0, null, () => log += "c");
        void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                UnityHost.Step(0.1f);
                GTransitions.Update();
            }
        }
        // At 0.4 s a is still in its delay, so nothing has logged and it has not moved.
        Frames(4);
        Assert.Equal("", log);
        Assert.Equal(0f, a.transform.position.x);
        GEffects.PauseTransition(b, true);
        Frames(3);
        Assert.Equal("s", log);
        // b was paused at 0.4 s and stays between 0.7 and 0.9 through three more frames.
        Assert.InRange(b.transform.position.x, 0.7f, 0.9f);
        GEffects.PauseTransition(b, false);
        // Cancelling a leaves it where it is, about 0.4, and its end callback never runs. The
        // resumed b finishes in two frames and logs b.
        Assert.True(GEffects.CancelTransition(a));
        Frames(2);
        Assert.Equal("sb", log);
        Assert.Equal(1f, b.transform.position.x);
        Assert.InRange(a.transform.position.x, 0.35f, 0.45f);
        GEffects.PauseTransition(c, true);
        // Completing c while it is paused still jumps it to x 1, and its callback runs on the next
        // update.
        Assert.True(GEffects.CompleteTransition(c));
        Frames(1);
        Assert.Equal("sbc", log);
        Assert.Equal(1f, c.transform.position.x);
    }

    [Fact]
    public void HeroesUnlockInEqualStepsUpToFiveThousandMetres()
    {
        Start(Scenes.game);
        var achievement = MyAchievement.Instance;
        var ghost = achievement.friendGhost.GetComponent<SpriteRenderer>();
        // Sets the distance, shows the new person and returns the ghost's sprite name, or "" when
        // there is none.
        string Ghost(float metres)
        {
            achievement.SetCountOpenHeroes(metres);
            achievement.ShowNewPerson(metres);
            return ghost.sprite == null ? "" : ghost.sprite.name;
        }
        // Heroes unlock every 1250 m: 1249 shows none, 1250 shows HeroColor0, and 4999 shows
        // HeroColor2 because 3750 ≤ 4999 < 5000. From 5000 on it stays at HeroColor3.
        Assert.Equal("", Ghost(1249));
        Assert.Equal("HeroColor0", Ghost(1250));
        Assert.Equal("HeroColor2", Ghost(4999));
        Assert.Equal("HeroColor3", Ghost(5000));
        Assert.Equal("HeroColor3", Ghost(20000));
    }
}

using System.Linq;
using OBTAVEL;
using UnityEngine;
using Xunit;
using static Example.SceneBuilders;

/// <summary>
/// The game scene driven like a player: race, steering, crashes and lives, pause and menus, heroes.
/// </summary>
public class RaceTests : Host
{
    static readonly Vector2 road = new Vector2(360, 900);

    [Fact]
    public void RaceReachesFinishAndNextRunIsOneLevelUp()
    {
        ManagerGoogle.SetAdsEnabled(false);
        Start(Scenes.game);
        var world = WorldMove.instance;
        Assert.Equal(1, world.currentLevel);
        UnityHost.TouchDown(road);
        UnityHost.Run(5);
        Assert.Matches(@"^1\d\d m", Screen());
        UnityHost.Run(14);
        UnityHost.TouchUp();
        UnityHost.Run(1);
        Assert.Contains("300 m", Screen());
        Assert.Contains("Level 1 | WINNER: ", Screen());
        Assert.Equal(1, GameSettings.GetLastCompletedLevel());
        Tap(OverMenuPx);
        UnityHost.Run(0.5f);
        Tap(PlayPx);
        UnityHost.Run(0.5f);
        Assert.Equal(Scenes.game, UnityHost.ActiveScene);
        Assert.Equal(2, WorldMove.instance.currentLevel);
        Assert.Equal(400, WorldMove.instance.distanceToReach);
        Assert.Empty(UnityHost.exceptions);
    }

    [Fact]
    public void SchemeChosenInMenuDrivesSpeedButtonsAndSideButtons()
    {
        Start(Scenes.MainMenu);
        Tap(TurnByTouchPx);
        Tap(AccelByButtonsPx);
        Assert.Equal(MenuController.ControllType.Contr1, MenuController.currentControll);
        Assert.Equal(0, PlayerPrefs.GetInt("isEnabledAccelByTap"));
        Tap(PlayPx);
        UnityHost.Run(0.2f);
        var menu = MenuController.Instance;
        Assert.True(menu.buttonSpeedUp.activeSelf && menu.touchController.activeSelf);
        Tap(SpeedUpPx, 1.2f);
        Assert.Equal(MyConstants.maxSpeed, WorldMove.instance.GetVelosity(), 3);
        Tap(SpeedDownPx, 0.2f);
        Assert.InRange(WorldMove.instance.GetVelosity(), 2f, 2.95f);
        Tap(MoveRightPx, 2);
        Assert.InRange(PlayerController.Instance.transform.position.x, 1.7f, 1.9f);
        Tap(MoveLeftPx, 0.3f);
        Assert.InRange(PlayerController.Instance.transform.position.x, 0.8f, 1.7f);
        Assert.Empty(UnityHost.exceptions);
    }

    [Fact]
    public void BarriersCostLivesAndLastLifeEndsWithScore()
    {
        Start(Scenes.game);
        var game = PlaygroundController.instance;
        var player = PlayerController.Instance;
        Tap(road, 1.5f);
        UnityHost.Run(2);
        int metres = (int)WorldMove.instance.GetDistance();
        for (int i = 0; i < 3; i++)
        {
            var barrier = WorldMove.instance.SmallBarrier[i];
            barrier.Show();
            barrier.transform.position = player.transform.position;
            UnityHost.Run(0.2f);
            Assert.True(player.starsObject.activeSelf);
            UnityHost.Run(1.3f);
            Assert.Equal(Vector3.zero, game.Lifes[2 - i].transform.localScale);
            UnityHost.Run(2.2f);
        }
        Assert.Contains("ACHIEVEMENTS", Screen());
        Tap(road);
        UnityHost.Run(1);
        Assert.Contains("SCORE | " + metres + " | BEST | " + metres, Screen());
        Assert.Equal(metres, PlayerPrefs.GetInt("bestScore"));
        Assert.Empty(UnityHost.exceptions);
    }

    [Fact]
    public void PauseResumeRestartAndMenu()
    {
        ManagerGoogle.SetAdsEnabled(false);
        Start(Scenes.game);
        Tap(PausePx);
        Assert.Contains("PAUSE", Screen());
        Assert.Equal(0f, Time.timeScale);
        Tap(ResumePx);
        UnityHost.Run(0.2f);
        Assert.DoesNotContain("PAUSE", Screen());
        Tap(road, 1);
        Assert.True(WorldMove.instance.GetDistance() > 0);
        var first = PlaygroundController.instance;
        Tap(PausePx);
        Tap(PauseRestartPx);
        UnityHost.Run(0.2f);
        Assert.NotSame(first, PlaygroundController.instance);
        Assert.StartsWith("0 m", Screen());
        Assert.Equal(1f, Time.timeScale);
        Tap(PausePx);
        Tap(PauseMenuPx);
        UnityHost.Run(0.2f);
        Assert.Equal(Scenes.MainMenu, UnityHost.ActiveScene);
        Assert.Empty(UnityHost.exceptions);
    }

    [Fact]
    public void AchievePanelRevealsUnlockedHeroesAndPlayContinues()
    {
        Start(Scenes.game);
        var achievement = MyAchievement.Instance;
        var marking = new GameObject("RoadMarking");
        marking.tag = "roadMarking";
        marking.AddComponent<BoxCollider2D>();
        marking.transform.position = PlayerController.Instance.transform.position;
        UnityHost.Step(1f / 30f);
        Object.Destroy(marking);
        Tap(AchievePx);
        achievement.SetCountOpenHeroes(2600);
        UnityHost.Run(0.4f);
        // A tap while the portraits are still being revealed leaves the panel open.
        Tap(road);
        UnityHost.Run(1);
        Assert.Contains("ACHIEVEMENTS", Screen());
        var sprites = achievement.cuurrentHeroes.Select(h => h.sprite.name).ToArray();
        Assert.Equal(new[] { "HeroColor0", "HeroColor1", "HeroGrey2", "HeroGrey3" }, sprites);
        Tap(road);
        UnityHost.Run(1);
        Assert.DoesNotContain("ACHIEVEMENTS", Screen());
        Assert.False(PlaygroundController.instance.PAUSE);
        Assert.Equal("HeroGrey0", achievement.cuurrentHeroes[0].sprite.name);
        UnityHost.Run(PlayerController.Instance.hitTime);
        Assert.False(PlayerController.Instance.onHit);
        Assert.Empty(UnityHost.exceptions);
    }
}

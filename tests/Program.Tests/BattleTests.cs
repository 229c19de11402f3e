/*
 * Checks battle behaviour on the Desert arena that GameTest builds: where units spawn and which
 * get a bot mind, how bots move, shoot, freeze and flee, respawning and its timer, team and
 * personal visibility, the player camera, StaticNavigation's scoring and choice of points, and the
 * bot difficulty and name pool read from saved statistics. Time passes only through Engine.Run and
 * Engine.Step, so each assertion reads the state after the span passed to them.
 */
using System.Collections.Generic;
using System.Linq;
using Game;
using Game.AI;
using Game.Unit;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleTests : GameTest
{
    [Fact]
    public void BattleStart_PlacesEveryUnitAtItsTeamsPoints_AndGivesOnlyBotsAMind()
    {
        Battle(("Scout", 0), ("Medic", 0), ("Bastion", 1), ("Medic", 1));

        Assert.Same(Unit(0), GameInfo.PlayerUnit);
        // Within each team the units take the respawn points in member order, z = -10 first, then
        // z = 0, at x = -45 for team 0 and 45 for team 1.
        Assert.Equal(new Vector3(-45, 0, -10), Unit(0).transform.position);
        Assert.Equal(new Vector3(-45, 0, 0), Unit(1).transform.position);
        Assert.Equal(new Vector3(45, 0, -10), Unit(2).transform.position);
        Assert.Equal(new Vector3(45, 0, 0), Unit(3).transform.position);
        // Only the first member is the player, so only the bots carry a TankDuelist.
        Assert.Null(Unit(0).GetComponent<TankDuelist>());
        Assert.NotNull(Unit(3).GetComponent<TankDuelist>());
        Assert.Equal(150, Unit(2).UnitController.Health);
        Assert.Equal(1, Unit(2).UnitController.Team);
    }

    [Fact]
    public void Bot_SteersToItsMovePoint_AndFiresItsBasicWeaponAtAVisibleEnemyInRange()
    {
        Battle(("Scout", 0), ("Bastion", 1));
        // The player stands 20 units along x and 10 along z from the bot's spawn at (45, 0, -10).
        Unit(0).transform.position = new Vector3(25, 0, 0);
        DestroyableObject shooter = null;
        // The listener keeps the attacker, so the test can tell that the bot fired the shot.
        Unit(0).UnitController.OnHit.AddListener((victim, from, damage) => shooter = from);

        Engine.Run(0.9f);
        // 0.9 seconds in, the bot has not left its spawn; only the later check sees it moved.
        Assert.Equal(new Vector3(45, 0, -10), Unit(1).transform.position);
        Engine.Run(4);
        Assert.Same(Unit(1).UnitController, shooter);
        Assert.NotEqual(new Vector3(45, 0, -10), Unit(1).transform.position);
    }

    [Fact]
    public void FrozenBot_NeitherMovesNorShoots_UntilReleased()
    {
        Battle(("Scout", 0), ("Bastion", 1));
        // Here the player is 20 units straight along x from the bot's spawn.
        Unit(0).transform.position = new Vector3(25, 0, -10);
        var bot = Unit(1).GetComponent<TankDuelist>();
        bool hit = false;
        Unit(0).UnitController.OnHit.AddListener((victim, from, damage) => hit = true);
        Engine.Run(1.5f);
        // The bot must have moved by now, so any later change of place would show a frozen bot
        // still moving.
        Vector3 held = Unit(1).transform.position;
        Assert.NotEqual(new Vector3(45, 0, -10), held);

        bot.Freeze(true);
        Engine.Run(5);
        Assert.False(hit);
        Assert.Equal(held, Unit(1).transform.position);

        bot.Freeze(false);
        Engine.Run(5);
        // Releasing the bot lets it fire again within five seconds.
        Assert.True(hit);
    }

    [Fact]
    public void UnitKilled_RespawnsRespDelayLaterAtAFreePoint_AndThePlayersDeathShowsTheTimer()
    {
        Battle(("Scout", 0), ("Medic", 0));
        // The mate is parked on the first team-0 point and the player is moved to the centre, so z
        // = 0 is the first free point left for the respawn.
        UnitObject player = Unit(0), mate = Hold(1, new Vector3(-45, 0, -10));
        player.transform.position = Vector3.zero;

        // A hit of 1000 is far past the Scout's 100 health, so one call kills the player.
        player.UnitController.Hit(1000, mate.UnitController);
        Engine.Run(2);
        var timer = Find<Game.UI.RespawnTimer>();
        // Two seconds after the death the timer reads 3, and the player is back by 5.1 seconds, so
        // the delay lies between these.
        Assert.Equal("3", timer.GetComponent<Text>().text);
        Assert.False(player.UnitController.IsActive);

        Engine.Run(3.1f);
        Assert.True(player.UnitController.IsActive);
        Assert.Equal(100, player.UnitController.Health);
        Assert.Equal(new Vector3(-45, 0, 0), player.transform.position);
        // The comparison uses Unity's == so that a destroyed timer counts as null, which
        // Assert.Null would not see.
        Assert.True(timer == null);
    }

    [Fact]
    public void Visibility_LosesAnEnemyBeyondRangeOrBehindAWall_AndTheVisionControllerHidesIt()
    {
        Battle(("Scout", 0), ("Bastion", 1));
        // At (-5, 0, -10) the enemy is 40 units from the player at (-45, 0, -10); the later 55
        // units is out of range, which puts the range between the two.
        UnitObject enemy = Hold(1, new Vector3(-5, 0, -10));
        var hull = Child<MeshRenderer>(enemy, "Hull");
        Engine.Run(0.3f);
        Assert.Contains(enemy, VisibilityController.GetTeamVisible(0));
        Assert.True(hull.enabled);

        enemy.transform.position = new Vector3(10, 0, -10);
        Engine.Run(0.3f);
        Assert.DoesNotContain(enemy, VisibilityController.GetTeamVisible(0));
        Assert.False(hull.enabled);

        enemy.transform.position = new Vector3(-15, 0, -10);
        // The wall spans x -30.5 to -29.5, z -13 to -7 and height 0 to 3, so it stands on the line
        // along z = -10 between the player and the enemy, now 30 units away.
        Add<BoxCollider>("Wall", new Vector3(-30, 1.5f, -10)).size = new Vector3(1, 3, 6);
        Engine.Run(0.3f);
        Assert.Empty(VisibilityController.GetPersonalVisible(Unit(0)));
        Assert.False(hull.enabled);
    }

    [Fact]
    public void PlayerCamera_FacesTheCentre_AndFollowsThePlayerAtItsHeight()
    {
        Battle(("Scout", 0));
        var camera = Find<PlayerCamera>();
        Assert.Equal(180, camera.transform.eulerAngles.y, 3);

        Unit(0).transform.position = new Vector3(-20, 0, 5);
        Engine.Run(0.5f);
        // The camera takes the player's x and z but keeps its own height of 20 from the arena
        // setup.
        Assert.Equal(new Vector3(-20, 20, 5), camera.transform.position);
    }

    private static EnemyRespPoint Points(params Vector3[] points)
    {
        var set = Add<EnemyRespPoint>("Points", Vector3.zero);
        set.Points = points.ToList();
        return set;
    }

    [Fact]
    public void StaticNavigation_KeepsPointsInRange_ScoredByDistanceAndHeading()
    {
        var navigation = Add<StaticNavigation>("Navigation", Vector3.zero);
        EnemyRespPoint points = Points(new Vector3(0, 0, -40), new Vector3(40, 0, 0), new Vector3(0, 0, 40), new Vector3(0, 0, 5), new Vector3(0, 0, 300));

        // Points nearer than 20 or farther than 80 are dropped: (0, 0, 5) and (0, 0, 300) fall out
        // here.
        List<Default.Utils.ValuePair<float, Vector3>> range = navigation.NearestPoints(Vector3.zero, points, 20, 80, Vector3.forward);

        // All three kept points are 40 away; the one straight ahead scores just its distance, 40,
        // the side point 440 and the one behind 1240, so a lower key is better and heading weighs
        // far more than distance.
        Assert.Equal(new[] { 40f, 440f, 1240f }, range.Select(p => p.Key));
        Assert.Equal(new Vector3(0, 0, 40), range[0].Value);
    }

    [Fact]
    public void StaticNavigation_GetRoundWeighsBothRingsAtEachRank_AndGetFreePointTakesTheBestReachable()
    {
        var navigation = Add<StaticNavigation>("Navigation", Vector3.zero);
        navigation.RoundBig = Points(new Vector3(0, 0, 40), new Vector3(40, 0, 0));
        navigation.RoundSmall = Points(new Vector3(0, 0, 30));
        navigation.OtherPoints = Points(new Vector3(0, 0, 25));

        // Twenty draws: the point straight ahead in each ring turns up, while the big ring's side
        // point never does.
        var rounds = Enumerable.Range(0, 20).Select(_ => navigation.GetRound(Vector3.zero, 20, 80, Vector3.forward)).ToList();
        Assert.Contains(new Vector3(0, 0, 30), rounds);
        Assert.Contains(new Vector3(0, 0, 40), rounds);
        Assert.DoesNotContain(new Vector3(40, 0, 0), rounds);
        // With no point between 100 and 200, the start position itself comes back.
        Assert.Equal(Vector3.zero, navigation.GetRound(Vector3.zero, 100, 200, Vector3.forward));

        // (0, 0, 25) is the nearest point straight ahead across all three sets, and it wins.
        Assert.Equal(new Vector3(0, 0, 25), navigation.GetFreePoint(Vector3.zero, 20, 80, Vector3.forward));
        // From a start 5 units above the plane the start itself comes back instead of any point.
        Assert.Equal(new Vector3(0, 5, 0), navigation.GetFreePoint(new Vector3(0, 5, 0), 20, 80, Vector3.forward));
    }

    [Fact]
    public void Bot_RunsFromTheCentreWhenWeak_AndClosesInWhenHealthy()
    {
        Battle(("Scout", 0), ("Bastion", 1), ("Bastion", 1));
        UnitObject weak = Unit(1), healthy = Unit(2);
        weak.transform.position = new Vector3(10, 0, 0);
        // 110 of the Bastion's 150 health leaves 40; the healthy bot starts 45 from the centre, so
        // it must close in to be under 40.
        weak.UnitController.Hit(110, null);

        Engine.Run(5);

        Assert.True(weak.transform.position.magnitude > 20, weak.transform.position.ToString());
        Assert.True(healthy.transform.position.magnitude < 40, healthy.transform.position.ToString());
    }

    [Fact]
    public void Bot_HitWithinASecondOfItsBehaviourReview_FleesAtAHealthItWouldFightOn()
    {
        Battle(("Scout", 0), ("Bastion", 1));
        UnitController bot = Unit(1).UnitController;
        bot.Place(new Vector3(10, 0, 0), Vector3.zero);

        bot.Init();
        // Init comes first, then 67.5 of 150 leaves 82.5; that health alone would keep the bot
        // fighting, so its flight comes from the fresh hit.
        bot.Hit(67.5f, null);
        Engine.Run(3);

        Assert.True(bot.transform.position.x > 15, bot.transform.position.ToString());
    }

    /// <summary>
    /// These are the four saved counters that Bot.Difficulty reads.
    /// </summary>
    private static void Statistics(int kill, int death, int won, int start)
    {
        PlayerPrefs.SetInt("statistics_Kill", kill);
        PlayerPrefs.SetInt("statistics_Death", death);
        PlayerPrefs.SetInt("statistics_GameWon", won);
        PlayerPrefs.SetInt("statistics_GameStart", start);
    }

    [Fact]
    public void BotDifficulty_AveragesKillsPerDeathAndWinsPerGame_EachCappedAtOne()
    {
        // A fresh player scores near 0; 4 kills to 2 deaths with 3 wins in 5 games lands between
        // 0.6 and 0.7; 100 kills with no deaths and 100 wins with no starts reach nearly 1 without
        // a division failure.
        Assert.InRange(Bot.Difficulty, 0, 0.05f);
        Statistics(4, 2, 3, 5);
        Assert.InRange(Bot.Difficulty, 0.6f, 0.7f);
        Statistics(100, 0, 100, 0);
        Assert.InRange(Bot.Difficulty, 0.95f, 1);
    }

    [Fact]
    public void BotNames_NeverRepeatANameOrThePlayers_UntilReset()
    {
        // The player's name must be kept out of the bot names.
        PlayerInfo.PlayerStatistics.Name = "Bolt";
        PlayerPrefs.SetInt("statistics_GameStart", 50);
        BotNames.Reset();

        var names = Enumerable.Range(0, 30).Select(_ => BotNames.GetName()).ToList();
        Assert.Equal(30, names.Distinct().Count());
        Assert.DoesNotContain("Bolt", names);
        Assert.Contains("Rivet", names);

        BotNames.Reset();
        // Assert.Contains with a predicate passes when any new name was already drawn, so after
        // Reset the pool starts over and repeats earlier names.
        Assert.Contains(Enumerable.Range(0, 30).Select(_ => BotNames.GetName()), names.Contains);
    }
}

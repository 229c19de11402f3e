using System;
using System.Linq;
using Game;
using Game.AI;
using Game.Unit;
using Hangar;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using MapInfo = Game.MapInfo;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program afresh with no saved state, and with the scenes a host registers:
/// the menu, and an open arena for every map.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Amplitude.Instance.Events.Clear();
        Engine.RegisterScene("Menu_scene", () =>
        {
            Add<HangarCamera>("Camera", Vector3.zero).Positions = new[] { new HangarCamera.CameraPosition { Type = HangarCamera.CameraPositionType.HalfRight, Position = new Vector3(4, 3, -8) } };
            new GameObject("Hangar").AddComponent<HangarController>();
        });
        foreach (string map in new[] { "Desert", "Forest", "City" })
            Engine.RegisterScene(map, Arena);
    }

    /// <summary>LevelUp remembers the last level for the program's life; each test starts at level 1.</summary>
    public void Dispose()
    {
        Experience(0);
        LevelUp.Show(null);
        Engine.Reset();
    }

    protected static T Add<T>(string name, Vector3 position, int layer = 0) where T : Component
    {
        var go = new GameObject(name) { layer = layer };
        go.transform.position = position;
        return typeof(T) == typeof(Transform) ? go.transform as T : go.AddComponent<T>();
    }

    protected static EnemyRespPoint Ring(float radius, int count)
    {
        var ring = Add<EnemyRespPoint>("Ring", Vector3.zero);
        ring.Points = Enumerable.Range(0, count).Select(i => Quaternion.Euler(0, 360f * i / count, 0) * new Vector3(0, 0, radius)).ToList();
        return ring;
    }

    /// <summary>Ground, navigation rings round the centre, respawn points at x = -45 (team 0) and 45 (team 1).</summary>
    private static void Arena()
    {
        Add<BoxCollider>("Ground", new Vector3(0, -0.5f, 0)).size = new Vector3(300, 1, 300);
        var navigation = Add<StaticNavigation>("Navigation", Vector3.zero);
        navigation.RoundBig = Ring(40, 12);
        navigation.RoundSmall = Ring(20, 8);
        navigation.OtherPoints = Ring(60, 6);
        navigation.Center = navigation.transform;
        var mapInfo = Add<MapInfo>("MapInfo", Vector3.zero);
        mapInfo.Navigation = navigation;
        mapInfo.Teams = new[] { -45, 45 }.Select(x => new MapInfo.Team
        {
            RespPoints = new[] { -10, 0, 10 }.Select(z => Add<Transform>("Resp", new Vector3(x, 0, z))).ToArray()
        }).ToArray();
        Add<PlayerCamera>("Camera", new Vector3(0, 20, 0));
        Add<GameController>("Game", Vector3.zero);
    }

    /// <summary>Starts a battle in the Desert; the first unit is the player's, the rest are bots.</summary>
    protected static void Battle(params (string unit, int team)[] units)
    {
        TeamsInfo.Members.Clear();
        foreach (var (unit, team) in units)
            TeamsInfo.Members.Add(new TeamsInfo.Member { Name = unit + TeamsInfo.Members.Count, Info = Data.UnitsInfo.GetUnit(unit), Level = 1, Team = team, IsPlayer = TeamsInfo.Members.Count == 0 });
        SceneManager.LoadScene("Desert");
        Engine.Step();
        Engine.Step();
    }

    /// <summary>The player's saved experience, loaded as the hangar loads it.</summary>
    protected static void Experience(int experience)
    {
        PlayerPrefs.SetInt("player_experience", experience);
        PlayerInfo.PlayerLevel.Init();
    }

    protected static UnitObject Unit(int index) => GameInfo.Units[index];

    /// <summary>Holds a bot still at a place, as if it had no mind.</summary>
    protected static UnitObject Hold(int index, Vector3 position)
    {
        UnitObject unit = Unit(index);
        unit.GetComponent<TankDuelist>()?.Freeze(true);
        unit.transform.position = position;
        return unit;
    }

    protected static void OpenHangar()
    {
        SceneManager.LoadScene("Menu_scene");
        Engine.Step();
        Engine.Step();
    }

    protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    /// <summary>The component T on the child at path below root, as a prefab names it.</summary>
    protected static T Child<T>(Component root, string path)
    {
        Transform t = root.transform;
        foreach (string name in path.Split('/'))
            t = Enumerable.Range(0, t.childCount).Select(t.GetChild).First(c => c.name == name);
        return typeof(T) == typeof(GameObject) ? (T)(object)t.gameObject : t.GetComponent<T>();
    }

    protected static string Text(Component root, string path) => Child<UnityEngine.UI.Text>(root, path).text;
}

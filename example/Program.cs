// The host's part, which Unity plays for the game: it registers what each scene holds, loads the
// menu, plays the frames, presses the buttons a player would, runs a minute of battle and prints
// what happens.
using System;
using System.Linq;
using Game;
using Game.AI;
using Game.Unit;
using Hangar;
using Hangar.MapsScreen;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using MapInfo = Game.MapInfo;
using Object = UnityEngine.Object;

// The menu scene gets a hangar camera with a single HalfRight position and an object carrying
// HangarController.
Engine.RegisterScene("Menu_scene", () =>
{
    var camera = new GameObject("HangarCamera").AddComponent<HangarCamera>();
    camera.Positions = new[] { new HangarCamera.CameraPosition { Type = HangarCamera.CameraPositionType.HalfRight, Position = new Vector3(4, 3, -8), Angle = new Vector3(10, -20, 0) } };
    new GameObject("Hangar").AddComponent<HangarController>();
});
// A C# foreach gives each pass its own copy of map, so each lambda builds the arena of its own map
// name, which is also the scene's name.
foreach (string map in new[] { "Desert", "Forest", "City" })
    Engine.RegisterScene(map, () => Arena.Build(map));

SceneManager.LoadScene("Menu_scene");
// SceneManager.LoadScene takes effect on a later frame, so frames are played before the bottom bar
// is looked up.
Engine.Run(0.5f);
var bottomBar = Object.FindObjectOfType<BottomBar>();
Console.WriteLine("Bottom bar: " + Arena.Texts(bottomBar));

bottomBar.Maps();
Engine.Run(0.5f);
// The slots are the MapField children of the maps screen that Maps() opened.
MapField[] fields = Object.FindObjectOfType<MapsScreen>().GetComponentsInChildren<MapField>();
foreach (MapField field in fields)
    Console.WriteLine("Map slot: " + (Arena.Child(field, "Missing").activeSelf ? "no map" : Arena.Texts(field)));
// Selecting the second slot needs at least two slots; the bottom bar is printed again afterwards
// to show what the selection changed.
fields[1].Select();
Engine.Run(0.5f);
Console.WriteLine("Bottom bar: " + Arena.Texts(bottomBar));

bottomBar.Fight();
// One step loads the battle scene, so its name can be printed.
Engine.Step();
Console.WriteLine($"Scene: {SceneManager.GetActiveScene().name}");
// A second step lets the map scene's GameController.Start fill GameInfo.Units; the listeners below
// attach to those units.
Engine.Step();
foreach (UnitObject unit in GameInfo.Units)
{
    // The name is read once here, and each listener prints this copy.
    string who = unit.name;
    // Burning and healing zones act every physics step; their sum shows in the health below.
    unit.UnitController.OnHit.AddListener((target, from, damage) =>
    {
        // Only hits of 1 or more are printed; smaller amounts still show in the health lines.
        if (damage >= 1) Console.WriteLine($"{Time.time,6:F2}s  {from?.Name} hits {who} for {damage:F1}");
    });
    // A kill with no sender is printed as fire.
    unit.UnitController.OnDie.AddListener((target, from) => Console.WriteLine($"{Time.time,6:F2}s  {who} is destroyed by {from?.Name ?? "fire"}"));
    unit.UnitController.OnInit.AddListener(target => Console.WriteLine($"{Time.time,6:F2}s  {who} respawns at {unit.transform.position}"));
}
// Each pass plays one second. Seconds 5, 25 and 45 pass both tests and fire the Ability; seconds
// 15, 35 and 55 fail the second test (15 % 20 is 15) and fire the Ultimate.
for (int second = 1; second <= 60; second++)
{
    Engine.Run(1);
    if (second % 10 == 5)
        foreach (UnitObject unit in GameInfo.Units)
        {
            // The Ability and Ultimate buttons, pressed for each unit in turn.
            Weapon.Purpose purpose = second % 20 == 5 ? Weapon.Purpose.Ability : Weapon.Purpose.Ultimate;
            Console.WriteLine($"{Time.time,6:F2}s  {unit.name} fires its {purpose}: {unit.GetWeapon(purpose).Name}");
            unit.WeaponController.Shoot(purpose, Vector3.zero);
        }
    // Every five seconds each unit's team, name, unit type, health and position are printed.
    if (second % 5 == 0)
        foreach (UnitObject unit in GameInfo.Units)
            Console.WriteLine($"{Time.time,6:F2}s  team {unit.UnitController.Team}  {unit.name,-8} {unit.Info.Name,-8} health {unit.UnitController.Health,5:F1}  at {unit.transform.position}");
}

/// <summary>The scenes that the Unity editor would hold: the arena of each map.</summary>
internal static class Arena
{
    /// <summary>
    /// Only Text components on active objects are joined, because GetComponentsInChildren is called
    /// without includeInactive. Empty texts are dropped.
    /// </summary>
    internal static string Texts(Component screen) =>
        string.Join(" | ", screen.GetComponentsInChildren<Text>().Where(t => t.text != "").Select(t => t.text));

    /// <summary>
    /// Searches direct children only, and First throws when none has the name.
    /// </summary>
    internal static GameObject Child(Component parent, string name) =>
        Enumerable.Range(0, parent.transform.childCount).Select(parent.transform.GetChild).First(c => c.name == name).gameObject;

    /// <summary>
    /// A Transform cannot be added with AddComponent and every GameObject already has one, so for
    /// Transform the existing one is returned.
    /// </summary>
    private static T Add<T>(string name, Vector3 position, int layer = 0) where T : Component
    {
        var go = new GameObject(name) { layer = layer };
        go.transform.position = position;
        return typeof(T) == typeof(Transform) ? go.transform as T : go.AddComponent<T>();
    }

    /// <summary>
    /// Spaces count points evenly on a circle of the given radius around the origin, starting on
    /// +z. With count 4 and radius 20 the points are (0,0,20), (20,0,0), (0,0,-20) and (-20,0,0).
    /// </summary>
    private static EnemyRespPoint Ring(string name, float radius, int count)
    {
        var ring = Add<EnemyRespPoint>(name, Vector3.zero);
        ring.Points = Enumerable.Range(0, count).Select(i => Quaternion.Euler(0, 360f * i / count, 0) * new Vector3(0, 0, radius)).ToList();
        return ring;
    }

    internal static void Build(string map)
    {
        // A 200 by 200 ground whose top face lies at y = 0.
        Add<BoxCollider>("Ground", new Vector3(0, -0.5f, 0)).size = new Vector3(200, 1, 200);
        // A seed from the name's letters: string.GetHashCode differs from run to run.
        var random = new System.Random(map.Sum(c => c));
        // Six positions are drawn for every map, with x in [-40, 40) and z in [-30, 30) since Next
        // excludes its upper bound. City places walls and Forest places bushes there, while Desert
        // places nothing.
        for (int i = 0; i < 6; i++)
        {
            var position = new Vector3(random.Next(-40, 40), 1.5f, random.Next(-30, 30));
            if (map == "City")
                Add<BoxCollider>("Wall", position).size = new Vector3(10, 3, 2);
            if (map == "Forest")
            {
                // Bushes are triggers on HideLayer, which UnitController counts as cover.
                BoxCollider bush = Add<BoxCollider>("Bush", position, UnitController.HideLayer);
                bush.size = new Vector3(8, 3, 8);
                bush.isTrigger = true;
            }
        }

        // The rings have 12 points at radius 40, 8 at radius 20 and 6 at radius 60. The centre is
        // the navigation object at the origin, and the corners lie at ±60.
        var navigation = Add<StaticNavigation>("Navigation", Vector3.zero);
        navigation.RoundBig = Ring("RoundBig", 40, 12);
        navigation.RoundSmall = Ring("RoundSmall", 20, 8);
        navigation.OtherPoints = Ring("OtherPoints", 60, 6);
        navigation.Center = navigation.transform;
        navigation.LeftTop = Add<Transform>("LeftTop", new Vector3(-60, 0, 60));
        navigation.RightTop = Add<Transform>("RightTop", new Vector3(60, 0, 60));
        navigation.LeftBot = Add<Transform>("LeftBot", new Vector3(-60, 0, -60));
        navigation.RightBot = Add<Transform>("RightBot", new Vector3(60, 0, -60));

        var mapInfo = Add<MapInfo>("MapInfo", Vector3.zero);
        mapInfo.Navigation = navigation;
        // Team 0 spawns at x = -45 and team 1 at x = 45, each with three points at z -10, 0 and
        // 10. GetRespPoints indexes this array by team number.
        mapInfo.Teams = new[] { -1, 1 }.Select(side => new MapInfo.Team
        {
            RespPoints = new[] { -10, 0, 10 }.Select(z => Add<Transform>("Resp", new Vector3(side * 45, 0, z))).ToArray()
        }).ToArray();

        // GameController.Start looks up MapInfo and PlayerCamera by type and keeps this camera's
        // height.
        Add<PlayerCamera>("Camera", new Vector3(0, 20, 0));
        Add<GameController>("Game", Vector3.zero);
    }
}

/*
 * Start clears the engine, registers a builder for each scene name, queues Boot and plays frames
 * so that it loads. Each builder makes its objects with Make and fills the public fields of the
 * game's scripts by hand. Skyline and freeMode both come from Level and differ only in the level
 * objects and spawn points. The order in which children are made matters, since the tests reach
 * panels and models by GetChild index.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The scenes, built in code as the engine would load them from the editor's files; the tests build
/// them the same way. Art is left out: sprites are blank.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// With 3, Level1 to Level3 and Spawn1 to Spawn3 are made, and Lock1 to Lock3 become
    /// LevelPanel's children 11 to 13, after the eleven buttons.
    /// </summary>
    public const int Levels = 3;
    const int Buses = 3, Soldiers = 2;

    /// <summary>Registers the scenes, loads Boot and plays frames until the menu runs.</summary>
    public static void Start(float seconds = 0.5f)
    {
        // Resetting first lets each test call Start again with no objects and no saved prefs.
        Engine.Reset();
        Engine.RegisterScene("Boot", Boot);
        Engine.RegisterScene("MainScene", Menu);
        Engine.RegisterScene("Skyline", () => Level(true));
        Engine.RegisterScene("freeMode", () => Level(false));
        SceneManager.LoadScene("Boot");
        // LoadScene only queues Boot, which is built on the first frame that Play runs, so a call
        // with 0 seconds loads nothing yet.
        Engine.Play(seconds);
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true, float x = 0, float z = 0)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent ? parent.transform : null);
        g.transform.position = new Vector3(x, 0, z);
        g.SetActive(active);
        return g;
    }

    static void Boot()
    {
        var main = Make("MainController");
        main.AddComponent<MainController>();
        Make("Loading", main, false);
    }

    static void Menu()
    {
        var menu = Make("Menu");
        var ui = menu.AddComponent<MainMenuUIController>();
        var main = Make("MainPanel", menu);
        ui.btnSound = Make("btnSound", main);
        ui.btnSound.AddComponent<Image>();
        ui.btnAds = Make("btnAds", main);
        // MainPanel, ModePanel, BusPanel and LevelPanel become Menu's children 0 to 3, in this
        // order.
        Make("ModePanel", menu, false);
        Make("BusPanel", menu, false);
        var levelPanel = Make("LevelPanel", menu, false);
        for (int i = 0; i <= 10; i++)
            Make("Button" + i, levelPanel);
        for (int level = 1; level <= Levels; level++)
            Make("Lock" + level, levelPanel);
        // ExitPanel has no parent, so Menu's child indexes stay as they are.
        ui.ExitPnl = Make("ExitPanel", null, false);
        ui.MyCamera = Make("Main Camera").AddComponent<Camera>();
        // The camera points lie at x = 10, 20 and 30, one for each bus.
        ui.points = Enumerable.Range(0, Buses).Select(i => Make("Point" + i, null, true, 10 * (i + 1)).transform).ToArray();
        ui.SoundImage = new[] { new Sprite { name = "SoundOn" }, new Sprite { name = "SoundOff" } };
    }

    /// <summary>Skyline when career, else freeMode: no levels and no spawns.</summary>
    static void Level(bool career)
    {
        var bus = Make("Bus");
        bus.tag = "Player";
        bus.AddComponent<Rigidbody>();
        bus.AddComponent<Collider>();
        bus.AddComponent<RCCCarControllerV2>();
        // One hidden model per bus under Bus, so bus 2's model is Bus's child 2.
        var models = Enumerable.Range(0, Buses).Select(i => Make("BusModel" + i, bus, false)).ToArray();

        var canvas = Make("Canvas");
        var ui = canvas.AddComponent<UIController>();
        ui.BusController = new[] { bus };
        ui.map = Make("Map");
        // Canvas children in order: HUD 0, FailedPanel 1, CompletePanel 2, PausePanel 3, then Fade
        // 4.
        Make("HUD", canvas);
        Make("FailedPanel", canvas, false);
        Make("CompletePanel", canvas, false);
        Make("PausePanel", canvas, false);
        canvas.AddComponent<CameraFade>().fadePnl = Make("Fade", canvas, false);

        var positions = Make("PositionManager").AddComponent<PositionManager>();
        positions.Vichel = bus;
        // Empty arrays in freeMode: there is no spawn point, so the bus stays at the origin.
        positions.Positions = new GameObject[0];
        positions.levelSoldierPosition = new LevelStartPosition[0];
        if (career)
        {
            var levels = Make("Levels").AddComponent<levelManager>();
            levels.Bus = models;
            for (int level = 1; level <= Levels; level++)
                Make("Level" + level, levels.gameObject, false);
            positions.Positions = Enumerable.Range(1, Levels).Select(level => Make("Spawn" + level, positions.gameObject, true, 100 * level)).ToArray();
            // Soldier start points exist for levels 2 and 3 only, so entry 0 is level 2's;
            // SoldierStart2_1, for example, lies at x = 200 + 5 = 205, z = 20.
            positions.levelSoldierPosition = Enumerable.Range(2, Levels - 1).Select(level => new LevelStartPosition
            {
                startPositionSoldier = Enumerable.Range(0, Soldiers).Select(s => Make("SoldierStart" + level + "_" + s, positions.gameObject, true, 100 * level + 5 * s, 20).transform).ToArray()
            }).ToArray();
        }

        var soldiers = Make("Soldiers").AddComponent<SoldierController>();
        soldiers.soldier = new List<GameObject>();
        for (int s = 0; s < Soldiers; s++)
        {
            soldiers.soldier.Add(Make("Soldier" + s, soldiers.gameObject, false));
            soldiers.soldier[s].AddComponent<AI>();
            Make("Target" + s, null, true, 5 * s, 10);
        }
        positions.sc = soldiers;

        var water = Make("Water", null, true, 0, -50);
        water.AddComponent<Renderer>();
        water.AddComponent<Collider>();
        water.AddComponent<WaterController>().waterSplash = Make("Splash", water);
        var windmill = Make("Windmill").AddComponent<Rotation>();
        windmill.RotateAround = Rotation.Axis.y;
        windmill.speed = 45;
    }
}

/*
 * Drives the career and free-mode scenes through Level, which boots to the menu, picks bus 2 by
 * stepping back from bus 0, starts a level and plays half a second so the load finishes. Each test
 * then calls the level's scripts directly or sends them messages, plays frames, and checks object
 * activity, positions, Time.timeScale and saved prefs. Canvas children are read by index: 0 HUD, 1
 * failed, 2 complete, 3 pause.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Finds only active objects; a missing name throws NullReferenceException.
    /// </summary>
    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    static bool Shown(Component parent, int child) => parent.transform.GetChild(child).gameObject.activeSelf;

    /// <summary>From the menu: bus 2, then the level, or freeMode for 0.</summary>
    static UIController Level(int level)
    {
        Scenes.Start();
        var menu = Find<MainMenuUIController>("Menu");
        menu.previousBus();
        menu.btnBusSelected();
        if (level == 0)
            menu.btnFreeMode();
        else
            menu.levelSelection(level);
        Engine.Play(0.5f);
        return Find<UIController>("Canvas");
    }

    [Fact]
    public void LevelStartPlacesAndHoldsTheBusThenReleasesIt()
    {
        var ui = Level(2);
        var bus = GameObject.Find("Bus");
        Assert.True(GameObject.Find("Level2"));
        Assert.False(GameObject.Find("Level1"));
        // Child 2 of Bus is BusModel2, the model of the bus chosen in Level.
        Assert.True(Shown(bus.transform, 2));
        Assert.Equal(GameObject.Find("Spawn2").transform.position, bus.transform.position);
        Assert.Equal(GameObject.Find("SoldierStart2_1").transform.position, GameObject.Find("Soldier1").transform.position);
        Assert.True(bus.GetComponent<Rigidbody>().isKinematic);
        Assert.False(Shown(ui, 0));
        // Nine seconds in, the test expects the bus released and the HUD shown.
        Engine.Play(9);
        Assert.False(bus.GetComponent<Rigidbody>().isKinematic);
        Assert.True(Shown(ui, 0));

        Level(0);
        // freeMode has no spawn points, so the bus is left at the origin.
        Assert.Equal(new Vector3(0, 0, 0), GameObject.Find("Bus").transform.position);
    }

    [Fact]
    public void ChangeControllerSetsTheFlagsAndIsSaved()
    {
        var ui = Level(1);
        var rc = Find<RCCCarControllerV2>("Bus");
        ui.changeController(2);
        // 5 is outside 1 to 3 and must leave the saved 2 and its flags in place.
        ui.changeController(5);
        Assert.True(rc.useAccelerometerForSteer);
        Assert.False(rc.steeringWheelControl);
        Assert.Equal(2, GameManager.instance.getController());
        // The reloaded Bus is a new object, so its flags can only come from the saved controller.
        ui.Retry();
        Engine.Play(0.1f);
        Assert.True(Find<RCCCarControllerV2>("Bus").useAccelerometerForSteer);
    }

    [Fact]
    public void PauseStopsTimeAndResumeUndoesIt()
    {
        var ui = Level(1);
        ui.pause();
        Engine.Play(10);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown(ui, 3));
        Assert.False(ui.map.activeSelf);
        Assert.True(Find<Rigidbody>("Bus").isKinematic);
        ui.resume();
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown(ui, 3));
        Assert.True(ui.map.activeSelf);
    }

    [Fact]
    public void PlayerInWaterLosesControlAndFailsThreeSecondsLater()
    {
        var ui = Level(1);
        var water = GameObject.Find("Water");
        // Water touching its own collider is not the player and must not fail the level.
        water.SendMessage("OnTriggerEnter", water.GetComponent<Collider>());
        Engine.Play(3.5f);
        Assert.False(Shown(ui, 1));
        // The texture's y offset must track Time.time / 100, to four decimals.
        Assert.Equal(Time.time / 100, water.GetComponent<Renderer>().material.GetTextureOffset("_MainTex").y, 4);

        var bus = GameObject.Find("Bus");
        water.SendMessage("OnTriggerEnter", bus.GetComponent<Collider>());
        Assert.False(bus.GetComponent<RCCCarControllerV2>().enabled);
        Assert.Equal(bus.transform.position, GameObject.Find("Splash(Clone)").transform.position);
        // A second entry must not make a second splash.
        water.SendMessage("OnTriggerEnter", bus.GetComponent<Collider>());
        Assert.Single(Engine.Objects, o => o.name == "Splash(Clone)");
        // The failed panel is due 3 seconds after entry: not shown at 2.9, shown by 3.1.
        Engine.Play(2.9f);
        Assert.False(Shown(ui, 1));
        Engine.Play(0.2f);
        Assert.True(Shown(ui, 1));
    }

    [Fact]
    public void LevelCompleteSavesThenNextRetryAndHome()
    {
        var ui = Level(2);
        EventRelay.eventRelay(EventRelay.GameState.LevelComplete, ui);
        Assert.True(Shown(ui, 2));
        Assert.Equal(2, GameManager.instance.getLevelComplete());
        // A lower level leaves the saved 2 untouched.
        GameManager.instance.setCompleteLevel(1);
        Assert.Equal(2, GameManager.instance.getLevelComplete());
        ui.NextLevel();
        Engine.Play(0.1f);
        Assert.True(GameObject.Find("Level3"));
        Find<UIController>("Canvas").pause();
        // Retry from pause must bring timeScale back to 1.
        Find<UIController>("Canvas").Retry();
        Engine.Play(0.1f);
        Assert.True(GameObject.Find("Level3"));
        Assert.Equal(1, Time.timeScale);
        Find<UIController>("Canvas").pause();
        Find<UIController>("Canvas").gotoHome();
        Engine.Play(0.5f);
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void SoldiersArePlacedShownAndWalkToTheirTargets()
    {
        Level(1);
        var soldiers = Find<SoldierController>("Soldiers");
        var targets = new[] { GameObject.Find("Target0").transform, GameObject.Find("Target1").transform };
        soldiers.setPosition(new Vector3(0, 0, -10));
        soldiers.setTarget(targets);
        soldiers.run();
        Engine.Play(15);
        for (int i = 0; i < targets.Length; i++)
        {
            Assert.True(soldiers.soldier[i].activeSelf);
            Assert.Equal(targets[i].position, soldiers.soldier[i].transform.position);
        }
    }

    [Fact]
    public void RotationSpinsAtSpeedDegreesASecondAboutItsAxis()
    {
        Level(0);
        var windmill = Find<Rotation>("Windmill");
        windmill.transform.rotation = Quaternion.identity;
        Engine.Play(1);
        var r = windmill.transform.rotation;
        // A turn about y has w = cos(angle / 2), so 2 acos(w) in degrees should be about 45 after
        // the 50 frames of one second, and x and z stay 0.
        Assert.Equal(windmill.speed, 2 * System.Math.Acos(r.w) * 180 / System.Math.PI, 0.5);
        Assert.Equal(0, r.x + r.z);
    }
}
